/// <summary>
/// Serializable data for items, crafting-map entries and placed item instances, each with a Clone
/// that builds a separate copy. Item.Clone copies the scalar fields and rebuilds every array. It
/// clones each Modifier and, when freeCrafted is set, each CraftingMapItem, whose own Clone clones
/// its Item in turn. ItemInstance.Clone also clones its Item but drops the scene object. Texture
/// and skill entries are shared by reference; only their containers are new.
/// </summary>
[System.Serializable]
public class Item
	{
	public string name;
	public int iD;
	public int level;
	public Modifier[] modifiers;
	public int type;
	public UnityEngine.Texture2D[] textures;
	public  int textureIndex;
	public UnityEngine.Vector2 inventoryDimensions;

	public int damageMin;
	public int damageMax;
	public float speed;
	public int manaCost;
	public float accuracy;
	public float recoil;
	public float recoilRecovery;
	public int tier;	
	public int damageType;
	public bool freeCrafted;
	/// <summary>
	/// Left out of serialization. Clone reads this field only when freeCrafted is true; otherwise
	/// the copy's map stays null.
	/// </summary>
	[System.NonSerialized]
	public CraftingMapItem[] craftingMap;
	public int charges;
	public Modifier[] requirements;
	public int fireDamageMin;
	public int fireDamageMax;
	public float fireDamageProcChance;
	public int iceDamageMin;
	public int iceDamageMax;
	public float iceDamageProcChance;
	public float goodness;
	public UnityEngine.Vector3[] specialModifiers;
	public UnityScript.Lang.Array skills;
	public int w1;
	public int w2;
	public int w3;
	public Item()
		{
		}
	public virtual Item Clone()
		{
		Item item = new Item();
		item.name = name;
		item.iD = iD;
		item.level = level;
		// Lengths are read without a null check, so modifiers and requirements must be non-null
		// arrays (empty is fine). Each entry is cloned, so editing a copy's modifier leaves the
		// source untouched.
		item.modifiers = new Modifier[modifiers.Length];
		if (modifiers.Length > 0)
			for (int i = 0; i < modifiers.Length; i++)
				item.modifiers[i] = modifiers[i].Clone();
		item.requirements = new Modifier[requirements.Length];
		if (requirements.Length > 0)
			for (int i = 0; i < requirements.Length; i++)
				item.requirements[i] = requirements[i].Clone();
		item.type = type;

		// Only the texture references are copied. A null source array becomes five null slots, so
		// textureIndex values 0 to 4 stay in range on the copy.
		if (textures != null)
			{
			item.textures = new UnityEngine.Texture2D[textures.Length];
			for (int i = 0; i < textures.Length; i++)
				item.textures[i] = textures[i];
			}
		else
			item.textures = new UnityEngine.Texture2D[5];		
		item.textureIndex = textureIndex;
		item.inventoryDimensions = new UnityEngine.Vector2(inventoryDimensions.x, inventoryDimensions.y);


		item.damageMin = damageMin;
		item.damageMax = damageMax;
		item.speed = speed;
		item.manaCost = manaCost;
		item.accuracy = accuracy;
		item.recoil = recoil;
		item.recoilRecovery = recoilRecovery;
		item.tier = tier;
		item.damageType = damageType;
		item.freeCrafted = freeCrafted;
		// This recurses: each map entry clones its Item, which clones its own map if that item is
		// also freeCrafted, so the whole nested crafting tree is duplicated.
		if (freeCrafted)
			{
			item.craftingMap = new CraftingMapItem[craftingMap.Length];
			for (int i = 0; i < craftingMap.Length; i++)
				item.craftingMap[i] = craftingMap[i].Clone();
			}
		item.charges = charges;
		item.fireDamageMin = fireDamageMin;
		item.fireDamageMax = fireDamageMax;
		item.fireDamageProcChance = fireDamageProcChance;
		item.iceDamageMin = iceDamageMin;
		item.iceDamageMax = iceDamageMax;
		item.iceDamageProcChance = iceDamageProcChance;
		item.goodness = goodness;
		// A new array is built, so later writes to the copy's vectors never reach the source
		// array.
		item.specialModifiers = new UnityEngine.Vector3[specialModifiers.Length];
		for (int j =0; j < specialModifiers.Length; j++)
			{
			item.specialModifiers[j].x = specialModifiers[j].x;
			item.specialModifiers[j].y = specialModifiers[j].y;
			item.specialModifiers[j].z = specialModifiers[j].z;
			}
		// The copy always gets a non-null skills array. The pushed entries are the same objects as
		// in the source.
		if (skills != null)
			{
			item.skills = new UnityScript.Lang.Array();
			for (int j = 0; j < skills.length; j++)
				item.skills.Push(skills[j]);
			}
		else
			item.skills = new UnityScript.Lang.Array();
		item.w1 = w1;
		item.w2 = w2;
		item.w3 = w3;
		
		return item;
		}
	}
[System.Serializable]
public class CraftingMapItem
	{
	/// <summary>
	/// Not serialized. Clone calls item.Clone, so item must be set before cloning.
	/// </summary>
	[System.NonSerialized]
	public Item item;
	public int type;
	public UnityEngine.Vector3 position;
	public float rotation;
	public CraftingMapItem()
		{
		}
	public virtual CraftingMapItem Clone()
		{
		CraftingMapItem craftingMapItem = new CraftingMapItem();
		craftingMapItem.item = item.Clone();
		craftingMapItem.type = type;
		craftingMapItem.position = new UnityEngine.Vector3(position.x, position.y, position.z);
		craftingMapItem.rotation = rotation;
		return craftingMapItem;
		}
	}

[System.Serializable]
public class ItemInstance
	{
	public Item item;
	public int iD;
	public UnityEngine.Vector3 position;
	public UnityEngine.GameObject @object;
	public bool notActuallyInWorld;
	public ItemInstance()
		{
		}
	public virtual ItemInstance Clone()
		{
		ItemInstance itemInstance = new ItemInstance();
		itemInstance.item = item.Clone();
		itemInstance.iD = iD;
		itemInstance.position = new UnityEngine.Vector3(position.x, position.y, position.z);
		// Cleared so the copy is not tied to the source's scene object.
		itemInstance.@object = null;
		itemInstance.notActuallyInWorld = notActuallyInWorld;
		return itemInstance;
		}
	}

/// <summary>
/// Plain serializable data holder with no behaviour of its own.
/// </summary>
[System.Serializable]
public class JerkData
	{
	public UnityEngine.AnimationCurve curveX;
	public UnityEngine.AnimationCurve curveY;
	public UnityEngine.AnimationCurve curveZ;
	public UnityEngine.Vector3 maxRotations;
	public float durationMultiplier;
	public JerkData()
		{
		}
	}
