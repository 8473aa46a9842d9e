/*
 * Moves a board in and out along local z by sampling an animation curve taken from
 * GlobalGameControls by curveIndex. The curve is sampled over a repeating period of time seconds.
 * Protrusion 0 puts the board at zIn and 1 puts it at its starting z. A sound plays each time the
 * curve passes through its middle range.
 */
using System;
using System.Collections;

using UnityEngine;

[Serializable]
public class ProtrudingBoard : MonoBehaviour
{
	public float phase;

	private float timer;

	public float time;

	private GlobalGameControls gGC;

	public Transform moveThisTransform;

	public float zIn;

	private float zOut;

	public AudioSource aS;

	public int curveIndex;

	private AnimationCurve curve;

	private float protrusion;

	private bool isOut;

	private bool playing;

	public ProtrudingBoard()
	{
		time = 5;
		zIn = 65;
	}

	public virtual void Start()
	{
		// The position set in the scene is taken as the out position.
		zOut = moveThisTransform.localPosition.z;
		gGC = (GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
		curve = gGC.spikeRoomAnimCurves[curveIndex];
		timer = Mathf.Lerp((float)0, time, phase);
	}

	public virtual void Update()
	{
		protrusion = curve.Evaluate(timer / time);
		Vector3 position = moveThisTransform.localPosition;
		position.z = Mathf.Lerp(zIn, zOut, protrusion);
		moveThisTransform.localPosition = position;
		// timer counts down, so the curve is played backwards and wraps from 0 back to time.
		timer = Mathf.Repeat(timer - Time.deltaTime, time);
		// While protrusion is between 0.1 and 0.9, isOut flips and a sound plays. WaitHere blocks
		// new triggers for 0.8 s, so one pass through the middle that lasts under 0.8 s plays a
		// single sound.
		if (!(protrusion <= 0.1f) && !(protrusion >= 0.9f) && !playing)
		{
			StartCoroutine(WaitHere());
			isOut = !isOut;
			if (isOut)
			{
				aS.PlayOneShot(gGC.sounds.protrudingBoard[0]);
			}
			else
			{
				aS.PlayOneShot(gGC.sounds.protrudingBoard[1]);
			}
		}
	}

	public virtual IEnumerator WaitHere()
	{
		playing = true;
		yield return new WaitForSeconds(0.8f);
		playing = false;
	}
}
