/*
 * Two serializable data classes: a timed raycast segment and a bool array.
 */
using UnityEngine;

[System.Serializable]
public class ExtraRaycastStuff {
	public Vector3 startPos;
	public Vector3 endPos;
	public float startAfterSeconds;
}

[System.Serializable]
public class Booleans {
public bool[] y;
}
