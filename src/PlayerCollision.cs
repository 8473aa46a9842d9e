/*
 * Handles what the player's character controller runs into: trap triggers fire, spikes deal
 * damage, and loose rigidbodies are pushed horizontally at a speed equal to the character's push
 * force minus the body's mass, with a push sound when the body has one.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerCollision : MonoBehaviour
{

	Component globalGameControls;
	public GameObject globalFunctions;
	Component characterData;
	public CharacterController charCont;
	
	public virtual void Awake()
	{
		this.globalGameControls = (((GlobalGameControls)(globalFunctions.GetComponent(typeof(GlobalGameControls))))) as Component;
		this.characterData = (((CharacterData)(globalFunctions.GetComponent(typeof(CharacterData))))) as Component;
	}

	public virtual void OnControllerColliderHit(ControllerColliderHit hit)
	{
		// Runs on every controller hit, so moving along a trigger or spikes repeats the call on
		// each contact.
		if (hit.gameObject.CompareTag("trapTrigger"))
		{
			((TrapTrigger)(hit.gameObject.GetComponent(typeof(TrapTrigger)))).Trigger();
		}
	
		if (hit.gameObject.CompareTag("spikes"))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(((CharacterData)characterData), "TakeSpikeDmg", new object[]{}, typeof(MonoBehaviour));
		}
		
		Rigidbody body = hit.collider.attachedRigidbody;

		if (((UnityEngine.Object)body) == ((UnityEngine.Object)null) || body.isKinematic)
		{
			return;
		}
	
		// Hits that move mostly downward, with y below -0.3 as when standing on a body, do not
		// push it.
		if (!(hit.moveDirection.y >= -0.3f))
		{
			return;
		}
	
		Vector3 pushDir = new Vector3(hit.moveDirection.x, 0L, hit.moveDirection.z);
		// Heavier bodies move slower: push force 10 against mass 4 gives speed 6, while mass 12
		// gives -2, which is clamped to 0 below.
		float curPush = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.Invoke(((CharacterData)characterData), "GetPushForce", new object[]{}, typeof(MonoBehaviour)), body.mass));
	
		if (!(curPush >= 0L))
		{
			curPush = 0L;
		}
	
		// The body's velocity is replaced, not added to.
		body.velocity = pushDir * curPush;
	
		if ((UnityEngine.Object)(((PhysicsSound)(((PhysicsSound)(body.gameObject.GetComponent(typeof(PhysicsSound))))) as PhysicsSound)))
		{
			// The sound coroutine runs on this player component, not on the pushed body.
			StartCoroutine(((PhysicsSound)(((PhysicsSound)(body.gameObject.GetComponent(typeof(PhysicsSound))))) as PhysicsSound).DoPushSound());
		}
	}
}
