/*
 * Carries per-room data fields and looks up WorldFunctions once, during Awake.
 */
using UnityEngine;

[System.Serializable]
public class RoomColliderScript : MonoBehaviour {
	//get the world functions component!
	
	private Component worldFunctions;
	public bool isCorridor;
	public int arrayIndex;
	public Vector2 position;
	public GameObject lightObject;
	
	public void Awake() {
		// An active object named GlobalFunctions must already exist when Awake runs.
		worldFunctions = GameObject.Find("GlobalFunctions").GetComponent<WorldFunctions>();
	}
}
