/*
 * Waits t seconds after Start, then activates the GameObject assigned to what.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[Serializable]
public class ActivateInSeconds : MonoBehaviour {
	/// <summary>
	/// Delay in seconds, measured in scaled game time by WaitForSeconds.
	/// </summary>
	public float t = 3;
	public GameObject what;
	
	public void Start()	{
		StartCoroutine_Auto(DoIt());
	}
	
	public IEnumerator DoIt()	{
		yield return new WaitForSeconds(t);
		what.SetActive(true);
	}
	
}
