/*
 * Each frame copies the local y euler angle of transformToMimic onto this object, leaving its own
 * local x and z angles.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class mimicRotation : MonoBehaviour
{
	public Transform transformToMimic;

	public virtual void Update()
	{
		float num = transformToMimic.localEulerAngles.y;
		Vector3 vector = base.transform.localEulerAngles;
		float num2 = (vector.y = num);
		Vector3 vector3 = (base.transform.localEulerAngles = vector);
	}

	public virtual void Main()
	{
	}
}
