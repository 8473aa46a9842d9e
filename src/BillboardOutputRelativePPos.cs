/*
 * Keeps the assigned sprite facing the main camera and tells the Animator which of eight
 * directions around this object the camera lies in, through the floats npX and npZ, each -1, 0 or
 * 1.
 */
using UnityEngine;

[System.Serializable]
public class BillboardOutputRelativePPos : MonoBehaviour
{
	public Animator anim;
	public bool lockX;
	public bool lockY;
	public bool lockZ;
	public bool debug;
	public Transform sprite;
	Vector3 currentAngles;
	Vector3 cameraRelPos;

	public
 	virtual void Start()
	{
		// Seeds the parameters as (0, -1) before the first Update sets them.
		anim.SetFloat("npX", 0);
		anim.SetFloat("npZ", -1);
	}

	public
 	virtual void Update()
	{
		sprite.LookAt(Camera.main.transform);
		if (lockX)
		{
			var x = 0;
			var rotation = sprite.eulerAngles;
			rotation.x = x;
			sprite.eulerAngles = rotation;
		}
		if (lockY)
		{
			var y = 0;
			var rotation = sprite.eulerAngles;
			rotation.y = y;
			sprite.eulerAngles = rotation;
		}
		if (lockZ)
		{
			var z = 0;
			var rotation = sprite.eulerAngles;
			rotation.z = z;
			sprite.eulerAngles = rotation;
		}
		cameraRelPos = transform.InverseTransformPoint(Camera.main.transform.position).normalized;
		// Rounding the normalized x and z gives -1, 0 or 1: a camera at local (3, 0, 4) normalizes
		// to (0.6, 0, 0.8) and rounds to (1, 1).
		cameraRelPos.x = Mathf.RoundToInt(cameraRelPos.x);
		cameraRelPos.z = Mathf.RoundToInt(cameraRelPos.z);
		// Both zero means the camera is mostly above or below the object, so the previous values
		// are kept.
		if (cameraRelPos.x != 0 || cameraRelPos.z != 0)
		{
			anim.SetFloat("npX", cameraRelPos.x);
			anim.SetFloat("npZ", cameraRelPos.z);
		}
	}
}
