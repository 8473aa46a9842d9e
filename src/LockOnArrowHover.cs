/*
 * Bobs the object vertically each physics step by sin(counter)*0.4 units, with the counter
 * stepping 20 degrees.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class LockOnArrowHover : MonoBehaviour {
	static int hoverStrength = 20;
	static float hoverIntensity = 0.02f;
	private int hoverCounter ;
	private float translation ;
	
	public virtual void  Start (){
		
	}
	
	public virtual void  FixedUpdate (){
		// The counter runs 0, 20, …, 360; then 380 exceeds 360, so it resets to 0.
		if(hoverCounter>360||hoverCounter+hoverStrength >360){hoverCounter = 0;}else{hoverCounter+=hoverStrength;}
		translation = Mathf.Sin(Mathf.Deg2Rad*hoverCounter);
		transform.Translate(0,translation*hoverStrength*hoverIntensity,0);
	}
}
