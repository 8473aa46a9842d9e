/*
 * Handles hits on the player's damage collider and shows directional hit effects. Unity's
 * OnCollisionEnter and OnCollisionStay both feed DoCollision; for an enemy weapon still mid-swing
 * it picks the screen side of the contact, plays that side's particle system, works out damage
 * with crits and multipliers, hands it to CharacterData and marks the swing as having hit.
 * DoProjectileHitFX and SimpleMeleeHitGFX only play side effects. Start caches CharacterData from
 * globalFunctions, and SetItemArrays must run before a non-zombie weapon hits.
 */
using UnityEngine;

[System.Serializable]
public class PlayerDamageColliderScript : MonoBehaviour
{
	public GameObject globalFunctions  ;
	CharacterData characterData  ;
	public GameObject player  ;
	Component cameraSway  ;
	public GameObject particleSystemTop  ;
	public GameObject particleSystemBottom  ;
	public GameObject particleSystemLeft  ;
	public GameObject particleSystemRight  ;
	ItemArrays itemArrays  ;
	/// <summary>
	/// Upper limit applied to an enemy's knockback value in DoCollision.
	/// </summary>
	float maxKnockback = 80  ;
	/// <summary>
	/// Maps the 0–180 degree angle between the player's forward and a projectile hit to a side
	/// number, read by AngleToSideForRanged.
	/// </summary>
	public AnimationCurve angleToSideCurve  ;

	public virtual void  Awake () {}

	public virtual void  SetItemArrays ( ItemArrays iA  )
	{
		itemArrays = iA;
	}

	public virtual void  Start ()
	{
		characterData = (CharacterData)globalFunctions.GetComponent(typeof(CharacterData));
		cameraSway = (CameraSway)player.GetComponent(typeof(CameraSway));
	}

	/// <summary>
	/// Plays one edge effect for a side code from DoCollision: 1 top, 2 bottom, 3 left, 4 right;
	/// any other value plays nothing.
	/// </summary>
	public virtual void  TakeDmgGfx ( int side  )
	{
		int _switch1 = (int)(side);
		if (_switch1 == 1)
 		{
			((ParticleSystem)particleSystemTop.GetComponent(typeof(ParticleSystem))).Play();
		}
		else if (_switch1 == 2)
 		{
			((ParticleSystem)particleSystemBottom.GetComponent(typeof(ParticleSystem))).Play();
		}
		else if (_switch1 == 3)
 		{
			((ParticleSystem)particleSystemLeft.GetComponent(typeof(ParticleSystem))).Play();
		}
		else if (_switch1 == 4)
 		{
			((ParticleSystem)particleSystemRight.GetComponent(typeof(ParticleSystem))).Play();
		}
	}

	public virtual void  OnCollisionEnter ( Collision collision  )
	{
		DoCollision( collision );
	}

	/// <summary>
	/// Stay also routes to DoCollision so a weapon already touching the collider still lands; the
	/// hitThisSwing flag stops it counting again every frame.
	/// </summary>
	public virtual void  OnCollisionStay ( Collision collision  )
	{
		DoCollision( collision );
	}

	public virtual void  DoCollision ( Collision collision  )
	{
		ContactPoint currentCollision = default(ContactPoint);
		Vector3 cp = default(Vector3);
		// With no contact points, the weapon object's position is used as the hit point.
		if (collision.contacts.Length > 0)
		{
			currentCollision = collision.contacts[0];
			cp = currentCollision.point;
		}
		else
		{
			cp = collision.gameObject.transform.position;
		}
		float angle = default(float);
		int side = default(int);
		// Only enemy weapons (layer 8, tag enemyWeapons) whose owner has not already hit this
		// swing and is neither parrying nor being parried cause damage.
		if (((collision.gameObject.layer == 8) && (collision.gameObject.tag == "enemyWeapons")) && !((bool)((OrcWeaponColliderScript)collision.gameObject.GetComponent(typeof(OrcWeaponColliderScript))).orcCombatBehaviour.hitThisSwing) && !((bool)((OrcWeaponColliderScript)collision.gameObject.GetComponent(typeof(OrcWeaponColliderScript))).orcCombatBehaviour.parrying) && !((bool)((OrcWeaponColliderScript)collision.gameObject.GetComponent(typeof(OrcWeaponColliderScript))).orcCombatBehaviour.takingParry))
		{
			// Angle between screen up and the hit point projected onto the camera's view plane,
			// 0–180; points on the right are mirrored to 180–360, so the angle runs
			// counterclockwise from the top.
			angle = Vector3.Angle( Vector3.up , new Vector3( Camera.main.transform.InverseTransformPoint( cp ).x , Camera.main.transform.InverseTransformPoint( cp ).y , 0.0f ) );
			if (Camera.main.transform.InverseTransformPoint( cp ).x > 0)
				angle = 360 - angle;
			// Quadrants of 90 degrees centred on the axes: under 45 or above 315 is top (1),
			// 45–135 left (3), 135–225 bottom (2), 225–315 right (4). A point straight left of
			// centre has x below 0, angle 90, so side 3.
			if ((angle < 45) || !(angle <= 315))
				side = 1;
			else if (!(angle >= 135) && !(angle < 45))
				side = 3;
			else if (!(angle >= 225) && !(angle < 135))
				side = 2;
			else
				side = 4;
			TakeDmgGfx( side );
			var itsZombie = (bool)((OrcWeaponColliderScript)collision.gameObject.GetComponent(typeof(OrcWeaponColliderScript))).enemyGeneralBehaviour.isZombie;
			EnemyInstance enemyInstance = (EnemyInstance)((OrcWeaponColliderScript)collision.gameObject.GetComponent(typeof(OrcWeaponColliderScript))).enemyGeneralBehaviour.instance;
			var knockbackAmo = enemyInstance.knockback;
			if ( knockbackAmo > maxKnockback )
				knockbackAmo =maxKnockback ;
			float hitBaseDmg = default(float);
			// Stays 0 for zombies, which have no weapon item.
			int weaponType = (int)0;
			if (itsZombie)
				hitBaseDmg = (float)enemyInstance.baseDmg;
			else
			{
				// The weapon item is found by ID in itemArrays, so SetItemArrays must have been
				// called before this.
				Item weapon = (Item)itemArrays.FindWorldItem(enemyInstance.weaponID);
				weaponType = (int)weapon.type;
				hitBaseDmg = (float)enemyInstance.baseDmg;
			}
			var critical = false  ;
			// Critical when a uniform roll in [0,1] falls below critChance; e.g. critChance 0.2
			// with multiplier 2 turns 10 base damage into 20 about one hit in five.
			if (Random.Range(0.0f,1.0f) < enemyInstance.critChance)
			{
				critical = true;
				hitBaseDmg *= (float)enemyInstance.enemyType.critMultiplier;
			}
			// The enemy's extra multiplier applies after the crit, so both scale the same base.
			hitBaseDmg *= (float)((OrcWeaponColliderScript)collision.gameObject.GetComponent(typeof(OrcWeaponColliderScript))).enemyGeneralBehaviour.GetExtraDmgMulti();
			characterData.TakeDmg(hitBaseDmg,critical,weaponType);
			// Thorn damage runs as a coroutine on this component with the final damage value;
			// afterwards hitThisSwing is set so repeated Stay events from the same swing are
			// ignored.
			StartCoroutine(characterData.MaybeDoThornDamage(((OrcWeaponColliderScript)collision.gameObject.GetComponent(typeof(OrcWeaponColliderScript))).enemyGeneralBehaviour,hitBaseDmg));
			((OrcWeaponColliderScript)collision.gameObject.GetComponent(typeof(OrcWeaponColliderScript))).orcCombatBehaviour.hitThisSwing = true;
		}
	}

