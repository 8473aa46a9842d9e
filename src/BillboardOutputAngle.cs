/*
 * Keeps the assigned sprite facing the main camera, with optional world-axis locks, and each frame
 * feeds the camera's horizontal angle off this object's local z axis into the Animator float
 * "ang".
 */
using UnityEngine;

[System.Serializable]
public class BillboardOutputAngle : MonoBehaviour
{
	public Animator anim;
	public bool mirrorsides;
	public bool lockX;
	public bool lockY;
	public bool lockZ;
	public bool debug;
	public Transform sprite;
	Vector3 currentAngles;


	public virtual Vector3 GetAngles()
	{
		Vector3 angles = new Vector3();
		Vector3 vx = new Vector3();
		float hypo = 0;
		Vector3 camerapos = new Vector3();
		camerapos = transform.InverseTransformPoint(Camera.main.transform.position);
		hypo = Vector3.Distance(Vector3.zero, camerapos);
		vx.x = Mathf.Abs(camerapos.x);
		vx.y = Mathf.Abs(camerapos.y);
		vx.z = Mathf.Abs(camerapos.z);
		// Folded into 0 to 90 degrees by the absolute values, so mirror-image camera positions
		// give the same value; local (1, 0, 1) gives 45.
		angles.y = 57.29578f * Mathf.Atan(vx.x / vx.z);
		angles.x = 57.29578f * Mathf.Asin(vx.y / hypo);
		return angles;
	}

	public
 	virtual void Start()
	{
	}

	public
 	virtual void Update()
	{
		// sprite and anim are never looked up here, so both have to be assigned in the inspector
		// before Update runs.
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
		currentAngles = GetAngles();
		anim.SetFloat("ang", currentAngles.y);
	}
}
