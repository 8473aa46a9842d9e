/*
 * Turns the child named "sprite" toward the main camera while its renderer is visible, then always
 * zeroes its local x and z rotation so it turns only about y.
 */
using UnityEngine;

[System.Serializable]
public class BillboardStaticLockAllButY : MonoBehaviour
{
	Transform sprite;

	public
 	virtual void Start()
	{
		sprite = transform.FindChild("sprite");
	}

	public
 	virtual void Update()
	{
		if (((Component) sprite).gameObject.renderer.isVisible)
		{
			sprite.LookAt(Camera.main.transform);
		}
		var x = 0;
		var eulerX = sprite.localEulerAngles;
		eulerX.x = x;
		sprite.localEulerAngles = eulerX;
		var z = 0;
		var eulerZ = sprite.localEulerAngles;
		eulerZ.z = z;
		sprite.localEulerAngles = eulerZ;
	}
}
