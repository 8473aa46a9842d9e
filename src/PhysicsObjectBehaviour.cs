/*
 * Turns collisions of a thrown physics object into damage. Hitting an object on layer 13 deals
 * mass-based ranged damage to its EnemyGeneralBehaviour, and a hard enough impact on a
 * destructible object passes that impact to its destruction handlers. The beingThrown flag gates
 * both cases and is cleared on the first collision, so a single throw deals damage at most once.
 */
using UnityEngine;

[System.Serializable]
public class PhysicsObjectBehaviour : MonoBehaviour
{
	public bool destructible;
	public bool beingThrown;
	public Component destructorScript;
	public DestructibleUniversal destructibleUniversal;
	public float minDmgForce = 67;
	private Component characterData;
	[System.NonSerialized]
	private static float throwDmgMultiplier = 50;
	
	public	void OnCollisionEnter(Collision collision)
	{
		
		if(collision.gameObject.layer == 13 && !rigidbody.isKinematic && rigidbody.useGravity && beingThrown)
		{
			EnemyGeneralBehaviour enemyGeneralBehaviour = (EnemyGeneralBehaviour)collision.gameObject.GetComponent(typeof(EnemyGeneralBehaviour));
			characterData = (Component)EnemyGeneralBehaviour.characterData;
			float force = rigidbody.velocity.magnitude * rigidbody.mass;
			
			DmgData dmgData = new DmgData();
			// Base damage is mass times 50, which is then reshaped by GetCurveAt; for example,
			// mass 2 starts at 100 before the curve.
			dmgData.dmg = new float[] {rigidbody.mass * throwDmgMultiplier};
			GameObject globalFunctions = GameObject.Find("GlobalFunctions");
			dmgData.dmg[0] = ((GlobalGameControls)globalFunctions.GetComponent(typeof(GlobalGameControls))).GetCurveAt(dmgData.dmg[0]);
			dmgData.type = new int[] {1};
			dmgData.crit = new bool[1];
			
			// Crit chance and multiplier come from the active character's ranged stats.
			if(Random.Range(0f, 1f) <= ((CharacterData)characterData).activeCharacter.rangedCritChance)
			{
				dmgData.crit[0] = true;
				dmgData.dmg[0] = dmgData.dmg[0] * ((CharacterData)characterData).activeCharacter.rangedCritMultiplier;
			}
			else {dmgData.crit[0] = false;}
			
			enemyGeneralBehaviour.TakeRangedHit(Camera.main.WorldToScreenPoint(collision.transform.position), Vector3.zero, dmgData, true);
		}
		
		if(destructible && !rigidbody.isKinematic && rigidbody.useGravity && beingThrown)
		{
			// Comparing squared values avoids a square root. With minDmgForce 67, sqrMagnitude
			// must exceed 4489, and the handlers receive that squared value.
			if(collision.relativeVelocity.sqrMagnitude > minDmgForce * minDmgForce)
			{
				if(destructorScript)
				{
					destructorScript.SendMessage("TakePhysicsHit", collision.relativeVelocity.sqrMagnitude);
				}
				if(destructibleUniversal)
				{
					destructibleUniversal.TakePhysicsHit(collision.relativeVelocity.sqrMagnitude);
				}
			}
		}
		beingThrown = false;
	}
	
	public	void TakeDmg(float dmg)
	{
		if(destructible)
		{
			// destructorScript takes priority, and destructibleUniversal gets damage only when
			// destructorScript is absent.
			if (destructorScript) 
			{
				destructorScript.SendMessage("TakeDmg", dmg);
			}
			else if(destructibleUniversal)
			{
				destructibleUniversal.TakeDmg(dmg);
			}
		}
	}
}
