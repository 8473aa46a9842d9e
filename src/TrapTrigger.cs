/*
 * Fires a spike trap when Trigger is called, unless a cooldown is running; each accepted call
 * plays a sound and starts a 7.5 second cooldown. A movable trigger sinks by triggerMovementAmount
 * over half a second as the cooldown begins, and rises back over half a second once it ends.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class TrapTrigger : MonoBehaviour {

	public GameObject trapGO;
	private Component spikeTrapScript;

	private float oY;

	public AudioSource audioS;
	private float cooldown = 7.5f;

	private bool coolingDown;

	public bool movableTrigger;
	public float triggerMovementAmount = 3.2f;
	private float triggerOrigY;






	public void  Awake (){
		oY = this.transform.localPosition.y;
		spikeTrapScript = (SpikeTrapDamager)trapGO.GetComponent(typeof(SpikeTrapDamager));
		triggerOrigY = this.transform.localPosition.y;
	}





	public IEnumerator StartCooldown (){
		if (movableTrigger)
			StartCoroutine("MoveTriggerDown");

		coolingDown = true;
		yield return new WaitForSeconds (cooldown);
		coolingDown = false;

		if (movableTrigger)
			StartCoroutine("MoveTriggerUp");
	}






	public void  Trigger (){
		if (!coolingDown) {
			UnityRuntimeServices.Invoke (spikeTrapScript, "Trigger", new object[0], typeof(MonoBehaviour));
			audioS.Play();
			StartCoroutine ("StartCooldown");
		}
	}






	public IEnumerator MoveTriggerDown (){
		Vector3 startPosition = this.transform.localPosition;
		startPosition.y = triggerOrigY;
		this.transform.localPosition = startPosition;

		var t = 0f;
		while (t < 0.5f) {
			Vector3 position = this.transform.localPosition;
			// With the default of 3.2, at t = 0.25 the trigger sits 1.6 below its starting height.
			position.y = triggerOrigY - triggerMovementAmount * (t / 0.5f);
			this.transform.localPosition = position;
			yield return new WaitForEndOfFrame ();
			t += Time.deltaTime;
		}
	}






	public IEnumerator MoveTriggerUp (){
		var t = 0.5f;
		// Follows the same path in reverse, then snaps to the stored height, since the last frame
		// can stop short of it.
		while (t > 0) {
			Vector3 position = this.transform.localPosition;
			position.y = triggerOrigY - triggerMovementAmount * (t / 0.5f);
			this.transform.localPosition = position;
			yield return new WaitForEndOfFrame ();
			t -= Time.deltaTime;
		}
		Vector3 endPosition = this.transform.localPosition;
		endPosition.y = triggerOrigY;
		this.transform.localPosition = endPosition;
	}}
