/*
 * Moves items between the inventory grid and the character-sheet equipment slots, and keeps
 * character stats, the in-hand weapon state and the weapon effects in step. Equip, SwapEquip and
 * Unequip look up the item's record in arrays.inventoryItems by ID, reparent its object between
 * charsheetItemObjects and inventoryItemObjects, and add or subtract its stats on characterData.
 * Each then starts ScanForRequirements, which waits for frame ends and rechecks every equipped
 * slot, so that losing one item's stats can unequip another. Slot 3 stores its weapon type in
 * meleeWeaponSlotType, and the particle and spectral effect methods read that field to choose a
 * weapon sprite.
 */
using UnityEngine;

public partial class Inventory : MonoBehaviour
{
    public virtual void Equip(int iD, int slot)
    {
        var num = 0;
        var flag = false;
        var num2 = default(int);
        var num3 = default(int);
        // num is the item's index in arrays.inventoryItems and num2 is its type code. The type
        // code picks the fitting slot and also becomes the melee weapon type.
        num = ArrayFindItem(arrays.inventoryItems, iD);
        num2 = (int)((dynamic)arrays.inventoryItems[num]).item.type;
        if (!(bool)((dynamic)characterData).MeetsRequirements(((dynamic)arrays.inventoryItems[num]).item))
        {
            ((dynamic)messageText).SpawnNoticeText("REQUIREMENTS NOT MET.", 85);
        }
        else
        {
            num3 = FittingSlot(num2);
            // Equipping goes ahead only when the requested slot is the one FittingSlot gives for
            // this type. Otherwise nothing is equipped, but the grid backing is still flushed.
            if (num3 == slot)
            {
                flag = true;
            }
            if (flag)
            {
                // Place is always called for the slot. When draggedItem is 0, StartDragging(iD)
                // runs first.
                if (draggedItem != 0)
                {
                    Place(0, 0, slot);
                }
                else
                {
                    StartDragging(iD);
                    Place(0, 0, slot);
                }
                // Slot 3 records the item type as meleeWeaponSlotType. Slot 6 turns on the ranged
                // reticule only while ArmMove.sheathed is -2.
                if (slot == 3)
                {
                    meleeWeaponSlotType = num2;
                }
                else
                {
                    if (slot == 6 && ArmMove.sheathed == -2)
                    {
                        ((dynamic)armMove).SetRangedReticuleActive(true);
                    }
                }
                // The equipped item's object moves under charsheetItemObjects. Stats are then
                // added and the sheet is redrawn.
                var parent = charsheetItemObjects.transform;
                dynamic itemPointerData = arrays.inventoryItems[num];
                var obj = itemPointerData.@object;
                var transform = obj.transform;
                transform.parent = parent;
                ((dynamic)characterData).AddItemData(((dynamic)arrays.inventoryItems[num]).item);
                ((dynamic)characterData).UpdateCharsheet();
                // The requirement scan runs after this equip because the new stats can change
                // whether other equipped items still qualify.
                StartCoroutine_Auto(ScanForRequirements());
                if (num2 == 4)
                {
                    ((dynamic)globalGameControls).AddHint(13);
                }
                ((dynamic)globalGameControls).BreakHintEquip();
            }
            // This runs whether or not the slot matched, but not when requirements fail.
            FlushGridBacking(0);
        }
    }

    public virtual System.Collections.IEnumerator ScanForRequirements()
    {
        return new ScanForRequirementsGenerator(this).GetEnumerator();
    }

    /// <summary>
    /// A hand-written iterator that Unity runs as a coroutine. Each GetEnumerator call returns a
    /// fresh Enumerator over the same Inventory.
    /// </summary>
    [System.Serializable]
    internal sealed class ScanForRequirementsGenerator : Boo.Lang.GenericGenerator<WaitForEndOfFrame>
    {
        internal Inventory inv;

        public ScanForRequirementsGenerator(Inventory inventory)
        {
            inv = inventory;
        }

        public override System.Collections.Generic.IEnumerator<WaitForEndOfFrame> GetEnumerator()
        {
            return new Enumerator(inv);
        }

