/*
 * Drives floor spikes on a repeating cycle. Update advances t through a period of time seconds,
 * and each time it wraps it starts ComeOut. ComeOut raises the spikes to yOut over comeOutTime,
 * holds them for upTime and then starts GoIn, which lowers them back to zero. phase offsets where
 * each instance starts in the cycle, so spikes in a set fire in a staggered order.
 */
using System;
using System.Collections;

using UnityEngine;

using UnityScript.Lang;

[Serializable]
public class FloorSpikes : MonoBehaviour
{
	public float phase;

	private GlobalGameControls gGC;

	public float yOut;

	public Transform spikesTransform;

	public float upTime;

	public AudioSource aS;

	private float t;

	public float time;

	public int setSize;

	public int numberInSet;

	public bool useSetSizeForPhase;

	private float timer;

	private float comeOutTime;

	public FloorSpikes()
	{
		yOut = 13.9f;
		upTime = 0.4f;
		setSize = 12;
		useSetSizeForPhase = true;
		comeOutTime = 0.2f;
	}

	public virtual void Start()
	{
		if (useSetSizeForPhase)
		{
			// With setSize 12 and numberInSet 3, phase is 3/12 = 0.25; a numberInSet of 12 wraps
			// back to 0.
			phase = Mathf.Repeat(1f / UnityBuiltins.parseFloat(setSize) * UnityBuiltins.parseFloat(numberInSet), (float)1);
		}
		gGC = (GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
		// With phase 0.25 and time 2, t starts 0.5 s into the cycle.
		t = Mathf.Lerp((float)0, time, phase);
	}

	public virtual void Update()
	{
		// This fires when this frame's step would pass the end of the period, for example time 2,
		// t 1.99 and deltaTime 0.02.
		if (!(t + Time.deltaTime <= time))
		{
			StartCoroutine(ComeOut());
		}
		t = Mathf.Repeat(t + Time.deltaTime, time);
	}

	public virtual IEnumerator ComeOut()
	{
		aS.PlayOneShot(gGC.sounds.protrudingBoard[1]);
		timer = 0;
		while (timer < comeOutTime)
		{
			Vector3 position = spikesTransform.localPosition;
			// Height rises linearly, so halfway through the 0.2 s rise it is 6.95.
			position.y = timer / comeOutTime * yOut;
			spikesTransform.localPosition = position;
			yield return new WaitForEndOfFrame();
			timer += Time.deltaTime;
		}
		Vector3 outPosition = spikesTransform.localPosition;
		outPosition.y = yOut;
		spikesTransform.localPosition = outPosition;
		yield return new WaitForSeconds(upTime);
		StartCoroutine(GoIn());
	}

	public virtual IEnumerator GoIn()
	{
		// GoIn shares timer with ComeOut and is started only after ComeOut's hold has ended.
		timer = comeOutTime;
		while (timer > 0f)
		{
			Vector3 position = spikesTransform.localPosition;
			position.y = timer / comeOutTime * yOut;
			spikesTransform.localPosition = position;
			yield return new WaitForEndOfFrame();
			timer -= Time.deltaTime;
		}
		Vector3 inPosition = spikesTransform.localPosition;
		inPosition.y = 0f;
		spikesTransform.localPosition = inPosition;
	}
}
