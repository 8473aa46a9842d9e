/*
 * Turns the child named "sprite" toward the main camera, only while its renderer is visible unless
 * ignoreIsVisible is set, then zeroes whichever local Euler axes are locked.
 */
using UnityEngine;

[System.Serializable]
public class BillboardStatic : MonoBehaviour
{
	public bool lockX;
	public bool lockY;
	public bool lockZ;
	public bool ignoreIsVisible;
	Transform sprite;

	public
 	virtual void Start()
	{
		sprite = transform.FindChild("sprite");
	}

	public
 	virtual void Update()
	{
		if (((Component) sprite).gameObject.renderer.isVisible || ignoreIsVisible)
		{
			sprite.LookAt(Camera.main.transform);
		}
		// The locks apply every frame, even when the turn was skipped.
		if (lockX)
		{
			var x = 0;
			var euler = sprite.localEulerAngles;
			euler.x = x;
			sprite.localEulerAngles = euler;
		}
		if (lockY)
		{
			var y = 0;
			var euler = sprite.localEulerAngles;
			euler.y = y;
			sprite.localEulerAngles = euler;
		}
		if (lockZ)
		{
			var z = 0;
			var euler = sprite.localEulerAngles;
			euler.z = z;
			sprite.localEulerAngles = euler;
		}
	}
}
