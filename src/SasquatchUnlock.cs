/*
 * Interacting unlocks the Sasquatch race through GlobalGameControls, found at start on the
 * GlobalFunctions object, then destroys the object set in destroyThisWhenDone.
 */
using System;
using UnityEngine;

[Serializable]
public class SasquatchUnlock : MonoBehaviour
{

	GlobalGameControls gGC;
	public GameObject destroyThisWhenDone;
	public virtual new void Start()
	{
		gGC = (((GlobalGameControls)(GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls))))) as GlobalGameControls;
	}

	public virtual void Interact()
	{
		gGC.UnlockRace(RaceIndex.Sasquatch);
		UnityEngine.Object.Destroy(destroyThisWhenDone);
	}
}
