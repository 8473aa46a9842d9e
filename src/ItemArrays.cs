/*
 * Holds the Inspector-filled catalogs used for item generation. These are premade items in five
 * numbered groups per kind, world, inventory and in-hand prefabs, word lists, and textures grouped
 * by kind and by suffix 1 to 5. Start empties the static randomized arrays, which every instance
 * shares, and caches WorldFunctions. Both lookups scan the active floor's worldItems by id.
 */
using UnityEngine;

[System.Serializable]
public class ItemArrays : MonoBehaviour
{
	/// <summary>
	/// Uses the ItemArray element type, unlike the Item arrays below it.
	/// </summary>
	public ItemArray[] legendaryItems;
	public Item[] keys;
	public Item[] meleeWeaponsPremadet1;
	public Item[] meleeWeaponsPremadet2;
	public Item[] meleeWeaponsPremadet3;
	public Item[] meleeWeaponsPremadet4;
	public Item[] meleeWeaponsPremadet5;
	/// <summary>
	/// Static, so a single array is shared by every instance; each Start replaces it with an empty
	/// one and drops anything added earlier.
	/// </summary>
	[System.NonSerialized]
	public static UnityScript.Lang.Array meleeWeaponsRandomized;
	
	public Item[] wandsPremadet1;
	public Item[] wandsPremadet2;
	public Item[] wandsPremadet3;
	public Item[] wandsPremadet4;
	public Item[] wandsPremadet5;
	[System.NonSerialized]
	public static UnityScript.Lang.Array wandsRandomized;
	
	public Item[] consumablesPremade;
	[System.NonSerialized]
	public static UnityScript.Lang.Array consumablesRandomized;
	
	public Item[] equipmentPremadet1;
	public Item[] equipmentPremadet2;
	public Item[] equipmentPremadet3;
	public Item[] equipmentPremadet4;
	public Item[] equipmentPremadet5;
	[System.NonSerialized]
	public static UnityScript.Lang.Array armorRandomized;
	
	public Item[] partsPremade;
	[System.NonSerialized]
	public static UnityScript.Lang.Array partsRandomized;
	
	public GameObject[] worldItemPrefabs;
	
	public GameObject[] inventoryItemPrefabs;
	public GameObject[] weaponInHandItemPrefabs;
	
	/// <summary>
	/// These counters are static and are shared like the randomized arrays.
	/// </summary>
	[System.NonSerialized]
	public static int worldItemCount;
	/// <summary>
	/// Instance field, unlike the counts on either side of it; Start creates it empty.
	/// </summary>
	public UnityScript.Lang.Array inventoryItems;
	[System.NonSerialized]
	public static int inventoryItemCount;

	/// <summary>
	/// Words1, Words2 and WordsComplete hold the Words type, while Words3 holds plain strings.
	/// </summary>
	public Words[] Words1;
	public Words[] Words2;
	public string[] Words3;
	public Words[] WordsComplete;
	
	public string[] WordsMen;
	public string[] WordsWomen;
	public string[] WordsPlaces;
	public string[] WordsEvents;
	public string[] WordsObjectives;
	public string[] WordsDungeons;
	
	/// <summary>
	/// From here, texture arrays follow the item kinds, and each kind is split by suffix 1 to 5.
	/// </summary>
	public Texture2D[] TexConsumables;
	
	public Texture2D[] TexLongswordsT1;
	public Texture2D[] TexLongswordsT2;
	public Texture2D[] TexLongswordsT3;
	public Texture2D[] TexLongswordsT4;
	public Texture2D[] TexLongswordsT5;
	
	public Texture2D[] TexShortswordsT1;
	public Texture2D[] TexShortswordsT2;
	public Texture2D[] TexShortswordsT3;
	public Texture2D[] TexShortswordsT4;
	public Texture2D[] TexShortswordsT5;
	
	public Texture2D[] TexAxesT1;
	public Texture2D[] TexAxesT2;
	public Texture2D[] TexAxesT3;
	public Texture2D[] TexAxesT4;
	public Texture2D[] TexAxesT5;
	
	public Texture2D[] TexMacesT1;
	public Texture2D[] TexMacesT2;
	public Texture2D[] TexMacesT3;
	public Texture2D[] TexMacesT4;
	public Texture2D[] TexMacesT5;
	
	/// <summary>
	/// Wands, chests, pants, gloves, boots and shoulders use the Textures element type; the other
	/// kinds hold Texture2D directly.
	/// </summary>
	public Textures[] TexWandsT1;
	public Textures[] TexWandsT2;
	public Textures[] TexWandsT3;
	public Textures[] TexWandsT4;
	public Textures[] TexWandsT5;
	
	public Textures[] TexChestsT1;
	public Textures[] TexChestsT2;
	public Textures[] TexChestsT3;
	public Textures[] TexChestsT4;
	public Textures[] TexChestsT5;
	
	public Texture2D[] TexHelmetsT1;
	public Texture2D[] TexHelmetsT2;
	public Texture2D[] TexHelmetsT3;
	public Texture2D[] TexHelmetsT4;
	public Texture2D[] TexHelmetsT5;
	
	public Textures[] TexPantsT1;
	public Textures[] TexPantsT2;
	public Textures[] TexPantsT3;
	public Textures[] TexPantsT4;
	public Textures[] TexPantsT5;
	
