/*
 * Spins the object by speed degrees per second around each local axis, independent of frame rate.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class RotateSimple : MonoBehaviour {
	public Vector3 speed = new Vector3 (0, 5, 0) ;
	
	public virtual void  Update (){
		transform.Rotate(speed * Time.deltaTime);
	}
}