	/// <summary>
	/// Plays the hit effect for a projectile landing at a world position, judged from the player's
	/// facing rather than from the camera.
	/// </summary>
	public virtual void  DoProjectileHitFX ( Vector3 pos  )
	{
		float angle = default(float);
		// Height is dropped so only the horizontal direction from the player counts; Vector3.Angle
		// to forward then gives 0–180 whether the hit is left or right.
		var relativePos = new Vector3( player.transform.InverseTransformPoint( pos ).x , (float)0 , player.transform.InverseTransformPoint( pos ).z );
		angle = Vector3.Angle( Vector3.forward , relativePos );
		int side = (int)AngleToSideForRanged( angle );
		// Side 2 is a side hit: right unless x is negative, then 4 (left). The codes here differ
		// from TakeDmgGfx: 2 right, 3 bottom, 4 left.
		if ((side == 2) && !(relativePos.x >= 0))
			side = 4;
		int _switch2 = (int)(side);
		if (_switch2 == 1)
 		{
			((ParticleSystem)particleSystemTop.GetComponent(typeof(ParticleSystem))).Play();
		}
		else if (_switch2 == 2)
 		{
			((ParticleSystem)particleSystemRight.GetComponent(typeof(ParticleSystem))).Play();
		}
		else if (_switch2 == 3)
 		{
			((ParticleSystem)particleSystemBottom.GetComponent(typeof(ParticleSystem))).Play();
		}
		else if (_switch2 == 4)
 		{
			((ParticleSystem)particleSystemLeft.GetComponent(typeof(ParticleSystem))).Play();
		}
	}

	/// <summary>
	/// Same screen-quadrant mapping as DoCollision, for melee hits that need only the visual.
	/// </summary>
	public virtual void  SimpleMeleeHitGFX ( Vector3 position  )
	{
		var angle = Vector3.Angle( Vector3.up , new Vector3( Camera.main.transform.InverseTransformPoint( position ).x , Camera.main.transform.InverseTransformPoint( position ).y , 0.0f ) );
		if (Camera.main.transform.InverseTransformPoint( position ).x > 0)
			angle = 360 - angle;
		int side = default(int);
		if ((angle < 45) || !(angle <= 315))
			side = 1;
		else if (!(angle >= 135) && !(angle < 45))
			side = 3;
		else if (!(angle >= 225) && !(angle < 135))
			side = 2;
		else
			side = 4;
		// A bottom hit from a point behind the camera (local z below 0) is shown as top instead.
		if (side == 2)
			if (!(Camera.main.transform.InverseTransformPoint( position ).z >= 0))
				side = 1;
		int _switch3 = (int)(side);
		if (_switch3 == 1)
 		{
			((ParticleSystem)particleSystemTop.GetComponent(typeof(ParticleSystem))).Play();
		}
		else if (_switch3 == 2)
 		{
			((ParticleSystem)particleSystemBottom.GetComponent(typeof(ParticleSystem))).Play();
		}
		else if (_switch3 == 3)
 		{
			((ParticleSystem)particleSystemLeft.GetComponent(typeof(ParticleSystem))).Play();
		}
		else if (_switch3 == 4)
 		{
			((ParticleSystem)particleSystemRight.GetComponent(typeof(ParticleSystem))).Play();
		}
	}

	public virtual int AngleToSideForRanged ( float angle  )
	{
		// Rounds the curve value to the nearest int, so an output of 1.6 gives side 2; sides
		// outside 1–4 play no effect.
		return (int)Mathf.RoundToInt( angleToSideCurve.Evaluate( angle ) );
	}
}
