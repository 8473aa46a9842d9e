/*
 * Trigger volume that, while an enemy collider is inside it, moves the enemy's base object to this
 * trigger's height plus putY, keeping x and z.
 */
using UnityEngine;

[System.Serializable]
public class PutBackUpColliderScript : MonoBehaviour{

public float putY;

/// <summary>
/// With the default, a trigger at y = 20 places the enemy at y = 3.7; a value set in the inspector
/// replaces this.
/// </summary>
public PutBackUpColliderScript (){
	putY = -16.3f;
	}

public virtual void  OnTriggerEnter (Collider  other){
	// Only objects carrying EnemyColliderScript are moved, and the move is applied to their
	// enemyBaseObject.
	if(other.gameObject.GetComponent(typeof(EnemyColliderScript))){
		float newY = transform.position.y+putY;
		Vector3 newPos = ((EnemyColliderScript)other.gameObject.GetComponent(typeof(EnemyColliderScript))).enemyBaseObject.transform.position;
		newPos.y = newY;
		((EnemyColliderScript)other.gameObject.GetComponent(typeof(EnemyColliderScript))).enemyBaseObject.transform.position = newPos;
		}
	}

/// <summary>
/// Repeats every physics step, so the enemy is held at that height for as long as it overlaps.
/// </summary>
public virtual void  OnTriggerStay (Collider  other){
	if(other.gameObject.GetComponent(typeof(EnemyColliderScript))){
		float newY = transform.position.y+putY;
		Vector3 newPos = ((EnemyColliderScript)other.gameObject.GetComponent(typeof(EnemyColliderScript))).enemyBaseObject.transform.position;
		newPos.y = newY;
		((EnemyColliderScript)other.gameObject.GetComponent(typeof(EnemyColliderScript))).enemyBaseObject.transform.position = newPos;
		}
	}

} /*class PutBackUpColliderScript*/
