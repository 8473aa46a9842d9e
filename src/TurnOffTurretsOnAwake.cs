/*
 * Waits until the end of the first frame, then marks the chest used, fires its WOIs and removes
 * itself.
 */
using UnityEngine;
using System.Collections;

public class TurnOffTurretsOnAwake : MonoBehaviour {

	public ChestBaseScript chestBaseScript;

	public void Start () {
		StartCoroutine ("Start2");
	}

	public IEnumerator Start2 () {
		yield return new WaitForEndOfFrame();
		
		chestBaseScript.SetUsed();
		chestBaseScript.TriggerWOIs();
		
		Destroy (this);
	}
}
