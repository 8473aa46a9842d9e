/*
 * Spawns the explosion effect and applies a one-time blast as soon as the component starts. It
 * gathers every collider inside radius around its position. Rigidbodies on layer 14 are pushed,
 * and destructible PhysicsObjectBehaviour objects on that layer take damage. Non-head colliders on
 * layer 16 forward a ranged hit to their enemy behaviour.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FireballExplosion : MonoBehaviour
{
	private bool exploded;
	public DmgData dmgData;
	public float radius;
	private float physicsForceMultiplier;
	public GameObject explosionFXPrefab;
	private float multiplier;
	
	public FireballExplosion()
	{
		// The push is half of dmgData.knockback, so a knockback of 10 gives an explosion force of
		// 5.
		physicsForceMultiplier = 0.5f;
	}

	public virtual void Start()
	{
		// All of the blast work runs in Start, so radius and dmgData must already be set by then.
		UnityEngine.Object.Instantiate(explosionFXPrefab, transform.position, Quaternion.identity);
		Vector3 position = transform.position;
		Collider[] array = Physics.OverlapSphere(position, radius);
		for (int i = 0; i < array.Length; i++)
		{
			if ((bool)(UnityEngine.Object)array[i])
			{
				Collider that = array[i];
				if (that.gameObject.layer == 14)
				{
					if ((bool)(UnityEngine.Object)that.rigidbody)
					{
						// An upwards modifier of 0 pushes straight out from the centre, weakening
						// with distance up to radius.
						that.rigidbody.AddExplosionForce(dmgData.knockback * physicsForceMultiplier, position, radius, 0f);
					}
					if ((bool)(UnityEngine.Object)that.transform.gameObject.GetComponent(typeof(PhysicsObjectBehaviour)))
					{
						PhysicsObjectBehaviour physicsObjectBehaviour = (PhysicsObjectBehaviour)that.transform.gameObject.GetComponent(typeof(PhysicsObjectBehaviour));
						if (physicsObjectBehaviour.destructible)
						{
							// Only the first entry of dmgData.dmg is used.
							physicsObjectBehaviour.TakeDmg(dmgData.dmg[0]);
						}
					}
				}
				if (that.gameObject.layer == 16)
				{
					// Head colliders are skipped.
					if (!((EnemyColliderScript)that.gameObject.GetComponent(typeof(EnemyColliderScript))).head)
					{
						// The method is called by name with the collider's position, a zero
						// direction, dmgData and true.
						UnityRuntimeServices.Invoke(((EnemyColliderScript)that.gameObject.GetComponent(typeof(EnemyColliderScript))).enemyGeneralBehaviour, "TakeRangedHit", new object[]
                        {
                            that.gameObject.transform.position,
                            Vector3.zero,
                            dmgData,
                            true
                        }, typeof(MonoBehaviour));
					}
				}
			}
		}
	}
}
