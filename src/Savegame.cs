/*
 * Plain serializable data class whose public fields a serializer reads and writes; it has no
 * methods.
 */
using System;
using UnityEngine;

[Serializable]
public class Savegame {
    public Character character;
    public UnityScript.Lang.Array inventoryItems;
    public int[] hotKeys;
    public string[] hotKeyItemNames;
    public int[] equipmentSlots;

    public World world;
}
