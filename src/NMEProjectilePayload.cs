/*
 * Sorts trigger contacts by layer: layer 9 takes one hit through CharacterData, layer 14 gets a
 * splash, layer 26 may deflect the projectile, and a deflected projectile hits layer 16 with
 * skill-boosted damage.
 */
using System;
using UnityEngine;

[Serializable]
public class NMEProjectilePayload : MonoBehaviour {
	#pragma warning disable 414
	public DmgData dmgData;
	public GameObject splashPrefab;
    public bool detour;
    public GameObject wakeGO;
    public SelfDestructTimed wakeSelfDestruct;
    private bool hasHitPlayer;
    #pragma warning restore 414
	public virtual void  OnTriggerStay ( Collider other  ){
		DoEet(other);
	}
	
	public virtual void  OnTriggerEnter ( Collider other  ){
		DoEet(other);
	}
	
	public virtual void  DoEet ( Collider other  ){
		// hasHitPlayer blocks a second hit from later Stay calls, since Destroy only takes effect
		// at the end of the frame.
		if(other.gameObject.layer == 9 && !hasHitPlayer)
		{
			hasHitPlayer = true;
			((CharacterData)GameObject.Find("GlobalFunctions").GetComponent(typeof(CharacterData))).TakeDmg(dmgData.dmg[0], dmgData.crit[0], dmgData.type[0]);
			if(other.gameObject.GetComponent(typeof(PlayerDamageColliderScript)))
			{
				((PlayerDamageColliderScript)other.gameObject.GetComponent(typeof(PlayerDamageColliderScript))).DoProjectileHitFX(transform.position);
			}
			Destroy(gameObject);
		}else if(other.gameObject.layer == 14)
		{
			if(!(other.gameObject.CompareTag("SS"))){
				Instantiate(splashPrefab, transform.position, Quaternion.Inverse(transform.rotation));
				Destroy(gameObject);
			}
		}else if(other.gameObject.layer == 26 && !detour)
		{
			// Trigger's result decides whether the projectile counts as deflected; once it is
			// true, layer 26 contacts are ignored and layer 16 contacts count.
			detour = ((ProjectileDeflectorScript)other.GetComponent(typeof(ProjectileDeflectorScript))).Trigger(gameObject);
		}else if((other.gameObject.layer == 16 && detour)){
			GlobalGameControls gameControls = (GlobalGameControls) GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
			// Damage is multiplied in place by one plus the skill value, so 10 with a value of 0.5
			// becomes 15.
			dmgData.dmg[0] = dmgData.dmg[0] * (1+gameControls.skillArrays.trees[0].skills[5].stages[3].GetValue(gameControls.characterData.activeCharacter.skills[0].y[5], 0));
			EnemyColliderScript enemyColliderScript = (EnemyColliderScript) other.GetComponent(typeof(EnemyColliderScript));
			if(enemyColliderScript.head)
				enemyColliderScript.enemyGeneralBehaviour.TakeRangedHeadshot(transform.position, transform.TransformDirection(Vector3.forward), dmgData);
			else
				enemyColliderScript.enemyGeneralBehaviour.TakeRangedHit(transform.position, transform.TransformDirection(Vector3.forward), dmgData, true);
			Instantiate(splashPrefab, transform.position, Quaternion.Inverse(transform.rotation));
			DecoupleWake();
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Stops the wake's particles and moves it under the projectile's parent so it outlives the
	/// projectile, then enables its self-destruct timer; with no wake it does nothing.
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
