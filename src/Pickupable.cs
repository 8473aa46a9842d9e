/*
 * Lets the player pick up a world item by looking at it within interaction range and pressing
 * Interact, or collect it just by walking into it when it is a type 21 item, which is credited to
 * the character as money rather than stored. Start caches the shared components from the
 * GlobalFunctions object, and Update reads the raycast result each frame to show or hide the item
 * scroll. Both pickup paths end in RemoveThis, which finds this item's record in the active
 * floor's worldItems by itemID and asks the inventory to drop it. The counter flags keep the
 * scroll calls to one per gaze change instead of one per frame.
 */
using System;
using UnityEngine;

[Serializable]
public class Pickupable : MonoBehaviour
{

	object hitObject;
	Component interactionRaycast;
	Component popUpScroll;
	Component databases;
	Component worldFunctions;
	Component inventory;
	Component globalGameControls;
	public Item item;
	/// <summary>
	/// Matched against the iD of entries in the active floor's worldItems; lookups take the first
	/// entry with this iD.
	/// </summary>
	public int itemID;
	/// <summary>
	/// Copied from the raycast's range once in Start, so later changes to that range are not seen
	/// here.
	/// </summary>
	float range;
	float length;
	Component characterData;
	Component messageText;
	GameObject player;
	/// <summary>
	/// counter is true while the scroll for this item is already shown; counter2 is false while
	/// this item is being looked at, which marks that the scroll still has to be hidden once the
	/// gaze leaves.
	/// </summary>
	bool counter;
	bool counter2 = true;
	
