/*
 * Loops a time value from 0 to 1 at speed per second and writes the curve values straight into
 * local Euler Z and X. They are not added to a starting rotation.
 */
using UnityEngine;

[System.Serializable]
public class curveRotationAnimation : MonoBehaviour
{
	public AnimationCurve curveRotationZ;
	public AnimationCurve curveRotationX;

	public Transform transformToAnimate;
	public float maxRotationZ = 34;
	public float maxRotationX = 10;

	private float time = 0.25f;
	public float speed = 3;

	/// <summary>
	/// Multiplies only the Z rotation; a value of -1 swings it the other way.
	/// </summary>
	public float mirrored = 1;

	void Update ()
	{
		if (time < 1)
			time += Time.deltaTime * speed;
		else
			time = 0;
		
		float z = curveRotationZ.Evaluate (time) * maxRotationZ * mirrored;

		Vector3 localRotationZ = transformToAnimate.localEulerAngles;

		localRotationZ.z = z;

		transformToAnimate.localEulerAngles = localRotationZ;



		float x = curveRotationX.Evaluate (time) * maxRotationX;
		
		Vector3 localRotationX = transformToAnimate.localEulerAngles;
		
		localRotationX.x = x;
		
		transformToAnimate.localEulerAngles = localRotationX;
		
	}
	
}
