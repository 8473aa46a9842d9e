/*
 * Sets the boss-kick-zone flag on GlobalGameControls to true on every stay frame of a layer 9
 * object, and to false when that object exits.
 */
using UnityEngine;

[System.Serializable]
public class PlayerKickability : MonoBehaviour {
	private GlobalGameControls globalGameControls;
	
	public void Start (){
		globalGameControls = (GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
	}

	public void OnTriggerStay (Collider other){
		if (other.gameObject.layer == 9)
			globalGameControls.SetPlayerInBossKickZone(true);
	}

	public void OnTriggerExit (Collider other){
		if (other.gameObject.layer == 9)
			globalGameControls.SetPlayerInBossKickZone(false);
	}

	public void Main () {}
}
