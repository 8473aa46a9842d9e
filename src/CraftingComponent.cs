/*
 * Pairs an item instance with a scene object, and Swap exchanges both fields with another
 * component so the two pairs trade places together.
 */
using System;
using UnityEngine;

[Serializable]
public class CraftingComponent
{
    public ItemInstance itemInstance;
    public GameObject craftingSpaceObject;

    public virtual void  Swap ( CraftingComponent other   )   
    {
        var backup = new CraftingComponent();
        backup.itemInstance = itemInstance;
        backup.craftingSpaceObject = craftingSpaceObject;
        itemInstance = other.itemInstance;
        craftingSpaceObject = other.craftingSpaceObject;
        other.itemInstance = backup.itemInstance;
        other.craftingSpaceObject = backup.craftingSpaceObject;
    }
}
