/*
 * Resolves a projectile's collisions: objects on layer 16 take a ranged hit or headshot, while
 * other surfaces take damage if destructible and get a decal and impact effect chosen by their
 * physic material. Effect prefabs and the decal call are looked up on magicShooter by name at run
 * time. Unless the layer is 17, 11 or 9, the projectile then detaches its wake and destroys
 * itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class ProjectilePayload : MonoBehaviour {
	#pragma warning disable 414
	public DmgData dmgData;
	/// <summary>
	/// Held as a plain Component, so SpawnDecal, impactsStone, impactsWood and chargeStage are
	/// resolved by name through the late-bound runtime calls; renaming them there fails only when a
	/// projectile lands.
	/// </summary>
	public Component magicShooter;
	public PhysicMaterial materialStone;
	public PhysicMaterial materialWood;
	public PhysicMaterial materialBlackMarble;
	public PhysicMaterial materialWhiteMarble;
	public Vector3 projectedImpactPoint;
	public bool doesNoDamage;
	/// <summary>
	/// Lifts spawned impact effects 0.01 units off the surface along the contact normal.
	/// </summary>
	private float effectDisplacement = 0.01f;
	/// <summary>
	/// Set by TimedDestroy; once it is true, OnCollisionStay stops dealing damage.
	/// </summary>
	private bool alreadyTiming;
    public GameObject wakeGO;
    public SelfDestructTimed wakeSelfDestruct;
    #pragma warning restore 414
	public virtual void  OnCollisionEnter ( Collision collision  ){
		if(collision.gameObject.layer == 16){
			if(!doesNoDamage)
			{
				EnemyColliderScript enemyColliderScript = (EnemyColliderScript)collision.gameObject.GetComponent(typeof(EnemyColliderScript));
				// A collider flagged as head takes a headshot; others take a normal ranged hit
				// with the same dmgData.
				if(enemyColliderScript.head)
					enemyColliderScript.enemyGeneralBehaviour.TakeRangedHeadshot(transform.position, transform.TransformDirection(Vector3.forward), dmgData);
				else
					enemyColliderScript.enemyGeneralBehaviour.TakeRangedHit(transform.position, transform.TransformDirection(Vector3.forward), dmgData, true);
			}
		}else{
			ContactPoint contact = collision.contacts[0];
			// The int overload of Random.Range excludes its maximum, so each component is -1 or 0,
			// which varies the effect's spin around the normal.
			Vector3 yes2 = new Vector3(UnityEngine.Random.Range(-1, 1), UnityEngine.Random.Range(-1, 1), 0);
			Quaternion rotation = Quaternion.LookRotation(contact.normal, yes2);
			int chosenImpact = 0;
			Vector3 localSpacedContact = new Vector3();
			// Each damage hook is checked separately, so an object with both components takes the
			// first damage entry twice.
			if(collision.gameObject.GetComponent(typeof(PhysicsObjectBehaviour))){
				PhysicsObjectBehaviour physicsObjectBehaviour = (PhysicsObjectBehaviour)collision.gameObject.GetComponent(typeof(PhysicsObjectBehaviour));
				if(physicsObjectBehaviour.destructible){
					physicsObjectBehaviour.TakeDmg(dmgData.dmg[0]);
				}
			}
			if(collision.gameObject.GetComponent(typeof(DestructibleUniversal))){
				DestructibleUniversal destructibleUniversal = (DestructibleUniversal)collision.gameObject.GetComponent(typeof(DestructibleUniversal));
				if(destructibleUniversal.takeProjectileDamage){
					destructibleUniversal.TakeDmg(dmgData.dmg[0]);
				}
			}
			// projectedImpactPoint is treated as a point local to the hit object when it has a
			// rigidbody, and as a world point otherwise.
			if(collision.rigidbody){
				localSpacedContact = collision.transform.TransformPoint(projectedImpactPoint);
			}else{
				localSpacedContact = projectedImpactPoint;
			}
			// Stone, black marble and white marble share the impactsStone set and differ only in
			// the decal index passed to SpawnDecal (0, 2, 3); wood uses impactsWood and index 1. A
			// collider with none of these materials gets no decal or effect.
			if(collision.collider.sharedMaterial == materialStone)
			{
				UnityRuntimeServices.Invoke(magicShooter, "SpawnDecal", new object[] {localSpacedContact, contact.normal, dmgData.type[0], 0, collision.transform}, typeof(MonoBehaviour));
				object impactSet = RuntimeServices.GetSlice(magicShooter, "impactsStone", new object[] {dmgData.type[0]});
				// For damage type 2 the effect index comes from chargeStage; any other type picks
				// a random index from 0 to length minus one, so length 4 gives 0 to 3.
				if(dmgData.type[0] != 2)
					chosenImpact = Mathf.RoundToInt(UnityEngine.Random.Range(0, RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(impactSet, "array"), "length"))));
				else
					chosenImpact = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(magicShooter, "chargeStage"));
                object impactToSpawn = RuntimeServices.GetSlice(impactSet, "array", new object[] {chosenImpact});
                // The slice comes back as object, so it is coerced to UnityEngine.Object before
                // Instantiate.
                if (!(impactToSpawn is UnityEngine.Object))
                    impactToSpawn = RuntimeServices.Coerce(impactToSpawn, typeof(UnityEngine.Object));
                Instantiate((UnityEngine.Object)impactToSpawn, localSpacedContact + contact.normal * effectDisplacement, rotation);
			}else if(collision.collider.sharedMaterial == materialBlackMarble)
			{
				UnityRuntimeServices.Invoke(magicShooter, "SpawnDecal", new object[] {localSpacedContact, contact.normal, dmgData.type[0], 2, collision.transform}, typeof(MonoBehaviour));
				object impactSet = RuntimeServices.GetSlice(magicShooter, "impactsStone", new object[] {dmgData.type[0]});
				if(dmgData.type[0] != 2)
					chosenImpact = Mathf.RoundToInt(UnityEngine.Random.Range(0, RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(impactSet, "array"), "length"))));
				else
					chosenImpact = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(magicShooter, "chargeStage"));
                object impactToSpawn = RuntimeServices.GetSlice(impactSet, "array", new object[] {chosenImpact});
                if (!(impactToSpawn is UnityEngine.Object))
                    impactToSpawn = RuntimeServices.Coerce(impactToSpawn, typeof(UnityEngine.Object));
                Instantiate((UnityEngine.Object)impactToSpawn, localSpacedContact + contact.normal * effectDisplacement, rotation);
			}else if(collision.collider.sharedMaterial == materialWhiteMarble)
			{
				UnityRuntimeServices.Invoke(magicShooter, "SpawnDecal", new object[] {localSpacedContact, contact.normal, dmgData.type[0], 3, collision.transform}, typeof(MonoBehaviour));
				object impactSet = RuntimeServices.GetSlice(magicShooter, "impactsStone", new object[] {dmgData.type[0]});
				if(dmgData.type[0] != 2)
					chosenImpact = Mathf.RoundToInt(UnityEngine.Random.Range(0, RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(impactSet, "array"), "length"))));
				else
					chosenImpact = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(magicShooter, "chargeStage"));
                object impactToSpawn = RuntimeServices.GetSlice(impactSet, "array", new object[] {chosenImpact});
                if (!(impactToSpawn is UnityEngine.Object))
                    impactToSpawn = RuntimeServices.Coerce(impactToSpawn, typeof(UnityEngine.Object));
                Instantiate((UnityEngine.Object)impactToSpawn, localSpacedContact + contact.normal * effectDisplacement, rotation);
			}else if(collision.collider.sharedMaterial == materialWood)
			{
				UnityRuntimeServices.Invoke(magicShooter, "SpawnDecal", new object[] {localSpacedContact, contact.normal, dmgData.type[0], 1, collision.transform}, typeof(MonoBehaviour));
				object impactSet = RuntimeServices.GetSlice(magicShooter, "impactsWood", new object[] {dmgData.type[0]});
				if(dmgData.type[0] != 2)
					chosenImpact = Mathf.RoundToInt(UnityEngine.Random.Range(0, RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(impactSet, "array"), "length"))));
				else
					chosenImpact = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(magicShooter, "chargeStage"));
                object impactToSpawn = RuntimeServices.GetSlice(impactSet, "array", new object[] {chosenImpact});
                if (!(impactToSpawn is UnityEngine.Object))
                    impactToSpawn = RuntimeServices.Coerce(impactToSpawn, typeof(UnityEngine.Object));
                Instantiate((UnityEngine.Object)impactToSpawn, localSpacedContact + contact.normal * effectDisplacement, rotation);
				// Wood tagged WineBarrel also gets a hole at the contact point through its
				// WineBarrelDrainer.
				if(collision.gameObject.tag == "WineBarrel"){
					((WineBarrelDrainer)collision.gameObject.GetComponent(typeof(WineBarrelDrainer))).AddHole(localSpacedContact, contact.normal);
				}
			}
		}
		// Layers 17, 11 and 9 leave the projectile alive; every other contact, including layer 16,
		// detaches the wake and destroys it.
		if(collision.gameObject.layer != 17 && collision.gameObject.layer != 11 && collision.gameObject.layer != 9){
			DecoupleWake();
 			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Repeats the layer 16 hit on every physics step of continued contact unless alreadyTiming or
	/// doesNoDamage is set, then applies the same destroy rule as OnCollisionEnter.
	/// </summary>
	public virtual void  OnCollisionStay ( Collision collision  ){
		if(collision.gameObject.layer == 16 && !alreadyTiming && !doesNoDamage){
			EnemyColliderScript enemyColliderScript = (EnemyColliderScript)collision.gameObject.GetComponent(typeof(EnemyColliderScript));
			if(enemyColliderScript.head)
				enemyColliderScript.enemyGeneralBehaviour.TakeRangedHeadshot(transform.position, transform.TransformDirection(Vector3.forward), dmgData);
			else
				enemyColliderScript.enemyGeneralBehaviour.TakeRangedHit(transform.position, transform.TransformDirection(Vector3.forward), dmgData, true);
		}
		if(collision.gameObject.layer != 17 && collision.gameObject.layer != 11 && collision.gameObject.layer != 9){
			DecoupleWake();
 			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Stops stay damage at once and destroys the projectile 0.6 seconds later.
	/// </summary>
	public virtual IEnumerator  TimedDestroy (){
		alreadyTiming = true;
		yield return new WaitForSeconds(0.6f);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Stops the wake's particles, moves it under the projectile's parent so it survives the
	/// Destroy, and enables its self-destruct timer; with no wake it does nothing.
	/// </summary>
	public virtual void  DecoupleWake (){
		if(!wakeGO)return;
		
		((ParticleSystem)wakeGO.GetComponent(typeof(ParticleSystem))).Stop();
		wakeGO.transform.parent = transform.parent;
		wakeSelfDestruct.enabled = true;
	}
	
	public virtual void  Main (){
	}
}
