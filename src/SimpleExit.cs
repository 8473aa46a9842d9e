/*
 * Interacting with this exit asks GlobalGameControls, found on the GlobalFunctions object at
 * start, to show the simple exit screen.
 */
using System;
using UnityEngine;

[Serializable]
public class SimpleExit : MonoBehaviour
{

	Component globalGameControls;
	public virtual void Start()
	{
		globalGameControls = (((GlobalGameControls)(GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls))))) as Component;
	}

	public virtual void Interact()
	{
		UnityScript.Lang.UnityRuntimeServices.Invoke(((GlobalGameControls)globalGameControls), "SimpleExitScreen", new object[]{}, typeof(MonoBehaviour));
	}
}
