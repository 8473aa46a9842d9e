/*
 * Turns the inspector-assigned billboard transform toward the main camera each frame, then zeroes
 * its locked local Euler axes; billboard is never looked up, so it has to be set beforehand.
 */
using UnityEngine;

[System.Serializable]
public class BillboardStaticVariable : MonoBehaviour
{
	public bool lockX;
	public bool lockY;
	public bool lockZ;
	public Transform billboard;

	public
 	virtual void Update()
	{
		billboard.LookAt(Camera.main.transform);
		if (lockX)
		{
			var x = 0;
			var euler = billboard.localEulerAngles;
			euler.x = x;
			billboard.localEulerAngles = euler;
		}
		if (lockY)
		{
			var y = 0;
			var euler = billboard.localEulerAngles;
			euler.y = y;
			billboard.localEulerAngles = euler;
		}
		if (lockZ)
		{
			var z = 0;
			var euler = billboard.localEulerAngles;
			euler.z = z;
			billboard.localEulerAngles = euler;
		}
	}
}
