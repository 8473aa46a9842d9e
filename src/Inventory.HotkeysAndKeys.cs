/*
 * Manages the hotkey bar and several inventory lookups for one Inventory component. Hotkey slots
 * are parallel arrays: hotKeys holds the bound item iD and hotKeyItemNames the bound item's name,
 * alongside icon, label and red-X objects. Every loop over slots here starts at index 1, so slot 0
 * is never visited. AssignHotkey binds a slot and builds its icon, UseHotkey fires the bound item
 * and rebinds by name when the iD is gone, and UpdateHotkeyText(0, 0) repaints all labels after
 * most changes. SniperSwapEquip and ReAddToInventory return an equipped item to the grid, and the
 * Has... lookups return an item iD or -1000 when nothing matches.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
public partial class Inventory : MonoBehaviour {
	/// <summary>
	/// Equips grid item iD into slot if the character meets its requirements, first returning the
	/// slot's current item to the grid. For slot 3 with a different item type, the outgoing item's
	/// footprint is tested at the incoming item's cell: it takes that cell if it fits and is
	/// auto-placed otherwise. In every other case it goes straight to the incoming item's cell.
	/// ReAddToInventory runs before Equip, so equipmentSlots[slot] is read before Equip is called.
	/// </summary>
	public virtual void SniperSwapEquip(int iD, int slot){
		
		
		if (!RuntimeServices.ToBool(UnityRuntimeServices.Invoke(characterData, "MeetsRequirements", new System.Object[]{UnityRuntimeServices.GetProperty(arrays.inventoryItems[ArrayFindItem(arrays.inventoryItems, iD)], "item")}, typeof(MonoBehaviour)))){
			UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new System.Object[]{"REQUIREMENTS NOT MET.", 85}, typeof(MonoBehaviour));
		}
		else{
			var heySnipingOverHere = 0;
			heySnipingOverHere = ArrayFindItem(arrays.inventoryItems, iD);
			// The incoming item's grid cell becomes the target cell for the outgoing item, since
			// the incoming one is leaving it.
			var xStore = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[heySnipingOverHere], "position"), "x"));
			var yStore = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[heySnipingOverHere], "position"), "y"));
			var canHotSwap = false;
			if (slot == 3){
				var snipingOnCoolDown = 0;
				// Index of the item now equipped in slot 3; its inventoryDimensions decide whether
				// it fits in the vacated cell.
				snipingOnCoolDown = ArrayFindItem(arrays.inventoryItems, equipmentSlots[slot]);
				// Only a change of type triggers the footprint test; with equal types the else
				// branch below puts the outgoing item straight into the incoming item's cell.
				if (!(RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[heySnipingOverHere], "item"), "type"), UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[snipingOnCoolDown], "item"), "type")))){
					canHotSwap = true;
				}
				if (canHotSwap){
					var noNoHotSwap = false;
					var jIsForJubinile = xStore;
					// Scans every cell the outgoing item would cover, starting at (xStore,
					// yStore). Example: an incoming item at (2,1) and an outgoing item 2 wide by 3
					// tall tests columns 2–3 and rows 1–3. The inner break only leaves the row
					// loop; the !noNoHotSwap test here ends the column loop.
					while ((Boo.Lang.Runtime.RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", jIsForJubinile, RuntimeServices.InvokeBinaryOperator("op_Addition", xStore, UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[snipingOnCoolDown], "item"), "inventoryDimensions"), "x"))))) && !(noNoHotSwap))  {						
						// Running past the grid's right edge counts as not fitting.
						if (jIsForJubinile >= sizeX){
							noNoHotSwap = true;
							break;
						}
						var norHisForNat = yStore;
						while ((Boo.Lang.Runtime.RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", norHisForNat, RuntimeServices.InvokeBinaryOperator("op_Addition", yStore, UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[snipingOnCoolDown], "item"), "inventoryDimensions"), "y"))))))  {							
							// Running past the grid's bottom edge counts as not fitting.
							if (norHisForNat >= sizeY){
								noNoHotSwap = true;
								break;
							}
							// Cells still holding the incoming item's own iD count as free because
							// that item is about to leave them; any other non-zero cell blocks the
							// placement.
							if (grid[jIsForJubinile, norHisForNat] != 0 && grid[jIsForJubinile, norHisForNat] != iD){
								noNoHotSwap = true;
								break;
							}
							norHisForNat++;
						}
						jIsForJubinile++;
					}
					// Passing -1 coordinates makes ReAddToInventory auto-place the item instead of
					// sending it to a fixed cell.
					if (noNoHotSwap){
						ReAddToInventory(equipmentSlots[slot], -1, -1);
					}
					else {
						ReAddToInventory(equipmentSlots[slot], xStore, yStore);
					}
				}
				else {
					ReAddToInventory(equipmentSlots[slot], xStore, yStore);
				}
				
				
			}
			else {
				ReAddToInventory(equipmentSlots[slot], xStore, yStore);
			}
			// Equip is called only after the outgoing item has been re-added; every hotkey label
			// is then repainted.
			Equip(iD, slot);
			UpdateHotkeyText(0, 0);
		}
	}
	/// <summary>
	/// Subtracts item iD's data from the character, redraws the charsheet and puts the item back
	/// into the grid. A non-negative x sends it to cell (x, y) through the MoveHotKey coroutine,
	/// while any negative x auto-places it. After auto-placing, hotkeys bound to iD are cleared if
	/// AddItemAuto returned false, or rebound to the new entry's iD if it returned true.
	/// </summary>
	public virtual void ReAddToInventory(int iD, int x, int y){
		
		var historicalPiece = 0;
		historicalPiece = ArrayFindItem(arrays.inventoryItems, iD);
		
		UnityRuntimeServices.Invoke(characterData, "SubtractItemData", new System.Object[]{UnityRuntimeServices.GetProperty(arrays.inventoryItems[historicalPiece], "item")}, typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(characterData, "UpdateCharsheet", new System.Object[0], typeof(MonoBehaviour));
		
		if (x >= 0){
			// RemoveItem(iD) is evaluated first, and its result is passed with the target cell to
			// MoveHotKey, which runs as a coroutine.
			StartCoroutine_Auto(MoveHotKey(iD, RemoveItem(iD), x, y));
		}
		else {
			
			// AddItemAuto's result is read as a truth value; false takes the branch that unbinds
			// every hotkey still pointing at iD.
			if (!(Boo.Lang.Runtime.RuntimeServices.ToBool(AddItemAuto(RemoveItem(iD))))){
				
				var insanity = 1;
				while (insanity < UnityScript.Lang.Extensions.get_length(hotKeys))  {					
					if (hotKeys[insanity] == iD){
						ClearHotkey(insanity);
					}
					insanity = insanity + 1;
				}
			}
			else {
				var newInventory = 1;
				while (newInventory < UnityScript.Lang.Extensions.get_length(hotKeys))  {						
					if (hotKeys[newInventory] == iD){
						//there was no issue in fitting in inventory for the new item;
						hotKeys[newInventory] = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(arrays.inventoryItems[arrays.inventoryItems.length - 1], "iD"));
						
					}
					newInventory = newInventory + 1;
				}
			}
		}
	}
	/// <summary>
	/// With hotkey above 0, only that slot's label is set: the charges value, or a blank when
	/// charges is 0 or less. With hotkey 0 or less, the charges argument is ignored and every slot
	/// from 1 is repainted from the inventory by item name, so entries sharing a name show one
	/// total.
	/// </summary>
	public virtual void UpdateHotkeyText(int hotkey, int charges) {
		if (hotkey > 0){
			if (charges > 0){
				hotKeyTexts[hotkey].text = charges.ToString();
			}
			else {
				hotKeyTexts[hotkey].text = " ";
			}
		}
		else {
			var justForLater = 1;
			while (justForLater < UnityScript.Lang.Extensions.get_length(hotKeys))  {
				
				// For a bound slot, the charges of all entries whose name equals the slot's name
				// are summed, and goingtohere keeps the type of the last match or stays -5 when
				// none matched. Example: matching entries with 3 and 2 charges show "5".
				if (hotKeys[justForLater] != 0){	
					var startinghereandnever = 0;
					var goingtohere = -5;
					for (var y = 0; y < arrays.inventoryItems.length; y++){
						
						if ((RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[y], "item"), "name"), hotKeyItemNames[justForLater]))){
							startinghereandnever = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", startinghereandnever, UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[y], "item"), "charges")));
							goingtohere = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[y], "item"), "type"));
						}
					}
					// A positive total shows the count and hides the red X. With a zero total, the
					// X and "0" are shown when the last match has type 19 or nothing matched; any
					// other type gets a blank label and no X.
					if (startinghereandnever > 0){
						hotKeyTexts[justForLater].text = startinghereandnever.ToString();
						hotKeyRedXs[justForLater].renderer.enabled = false;
					}
					else if (goingtohere == 19 || goingtohere == -5){
						
						hotKeyRedXs[justForLater].renderer.enabled = true;
						hotKeyTexts[justForLater].text = "0";
						hotKeyTexts[justForLater].gameObject.SetActive(true);
					}
					else {
						hotKeyRedXs[justForLater].renderer.enabled = false;
						hotKeyTexts[justForLater].text = " ";
					}
				}
				else {
					// An unbound slot still shows the X unless its name is "NIL", the name
					// ClearHotkey writes. UseHotkey can zero the iD but keep the name, so a slot
					// emptied there keeps its X.
					hotKeyTexts[justForLater].text = " ";
					if (hotKeyItemNames[justForLater] != "NIL"){
						hotKeyRedXs[justForLater].renderer.enabled = true;
					}
				}
				justForLater = justForLater + 1;
			}
		}
	}
	/// <summary>
	/// Binds slot hotkey to iD and builds its icon on the hot bar. hotKeys is written even when iD
	/// is not in the inventory; the name, icon and labels change only when it is found. Any
	/// previous icon is destroyed before the new one is created.
	/// </summary>
	public virtual void AssignHotkey(int hotkey, int iD){
		hotKeys[hotkey] = iD;
		var doesThisWorkMan = ArrayFindItem(arrays.inventoryItems, iD);
		
		
		if (doesThisWorkMan >= 0){
			// string.Copy stores a separate copy of the name, which UseHotkey and
			// SeekAndRestockHotkey use to rebind the slot by name.
			hotKeyItemNames[hotkey] = string.Copy((string) UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[doesThisWorkMan], "item"), "name"));
			
			if (hotKeyItemSprites[hotkey]){
				UnityEngine.Object.Destroy(hotKeyItemSprites[hotkey]);
			}
			// A plain item gets one prefab instance with the item's first texture; a free-crafted
			// item is assembled below from its crafting map pieces.
			if (!(RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[doesThisWorkMan], "item"), "freeCrafted")))){
				hotKeyItemSprites[hotkey] = ((GameObject) UnityEngine.Object.Instantiate(arrays.inventoryItemPrefabs[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[doesThisWorkMan], "item"), "type"))], hotKeyNumbers[hotkey].transform.position, hotKeyNumbers[hotkey].transform.rotation));
				((Material) hotKeyItemSprites[hotkey].transform.Find("sprite").renderer.material).mainTexture = ((Texture) RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(arrays.inventoryItems[doesThisWorkMan], "item"), "textures", new System.Object[]{0}));
			}
			else {
				// Scale factor that fits the item's height in grid squares to its prefab sprite.
				// Example: inventoryDimensions.y 3, squareSize.y 0.5 and a sprite 0.75 tall give
				// 2.
				var dorfSquaresRelative = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Division", RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[doesThisWorkMan], "item"), "inventoryDimensions"), "y"), squareSize.y), arrays.inventoryItemPrefabs[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[doesThisWorkMan], "item"), "type"))].transform.Find("sprite").renderer.bounds.size.y));
				var holyMoleyMolae = new GameObject();
				holyMoleyMolae.transform.localScale = Vector3.one;
				holyMoleyMolae.transform.rotation = squares[0].y[0].transform.rotation;
				holyMoleyMolae.transform.position = hotKeyNumbers[hotkey].transform.position;
				// The container's scale becomes 1 / relativeScalings[type] × that factor ×
				// inventoryExtraScaling, the same chain MakeItemImage uses for free-crafted
				// equipment images.
				holyMoleyMolae.transform.localScale = (Vector3) RuntimeServices.InvokeBinaryOperator("op_Division", holyMoleyMolae.transform.localScale, RuntimeServices.GetSlice(crafting, "relativeScalings", new System.Object[]{UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[doesThisWorkMan], "item"), "type")}));
				holyMoleyMolae.transform.localScale = (Vector3)(holyMoleyMolae.transform.localScale * dorfSquaresRelative);
				holyMoleyMolae.transform.localScale = (Vector3) RuntimeServices.InvokeBinaryOperator("op_Multiply", holyMoleyMolae.transform.localScale, UnityRuntimeServices.GetProperty(crafting, "inventoryExtraScaling"));
				var instantly = ((GameObject) null);
				var ifoundhimhesinthehouse = 0;
				var isAmBack = UnityRuntimeServices.GetEnumerator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[doesThisWorkMan], "item"), "craftingMap"));
				while (isAmBack.MoveNext()) {
					var meanwhileInders = (CraftingMapItem)isAmBack.Current;
					
					// Each map piece is an instance of its own type's prefab, parented to the
					// container, rotated about z by its map rotation and scaled in x and y by its
					// own relativeScalings entry.
					instantly = ((GameObject) UnityEngine.Object.Instantiate(arrays.inventoryItemPrefabs[meanwhileInders.type], holyMoleyMolae.transform.position, holyMoleyMolae.transform.rotation));
					
					UnityRuntimeServices.Update(isAmBack, meanwhileInders);
					
					instantly.transform.parent = holyMoleyMolae.transform;
					var thisSortaWorksForFL = meanwhileInders.rotation;
					var instantlyAngles = instantly.transform.localEulerAngles;
					instantlyAngles.z = thisSortaWorksForFL;
					instantly.transform.localEulerAngles = instantlyAngles;
					
					UnityRuntimeServices.Update(isAmBack, meanwhileInders);
					var fLInventoryRelativeScalingX = RuntimeServices.GetSlice(crafting, "relativeScalings", new System.Object[]{meanwhileInders.type});
					var fLInventoryRelativeScalingY = RuntimeServices.GetSlice(crafting, "relativeScalings", new System.Object[]{meanwhileInders.type});
					UnityRuntimeServices.Update(isAmBack, meanwhileInders);
					var instantlyScale = instantly.transform.localScale;
					instantlyScale.x = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(fLInventoryRelativeScalingX);
					instantly.transform.localScale = instantlyScale;
					
					instantlyScale = instantly.transform.localScale;
					instantlyScale.y = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(fLInventoryRelativeScalingY);
					instantly.transform.localScale = instantlyScale;
					
					UnityRuntimeServices.Update(isAmBack, meanwhileInders);
					var instantlyPosition = instantly.transform.localPosition;
					// x is negated while y is used as it is, matching how MakeItemImage places the
					// same map.
					instantlyPosition.x = -meanwhileInders.position.x;
					instantly.transform.localPosition = instantlyPosition;
					
					UnityRuntimeServices.Update(isAmBack, meanwhileInders);
					instantlyPosition = instantly.transform.localPosition;
					instantlyPosition.y = meanwhileInders.position.y;
					instantly.transform.localPosition = instantlyPosition;
					
					UnityRuntimeServices.Update(isAmBack, meanwhileInders);
					instantlyPosition = instantly.transform.localPosition;
					// Each later piece sits 0.01 lower on z than the one before, so no two pieces
					// share a depth; the third piece gets -0.02.
					instantlyPosition.z = ifoundhimhesinthehouse * -0.01f;
					instantly.transform.localPosition = instantlyPosition;
					
					UnityRuntimeServices.Update(isAmBack, meanwhileInders);
					((Material) instantly.transform.Find("sprite").renderer.material).mainTexture = ((Texture) meanwhileInders.item.textures[0]);
					ifoundhimhesinthehouse++;
					
				}
				hotKeyItemSprites[hotkey] = holyMoleyMolae;
			}
			// Parenting to the hot bar and the itemZLocation offset apply to both kinds of icon.
			hotKeyItemSprites[hotkey].transform.parent = hotBarGameObject.transform;
			hotKeyItemSprites[hotkey].transform.Translate(0, 0, itemZLocation);
			UpdateHotkeyText(0, 0);
		}
		
	}
	/// <summary>
	/// Resets slot hotkey to unbound: iD 0 and the name "NIL", which UpdateHotkeyText takes to mean
	/// no red X. The icon is destroyed and the labels are repainted.
	/// </summary>
	public virtual void ClearHotkey(int hotkey){
		hotKeys[hotkey] = 0;
		hotKeyItemNames[hotkey] = "NIL";
		UnityEngine.Object.Destroy(hotKeyItemSprites[hotkey]);
		hotKeyRedXs[hotkey].renderer.enabled = false;
		UpdateHotkeyText(0, 0);
	}
	/// <summary>
	/// Uses the item bound to slot hotkey. A stale iD is first rebound to an inventory entry with
	/// the same name. If the iD is the item in equipment slot 3 or 6, an armMove call chosen by its
	/// sheathed value runs before UseInventoryItem starts. Afterwards, if the used iD is gone, the
	/// slot is rebound to a same-name entry with charges, or unbound with a red X when none exists.
	/// </summary>
	public virtual void UseHotkey(int hotkey){
		if (hotKeys[hotkey] != 0){
			var thebeast = ArrayFindItem(arrays.inventoryItems, hotKeys[hotkey]);
			if (thebeast <= -1){
				// Every matching entry rebinds the slot in turn, so the last match in the array
				// wins.
				for (var i = 0; i < arrays.inventoryItems.length; i++){
					if ((RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[i], "item"), "name"), hotKeyItemNames[hotkey]))){
						hotKeys[hotkey] = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(arrays.inventoryItems[i], "iD"));
						UpdateHotkeyText(0, 0);
					}
				}
			}
			
			
			// Items in slot 3 and slot 6 pick an armMove call by the current sheathed value of -1,
			// 1 or -2; any other value leaves the arm alone.
			if (hotKeys[hotkey] == equipmentSlots[3]){
				if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "sheathed"), -1)){
					UnityRuntimeServices.Invoke(armMove, "Sheathe", new System.Object[0], typeof(MonoBehaviour));
				}
				else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "sheathed"), 1)){
					UnityRuntimeServices.Invoke(armMove, "Unsheathe", new System.Object[0], typeof(MonoBehaviour));
					UpdateCharacterImage();
				}
				else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "sheathed"), -2)){
					UnityRuntimeServices.Invoke(armMove, "HolsterAndUnsheathe", new System.Object[0], typeof(MonoBehaviour));
					UpdateCharacterImage();
						
				}
			}
			else if (hotKeys[hotkey] == equipmentSlots[6]){
				if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "sheathed"), -2)){
					UnityRuntimeServices.Invoke(armMove, "HolsterWand", new System.Object[0], typeof(MonoBehaviour));
				}
				else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "sheathed"), 1)){
							
					UnityRuntimeServices.Invoke(armMove, "DrawWand", new System.Object[0], typeof(MonoBehaviour));
					UpdateCharacterImage();
				}
				else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "sheathed"), -1)){
							
					UnityRuntimeServices.Invoke(armMove, "SheatheAndDraw", new System.Object[0], typeof(MonoBehaviour));
					UpdateCharacterImage();
							
				}
				
			}
			// StartCoroutine runs UseInventoryItem up to its first yield before returning, so the
			// lookup below sees any removal made in that part.
			StartCoroutine_Auto(UseInventoryItem(hotKeys[hotkey]));
			
			thebeast = ArrayFindItem(arrays.inventoryItems, hotKeys[hotkey]);
			if (thebeast > -1){
				UpdateHotkeyText(0, 0);
			}
			else {
				// Only the last same-name entry is kept. With charges above 0 the slot is rebound
				// through AssignHotkey; a match with no charges leaves the slot as it is.
				var restockId = -1;
				var restockCharges = 0;
				for (var j = 0; j < arrays.inventoryItems.length; j++){
					if ((RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[j], "item"), "name"), hotKeyItemNames[hotkey]))){
						restockId = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(arrays.inventoryItems[j], "iD"));
						restockCharges = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[j], "item"), "charges"));
					}
				}
				if (restockId != -1){
					if (restockCharges > 0){
						AssignHotkey(hotkey, restockId);
					}
				}
				else {
					// With no same-name entry left, the iD is zeroed but the name is kept, so
					// later repaints keep showing the red X.
					hotKeys[hotkey] = 0;
					hotKeyTexts[hotkey].text = " ";
					hotKeyRedXs[hotkey].renderer.enabled = true;
				}
			}
		}
		
	}
	/// <summary>
	/// Rebinds every slot whose stored name equals itemName to the last inventory entry with that
	/// name, provided that entry has charges or ignoreCharges is true. Slots with no matching entry
	/// are left unchanged, and all labels are repainted once at the end.
	/// </summary>
	public virtual void SeekAndRestockHotkey(string itemName, bool ignoreCharges){
		var n = 1;
		while (n < UnityScript.Lang.Extensions.get_length(hotKeys))  {
			if ((RuntimeServices.EqualityOperator(hotKeyItemNames[n], itemName))){
				var foundItemID = -1;
				var pleez = 0;
				for (var m = 0; m < arrays.inventoryItems.length; m++){
					
					if ((RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[m], "item"), "name"), hotKeyItemNames[n]))){
						foundItemID = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(arrays.inventoryItems[m], "iD"));
						pleez = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[m], "item"), "charges"));
					}
				}
				if (foundItemID != -1){
					if (pleez > 0 || ignoreCharges){
						AssignHotkey(n, foundItemID);
					}
				}
			}
			n++;
		}
		UpdateHotkeyText(0, 0);
	}
	/// <summary>
	/// Returns the iD of the last entry with type 25 and tier 2, or -1000 after posting a notice
	/// when there is none. Callers compare against -1000.
	/// </summary>
	public virtual int HasSilverKey(){
		var keyId = -1000;
		for (var i = 0; i < arrays.inventoryItems.length; i++){
			if ((RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[i], "item"), "type"), 25) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[i], "item"), "tier"), 2))){
				keyId = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(arrays.inventoryItems[i], "iD"));
			}
		}
		if (keyId == -1000){
			UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new System.Object[]{"SILVER KEY REQUIRED", 100}, typeof(MonoBehaviour));
		}
		return keyId;
	}
	/// <summary>
	/// Same scan as HasSilverKey, matching tier 1.
	/// </summary>
	public virtual int HasCopperKey(){
		var coppKey = -1000;
		for (var i = 0; i < arrays.inventoryItems.length; i++){
			if ((RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[i], "item"), "type"), 25) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[i], "item"), "tier"), 1))){
				coppKey = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(arrays.inventoryItems[i], "iD"));
			}
		}
		if (coppKey == -1000){
			UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new System.Object[]{"COPPER KEY REQUIRED", 100}, typeof(MonoBehaviour));
		}
		return coppKey;
	}
	/// <summary>
	/// Same scan as HasSilverKey, matching tier 4.
	/// </summary>
	public virtual int HasBossKey(){
		var bKeyId = -1000;
		for (var i = 0; i < arrays.inventoryItems.length; i++){
			if ((RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[i], "item"), "type"), 25) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[i], "item"), "tier"), 4))){
				bKeyId = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(arrays.inventoryItems[i], "iD"));
			}
		}
		if (bKeyId == -1000){
			UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new System.Object[]{"GOLD KEY REQUIRED", 100}, typeof(MonoBehaviour));
		}
		return bKeyId;
	}
	/// <summary>
	/// Posts the item's name in upper case followed by " USED", so an item named "abc" shows "ABC
	/// USED". The name is read before RemoveItem is called on the same iD.
	/// </summary>
	public virtual void UseKey(int iD){
		var itemName = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[ArrayFindItem(arrays.inventoryItems, iD)], "item"), "name");
		UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new System.Object[]{Boo.Lang.Runtime.RuntimeServices.op_Addition(((string) itemName).ToUpper(), " USED"), 100}, typeof(MonoBehaviour));
		RemoveItem(iD);
	}
	/// <summary>
	/// Among type 0 entries, dead = true matches level 0 and dead = false matches level 1; the last
	/// match's iD is returned, or -1000 when none matches.
	/// </summary>
	public virtual int HasAmazonQueen(bool dead){
		var itemId = -1000;
		for (var i = 0; i < arrays.inventoryItems.length; i++){
			if ((RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[i], "item"), "type"), 0))){
				if ((RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[i], "item"), "level"), 0) && dead != false)){
					itemId = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(arrays.inventoryItems[i], "iD"));
				}
				else if ((RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[i], "item"), "level"), 1) && !(dead))){
					itemId = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(arrays.inventoryItems[i], "iD"));
				}
			}
		}
		return itemId;
	}
	
	public virtual void RemoveAmazonQueen(int iD){
		RemoveItem(iD);
	}
	/// <summary>
	/// Tries the dead = true match first and removes at most one entry; the dead = false search
	/// runs only when the first one returns -1000.
	/// </summary>
	public virtual void FindAndRemoveAmazonQueen(){
		var tmpHasQueen = HasAmazonQueen(true);
		if (tmpHasQueen > -1000){
			RemoveAmazonQueen(tmpHasQueen);
		}
		else {
			tmpHasQueen = HasAmazonQueen(false);
			if (tmpHasQueen > -1000){
				RemoveAmazonQueen(tmpHasQueen);
			}
		}
	}
	/// <summary>
	/// Returns the iD of the last type 0 entry whose textureIndex is -6, or -7 when blueOrGreen is
	/// 2; any other argument searches for -6. A result of -1000 means no match.
	/// </summary>
	public virtual int HasJellymanFlask(int blueOrGreen){
		var thisIsDumb = -6;
		if (blueOrGreen == 2){
			thisIsDumb = -7;
		}
		var iDBalleball = -1000;
		for (var i = 0; i < arrays.inventoryItems.length; i++){
			if ((RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[i], "item"), "type"), 0) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[i], "item"), "textureIndex"), thisIsDumb))){
				iDBalleball = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(arrays.inventoryItems[i], "iD"));
			}
		}
		return iDBalleball;
	}

	/// <summary>
	/// Plays one random greeting unless shopAudio is already playing. The shopKnownGreeting set is
	/// used when the active floor's shop is not yet initialized and the character's floor is above
	/// 1; otherwise shopGreeting is used. InitializeShop sets shopInitialized, so only a call made
	/// before it on such a floor picks the first set.
	/// </summary>
	public virtual void PlaySoundShopGreet(){
		if (!(shopAudio.isPlaying)){
			var variety = ((AudioClip) null);
			if (!(RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "shopInitialized"))) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "floor"), 1))){
				
				// Random.Range with int bounds excludes the maximum, so the index runs from 0 to
				// length - 1.
				variety = ((AudioClip) RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(globalGameControls, "sounds"), "shopKnownGreeting", new System.Object[]{UnityEngine.Random.Range(0, Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(globalGameControls, "sounds"), "shopKnownGreeting"), "length")))}));
			}
			else {
				variety = ((AudioClip) RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(globalGameControls, "sounds"), "shopGreeting", new System.Object[]{UnityEngine.Random.Range(0, Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(globalGameControls, "sounds"), "shopGreeting"), "length")))}));
			}
			
			
			
			shopAudio.loop = false;
			shopAudio.Stop();
			shopAudio.PlayOneShot(variety);
		}
	}
}
