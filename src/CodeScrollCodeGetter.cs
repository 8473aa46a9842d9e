/*
 * After a two-second delay, shows the current secret code by giving each renderer the number
 * material that matches its digit.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CodeScrollCodeGetter : MonoBehaviour
{
	private WorldFunctions worldFunctions; private int[] code; public Material[] numberMats; public Renderer[] renderers;
	
	public virtual void Start ()
	{
	StartCoroutine(Initialize());
	}
	
	public virtual IEnumerator Initialize ()
	{
	yield return new WaitForSeconds(2);
	worldFunctions = GameObject.Find("GlobalFunctions").GetComponent(typeof (WorldFunctions)) as WorldFunctions;
	code = worldFunctions.currentSecretCode; //should be populated by now.
	for(int i = 0; i < code.Length; i++)
	{
	// Digits are 1-based, so a digit of 1 picks numberMats[0]; renderers needs one entry per
	// digit.
	renderers[i].material = numberMats[code[i] - 1];
	}
	}
}
