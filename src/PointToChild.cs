/*
 * Holds a single GameObject reference, exposed to the Inspector, with no behavior.
 */
using UnityEngine;

[System.Serializable]
public class PointToChild : MonoBehaviour {
	public GameObject thing;
	
	
}
