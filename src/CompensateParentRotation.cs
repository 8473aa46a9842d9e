/*
 * Once, at start, sets the world yaw to 180 degrees and keeps pitch and roll.
 */
using UnityEngine;

[System.Serializable]
public class CompensateParentRotation : MonoBehaviour {

	public void Start ()
	{
		Vector3 angles = transform.eulerAngles;
		angles.y = 180;
		transform.eulerAngles = angles;
	}

	public void Main ()
	{}
}
