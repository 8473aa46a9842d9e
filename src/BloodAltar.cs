/*
 * Each interaction plays the altar's spike animation and gives a blood reward, passing along
 * whether the altar was already used; the first use also marks the altar and its chest base used.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class BloodAltar : MonoBehaviour
{

	public ChestBaseScript cBS;
	public bool used;
	public Animator animat;
	public AudioSource aS;
	CharacterData cD;
	public virtual void Start()
	{
		this.cD = (((CharacterData)(GameObject.Find("GlobalFunctions").GetComponent(typeof(CharacterData))))) as CharacterData;
	}

	public virtual void Interact()
	{
		animat.SetTrigger("SpikeMe");
		cD.AwardBloodReward(used);
		if (!(used))
		{
			used = true;
			cBS.SetUsed();
		}
	}

	/// <summary>
	/// Clears the SpikeMe trigger after 0.1 seconds.
	/// </summary>
	public virtual IEnumerator Hurensohn()
	{
		yield return new WaitForSeconds(0.1f);
		animat.ResetTrigger("SpikeMe");
	}
}
