/*
 * Swings a door between two y angles, reversing direction on each interaction. t holds progress
 * from 0 to time and persists between calls. A running Rotate reads sign every frame, so an
 * interaction mid-swing reverses it from its current position.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class OpenDoorSimple : MonoBehaviour
{
	public float angleClosed; public float angleOpen; public float t; public float time = 0.6f; public Transform rotateThis; private bool rotating; public AudioSource aS; public float aSBasePitch = 1; public float sign = -1;
	public virtual void Interact ()
	{
		sign *= -1;
	if(rotating == false) //for later, when it's called again before it's done.
	{
		aS.pitch = aSBasePitch + Random.Range(-0.2f, 0.2f); aS.Play(); StartCoroutine(Rotate());
	}	
	}
	
	public virtual IEnumerator Rotate ()
	{
		// The first step happens before the loop so that t leaves the 0 or time endpoint;
		// otherwise the loop condition would fail at once.
		rotating = true; t += Time.deltaTime*sign;
		while(t > 0 && t < time)
		{
		float eA = Mathf.SmoothStep(angleClosed, angleOpen, (t/time)); Vector3 eA1 = rotateThis.localEulerAngles; eA1.y = eA; rotateThis.localEulerAngles = eA1;
		t += Time.deltaTime*sign;
		yield return new WaitForEndOfFrame();
		}
		// Snaps to the endpoint reached and resets t to exactly 0 or time, because the last step
		// usually overshoots.
		if(sign > 0)
		{
		float eA = angleOpen; Vector3 eA1 = rotateThis.localEulerAngles; eA1.y = eA; rotateThis.localEulerAngles = eA1; t = time;
		}
		else
		{
		float eA = angleClosed; Vector3 eA1 = rotateThis.localEulerAngles; eA1.y = eA; rotateThis.localEulerAngles = eA1; t = 0;
		}
		rotating = false;
	}
}
