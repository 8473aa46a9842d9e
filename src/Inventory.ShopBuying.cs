/*
 * Builds equipment images, clears inventory and shop state, prices items, stocks the active
 * floor's shop and sells from it. An ItemInstance's position.z selects where it is drawn: entries
 * at -1 sit under squares, entries at 14 under shopSquares, and entries at tossedInItemHatchPos
 * are kept by ClearInventory. Grid cells hold item iDs with 0 for empty, and each square's
 * children are the drawn pieces, so clearing has to zero the cells and destroy those children.
 * GetWorth sets the price in BuyItem, and InitializeShop fills the floor's shopItems through
 * AddItemToShopAuto before marking the shop initialized.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

public partial class Inventory : MonoBehaviour {
	
	/// <summary>
	/// Builds the charsheet image of an item in its equipment slot and records the item's iD in
	/// equipmentSlots. Entries at tossedInItemHatchPos, and types with no fitting slot, get no
	/// image. The image is stored in itemInstance.@object; both return paths give null, so callers
	/// have to read the image from there.
	/// </summary>
	public virtual GameObject MakeItemImage(ItemInstance itemInstance)
	{
		if (itemInstance.position.z == tossedInItemHatchPos)
			return null;
		GameObject itemImage;
		int  slot;
		float scalingUnit;
		Vector3 baseSpriteSize;
		GameObject piece;
		int  i;
	
		itemImage = null;
		
		slot = FittingSlot(itemInstance.item.type);
		if (slot == -1) 	// No slot for this type of item.
			print((("image for item '" + itemInstance.item.name) + ("' of type " + itemInstance.item.type)) + (" at position " + itemInstance.position) + (" could not be made. Reason: invalid slot"));
		else
		{
			equipmentSlots[slot] = itemInstance.iD;
			
			scalingUnit = 0;
			baseSpriteSize = new Vector3();
			baseSpriteSize = arrays.inventoryItemPrefabs[itemInstance.item.type].transform.Find("sprite").renderer.bounds.size;
			// Scale factor that fits the item's height in grid squares to its prefab sprite; type
			// 13 uses width instead. Example: 2 squares each 0.6 tall over a 0.4 tall sprite give
			// 3.
			scalingUnit = itemInstance.item.inventoryDimensions.y * squareSize.y / baseSpriteSize.y;
			if (itemInstance.item.type == 13) scalingUnit = itemInstance.item.inventoryDimensions.x * squareSize.x / baseSpriteSize.x;
			
			if (itemInstance.item.freeCrafted)
			{
				itemImage = new GameObject();
				itemImage.transform.localScale = Vector3.one;
				itemImage.transform.rotation = squares[0].y[0].transform.rotation;
				// A free-crafted image is an empty container scaled by 1 / relativeScalings[type]
				// × scalingUnit × inventoryExtraScaling, holding one child per crafting map piece.
				itemImage.transform.localScale /= RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(crafting, "relativeScalings", new object[] {itemInstance.item.type}));
				itemImage.transform.localScale *= scalingUnit;
				itemImage.transform.localScale *= RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(crafting, "inventoryExtraScaling"));
				piece = null;
				
				// Instantiate map pieces as proper sizes and rotations.
				i = 0;
				foreach (CraftingMapItem mapItem in itemInstance.item.craftingMap)
				{
					// Each piece gets its own type's prefab, its map rotation on z, its own
					// relativeScalings in x and y, a negated map x and the map y.
					piece = (GameObject)UnityEngine.Object.Instantiate(arrays.inventoryItemPrefabs[mapItem.type], itemImage.transform.position, itemImage.transform.rotation);
					piece.transform.parent = itemImage.transform;
					piece.transform.localEulerAngles = new Vector3(piece.transform.localEulerAngles.x, piece.transform.localEulerAngles.y, mapItem.rotation);
					piece.transform.localScale = new Vector3(RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(crafting, "relativeScalings", new object[] {mapItem.type})), RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(crafting, "relativeScalings", new object[] {mapItem.type})), piece.transform.localScale.z);
					piece.transform.localPosition = new Vector3(-mapItem.position.x, mapItem.position.y, piece.transform.localPosition.z);
					piece.transform.Find("sprite").renderer.material.mainTexture = mapItem.item.textures[0];
					// Pieces step 0.01 lower on z in map order, with the third at -0.02, so no two
					// share a depth.
					piece.transform.localPosition = new Vector3(piece.transform.localPosition.x, piece.transform.localPosition.y, -0.01f * i);
					i += 1;
				}
			}
			else
				itemImage = (GameObject)UnityEngine.Object.Instantiate(arrays.inventoryItemPrefabs[itemInstance.item.type], equipmentSlotsObjects[slot].transform.position, squares[0].y[0].transform.rotation);
			
			itemImage.transform.parent = charsheetItemObjects.transform;
			
			itemImage.transform.localPosition = new Vector3(itemImage.transform.localPosition.x, itemImage.transform.localPosition.y, itemImage.transform.localPosition.z - itemZLocation);
			if (itemInstance.item.freeCrafted)
				itemImage.transform.localPosition = new Vector3(itemImage.transform.localPosition.x, itemImage.transform.localPosition.y + (float)GetFCYDisplacement(itemInstance.item.type), itemImage.transform.localPosition.z);
	
			// The object's name joins the item name and iD with an underscore, for example
			// "abc_12".
			itemImage.name = itemInstance.item.name + "_" + itemInstance.iD;
			if (!itemInstance.item.freeCrafted) itemImage.transform.Find("sprite").renderer.material.mainTexture = itemInstance.item.textures[0];
			itemInstance.@object = itemImage;
			// The world position is set to the slot object's, then offset by itemZLocation along
			// the image's own z axis.
			itemInstance.@object.transform.position = equipmentSlotsObjects[slot].transform.position;
			itemInstance.@object.transform.Translate(0, 0, itemZLocation);
			if (!itemInstance.item.freeCrafted)
			{
				Vector3 slotBounds;
				float ratio;
	
		
				slotBounds = new Vector3();
				baseSpriteSize = itemInstance.@object.transform.Find("sprite").renderer.bounds.size;
				// A plain image is resized to the slot's height while keeping its x/y scale ratio.
				// Example: scale (1, 2) gives a ratio of 0.5; a slot 1.5 tall over a 0.5 tall
				// sprite gives 3, so y becomes 6 and x becomes 3.
				ratio = itemInstance.@object.transform.localScale.x / itemInstance.@object.transform.localScale.y;
				slotBounds = slotSizes[slot];
				scalingUnit = slotBounds.y / baseSpriteSize.y;
				itemInstance.@object.transform.localScale = new Vector3(itemInstance.@object.transform.localScale.x, itemInstance.@object.transform.localScale.y * scalingUnit, itemInstance.@object.transform.localScale.z);
				itemInstance.@object.transform.localScale = new Vector3(itemInstance.@object.transform.localScale.y * ratio, itemInstance.@object.transform.localScale.y, itemInstance.@object.transform.localScale.z);
			}
		
		}
		
		return null;
	}
	
	
	/// <summary>
	/// Empties the grid, the shop grid and the equipment slots, destroys every drawn item, drops
	/// all entries except those at tossedInItemHatchPos and unbinds all hotkeys. Square children
	/// are destroyed while the entries' positions can still be read, before the array is replaced.
	/// </summary>
	public virtual void ClearInventory()
	{
		for(int i = 0; i < grid.GetLength(0); i ++) {
			for(int j = 0; j < grid.GetLength(1); j ++) {
				grid[i,j] = 0;
			}
		}
		for(int i = 0; i < shopGrid.GetLength(0); i ++) {
			for(int j = 0; j < shopGrid.GetLength(1); j ++) {
				shopGrid[i,j] = 0;
			}
		}
		for(int i = 0; i < equipmentSlots.Length; i ++)
			equipmentSlots[i] = 0;
			
		Transform child;

		child = null;
		for(int i = 0; i < arrays.inventoryItems.length; i ++) {
			ItemInstance inventoryItem = (ItemInstance)arrays.inventoryItems[i];
			// Entries at z -1 draw into squares and entries at 14 into shopSquares; the children
			// of each such entry's cell are destroyed.
			if (inventoryItem.position.z == -1) {
				foreach (Transform squareChild in squares[(int)inventoryItem.position.x].y[(int)inventoryItem.position.y].transform) {
					child = squareChild;
					// Object.Destroy takes effect at the end of the frame, so destroying children
					// while walking the transform leaves the loop's child list intact.
					UnityEngine.Object.Destroy(child.gameObject);
				}
			}
			else if (inventoryItem.position.z == 14) {
				foreach (Transform squareChild in shopSquares[(int)inventoryItem.position.x].y[(int)inventoryItem.position.y].transform) {
					child = squareChild;
					UnityEngine.Object.Destroy(child.gameObject);
				}
			}
		}
		FlushAll();
		
		
		foreach (Transform charsheetChild in charsheetItemObjects.transform) {
			child = charsheetChild;
			UnityEngine.Object.Destroy(child.gameObject);
		}
		
		foreach (Transform inventoryChild in inventoryItemObjects.transform) {
			child = inventoryChild;
			UnityEngine.Object.Destroy(child.gameObject);
		}
		foreach (Transform shopChild in shopItemObjects.transform) {
			child = shopChild;
			UnityEngine.Object.Destroy(child.gameObject);
		}
		
		draggedItem = 0;
		draggedIndex = -1;
		
		// Entries at tossedInItemHatchPos are copied into a new array, which replaces the old one
		// after the old one is cleared.
		Array stayingInventoryItems = new UnityScript.Lang.Array();
		for (int i=0; i<arrays.inventoryItems.length; i++)
			if (((ItemInstance)arrays.inventoryItems[i]).position.z == tossedInItemHatchPos)
                stayingInventoryItems.Push(arrays.inventoryItems[i]);
		arrays.inventoryItems.Clear();
		arrays.inventoryItems = stayingInventoryItems;
		
		// Only bound slots from 1 are cleared, and each ClearHotkey repaints the labels; the last
		// call repaints once more for the case where no slot was bound.
		for (int i=1; i<hotKeys.Length; i++)
			if (hotKeys[i] != 0) ClearHotkey(i);
		
		UpdateHotkeyText(0, 0);
	}
	
	
	/// <summary>
	/// Empties only the item list; grids, equipment slots, images and hotkeys stay as they are.
	/// </summary>
	public virtual void ClearAllCurrentInventoryItems()
	{
		arrays.inventoryItems.Clear();
	}
	
	
	public virtual void DestroyShopItemImages()
	{
		Transform child;
		
		foreach (Transform shopChild in shopItemObjects.transform) {
			child = shopChild;
			UnityEngine.Object.Destroy(child.gameObject);
		}
	}
	
	
	/// <summary>
	/// Zeroes every shop grid cell, destroys each shop square's children and the shop item images,
	/// then calls FlushGridBacking with 14, the same z value ClearInventory uses for shop entries.
	/// </summary>
	public virtual void ClearShop()
	{
		Transform child;
	
		child = null;
		for (int i=0; i<shopGrid.GetLength(0); i++)
			for (int j=0; j<shopGrid.GetLength(1); j++)
			{
				shopGrid[i,j] = 0;
				foreach (Transform squareChild in shopSquares[i].y[j].transform) {
					child = squareChild;
					UnityEngine.Object.Destroy(child.gameObject);
				}
			}
		
		DestroyShopItemImages();
		
		FlushGridBacking(14);
	}
	
	/// <summary>
	/// The price the character pays: the worth curve for the item type at the item's level, times
	/// tier goodness, times the shop discount, rounded. Tier is 1-based, so tier 1 reads index 0.
	/// Example: a curve value of 40, goodness 1.5 and discount 0.9 give 54.
	/// </summary>
	public virtual int GetWorth(Item item)
	{
		int worth;
		worth = 0;
		
		worth = Mathf.RoundToInt(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.Invoke(globalGameControls, "GetCurveAtCustomLevel", new object[] {itemTypeWorthMultipliers[item.type], item.level}, typeof(MonoBehaviour)), RuntimeServices.GetSlice(globalGameControls, "itemTierGoodness", new object[] {item.tier - 1})), UnityRuntimeServices.Invoke(characterData, "GetShopDiscount", new object[0], typeof(MonoBehaviour)))));
	
		return worth;
	}
	
	
	/// <summary>
	/// Same formula as GetWorth without the shop discount; GetSalePrice builds on it.
	/// </summary>
	public virtual int GetWorthUndiscounted(Item item)
	{
		return Mathf.RoundToInt(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.Invoke(globalGameControls, "GetCurveAtCustomLevel", new object[] {itemTypeWorthMultipliers[item.type], item.level}, typeof(MonoBehaviour)), RuntimeServices.GetSlice(globalGameControls, "itemTierGoodness", new object[] {item.tier - 1}))));
	}
	
	/// <summary>
	/// Undiscounted worth times the character's sale multiplier. Items with positive charges
	/// multiply that by their charge count, so a 3-charge item sells for three times the single
	/// price.
	/// </summary>
	public virtual int GetSalePrice(Item item)
	{
		int salesPrice;
		
		salesPrice = RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityBuiltins.parseFloat(GetWorthUndiscounted(item)), UnityRuntimeServices.Invoke(characterData, "GetSaleMultiplier", new object[0], typeof(MonoBehaviour))));
		if (item.charges > 0) salesPrice *= item.charges;
		
		return salesPrice;
	}
	
	
	/// <summary>
	/// Restocks the active floor's shop from scratch with a random number of random items, then two
	/// potions, and stops at the first item AddItemToShopAuto rejects. Each item is created through
	/// itemFunctions and read from the end of the floor's worldItems, and that last worldItems
	/// entry is then removed again.
	/// </summary>
	public virtual void InitializeShop()
	{
		ClearShop();
		
		int  amount;
		bool success;
		Item item;
		int  type;
		int  tier;
		object activeFloor;
		int  lastIndex;
		
		RuntimeServices.SetProperty(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "shopItems", new UnityScript.Lang.Array());
		
		item = null;
		type = 0;
		tier = 0;
		amount = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(globalGameControls, "baseShopItemAmount"));
		// The base amount is scaled by a random factor from 0.8 to 1.2 and rounded, so a base of
		// 10 gives 8 to 12.
		amount = Mathf.RoundToInt(amount * UnityEngine.Random.Range(0.8f,1.2f));
		success = true;
		
		// Hah, let's put items!
		for (int i=0; i<amount && success != false; i++)
		{
			type = itemFunctions.GetRandomType();
			// About 60% of items use bracket 2 and the rest bracket 1.
			if (UnityEngine.Random.value < 0.6f) tier = itemFunctions.GetBracketTier(2);
			else tier = itemFunctions.GetBracketTier(1);
			itemFunctions.CreateRandomized(type, tier);
			activeFloor = UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor");
			lastIndex = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(activeFloor, "worldItems"), "length")) - 1;
			item = (Item)UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(activeFloor, "worldItems", new object[] {lastIndex}), "item");
			success = AddItemToShopAuto(item);
			activeFloor = UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor");
			lastIndex = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(activeFloor, "worldItems"), "length")) - 1;
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(activeFloor, "worldItems"), "RemoveAt", new object[] {lastIndex}, typeof(MonoBehaviour));
		}
		
		// Potions 0 and 1 are added only if every earlier add succeeded; one rejected add skips
		// both.
		if (success != false)
		{
			itemFunctions.CreatePotion(0);
			activeFloor = UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor");
			lastIndex = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(activeFloor, "worldItems"), "length")) - 1;
			item = (Item)UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(activeFloor, "worldItems", new object[] {lastIndex}), "item");
			success = AddItemToShopAuto(item);
			activeFloor = UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor");
			lastIndex = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(activeFloor, "worldItems"), "length")) - 1;
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(activeFloor, "worldItems"), "RemoveAt", new object[] {lastIndex}, typeof(MonoBehaviour));
		}
		if (success != false)
		{
			itemFunctions.CreatePotion(1);
			activeFloor = UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor");
			lastIndex = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(activeFloor, "worldItems"), "length")) - 1;
			item = (Item)UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(activeFloor, "worldItems", new object[] {lastIndex}), "item");
			success = AddItemToShopAuto(item);
			activeFloor = UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor");
			lastIndex = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(activeFloor, "worldItems"), "length")) - 1;
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(activeFloor, "worldItems"), "RemoveAt", new object[] {lastIndex}, typeof(MonoBehaviour));
		}
	
		// The flag is set even when stocking stopped early; PlaySoundShopGreet reads it.
		RuntimeServices.SetProperty(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "shopInitialized", true);
	}
	
	
	/// <summary>
	/// Sells shop item iD if the character's money covers GetWorth. Items with charges are added to
	/// the inventory while the shop entry stays listed. Other items have their square children
	/// destroyed and are removed from the shop into the inventory. With drag true, the new entry is
	/// added without a fixed cell and dragging starts on it. Money, the charsheet and the floor's
	/// goldenTongueUsed flag are updated afterwards.
	/// </summary>
	public virtual void BuyItem(int iD, bool drag)
	{
		int selectedItemIndex = ArrayFindItem((UnityScript.Lang.Array)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "shopItems"), iD);	// Get the index of the relevant item.
		
		if (selectedItemIndex > -1)
		{
			ItemInstance selectedItem = (ItemInstance)RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "shopItems", new object[] {selectedItemIndex});
			Item item = selectedItem.item;
			int worth;
			bool purchaseable;
			Transform child;
			
			purchaseable = false;
			worth = GetWorth(item);
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "money"), worth))) purchaseable = true;
			if (purchaseable) {
				child = null;
				if (drag == false)
				{
					// Add to inventory, if it can fit.
					if (item.charges > 0) AddItemAuto(item);
					else
					{
						foreach (Transform squareChild in shopSquares[(int)selectedItem.position.x].y[(int)selectedItem.position.y].transform) {
							child = squareChild;
							UnityEngine.Object.Destroy(child.gameObject);
						}
						
						// RemoveItemFromShop's result goes straight to AddItemAuto, then the shop
						// grid backing is flushed with 14, as in ClearShop.
						AddItemAuto(RemoveItemFromShop(iD));
						FlushGridBacking(14);
						
						// 	Vocal reaction.
						if (UnityEngine.Random.value < shopBuyVocalsRate) PlaySoundShopBuy();
					}
				}
				else
				{
					// Without braces the if governs only the foreach, so square children are
					// destroyed only for items without charges.
					if (item.charges <= 0)
					foreach (Transform squareChild in shopSquares[(int)selectedItem.position.x].y[(int)selectedItem.position.y].transform) {
						child = squareChild;
						UnityEngine.Object.Destroy(child.gameObject);
					}

					if (item.charges > 0) AddItem(item, -1, -1, true, -1, false);
					else AddItem(RemoveItemFromShop(iD), -1, -1, true, -1, false);
					
					// The entry just added is read from the end of arrays.inventoryItems, and
					// dragging starts on its iD.
					StartDragging(((ItemInstance)arrays.inventoryItems[arrays.inventoryItems.length - 1]).iD);
				}
				
				Vector3 mousePosition = Input.mousePosition;
				// Floating text at the mouse shows the cost, for example "MONEY -54".
				UnityRuntimeServices.Invoke(messageText, "SpawnJumpingText", new object[] {new Vector2(mousePosition.x, mousePosition.y), UnityEngine.Random.Range(0.0003f,0.0018f), "MONEY -" + worth, 0, false, 100}, typeof(MonoBehaviour));
				// Money is reduced by the discounted worth computed above.
				RuntimeServices.SetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "money", RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "money"), worth));
				RuntimeServices.SetProperty(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "goldenTongueUsed", true);
				UnityRuntimeServices.Invoke(characterData, "UpdateCharsheet", new object[0], typeof(MonoBehaviour));
			}
			else
				UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[] {"YOU CAN NOT AFFORD THAT ITEM.", 100}, typeof(MonoBehaviour));
			
		}
	}
}
