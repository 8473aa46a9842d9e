using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// The WaypointArea component keeps track of which collision area – in a level,
// this is the same as a room – the parent object is in using OnTriggerStay and OnTriggerExit.
[System.Serializable]
public class WaypointArea : MonoBehaviour {
	public int roomIndex = -1;

	private Component globalGameControls;

	public void Start () {
		globalGameControls = GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
	}
	
	// This is called every frame, for as long as the collider stays inside the trigger.
	public void OnTriggerStay (Collider other) {
		// If Effy is in an area, set her waypoint area to it.
		if (other.gameObject.layer == 9) {
			(globalGameControls as GlobalGameControls).characterData.SetWaypointArea(roomIndex);
		}
		// If an enemy body has entered the area ...
		else if (other.gameObject.GetComponent(typeof(EnemyColliderScript)) != null)
		{
            Component enemyGeneralBehaviour = ((EnemyColliderScript)other.gameObject.GetComponent(typeof(EnemyColliderScript))).
				enemyGeneralBehaviour;
			
			// ... if the body is a part of the body that the EnemyGeneralBehavior script is attached to ...
			if(! ((EnemyColliderScript)other.gameObject.GetComponent(typeof(EnemyColliderScript))).head){
				// ... feed the new roomID, along with the Collider itself, back to the enemy so it can set
				// a patrol collider based on the new room.
				(enemyGeneralBehaviour as EnemyGeneralBehaviour).SetWaypointArea(roomIndex, (Collider)GetComponent(typeof(Collider)));
			}
			
		}
	}
	
	// OnTriggerExit sets the Effy waypoint area back to -1 ("none") once the player 
	// leaves an area entirely. The player will stop following waypoints
	// until they enter a new room.
	public void OnTriggerExit (Collider other) {
		if (other.gameObject.layer == 9) {
			(globalGameControls as GlobalGameControls).characterData.SetWaypointArea(-1);
		}
		// If an enemy body has  left the area ...
		else if (other.gameObject.GetComponent(typeof(EnemyColliderScript)) != null)
		{
            Component enemyGeneralBehaviour = ((EnemyColliderScript)other.gameObject.GetComponent(typeof(EnemyColliderScript))).
				enemyGeneralBehaviour;
			
			// ... if the body is a part of the body that the EnemyGeneralBehavior script is attached to ...
			if(! ((EnemyColliderScript)other.gameObject.GetComponent(typeof(EnemyColliderScript))).head){
				(enemyGeneralBehaviour as EnemyGeneralBehaviour).ResetWaypointArea();
			}
			
		}
		
	}
	
}