        [System.Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<WaitForEndOfFrame>, System.Collections.IEnumerator
        {
            internal int num;

            internal int arrayItemID;

            internal Inventory inv;

            public Enumerator(Inventory inventory)
            {
                inv = inventory;
            }

            /// <summary>
            /// The state goes 0 to 2 to 3, yielding a WaitForEndOfFrame at each step, so the scan
            /// runs only after two frame ends. State 3 scans once, sets state 1 and stops, and
            /// state 1 just returns false.
            /// </summary>
            public override bool MoveNext()
            {
                switch (_state)
                {
                case 1:
                    return false;
                case 2:
                    return Yield(3, new WaitForEndOfFrame());
                case 3:
                    num = 0;
                    while (num < equipmentSlots.Length)
                    {
                        // Slot values of 0 or below count as empty. A negative arrayItemID means
                        // the ID was not found, and that slot is skipped.
                        if (equipmentSlots[num] > 0)
                        {
                            arrayItemID = inv.ArrayFindItem(arrays.inventoryItems, equipmentSlots[num]);
                            if (arrayItemID >= 0 && !(bool)((dynamic)inv.characterData).MeetsRequirements(((dynamic)arrays.inventoryItems[arrayItemID]).item))
                            {
                                // The item goes back to the inventory. Slot 3 also clears the
                                // melee type and sheathes, and slot 6 calls HolsterWand by name.
                                inv.ReAddToInventory(equipmentSlots[num], -1, -1);
                                if (num == 3)
                                {
                                    inv.meleeWeaponSlotType = -10;
                                    ((dynamic)inv.armMove).Sheathe();
                                }
                                else if (num == 6)
                                {
                                    UnityScript.Lang.UnityRuntimeServices.Invoke(inv.armMove, "HolsterWand", new object[0], typeof(MonoBehaviour));
                                }
                                // Once an item is removed the scan starts over, because its lost
                                // stats may disqualify items that were already checked. After the
                                // increment the next pass starts at index 1.
                                num = 0;
                            }
                        }
                        num++;
                    }
                    // The character image is refreshed once, after the whole scan.
                    inv.UpdateCharacterImage();
                    YieldDefault(1);
                    return false;
                default:
                    return Yield(2, new WaitForEndOfFrame());
                }
            }
        }
    }

    /// <summary>
    /// Unequip picks up the slot's item, subtracts its stats and moves its object back under
    /// inventoryItemObjects. Clearing slot 3 sets meleeWeaponSlotType to -10, the value the effect
    /// methods ignore.
    /// </summary>
    public virtual void Unequip(int slot)
    {
        var num = default(int);
        num = ArrayFindItem(arrays.inventoryItems, equipmentSlots[slot]);
        StartDragging(equipmentSlots[slot]);
        ((dynamic)characterData).SubtractItemData(((dynamic)arrays.inventoryItems[num]).item);
        ((dynamic)characterData).UpdateCharsheet();
        var parent = inventoryItemObjects.transform;
        dynamic itemPointerData = arrays.inventoryItems[num];
        var obj = itemPointerData.@object;
        var transform = obj.transform;
        transform.parent = parent;
        StartCoroutine_Auto(ScanForRequirements());
        if (slot == 3)
        {
            meleeWeaponSlotType = -10;
            ((dynamic)armMove).Sheathe();
        }
        else
        {
            if (slot == 6)
            {
                UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "HolsterWand", new object[0], typeof(MonoBehaviour));
            }
        }
    }

    /// <summary>
    /// SwapEquip puts the dragged item into a slot that is already filled. The displaced item
    /// returns to the inventory and becomes the new dragged item.
    /// </summary>
    public virtual void SwapEquip(int slot)
    {
        var num = default(int);
        var num2 = default(int);
        if (!(bool)((dynamic)characterData).MeetsRequirements(((dynamic)arrays.inventoryItems[ArrayFindItem(arrays.inventoryItems, draggedItem)]).item))
        {
            ((dynamic)messageText).SpawnNoticeText("REQUIREMENTS NOT MET.", 85);
        }
        else
        {
            if (slot == 3)
            {
                meleeWeaponSlotType = (int)((dynamic)arrays.inventoryItems[ArrayFindItem(arrays.inventoryItems, draggedItem)]).item.type;
            }
            // The displaced item's ID and index are saved before Place, because afterwards
            // equipmentSlots[slot] holds the new item's ID.
            num = equipmentSlots[slot];
            num2 = ArrayFindItem(arrays.inventoryItems, num);
            Place(0, 0, slot);
            var parent = inventoryItemObjects.transform;
            dynamic itemPointerData = arrays.inventoryItems[num2];
            var obj = itemPointerData.@object;
            var transform = obj.transform;
            transform.parent = parent;
            ((dynamic)characterData).SubtractItemData(((dynamic)arrays.inventoryItems[num2]).item);
            ((dynamic)characterData).AddItemData(((dynamic)arrays.inventoryItems[ArrayFindItem(arrays.inventoryItems, equipmentSlots[slot])]).item);
            // Because Place has already run, looking up equipmentSlots[slot] here finds the newly
            // equipped item. Its stats were added above, and its object now moves under the
            // charsheet.
            var parent2 = charsheetItemObjects.transform;
            dynamic itemPointerData2 = arrays.inventoryItems[ArrayFindItem(arrays.inventoryItems, equipmentSlots[slot])];
            var obj2 = itemPointerData2.@object;
            var transform2 = obj2.transform;
            transform2.parent = parent2;
            // The displaced item is picked up last, so it is left in hand once the swap completes.
            StartDragging(num);
            ((dynamic)characterData).UpdateCharsheet();
            StartCoroutine_Auto(ScanForRequirements());
            FlushGridBacking(0);
        }
    }

