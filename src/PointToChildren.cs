/*
 * Holds an array of GameObject references, exposed to the Inspector, with no behavior.
 */
using UnityEngine;

[System.Serializable]
public class PointToChildren : MonoBehaviour {
	public GameObject[] things;
}
