/*
 * Animates thingToGrow's scale as growthCurve times its starting scale over growthDuration
 * seconds, then removes only this component, so the object keeps the last scale applied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class CurvePoolGrow : MonoBehaviour {
	public float growthDuration = 4 ;
	private Vector3 startSize ;
	
	public Transform thingToGrow ;
	public AnimationCurve growthCurve ;
	
	public virtual void  Start (){
		startSize = thingToGrow.localScale;
		StartCoroutine( Grow());
	}
	
	public virtual IEnumerator  Grow (){
		float t = 0;
		while(t<growthDuration) {
			// At t=2 of 4 seconds the curve is read at 0.5; the loop exits before t/growthDuration
			// reaches 1.
			thingToGrow.localScale = growthCurve.Evaluate(t/growthDuration)*startSize;
			yield return new WaitForEndOfFrame();
			t+=Time.deltaTime;
		}
		Destroy((this as UnityEngine.Object));
	}
}
