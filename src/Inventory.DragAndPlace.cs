/*
 * Moves inventory items between being dragged, the bag grid and the equipment slots, and repaints
 * the bag and shop grid backings. StartDragging lifts an item out of its cells or slot and fills
 * draggedItem and draggedObject; Place, Swap, PlaceBackInBag, ChargeAndDestroy and
 * TossIntoItemHatch end the drag and reset draggedItem to 0. Each entry's position also records
 * where the item is. x and y are its top-left bag cell. z is -1 for the bag, 0 to 11 for an
 * equipment slot, 12 while dragged, and 14 for the shop grid. grid and equipmentSlots hold item
 * IDs, and 0 means empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

public partial class Inventory : MonoBehaviour
{
	/// <summary>
	/// Ends a drag by sending the entry at arrayIndex into the item hatch. Its position z becomes
	/// tossedInItemHatchPos, any hotkey bound to its ID is cleared, and its scene object is
	/// destroyed. All three drag fields are reset before FlushAll runs. DragNDrop passes
	/// draggedIndex here, an array index rather than an item ID.
	/// </summary>
	public virtual void TossIntoItemHatch(int arrayIndex)
	{
		int hatchPos = tossedInItemHatchPos;

		object entry = arrays.inventoryItems[arrayIndex];

		// position is read through the runtime as a boxed value-type copy. Setting z on it has no
		// effect until PropagateValueTypeChanges writes the copy back into the entry's position
		// member. Every runtime position and transform write below uses the same read, modify and
		// propagate steps.
		object position = UnityRuntimeServices.GetProperty(entry, "position");

		RuntimeServices.SetProperty(position, "z", hatchPos);

		UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] {
					new UnityRuntimeServices.MemberValueTypeChange(entry, "position", position)});

		int itemID = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(arrays.inventoryItems[arrayIndex], "iD"));

		// FindHotkeyByID gives a negative value when no hotkey holds this ID, so only a bound
		// hotkey is cleared.
		int hotkey = FindHotkeyByID(itemID);

		if (hotkey >= 0)
		{
			ClearHotkey(hotkey);
		}

		UnityEngine.Object.Destroy((UnityEngine.Object) RuntimeServices.Coerce(UnityRuntimeServices.GetProperty((object) arrays.inventoryItems[arrayIndex], "object"), typeof(UnityEngine.Object)));

		// With draggedItem back at 0, DragNDrop stops moving and testing draggedObject.
		// draggedIndex -1 marks that no entry is dragged.
		draggedItem = 0;

		draggedIndex = -1;

		draggedObject = null;

		itemHatchParticles.Play();

		FlushAll();
	}

	/// <summary>
	/// Picks up the item with ID iD. It frees the item's equipment slot or grid cells, hides its
	/// charge label, and records the offset DragNDrop uses to aim the drop ray. Items lifted from
	/// an equipment slot are rescaled back to grid size. An ID of 0 or below does nothing, so
	/// clicking an empty cell, whose grid value is 0, leaves nothing dragged.
	/// </summary>
	public virtual void StartDragging(int iD)
	{
		int index = 0;

		int oldSlot = 0;
		
		Transform child = null;

		if (iD > 0)
		{
			player.audio.PlayOneShot(itemDragSound);

			ItemInstance itemInstance;

			index = ArrayFindItem(arrays.inventoryItems, iD);

			itemInstance = (ItemInstance) RuntimeServices.Coerce(arrays.inventoryItems[index], typeof (ItemInstance));

			// oldSlot keeps the location code from before z is overwritten with 12, the dragging
			// code. Every later branch tests oldSlot rather than z.
			oldSlot = (int) itemInstance.position.z;

			itemInstance.position.z = 12;

			// Codes 0 to 11 are equipment slots, and the slot is cleared only while it still holds
			// this ID. Any other code clears the item from the bag grid instead.
			if (oldSlot >= 0 && oldSlot <= 11)
			{
				// EQUIPMENT

				if (equipmentSlots[oldSlot] == iD)
				{
					equipmentSlots[oldSlot] = 0;
				}
			}
			else
			{
				// The whole grid is scanned rather than just the footprint, so every cell holding
				// iD is zeroed whatever position the entry records.
				for (int x = 0; x < sizeX; x++)
				{
					for (int y = 0; y < sizeY; y++)
					{
						if (grid[x, y] == iD)
						{
							grid[x, y] = 0;
						}
					}
				}

				// For a bag item (code -1), every child of the square at its top-left cell is
				// destroyed. This includes the quality box that MakeQualityBox parents there.
				if (oldSlot == -1)
				{
					IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(squares[(int) itemInstance.position.x].y[(int) itemInstance.position.y].transform);

					while (enumerator.MoveNext())
					{
						object current = enumerator.Current;
						
						if (!(current is Transform))
						{
							current = RuntimeServices.Coerce(current, typeof (Transform));
						}

						child = (Transform) current;
						UnityEngine.Object.Destroy((UnityEngine.Object) ((Component) child).gameObject);
						UnityRuntimeServices.Update(enumerator, child);
					}
				}
			}

			// Unless the item came from the shop grid (code 14), the charge label at the
			// bottom-right cell of its footprint is hidden. For a 2x3 item at (4, 1) that label is
			// texts[5].y[3], since 4+2-1 = 5 and 1+3-1 = 3.
			if (oldSlot != 14)
			{
				texts[(int) (itemInstance.position.x + itemInstance.item.inventoryDimensions.x - 1)].y[(int) (itemInstance.position.y + itemInstance.item.inventoryDimensions.y - 1)].SetActive(false);
			}

			// FlushGridBacking repaints only for the codes 0 and 14. Any other oldSlot value
			// changes nothing here.
			FlushGridBacking(oldSlot);

			// draggedObject is what DragNDrop moves each call. The Translate shifts it by
			// -dragZDisplacement on z, and DragNDrop keeps that z while it follows the mouse.
			draggedObject = itemInstance.@object;

			draggedObject.transform.Translate(0, 0, -dragZDisplacement);

			draggedItem = iD;

			// Worked example with squareSize (32, 32) and a 2x3 item: y = -(32*2/2 + 16) = -48 and
			// x = 32*1/2 = 16. DragNDrop subtracts these from the mouse position for the drop ray.
			// Place translates by (-x, y + 16) when snapping.
			draggedItemRayDisplacement.y = -(squareSize.y * (itemInstance.item.inventoryDimensions.y - 1) / 2 + squareSize.y / 2);

			draggedItemRayDisplacement.x = squareSize.x * (itemInstance.item.inventoryDimensions.x - 1) / 2;

			if (oldSlot >= 0 && oldSlot <= 11)
			{
				// EQUIPMENT

				if(!itemInstance.item.freeCrafted)
				{
					float scale = 0;
					Vector3 spriteBounds = new Vector3();
					
					spriteBounds = arrays.inventoryItemPrefabs[itemInstance.item.type].transform.Find("sprite").renderer.bounds.size;
					
					// The scale makes the sprite span the item's height in squares. A 3-tall item
					// with squareSize.y 32 and a prefab sprite 48 high gives 3*32/48 = 2. That
					// factor multiplies the prefab's localScale, not the current one, so the scale
					// Place applied for the slot is replaced. Free-crafted items use GetFCScaling
					// instead.
					scale = itemInstance.item.inventoryDimensions.y * squareSize.y / spriteBounds.y;
					
					draggedObject.transform.localScale = arrays.inventoryItemPrefabs[itemInstance.item.type].transform.localScale * scale;
				}
				else
				{
					draggedObject.transform.localScale = GetFCScaling(itemInstance.item.type);
				}
			}

			FlushTexts(0);

			FlushTexts(1);

			FlushTexts(2);

			StartCoroutine_Auto(ScanForRequirements());
		}
	}

	/// <summary>
	/// Place calls this when the dragged item is dropped on a cell holding an item of the same
	/// name. iD is that occupant and toDestroy is the dropped item. AddItem receives the dropped
	/// entry's Item at the occupant's x and y, with the arguments true, -11 and false. The dragged
	/// item, or toDestroy when nothing is dragged, is then removed and everything is flushed.
	/// </summary>
	public virtual void ChargeAndDestroy(int iD, int toDestroy)
	{
		int itemIndex = ArrayFindItem(arrays.inventoryItems, iD);

		int destroyIndex = ArrayFindItem(arrays.inventoryItems, toDestroy);

		this.AddItem((Item) RuntimeServices.Coerce(UnityRuntimeServices.GetProperty((object) arrays.inventoryItems[destroyIndex], "item"), typeof (Item)), RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty((object) arrays.inventoryItems[itemIndex], "position"), "x")), RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty((object) arrays.inventoryItems[itemIndex], "position"), "y")), true, -11, false);

		// When called from Place, draggedItem equals toDestroy, so both branches remove the same
		// dropped item.
		if (draggedItem != 0)
		{
			this.RemoveItem(draggedItem);
		}
		else
		{
			this.RemoveItem(toDestroy);
		}

		this.FlushAll();
	}

	/// <summary>
	/// Returns the dragged item to the bag. It goes back to the x and y it had before the drag if
	/// that area is free, otherwise to the spot FindFittingPosInBag returns. With no room at all,
	/// the item is passed to DropItem and removed from the inventory. StartDragging already zeroed
	/// the item's own cells, so its old place counts as free unless another item has taken it
	/// since.
	/// </summary>
	public virtual void PlaceBackInBag()
	{
		if (draggedItem > 0)
		{
			int index = 0;

			index = ArrayFindItem(arrays.inventoryItems, draggedItem);

			// StartDragging changes only z of the position, so x and y here are still the cell the
			// item left.
			int posX = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(
								arrays.inventoryItems[index], "position"), "x"));

			int posY = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(
								arrays.inventoryItems[index], "position"), "y"));

			int dimX = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(
									arrays.inventoryItems[index], "item"), "inventoryDimensions"), "x"));

			int dimY = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(
									arrays.inventoryItems[index], "item"), "inventoryDimensions"), "y"));

			if (BagPosOccupied(posX, posY, dimX, dimY))
			{
				Vector2 vector = FindFittingPosInBag(dimX, dimY);

				// FindFittingPosInBag signals that no area fits with a negative coordinate.
				if (vector.x >= 0 && vector.y >= 0)
				{
					posX = (int) vector.x;

					posY = (int) vector.y;
				}
				else
				{
					this.InventoryIsFull();

					this.DropItem((Item) RuntimeServices.Coerce(UnityRuntimeServices.GetProperty((object) arrays.inventoryItems[index], "item"), typeof (Item)));

					this.RemoveItem(draggedItem);

					draggedItem = 0;

					currentLastItemHasPos = false;

					return ;
				}
			}

			// Place moves the object, refills the grid cells and sets z back to -1.
			Place(posX, posY, -1);
		}
	}

	/// <summary>
	/// Returns true when any cell of the dimX by dimY area at (x, y) holds an item, or when the
	/// area runs past the grid's right or bottom edge. For example, with sizeX 8, x 7 and dimX 2,
	/// the last column is 7+2-1 = 8, which passes the last index 7, so the area counts as occupied.
	/// </summary>
	public virtual bool BagPosOccupied(int x, int y, int dimX, int dimY)
	{
		if (x + dimX - 1 <= sizeX - 1 && y + dimY - 1 <= sizeY - 1)
		{
			for (int i = 0; i < dimX; i++)
			{
				for (int j = 0; j < dimY; j++)
				{
					if (grid[x + i, y + j] != 0)
					{
						return true;
					}
				}
			}
		}
		else
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Completes a drag. It writes x and y into the dragged entry, then either drops the item into
	/// the bag at (x, y) when slot is -1 or equips it in slot. At the end, position z becomes slot,
	/// the hotkey text and labels refresh, and draggedItem returns to 0. draggedItem must therefore
	/// hold the item when this is called.
	/// </summary>
	public virtual void Place(int x, int y, int slot)
	{
		// places an item in the bag or in an equipment slot

		int itemIndex = 0;

		itemIndex =
			ArrayFindItem(arrays.inventoryItems, draggedItem);

		object entryX = arrays.inventoryItems[itemIndex];

		object positionX = UnityRuntimeServices.GetProperty(entryX, "position");

		RuntimeServices.SetProperty(positionX, "x", x);

		UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] {
					new UnityRuntimeServices.MemberValueTypeChange(entryX, "position", positionX)});

		object entryY = arrays.inventoryItems[itemIndex];

		object positionY = UnityRuntimeServices.GetProperty(entryY, "position");

		RuntimeServices.SetProperty(positionY, "y", y);

		UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] {
					new UnityRuntimeServices.MemberValueTypeChange(entryY, "position", positionY)});

		player.audio.PlayOneShot(itemDropSound);

		if (slot == -1)
		{
			// place in bag
			string value = "NIL";

			if (grid[x, y] != 0)
			{
				object obj = UnityRuntimeServices.GetProperty(
									UnityRuntimeServices.GetProperty(
										arrays.inventoryItems[ArrayFindItem(arrays.inventoryItems, grid[x, y])], "item"), "name");

				if (!(obj is string))
				{
					obj = RuntimeServices.Coerce(
							obj, typeof (string));
				}

				value = (string) obj;
			}

			Vector3 position = squares[x].y[y].transform.position;

			// A drop onto an item with the same name, when the dropped item's textureIndex is 0 or
			// more, goes to ChargeAndDestroy. itemIndex -1 then skips the z write at the end,
			// because ChargeAndDestroy has already passed the dropped item to RemoveItem.
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "item"), "name"), value) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "item"), "textureIndex"), 0)))
			{
				ChargeAndDestroy(grid[x, y], draggedItem);

				itemIndex = -1;

				draggedItem = 0;
			}
			else
			{
				// Otherwise the object snaps to the square's world position and is shifted back by
				// the ray offset. For the 2x3 example the Translate is (-16, -48 + 16,
				// itemZLocation), which is (-16, -32, itemZLocation).
				object itemEntry = arrays.inventoryItems[itemIndex];

				object itemObject = UnityRuntimeServices.GetProperty(itemEntry, "object");

				object itemTransform = UnityRuntimeServices.GetProperty(itemObject, "transform");

				RuntimeServices.SetProperty(itemTransform, "position", position);

				UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] {
					new UnityRuntimeServices.MemberValueTypeChange(itemObject, "transform", itemTransform),
					new UnityRuntimeServices.MemberValueTypeChange(itemEntry, "object", itemObject)});

				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "object"), "transform"), "Translate", new object[] {
							-draggedItemRayDisplacement.x, 
							draggedItemRayDisplacement.y + squareSize.y / 2, 
							this.itemZLocation}, typeof(MonoBehaviour));

				// Free-crafted items get an extra local y offset from GetFCYDisplacement for their
				// type, added after the snap.
				if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "item"), "freeCrafted")))
				{
					object newY = RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(
										UnityRuntimeServices.GetProperty(
											UnityRuntimeServices.GetProperty(
												UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "object"), "transform"), "localPosition"), "y"), GetFCYDisplacement(RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "item"), "type"))));

					object fcEntry = arrays.inventoryItems[itemIndex];

					object fcObject = UnityRuntimeServices.GetProperty(fcEntry, "object");

					object fcTransform = UnityRuntimeServices.GetProperty(fcObject, "transform");

					object fcLocalPosition = UnityRuntimeServices.GetProperty(fcTransform, "localPosition");

					RuntimeServices.SetProperty(fcLocalPosition, "y", newY);

					UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] {
					new UnityRuntimeServices.MemberValueTypeChange(fcTransform, "localPosition", fcLocalPosition),
					new UnityRuntimeServices.MemberValueTypeChange(fcObject, "transform", fcTransform),
					new UnityRuntimeServices.MemberValueTypeChange(fcEntry, "object", fcObject)});
				}

				// Each footprint cell is shown with texOccupied and set to draggedItem. The cells
				// are not bounds-checked here. DragNDrop and PlaceBackInBag reach this point only
				// with positions checked by CheckAvailability, BagPosOccupied or
				// FindFittingPosInBag.
				for (int i = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "item"), "inventoryDimensions"), "x"))); i++)
				{
					for (int j = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", j, UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "item"), "inventoryDimensions"), "y"))); j++)
					{
						squares[x + i].y[y + j].renderer.enabled = true;

						squares[x + i].y[y + j].renderer.material.mainTexture = texOccupied;

						grid[x + i, y + j] = draggedItem;
					}
				}

				// Items with one or more charges show the count on the label at the footprint's
				// bottom-right cell, the same label StartDragging hides.
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "item"), "charges"), 1)))
				{
					texts[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.InvokeBinaryOperator("op_Addition", x, UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "item"), "inventoryDimensions"), "x")), 1))].y[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.InvokeBinaryOperator("op_Addition", y, UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "item"), "inventoryDimensions"), "y")), 1))].SetActive(true);

					texts[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.InvokeBinaryOperator("op_Addition", x, UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "item"), "inventoryDimensions"), "x")), 1))].y[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.InvokeBinaryOperator("op_Addition", y, UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "item"), "inventoryDimensions"), "y")), 1))].guiText.text = ((object) UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "item"), "charges")).ToString();
				}

				MakeQualityBox(x, y, RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "item"), "inventoryDimensions"), "x")), RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "item"), "inventoryDimensions"), "y")), RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "item"), "tier")));
			}
		}
		else
		{
			// equip item

			equipmentSlots[slot] = draggedItem;

			// The object moves to the slot object's world position and is then shifted by
			// itemZLocation on z.
			Vector3 position = equipmentSlotsObjects[slot].transform.position;

			object itemEntry = arrays.inventoryItems[itemIndex];

			object itemObject = UnityRuntimeServices.GetProperty(itemEntry, "object");

			object itemTransform = UnityRuntimeServices.GetProperty(itemObject, "transform");

			RuntimeServices.SetProperty(itemTransform, "position", position);

			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] {
					new UnityRuntimeServices.MemberValueTypeChange(itemObject, "transform", itemTransform),
					new UnityRuntimeServices.MemberValueTypeChange(itemEntry, "object", itemObject)});

			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "object"), "transform"), "Translate", new object[] {
						0, 
						0, 
						itemZLocation}, typeof(MonoBehaviour));

			// Slot 3 is where FittingSlot sends types 1, 2, 3 and 16, and the equipped type is
			// kept in meleeWeaponSlotType.
			if(slot == 3) meleeWeaponSlotType = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "item"), "type"));

			// Items that are not free-crafted are resized so the sprite height matches
			// slotSizes[slot].y, keeping the x:y scale ratio. For example, localScale (2, 4),
			// sprite height 20 and slot height 40 give a factor of 2, y becomes 8, the ratio is
			// 0.5, and x becomes 4. Without a child named sprite, a fixed fallback size is used
			// instead.
			if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "item"), "freeCrafted")))
			{
				float scaleFactor = 0;
				
				Vector3 spriteSize = new Vector3();
				
				Vector3 slotSize = new Vector3();
				
				if ((UnityEngine.Object)draggedObject.transform.Find("sprite"))
				{
					spriteSize = draggedObject.transform.Find("sprite").renderer.bounds.size;
				}
				else
				{
					spriteSize = new Vector3(13.4F, 30.3F, 0);
				}

				float ratio = draggedObject.transform.localScale.x / draggedObject.transform.localScale.y;
				
				slotSize = slotSizes[slot];
				
				scaleFactor = slotSize.y / spriteSize.y;

				float new2YScale = draggedObject.transform.localScale.y * scaleFactor;

				Vector3 modTheY = draggedObject.transform.localScale;

				modTheY.y = new2YScale;

				draggedObject.transform.localScale = modTheY;

				float new2XScale = draggedObject.transform.localScale.y * ratio;

				Vector3 modTheX = draggedObject.transform.localScale;

				modTheX.x = new2XScale;

				draggedObject.transform.localScale = modTheX;
			}
		}

		// This step is skipped after a merge, where itemIndex was set to -1. Otherwise z takes the
		// slot code: -1 for the bag or 0 to 11 for equipment.
		if (itemIndex >= 0 && itemIndex < arrays.inventoryItems.length)
		{
			object entryZ = arrays.inventoryItems[itemIndex];

			object positionZ = UnityRuntimeServices.GetProperty(entryZ, "position");

			RuntimeServices.SetProperty(positionZ, "z", slot);

			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[] {
						new UnityRuntimeServices.MemberValueTypeChange(entryZ, "position", positionZ)});
		}
		
		UpdateHotkeyText(0, 0);

		FlushTexts(0);

		FlushTexts(1);

		FlushTexts(2);

		draggedItem = 0;
	}

	/// <summary>
	/// Adds a coloured box for items of tier 2 or more, parented to square (x, y). sizeX and sizeY
	/// here are the item's dimensions and hide the grid-size fields of the same names. The prefab
	/// is chosen by area, so a 2x3 item uses qualityBoxPrefabs[5]. The colour comes from
	/// qualityColors[tier - 2], so tier 2 uses index 0, and it is set as _Color on the child named
	/// s.
	/// </summary>
	public virtual void MakeQualityBox(int x, int y, int sizeX, int sizeY, int tier)
	{
		if (tier < 2)
		{
			return ;
		}
		
		int area = sizeX * sizeY;

		GameObject gameObject = (GameObject) UnityEngine.Object.Instantiate(qualityBoxPrefabs[area - 1], squares[x].y[y].transform.position, squares[x].y[y].transform.rotation);

		gameObject.transform.parent = squares[x].y[y].transform;

		Color color = qualityColors[tier - 2];

		gameObject.transform.Find("s").gameObject.renderer.material.SetColor("_Color", color);
	}

	/// <summary>
	/// Drops the dragged item at (x, y) or into slot and picks up whatever was there. For the bag,
	/// it scans the dragged item's footprint at (x, y), columns then rows, and keeps the last
	/// occupied cell found. If no cell is occupied, swapX and swapY stay 0 and grid[0, 0] is read.
	/// The scan must run before Place, which overwrites these cells with the dragged ID.
	/// </summary>
	public virtual void Swap(int x, int y, int slot)
	{
		int swapID = 0;
		int swapX = 0;
		int swapY = 0;

		if (slot == -1)
		{
			// swapping with space in bag
			for (int dox = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", dox, UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[draggedIndex], "item"), "inventoryDimensions"), "x"))); dox++)
			{
				for (int doy = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", doy, UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[draggedIndex], "item"), "inventoryDimensions"), "y"))); doy++)
				{
					if (grid[x + dox, y + doy] != 0)
					{
						swapX = x + dox;

						swapY = y + doy;
					}
				}
			}
			
			swapID = grid[swapX, swapY];
		}
		else if (slot <= 11)
		{
			// equipment item
			swapID = equipmentSlots[slot];
		}

		int dimX = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[draggedIndex], "item"), "inventoryDimensions"), "x"));

		int dimY = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[draggedIndex], "item"), "inventoryDimensions"), "y"));

		int tier = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[draggedIndex], "item"), "tier"));

		Place(x, y, slot);

		// StartDragging ignores an ID of 0, so swapping with an empty equipment slot leaves
		// nothing dragged.
		StartDragging(swapID);

		// StartDragging destroys every child of the square at the picked-up item's old top-left
		// cell, which can be (x, y) itself. The quality box is therefore made again here, from the
		// values read before the move.
		MakeQualityBox(x, y, dimX, dimY, tier);

		FlushGridBacking(0);
	}

	/// <summary>
	/// Repaints a backing grid from its ID array. gridID 0 is the bag (grid and squares) and 14 is
	/// the shop (shopGrid and shopSquares). Any other ID changes nothing. Occupied cells are shown
	/// with texOccupied and empty ones are hidden, which erases any highlight SetGridBacking drew.
	/// </summary>
	public virtual void FlushGridBacking(int gridID)
	{
		if (gridID == 0)
		{
			for (int i = 0; i < sizeX; i++)
			{
				for (int j = 0; j < sizeY; j++)
				{
					if (grid[i, j] != 0)
					{
						squares[i].y[j].renderer.material.mainTexture = texOccupied;
						
						squares[i].y[j].renderer.enabled = true;
					}
					else
					{
						squares[i].y[j].renderer.material.mainTexture = texOccupied;
						
						squares[i].y[j].renderer.enabled = false;
					}
				}
			}
		}
		else if (gridID == 14)
		{
			for (int i = 0; i < shopSizeX; i++)
			{
				for (int j = 0; j < shopSizeY; j++)
				{
					if (shopGrid[i, j] != 0)
					{
						shopSquares[i].y[j].renderer.material.mainTexture = texOccupied;
						
						shopSquares[i].y[j].renderer.enabled = true;
					}
					else
					{
						shopSquares[i].y[j].renderer.material.mainTexture = texOccupied;
						
						shopSquares[i].y[j].renderer.enabled = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Paints the spacesX by spacesY area at (baseX, baseY) on grid 0 or 14 according to setting. 4
	/// shows texOccupied and 3 hides the square. 2 and 1 show texAvailable, while 0 and -1 show
	/// texUnavailable. Any other value leaves the square unchanged, and cells past the grid edge
	/// are skipped. DragNDrop passes CheckAvailability's result as setting.
	/// </summary>
	public virtual void SetGridBacking(int gridID, int baseX, int baseY, int spacesX, int spacesY, int setting)
	{
		if (gridID == 0)
		{
			for (int i = 0; i < spacesX; i++)
			{
				for (int j = 0; j < spacesY; j++)
				{
					if (baseX + i < sizeX && baseY + j < sizeY)
					{
						int sw2 = setting;

						if (sw2 == 4)
						{
							squares[baseX + i].y[baseY + j].renderer.material.mainTexture = texOccupied;

							squares[baseX + i].y[baseY + j].renderer.enabled = true;
						}
						else if (sw2 == 3)
						{
							squares[baseX + i].y[baseY + j].renderer.material.mainTexture = texOccupied;

							squares[baseX + i].y[baseY + j].renderer.enabled = false;
						}
						else if (sw2 == 2)
						{
							squares[baseX + i].y[baseY + j].renderer.material.mainTexture = texAvailable;

							squares[baseX + i].y[baseY + j].renderer.enabled = true;
						}
						else if (sw2 == 1)
						{
							squares[baseX + i].y[baseY + j].renderer.material.mainTexture = texAvailable;

							squares[baseX + i].y[baseY + j].renderer.enabled = true;
						}
						else if (sw2 == 0)
						{
							squares[baseX + i].y[baseY + j].renderer.material.mainTexture = texUnavailable;

							squares[baseX + i].y[baseY + j].renderer.enabled = true;
						}
						else if (sw2 == -1)
						{
							squares[baseX + i].y[baseY + j].renderer.material.mainTexture = texUnavailable;

							squares[baseX + i].y[baseY + j].renderer.enabled = true;
						}
					}
				}
			}
		}
		else if (gridID == 14)
		{
			// The shop branch repeats the bag branch using shopSizeX, shopSizeY and shopSquares.
			for (int k = 0; k < spacesX; k++)
			{
				for (int m = 0; m < spacesY; m++)
				{
					if (baseX + k < shopSizeX && baseY + m < shopSizeY)
					{
						int sw = setting;

						if (sw == 4)
						{
							shopSquares[baseX + k].y[baseY + m].renderer.material.mainTexture = texOccupied;

							shopSquares[baseX + k].y[baseY + m].renderer.enabled = true;
						}
						else if (sw == 3)
						{
							shopSquares[baseX + k].y[baseY + m].renderer.material.mainTexture = texOccupied;

							shopSquares[baseX + k].y[baseY + m].renderer.enabled = false;
						}
						else if (sw == 2)
						{
							shopSquares[baseX + k].y[baseY + m].renderer.material.mainTexture = texAvailable;

							shopSquares[baseX + k].y[baseY + m].renderer.enabled = true;
						}
						else if (sw == 1)
						{
							shopSquares[baseX + k].y[baseY + m].renderer.material.mainTexture = texAvailable;

							shopSquares[baseX + k].y[baseY + m].renderer.enabled = true;
						}
						else if (sw == 0)
						{
							shopSquares[baseX + k].y[baseY + m].renderer.material.mainTexture = texUnavailable;

							shopSquares[baseX + k].y[baseY + m].renderer.enabled = true;
						}
						else if (sw == -1)
						{
							shopSquares[baseX + k].y[baseY + m].renderer.material.mainTexture = texUnavailable;

							shopSquares[baseX + k].y[baseY + m].renderer.enabled = true;
						}
					}
				}
			}
		}
	}
}
