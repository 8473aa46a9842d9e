/*
 * Each frame turns the child named "sprite" toward the main camera, then zeroes its local z
 * rotation so it does not roll.
 */
using UnityEngine;

[System.Serializable]
public class BillboardJustDoBillboard : MonoBehaviour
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
		sprite.LookAt(Camera.main.transform);
		var z = 0;
		var euler = sprite.localEulerAngles;
		euler.z = z;
		sprite.localEulerAngles = euler;
	}
}
