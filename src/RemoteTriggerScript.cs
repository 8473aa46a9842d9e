/*
 * Counts incoming triggers down from triggerLevel, and when the count reaches exactly zero it
 * marks a chest used, destroys a component, unlocks a door and swaps this object for a prefab,
 * each only if that field is set.
 */
using System;
using UnityEngine;

[Serializable]
public class RemoteTriggerScript : MonoBehaviour
{

	public Component componentToDestroy;
	public int triggerLevel = 1;
	public GameObject replaceThisWithPrefab;
	public DoorInteractionStandard doorScriptToUnlock;
	public ChestBaseScript chestBaseScript;
	
	public virtual void Trigger()
	{
		// E.g. triggerLevel 3 acts on the third call; later calls push the count below zero and do
		// nothing.
		this.triggerLevel -= 1;
		if (((int)triggerLevel) == 0)
		{
			if ((UnityEngine.Object)chestBaseScript)
			{
				chestBaseScript.SetUsed();
			}
		if ((UnityEngine.Object)componentToDestroy)
		{
			UnityEngine.Object.Destroy(componentToDestroy);
		}
		if ((UnityEngine.Object)doorScriptToUnlock)
		{
			doorScriptToUnlock.lockLevel = ((int)0);
		}
		if ((UnityEngine.Object)replaceThisWithPrefab)
		{
			GameObject newObject;
			// The replacement keeps this object's pose and parent; destroying this object comes
			// last.
			newObject = ((GameObject)UnityEngine.Object.Instantiate(replaceThisWithPrefab, ((Component)this).transform.position, ((Component)this).transform.rotation));
			newObject.transform.parent = ((Component)this).transform.parent;
			UnityEngine.Object.Destroy(((Component)this).gameObject);
		}
		}
	}
}
