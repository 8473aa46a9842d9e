/*
 * Applies one explosion when started: it spawns the effect, gathers colliders within radius and
 * reacts per layer. Layer 14 bodies are pushed and destructible ones damaged; a layer 9 player
 * collider reached by raycast triggers a single explosion hit through CharacterData; non-head
 * layer 16 colliders pass a ranged hit to their enemy behaviour. The component then removes
 * itself.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class NMEExplosion : MonoBehaviour
{
	private bool exploded;
	public DmgData dmgData;
	public float radius;
	private float physicsForceMultiplier = 50;
	public bool slightlyLowerPos;
	public bool getGenericDmgData;
	private float multiplier;
	public GameObject explosionFXPrefab;
	private Component characterData;
	private int layerMaskPlayer = 1 << 9 | 1 << 14;
	private bool hitPlayerAlready;
	
	public virtual void Start()
	{
		// This must run before collider handling, which reads dmgData.knockback and dmg[0].
		if(getGenericDmgData)
			MakeDmgData();
			
		Instantiate(explosionFXPrefab, transform.position, Quaternion.identity);
		Vector3 sphereCenter = transform.position;
		if(slightlyLowerPos)
			sphereCenter.y -= 25;
		Collider[] colliders = Physics.OverlapSphere(sphereCenter, radius);
		
		foreach (Collider col in colliders)
		{
			if (!col)
				continue;
			if (col.gameObject.layer == 14)
			{
				if(col.rigidbody && col.rigidbody.useGravity)
					col.rigidbody.AddExplosionForce(dmgData.knockback * physicsForceMultiplier * 1, sphereCenter, 0, 3.0f);
				if(col.transform.gameObject.GetComponent<PhysicsObjectBehaviour>())
				{
					PhysicsObjectBehaviour tempPhysicsObjectChild = col.transform.gameObject.GetComponent<PhysicsObjectBehaviour>();
					if(tempPhysicsObjectChild.destructible)
						tempPhysicsObjectChild.TakeDmg(dmgData.dmg[0]);
				}
			} 
			if(col.gameObject.layer == 9)
			{
				// The flag stops later player colliders in the same sphere from dealing the
				// explosion again.
				if(!hitPlayerAlready)
				{
					RaycastHit hit;
					// The ray runs from the centre toward the collider, limited to radius and
					// masked to layers 9 and 14, so a layer 14 object in between blocks the hit.
					if (Physics.Raycast (sphereCenter, (col.gameObject.transform.position - sphereCenter).normalized, out hit, radius, layerMaskPlayer) && hit.collider.gameObject.layer == 9) 
					{
						if(hit.collider.gameObject.GetComponent<PlayerDamageColliderScript>())
						{
							hitPlayerAlready = true;
							characterData = GameObject.Find("GlobalFunctions").GetComponent<CharacterData>();
							UnityRuntimeServices.Invoke(characterData, "TakeExplosionDamage", new object[] { sphereCenter, dmgData }, typeof(MonoBehaviour));
						}
					}
				}
			}
			else if (col.gameObject.layer == 16 && !col.gameObject.GetComponent<EnemyColliderScript>().head)
			{
				UnityRuntimeServices.Invoke(col.gameObject.GetComponent<EnemyColliderScript>().enemyGeneralBehaviour, "TakeDeadlyRangedHit", new object[] { col.gameObject.transform.position, dmgData }, typeof(MonoBehaviour));
			}
		}
		// This removes only this component, not its GameObject.
		Destroy(this);
	}
	
	
	public virtual void MakeDmgData()
	{
		dmgData = new DmgData();
		dmgData.dmg = new float[1];
		dmgData.crit = new bool[1];
		dmgData.type = new int[1];
		dmgData.type[0] = 3;
		dmgData.crit[0] = false;
		GlobalGameControls globalGameControls = GameObject.Find("GlobalFunctions").GetComponent<GlobalGameControls>();
		dmgData.dmg[0] = globalGameControls.baseBarrelExplosionKnockback;		
		dmgData.knockback = globalGameControls.baseBarrelExplosionKnockback;
	}
}
