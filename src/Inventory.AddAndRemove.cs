/*
 * Adds, places, removes and sells items across the bag grid, the equipment slots, the active
 * floor's shop and the game world, and rebuilds the bag, hotkeys and shop from a Savegame. Each
 * entry in arrays.inventoryItems or activeFloor.shopItems is an ItemInstance: position x,y is a
 * grid cell, and z selects the container, with -1 for the bag grid, an equipment slot index, 14
 * for the shop squares, and 12 and tossedInItemHatchPos handled as separate cases. grid and
 * shopGrid store the ID of the item covering each cell, and 0 means empty. The auto-fit searches
 * choose a cell and pass it to AddItem. Removal runs ClearItemSlot first to free the cells or
 * slot, then destroys scene objects and drops the entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

public partial class Inventory : UnityEngine.MonoBehaviour
{
	public void SellItem(int iD)
	{
		// Assumes iD is in the bag, because the index is used directly without a not-found check.
		int itemIndex = ArrayFindItem(arrays.inventoryItems, iD);
		object itemValue = UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "item");
		Item item = (Item)RuntimeServices.Coerce(itemValue, typeof(Item));
		// Starts from the type's sellability, but any modifier whose change equals -99999 vetoes
		// the sale.
		bool sellable = itemFunctions.IsSellableType(item.type);
		for (int i = 0; i < item.modifiers.Length; i++)
		{
			if (item.modifiers[i].change == -99999)
			{
				sellable = false;
				break;
			}
		}
		if (sellable)
		{
			int salePrice = GetSalePrice(item);
			UnityEngine.Vector3 mousePosition;
			// Money is read, added and written back through the late-bound runtime.
			// PropagateValueTypeChanges then writes activeCharacter back into characterData, so
			// the change is kept even if activeCharacter is a value type returned as a copy.
			object newMoney = RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "money"), salePrice);
			object activeCharacter = UnityRuntimeServices.GetProperty(characterData, "activeCharacter");
			RuntimeServices.SetProperty(activeCharacter, "money", newMoney);
			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[]
			{
				new UnityRuntimeServices.MemberValueTypeChange(characterData, "activeCharacter", activeCharacter)
			});
			UnityRuntimeServices.Invoke(characterData, "UpdateCharsheet", new object[0], typeof(UnityEngine.MonoBehaviour));
			// The rising text is placed at the cursor's screen x,y, and z is dropped.
			mousePosition = UnityEngine.Input.mousePosition;
			UnityRuntimeServices.Invoke(messageText, "SpawnRisingText", new object[]
			{
				new UnityEngine.Vector2(mousePosition.x, mousePosition.y),
				"MONEY +" + salePrice,
				0,
				false,
				60
			}, typeof(UnityEngine.MonoBehaviour));
			// Runs after the price is credited, so GetSalePrice still sees the item. RemoveItem
			// also destroys the item's objects and updates the hotkeys.
			RemoveItem(iD);
			// Plays the sell sound only when Random.value < shopSellVocalsRate. A rate of 0.3
			// plays it on about 30% of sales, and a rate of 0 never plays it.
			if (!(UnityEngine.Random.value >= this.shopSellVocalsRate))
			{
				this.PlaySoundShopSell();
			}
		}
		else
		{
			UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]
			{
				"YOU CAN NOT SELL THAT ITEM.",
				100
			}, typeof(UnityEngine.MonoBehaviour));
		}
	}

	public void PopulateInventory(Savegame savegame)
	{
		// Starts from an empty bag so that AddItem rebuilds grid occupancy from the saved
		// positions alone.
		this.ClearInventory();
		int itemIndex = 0;
		for (int i = 0; i < equipmentSlots.Length; i++)
		{
			// Restores each slot's item ID and marks the matching saved entry with z = slot index,
			// so the loop below treats it as equipped rather than as a bag item. This changes the
			// Savegame's own entries.
			Inventory.equipmentSlots[i] = savegame.equipmentSlots[i];
			itemIndex = this.ArrayFindItem(savegame.inventoryItems, Inventory.equipmentSlots[i]);
			if (itemIndex >= 0)
			{
				int slot = i;
				object savedItem = savegame.inventoryItems[itemIndex];
				object position = UnityRuntimeServices.GetProperty(savedItem, "position");
				RuntimeServices.SetProperty(position, "z", slot);
				UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[]
				{
					new UnityRuntimeServices.MemberValueTypeChange(savedItem, "position", position)
				});
			}
		}
		int itemID = 0;
		for (int j = 0; j < savegame.inventoryItems.length; j++)
		{
			// Bag items go through AddItem with their saved ID and x,y, which stamps grid cells
			// and builds their visuals.
			if (RuntimeServices.EqualityOperator(((ItemInstance)savegame.inventoryItems[j]).position.z, -1f))
			{
				itemID = RuntimeServices.UnboxInt32(((ItemInstance)savegame.inventoryItems[j]).iD);
				object clonedItem = ((ItemInstance)savegame.inventoryItems[j]).item.Clone();
				Item item = (Item)RuntimeServices.Coerce(clonedItem, typeof(Item));
				this.AddItem(item, RuntimeServices.UnboxInt32(((ItemInstance)savegame.inventoryItems[j]).position.x), RuntimeServices.UnboxInt32(((ItemInstance)savegame.inventoryItems[j]).position.y), true, itemID, false);
			}
			else if (!RuntimeServices.EqualityOperator(((ItemInstance)savegame.inventoryItems[j]).position.z, this.tossedInItemHatchPos))
			{
				// An entry saved with z == 12 is rewritten to tossedInItemHatchPos before its
				// clone is pushed. It gets no item image.
				if (RuntimeServices.EqualityOperator(((ItemInstance)savegame.inventoryItems[j]).position.z, 12))
				{
					int hatchPos = this.tossedInItemHatchPos;
					object savedItem = savegame.inventoryItems[j];
					object position = UnityRuntimeServices.GetProperty(savedItem, "position");
					RuntimeServices.SetProperty(position, "z", hatchPos);
					UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[]
					{
						new UnityRuntimeServices.MemberValueTypeChange(savedItem, "position", position)
					});
					arrays.inventoryItems.Push(UnityRuntimeServices.Invoke(savegame.inventoryItems[j], "Clone", new object[0], typeof(UnityEngine.MonoBehaviour)));
				}
				else
				{
					// Equipped items, and any other z value, are pushed directly and given an
					// image with MakeItemImage, because AddItem is not used for them.
					arrays.inventoryItems.Push(UnityRuntimeServices.Invoke(savegame.inventoryItems[j], "Clone", new object[0], typeof(UnityEngine.MonoBehaviour)));
					object lastItem = arrays.inventoryItems[arrays.inventoryItems.length - 1];
					this.MakeItemImage((ItemInstance)RuntimeServices.Coerce(lastItem, typeof(ItemInstance)));
				}
			}
			else
			{
				// Entries already at tossedInItemHatchPos are pushed without an image.
				arrays.inventoryItems.Push(UnityRuntimeServices.Invoke(savegame.inventoryItems[j], "Clone", new object[0], typeof(UnityEngine.MonoBehaviour)));
			}
		}
		// The shop is rebuilt after the bag so its AddItem calls run against the restored state.
		this.PopulateShop();
		UnityEngine.MonoBehaviour.print("shop populated");
		// Slot 3's item type sets meleeWeaponSlotType. An empty slot, or a type of 0, gives -10.
		if (ArrayFindItem(arrays.inventoryItems, Inventory.equipmentSlots[3]) >= 0)
		{
			this.meleeWeaponSlotType = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[ArrayFindItem(arrays.inventoryItems, Inventory.equipmentSlots[3])], "item"), "type"));
			if (meleeWeaponSlotType == 0)
			{
				this.meleeWeaponSlotType = -10;
			}
		}
		else
		{
			this.meleeWeaponSlotType = -10;
		}
	}

	public void AssignHotkeysFromSavegame(Savegame savegame)
	{
		// Restores slots from index 1 upward, so index 0 is never taken from the savegame.
		for (int i = 1; i < Inventory.hotKeys.Length; i++)
		{
			Inventory.hotKeyItemNames[i] = savegame.hotKeyItemNames[i];
			// An existing sprite is destroyed and its red X hidden before reassignment, which
			// stops old icons from stacking up.
			if (this.hotKeyItemSprites[i])
			{
				UnityEngine.Object.Destroy(this.hotKeyItemSprites[i]);
				this.hotKeyRedXs[i].renderer.enabled = false;
			}
			// A hotkey ID of 0 means the slot was saved empty, so that slot only gets its name
			// restored.
			if (savegame.hotKeys[i] != 0)
			{
				this.AssignHotkey(i, savegame.hotKeys[i]);
				// Looks up the named item in the rebuilt bag so the hotkey points at a current
				// stack.
				this.SeekAndRestockHotkey(Inventory.hotKeyItemNames[i], false);
			}
		}
		// The hotkey text is refreshed once after all slots are set, not once per slot.
		this.UpdateHotkeyText(0, 0);
	}

	public void PopulateShop()
	{
		// Does nothing without an active floor or before that floor's shop is initialized.
		if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(this.worldFunctions, "activeFloor")))
		{
			return;
		}
		if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.worldFunctions, "activeFloor"), "shopInitialized")))
		{
			this.ClearShop();
			// Every shopGrid cell is zeroed so that the AddItem calls below start from an empty
			// shop layout.
			this.FlushGridBacking(14);
			int itemID = 0;
			for (int i = 0; i < this.grid.GetLength(0); i++)
			{
				int j = 0;
				while (j < this.shopGrid.GetLength(1))
				{
					this.shopGrid[i, j] = 0;
					j++;
				}
			}
			this.FlushGridBacking(14);
			// shopItems is copied into a local array first, because the floor's list is cleared
			// below and the entries must still be read afterwards.
			global::UnityScript.Lang.Array savedShopItems = new global::UnityScript.Lang.Array();
			for (int k = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", k, UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.worldFunctions, "activeFloor"), "shopItems"), "length"))); k++)
			{
				savedShopItems.Push(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(this.worldFunctions, "activeFloor"), "shopItems", new object[]
				{
					k
				}));
			}
			// The count is taken before Clear. Reading length afterwards would give 0 and skip
			// every re-add.
			int shopItemCount = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.worldFunctions, "activeFloor"), "shopItems"), "length"));
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.worldFunctions, "activeFloor"), "shopItems"), "Clear", new object[0], typeof(UnityEngine.MonoBehaviour));
			for (int l = 0; l < shopItemCount; l++)
			{
				itemID = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(savedShopItems[l], "iD"));
				object clonedItem = UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(savedShopItems[l], "item"), "Clone", new object[0], typeof(UnityEngine.MonoBehaviour));
				Item item = (Item)RuntimeServices.Coerce(clonedItem, typeof(Item));
				// Each saved shop item is re-added with its original ID and cell, with the shop
				// flag set to true.
				this.AddItem(item, RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(savedShopItems[l], "position"), "x")), RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(savedShopItems[l], "position"), "y")), true, itemID, true);
			}
		}
	}

	public void InventoryIsFull()
	{
		// Posts the notice text only. The callers handle the unplaced item themselves.
		UnityRuntimeServices.Invoke(this.messageText, "SpawnNoticeText", new object[]
		{
			"INVENTORY IS FULL",
			100
		}, typeof(UnityEngine.MonoBehaviour));
	}

	/// <summary>
	/// Finds the first free dimSizeX × dimSizeY block in the bag grid, scanning column i first and
	/// then row j. It returns (-1,-1) when no block fits. When the bag holds no entries it returns
	/// (0,0) without checking the grid.
	/// </summary>
	public UnityEngine.Vector2 FindFittingPosInBag(int dimSizeX, int dimSizeY)
	{
		UnityEngine.Vector2 result = new UnityEngine.Vector2(-1f, -1f);
		int offsetX = 0;
		int offsetY = 0;
		bool blocked = false;
		if (arrays.inventoryItems.length == 0)
		{
			return UnityEngine.Vector2.zero;
		}
		for (int i = 0; i < this.sizeX; i++)
		{
			for (int j = 0; j < this.sizeY; j++)
			{
				// Skips origins where the block would run past the edge. With sizeX 4 and a 2-wide
				// item, only i = 0..2 pass (i+1 <= 3).
				if (i + dimSizeX - 1 <= this.sizeX - 1 && j + dimSizeY - 1 <= this.sizeY - 1)
				{
					blocked = false;
					offsetX = 0;
					while (offsetX < dimSizeX)
					{
						offsetY = 0;
						while (offsetY < dimSizeY)
						{
							// Any nonzero cell under the block blocks this origin, and the scan
							// moves on to the next j.
							if (this.grid[i + offsetX, j + offsetY] != 0)
							{
								blocked = true;
								break;
							}
							else
							{
								blocked = false;
							}
							offsetY++;
						}
						if (blocked)
						{
							break;
						}
						offsetX++;
					}
				}
				else
				{
					blocked = true;
				}
				if (!blocked)
				{
					// result.y is set when a fit is found in this column. The outer check then
					// records x and stops, so both coordinates come from the same origin.
					result.y = j;
					break;
				}
			}
			if (!blocked)
			{
				result.x = i;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Places an item in the bag automatically and returns whether it found room. When the item
	/// can't be placed, it is dropped into the world.
	/// </summary>
	public bool AddItemAuto(Item item)
	{
		int posX = -1;
		int posY = -1;
		bool blocked = false;
		// Holds the name of the item last found under a scanned cell. It starts as "NIL" and only
		// changes when the cell's ID matches an entry.
		string slotItemName = "NIL";
		string itemName = null;
		int slotItemIndex = 0;
		if (arrays.inventoryItems.length > 0)
		{
			for (int i = 0; i < this.sizeX; i++)
			{
				for (int j = 0; j < this.sizeY; j++)
				{
					itemName = string.Copy(item.name);
					slotItemIndex = ArrayFindItem(arrays.inventoryItems, grid[i, j]);
					if (slotItemIndex > -1)
					{
						object slotName = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[slotItemIndex], "item"), "name");
						slotItemName = string.Copy((string)RuntimeServices.Coerce(slotName, typeof(string)));
					}
					// A cell already holding an item of the same name is chosen before the
					// free-space test when textureIndex >= 0. Such an item can be given an
					// occupied cell.
					if (itemName == slotItemName && item.textureIndex >= 0)
					{
						posY = j;
						break;
					}
					// Otherwise uses the same bounds-and-overlap fit test as FindFittingPosInBag,
					// using the item's inventoryDimensions and scanning column by column.
					if (i + item.inventoryDimensions.x - 1 <= this.sizeX - 1 && j + item.inventoryDimensions.y - 1 <= this.sizeY - 1)
					{
						blocked = false;
						for (int k = 0; k < item.inventoryDimensions.x; k++)
						{
							for (int l = 0; l < item.inventoryDimensions.y; l++)
							{
								if (this.grid[i + k, j + l] != 0)
								{
									blocked = true;
									break;
								}
								else
								{
									blocked = false;
								}
							}
							if (blocked)
							{
								break;
							}
						}
					}
					else
					{
						blocked = true;
					}
					if (!blocked)
					{
						posY = j;
						break;
					}
				}
				// Repeats the name test so the outer loop stops in the same column where the inner
				// loop found its row.
				if (itemName == slotItemName && item.textureIndex >= 0)
				{
					posX = i;
					break;
				}
				else if (!blocked)
				{
					posX = i;
					break;
				}
			}
		}
		else
		{
			// An empty bag always takes the top-left cell.
			posX = 0;
			posY = 0;
		}
		// Adds hint 2 on every call, whether the item is placed or not.
		UnityRuntimeServices.Invoke(this.globalGameControls, "AddHint", new object[]
		{
			2
		}, typeof(UnityEngine.MonoBehaviour));
		if (posX == -1 || posY == -1)
		{
			this.InventoryIsFull();
			// A clone is dropped, not the passed item. currentLastItemHasPos then tells other code
			// that this item got no bag cell.
			this.DropItem((Item)RuntimeServices.Coerce(item.Clone(), typeof(Item)));
			this.currentLastItemHasPos = false;
			return false;
		}
		else
		{
			// -11 is passed as the ID argument. Placing the item is followed by a restock of
			// hotkeys tied to the item's name.
			this.AddItem(item, posX, posY, true, -11, false);
			this.SeekAndRestockHotkey(item.name, false);
			this.UpdateHotkeyText(0, 0);
			this.currentLastItemHasPos = true;
			return true;
		}
	}

	/// <summary>
	/// Places an item in the first free shop block. Unlike the bag search, it scans row by row
	/// (outer i is y, inner j is x), and it indexes shopGrid as [x, y].
	/// </summary>
	public bool AddItemToShopAuto(Item item)
	{
		int posX = -1;
		int posY = -1;
		bool blocked = false;
		for (int i = 0; i < this.shopSizeY; i++)
		{
			for (int j = 0; j < this.shopSizeX; j++)
			{
				if (j + item.inventoryDimensions.x - 1 <= this.shopSizeX - 1 && i + item.inventoryDimensions.y - 1 <= this.shopSizeY - 1)
				{
					for (int k = 0; k < item.inventoryDimensions.x; k++)
					{
						for (int l = 0; l < item.inventoryDimensions.y; l++)
						{
							if (this.shopGrid[j + k, i + l] != 0)
							{
								blocked = true;
								break;
							}
							else
							{
								blocked = false;
							}
						}
						if (blocked)
						{
							break;
						}
					}
				}
				else
				{
					blocked = true;
				}
				if (!blocked)
				{
					posX = j;
					break;
				}
			}
			if (!blocked)
			{
				posY = i;
				break;
			}
		}
		if (posX == -1 || posY == -1)
		{
			// When the shop is full, the same notice as a full bag is shown, and the item is
			// dropped into the world as a clone.
			this.InventoryIsFull();
			UnityEngine.MonoBehaviour.print("Shop is full.");
			this.DropItem((Item)RuntimeServices.Coerce(item.Clone(), typeof(Item)));
			return false;
		}
		else
		{
			// The new shop ID is shopItems.length + 1. For example, with 3 items already listed,
			// the new one gets ID 4.
			this.AddItem(item, posX, posY, true, RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.worldFunctions, "activeFloor"), "shopItems"), "length"), 1)), true);
			return true;
		}
	}

	/// <summary>
	/// Frees the space an item holds without removing its entry. It clears shop cells, bag cells or
	/// an equipment slot depending on isShop and position.z. iD must exist in the chosen list,
	/// because the index from ArrayFindItem is used unchecked.
	/// </summary>
	public void ClearItemSlot(int iD, bool isShop)
	{
		int itemIndex = 0;
		ItemInstance itemInstance = null;
		if (isShop)
		{
			object shopItems = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.worldFunctions, "activeFloor"), "shopItems");
			itemIndex = this.ArrayFindItem((global::UnityScript.Lang.Array)RuntimeServices.Coerce(shopItems, typeof(global::UnityScript.Lang.Array)), iD);
			object shopItem = RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(this.worldFunctions, "activeFloor"), "shopItems", new object[]
			{
				itemIndex
			});
			itemInstance = (ItemInstance)RuntimeServices.Coerce(shopItem, typeof(ItemInstance));
		}
		else
		{
			itemIndex = this.ArrayFindItem(arrays.inventoryItems, iD);
			object inventoryItem = arrays.inventoryItems[itemIndex];
			itemInstance = (ItemInstance)RuntimeServices.Coerce(inventoryItem, typeof(ItemInstance));
		}
		if (isShop)
		{
			// Every shop cell under the item is cleared, with no check of what ID each cell holds.
			for (int i = 0; i < itemInstance.item.inventoryDimensions.x; i++)
			{
				for (int j = 0; j < itemInstance.item.inventoryDimensions.y; j++)
				{
					this.shopGrid[(int)(itemInstance.position.x + (float)i), (int)(itemInstance.position.y + (float)j)] = 0;
				}
			}
		}
		else if (!RuntimeServices.EqualityOperator(itemInstance.position.z, 12) && !RuntimeServices.EqualityOperator(itemInstance.position.z, this.tossedInItemHatchPos))
		{
			if (RuntimeServices.EqualityOperator(itemInstance.position.z, -1f))
			{
				for (int k = 0; k < itemInstance.item.inventoryDimensions.x; k++)
				{
					for (int l = 0; l < itemInstance.item.inventoryDimensions.y; l++)
					{
						// In the bag, only cells still holding this iD are cleared, so cells
						// another item now covers are left alone.
						if (this.grid[(int)(itemInstance.position.x + (float)k), (int)(itemInstance.position.y + (float)l)] == iD)
						{
							this.grid[(int)(itemInstance.position.x + (float)k), (int)(itemInstance.position.y + (float)l)] = 0;
						}
					}
				}
			}
			else
			{
				// z == 11 returns without changing any slot.
				if (RuntimeServices.EqualityOperator(itemInstance.position.z, 11))
				{
					return;
				}
				// Any other z is treated as an equipment slot index, and that slot is emptied.
				Inventory.equipmentSlots[(int)itemInstance.position.z] = 0;
			}
		}
		else
		{
			// For z == 12 or tossedInItemHatchPos, no grid or slot is touched, and only
			// draggedItem is reset.
			this.draggedItem = 0;
		}
	}

	/// <summary>
	/// Removes a bag entry by ID and returns a clone of its Item, which callers such as SellItem
	/// and the drop paths can reuse. The steps are: free its space, destroy its scene objects, drop
	/// the entry, then update the hotkeys.
	/// </summary>
	public global::Item RemoveItem(int iD)
	{
		global::Item result = null;
		int itemIndex = 0;
		string itemName = null;
		itemIndex = this.ArrayFindItem(arrays.inventoryItems, iD);
		// The name is captured now because the entry is gone by the time the hotkey restock needs
		// it.
		object nameValue = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "item"), "name");
		itemName = (string)RuntimeServices.Coerce(nameValue, typeof(string));
		this.ClearItemSlot(iD, false);
		object clonedItem = UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "item"), "Clone", new object[0], typeof(UnityEngine.MonoBehaviour));
		result = (global::Item)RuntimeServices.Coerce(clonedItem, typeof(global::Item));
		bool clearsHotkey = false;
		// A hotkey is cleared only for items with z of 12 or -1 whose type is not 19. Other
		// removals restock by name instead.
		if (result.type != 19 && (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "position"), "z"), 12) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "position"), "z"), -1)))
		{
			clearsHotkey = true;
		}
		UnityEngine.Transform child = null;
		if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "position"), "z"), -1))
		{
			// Destroys every child under the bag square at the item's x,y. For z == 14, the shop
			// square is used instead.
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.squares[RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "position"), "x"))].y[RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "position"), "y"))].transform);
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				child = (UnityEngine.Transform)RuntimeServices.Coerce(current, typeof(UnityEngine.Transform));
				UnityEngine.Object.Destroy(child.gameObject);
				UnityRuntimeServices.Update(enumerator, child);
			}
		}
		else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "position"), "z"), 14))
		{
			IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(this.shopSquares[RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "position"), "x"))].y[RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "position"), "y"))].transform);
			while (enumerator2.MoveNext())
			{
				object current = enumerator2.Current;
				child = (UnityEngine.Transform)RuntimeServices.Coerce(current, typeof(UnityEngine.Transform));
				UnityEngine.Object.Destroy(child.gameObject);
				UnityRuntimeServices.Update(enumerator2, child);
			}
		}
		// An entry at tossedInItemHatchPos is removed here and returned at once, skipping the
		// object destruction, FlushAll and all hotkey updates below.
		if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "position"), "z"), this.tossedInItemHatchPos))
		{
			object itemObject = UnityRuntimeServices.GetProperty(arrays.inventoryItems[itemIndex], "object");
			UnityEngine.Object.Destroy((UnityEngine.Object)RuntimeServices.Coerce(itemObject, typeof(UnityEngine.Object)));
		}
		else
		{
			arrays.inventoryItems.RemoveAt(itemIndex);
			return result;
		}
		arrays.inventoryItems.RemoveAt(itemIndex);
		// FlushAll runs after the entry is gone, so the refresh no longer sees it.
		this.FlushAll();
		if (clearsHotkey)
		{
			// Looks up the hotkey by the removed ID, and only clears it if one is found (index >=
			// 0).
			int hotkey = this.FindHotkeyByID(iD);
			if (hotkey >= 0)
			{
				this.ClearHotkey(hotkey);
			}
		}
		else
		{
			this.SeekAndRestockHotkey(itemName, false);
		}
		this.UpdateHotkeyText(0, 0);
		return result;
	}

	/// <summary>
	/// Frees the item's shop cells and returns a clone of its Item. Only items whose type is not 19
	/// have their object destroyed and are removed from shopItems, so a type-19 item stays listed
	/// even though its cells are now clear.
	/// </summary>
	public global::Item RemoveItemFromShop(int iD)
	{
		global::Item result = null;
		int itemIndex = 0;
		object shopItems = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.worldFunctions, "activeFloor"), "shopItems");
		itemIndex = this.ArrayFindItem((global::UnityScript.Lang.Array)RuntimeServices.Coerce(shopItems, typeof(global::UnityScript.Lang.Array)), iD);
		this.ClearItemSlot(iD, true);
		object clonedItem = UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(this.worldFunctions, "activeFloor"), "shopItems", new object[]
		{
			itemIndex
		}), "item"), "Clone", new object[0], typeof(UnityEngine.MonoBehaviour));
		result = (global::Item)RuntimeServices.Coerce(clonedItem, typeof(global::Item));
		if (result.type != 19)
		{
			object itemObject = UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(this.worldFunctions, "activeFloor"), "shopItems", new object[]
			{
				itemIndex
			}), "object");
			UnityEngine.Object.Destroy((UnityEngine.Object)RuntimeServices.Coerce(itemObject, typeof(UnityEngine.Object)));
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.worldFunctions, "activeFloor"), "shopItems"), "RemoveAt", new object[]
			{
				itemIndex
			}, typeof(UnityEngine.MonoBehaviour));
		}
		return result;
	}

	/// <summary>
	/// Spawns the item into the world at the main camera and throws it forward.
	/// </summary>
	public void DropItem(global::Item item)
	{
		UnityEngine.Vector3 vector = default(UnityEngine.Vector3);
		UnityEngine.GameObject gameObject = null;
		int worldItemID = 0;
		worldItemID = this.itemFunctions.Create(item);
		gameObject = this.itemFunctions.Spawn(((UnityEngine.Component)UnityEngine.Camera.main).transform.position, worldItemID);
		// The force is built in camera space and turned into world space. x and y come from
		// Random.Range(0, 2), so each is 0 or 1. z is itemTossSpeed times a value in [1, 1.5], so
		// a speed of 10 gives 10 to 15.
		vector = ((UnityEngine.Component)UnityEngine.Camera.main).transform.TransformDirection(new UnityEngine.Vector3((float)UnityEngine.Random.Range(0, 2), (float)UnityEngine.Random.Range(0, 2), this.itemTossSpeed * UnityEngine.Random.Range(1f, 1.5f)));
		gameObject.rigidbody.AddForce(vector.x, vector.y, vector.z, UnityEngine.ForceMode.Impulse);
	}

	/// <summary>
	/// Removes the active floor's world item at index. Entries after it shift down by one, so an
	/// index held from before this call points at the next item afterwards.
	/// </summary>
	public void RemoveWorldItem(int index)
	{
		// For an item of type 25 and tier 2, DestroySilverKeyIcon is called on the Minimap before
		// the item is removed.
		if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(this.worldFunctions, "activeFloor"), "worldItems", new object[] { index }), "item"), "type"), 25) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(this.worldFunctions, "activeFloor"), "worldItems", new object[] { index }), "item"), "tier"), 2))
		{
			((Minimap)this.GetComponent(typeof(Minimap))).DestroySilverKeyIcon();
		}
		// The scene object is destroyed before the list entry is removed, while the index still
		// points at this item.
		UnityEngine.Object.Destroy((UnityEngine.Object)RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(this.worldFunctions, "activeFloor"), "worldItems", new object[] { index }), "object"), typeof(UnityEngine.Object)));
		UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(this.worldFunctions, "activeFloor"), "worldItems"), "RemoveAt", new object[]
		{
			index
		}, typeof(UnityEngine.MonoBehaviour));
	}
}
