/*
 * One-shot form of the board. Start pulls it in to zIn, and the Trigger coroutine slides it out to
 * its original z over 0.5 s with a sound, then destroys this component.
 */
using System;
using System.Collections;

using UnityEngine;

[Serializable]
public class ProtrudingBoardRemote : MonoBehaviour
{
	private GlobalGameControls gGC;

	public Transform moveThisTransform;

	public float zIn;

	private float zOut;

	public AudioSource aS;

	private AnimationCurve curve;

	public ProtrudingBoardRemote()
	{
		zIn = 65;
	}

	public virtual void Start()
	{
		zOut = moveThisTransform.localPosition.z;
		gGC = (GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
		Vector3 position = moveThisTransform.localPosition;
		position.z = zIn;
		moveThisTransform.localPosition = position;
	}

	public virtual IEnumerator Trigger()
	{
		aS.PlayOneShot(gGC.sounds.protrudingBoard[1]);
		float time = 0f;
		// The lerp factor time/0.5 rises from 0 toward 1, and the snap after the loop puts the
		// board exactly at zOut.
		for (; time < 0.5f; time += Time.deltaTime)
		{
			Vector3 position = moveThisTransform.localPosition;
			position.z = Mathf.Lerp(zIn, zOut, time / 0.5f);
			moveThisTransform.localPosition = position;
			yield return new WaitForEndOfFrame();
		}
		Vector3 outPosition = moveThisTransform.localPosition;
		outPosition.z = zOut;
		moveThisTransform.localPosition = outPosition;
		// Only this component is destroyed, so the board stays out and Trigger cannot run again.
		UnityEngine.Object.Destroy(this);
	}
}
