/*
 * Adds movementVector as a local-axis force on each physics step, pushing steadily rather than
 * setting a speed.
 */
using System;
using UnityEngine;

[Serializable]
public class ProjectileMover : MonoBehaviour {
	#pragma warning disable 414
	public Vector3 movementVector;
	#pragma warning restore 414
	public virtual void  FixedUpdate (){
		rigidbody.AddRelativeForce(movementVector);
	}
	
	public virtual void  Main (){
	}
}
