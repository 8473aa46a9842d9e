/*
 * Applies a short-lived kinetic blast through a trigger volume, then destroys its parent.
 * Non-kinematic rigidbodies on layers 14 and 15 get their velocity replaced. The new velocity
 * points away from the main camera and is scaled by a force from CharacterData and a falloff by
 * distance. Main enemy damage colliders on layer 16 get a kinetic blast call instead.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class KineticBlaster : MonoBehaviour
{
	private Component characterData;
	private Collider[] colliders;
	private int framesAlive;
	private int maxFramesAlive;
	
	public KineticBlaster()
	{
		// framesAlive starts at 0. The first LateUpdate raises it to 1, and the second destroys
		// the parent, so triggers have about one frame to fire.
		maxFramesAlive = 1;
	}

	public virtual void Awake()
	{
		characterData = (CharacterData)GameObject.Find("GlobalFunctions").GetComponent(typeof(CharacterData));
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if ((bool)(UnityEngine.Object)other.rigidbody)
		{
			if (other.gameObject.layer == 14 || other.gameObject.layer == 15)
			{
				if (!other.rigidbody.isKinematic)
				{
					// This points from the object toward the camera. It is flipped at the multiply
					// by -1 below, so the push goes away from the camera.
					Vector3 vector = (Camera.main.transform.position - other.transform.position).normalized;
					vector = (Vector3)RuntimeServices.InvokeBinaryOperator("op_Multiply", vector, UnityRuntimeServices.Invoke(this.characterData, "GetKineticBlastForce", new object[0], typeof(MonoBehaviour)));
					// Falloff is 1 minus the distance over the trigger's size.y. A distance of 4
					// with a size.y of 10 gives 0.6, and distances past size.y clamp to 0.
					float falloff = (float)1 - (Camera.main.transform.position - other.transform.position).magnitude / RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(base.collider, "size"), "y"));
					falloff = Mathf.Clamp01(falloff);
					vector = (Vector3)(vector * falloff * (float)(-1));
					// This sets the velocity rather than adding to it, so any earlier motion is
					// lost.
					other.rigidbody.velocity = vector;
				}
				// Any rigidbody on layers 14 or 15, kinematic or not, stops here and never reaches
				// the enemy check.
				return;
			}
		}
		if (other.gameObject.layer == 16 && other.gameObject.tag == "nmeDmgCollMain")
		{
            // The trigger's size.y is passed as the blast value.
            UnityRuntimeServices.Invoke(((EnemyColliderScript)other.gameObject.GetComponent(typeof(EnemyColliderScript))).enemyGeneralBehaviour, "TakeKineticBlast", new object[] { UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(base.collider, "size"), "y") }, typeof(MonoBehaviour));
        }
	}

	public virtual void LateUpdate()
	{
		if (framesAlive >= maxFramesAlive)
		{
			UnityEngine.Object.Destroy(transform.parent.gameObject);
		}
		else
		{
            framesAlive++;
		}
	}
}
