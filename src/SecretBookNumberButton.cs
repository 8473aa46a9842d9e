/*
 * Animates one number button of the secret book. A press tilts the button down and sends its
 * number to the main script. The main script later calls ComeUp to raise it or Disable to retire
 * it. isDown blocks repeat presses until the button is back up, and breakDown lets ComeUp cut
 * short a press that is still running.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SecretBookNumberButton : MonoBehaviour
{
	public SecretBookMain mainScript; public int number;
	public GameObject buttonActual; //what will get tagged clickable.
	public Transform buttonBase; //for rotation and movement.
	private bool isDown; private float angleDown = 22.12753f; private float time = 0.2f;
	private bool breakDown; //in case a "ComeUp" is called in the middle of the AngleDown.
	
	public virtual void Interact ()
	{
		if(isDown) { return; }
		StartCoroutine(PressDown());
		mainScript.EnterNumber(number);
	}
	
	public virtual IEnumerator PressDown ()
	{
		isDown = true; Vector3 eA0 = buttonBase.localEulerAngles; eA0.z = 0; buttonBase.localEulerAngles = eA0;
		float t = 0;
		while(t < time && !breakDown)
		{
			float newZ = angleDown*(t/time); Vector3 eA = buttonBase.localEulerAngles; eA.z = newZ; buttonBase.localEulerAngles = eA;
			yield return new WaitForEndOfFrame();
			t = t + Time.deltaTime;
		}
		float newZ1 = angleDown; Vector3 eA1 = buttonBase.localEulerAngles; eA1.z = newZ1; buttonBase.localEulerAngles = eA1;
	}
	
	public virtual IEnumerator ComeUp ()
	{
		if(!isDown) { yield break; }
		breakDown = true;
		// Rise time scales with the current tilt: at 11.06 degrees, half of angleDown, the button
		// takes 0.1 seconds, half of time.
		float initialZ = buttonBase.localEulerAngles.z; float timeActual = time*(initialZ/angleDown); //to instantly come up if breaking.
		float t = 0;
		while(t < timeActual)
		{
			float newZ = initialZ*(1 - t/timeActual); Vector3 eA = buttonBase.localEulerAngles; eA.z = newZ; buttonBase.localEulerAngles = eA;
			yield return new WaitForEndOfFrame();
			t = t + Time.deltaTime;
		}
		float newZ1 = 0; Vector3 eA1 = buttonBase.localEulerAngles; eA1.z = newZ1; buttonBase.localEulerAngles = eA1;
		// Clearing both flags lets Interact accept presses again and lets the next PressDown run
		// its loop.
		isDown = false; breakDown = false;
		}
	
	public virtual void Disable ()
	{
		buttonActual.tag = ""; Destroy(this);
	}
}
