/*
 * Keeps the character's body and hand sprites in step with the equipment slots, and handles clicks
 * on inventory items. equipmentSlots holds item IDs, with 0 for empty; each method turns an ID
 * into an index into arrays.inventoryItems with ArrayFindItem and reads the item through
 * ItemAtSlot. UpdateCharacterImage redraws armour, chest, glove and weapon sprites from those
 * slots. UseInventoryItem, a coroutine, decides per item type whether a click equips, consumes,
 * sells or passes the item to crafting, calling UpdateCharacterImage or FlushTexts for some of
 * those changes. FlushAll refreshes grid backings and stack counts together.
 */
using UnityEngine;
using System.Collections;

public partial class Inventory : MonoBehaviour
{

    // PUBLIC BITS //

    public virtual void UpdateCharacterImage() {

        int itemObjectID = 0;

        // RELEVANT EQUIPMENT SLOT UPDATING
        for (int i = 0; i < equipmentSlotsObjects.Length; i++) {
            if (equipmentSlots[i] != 0) {
                itemObjectID = ArrayFindItem(arrays.inventoryItems, equipmentSlots[i]);
                if(((ICollection) ItemAtSlot(itemObjectID).textures).Count > 1){
                    equipmentOncharObjects[i].renderer.enabled = true;
                    equipmentOncharObjects[i].renderer.material.mainTexture = (Texture) ItemAtSlot(itemObjectID).textures[1];
                } else if (i == 0) { equipmentOncharObjects[i].renderer.enabled = true;
                                equipmentOncharObjects[i].renderer.material.mainTexture = (Texture) ItemAtSlot(itemObjectID).textures[0];}} else
                equipmentOncharObjects[i].renderer.enabled = false;
        }

        // With exactly 3 textures only the upper arm can show (textures[2]); with 4 or more the
        // forearm also shows textures[3]. A null texture at either index hides that sprite,
        // because a null Unity object tests false.
        if (equipmentSlots[2] != 0) { // if a chest is equipped...
            itemObjectID = ArrayFindItem(arrays.inventoryItems, equipmentSlots[2]);
            // ...and the chest item has more than 2 textures...
            if (((ICollection) ItemAtSlot(itemObjectID).textures).Count > 2) { 
                // ...then enable the holder sprites and update the upper torso one
                if ((Texture) ItemAtSlot(itemObjectID).textures[2]) {
                    spriteUprArmChest.renderer.enabled = true;
                    spriteUprArmChest.renderer.material.mainTexture = (Texture) ItemAtSlot(itemObjectID).textures[2];
                } else
                    spriteUprArmChest.renderer.enabled = false;
                // ...and again with the 4+ textures item
                if (((ICollection) ItemAtSlot(itemObjectID).textures).Count > 3)
                    if ((Texture) ItemAtSlot(itemObjectID).textures[3]) {
                        spriteForearmChest.renderer.enabled = true;
                        spriteForearmChest.renderer.material.mainTexture = (Texture) ItemAtSlot(itemObjectID).textures[3];
                    } else
                        spriteForearmChest.renderer.enabled = false;
                else
                    spriteForearmChest.renderer.enabled = false;
            } else {
                // and disable them if not
                spriteUprArmChest.renderer.enabled = false;
                spriteForearmChest.renderer.enabled = false;
            }
        } else {
            // but disable them in the first place if no chest equipped at all in slot 2
            spriteUprArmChest.renderer.enabled = false;
            spriteForearmChest.renderer.enabled = false;
        }

        // Gloves read textures[4] and textures[3] with no count check, so a glove item needs at
        // least five textures. The palm sprite is always shown, the forearm only when textures[3]
        // is not null.
        if (equipmentSlots[10] != 0) { // if gloves equipped...
            itemObjectID = ArrayFindItem(arrays.inventoryItems, equipmentSlots[10]);
            spriteHandPalmsideHands.renderer.enabled = true;
            spriteHandPalmsideHands.renderer.material.mainTexture = (Texture) ItemAtSlot(itemObjectID).textures[4];

            if ((Texture) ItemAtSlot(itemObjectID).textures[3]) {
                spriteForearmHands.renderer.enabled = true;
                spriteForearmHands.renderer.material.mainTexture = (Texture) ItemAtSlot(itemObjectID).textures[3];
            } else
                    spriteForearmHands.renderer.enabled = false;
        } else {
            // and disable them if not
            spriteHandPalmsideHands.renderer.enabled = false;
            spriteForearmHands.renderer.enabled = false;
        }

        // The sheathed value picks the weapon branch: 1 skips the whole section; any value of -1
        // or more other than 1 and 12 takes the melee branch; a value below -1, or 12, takes the
        // wand branch. For example -2 goes to the wand, 0 to melee.
        if (ArmMove.sheathed != 1) { // sheathed state - everything left as it is
        if (ArmMove.sheathed >= -1 && ArmMove.sheathed != 12) { // unsheathed/ready to fight state
            if (equipmentSlots[3] != 0) {
                itemObjectID = ArrayFindItem(arrays.inventoryItems, equipmentSlots[3]);
                bool madeFromComponents = ItemAtSlot(itemObjectID).freeCrafted;

                // All four standard holders are switched off first, so at most one is active after
                // the type checks below.
                spriteInHandAxe.SetActive(false);
                spriteInHandLongsword.SetActive(false);
                spriteInHandShortsword.SetActive(false);
                spriteInHandMace.SetActive(false);

                // A crafted weapon shows componentBase and starts with every part holder off; the
                // type branch below then turns on only the parts that weapon type uses.
                if(madeFromComponents) {
                    // disable standard sprites and enable base
                     componentBase.SetActive(true);
                     // and disable all others
                     inHandSpriteLongblade.transform.parent.gameObject.SetActive(false);
                     inHandSpriteShortblade.transform.parent.gameObject.SetActive(false);
                     inHandSpriteAxeHead.transform.parent.gameObject.SetActive(false);
                     inHandSpriteMaceHead.transform.parent.gameObject.SetActive(false);
                     inHandSpriteShaft.transform.parent.gameObject.SetActive(false);
                 } else { // is the standard one and not made from components
                        componentBase.SetActive(false);
                    }

                // LONGSWORD
                if (ItemAtSlot(itemObjectID).type == 16) {
                    spriteInHandLongsword.SetActive(true);
                    if (!madeFromComponents) {
                        spriteInHandLongsword.transform.Find("sprite").renderer.enabled = true;
                        spriteInHandLongsword.transform.Find("sprite").renderer.material.mainTexture = (Texture) ItemAtSlot(itemObjectID).textures[0];
                    } else {
                        spriteInHandLongsword.transform.Find("sprite").renderer.enabled = false;
                        inHandSpriteLongblade.transform.parent.gameObject.SetActive(true);
                        // Longblade
                        inHandSpriteLongblade.renderer.material.mainTexture = (Texture) ItemAtSlot(itemObjectID).textures[0];
                    }
                // SHORTSWORD
                } else if (ItemAtSlot(itemObjectID).type == 1) {
                    spriteInHandShortsword.SetActive(true);
                    if (!madeFromComponents) {
                        spriteInHandShortsword.transform.Find("sprite").renderer.enabled = true;
                        spriteInHandShortsword.transform.Find("sprite").renderer.material.mainTexture = (Texture) ItemAtSlot(itemObjectID).textures[0];
                    } else {
                        spriteInHandShortsword.transform.Find("sprite").renderer.enabled = false;
                        inHandSpriteShortblade.transform.parent.gameObject.SetActive(true);
                        // Shortblade
                        inHandSpriteShortblade.renderer.material.mainTexture = (Texture) ItemAtSlot(itemObjectID).textures[0];
                    }
                // AXE
                } else if (ItemAtSlot(itemObjectID).type == 2) {
                    spriteInHandAxe.SetActive(true);
                    if (!madeFromComponents) {
                        spriteInHandAxe.transform.Find("sprite").renderer.enabled = true;
                        spriteInHandAxe.transform.Find("sprite").renderer.material.mainTexture = (Texture) ItemAtSlot(itemObjectID).textures[0];
                    } else {
                        spriteInHandAxe.transform.Find("sprite").renderer.enabled = false;
                        // AxeHead
                        inHandSpriteAxeHead.transform.parent.gameObject.SetActive(true);
                        inHandSpriteAxeHead.renderer.material.mainTexture = (Texture) ItemAtSlot(itemObjectID).textures[1];
                        // Shaft
                        inHandSpriteShaft.transform.parent.gameObject.SetActive(true);
                        inHandSpriteShaft.renderer.material.mainTexture = (Texture) ItemAtSlot(itemObjectID).textures[0];
                    }
                // MACE
                } else if (ItemAtSlot(itemObjectID).type == 3) {
                    spriteInHandMace.SetActive(true);
                    if (!madeFromComponents) {
                        spriteInHandMace.transform.Find("sprite").renderer.enabled = true;
                        spriteInHandMace.transform.Find("sprite").renderer.material.mainTexture = (Texture) ItemAtSlot(itemObjectID).textures[0];
                    } else {
                        spriteInHandMace.transform.Find("sprite").renderer.enabled = false;
                        // MaceHead
                        inHandSpriteMaceHead.transform.parent.gameObject.SetActive(true);
                        inHandSpriteMaceHead.renderer.material.mainTexture = (Texture) ItemAtSlot(itemObjectID).textures[1];
                        // Shaft
                        inHandSpriteShaft.transform.parent.gameObject.SetActive(true);
                        inHandSpriteShaft.renderer.material.mainTexture = (Texture) ItemAtSlot(itemObjectID).textures[0];
                    }
                } 

                // destroy old stuff and hide the renderers of the composite parts
                DestroyInHandComponents();
                // For crafted weapons the head and shaft holders stay active but their own
                // renderers are hidden; the blade renderers are left as set above.
                if (madeFromComponents) {
                    inHandSpriteAxeHead.renderer.enabled = false;
                    inHandSpriteMaceHead.renderer.enabled = false;
                    inHandSpriteShaft.renderer.enabled = false;
                }


                // add rotating components based on those in the composite weapon
                GameObject componentChild = null;
                // Counts every crafting-map entry, blade entries included, so each part's depth
                // follows its position in the map.
                int componentCountCtr = 0;

                // mended: only a crafted weapon has a crafting map (Item.Clone and SaveLoad make one for freeCrafted items
                // alone); a plain weapon's is null, and walking it threw, so a plain weapon has no parts to walk
                foreach (CraftingMapItem craftingMapParent in madeFromComponents ? ItemAtSlot(itemObjectID).craftingMap : new CraftingMapItem[0]) {
                    // Entries whose item type is 11 or 20 reuse the existing blade holders; every
                    // other entry gets a new prefab. The prefab index and the scaling use the
                    // entry's own type, not its item's type.
                    if (craftingMapParent.item.type != 11 && craftingMapParent.item.type != 20) { // not a specific stats weapon base
                        componentChild = (GameObject) Instantiate((UnityEngine.Object) arrays.inventoryItemPrefabs[(craftingMapParent.type)], componentHolder.transform.position, componentHolder.transform.rotation);

                        // adjust for component data
                        componentChild.transform.parent = componentHolder.transform;
                        // The entry's rotation becomes the local z angle, and the x and y scale
                        // both come from crafting.relativeScalings for the entry's type.
                        Vector3 childAngles = componentChild.transform.localEulerAngles;
                        childAngles.z = craftingMapParent.rotation;
                        componentChild.transform.localEulerAngles = childAngles;
                        Vector3 childScale = componentChild.transform.localScale;
                        childScale.x = (float) ((dynamic) crafting).relativeScalings[craftingMapParent.type];
                        childScale.y = (float) ((dynamic) crafting).relativeScalings[craftingMapParent.type];
                        componentChild.transform.localScale = childScale;
                        Vector3 childPosition = componentChild.transform.localPosition;
                        // x is negated when placed: a map position of (0.3, 0.5) gives a local
                        // position of (-0.3, 0.5).
                        childPosition.x = -craftingMapParent.position.x;
                        childPosition.y = craftingMapParent.position.y;
                        componentChild.transform.localPosition = childPosition;

                        // adjustment for sprite sorting
                        componentChild.transform.Find("sprite").renderer.material.shader = inHandSpriteMaceHead.renderer.material.shader;
                        componentChild.transform.Find("sprite").renderer.material.mainTexture = (Texture) craftingMapParent.item.textures[0];
                        // localPosition is read again so the x and y just set are kept while only
                        // z changes: the entry at index 2 with a spacing of 0.01 sits at z -0.02,
                        // and each later part lies further toward negative z.
                        childPosition = componentChild.transform.localPosition;
                        childPosition.z = componentCountCtr * -inHandPartSpacing;
                        componentChild.transform.localPosition = childPosition;

                        // match in sprite layer
                        componentChild.transform.Find("sprite").gameObject.layer = 17; //inHand ala CharSprite
                    } else { // adjust prefab positions for longblade and shortblade
                        int weaponType = craftingMapParent.item.type;

                        // Blade holders move to the counter times the spacing with a positive
                        // sign, the opposite of new parts: a blade at entry 1 with spacing 0.01
                        // goes to z 0.01.
                        if (weaponType == 11) { // Longblade
                            Vector3 bladePosition = inHandSpriteLongblade.transform.parent.localPosition;
                            bladePosition.z = componentCountCtr * inHandPartSpacing;
                            inHandSpriteLongblade.transform.parent.localPosition = bladePosition;
                        } else if (weaponType == 20) { // Shortblade
                            Vector3 bladePosition = inHandSpriteShortblade.transform.parent.localPosition;
                            bladePosition.z = componentCountCtr * inHandPartSpacing;
                            inHandSpriteShortblade.transform.parent.localPosition = bladePosition;
                        }
                    }

                    componentCountCtr++;
                }

                // Reached only on the melee path with a weapon in slot 3.
                SetFireAndIceActiveAsNeeded();
        } else { // deactivate all relevant if nothing equipped
            // With slot 3 empty, the standard holders and componentBase are hidden; the part
            // holders and any instantiated parts are not touched here.
            spriteInHandAxe.SetActive(false);
            spriteInHandLongsword.SetActive(false);
            spriteInHandShortsword.SetActive(false);
            spriteInHandMace.SetActive(false);
            componentBase.SetActive(false);
        }
        
        } else if (ArmMove.sheathed != 0 && ArmMove.sheathed != -1) { // ranged/wand state
            // The wand branch shows textures[0] of the slot 6 item and hides the four standard
            // holders and componentBase.
            if (equipmentSlots[6] != 0) {
                itemObjectID = ArrayFindItem(arrays.inventoryItems, equipmentSlots[6]);

                // just enable the wand prefab and ignore others - it can only have one texture
                spriteInHandWand.transform.parent.gameObject.SetActive(true);
                spriteInHandWand.transform.Find("sprite").renderer.material.mainTexture = (Texture) ItemAtSlot(itemObjectID).textures[0];

                // disable all other melee weapons
                spriteInHandAxe.SetActive(false);
                spriteInHandLongsword.SetActive(false);
                spriteInHandShortsword.SetActive(false);
                spriteInHandMace.SetActive(false);
                componentBase.SetActive(false);

                // Ranged reticule active
                ((dynamic) armMove).SetRangedReticuleActive (true);
            } else {// deactivate all relevant if nothing equipped
                // With slot 6 empty only the wand holder is hidden.
                spriteInHandWand.transform.parent.gameObject.SetActive(false);
            }
        }
        }
    }