	public Textures[] TexGlovesT1;
	public Textures[] TexGlovesT2;
	public Textures[] TexGlovesT3;
	public Textures[] TexGlovesT4;
	public Textures[] TexGlovesT5;
	
	public Textures[] TexBootsT1;
	public Textures[] TexBootsT2;
	public Textures[] TexBootsT3;
	public Textures[] TexBootsT4;
	public Textures[] TexBootsT5;
	
	public Textures[] TexShouldersT1;
	public Textures[] TexShouldersT2;
	public Textures[] TexShouldersT3;
	public Textures[] TexShouldersT4;
	public Textures[] TexShouldersT5;
	
	public Texture2D[] TexRingsT1;
	public Texture2D[] TexRingsT2;
	public Texture2D[] TexRingsT3;
	public Texture2D[] TexRingsT4;
	public Texture2D[] TexRingsT5;
	
	public Texture2D[] TexAmuletsT1;
	public Texture2D[] TexAmuletsT2;
	public Texture2D[] TexAmuletsT3;
	public Texture2D[] TexAmuletsT4;
	public Texture2D[] TexAmuletsT5;
	
	/// <summary>
	/// The texture groups from here on are named after weapon pieces such as blades, hilts, gems,
	/// guards, heads and shafts.
	/// </summary>
	public Texture2D[] TexShortbladesT1;
	public Texture2D[] TexShortbladesT2;
	public Texture2D[] TexShortbladesT3;
	public Texture2D[] TexShortbladesT4;
	public Texture2D[] TexShortbladesT5;
	
	public Texture2D[] TexLongbladesT1;
	public Texture2D[] TexLongbladesT2;
	public Texture2D[] TexLongbladesT3;
	public Texture2D[] TexLongbladesT4;
	public Texture2D[] TexLongbladesT5;
	
	public Texture2D[] TexHiltsT1;
	public Texture2D[] TexHiltsT2;
	public Texture2D[] TexHiltsT3;
	public Texture2D[] TexHiltsT4;
	public Texture2D[] TexHiltsT5;
	
	public Texture2D[] TexGemsT1;
	public Texture2D[] TexGemsT2;
	public Texture2D[] TexGemsT3;
	public Texture2D[] TexGemsT4;
	public Texture2D[] TexGemsT5;
	
	public Texture2D[] TexGuardsT1;
	public Texture2D[] TexGuardsT2;
	public Texture2D[] TexGuardsT3;
	public Texture2D[] TexGuardsT4;
	public Texture2D[] TexGuardsT5;
	
	public Texture2D[] TexMiscPartsT1;
	public Texture2D[] TexMiscPartsT2;
	public Texture2D[] TexMiscPartsT3;
	public Texture2D[] TexMiscPartsT4;
	public Texture2D[] TexMiscPartsT5;
	
	public Texture2D[] TexAxeheadsT1;
	public Texture2D[] TexAxeheadsT2;
	public Texture2D[] TexAxeheadsT3;
	public Texture2D[] TexAxeheadsT4;
	public Texture2D[] TexAxeheadsT5;
	
	public Texture2D[] TexMaceheadsT1;
	public Texture2D[] TexMaceheadsT2;
	public Texture2D[] TexMaceheadsT3;
	public Texture2D[] TexMaceheadsT4;
	public Texture2D[] TexMaceheadsT5;
	
	public Texture2D[] TexShaftsT1;
	public Texture2D[] TexShaftsT2;
	public Texture2D[] TexShaftsT3;
	public Texture2D[] TexShaftsT4;
	public Texture2D[] TexShaftsT5;
	
	/// <summary>
	/// Typed as Component, though Start stores the WorldFunctions found on GlobalFunctions in it.
	/// </summary>
	Component worldFunctions;
	
	public GameObject globalFunctions;
	
	/// <summary>
	/// Any entries added to the static arrays before this Start runs are lost when it resets them.
	/// </summary>
	public void  Start()
	{
		meleeWeaponsRandomized = new UnityScript.Lang.Array();
		consumablesRandomized = new UnityScript.Lang.Array();
		wandsRandomized = new UnityScript.Lang.Array();
		armorRandomized = new UnityScript.Lang.Array();
		partsRandomized = new UnityScript.Lang.Array();
		
		// If no GameObject is named GlobalFunctions, Find returns null and this line throws.
		worldFunctions = GameObject.Find("GlobalFunctions").GetComponent<WorldFunctions>();
		
		inventoryItems = new UnityScript.Lang.Array();
	}
	
	public Item FindWorldItem (int iD)
	{
		// Linear scan where the first instance with a matching iD wins, so duplicate ids hide
		// later entries; no match returns null.
		foreach(ItemInstance o in WorldFunctions.activeFloor.worldItems)
		{
			if(o.iD==iD)
			{
				return o.item;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Uses the same scan as FindWorldItem but returns the whole ItemInstance instead of only its
	/// item.
	/// </summary>
	public ItemInstance FindWorldItemInstance (int iD)
	{
		foreach(ItemInstance o in WorldFunctions.activeFloor.worldItems)
		{
			if(o.iD==iD)
			{
				return o;
			}
		}
		return null;
	}
}
