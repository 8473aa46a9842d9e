/*
 * Opens the crafting sheet and the inventory through the HUD's KeyboardInterface when interacted
 * with, then turns off mouse look. Awake finds both components through the GlobalFunctions object,
 * so they must exist before any interaction.
 */
using System;
using UnityEngine;

[Serializable]
public class SmithyInteraction : MonoBehaviour
{

	GlobalGameControls globalGameControls;
	GameObject globalFunctions;
	KeyboardInterface keyboardInterface;
	public SmithyInteraction()
	{
	}

	public virtual void Awake()
	{
		this.globalFunctions = GameObject.Find("GlobalFunctions");
		this.globalGameControls = (((GlobalGameControls)(globalFunctions.GetComponent(typeof(GlobalGameControls))))) as GlobalGameControls;
		this.keyboardInterface = (((KeyboardInterface)(((GlobalGameControls)globalGameControls).hUD.GetComponent(typeof(KeyboardInterface))))) as KeyboardInterface;
	}

	public virtual void Interact()
	{
		((KeyboardInterface)keyboardInterface).ActivateCraftingSheet();
		((KeyboardInterface)keyboardInterface).ActivateInventory();
		((KeyboardInterface)keyboardInterface).DisableMouseLook();
	}
}