    /// <summary>
    /// Only gridID 0 is handled; any other value changes nothing. For each cell the ID in grid is
    /// looked up and that item's charges, cut to an int, become the shown count.
    /// </summary>
    public virtual void FlushTexts(int gridID)
    {

        // gridID from abilityList (0) or itemList (default 1)

        int emptyStackSize = 0; // in inventory this is zero, but on hotkeys the string uses -1 for empty

        if (gridID == 0)
        {
            for (int x = 0; x < sizeX; x++)
            {
                for (int y = 0; y < sizeY; y++)
                {
                    // itemSlot first holds the looked-up index and is then overwritten with the
                    // charge count; a cell value of 0 or less, or an index outside
                    // arrays.inventoryItems, gives 0.
                    int itemSlot = 0;

                    if (grid[x, y] > 0) {
                        itemSlot = ArrayFindItem(arrays.inventoryItems, grid[x, y]);
                        if (itemSlot >= 0 && itemSlot < arrays.inventoryItems.length) {
                            itemSlot = (int) ItemAtSlot(itemSlot).charges;
                        }
                        else itemSlot = 0;
                    } else itemSlot = 0;

                    // Counts above 0 are written: charges 3 show "3", charges 0 hide the text. The
                    // text is switched on only while inventoryGameObject is active in the
                    // hierarchy; otherwise it is updated without being activated.
                    if (itemSlot > emptyStackSize)
                    {
                        texts[x].y[y].guiText.text = itemSlot.ToString();
                        if (inventoryGameObject.activeInHierarchy) texts[x].y[y].SetActive(true);
                    }
                    else
                        texts[x].y[y].SetActive(false);

                }
            }
        }
    }