	/// <summary>
	/// Linear search that returns the index of the first element whose iD property equals iD, or -1
	/// if none does; e.g. entries with iDs 4, 7, 7 searched for 7 give 1, and an empty array gives
	/// -1.
	/// </summary>
	public virtual int ArrayFindItem(UnityScript.Lang.Array array, int iD)
	{
		int index = ((int)0);
		for (; index < array.length; index++)
		{
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(array[index], "iD"), iD))
		{
			return index;
		}
		}
		return -1;
	}

	/// <summary>
	/// Returns the GameObject held in the object property of this item's entry in the active
	/// floor's worldItems, located with ArrayFindItem.
	/// </summary>
	public virtual GameObject GetGO()
	{
		return ((GameObject)UnityScript.Lang.UnityRuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetSlice(UnityScript.Lang.UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldItems", new object[]{this.ArrayFindItem(((UnityScript.Lang.Array)UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldItems")), itemID)}), "object"));
	}

	/// <summary>
	/// Every component is fetched from the single object named GlobalFunctions, so that object must
	/// exist when this starts.
	/// </summary>
	public virtual void Start()
	{
		GameObject globalfunctions = GameObject.Find("GlobalFunctions");
		this.worldFunctions = (((WorldFunctions)(globalfunctions.GetComponent(typeof(WorldFunctions))))) as Component;
		this.player = GameObject.Find("Player");
		this.characterData = (((CharacterData)(globalfunctions.GetComponent(typeof(CharacterData))))) as Component;
		this.messageText = (((MessageText)(globalfunctions.GetComponent(typeof(MessageText))))) as Component;
		this.interactionRaycast = (((InteractionRaycast)(globalfunctions.GetComponent(typeof(InteractionRaycast))))) as Component;
		this.popUpScroll = (((PopUpScroll)(globalfunctions.GetComponent(typeof(PopUpScroll))))) as Component;
		this.inventory = (((Inventory)(globalfunctions.GetComponent(typeof(Inventory))))) as Component;
		this.globalGameControls = (((GlobalGameControls)(globalfunctions.GetComponent(typeof(GlobalGameControls))))) as Component;
		this.databases = (((ItemArrays)(((GlobalGameControls)globalGameControls).GetComponent(typeof(ItemArrays))))) as Component;
		this.range = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(interactionRaycast, "range"));
	}

	public virtual void Update()
	{
		// Nothing happens while in-game controls are off, so the scroll state stays as it was
		// until controls return.
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(((GlobalGameControls)globalGameControls), "inGameControls")))
		{
		this.hitObject = UnityScript.Lang.UnityRuntimeServices.GetProperty(((InteractionRaycast)interactionRaycast), "hitItem");
		this.length = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(((InteractionRaycast)interactionRaycast), "itemRayHit"), "distance"));

		// The hit counts if it is this object or its grandparent, so this object needs both a
		// parent and a grandparent.
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(hitObject, ((Component)this).gameObject) || Boo.Lang.Runtime.RuntimeServices.EqualityOperator(hitObject, ((Component)((Transform)((Component)this).gameObject.transform.parent.parent)).gameObject))
		{
		// A distance exactly equal to range still counts as in reach.
		if (!(length > range))
		{
			this.counter2 = false;
			// Shows the scroll only on the first frame of looking at the item, not on every frame.
			if (!(this.counter))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(((PopUpScroll)popUpScroll), "EnableScrolls", new object[]{}, typeof(MonoBehaviour));
				UnityScript.Lang.UnityRuntimeServices.Invoke(((PopUpScroll)popUpScroll), "MainItem", new object[]{item}, typeof(MonoBehaviour));
				this.counter = true;
			}
		
			if (Input.GetButtonDown("Interact"))
			{
			// Items of any other type go into the inventory; type 21 is credited to the character
			// with a money text instead.
			if (!(((int)item.type) == 21))
			{
				// The world record is removed before the item is added to the inventory.
				RemoveThis();
				UnityScript.Lang.UnityRuntimeServices.Invoke(((Inventory)inventory), "AddItemAuto", new object[]{item}, typeof(MonoBehaviour));
				UnityScript.Lang.UnityRuntimeServices.Invoke(((PopUpScroll)popUpScroll), "DisableScrolls", new object[]{}, typeof(MonoBehaviour));
			}
			else
			{
				// Text is placed at half the screen width and a quarter of its height, e.g. (960,
				// 270) on a 1920 by 1080 screen, and shows the first modifier's change.
				UnityScript.Lang.UnityRuntimeServices.Invoke(((MessageText)messageText), "SpawnRisingText", new object[]{new Vector2(((int)(Screen.width / 2)), ((int)(Screen.height / 4))), Boo.Lang.Runtime.RuntimeServices.op_Addition("MONEY + ", item.modifiers[((int)0)].change.ToString()), 0, false, 100}, typeof(MonoBehaviour));
				UnityScript.Lang.UnityRuntimeServices.Invoke(((CharacterData)characterData), "AddItemData", new object[]{item}, typeof(MonoBehaviour));
				UnityScript.Lang.UnityRuntimeServices.Invoke(((CharacterData)characterData), "UpdateCharsheet", new object[]{}, typeof(MonoBehaviour));
				UnityScript.Lang.UnityRuntimeServices.Invoke(((PopUpScroll)popUpScroll), "DisableScrolls", new object[]{}, typeof(MonoBehaviour));
				RemoveThis();
			}
			}
			// Returning here skips the reset below, so the reset runs only on frames when this
			// item is not hit within reach.
			return;
		}
		}
		// Reached when the ray hits something else or is out of range: lets the scroll show again
		// next time and hides it once.
		this.counter = false;
		if (!(this.counter2))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(((PopUpScroll)popUpScroll), "DisableScrolls", new object[]{}, typeof(MonoBehaviour));
			this.counter2 = true;
		}
		}
	}

	/// <summary>
	/// Finds this item's index by itemID and hands it to the inventory's RemoveWorldItem.
	/// </summary>
	public virtual void RemoveThis()
	{
		UnityScript.Lang.UnityRuntimeServices.Invoke(((Inventory)inventory), "RemoveWorldItem", new object[]{this.ArrayFindItem(((UnityScript.Lang.Array)UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(((WorldFunctions)worldFunctions), "activeFloor"), "worldItems")), itemID)}, typeof(MonoBehaviour));
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// Type 21 items are collected by touch, without pressing Interact.
		if ((((UnityEngine.Object)other.gameObject) == ((UnityEngine.Object)player)) && ((int)item.type) == 21)
		{
			// Random.Range with ints excludes its upper bound, so on a 1920 by 1080 screen x falls
			// in 768 to 1151 and y in 162 to 377, which keeps the texts of several pickups from
			// stacking.
			UnityScript.Lang.UnityRuntimeServices.Invoke(((MessageText)messageText), "SpawnRisingText", new object[]{new Vector2(((int)(((int)(Screen.width / 2)) + UnityEngine.Random.Range(((int)(-(Screen.width / 10))), ((int)(Screen.width / 10))))), ((int)(((int)(Screen.height / 4)) + UnityEngine.Random.Range(((int)(-(Screen.height / 10))), ((int)(Screen.height / 10)))))), Boo.Lang.Runtime.RuntimeServices.op_Addition("MONEY + ", item.modifiers[((int)0)].change.ToString()), 0, false, 100}, typeof(MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(((CharacterData)characterData), "AddItemData", new object[]{item}, typeof(MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(((CharacterData)characterData), "UpdateCharsheet", new object[]{}, typeof(MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(((PopUpScroll)popUpScroll), "DisableScrolls", new object[]{}, typeof(MonoBehaviour));
			RemoveThis();
		}
	}
}
