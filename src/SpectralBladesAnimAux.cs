/*
 * Relays DealDamage to spectralBladesScript and, on GetDestroyed, destroys baseObject rather than
 * the object this component sits on.
 */
using System;
using UnityEngine;

[Serializable]
public class SpectralBladesAnimAux : MonoBehaviour {
	#pragma warning disable 414
	public GameObject baseObject;
	public SpectralBladesScript spectralBladesScript;
	#pragma warning restore 414
	public virtual void  DealDamage (){
		spectralBladesScript.DealDamage();
	}
	
	public virtual void  GetDestroyed (){
		Destroy(baseObject);
	}
	
	public virtual void  Main (){
	}
}
