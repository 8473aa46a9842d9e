/*
 * Enemy attack hitbox that turns itself off in Start and, once activated, resolves a single
 * collision. It measures a world-scaled overlap sphere against layers 17 and 9. A blockable attack
 * that overlaps a parrying player weapon makes the enemy take a simple parry and the player's arm
 * recoil. Otherwise it damages the player once, then the box deactivates. The parried and dealtDmg
 * flags persist: this script never clears dealtDmg, and it clears parried only for unblockable
 * attacks.
 */
using UnityEngine;

[System.Serializable]
public class SimpleMeleeAttackBoxScript : MonoBehaviour{

public GameObject baseObject;
public Component enemyGeneralBehaviour;

ArmMove armMove;

CapsuleCollider cc;

public bool unblockable;

GameObject sparksGameObject;
LayerMask lm;
Collider[] hits;

public bool parried;
public bool dealtDmg;

public SimpleMeleeAttackBoxScript (){
	// Mask with bits 9 and 17 set, the two layers Collide tests.
	lm = 131584; // Weapons - Player
	}

public virtual void  Awake (){
	armMove = (ArmMove)((GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls))).armStructure.GetComponent(typeof(ArmMove));
	// Its radius sets the overlap size in Collide.
	cc = (CapsuleCollider)gameObject.GetComponent(typeof(CapsuleCollider));
}

public virtual void  Start (){
	enemyGeneralBehaviour = (EnemyGeneralBehaviour)baseObject.GetComponent(typeof(EnemyGeneralBehaviour));
	// Starts disabled; the box only acts once something else activates it.
	gameObject.SetActive(false);
}
public virtual void  OnCollisionEnter (Collision  collision){
	Collide(collision);
}
public virtual void  OnCollisionStay (Collision  collision){
	Collide(collision);
}

public virtual void  Collide (Collision  collision){
	// Converts the local radius to world scale along the local x axis, so scaling the object
	// resizes the check.
	float overlapSize = transform.TransformVector(cc.radius, 0, 0).magnitude;
	
	hits = Physics.OverlapSphere(transform.position, overlapSize, lm);
	
	if(!unblockable){
		for(int i = 0; i < hits.Length; i++){	
			// Block breakers and a parry already in progress both skip the parry.
			if(hits[i].transform.gameObject.layer == 17/*WEAPONS*/
				&& ArmMove.parrying && !((EnemyGeneralBehaviour)enemyGeneralBehaviour).nextIsBlockBreaker
				&& !((EnemyGeneralBehaviour)enemyGeneralBehaviour).takingSimpleParry){
				StartCoroutine(((EnemyGeneralBehaviour)enemyGeneralBehaviour).TakeSimpleParry());
				armMove.startParryPushback();
				parried = true;
				}
			} /*for(hit in Hits)*/
	}else{
		parried = false;
		}
		
	// Damage is dealt only when no parry happened; dealtDmg limits it to one hit.
	if(!parried){
		for(int i = 0; i < hits.Length; i++){	
			if(hits[i].transform.gameObject.layer == 9/*PLAYER*/
				&& !dealtDmg
				&& hits[i].transform.gameObject.GetComponent(typeof(PlayerDamageColliderScript))){
				((EnemyGeneralBehaviour)enemyGeneralBehaviour).DealSimpleDamage();
				((PlayerDamageColliderScript)hits[i].transform.gameObject.GetComponent(typeof(PlayerDamageColliderScript))).SimpleMeleeHitGFX(transform.position);
				dealtDmg = true;
				}
			} /*for(hit in Hits)*/
		} /*if(!parried)*/		
	// The first collision ends the attack, whether it was parried, hit or missed.
	gameObject.SetActive(false);
	
	} /*Collide(collision)*/

}
