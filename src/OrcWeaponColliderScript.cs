/*
 * Handles the orc's attacking weapon meeting the player's parry: while ArmMove.parrying is set and
 * the orc is swinging, each contact with layer 17 spawns a spark effect (blood sparks for zombies)
 * oriented relative to the camera. It then starts the orc's takeParry coroutine and the player
 * arm's parry pushback. Enter and Stay both route through DoCollision.
 */
using UnityEngine;

[System.Serializable]
public class OrcWeaponColliderScript : MonoBehaviour{

public GameObject orcBaseObject;
	
public OrcCombatBehaviour orcCombatBehaviour;
public EnemyGeneralBehaviour enemyGeneralBehaviour;

public GameObject sparks;
public GameObject armStructure;
ArmMove armMove;

/// <summary>
/// Passed unchanged to OrcCombatBehaviour.takeParry along with the contact point.
/// </summary>
public bool left;


GameObject sparksGameObject;

public virtual void  Awake (){
	armMove = (ArmMove)((GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls))).armStructure.GetComponent(typeof(ArmMove));
}

public virtual void  Start (){
	orcCombatBehaviour = (OrcCombatBehaviour)orcBaseObject.GetComponent(typeof(OrcCombatBehaviour));
	enemyGeneralBehaviour = (EnemyGeneralBehaviour)orcBaseObject.GetComponent(typeof(EnemyGeneralBehaviour));

}

public virtual void  OnCollisionEnter (Collision  collision){
	DoCollision(collision);
}

/// <summary>
/// Stay is handled too, so a parry raised while weapons already touch still counts.
/// </summary>
public virtual void  OnCollisionStay (Collision  collision){
	DoCollision(collision);
}

public virtual void  DoCollision (Collision  collision){
	if(collision.gameObject.layer == 17/*WEAPONS*/){
		var contactPoint = collision.contacts[0];
		var pushPoint = contactPoint.point;
		// The roles are the reverse of the block script: here the player parries and the orc
		// swings.
		if(ArmMove.parrying && ((OrcCombatBehaviour)orcCombatBehaviour).swinging){
		// The only guard against repeating on every Stay step is the orc's takingParry, which this
		// script reads but never sets.
		if(!((OrcCombatBehaviour)orcCombatBehaviour).takingParry){
			if(sparksGameObject) Destroy(sparksGameObject);
			GameObject usedPrefab = sparks;
			if(((EnemyGeneralBehaviour)enemyGeneralBehaviour).isZombie) usedPrefab = armMove.bloodSparks;
			sparksGameObject = (GameObject)Instantiate(usedPrefab, pushPoint, Quaternion.identity);
			sparksGameObject.transform.parent = Camera.main.transform;
			Vector3 sparksAngles = sparksGameObject.transform.localEulerAngles;
			sparksAngles.x = 315;
			sparksGameObject.transform.localEulerAngles = sparksAngles;
			if(Random.Range(0.0f, 1.0f) > 0.5f){
				sparksAngles = sparksGameObject.transform.localEulerAngles;
				sparksAngles.y = 180;
				sparksGameObject.transform.localEulerAngles = sparksAngles;
				}
			sparksGameObject.transform.parent = transform.root;	
			// The coroutine runs on this component, so it is tied to this object's lifetime rather
			// than the orc's.
			StartCoroutine(((OrcCombatBehaviour)orcCombatBehaviour).takeParry(pushPoint, left));	
			armMove.startParryPushback();
		}
		}
	}
}

} /*class OrcWeaponColliderScript*/