    /// <summary>
    /// Refreshes the backings of grids 0, 1 and 2, but stack texts only through FlushTexts(0), the
    /// one grid that method draws.
    /// </summary>
    public virtual void FlushAll()
    {
        FlushGridBacking(0);
        FlushGridBacking(1);
        FlushGridBacking(2);
        FlushTexts(0);
    }

    /// <summary>
    /// typeUses maps the item's type to a use: -1 none, 0 equip, 1 consume, 2 crafting component.
    /// An ID not found in arrays.inventoryItems does nothing. The coroutine only waits when an arm
    /// animation has to finish before equipping.
    /// </summary>
    public virtual IEnumerator UseInventoryItem(int iD) {

        int index = 0;
        index = ArrayFindItem(arrays.inventoryItems, iD); // index number in the itemSlot array for this ID

        int type = 0;

        if (index > -1) {
            type = (int) ItemAtSlot(index).type;

            // equippable/usable/addableToComponent switching code
            int itemUseMethod = typeUses[type];

            if (itemUseMethod == -1) yield break; // do nothing unusable item type found

            if (itemUseMethod == 0) { // equip
                // With the crafting sheet closed an open shop turns the click into a sale;
                // otherwise an item is equipped only if its position.z is -1, and never while
                // sheathed is -3.
                if (!craftingSheet.activeInHierarchy) {

                    if (shopGameObject.activeInHierarchy) {
                        SellItem(iD);
                    } else if (ArmMove.sheathed != -3 && ((dynamic) arrays.inventoryItems[index]).position.z == -1) {
                        // return a decent slot number from the item type
                        int slot = FittingSlot(ItemAtSlot(index).type);
                        // An occupied slot is swapped; in melee mode (sheathed -1) a new slot 3
                        // weapon is redrawn at once, since the swap does not redraw it here.
                        if (equipmentSlots[slot]!=0) {
                            SniperSwapEquip(iD, slot);
                            if (ArmMove.sheathed==-1 && slot==3) UpdateCharacterImage(); 
                            // call directly for melee if already in melee mode
                        } else {

                            // time it correctly with the 3D model swap over - but not when the inventory UI is open
                            if (ArmMove.sheathed==-1 && slot==6 && !inventoryUI.activeInHierarchy) {
                                UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "SheatheAndDraw", new object[0], typeof(MonoBehaviour));
                                while (ArmMove.sheathed==0) yield return new WaitForFixedUpdate();
                                Equip(iD, slot);

                            } else if (ArmMove.sheathed == -2 && slot==3 && !inventoryUI.activeInHierarchy) {
                                ((dynamic) armMove).HolsterAndUnsheathe();
                                while (ArmMove.sheathed==12) yield return new WaitForFixedUpdate();
                                Equip(iD, slot);
                            } else {
                                Equip(iD, slot);
                            }
                        }
                    }
                } else if (ItemAtSlot(index).freeCrafted) {
                     // while in crafting sheet mode, clicking on a component in the inv sends item info to crafting sheet to disassemble
                    if ( (bool) ((dynamic) characterData).CanDisassemble()) {
                        ((dynamic) crafting).DisassembleQuery ((dynamic) arrays.inventoryItems[index]);
                    }
                }
            }

            if (itemUseMethod == 1) { // use, i.e. the item is a potion, which needs converting later on for mp etc.
                // consume potion
                if (shopGameObject.activeInHierarchy) {SellItem(iD);}
                    else {
                    // tempItem is taken before the charge check and is the object passed to
                    // AddItemData, so its charges are already reduced: a stack of 3 leaves 2
                    // stored and hands over an item with charges 2. A last charge removes the item
                    // by ID instead.
                    Item tempItem = (Item) ItemAtSlot(index).Clone(); // the putback doesnt work without the .Clone() here

                        if ((int)(ItemAtSlot(index).charges)>1) { // reduce stack size/charge
                            tempItem.charges--;
                            ((dynamic) arrays.inventoryItems[index]).item = (Item) tempItem.Clone();
                            FlushTexts(0);
                        } else {
                            RemoveItem(iD);
                        }

                        // play fanfare
                        player.audio.PlayOneShot(drinkSound);
                        ((dynamic) characterData).AddItemData(tempItem);
                        ((dynamic) characterData).UpdateCharsheet();
                        UpdateHotkeyText(0, 0);
                }

            }
            // Component items go to crafting when the sheet is open, else to the shop; with
            // neither open the click does nothing.
            if (itemUseMethod == 2) { // add to component
                if (craftingSheet.activeInHierarchy) {
                    ((dynamic) crafting).AddComponent((dynamic) arrays.inventoryItems[index]);
                } else if (shopGameObject.activeInHierarchy) {
                    SellItem(iD);
                }
            }
        }
    }

    // PRIVATE BITS //

    private static Item ItemAtSlot(int index) {
        return (Item) ((dynamic) arrays.inventoryItems[index]).item;
    }
}
