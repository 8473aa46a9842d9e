/*
 * Passes DealDamage to eGB's TakeSpectralBladesDmg when eGB is set, and on Start spawns
 * audioPrefab after a random delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpectralBladesScript : MonoBehaviour {
	#pragma warning disable 414
	public EnemyGeneralBehaviour eGB;
	public GameObject audioPrefab;
	#pragma warning restore 414
	public virtual void  DealDamage (){
		if(eGB){
			eGB.TakeSpectralBladesDmg();
		}
	}
	
	public virtual void  Start (){
		StartCoroutine(PlaySoundRandomDelay());
	}
	
	public virtual IEnumerator  PlaySoundRandomDelay (){
		// The delay is 0 to 0.1 seconds; the audio is parented to eGB so it moves with it.
		yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.1f));
		GameObject gO = ((GameObject)Instantiate(audioPrefab, transform.position, Quaternion.identity));
		gO.transform.parent = eGB.transform;
	}
	
	public virtual void  Main (){
	}
}
