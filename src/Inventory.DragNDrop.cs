/*
 * Handles mouse input for the bag, equipment, hotbar, shop and crafting panels, and drives the
 * hover pop-up scroll. DragNDrop casts a ray from hudCam through the mouse. With nothing dragged,
 * it starts drags, uses or buys items, unequips, binds hotkeys and records what is hovered. With
 * an item dragged, it moves draggedObject, rates the target with CheckAvailability and hands a
 * click to Place, Swap, Equip and the other finishers. mouseEnterTrigger and the previous-ID
 * fields carry pop-up state between calls.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

public partial class Inventory : MonoBehaviour
{
        /// <summary>
        /// Rates a dragged item of spacesX by spacesY squares at (baseX, baseY) on the target. -1
        /// means no valid target, such as slot -2 or an area past the edge. 0 means two or more
        /// distinct items are covered. 1 means the area is free. 2 means exactly one item is
        /// covered, and its cell is then stored in squareOfOccupyingItem. slot 14 tests shopGrid,
        /// values below 12 other than -1 and -2 are equipment slots, and every other value tests
        /// the bag grid.
        /// </summary>
        public virtual int CheckAvailability(int baseX, int baseY, int slot, int spacesX, int spacesY)
        {
            int availability = default(int); 
            int maybe = 0; 
            UnityScript.Lang.Array items = default(UnityScript.Lang.Array); 
            bool duplicate = false; 
            int iter1 = default(int); 
            int iter2 = default(int); 
            items = new UnityScript.Lang.Array();
            if (slot == -2)
            {
                return -1;
            }
            if (slot < 12 && slot != -1)
            {
                if (equipmentSlots[slot] >= 0)
                {
                    availability = 1;
                }
                else
                {
                    availability = 0;
                }
            }
            else if (slot == 14) if (baseX + spacesX <= shopSizeX + 1 && baseY + spacesY <= shopSizeY + 1)
            {
                for (iter1 = 0; iter1 < spacesX; iter1 ++)
                {
                    for (iter2 = 0; iter2 < spacesY; iter2 ++)
                    {
                        if (baseX + iter1 < shopSizeX && baseY + iter2 < shopSizeY)
                        {
                            if (shopGrid[baseX + iter1, baseY + iter2] != 0)
                            {
                                // items gets each distinct occupant ID once, so an item covering
                                // several of the cells counts once. For example, cells holding 5,
                                // 5, 0 and 0 give items [5].
                                if (items.length != 0)
                                {
                                    duplicate = false;
                                    int iter4 = default(int); 
                                    for (iter4 = 0; iter4 < items.length; iter4 ++)
                                    {
                                        if (RuntimeServices.EqualityOperator(items[iter4], shopGrid[baseX + iter1, baseY + iter2]))
                                        {
                                            duplicate = true;
                                        }
                                    }
                                    if (!duplicate)
                                    {
                                        items.Push(shopGrid[baseX + iter1, baseY + iter2]);
                                    }
                                }
                                else
                                {
                                    items.Push(shopGrid[baseX + iter1, baseY + iter2]);
                                }
                            }
                        }
                        else
                        {
                            return -1;
                        }
                    }
                }
            }
            else
            {
                return -1;
            }
            else if (baseX + spacesX <= sizeX + 1 && baseY + spacesY <= sizeY + 1)
            {
                for (iter1 = 0; iter1 < spacesX; iter1 ++)
                {
                    for (iter2 = 0; iter2 < spacesY; iter2 ++)
                    {
                        if (baseX + iter1 < sizeX && baseY + iter2 < sizeY)
                        {
                            if (grid[baseX + iter1, baseY + iter2] != 0)
                            {
                                if (items.length != 0)
                                {
                                    duplicate = false;
                                    int iter3 = default(int); 
                                    for (iter3 = 0; iter3 < items.length; iter3 ++)
                                    {
                                        if (RuntimeServices.EqualityOperator(items[iter3], grid[baseX + iter1, baseY + iter2]))
                                        {
                                            duplicate = true;
                                        }
                                    }
                                    if (!duplicate)
                                    {
                                        items.Push(grid[baseX + iter1, baseY + iter2]);
                                    }
                                }
                                else
                                {
                                    items.Push(grid[baseX + iter1, baseY + iter2]);
                                }
                            }
                        }
                        else
                        {
                            return -1;
                        }
                    }
                }
            }
            else
            {
                return -1;
            }
            // The number of distinct occupants decides the result. The equipment branch adds
            // nothing to items, so its count is 0.
            maybe = items.length;
            if (maybe == 1)
            {
                availability = 2;
                // The occupant is looked up in the active floor's shopItems for the shop, or in
                // arrays.inventoryItems for the bag. squareOfOccupyingItem takes that entry's x
                // and y, and DragNDrop reads it to find the occupant it compares with the dragged
                // item.
                if (slot == 14)
                {
                    object activeFloor = UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor");
                    int shopIndex = ArrayFindItem((UnityScript.Lang.Array)RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(activeFloor, "shopItems"), typeof(UnityScript.Lang.Array)), ((int)(items[0])));
                    object shopPosition = UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(activeFloor, "shopItems", new object[]{shopIndex}), "position");
                    squareOfOccupyingItem = new Vector2(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(shopPosition, "x")), RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(shopPosition, "y")));
                }
                else
                {
                    object position = UnityRuntimeServices.GetProperty(arrays.inventoryItems[ArrayFindItem(arrays.inventoryItems, ((int)(items[0])))], "position");
                    squareOfOccupyingItem = new Vector2(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(position, "x")), RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(position, "y")));
                }
            }
            else if (maybe > 1)
            {
                availability = 0;
            }
            else
            {
                availability = 1;
            }
            return availability;
        
        }
        
    /// <summary>
    /// hitObject's parent tells which panel was hit: bag squares, equipment slots, shop squares or
    /// the hotbar. FindSquareByObject and FindSlotByObject turn the hit object into a cell or slot
    /// index.
    /// </summary>
    public virtual void DragNDrop()
        {
            mouseRay = hudCam.ScreenPointToRay(Input.mousePosition);
            Vector2 inventoryBase = default(Vector2);
            if (UnityEngine.Physics.Raycast(mouseRay, out  mouseRayHit, 1000f, layerMask))
            {
                hitObject = mouseRayHit.transform.gameObject;
                
                // With nothing dragged, a left click picks up, unequips or buys, and a right click
                // uses, clears a hotkey or buys.
                if (draggedItem == 0)
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        if (hitObject.transform.parent == squaresBaseObject.transform)
                        {
                            inventoryBase = FindSquareByObject(hitObject);
                            // An empty cell holds 0, which StartDragging ignores, so draggedItem
                            // stays 0 and the split below is skipped. clickedThisFrame stops the
                            // drag branch later in this same call from treating this click as a
                            // drop.
                            StartDragging(grid[((int)(inventoryBase.x)), ((int)(inventoryBase.y))]);
                            clickedThisFrame = true;
                            if (draggedItem > 0)
                            {
                                draggedIndex = ArrayFindItem(arrays.inventoryItems, draggedItem);
                                // Shift-click on a stack splits it. The clone gets charges minus
                                // one and is passed to AddItem at the clicked square, which
                                // StartDragging has just freed. The dragged original is set to 1.
                                // A stack of 5 gives the clone 4 and the dragged item 1.
                                if (RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[draggedIndex], "item"), "charges")) > 1 && Input.GetKey("left shift"))
                                {
                                    Item item = default(Item); 
                                    item = (Item)UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(arrays.inventoryItems[draggedIndex], "item"), "Clone", new object[0], typeof(MonoBehaviour));
                                    item.charges--;
                                    AddItem(item, ((int)(inventoryBase.x)), ((int)(inventoryBase.y)), true, -11, false);
                                    int newQuantity = 1; 
                                    RuntimeServices.SetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[draggedIndex], "item"), "charges", newQuantity);
                                }
                            }
                        }
                        else if (hitObject.transform.parent == equipmentSlotsObject.transform)
                        {
                            if (equipmentSlots[FindSlotByObject(hitObject)] != 0)
                            {
                                Unequip(FindSlotByObject(hitObject));
                            }
                            clickedThisFrame = true;
                        }
                        else if (hitObject.transform.parent == shopSquaresBaseObject.transform)
                        {
                            inventoryBase = FindSquareByObject(hitObject);
                            BuyItem(shopGrid[((int)(inventoryBase.x)), ((int)(inventoryBase.y))], true);
                            clickedThisFrame = true;
                        }
                    }
                    else if (Input.GetMouseButtonDown(1))
                    {
                        if (hitObject.transform.parent == squaresBaseObject.transform)
                        {
                            inventoryBase = FindSquareByObject(hitObject);
                            // An x of -1 from FindSquareByObject is treated as no square.
                            if (inventoryBase.x != -1)
                            {
                                StartCoroutine(UseInventoryItem(grid[((int)(inventoryBase.x)), ((int)(inventoryBase.y))]));
                            }
                        }
                        else
                        {
                            // FindSlotByObject is called for any hit on this path, but its result
                            // is used only for equipment slots.
                            int slot = FindSlotByObject(hitObject);
                            if (hitObject.transform.parent == equipmentSlotsObject.transform)
                            {
                                if (equipmentSlots[slot] != 0 && slot != -2)
                                {
                                    StartCoroutine(UseInventoryItem(equipmentSlots[slot]));
                                }
                            }
                            else if (hitObject.transform.parent == hotBarGameObject.transform)
                            {
                                ClearHotkey(FindHotkeyByObject(hitObject));
                            }
                            else if (hitObject.transform.parent == shopSquaresBaseObject.transform)
                            {
                                inventoryBase = FindSquareByObject(hitObject);
                                // BuyItem's second argument is true for a left click and false for
                                // a right click.
                                BuyItem(shopGrid[((int)(inventoryBase.x)), ((int)(inventoryBase.y))], false);
                            }
                        }
                    }
                    // Hover tracking: mousedItemID takes the ID under the cursor. Each of the
                    // buttons Hotkey 1 to Hotkey 0 binds that ID, which is 0 for an empty cell, to
                    // the matching hotkey number.
                    if (hitObject.transform.parent == squaresBaseObject.transform)
                    {
                        inventoryBase = FindSquareByObject(hitObject);
                        mousedItemID = grid[((int)(inventoryBase.x)), ((int)(inventoryBase.y))];
                        if (Input.GetButtonDown("Hotkey 1"))
                        {
                            AssignHotkey(1, mousedItemID);
                        }
                        if (Input.GetButtonDown("Hotkey 2"))
                        {
                            AssignHotkey(2, mousedItemID);
                        }
                        if (Input.GetButtonDown("Hotkey 3"))
                        {
                            AssignHotkey(3, mousedItemID);
                        }
                        if (Input.GetButtonDown("Hotkey 4"))
                        {
                            AssignHotkey(4, mousedItemID);
                        }
                        if (Input.GetButtonDown("Hotkey 5"))
                        {
                            AssignHotkey(5, mousedItemID);
                        }
                        if (Input.GetButtonDown("Hotkey 6"))
                        {
                            AssignHotkey(6, mousedItemID);
                        }
                        if (Input.GetButtonDown("Hotkey 7"))
                        {
                            AssignHotkey(7, mousedItemID);
                        }
                        if (Input.GetButtonDown("Hotkey 8"))
                        {
                            AssignHotkey(8, mousedItemID);
                        }
                        if (Input.GetButtonDown("Hotkey 9"))
                        {
                            AssignHotkey(9, mousedItemID);
                        }
                        if (Input.GetButtonDown("Hotkey 0"))
                        {
                            AssignHotkey(0, mousedItemID);
                        }
                        mouseOnShopGrid = false;
                    }
                    else if (hitObject.transform.parent == equipmentSlotsObject.transform)
                    {
                        mousedItemID = equipmentSlots[FindSlotByObject(hitObject)];
                        if (Input.GetButtonDown("Hotkey 1"))
                        {
                            AssignHotkey(1, mousedItemID);
                        }
                        if (Input.GetButtonDown("Hotkey 2"))
                        {
                            AssignHotkey(2, mousedItemID);
                        }
                        if (Input.GetButtonDown("Hotkey 3"))
                        {
                            AssignHotkey(3, mousedItemID);
                        }
                        if (Input.GetButtonDown("Hotkey 4"))
                        {
                            AssignHotkey(4, mousedItemID);
                        }
                        if (Input.GetButtonDown("Hotkey 5"))
                        {
                            AssignHotkey(5, mousedItemID);
                        }
                        if (Input.GetButtonDown("Hotkey 6"))
                        {
                            AssignHotkey(6, mousedItemID);
                        }
                        if (Input.GetButtonDown("Hotkey 7"))
                        {
                            AssignHotkey(7, mousedItemID);
                        }
                        if (Input.GetButtonDown("Hotkey 8"))
                        {
                            AssignHotkey(8, mousedItemID);
                        }
                        if (Input.GetButtonDown("Hotkey 9"))
                        {
                            AssignHotkey(9, mousedItemID);
                        }
                        if (Input.GetButtonDown("Hotkey 0"))
                        {
                            AssignHotkey(0, mousedItemID);
                        }
                        mouseOnShopGrid = false;
                    }
                    else if (hitObject.transform.parent == shopSquaresBaseObject.transform)
                    {
                        inventoryBase = FindSquareByObject(hitObject);
                        mousedItemID = shopGrid[((int)(inventoryBase.x)), ((int)(inventoryBase.y))];
                        // mouseOnShopGrid decides below whether mousedItemID is looked up among
                        // the floor's shop items or the inventory.
                        mouseOnShopGrid = true;
                    }
                    else
                    {
                        // Outside the item panels, the hovered collider may be a bar or a
                        // character-sheet entry. StartSpecialScrollDrag compares the specialPopUp
                        // codes 1 to 8 with (int)type. The code stays 0 when no collider matches.
                        mouseOnShopGrid = false;
                        mousedItemID = 0;
                        specialPopUp = 0;
                        GameObject hitThing = hitObject; 
                        if (hitThing == hPBarCollider)
                        {
                            StartSpecialScrollDrag(PopUpType.hp);
                            specialPopUp = 1;
                        }
                        else if (hitThing == mPBarCollider)
                        {
                            StartSpecialScrollDrag(PopUpType.mp);
                            specialPopUp = 2;
                        }
                        else if (hitThing == charsheetStrCollider)
                        {
                            StartSpecialScrollDrag(PopUpType.str);
                            specialPopUp = 3;
                        }
                        else if (hitThing == charsheetDexCollider)
                        {
                            StartSpecialScrollDrag(PopUpType.dex);
                            specialPopUp = 4;
                        }
                        else if (hitThing == charsheetIntCollider)
                        {
                            StartSpecialScrollDrag(PopUpType.@int);
                            specialPopUp = 5;
                        }
                        else if (hitThing == charsheetMeleeCollider)
                        {
                            StartSpecialScrollDrag(PopUpType.melee);
                            specialPopUp = 6;
                        }
                        else if (hitThing == charsheetRangedCollider)
                        {
                            StartSpecialScrollDrag(PopUpType.ranged);
                            specialPopUp = 7;
                        }
                        else if (hitThing == charsheetXPCollider)
                        {
                            StartSpecialScrollDrag(PopUpType.xp);
                            specialPopUp = 8;
                        }
                    }
                    // Shop IDs are resolved through the active floor's shopItems, and bag and
                    // equipment IDs through arrays.inventoryItems. This way mousedItem is set
                    // before StartScrollDrag shows it.
                    if (mousedItemID > 0)
                    {
                        if (mouseOnShopGrid)
                        {
                            object activeFloor = UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor");
                            int shopIndex = ArrayFindItem((UnityScript.Lang.Array)RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(activeFloor, "shopItems"), typeof(UnityScript.Lang.Array)), mousedItemID);
                            mousedItem = (Item)RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(activeFloor, "shopItems", new object[]{shopIndex}), "item"), typeof(Item));
                        }
                        else
                        {
                            mousedItem = (Item)UnityRuntimeServices.GetProperty(arrays.inventoryItems[ArrayFindItem(arrays.inventoryItems, mousedItemID)], "item");
                        }
                    }
                    if (mousedItemID != 0)
                    {
                        StartScrollDrag();
                    }
                    else if (specialPopUp == 0)
                    {
                        StopScrollDrag();
                    }
                }
            
            }
            else if (inventoryGameObject.activeInHierarchy || charSheetGameObject.activeInHierarchy || shopGameObject.activeInHierarchy || stashGameObject.activeInHierarchy)
            {
                if (draggedItem == 0)
                {
                    StopScrollDrag();
                }
            }
            if (draggedItem != 0)
            {
                // ScreenToWorldPoint gives a world point, and InverseTransformPoint converts it
                // into the parent's space. Only x and y of localPosition are set, so the z offset
                // from StartDragging is kept.
                mouseDragPosition = hudCam.ScreenToWorldPoint(Input.mousePosition);
                mouseDragPosition = draggedObject.transform.parent.InverseTransformPoint(mouseDragPosition);
                Vector3 draggedPosition = draggedObject.transform.localPosition;
                draggedPosition.x = mouseDragPosition.x;
                draggedPosition.y = mouseDragPosition.y;
                draggedObject.transform.localPosition = draggedPosition;
                // draggedIndex is refreshed from draggedItem on every call, before any entry
                // lookup below.
                draggedIndex = ArrayFindItem(arrays.inventoryItems, draggedItem);
                // The drop ray starts at the mouse shifted by the offset StartDragging computed
                // from the item's size. The square tested therefore depends on the item's
                // dimensions, not only on the cursor.
                dropRay = hudCam.ScreenPointToRay(new Vector3(Input.mousePosition.x - draggedItemRayDisplacement.x, Input.mousePosition.y - draggedItemRayDisplacement.y, 0));
                if (UnityEngine.Physics.Raycast(dropRay, out  dropRayHit, 1000f, layerMask))
                {
                    hitObject = dropRayHit.transform.gameObject;
                    // availability is CheckAvailability's code for the hit square or slot, using
                    // the dragged item's dimensions. It is also passed to SetGridBacking as the
                    // highlight setting.
                    availability = CheckAvailability(((int)(FindSquareByObject(hitObject).x)), ((int)(FindSquareByObject(hitObject).y)), FindSlotByObject(hitObject), RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[draggedIndex], "item"), "inventoryDimensions"), "x")), RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[draggedIndex], "item"), "inventoryDimensions"), "y")));
                    // The bag highlight is redrawn only when the hovered object changes, after
                    // FlushGridBacking(0) clears the old one.
                    if (hitObject != prevHitObject)
                    {
                        if (hitObject.transform.parent == squaresBaseObject.transform)
                        {
                            FlushGridBacking(0);
                            SetGridBacking(0, ((int)(FindSquareByObject(hitObject).x)), ((int)(FindSquareByObject(hitObject).y)), RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[draggedIndex], "item"), "inventoryDimensions"), "x")), RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[draggedIndex], "item"), "inventoryDimensions"), "y")), availability);
                        }
                    }
                    prevHitObject = dropRayHit.transform.gameObject;
                    // clickedThisFrame is true only for the click that started this drag, so that
                    // click cannot also place the item.
                    if (!clickedThisFrame && Input.GetMouseButtonDown(0))
                    {
                        if (hitObject.transform.parent == squaresBaseObject.transform)
                        {
                            // A result of 0 or -1 leaves the item on the mouse. For 2, a
                            // same-named occupant with at least one charge goes to Place, whose
                            // own name check at (x, y) can pass it to ChargeAndDestroy; otherwise
                            // the two items swap.
                            if (availability != -1)
                            {
                                if (availability == 1)
                                {
                                    Place(((int)(FindSquareByObject(hitObject).x)), ((int)(FindSquareByObject(hitObject).y)), -1);
                                }
                                else if (availability == 2)
                                {
                                    Item itmat = default(Item); 
                                    itmat = (Item)UnityRuntimeServices.GetProperty(arrays.inventoryItems[ArrayFindItem(arrays.inventoryItems, grid[((int)(squareOfOccupyingItem.x)), ((int)(squareOfOccupyingItem.y))])], "item");
                                    if (RuntimeServices.EqualityOperator(itmat.name, UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[draggedIndex], "item"), "name")) && itmat.charges >= 1)
                                    {
                                        Place(((int)(FindSquareByObject(hitObject).x)), ((int)(FindSquareByObject(hitObject).y)), -1);
                                    }
                                    else
                                    {
                                        Swap(((int)(FindSquareByObject(hitObject).x)), ((int)(FindSquareByObject(hitObject).y)), -1);
                                    }
                                }
                            }
                        }
                        else if (hitObject.transform.parent == equipmentSlotsObject.transform)
                        {
                            // An item can be equipped only in the slot FittingSlot gives for its
                            // type. An empty slot uses Equip and a filled one uses SwapEquip.
                            clickedSlot = FindSlotByObject(hitObject);
                            if (FittingSlot(RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[draggedIndex], "item"), "type"))) == clickedSlot)
                            {
                                if (equipmentSlots[clickedSlot] == 0)
                                {
                                    Equip(draggedItem, clickedSlot);
                                }
                                else
                                {
                                    SwapEquip(clickedSlot);
                                }
                            }
                        }
                        else if (hitObject.transform.parent == hotBarGameObject.transform)
                        {
                            // Dropping on the hotbar binds the hotkey and returns the item to the
                            // bag in one click.
                            AssignHotkey(FindHotkeyByObject(hitObject), draggedItem);
                            PlaceBackInBag();
                        }
                        else if (hitObject == craftingSheetCollider || hitObject.transform.parent == craftingSheetButtons.transform)
                        {
                            // Only types whose typeUses entry is 2 go to crafting. The whole entry
                            // is passed to crafting's AddComponent and the item returns to the
                            // bag. Other types stay on the mouse.
                            if (typeUses[RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[draggedIndex], "item"), "type"))] == 2)
                            {
                                UnityRuntimeServices.Invoke(crafting, "AddComponent", new object[]{arrays.inventoryItems[draggedIndex]}, typeof(MonoBehaviour));
                                PlaceBackInBag();
                            }
                        }
                        else if (hitObject.transform.parent == shopSquaresBaseObject.transform)
                        {
                            SellItem(draggedItem);
                        }
                        else if (hitObject == itemHatchColliderGO)
                        {
                            // TossIntoItemHatch takes the array index, not the item ID.
                            TossIntoItemHatch(draggedIndex);
                        }
                    }
                }
                else
                {
                    // With no hit while dragging, all backings are cleared and prevHitObject is
                    // reset so the next hit redraws its highlight. A click then drops the item
                    // into the world.
                    FlushGridBacking(0);
                    FlushGridBacking(1);
                    FlushGridBacking(2);
                    FlushGridBacking(14);
                    prevHitObject = null;
                    if (Input.GetMouseButtonDown(0))
                    {
                        // A stack is dropped as separate items. charges is set to 1 and DropItem
                        // receives the same Item count times, so a stack of 3 makes three calls,
                        // each with charges 1.
                        if (RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[draggedIndex], "item"), "charges")) > 1)
                        {
                            int count = default(int); 
                            Item item = default(Item); 
                            int iter = default(int); 
                            count = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[draggedIndex], "item"), "charges"));
                            item = (Item)UnityRuntimeServices.GetProperty(arrays.inventoryItems[draggedIndex], "item");
                            item.charges = 1;
                            for (iter = 0; iter < count; iter ++)
                            {
                                DropItem(item);
                            }
                        }
                        else
                        {
                            DropItem((Item)UnityRuntimeServices.GetProperty(arrays.inventoryItems[draggedIndex], "item"));
                        }
                        RemoveItem(draggedItem);
                        draggedItem = 0;
                    }
                }
            }
            // These closing updates let the next call tell a new click, hovered item or special
            // pop-up apart from the ones seen in this call.
            clickedThisFrame = false;
            previousMousedItemID = mousedItemID;
            previousSpecialPopUp = specialPopUp;
        }
        
    /// <summary>
    /// Opens the text pop-up for a bar or stat collider. The first open needs mouseEnterTrigger
    /// false, a visible cursor and no raised pause menu. When the previous call showed a different
    /// special pop-up, the scrolls are disabled and re-enabled so SimpleText redraws for type.
    /// mouseEnterTrigger is shared with StartScrollDrag and only StopScrollDrag clears it.
    /// </summary>
    public virtual void StartSpecialScrollDrag(PopUpType type)
        {
            if (!mouseEnterTrigger && Screen.showCursor && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(keyboardInterface, "pauseMenuRaised")))
            {
                UnityRuntimeServices.Invoke(popUpScroll, "EnableScrolls", new object[0], typeof(MonoBehaviour));
                RuntimeServices.SetProperty(popUpScroll, "attachedToMouse", true);
                UnityRuntimeServices.Invoke(popUpScroll, "SimpleText", new object[]{type}, typeof(MonoBehaviour));
                mouseEnterTrigger = true;
            }
            if (previousSpecialPopUp != (int)(type) && previousSpecialPopUp != 0 && Screen.showCursor && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(keyboardInterface, "pauseMenuRaised")))
            {
                UnityRuntimeServices.Invoke(popUpScroll, "DisableScrolls", new object[0], typeof(MonoBehaviour));
                UnityRuntimeServices.Invoke(popUpScroll, "EnableScrolls", new object[0], typeof(MonoBehaviour));
                UnityRuntimeServices.Invoke(popUpScroll, "SimpleText", new object[]{type}, typeof(MonoBehaviour));
            }
        }
        
    /// <summary>
    /// Opens the pop-up on mousedItem, attached to the mouse, and refreshes it when the hovered ID
    /// has changed from a nonzero one. Unlike StartSpecialScrollDrag, it does not check the cursor
    /// or the pause menu.
    /// </summary>
    public virtual void StartScrollDrag()
        {
            if (!mouseEnterTrigger)
            {
                UnityRuntimeServices.Invoke(popUpScroll, "EnableScrolls", new object[0], typeof(MonoBehaviour));
                RuntimeServices.SetProperty(popUpScroll, "attachedToMouse", true);
                UnityRuntimeServices.Invoke(popUpScroll, "MainItem", new object[]{mousedItem}, typeof(MonoBehaviour));
                mouseEnterTrigger = true;
            }
            if (previousMousedItemID != mousedItemID && previousMousedItemID != 0)
            {
                UnityRuntimeServices.Invoke(popUpScroll, "DisableScrolls", new object[0], typeof(MonoBehaviour));
                UnityRuntimeServices.Invoke(popUpScroll, "EnableScrolls", new object[0], typeof(MonoBehaviour));
                UnityRuntimeServices.Invoke(popUpScroll, "MainItem", new object[]{mousedItem}, typeof(MonoBehaviour));
            }
        
        }
        
        /// <summary>
        /// Closes the pop-up only if it is open. Resetting previousMousedItemID and mousedItemID to
        /// 0 makes the next hover take StartScrollDrag's opening path rather than its refresh path.
        /// </summary>
        public virtual void StopScrollDrag()
        {
            if (mouseEnterTrigger)
            {
                RuntimeServices.SetProperty(popUpScroll, "attachedToMouse", false);
                UnityRuntimeServices.Invoke(popUpScroll, "DisableScrolls", new object[0], typeof(MonoBehaviour));
                previousMousedItemID = 0;
                mousedItemID = 0;
                mouseEnterTrigger = false;
            }
        }
        
    /// <summary>
    /// Maps an item type to the equipment slot index it may occupy, and DragNDrop equips only when
    /// this equals the clicked slot. -1 means the type has no slot: types 0, 11 to 15 and 19 to 25.
    /// Any type not listed, such as 26, keeps the initial 100.
    /// </summary>
    public virtual int FittingSlot(int type)
        {
            int matSlot = 100; 
            switch (type)
            {
            case 0:
                matSlot = -1;
                break;
            // Types 1, 2, 3 and 16 all share slot 3, the slot whose type Place stores in
            // meleeWeaponSlotType.
            case 1:
            case 2:
            case 3:
                matSlot = 3;
                break;
            case 4:
                matSlot = 6;
                break;
            case 5:
                matSlot = 8;
                break;
            case 6:
                matSlot = 5;
                break;
            case 7:
                matSlot = 0;
                break;
            case 8:
                matSlot = 1;
                break;
            case 9:
                matSlot = 4;
                break;
            case 10:
                matSlot = 10;
                break;
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
            case 20:
            case 21:
            case 22:
            case 23:
            case 24:
            case 25:
                matSlot = -1;
                break;
            case 16:
                matSlot = 3;
                break;
            case 17:
                matSlot = 2;
                break;
            case 18:
                matSlot = 7;
                break;
            case 19:
                matSlot = - 1;
                break;
        }
            return matSlot; 
        
        }
        
}
