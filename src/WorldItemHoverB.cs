/*
 * Bobs the sprite object vertically every physics step, whether or not it is moving, with strength
 * and intensity set per instance.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class WorldItemHoverB : MonoBehaviour {
	public int hoverStrength = 7;
	public float hoverIntensity = 0.02f;
	private int hoverCounter ;
	private float translation ;
	public GameObject sprite ;
	
	
	public virtual void  Start (){
		
	}
	
	public virtual void  FixedUpdate (){
		if(hoverCounter>360||hoverCounter+hoverStrength >360){hoverCounter = 0;}else{hoverCounter+=hoverStrength;}
		translation = Mathf.Sin(Mathf.Deg2Rad*hoverCounter);
		// Each step moves sin(counter)*hoverStrength*hoverIntensity; the defaults give at most
		// 0.14 units.
		sprite.transform.Translate(0,translation*hoverStrength*hoverIntensity,0);
	}
}
