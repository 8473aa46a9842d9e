/*
 * Opens a secret entrance. If a trigger script is set, it fires that instead. Otherwise it swings
 * the right door, and the left door in the opposite direction when one is present, over one
 * second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SecretEntranceBaseScript : MonoBehaviour
{
	public float openAngle = 88; private float openTime = 1;
	public Transform doorTransformRight;
	public Transform doorTransformLeft;
	public RemoteTriggerActual triggerScript;
	
	public virtual IEnumerator Open ()
	{
		if(triggerScript) { triggerScript.Trigger(); } //if it's called by a switch.
		else
		{
		float timer;
		timer = 0;
		while(timer < openTime)
		{
		float newY = (timer/openTime)*openAngle; Vector3 eA = doorTransformRight.localEulerAngles; eA.y = newY; doorTransformRight.localEulerAngles = eA;
		if(doorTransformLeft) { float newY1 = -(timer/openTime)*openAngle; Vector3 eA1 = doorTransformLeft.localEulerAngles; eA1.y = newY1; doorTransformLeft.localEulerAngles = eA1; }
		yield return new WaitForEndOfFrame();
		timer = timer + Time.deltaTime;
		}
		}
		// Only this component is removed, so the doors stay in place and Open cannot be run
		// through it again.
		Destroy(this); //not Destroy(this.gameObject).
	}
}
