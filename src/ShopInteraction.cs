/*
 * Opens the shop when the player interacts. If in-game controls are on, it gives the inventory
 * this shop's audio source, then has the HUD's keyboard interface open the shop and turn off mouse
 * look. Awake caches GlobalGameControls from the GlobalFunctions object and the KeyboardInterface
 * from its hUD.
 */
using System;
using UnityEngine;

[Serializable]
public class ShopInteraction : MonoBehaviour
{

	Component globalGameControls;
	GameObject globalFunctions;
	Component interactionRaycast;
	Component keyboardInterface;
	public AudioSource saudio;
	public virtual void Awake()
	{
		this.globalFunctions = GameObject.Find("GlobalFunctions");
		this.globalGameControls = (((GlobalGameControls)(globalFunctions.GetComponent(typeof(GlobalGameControls))))) as Component;
		// KeyboardInterface sits on the hUD object, not on GlobalFunctions.
		this.keyboardInterface = ((Component)UnityScript.Lang.UnityRuntimeServices.Invoke(UnityScript.Lang.UnityRuntimeServices.GetProperty(((GlobalGameControls)globalGameControls), "hUD"), "GetComponent", new object[]{typeof(KeyboardInterface)}, typeof(MonoBehaviour)));
		this.interactionRaycast = (((InteractionRaycast)(globalFunctions.GetComponent(typeof(InteractionRaycast))))) as Component;
	}

	public virtual void Interact()
	{
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(((GlobalGameControls)globalGameControls), "inGameControls")))
		{
			AudioSource tmp0 = saudio;
			object expressionTarget0 = UnityScript.Lang.UnityRuntimeServices.GetProperty(((GlobalGameControls)globalGameControls), "inventory");
			Boo.Lang.Runtime.RuntimeServices.SetProperty(expressionTarget0, "shopAudio", tmp0);
			// Writes the changed inventory back onto globalGameControls, which matters if
			// inventory is a value type; for a reference type it only reassigns the same object.
			UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(globalGameControls, "inventory", expressionTarget0)});
			// The audio source is set before the shop opens, so the shop already has it.
			UnityScript.Lang.UnityRuntimeServices.Invoke(((KeyboardInterface)keyboardInterface), "ActivateShop", new object[]{}, typeof(MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(((KeyboardInterface)keyboardInterface), "DisableMouseLook", new object[]{}, typeof(MonoBehaviour));
		}
	}
}
