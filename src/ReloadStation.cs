/*
 * Breaks a reload station: spawns two destruction effects at one point, marks the base's WOIHolder
 * entry as used and destroys the chosen object.
 */
using UnityEngine;

[System.Serializable]
public class ReloadStation : MonoBehaviour{

public GameObject baseObj;
public GameObject destroyThisGO;
public GameObject destructionParticlesPrefab;
public GameObject dPPtwo;
public Transform destructionParticlesBase;

public virtual void DoTheThing(){
	baseObj.tag = "";
	
	// Both effects spawn unparented at destructionParticlesBase, so they survive the destroyed
	// object.
	Instantiate(destructionParticlesPrefab, destructionParticlesBase.position, Quaternion.identity);
	Instantiate(dPPtwo, destructionParticlesBase.position, Quaternion.identity);

	((WOIHolder)baseObj.GetComponent(typeof(WOIHolder))).wOI.used = true;
	Destroy(destroyThisGO);

	} /*DoTheThing()*/

} /*class ReloadStation*/
