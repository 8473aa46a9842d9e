/*
 * After fuse seconds, spawns an explosion and a blood splash in place, sizes the explosion by
 * radius, passes it radius and dmgData, then destroys the parent object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MindBlast : MonoBehaviour {
	#pragma warning disable 414
	public GameObject explosionPrefab;
    public GameObject bloodSplashPrefab;
    public DmgData dmgData;
    public float radius = 100;
    public float fuse = 2;
    #pragma warning restore 414
	public virtual void  Awake (){
		StartCoroutine(TimedExplosion());
	}
	
	public virtual IEnumerator  TimedExplosion (){
		float t = 0;
		while(t <fuse)
		{
			yield return new WaitForEndOfFrame();
			t += Time.deltaTime;
		}
		GameObject gO = ((GameObject)Instantiate(explosionPrefab, transform.position, transform.rotation));
		Instantiate(bloodSplashPrefab, transform.position, transform.rotation);
		// Radius 100 keeps the prefab scale; radius 200 doubles it and 50 halves it.
		gO.transform.localScale = gO.transform.localScale * (radius/100);
		FireballExplosion fireballExplosion = (FireballExplosion) gO.GetComponent(typeof(FireballExplosion));
		fireballExplosion.radius = radius;
		fireballExplosion.dmgData = dmgData;
		// The parent, not this object, is destroyed, so the object needs a parent.
		Destroy(transform.parent.gameObject);
	}
	
	public virtual void  Main (){
	}
}
