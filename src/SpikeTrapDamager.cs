/*
 * Swings a spike trap's parent and deals damage only during the first part of the swing. Trigger
 * waits triggerDelay, turns damage on, then each frame sets the parent's local Y angle to maxAngle
 * times the curve sampled at t over runtime, switching damage off once t passes dmgStopTime; when
 * runtime ends the angle is reset to zero. The collision handlers push and damage a layer 9
 * collider at most once per swing, and send damage to layer 16 enemies on every contact while
 * damage is active. Awake looks up the character data the handlers invoke.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class SpikeTrapDamager : MonoBehaviour {

	public bool dmgActive;
	public AnimationCurve curve;
	public AudioSource audioS;
	private float runtime = 3; //Note: If something causes this to freeze then the trap might be permanent

	private float maxAngle = 180;

	private float triggerDelay = 0.7f;
	private float dmgStopTime = 0.3f;

	private bool hitPlayerThisSwing;

	private float pushSpeed = 200;

	private GameObject globalFunctions;
	private Component characterData;

	private Vector3 pushDirection;






	public IEnumerator  Trigger (){
		yield return new WaitForSeconds (triggerDelay);

		dmgActive = true;
		hitPlayerThisSwing = false;
		audioS.Play();
		var t  = 0f;
		while (t < runtime) {
			Vector3 swingAngles = transform.parent.localEulerAngles;
			// With runtime 3, at t = 1.5 the curve is sampled at 0.5, so a curve value of 0.5
			// there gives a 90 degree swing.
			swingAngles.y = maxAngle * curve.Evaluate (t / runtime);
			transform.parent.localEulerAngles = swingAngles;

			// Damage stays live for only about the first 0.3 seconds after the delay, so only the
			// start of the swing hurts.
			if (dmgActive && !(t <= dmgStopTime))
				dmgActive = false;
			yield return new WaitForEndOfFrame ();
			t += Time.deltaTime;
		}
		Vector3 restAngles = transform.parent.localEulerAngles;
		restAngles.y = 0;
		transform.parent.localEulerAngles = restAngles;
	}






	public void  OnCollisionEnter ( Collision collision  ){
		if (!hitPlayerThisSwing && dmgActive && collision.gameObject.layer == 9) {
			hitPlayerThisSwing = true;

			//Player push
			Vector3 contactPoint = collision.contacts [0].point;
			Vector3 playerPoint = collision.gameObject.transform.position;
			var pushDirection2 = (contactPoint - playerPoint).normalized;
			// Clamping keeps the push's vertical part between flat and a slight lift of 0.3, and
			// never lets it point downward.
			pushDirection2.y = Mathf.Clamp (pushDirection2.y, 0, 0.3f);

			// The push follows the trap's forward axis horizontally; only its Y component comes
			// from the contact direction.
			Vector3 pushDir = transform.TransformDirection (Vector3.forward);
			pushDir.y = pushDirection2.y;
			UnityRuntimeServices.Invoke (characterData, "StartPlayerPush", new object[] { pushDir, 0.5f, pushSpeed }, typeof(MonoBehaviour));

			//Player dmg
			UnityRuntimeServices.Invoke (characterData, "TakeSpikeTrapDmg", new object[] { collision.contacts [0].normal }, typeof(MonoBehaviour));
		}

		if (dmgActive && collision.gameObject.layer == 16) {
			var colliderScript = ((EnemyColliderScript)(collision.gameObject.GetComponent(typeof(EnemyColliderScript))));
			UnityRuntimeServices.Invoke (colliderScript.enemyGeneralBehaviour, "TakeSpikeTrapDamage", new object[] { collision.contacts[0].point, collision.contacts[0].normal, this.gameObject }, typeof(MonoBehaviour));
		}
	}






	public void  OnCollisionStay ( Collision collision  ){
		if (dmgActive) {
			if (collision.gameObject.layer == 9 && !hitPlayerThisSwing) {
				hitPlayerThisSwing = true;
				
				//Player push
				Vector3 contactPoint = collision.contacts [0].point;
				Vector3 playerPoint = collision.gameObject.transform.position;
				var pushDirection2 = (contactPoint - playerPoint).normalized;
				pushDirection2.y = Mathf.Clamp (pushDirection2.y, 0, 0.3f);
				
				Vector3 pushDir = transform.TransformDirection (Vector3.forward);
				pushDir.y = pushDirection2.y;
				UnityRuntimeServices.Invoke (characterData, "StartPlayerPush", new object[] { pushDir, 0.5f, pushSpeed }, typeof(MonoBehaviour));
				
				//Player dmg
				UnityRuntimeServices.Invoke (characterData, "TakeSpikeTrapDmg", new object[] { collision.contacts [0].normal }, typeof(MonoBehaviour));
			}
			
			if (collision.gameObject.layer == 16) {
				var colliderScript = ((EnemyColliderScript)(collision.gameObject.GetComponent(typeof(EnemyColliderScript))));
				UnityRuntimeServices.Invoke (colliderScript.enemyGeneralBehaviour, "TakeSpikeTrapDamage", new object[] { collision.contacts[0].point, collision.contacts[0].normal, this.gameObject }, typeof(MonoBehaviour));
			}
		}
	}






	public void  Awake (){
		pushDirection = transform.parent.parent.TransformDirection (new Vector3 (0, 0, -1));
		globalFunctions = GameObject.Find ("GlobalFunctions");
		characterData = ((CharacterData)(globalFunctions.GetComponent(typeof(CharacterData))));
	}}
