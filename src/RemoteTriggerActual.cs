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
		int nay = ((int)0);
		for (; nay < UnityScript.Lang.Extensions.get_length(((System.Array)this.scriptsToTrigger)); nay++)
		{
		UnityScript.Lang.UnityRuntimeServices.Invoke(scriptsToTrigger[nay], "Trigger", new object[]{}, typeof(MonoBehaviour));
		}
		nay = ((int)0);
		for (; nay < UnityScript.Lang.Extensions.get_length(((System.Array)this.protrudingBoardRemotes)); nay++)
		{
		StartCoroutine(protrudingBoardRemotes[nay].Trigger());
		}
	}
}
