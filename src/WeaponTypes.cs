/*
 * Weapon names as compile-time aliases of ItemType codes; each equals the item code it names.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class WeaponTypes
{
	public const int dagger = ItemType.shortsword;
	public const int greatSword = ItemType.axe;
	public const int rapier = ItemType.mace;
	public const int longSword = ItemType.longsword;
}
