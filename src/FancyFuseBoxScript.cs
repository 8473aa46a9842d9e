/*
 * A single interaction marks the chest used, fires its WOIs, clears the tag, raises the box, plays
 * sound, then removes this component so it cannot repeat.
 */
using UnityEngine;

public class FancyFuseBoxScript : MonoBehaviour
{
	public ChestBaseScript chestBaseScript;
	public AudioSource a;

	public void Interact()
	{
		chestBaseScript.SetUsed();
		chestBaseScript.TriggerWOIs();

		gameObject.tag = "";
		((Animator)(GetComponent(typeof(Animator)))).SetTrigger("GoUp");
		a.Play();
		Destroy(this);
	}
}
