/*
 * Interact fires the animator's Open trigger; Defuse marks the chest used, fires its WOIs, clears
 * the tag and removes this component.
 */
using UnityEngine;

public class DungeonFuseBoxScript : MonoBehaviour
{
	public Animator anim;
	public ChestBaseScript chestBaseScript;
	
	public void Interact()
	{
		anim.SetTrigger("Open");
	}

	public void Defuse()
	{
		chestBaseScript.SetUsed();
		chestBaseScript.TriggerWOIs();

		gameObject.tag = "";
		Destroy(this);
	}
}