    /// <summary>
    /// Every child object of componentHolder is destroyed. Unity's Destroy is deferred, so walking
    /// the child list while destroying is allowed.
    /// </summary>
    public virtual void DestroyInHandComponents()
    {
        var local = componentHolder.transform.GetEnumerator();
        while (local.MoveNext())
        {
            var current = local.Current;
            Destroy(((Transform)current).gameObject);
        }
    }

    /// <summary>
    /// Type codes 1, 2, 3 and 16 choose the shortsword, axe, mace and longsword sprite, and that
    /// sprite's child "ParticleSystemFire" is toggled. Any other code, such as -10 after
    /// unequipping, changes nothing.
    /// </summary>
    public virtual void SetFireParticlesActive(bool state)
    {
        var num = meleeWeaponSlotType;
        if (((num) == 1))
        {
            spriteInHandShortsword.transform.Find("ParticleSystemFire").gameObject.SetActive(state);
        }
        else if (((num) == 2))
        {
            spriteInHandAxe.transform.Find("ParticleSystemFire").gameObject.SetActive(state);
        }
        else if (((num) == 3))
        {
            spriteInHandMace.transform.Find("ParticleSystemFire").gameObject.SetActive(state);
        }
        else if (((num) == 16))
        {
            spriteInHandLongsword.transform.Find("ParticleSystemFire").gameObject.SetActive(state);
        }
    }

    /// <summary>
    /// Uses the same type-to-sprite mapping as the fire method, toggling the child
    /// "ParticleSystemIce" instead.
    /// </summary>
    public virtual void SetIceParticlesActive(bool state)
    {
        var num = meleeWeaponSlotType;
        if (((num) == 1))
        {
            spriteInHandShortsword.transform.Find("ParticleSystemIce").gameObject.SetActive(state);
        }
        else if (((num) == 2))
        {
            spriteInHandAxe.transform.Find("ParticleSystemIce").gameObject.SetActive(state);
        }
        else if (((num) == 3))
        {
            spriteInHandMace.transform.Find("ParticleSystemIce").gameObject.SetActive(state);
        }
        else if (((num) == 16))
        {
            spriteInHandLongsword.transform.Find("ParticleSystemIce").gameObject.SetActive(state);
        }
    }

    /// <summary>
    /// Each effect is shown when its stat on the active character is above zero: minimum melee fire
    /// damage, minimum melee ice damage, or skills[5].y[0] for the spectral effect.
    /// </summary>
    public virtual void SetFireAndIceActiveAsNeeded()
    {
        SetFireParticlesActive((bool)(((dynamic)characterData).activeCharacter.meleeDmgFireMin > 0));
        SetIceParticlesActive((bool)(((dynamic)characterData).activeCharacter.meleeDmgIceMin > 0));
        SetSpectralFXActive((bool)(((dynamic)characterData).activeCharacter.skills[5].y[0] > 0));
    }

    /// <summary>
    /// Type codes 1, 2, 3 and 16 choose spectralFXForWeapons entries 0 to 3. Other codes leave all
    /// four entries as they are.
    /// </summary>
    public virtual void SetSpectralFXActive(bool state)
    {
        var num = meleeWeaponSlotType;
        if (((num) == 1))
        {
            spectralFXForWeapons[0].SetActive(state);
        }
        else if (((num) == 2))
        {
            spectralFXForWeapons[1].SetActive(state);
        }
        else if (((num) == 3))
        {
            spectralFXForWeapons[2].gameObject.SetActive(state);
        }
        else if (((num) == 16))
        {
            spectralFXForWeapons[3].gameObject.SetActive(state);
        }
    }
}
