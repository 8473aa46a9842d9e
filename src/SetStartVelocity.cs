/*
 * Gives the attached Rigidbody a set linear and angular velocity when it starts.
 */
using System;
using UnityEngine;

[Serializable]
public class SetStartVelocity : MonoBehaviour
{

	public Vector3 startVelocity;
	public Vector3 startAngularVelocity;
	
	public virtual new void Start()
	{
		((Component)this).rigidbody.velocity = startVelocity;
		((Component)this).rigidbody.angularVelocity = startAngularVelocity;
	}
}
