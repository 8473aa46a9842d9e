/*
 * Unbars a door on interaction: it sets the door's lock level to zero, marks the chest used, plays
 * a sound, then slides the bar aside and destroys its own object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LockedFromOtherSideDoor : MonoBehaviour
{
	public ChestBaseScript cBS; public DoorInteractionStandard dIS; public Transform bar; private float barOpenX = -3.28f; public AudioSource aS;
	public virtual void Interact ()
	{
		dIS.lockLevel = 0; cBS.SetUsed(); aS.Play(); StartCoroutine(SlideBarOpen());
	}
	
	public virtual IEnumerator SlideBarOpen ()
	{
		float time = 0.2f; float t = 0;
		while(t < time)
		{
			// SmoothStep eases the bar's local x from 0 to barOpenX over 0.2 seconds.
			float newX = Mathf.SmoothStep(0, barOpenX, t/time); Vector3 eA = bar.localPosition; eA.x = newX; bar.localPosition = eA;
			yield return new WaitForEndOfFrame();
			t += Time.deltaTime;
		}
		float newX1 = barOpenX; Vector3 eA1 = bar.localPosition; eA1.x = newX1; bar.localPosition = eA1; Destroy(this.gameObject);
	}
}
