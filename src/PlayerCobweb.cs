/*
 * While an object on layer 9 stays in the trigger, starts the cobweb slow on every frame. When it
 * leaves, StopPlayerTarSlow ends the slow.
 */
using UnityEngine;

[System.Serializable]
public class PlayerCobweb : MonoBehaviour {
	private GlobalGameControls globalGameControls;

	public void Start () {
		globalGameControls = (GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
	}

	public void OnTriggerStay (Collider other){
		if (other.gameObject.layer == 9)
			globalGameControls.StartPlayerCobwebSlow();
	}

	public void OnTriggerExit (Collider other){
		if (other.gameObject.layer == 9)
			globalGameControls.StopPlayerTarSlow();
	}

	public void Main () {}
}
