/*
 * Drives thingToGrow's scale along growthCurve over growthDuration seconds. When isAcid is set, it
 * then shuts down acidPuddle by calling its methods by name and destroys it. Finally it destroys
 * the whole game object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using Random = UnityEngine.Random;

[System.Serializable]
public class CurvePoolVanish : MonoBehaviour {
	public Transform thingToGrow ;
	public bool isAcid ;
	public Component acidPuddle ;
	public float growthDuration = 4 ;
	public AnimationCurve growthCurve ;
	
	private Vector3 startSize ;
	
	public virtual void  Start (){
		startSize = thingToGrow.localScale;
		StartCoroutine( Grow());
	}
	
	public virtual IEnumerator  Grow (){
		float t = 0;
		while(t<growthDuration) {
			thingToGrow.localScale = growthCurve.Evaluate(t/growthDuration)*startSize;
			yield return new WaitForEndOfFrame();
			t+=Time.deltaTime;
		}
		if(isAcid){
			UnityRuntimeServices.Invoke(acidPuddle, "StopHurtingNMEs", new object[0], typeof(MonoBehaviour));
			// Enemies are released first. The player stop call runs only when the puddle's
			// standingInsidePool property reads true.
			if(RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(acidPuddle, "standingInsidePool"))) UnityRuntimeServices.Invoke(acidPuddle, "StopHurtingPlayer", new object[0], typeof(MonoBehaviour));
			Destroy(acidPuddle);
		}
		Destroy(gameObject);
	}
}
