/*
 * Relays one trigger to many targets: each listed component has Trigger called on it by name, then
 * each protruding board's Trigger coroutine starts on this object, so those coroutines stop if
 * this object is disabled or destroyed.
 */
using System;
using UnityEngine;

[Serializable]
public class RemoteTriggerActual : MonoBehaviour
{

	public Component[] scriptsToTrigger;
	public ProtrudingBoardRemote[] protrudingBoardRemotes;
	
	public virtual void Trigger()
	{
		int index = ((int)0);
		for (; index < UnityScript.Lang.Extensions.get_length(((System.Array)this.scriptsToTrigger)); index++)
		{
		UnityScript.Lang.UnityRuntimeServices.Invoke(scriptsToTrigger[index], "Trigger", new object[]{}, typeof(MonoBehaviour));
		}
		index = ((int)0);
		for (; index < UnityScript.Lang.Extensions.get_length(((System.Array)this.protrudingBoardRemotes)); index++)
		{
		StartCoroutine(protrudingBoardRemotes[index].Trigger());
		}
	}
}
