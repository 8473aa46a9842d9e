/*
 * Item type codes as named integer constants, reused by WeaponTypes.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class ItemType
{
	public const int shortsword = 1;
	public const int axe = 2;
	public const int mace = 3;
	public const int longsword = 16;
}
