/*
 * Builds item instances for the active floor and turns them into world GameObjects. Generated
 * items get randomized names, textures, damage, requirements, modifiers and skills. Each Create
 * method raises the active character's itemSpawnCount, uses it as the new ID, appends an
 * ItemInstance to WorldFunctions.activeFloor.worldItems and returns the ID; Spawn then finds that
 * ID, instantiates a prefab and hands the item to its Pickupable. The Spawn cluster methods pick
 * types and tiers through GetRandomLootItemType and GetBracketTier, create and spawn several
 * items, then push them with impulses. SetItemArrays and SetSkillArrays must run before any
 * creation call, and several callers read the newest item at the end of worldItems, so that list's
 * append order matters.
 */
using UnityEngine;
using System;
using UnityScript.Lang;


		/// <summary>
		/// Unity component that holds the designer-set tables used by item generation: templates,
		/// curves, type lists and drop rates. One static ItemArrays is shared by every instance,
		/// while the skill category tables belong to each instance.
		/// </summary>
		[System.Serializable]
public class ItemFunctions : MonoBehaviour
{
	/// <summary>
	/// Item type numbers that GetRandomType, GetRandomLootItemType and SpawnRandomComponent treat
	/// as components; IsSellableType also accepts them.
	/// </summary>
	public int[] componentTypes;
	/// <summary>
	/// Chance, indexed by loot bracket, that SpawnRandomCluster and SpawnRandomSingle add a random
	/// potion to what they drop.
	/// </summary>
	public float[] potionDropRates;
	/// <summary>
	/// Per floor type index, the prop prefabs SpawnLootCrateCluster places on crate positions left
	/// over after items and potions.
	/// </summary>
	public GameObjects[] fillerPrefabsByFloorType;
	/// <summary>
	/// Item types SpawnPotDrop picks from, with equal odds, for its trinket roll.
	/// </summary>
	private int[] trinketTypes = new int[]
	{
		5,
		6,
		14,
		15
	};
	/// <summary>
	/// Maps dungeon progress in 0..1 to a value that GetBracketTier multiplies by 5, clamps to 2..5
	/// and rounds to get the highest allowed tier.
	/// </summary>
	public AnimationCurve qualityDungeonProgressCap;

	public Texture2D amazonQueenBodyTex;
	/// <summary>
	/// Templates that SpawnAmazonBody passes to Create: the corpse when dead is true, the other one
	/// otherwise.
	/// </summary>
	public Item amazonQueenCorpseItem;
	public Item amazonQueenUnconsciousItem;

	/// <summary>
	/// Skill addresses sorted by each skill's category field, stored as (tree index, skill index
	/// inside that tree); RoundUpSkills fills them from skillArrays.
	/// </summary>
	private Vector2[] category1Skills;
	private Vector2[] category2Skills;
	private Vector2[] category3Skills;

	/// <summary>
	/// Goodness cost of one skill per category, index 0..2 for categories 1..3. AddRandomSkills
	/// counts how many of each category a budget buys and subtracts the cost for each skill it
	/// places.
	/// </summary>
	public float[] skillCategoryGoodnessCost;
	/// <summary>
	/// Cap on distinct skill entries per item; raising the count of a skill the item already has is
	/// not limited by it.
	/// </summary>
	public int maxSkillsAmountPerItem;

	/// <summary>
	/// Static, so one table set serves every instance. It is set through SetItemArrays and read by
	/// almost every method here.
	/// </summary>
	[System.NonSerialized]
	public static ItemArrays arrays;
		

	public GameObject databases;
	/// <summary>
	/// Parent transform for every spawned item and filler prop.
	/// </summary>
	public GameObject worldItems;
	public GlobalGameControls globalGameControls;

	/// <summary>
	/// Component references: characterData, crafting and worldFunctions are fetched in Awake,
	/// skillArrays comes from SetSkillArrays. characterData supplies the active character's spawn
	/// counter, level, floor and luck.
	/// </summary>
	CharacterData characterData;
	Crafting crafting;
	SkillArrays skillArrays;

	/// <summary>
	/// Parallel arrays: the same random index picks a requirement's attribute string and its enum,
	/// so both must have the same length and order.
	/// </summary>
	public string[] basicAttributes;
	public MoAtt[] basicAttributesEnum;

	/// <summary>
	/// One tier curve for each loot bracket 0..3; GetBracketTier samples the chosen curve at a
	/// uniform random value and rounds the result.
	/// </summary>
	public AnimationCurve tierCurveBracket0;
	public AnimationCurve tierCurveBracket1;
	public AnimationCurve tierCurveBracket2;
	public AnimationCurve tierCurveBracket3;

	/// <summary>
	/// Holds mapSpawnedThisFloor, the once-per-floor flag that SpawnMap reads and sets.
	/// </summary>
	WorldFunctions worldFunctions;

	/// <summary>
	/// Armor total built by FillArmorMaxLookUpTable, which adds every baseArmorModifiers change
	/// onto the value already held here.
	/// </summary>
	int baseArmorMax;

	/// <summary>
	/// Fixed items cloned by CreateGeneralPremade and by the jellyman flask methods, which use
	/// index 4 plus their argument.
	/// </summary>
	public Item[] generalPremadeItems;
	/// <summary>
	/// -1 means no premade is pending. CreateGeneralPremade sets it for exactly one
	/// CreateRandomized call, which resets it to -1 before returning.
	/// </summary>
	int currentPremadeIndex = -1;
	/// <summary>
	/// Texture sets that SetItemTexturesFromIndex uses when an item's textureIndex is negative,
	/// indexed by its absolute value.
	/// </summary>
	public Textures[] premadeTextures;

	/// <summary>
	/// Base items cloned by CreateRandomized, indexed by item type; wands clone from
	/// wandTemplateItems instead, at a random index 0..5.
	/// </summary>
	public Item[] templateItems;
	public Item[] wandTemplateItems;

	/// <summary>
	/// Chance per tier, at index tier-1, that a generated name gets a third word.
	/// </summary>
	public float[] tierWord3Probabilities;


	/// <summary>
	/// Knockback modifier given to wands built from template 1. CreateRandomized adds tier times
	/// kineticWandKnockbackPerTier to its change, so with the default of 5 a tier 3 wand gains 15.
	/// </summary>
	public Modifier baseKineticWandKnockback;
	public float kineticWandKnockbackPerTier = 5;

	/// <summary>
	/// Modifier given unchanged to wands built from template 3.
	/// </summary>
	public Modifier baseFirecWandKnockback;

	/// <summary>
	/// Lets RoundUpSkills print its category totals only once per component.
	/// </summary>
	bool printedAmountsYet = false;

	/// <summary>
	/// Subsets of the category tables that are allowed for the item type last passed to
	/// RoundUpEligibleSkills; AddRandomSkills draws from these. They are created in SetSkillArrays.
	/// </summary>
	UnityScript.Lang.Array category1SkillsActual;
	UnityScript.Lang.Array category2SkillsActual;
	UnityScript.Lang.Array category3SkillsActual;

	/// <summary>
	/// Pool of random stat modifiers that CreateModifier picks from.
	/// </summary>
	public Modifier[] baseModifiers;
	/// <summary>
	/// Default (x, y, z) for each special modifier index. Every generated item gets an array this
	/// long, all zero unless one entry is rolled.
	/// </summary>
	public Vector3[] baseSpecialModifiers;
	/// <summary>
	/// Per item type, the special modifier indices that type may roll.
	/// </summary>
	public Ints[] possibleSpecialModifiers;
	public float baseArmor = 10;
	/// <summary>
	/// Fixed armor modifiers, one each for the six armor types at indices 0 to 5;
	/// FillArmorMaxLookUpTable also sums them.
	/// </summary>
	public Modifier[] baseArmorModifiers;

	/// <summary>
	/// Caches sibling components. GetComponent only looks on this GameObject, so CharacterData,
	/// Crafting and WorldFunctions must sit on the same object.
	/// </summary>
	public virtual void Awake ()
	{
		characterData = (CharacterData)GetComponent (typeof(CharacterData));
		crafting = (Crafting)GetComponent (typeof(Crafting));

		worldFunctions = (WorldFunctions)GetComponent (typeof(WorldFunctions));
	}
	/// <summary>
	/// Attribute names indexed by enum value, read by GetAttributeStringFromEnum.
	/// </summary>
	public string[] attStringsByEnum;

	/// <summary>
	/// Restore amount per potion stage 1..5, at index stage-1, written into the first modifier of
	/// stage-based potions.
	/// </summary>
	float[] potionValueByTier = new float[]
	{
		20f,
		40f,
		75f,
		100,
		150
	};

	/// <summary>
	/// Its renderer's shader is copied onto each part sprite of a free-crafted item in Spawn.
	/// </summary>
	public GameObject inHandSpriteMaceHead;

	/// <summary>
	/// Starting scale of the container that holds a free-crafted item's parts, before it is divided
	/// by the type's relative scaling.
	/// </summary>
	Vector3 freeCraftedScale = new Vector3 (1.5f, 1.5f, 1.5f);

	/// <summary>
	/// Chance per bracket that SpawnRandomCluster gives its cluster any items at all.
	/// </summary>
	public float[] GetItemsAtAllChancePerBracket;

	/// <summary>
	/// Per-bracket curves: the money multiplier, and below it the tier falloff for later items in a
	/// cluster and the extra item amount.
	/// </summary>
	public AnimationCurve[] bracketMoneyMultiCurves;
	public AnimationCurve[] lootClusterTierCurves;

	public AnimationCurve[] extraItemAmountCurves;

	/// <summary>
	/// Item type lists used by the random type pickers; they set the mix of weapon, armor and
	/// component drops.
	/// </summary>
	public int[] weaponTypes;

	public int[] armorTypes;

	/// <summary>
	/// Impulse size for tossed items, and the spread of the random jitter added on x and z, and
	/// upward in some methods.
	/// </summary>
	public float itemTossSpeed = 100;
	public float itemTossVariance = 10;

	/// <summary>
	/// Chance per SpawnRandomCluster call to try a map; SpawnMap still allows only one map per
	/// floor.
	/// </summary>
	public float mapDropRate = 1;


	/// <summary>
	/// When no random world is generated, sets up a fresh floor with an empty item list and drops a
	/// fixed spread of items, potions, money and flasks at set coordinates. arrays must already be
	/// set through SetItemArrays, and the active character must exist, because every Create call
	/// raises its spawn counter.
	/// </summary>
	public virtual void Start ()
	{
		if (!globalGameControls.generateRandomWorld) {
			// The new Floor replaces whatever was active, so every following Create appends into
			// this empty list.
			WorldFunctions.activeFloor = new Floor();
			WorldFunctions.activeFloor.worldItems = new UnityScript.Lang.Array();
			// Each line creates the item first, which appends it and returns its ID, and Spawn
			// then looks that ID up to place it.
			Spawn(new Vector3(0x46, 0x64, -20), Create (arrays.wandsPremadet3[0]));
			Spawn(new Vector3(0, 0x64, -20), Create (arrays.wandsPremadet3[1]));
			Spawn(new Vector3(-5, 0x64, -20), Create (arrays.wandsPremadet3[2]));
			
			// CreateGeneralPremade(1, 1) makes these clones of generalPremadeItems[1] put through
			// the tier 1 roll, which replaces their modifiers with the rolled ones.
			Spawn(new Vector3(-5, 0x64, -120), CreateGeneralPremade(1, 1));
			Spawn(new Vector3(-5, 0x64, -135), CreateGeneralPremade(1, 1));
			Spawn(new Vector3(-5, 0x64, -155), CreateGeneralPremade(1, 1));
			Spawn(new Vector3(10, 0x64, 70), Create (arrays.equipmentPremadet5[0]));
			Spawn(new Vector3(10, 0x64, 120), Create (arrays.equipmentPremadet1[0]));
			Spawn(new Vector3(-10, 0x64, 20), Create (arrays.consumablesPremade[3]));
			Spawn(new Vector3(-10, 0x64, 0), Create (arrays.consumablesPremade[3]));
			Spawn(new Vector3(-10, 0x8c, 0), Create (arrays.consumablesPremade[7]));
			Spawn(new Vector3(-10, 0x8c, 5), Create (arrays.consumablesPremade[7]));
			Spawn(new Vector3(-10, 0x8c, 10), Create (arrays.consumablesPremade[7]));
			Spawn(new Vector3(20, 0x8c, 15), Create (arrays.consumablesPremade[20]));
			Spawn(new Vector3(30, 0x8c, 15), Create (arrays.consumablesPremade[0x15]));
			Spawn(new Vector3(40, 0x8c, 15), Create (arrays.consumablesPremade[0x16]));
			
			// The CreatePotion argument picks the premade range: 0 uses entries 0..4 and 1 uses
			// entries 5..9, each chosen by the character's level stage.
			Spawn(new Vector3(-10, 0x8c, -100), CreatePotion(1));
			Spawn(new Vector3(-10, 0x8c, -120), CreatePotion(1));
			Spawn(new Vector3(-10, 0x8c, -140), CreatePotion(0));
			
			// CreateRandomized takes a type number and a tier; tier 5 draws a legendary of that
			// type instead of a template.
			Spawn(new Vector3(-20, 0x8c, -15), CreateRandomized(0x10, 2));
			Spawn(new Vector3(-30, 0x8c, -15), CreateRandomized(4, 1));
			Spawn(new Vector3(-40, 0x8c, -15), CreateRandomized(4, 1));
			Spawn(new Vector3(-40, 0x8c, -25), CreateRandomized(4, 1));
			Spawn(new Vector3(-40, 0x8c, -35), CreateRandomized(4, 2));
			Spawn(new Vector3(-50, 0x8c, -15), CreateRandomized(9, 5));
			Spawn(new Vector3(-60, 0x8c, -15), CreateRandomized(4, 2));
			Spawn(new Vector3(-70, 0x8c, -15), CreateRandomized(3, 1));
			Spawn(new Vector3(-70, 0x8c, 0), CreateRandomized(1, 2));
			Spawn(new Vector3(-90, 0x8c, 0), CreateRandomized(0x10, 3));
			Spawn(new Vector3(-40, 0x8c, -5), CreateRandomized(2, 1));
			Spawn(new Vector3(-40, 0x8c, -5), CreateRandomized(0x12, 1));
			Spawn(new Vector3(-40, 0x8c, -5), CreateRandomized(0x16, 2));
			// Money is premade consumable 9 plus the tier, here entry 13, with the amount written
			// into its first modifier.
			SpawnMoney(new Vector3(60, 0x8c, 30), 0x7d0, 4);

			// Flasks come from generalPremadeItems[5] and [6].
			SpawnJellymanFlask(new Vector3(-40, 0x8c, 0x12c), 1);
			SpawnJellymanFlask(new Vector3(0, 0x8c, 0x12c), 2);
		}
	}

	/// <summary>
	/// Logs the tier cap GetBracketTier would use at progress 0, 0.1, up to 0.9, with the same
	/// clamp to 2..5 and rounding. str starts as null, which string concatenation treats as empty
	/// text.
	/// </summary>
	public virtual void PrintDungeonProgressToTierCap(){
		float cap;
		string str = null;
		for (int i = 0; i < 10; i++) {
			cap = qualityDungeonProgressCap.Evaluate(UnityBuiltins.parseFloat(i) / 10);
			str = str + " , i:"+Mathf.RoundToInt(Mathf.Clamp(cap * 5, 2, 5));
		}
		print(str);
	}

	/// <summary>
	/// Creates six random tier 1 wands (type 4) along the player's forward direction, from 20 to 70
	/// units ahead.
	/// </summary>
	public virtual void MakeWandsForTesting(){
		Spawn(globalGameControls.player.transform.position + globalGameControls.player.transform.forward * 30, CreateRandomized(4, 1));
		Spawn(globalGameControls.player.transform.position + globalGameControls.player.transform.forward * 20, CreateRandomized(4, 1));
		Spawn(globalGameControls.player.transform.position + globalGameControls.player.transform.forward * 40, CreateRandomized(4, 1));
		Spawn(globalGameControls.player.transform.position + globalGameControls.player.transform.forward * 50, CreateRandomized(4, 1));
		Spawn(globalGameControls.player.transform.position + globalGameControls.player.transform.forward * 60, CreateRandomized(4, 1));
		Spawn(globalGameControls.player.transform.position + globalGameControls.player.transform.forward * 70, CreateRandomized(4, 1));
	}

	/// <summary>
	/// Replaces the static table set, so every instance sees the change.
	/// </summary>
	public virtual void SetItemArrays (ItemArrays iA)
	{
		ItemFunctions.arrays = iA;
	}

	/// <summary>
	/// Stores the skill trees and rebuilds the category tables. The eligible-skill lists are only
	/// created here, so AddRandomSkills, which clears and refills them, must not run before this.
	/// </summary>
	public virtual void SetSkillArrays (SkillArrays sA)
	{
		skillArrays = sA;

		RoundUpSkills ();

		category1SkillsActual = new UnityScript.Lang.Array ();
		category2SkillsActual = new UnityScript.Lang.Array ();
		category3SkillsActual = new UnityScript.Lang.Array ();
	}

	/// <summary>
	/// Linear search by ItemInstance.iD that returns the first matching index, or 0 when nothing
	/// matches. Every element must be an ItemInstance, or the cast throws.
	/// </summary>
	public virtual int ArrayFindItem (UnityScript.Lang.Array array, int iD)
	{
		for (int i = 0; i <= array.length-1; i++){
			if (((ItemInstance)array[i]).iD == iD){
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// Builds a name from word tables: a tier word from Words1[tier-1] and a type word from
	/// Words2[type], plus, for tiers below 5, an optional third word from Words3. Tier 5 uses one
	/// complete name from WordsComplete[type].
	/// </summary>
	public virtual string RandomName (int type, int tier)
	{
		string text = null;
		string text2 = null;
		string text3 = null;
		float num;
		// Tier 1 names get the third word with chance 0, so never; other tiers below 5 get it 90%
		// of the time.
		if (tier == 1){
			num = 0f;
		} else {
			num = 0.9f;
		}
		text = arrays.Words1[tier - 1].word[UnityEngine.Random.Range(0, arrays.Words1[tier - 1].word.Length)];
		text2 = arrays.Words2[type].word[UnityEngine.Random.Range(0, arrays.Words2[type].word.Length)];
		string result;
		if (tier < 5){
			text3 = arrays.Words3[UnityEngine.Random.Range(0, arrays.Words3.Length)];
			if (UnityEngine.Random.value < num){
				result = text + " " + text2 + " " + text3;
			} else {
				result = text + " " + text2;
			}
		} else {
			result = arrays.WordsComplete[type].word[UnityEngine.Random.Range(0, arrays.WordsComplete[type].word.Length)];
		}
		return result;
	}
		
	/// <summary>
	/// Clones a fixed item into a new ItemInstance with the next spawn ID and appends it to the
	/// active floor's worldItems without placing it; Spawn does the placing. SpawnMoney and
	/// AddJellymanFlaskToInv read the last list entry right after calling this, so they rely on the
	/// append.
	/// </summary>
	public virtual int Create (Item item)
	{
		ItemInstance itemInstance = null;
		// The counter is raised before use: if it was 41, the new ID is 42. IDs stay unique per
		// character as long as every creator goes through this counter.
		characterData.activeCharacter.itemSpawnCount++;
		itemInstance = new ItemInstance ();
		itemInstance.item = item.Clone ();
		itemInstance.iD = (int)characterData.activeCharacter.itemSpawnCount;
		WorldFunctions.activeFloor.worldItems.Push (itemInstance);
		return itemInstance.iD;
	}

	/// <summary>
	/// Adds each baseArmorModifiers change onto baseArmorMax, then returns a 100-entry table whose
	/// entry i is the armor max at level i+1. baseArmorMax is not reset first, so a second call
	/// starts from the sum left by the first.
	/// </summary>
	public virtual float[] FillArmorMaxLookUpTable ()
	{
		float[] array = new float[100];
		int i;
		i = 0;
		for (; i < baseArmorModifiers.Length; i++){
			// The cast truncates each partial sum to an int: 10 plus a change of 2.7 gives 12.
			baseArmorMax = (int)(baseArmorMax + baseArmorModifiers[i].change);
		}
		i = 0;
		for (; i < 100; i++){
			array[i] = GetArmorMaxForLevel (i + 1);
		}
		return array;
	}

	/// <summary>
	/// Scales baseArmorMax to the given level through GlobalGameControls.GetCurveAtCustomLevel.
	/// </summary>
	public virtual float GetArmorMaxForLevel (int lvl)
	{
		return globalGameControls.GetCurveAtCustomLevel (baseArmorMax, lvl);
	}

	/// <summary>
	/// Rebuilds a name from stored word indices: w1 into Words1[tier-1], w2 into Words2[type], and
	/// w3 into Words3 only when it is 0 or more. CreateRandomized stores -1 in w3 to mean no third
	/// word.
	/// </summary>
	public virtual string GetItemNameFromWs (int w1, int w2, int w3, int type, int tier)
	{
		string text = null;
		text = arrays.Words1[tier - 1].word[w1] + " " + arrays.Words2[type].word[w2];
		if (w3 >= 0){
			text = text + " " + arrays.Words3[w3];
		}
		return text;
	}
		
	/// <summary>
	/// Marks generalPremadeItems[ind] as pending and calls CreateRandomized with type 1. That call
	/// clones the premade instead of a template and clears the mark before returning.
	/// </summary>
	public virtual int CreateGeneralPremade (int ind, int tier)
	{
		currentPremadeIndex = ind;
		return CreateRandomized(1, tier);
	}

	/// <summary>
	/// Builds a randomized item of a type and a tier from 1 to 5, appends it to the floor and
	/// returns its ID for Spawn. It computes one goodness value from the tier, picks a base (a
	/// template, a pending premade, or a legendary at tier 5) and derives damage from that
	/// goodness. The same goodness then sets the attribute requirements, gem elemental damage,
	/// level, modifiers, special modifiers and skills.
	/// </summary>
	public virtual int CreateRandomized (int type, int tier)
	{
		int idx = 0;
		ItemInstance itemInstance = null;
		characterData.activeCharacter.itemSpawnCount++;
		itemInstance = new ItemInstance ();
		itemInstance.iD = (int)characterData.activeCharacter.itemSpawnCount;

		// Luck above 1 gives a chance of one extra modifier further down.
		float playerLuck = (float)characterData.GetLuck ();
		float dungeonGoodness;
		// Types 11, 20, 22 and 23 take goodness from the tier's curve at a custom dungeon level:
		// floor plus accumDLevel plus 1. Every other type uses GetCurveAt on the tier's entry in
		// itemTierGoodness.
		switch (type) {
		case 11:
		case 20:
		case 22:
		case 23:
			dungeonGoodness = globalGameControls.GetCurveForCustomDungeonLevel (globalGameControls.itemTierGoodness [tier - 1], (int)(characterData.activeCharacter.floor + characterData.activeCharacter.accumDLevel + 1));
			break;
		default:
			dungeonGoodness = globalGameControls.GetCurveAt (globalGameControls.itemTierGoodness [tier - 1]);
			break;
		}
		// Applies a variance roll: with randomModifierVariance 0.1, a goodness of 2 becomes a
		// value from 1.8 to 2.2. All later scaling uses this value, and most stats add a variance
		// roll of their own on top of it.
		dungeonGoodness *= (1 + UnityEngine.Random.Range (-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance));
		bool isWeapon = false;
		bool isMelee = false;

		// Three possible bases. A tier other than 5 with no pending premade gets a template plus a
		// rolled name and texture. A pending premade wins at any tier. The remaining case, tier 5,
		// gets a random legendary of the type.
		if (tier != 5 && currentPremadeIndex < 0) {
			//Regular items

			if(type != 4){
				itemInstance.item = templateItems[type].Clone();
			} else {
				// Rounding a float drawn from -0.499 to 5.499 gives 0..5, so one of six wand
				// templates. idx is kept because the wand texture group and the knockback modifier
				// depend on it.
				idx = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, 5.499f));
				itemInstance.item = wandTemplateItems[idx].Clone();
			}

			string itemName = "Something";

			// The word indices are stored on the item so that GetItemNameFromWs can rebuild the
			// name later.
			itemInstance.item.w1 = UnityEngine.Random.Range (0, arrays.Words1 [tier - 1].word.Length);
			itemInstance.item.w2 = UnityEngine.Random.Range (0, arrays.Words2 [type].word.Length);
			// With tierWord3Probabilities[tier-1] at 0.3, about three names in ten get a third
			// word; otherwise w3 is set to -1.
			if (UnityEngine.Random.value < tierWord3Probabilities [tier - 1]) {
				itemInstance.item.w3 = UnityEngine.Random.Range (0, arrays.Words3.Length);
			} else {
				itemInstance.item.w3 = -1;
			}

			itemName = GetItemNameFromWs (itemInstance.item.w1, itemInstance.item.w2, itemInstance.item.w3, type,tier);

			itemInstance.item.name = itemName;

			int index = 0;

			// Each case sizes the textures array to the slots its type uses and picks a random
			// texture set from the tier's list. The chosen index is saved as textureIndex so
			// SetItemTexturesFromIndex can restore the textures. A tier outside 1..4 leaves the
			// slots empty.
			switch (type) {

			case 1:	
				//Shortswords
				itemInstance.item.textures = new Texture2D[1];
				
				if(tier == 1){
					// Random.Range(-0.499, n - 0.501) rounded gives 0..n-1. For n = 4 the draw
					// spans -0.499 to 3.499, which rounds to 0, 1, 2 or 3 with nearly equal
					// widths. Every texture pick uses this pattern.
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexShortswordsT1.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexShortswordsT1[index];
				} else if (tier == 2){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexShortswordsT2.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexShortswordsT2[index];
				} else if (tier == 3){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexShortswordsT3.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexShortswordsT3[index];
				} else if (tier == 4){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexShortswordsT4.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexShortswordsT4[index];
				}

				// Weapon types have their damage reset to the per-type base values after the
				// switch.
				isWeapon = true;

				break;

			case 2:
				//Axes
				itemInstance.item.textures = new Texture2D[1];

				if(tier == 1){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexAxesT1.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexAxesT1[index];
				} else if (tier == 2){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexAxesT2.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexAxesT2[index];
				} else if (tier == 3){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexAxesT3.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexAxesT3[index];
				} else if (tier == 4){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexAxesT4.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexAxesT4[index];
				}

				isWeapon = true;

				break;

			case 3:
				//Maces
				itemInstance.item.textures = new Texture2D[1];
				
				if(tier == 1){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexMacesT1.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexMacesT1[index];
				} else if (tier == 2){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexMacesT2.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexMacesT2[index];
				} else if (tier == 3){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexMacesT3.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexMacesT3[index];
				} else if (tier == 4){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexMacesT4.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexMacesT4[index];
				}

				isWeapon = true;

				break;

			case 4:
				//Wands
				itemInstance.item.textures = new Texture2D[1];		
				
				if(tier == 1){
					// Wand textures are grouped by template: idx picks the group and index picks
					// the texture inside it.
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexWandsT1[idx].y.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexWandsT1[idx].y[index];
				} else if (tier == 2){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexWandsT2[idx].y.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexWandsT2[idx].y[index];
				} else if (tier == 3){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexWandsT3[idx].y.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexWandsT3[idx].y[index];
				} else if (tier == 4){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexWandsT4[idx].y.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexWandsT4[idx].y[index];
				}

				break;

			case 5:
				//Rings
				itemInstance.item.textures = new Texture2D[1];
				
				if(tier == 1){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexRingsT1.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexRingsT1[index];
				} else if (tier == 2){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexRingsT2.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexRingsT2[index];
				} else if (tier == 3){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexRingsT3.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexRingsT3[index];
				} else if (tier == 4){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexRingsT4.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexRingsT4[index];
				}

				break;

			case 6:
				//Amulets
				itemInstance.item.textures = new Texture2D[1];
				
				if(tier == 1){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexAmuletsT1.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexAmuletsT1[index];
				} else if (tier == 2){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexAmuletsT2.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexAmuletsT2[index];
				} else if (tier == 3){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexAmuletsT3.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexAmuletsT3[index];
				} else if (tier == 4){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexAmuletsT4.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexAmuletsT4[index];
				}

				break;

			case 7:
				//Helmets
				itemInstance.item.textures = new Texture2D[1];
				
				if(tier == 1){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexHelmetsT1.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexHelmetsT1[index];
				} else if (tier == 2){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexHelmetsT2.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexHelmetsT2[index];
				} else if (tier == 3){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexHelmetsT3.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexHelmetsT3[index];
				} else if (tier == 4){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexHelmetsT4.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexHelmetsT4[index];
				}
				
				break;

			case 8:
				//Shoulders
				itemInstance.item.textures = new Texture2D[2];
				
				if(tier == 1){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexShouldersT1.Length - 0.501f));
					// Two-slot types copy the first two textures of the chosen set, so each set
					// needs at least two.
					System.Array.Copy(arrays.TexShouldersT1[index].y, itemInstance.item.textures, 2);
				} else if (tier == 2){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexShouldersT2.Length - 0.501f));
					System.Array.Copy(arrays.TexShouldersT2[index].y, itemInstance.item.textures, 2);
				} else if (tier == 3){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexShouldersT3.Length - 0.501f));
					System.Array.Copy(arrays.TexShouldersT3[index].y, itemInstance.item.textures, 2);
				} else if (tier == 4){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexShouldersT4.Length - 0.501f));
					System.Array.Copy(arrays.TexShouldersT4[index].y, itemInstance.item.textures, 2);
				}

				break;

			case 9:
				//Boots
				itemInstance.item.textures = new Texture2D[2];
				
				if(tier == 1){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexBootsT1.Length - 0.501f));
					System.Array.Copy(arrays.TexBootsT1[index].y, itemInstance.item.textures, 2);
				} else if (tier == 2){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexBootsT2.Length - 0.501f));
					System.Array.Copy(arrays.TexBootsT2[index].y, itemInstance.item.textures, 2);
				} else if (tier == 3){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexBootsT3.Length - 0.501f));
					System.Array.Copy(arrays.TexBootsT3[index].y, itemInstance.item.textures, 2);
				} else if (tier == 4){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexBootsT4.Length - 0.501f));
					System.Array.Copy(arrays.TexBootsT4[index].y, itemInstance.item.textures, 2);
				}

				break;

			case 10:
				//Gloves
				itemInstance.item.textures = new Texture2D[5];
				
				if(tier == 1){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexGlovesT1.Length - 0.501f));
					// Gloves copy five textures, so every glove set needs at least five.
					System.Array.Copy(arrays.TexGlovesT1[index].y, itemInstance.item.textures, 5);
				} else if (tier == 2){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexGlovesT2.Length - 0.501f));
					System.Array.Copy(arrays.TexGlovesT2[index].y, itemInstance.item.textures, 5);
				} else if (tier == 3){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexGlovesT3.Length - 0.501f));
					System.Array.Copy(arrays.TexGlovesT3[index].y, itemInstance.item.textures, 5);
				} else if (tier == 4){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexGlovesT4.Length - 0.501f));
					System.Array.Copy(arrays.TexGlovesT4[index].y, itemInstance.item.textures, 5);
				}
				
				break;

			case 11:
				//Longblades
				itemInstance.item.textures = new Texture2D[1];
				
				if(tier == 1){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexLongbladesT1.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexLongbladesT1[index];
				} else if (tier == 2){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexLongbladesT2.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexLongbladesT2[index];
				} else if (tier == 3){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexLongbladesT3.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexLongbladesT3[index];
				} else if (tier == 4){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexLongbladesT4.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexLongbladesT4[index];
				}

				isWeapon = true;
				// Also marked melee, which applies baseComponentDmgMulti to its damage after
				// scaling.
				isMelee = true;

				break;

			case 12:
				//Hilts
				itemInstance.item.textures = new Texture2D[1];

				if(tier == 1){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexHiltsT1.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexHiltsT1[index];
				} else if (tier == 2){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexHiltsT2.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexHiltsT2[index];
				} else if (tier == 3){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexHiltsT3.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexHiltsT3[index];
				} else if (tier == 4){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexHiltsT4.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexHiltsT4[index];
				}
				
				break;

			case 13:
				//Guards
				itemInstance.item.textures = new Texture2D[1];
				
				if(tier == 1){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexGuardsT1.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexGuardsT1[index];
				} else if (tier == 2){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexGuardsT2.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexGuardsT2[index];
				} else if (tier == 3){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexGuardsT3.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexGuardsT3[index];
				} else if (tier == 4){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexGuardsT4.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexGuardsT4[index];
				}
				
				break;

			case 14:
				//Gems
				itemInstance.item.textures = new Texture2D[1];
				
				if(tier == 1){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexGemsT1.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexGemsT1[index];
				} else if (tier == 2){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexGemsT2.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexGemsT2[index];
				} else if (tier == 3){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexGemsT3.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexGemsT3[index];
				} else if (tier == 4){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexGemsT4.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexGemsT4[index];
				}
				
				break;
			case 15:
				//MiscParts
				itemInstance.item.textures = new Texture2D[1];
				
				if(tier == 1){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexMiscPartsT1.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexMiscPartsT1[index];
				} else if (tier == 2){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexMiscPartsT2.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexMiscPartsT2[index];
				} else if (tier == 3){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexMiscPartsT3.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexMiscPartsT3[index];
				} else if (tier == 4){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexMiscPartsT4.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexMiscPartsT4[index];
				}
				
				break;

			case 16:
				//Longsword
				itemInstance.item.textures = new Texture2D[1];
				
				if(tier == 1){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexLongswordsT1.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexLongswordsT1[index];
				} else if (tier == 2){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexLongswordsT2.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexLongswordsT2[index];
				} else if (tier == 3){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexLongswordsT3.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexLongswordsT3[index];
				} else if (tier == 4){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexLongswordsT4.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexLongswordsT4[index];
				}

				isWeapon = true;
				
				break;
			case 17:
				//Chest
				itemInstance.item.textures = new Texture2D[5];
				
				if(tier == 1){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexChestsT1.Length - 0.501f));
					// Chest copies the set's full length into a five-slot array, so a chest set
					// must hold no more than five textures.
					System.Array.Copy(arrays.TexChestsT1[index].y, itemInstance.item.textures, arrays.TexChestsT1[index].y.Length);
				} else if (tier == 2){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexChestsT2.Length - 0.501f));
					System.Array.Copy(arrays.TexChestsT2[index].y, itemInstance.item.textures, arrays.TexChestsT2[index].y.Length);
				} else if (tier == 3){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexChestsT3.Length - 0.501f));
					System.Array.Copy(arrays.TexChestsT3[index].y, itemInstance.item.textures, arrays.TexChestsT3[index].y.Length);
				} else if (tier == 4){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexChestsT4.Length - 0.501f));
					System.Array.Copy(arrays.TexChestsT4[index].y, itemInstance.item.textures, arrays.TexChestsT4[index].y.Length);
				}
				
				break;

			case 18:
				//Pants
				itemInstance.item.textures = new Texture2D[2];
				
				if(tier == 1){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexPantsT1.Length - 0.501f));
					System.Array.Copy(arrays.TexPantsT1[index].y, itemInstance.item.textures, 2);
				} else if (tier == 2){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexPantsT2.Length - 0.501f));
					System.Array.Copy(arrays.TexPantsT2[index].y, itemInstance.item.textures, 2);
				} else if (tier == 3){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexPantsT3.Length - 0.501f));
					System.Array.Copy(arrays.TexPantsT3[index].y, itemInstance.item.textures, 2);
				} else if (tier == 4){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexPantsT4.Length - 0.501f));
					System.Array.Copy(arrays.TexPantsT4[index].y, itemInstance.item.textures, 2);
				}
				
				break;
			case 20:
				//Shortblades
				itemInstance.item.textures = new Texture2D[1];
				
				if(tier == 1){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexShortbladesT1.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexShortbladesT1[index];
				} else if (tier == 2){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexShortbladesT2.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexShortbladesT2[index];
				} else if (tier == 3){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexShortbladesT3.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexShortbladesT3[index];
				} else if (tier == 4){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexShortbladesT4.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexShortbladesT4[index];
				}

				isWeapon = true;
				isMelee = true;

				break;
			case 22:
				//Axeheads
				itemInstance.item.textures = new Texture2D[1];
				
				if(tier == 1){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexAxeheadsT1.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexAxeheadsT1[index];
				} else if (tier == 2){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexAxeheadsT2.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexAxeheadsT2[index];
				} else if (tier == 3){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexAxeheadsT3.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexAxeheadsT3[index];
				} else if (tier == 4){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexAxeheadsT4.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexAxeheadsT4[index];
				}

				isWeapon = true;
				isMelee = true;
				
				break;
			case 23:
				//MaceHead
				itemInstance.item.textures = new Texture2D[1];
				
				if(tier == 1){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexMaceheadsT1.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexMaceheadsT1[index];
				} else if (tier == 2){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexMaceheadsT2.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexMaceheadsT2[index];
				} else if (tier == 3){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexMaceheadsT3.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexMaceheadsT3[index];
				} else if (tier == 4){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexMaceheadsT4.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexMaceheadsT4[index];
				}

				isWeapon = true;
				isMelee = true;
				
				break;

			case 24:
				//ShaftsT
				itemInstance.item.textures = new Texture2D[1];
				
				if(tier == 1){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexShaftsT1.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexShaftsT1[index];
				} else if (tier == 2){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexShaftsT2.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexShaftsT2[index];
				} else if (tier == 3){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexShaftsT3.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexShaftsT3[index];
				} else if (tier == 4){
					index = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.TexShaftsT4.Length - 0.501f));
					itemInstance.item.textures[0] = arrays.TexShaftsT4[index];
				}
				
				break;
			}

			// index holds the last texture pick, or 0 for types with no case in the switch.
			itemInstance.item.textureIndex = index;

		} else if (currentPremadeIndex >= 0) {
			// The premade keeps its own name and textures. isWeapon stays false here, so its
			// damage is scaled but not reset to the type's base values.
			itemInstance.item = generalPremadeItems[currentPremadeIndex].Clone();
		} else {
			//This is a legendary item: no variance
			itemInstance.item = arrays.legendaryItems[type].items[Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, arrays.legendaryItems[type].items.Length - 0.501f))].Clone ();
		}

		// Only freshly templated weapon types reach this with isWeapon true; their damage is
		// replaced by the per-type base before scaling.
		if (isWeapon) {
			itemInstance.item.damageMin = GlobalGameControls.itemsBaseDmgMin [type];
			itemInstance.item.damageMax = GlobalGameControls.itemsBaseDmgMax [type];
		}
		
		// Min and max each get their own variance roll on top of goodness and are truncated to
		// int: base 3..7 with goodness 2 and no variance gives 6..14.
		itemInstance.item.damageMin = (int) (itemInstance.item.damageMin * (dungeonGoodness * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance))));
		itemInstance.item.damageMax = (int) (itemInstance.item.damageMax * (dungeonGoodness * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance))));

		// Types 11, 20, 22 and 23 are also multiplied by baseComponentDmgMulti.
		if (isMelee) {
			itemInstance.item.damageMin = (int)(globalGameControls.baseComponentDmgMulti*itemInstance.item.damageMin);
			itemInstance.item.damageMax = (int)(globalGameControls.baseComponentDmgMulti*itemInstance.item.damageMax);
		}

		// Keeps min at least 1 and no higher than max. Mathf.Clamp tests the lower bound first, so
		// with max at 0 the result is still 1.
		itemInstance.item.damageMin = Mathf.Clamp (itemInstance.item.damageMin, 1, itemInstance.item.damageMax);

		//Item level reqs
		if (tier > 1) {
			// Requirements are only rolled above tier 1. minReq is the character level, maxReq is
			// baseAttributePointsPerLevel times level+1, and half is their midpoint. With 5 points
			// per level at level 3, max is 20, min is 3 and half is 11.
			int maxReq = (int)(globalGameControls.baseAttributePointsPerLevel*( characterData.activeCharacter.level + 1) );

			int minReq = characterData.activeCharacter.level;

			// The sum is already divided as integers, so FloorToInt only converts the value.
			int half = Mathf.FloorToInt((maxReq + minReq)/2); 

			int ss = 1;//second section max

			int st = 0;//second section min

			// st and ss are the lowest and highest requirement counts. Tier 2 has 0 or 1 on a coin
			// flip, with its max lowered to half; tier 3 has exactly 1, tier 4 has 1 or 2, and
			// tier 5 has 2 or 3.
			if(tier == 2){
				maxReq = half;
				if(UnityEngine.Random.value < 0.5f){
					st = 1;
				}
			} else {
				st = 1;
				if(tier == 4){
					ss = 2;
				} else if (tier == 5){
					ss = 3;
					st = 2; 
				}
			}

			int tryamount = st;

			// By default the lowest count is used. With chance itemMultiReqChance the count is
			// drawn from st..ss instead, since the int Range excludes its upper bound.
			if(UnityEngine.Random.value < globalGameControls.itemMultiReqChance){
				tryamount = UnityEngine.Random.Range(st, ss+1);
			}

			int whichatt;

			// tryamount can be 0 at tier 2, which gives an empty requirements array.
			itemInstance.item.requirements = new Modifier[tryamount];
			for (int r = 0; r < itemInstance.item.requirements.Length; r++) {
				itemInstance.item.requirements[r] = new Modifier();
				// Each requirement picks its attribute independently, so two requirements can name
				// the same attribute.
				whichatt = UnityEngine.Random.Range(0, basicAttributes.Length);
				itemInstance.item.requirements[r].attribute = basicAttributes[whichatt];
				itemInstance.item.requirements[r].attEnum = basicAttributesEnum[whichatt];
				// With several requirements each value is capped at half, otherwise at maxReq:
				// 3..11 against 3..20 in the example above.
				if(tryamount > 1){
					itemInstance.item.requirements[r].change = UnityEngine.Random.Range(minReq, half+1);
				} else {
					itemInstance.item.requirements[r].change = UnityEngine.Random.Range(minReq, maxReq+1);
				}
			}
		}

		float itemProgressTierBoost = 0;
		float devPlus = 0;

		// Gems get either fire or ice damage with even odds, and the other element is zeroed.
		// devPlus reads itemTierGoodness at index tier, one above the index used for goodness, and
		// scales the proc chance.
		if (type == 14) {
			itemProgressTierBoost = globalGameControls.GetCurveAtCustomLevel (globalGameControls.itemTierGoodness [Mathf.Clamp (tier - 1, 0, 1)], 1);
			devPlus = globalGameControls.itemTierGoodness[tier] ;
			
			if(UnityEngine.Random.value > 0.5f){
				// Fire damage starts from the template's own values, so a template with zero fire
				// damage stays at zero.
				itemInstance.item.fireDamageMin = (int) (itemInstance.item.fireDamageMin * (globalGameControls.baseElementalDamageMulti * dungeonGoodness * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance))));
				itemInstance.item.fireDamageMax = (int) (itemInstance.item.fireDamageMax * (globalGameControls.baseElementalDamageMulti * dungeonGoodness * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance))));
				
				itemInstance.item.iceDamageMin = 0;
				itemInstance.item.iceDamageMax = 0;
				
				itemInstance.item.fireDamageProcChance = globalGameControls.baseItemProcChance * devPlus * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance));
			} else {
				itemInstance.item.iceDamageMin = (int) (itemInstance.item.iceDamageMin * (globalGameControls.baseElementalDamageMulti * dungeonGoodness * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance))));
				itemInstance.item.iceDamageMax = (int) (itemInstance.item.iceDamageMax * (globalGameControls.baseElementalDamageMulti * dungeonGoodness * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance))));
				
				itemInstance.item.fireDamageMin = 0;
				itemInstance.item.fireDamageMax = 0;
				
				itemInstance.item.iceDamageProcChance = globalGameControls.baseItemProcChance * devPlus * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance));
			}
		}

		// Level is the estimated player level for the current floor, capped at the character's
		// level plus itemlevelReqMinus: an estimate of 12 at level 8 with an allowance of 2 gives
		// 10.
		itemInstance.item.tier = tier;
		itemInstance.item.level = globalGameControls.GetEstimatedPlayerLevelFromDungeonLevel (characterData.activeCharacter.floor);
		
		if (itemInstance.item.level > characterData.activeCharacter.level + globalGameControls.itemlevelReqMinus) {
			itemInstance.item.level = characterData.activeCharacter.level + globalGameControls.itemlevelReqMinus;
		}
		
		//Item specialModifiers fill
		
		itemInstance.item.specialModifiers = new Vector3[baseSpecialModifiers.Length];

		// Tiers other than 5 roll modifiers, special modifiers and skills; tier 5 keeps the base
		// item's modifiers and only rescales them.
		if(tier != 5){

			// Tier 1 starts with no random modifiers, tier 2 with 1 up to about half of
			// maxRandomModifiers, and higher tiers with 1 up to maxRandomModifiers.
			int modifierAmount = 0;
			if(tier > 1){
				if(tier == 2){
					modifierAmount = UnityEngine.Random.Range(1, Mathf.RoundToInt(globalGameControls.maxRandomModifiers/2)+1);
				} else {
					modifierAmount = (int)UnityEngine.Random.Range(1f, globalGameControls.maxRandomModifiers+1);
				}
			}
			
			// Luck of 1.25 gives a 25% chance of one more modifier; luck at or below 1 never adds
			// one.
			if(UnityEngine.Random.value < (playerLuck - 1) ){
				modifierAmount += 1;
			}
			
			// arm counts the fixed modifiers placed in aux, and modifierAmount grows by the same
			// count, so the random modifier loop still rolls the number chosen above. A tier 3
			// helmet that rolled 2 ends with amount 3 and arm 1: one armor modifier plus two
			// random ones, before any special modifier roll.
			int arm = 0;
			UnityScript.Lang.Array aux = new UnityScript.Lang.Array();
			
			// The chain sets isWeapon again for weapon types, which also covers a pending premade,
			// so the final damage floor applies to it. Armor types and two wand templates get a
			// fixed first modifier here.
			if(type == 1){
				//Shortswords
				isWeapon = true;
			} else if (type == 2) {
				//Axes
				isWeapon = true;
			} else if (type == 3) {
				//Maces
				isWeapon = true;
			} else if (type == 4) {
				//Wands
				if(idx == 1){
					// Wands from template 1 start with the kinetic knockback, which grows by
					// kineticWandKnockbackPerTier for each tier.
					aux.Push (baseKineticWandKnockback.Clone());
					arm = 1;
					modifierAmount++;
					((Modifier)aux[0]).change = ((Modifier)aux[0]).change + (tier * kineticWandKnockbackPerTier);
				} else if (idx == 3){
					// Wands from template 3 start with their knockback modifier unchanged.
					aux.Push (baseFirecWandKnockback.Clone());
					arm = 1;
					modifierAmount++;
				}
			} else if (type == 7) {
				//Helmets
				aux.Push(baseArmorModifiers[0].Clone());
				((Modifier)aux[0]).change = ((Modifier)aux[0]).change * (dungeonGoodness * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance)));
				((Modifier)aux[0]).change = Mathf.RoundToInt(((Modifier)aux[0]).change);
				// Each armor type takes its own baseArmorModifiers entry, scaled by goodness with
				// a variance roll and then rounded. Helmets use entry 0, shoulders 1, boots 2,
				// gloves 3, chest 4 and pants 5.
				arm = 1;
				modifierAmount++;
			} else if (type == 8) {
				//Shoulders
				aux.Push(baseArmorModifiers[1].Clone());
				((Modifier)aux[0]).change = ((Modifier)aux[0]).change * (dungeonGoodness * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance)));
				((Modifier)aux[0]).change = Mathf.RoundToInt(((Modifier)aux[0]).change);
				arm = 1;
				modifierAmount++;
			} else if (type == 9) {
				//Boots
				aux.Push(baseArmorModifiers[2].Clone());
				((Modifier)aux[0]).change = ((Modifier)aux[0]).change * (dungeonGoodness * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance)));
				((Modifier)aux[0]).change = Mathf.RoundToInt(((Modifier)aux[0]).change);
				arm = 1;
				modifierAmount++;
			} else if (type == 10) {
				//Gloves
				aux.Push(baseArmorModifiers[3].Clone());
				((Modifier)aux[0]).change = ((Modifier)aux[0]).change * (dungeonGoodness * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance)));
				((Modifier)aux[0]).change = Mathf.RoundToInt(((Modifier)aux[0]).change);
				arm = 1;
				modifierAmount++;
			} else if (type == 11) {
				//Longblades
				isWeapon = true;
			} else if (type == 16) {
				//Longsword
				isWeapon = true;
			} else if (type == 17) {
				//Chest
				aux.Push(baseArmorModifiers[4].Clone());
				((Modifier)aux[0]).change = ((Modifier)aux[0]).change * (dungeonGoodness * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance)));
				((Modifier)aux[0]).change = Mathf.RoundToInt(((Modifier)aux[0]).change);
				arm = 1;
				modifierAmount++;
			} else if (type == 18) {
				//Pants
				aux.Push(baseArmorModifiers[5].Clone());
				((Modifier)aux[0]).change = ((Modifier)aux[0]).change * (dungeonGoodness * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance)));
				((Modifier)aux[0]).change = Mathf.RoundToInt(((Modifier)aux[0]).change);
				arm = 1;
				modifierAmount++;
			} else if (type == 20) {
				//Shortblades
				isWeapon = true;
			} else if (type == 22) {
				//Axehead
				isWeapon = true;
			} else if (type == 23) {
				//Maceheads
				isWeapon = true;
			}
			
			// From tier 3 on, a type with any special modifiers rolls one with chance
			// specialModifierBaseChance times modifierAmount. modifierAmount here includes a fixed
			// armor or wand slot, so 0.1 times an amount of 3 gives 30%. A hit uses up one
			// modifier slot.
			if(tier >= 3){ 
				//Item special modifier fill: rand < probability * modifierAmount
				if(this.possibleSpecialModifiers[type].y.Length > 0){
					if(UnityEngine.Random.value < globalGameControls.specialModifierBaseChance*modifierAmount){
						modifierAmount--;
						int whatSpecMod = this.possibleSpecialModifiers[type].y[UnityEngine.Random.Range(0, this.possibleSpecialModifiers[type].y.Length)] ;
						
						// Copies the base vector into that index. x and y get variance only, while
						// z is also scaled by goodness.
						itemInstance.item.specialModifiers[whatSpecMod] = new Vector3 (baseSpecialModifiers[whatSpecMod].x, baseSpecialModifiers[whatSpecMod].y, baseSpecialModifiers[whatSpecMod].z);
						
						itemInstance.item.specialModifiers[whatSpecMod].x = itemInstance.item.specialModifiers[whatSpecMod].x * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance));
						itemInstance.item.specialModifiers[whatSpecMod].y = itemInstance.item.specialModifiers[whatSpecMod].y * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance));
						itemInstance.item.specialModifiers[whatSpecMod].z = itemInstance.item.specialModifiers[whatSpecMod].z * (dungeonGoodness * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance)));
					}
				}
			}
			Modifier modMod = null;
			bool mMM;
			// Random modifiers fill the slots from arm up to modifierAmount-1. A roll whose
			// attribute is already in aux doubles that entry and lowers modifierAmount, which also
			// shortens the loop. With amount 3 and arm 0, rolls A then A leave one doubled A and
			// stop, because m reaches 2 and the bound is now 2.
			for (int m = arm; m < modifierAmount; m++){
				modMod = CreateModifier(dungeonGoodness, tier);
				mMM = false;
				if(aux.length > 0){
					for(int p = 0; p < aux.length; p++){
						// aux entries are matched by attribute string, so a random roll can double
						// a fixed armor modifier as well.
						if(aux[p] != null && modMod.attribute == ((Modifier)aux[p]).attribute){
							((Modifier)aux[p]).change = ((Modifier)aux[p]).change * 2;
							modifierAmount--;
							mMM = true;
							break;
						}
					}
				}
					
				if(!mMM){
					aux.Push(modMod.Clone());
				}
			}
			
			// Copies from aux into a fresh array sized to the final count.
			itemInstance.item.modifiers = new Modifier[aux.length];
			
			for(int c = 0; c < aux.length; c++){
				itemInstance.item.modifiers[c] = ((Modifier)aux[c]).Clone();
			}
			itemInstance.item.skills = new UnityScript.Lang.Array();
			
			// Tier 1 items keep an empty skill list; higher tiers roll skills from the same
			// goodness.
			if(itemInstance.item.tier > 1)
				AddRandomSkills(itemInstance.item, dungeonGoodness);
		} else {
			// Tier 5 rescales each existing modifier. Speed, crit and lifesteal use the fixed
			// level 1 curve of itemTierGoodness at index clamp(tier-1, 0, 2), which is 2 for tier
			// 5, instead of dungeon goodness. Every modifier then gets a variance roll.
			for(int c = 0; c < itemInstance.item.modifiers.Length; c++){
				if(itemInstance.item.modifiers[c].attEnum == MoAtt.MeleeSpeed || itemInstance.item.modifiers[c].attEnum == MoAtt.RangedSpeed || itemInstance.item.modifiers[c].attEnum == MoAtt.MeleeCrit || itemInstance.item.modifiers[c].attEnum == MoAtt.MeleeLifeSteal || itemInstance.item.modifiers[c].attEnum == MoAtt.RangedCrit){
					itemProgressTierBoost = globalGameControls.GetCurveAtCustomLevel (globalGameControls.itemTierGoodness [Mathf.Clamp (tier - 1, 0, 2)], 1);
					itemInstance.item.modifiers[c].change = itemInstance.item.modifiers[c].change * itemProgressTierBoost;
				} else{
					itemInstance.item.modifiers[c].change = itemInstance.item.modifiers[c].change * dungeonGoodness;
				}
				
				itemInstance.item.modifiers[c].change = itemInstance.item.modifiers[c].change * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance));
				
				// This runs once per modifier, but AddRandomSkills only rolls while the skill list
				// is empty, so calls after the first one that adds a skill add nothing.
				AddRandomSkills(itemInstance.item, dungeonGoodness);
			}
		}

		// Mana cost scales as a percentage: cost/100 times (100 plus IntToMP of the scaled level
		// times 3.12). A cost of 10 with IntToMP returning 50 gives 10/100 × 150 = 15.
		if (itemInstance.item.manaCost > 0) {
			float manaAdjust = 100 + (float)characterData.IntToMP ((int)(globalGameControls.GetScaledLevelFromChar () * 3.12f));
			itemInstance.item.manaCost = (int)((itemInstance.item.manaCost / 100f) * manaAdjust);
		}
		
		// Final floor of 1 on both weapon damage values after all scaling.
		if(isWeapon){			
			if(itemInstance.item.damageMin < 1){
				itemInstance.item.damageMin = 1;
			}
			
			if(itemInstance.item.damageMax < 1){
				itemInstance.item.damageMax = 1;
			}
		}

		// The item is appended last so callers reading the list's end get it. currentPremadeIndex
		// is cleared so the next call is not treated as a premade.
		WorldFunctions.activeFloor.worldItems.Push (itemInstance);
		currentPremadeIndex = -1;
		return itemInstance.iD;
	}

	/// <summary>
	/// Spends a goodness budget on skills drawn from the eligible category tables for the item's
	/// type, highest category first; categories 1 and 2 can grant fire or ice damage instead. It
	/// rolls in passes while the item has no skills, up to 100 passes, and keeps any skills already
	/// present.
	/// </summary>
	public virtual void AddRandomSkills(Item item, float goodness)
	{
		float availableGoodness = goodness;

		// Used only for the elemental proc chance; it reads itemTierGoodness at index item.tier.
		float itemProgressTierBoost = globalGameControls.itemTierGoodness[item.tier] ;

		int[] skillAmountMaxCategory = new int[3];

		if(item.skills == null)
			item.skills = new UnityScript.Lang.Array();
		
		// Counts how many skills of each category the full budget would buy: goodness 5 with costs
		// 1, 2 and 4 gives 5, 2 and 1. Category 3 needs tier 3 and category 2 needs tier 2.
		if(item.tier >= 3){
			for (float d = availableGoodness; d >= skillCategoryGoodnessCost[2]; d -= skillCategoryGoodnessCost[2])
				skillAmountMaxCategory[2] ++;
		}

		if(item.tier >= 2){
			for (float d = availableGoodness; d >= skillCategoryGoodnessCost[1]; d -= skillCategoryGoodnessCost[1])
				skillAmountMaxCategory[1] ++;
		}

		for (float d = availableGoodness; d >= skillCategoryGoodnessCost[0]; d -= skillCategoryGoodnessCost[0])
			skillAmountMaxCategory[0] ++;

		// Refills the shared eligible lists for this item type, overwriting what the previous call
		// left.
		RoundUpEligibleSkills (item.type);

		Vector3 newSkill = new Vector3();

		int randomSkillIndex = 0;

		bool skillFound = false;

		int[] theSkills = new int[3];

		int safety = 0;

		// An item whose goodness can't pay the cheapest category gets no skills.
		if (availableGoodness >= skillCategoryGoodnessCost[0]) {
			// Passes repeat only while the list is still empty, so a single pass that adds
			// anything ends the loop; safety stops it after 100 passes.
			while (item.skills.length == 0  &&  safety < 100) {
				safety++;

				for (int i = 2; i >= 0; i--) {					
					// Within a pass, each category may fill up to its counted maximum while the
					// remaining budget covers its cost; each slot is taken with chance
					// categorySkillsChance[i].
					for (int a = 0; a < skillAmountMaxCategory[i] && availableGoodness >= skillCategoryGoodnessCost[i]; a ++){
						if(UnityEngine.Random.value < globalGameControls.categorySkillsChance[i]){
							skillFound = false;
							theSkills[i] =theSkills[i] +1;
							switch(i){
							case 2:
								// A pick is stored as (tree, skill, count), starting at count 1.
								randomSkillIndex = UnityEngine.Random.Range(0, category3SkillsActual.length);
								newSkill = new Vector3(((Vector2)category3SkillsActual[randomSkillIndex]).x, ((Vector2)category3SkillsActual[randomSkillIndex]).y,1);
								
								break;
							case 1:
								// Category 2 grants ice damage instead of a skill when the item
								// has neither fire nor ice damage, with chance 1 over the eligible
								// count: 8 eligible skills give 12.5%. Ice uses 1.5 times the fire
								// formula.
								if(item.fireDamageMin <= 0 && item.iceDamageMin <= 0 && UnityEngine.Random.value < 1/UnityBuiltins.parseFloat(category2SkillsActual.length))
								{
									item.iceDamageMin = (int) (1.5f * globalGameControls.baseElementalDamageMulti * goodness * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance)));
									item.iceDamageMax = (int) (1.5f * globalGameControls.baseElementalDamageMulti * 2 * goodness * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance)));
									item.iceDamageProcChance = Mathf.Clamp01 (globalGameControls.baseItemProcChance * itemProgressTierBoost * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance)));
									skillFound = true;
								}
								else
								{
									randomSkillIndex = UnityEngine.Random.Range(0, category2SkillsActual.length);
									newSkill = new Vector3(((Vector2)category2SkillsActual[randomSkillIndex]).x, ((Vector2)category2SkillsActual[randomSkillIndex]).y,1);
								}
								break;
							case 0:
								if(item.fireDamageMin <= 0
								   && item.iceDamageMin <= 0
								   && UnityEngine.Random.value < 1/UnityBuiltins.parseFloat(category1SkillsActual.length)){
									// Fire min is baseElementalDamageMulti times goodness and max
									// is twice that, each with its own variance roll; the proc
									// chance is clamped to 0..1.
									item.fireDamageMin = (int) (globalGameControls.baseElementalDamageMulti * goodness * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance)));
									item.fireDamageMax = (int) (globalGameControls.baseElementalDamageMulti * 2 * goodness * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance)));
									item.fireDamageProcChance = Mathf.Clamp01 (globalGameControls.baseItemProcChance * itemProgressTierBoost * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance)));
									skillFound = true;
								}
								else
								{
									randomSkillIndex = UnityEngine.Random.Range(0, category1SkillsActual.length);
									newSkill = new Vector3(((Vector2)category1SkillsActual[randomSkillIndex]).x, ((Vector2)category1SkillsActual[randomSkillIndex]).y,1);
								}
								break;
							}

							// Skipped for elemental grants. A skill already on the item has its
							// count in z raised by one; Vector3 is a value type, so the changed
							// copy must be written back into the list.
							for(int b = 0; b < item.skills.length && !skillFound; b++){							
								Vector3 existingSkill = (Vector3)item.skills[b];
								if (newSkill.x == existingSkill.x  &&  newSkill.y == existingSkill.y) {
									existingSkill.z = existingSkill.z + 1;
									item.skills[b] = existingSkill;
									skillFound = true;
								}
							}

							if(!skillFound){
								// A new skill beyond maxSkillsAmountPerItem is dropped, and
								// continue skips the cost deduction, so the budget stays for later
								// slots.
								if(item.skills.length >= maxSkillsAmountPerItem) {
									continue;
								}
								item.skills.Push(newSkill);
							}

							// Raising an existing skill's count and granting elemental damage cost
							// the same as adding a new skill.
							availableGoodness -= skillCategoryGoodnessCost[i];
						}
					}
				}
			}
		}
		// Logs when the pass limit was reached.
		if(safety == 100){
			print("SAFETY == 100");
		}
	}

	/// <summary>
	/// Picks one (tree, skill) pair from the full category tables, without filtering by item type.
	/// The top category is the highest one whose cost the tier 2 goodness curve covers. It is then
	/// chosen with 50% odds, one category lower with 30% and two lower with 20%, never below
	/// category 1. With a top of 2, a roll of 0.7 gives 1 and a roll of 0.9 gives clamp(0) = 1.
	/// </summary>
	public virtual Vector2 GetRandomSkill(){
		Vector2 item = Vector2.zero;

		float realisticGoodness;

		realisticGoodness = globalGameControls.GetCurveAt(globalGameControls.itemTierGoodness[1]);

		int twoRangeOne = 1;

		if (realisticGoodness >= skillCategoryGoodnessCost[2] ) {
			twoRangeOne = 3;
		} else if (realisticGoodness >= skillCategoryGoodnessCost[1] ) {
			twoRangeOne = 2;
		} else {
			twoRangeOne = 1;
		}
		
		float rand = UnityEngine.Random.value;
		
		int twoRange = 1;

		if(rand <= 0.5f) {
			twoRange = twoRangeOne;
		} else if(rand <= 0.8f) {
			twoRange = Mathf.Clamp(twoRangeOne-1, 1, 3);
		} else {
			twoRange = Mathf.Clamp(twoRangeOne-2, 1, 3);
		}
		
		switch(twoRange){
		case 1:
			item = category1Skills[UnityEngine.Random.Range(0, category1Skills.Length)];
			break;
		case 2:
			item = category2Skills[UnityEngine.Random.Range(0, category2Skills.Length)];
			break;
		case 3:
			item = category3Skills[UnityEngine.Random.Range(0, category3Skills.Length)];
			break;
		}

		return item;
	}

	/// <summary>
	/// Returns a random pair from category 1, 2 or 3; any other value returns (0, 0).
	/// </summary>
	public virtual Vector2 GetRandomSkillByCategory(int cat){
		int categoryEvaluated = cat;
		Vector2 item = new Vector2();
		switch(categoryEvaluated){
		case 1:
			return category1Skills[UnityEngine.Random.Range(0, category1Skills.Length)];
		case 2:
			return category2Skills[UnityEngine.Random.Range(0, category2Skills.Length)];
		case 3:
			return category3Skills[UnityEngine.Random.Range(0, category3Skills.Length)];
		}
		return item;
	}

	/// <summary>
	/// Sorts every skill of trees 0, 1, 2 and 5 into the category tables by its category field, as
	/// (tree, index) pairs; skills with any other category value are left out. skillArrays must be
	/// set first.
	/// </summary>
	public virtual void RoundUpSkills(){
		// Locals named like the fields collect the pairs; the fields are assigned through this. at
		// the end.
		UnityScript.Lang.Array category1Skills = new UnityScript.Lang.Array();
		UnityScript.Lang.Array category2Skills = new UnityScript.Lang.Array();
		UnityScript.Lang.Array category3Skills = new UnityScript.Lang.Array();

		for (int i = 0; i < 3; i++){
			for (int j = 0; j < skillArrays.trees[i].skills.Length; j++){
				switch(skillArrays.trees[i].skills[j].category){
				case 1:
					category1Skills.Push(new Vector2 (i, j));
					break;
				case 2:
					category2Skills.Push(new Vector2 (i, j));
					break;
				case 3:
					category3Skills.Push(new Vector2 (i, j));	
					break;
				}	
			}
		}	

			for (int j = 0; j < skillArrays.trees[5].skills.Length; j++){
				switch(skillArrays.trees[5].skills[j].category){
				case 1:
					category1Skills.Push(new Vector2 (5, j));
					break;
				case 2:
					category2Skills.Push(new Vector2 (5, j));
					break;
				case 3:
					category3Skills.Push(new Vector2 (5, j));	
					break;
				}	
			}
		this.category1Skills = new Vector2[category1Skills.length];
		this.category2Skills = new Vector2[category2Skills.length];
		this.category3Skills = new Vector2[category3Skills.length];

		for (int i = 0; i < category1Skills.length; ++i) { this.category1Skills[i] = (Vector2) category1Skills[i]; }
		for (int i = 0; i < category2Skills.length; ++i) { this.category2Skills[i] = (Vector2) category2Skills[i]; }
		for (int i = 0; i < category3Skills.length; ++i) { this.category3Skills[i] = (Vector2) category3Skills[i]; }

		if(!printedAmountsYet){
			printedAmountsYet = true;
			// The extra 5 in the logged total is a fixed addition in the message only.
			print("Total skills in game: C1="+category1Skills.length+", C2="+category2Skills.length+", C3="+category3Skills.length+", add 5 for fire-/ice-dmg and specialModifiers(deprecated), totals "+(category1Skills.length+ category2Skills.length+category3Skills.length+5));
		}
	}

	/// <summary>
	/// Clears the eligible lists and refills each one with the category pairs whose skill does not
	/// list itemType in forbiddenTypes. The lists must already exist, which SetSkillArrays ensures.
	/// </summary>
	public virtual void RoundUpEligibleSkills(int itemType){
		category1SkillsActual.Clear ();
		category2SkillsActual.Clear ();
		category3SkillsActual.Clear ();

		bool d;

		for (int i = 0; i < category1Skills.Length; i++){
			d = true;
			// d ends false if any forbidden entry matches; the scan does not stop at the first
			// match.
			for(int a = 0; a < skillArrays.trees[(int)category1Skills[i].x].skills[(int)category1Skills[i].y].forbiddenTypes.Length; a++){
				if(skillArrays.trees[(int)category1Skills[i].x].skills[(int)category1Skills[i].y].forbiddenTypes[a] == itemType){
					d = false;
				}
			}
			if(d)
				category1SkillsActual.Push(category1Skills[i]);
		}

		for (int i = 0; i < category2Skills.Length; i++){
			d = true;
			for(int a = 0; a < skillArrays.trees[(int)category2Skills[i].x].skills[(int)category2Skills[i].y].forbiddenTypes.Length; a++){
				if(skillArrays.trees[(int)category2Skills[i].x].skills[(int)category2Skills[i].y].forbiddenTypes[a] == itemType){
					d = false;
				}
			}
			if(d)
				category2SkillsActual.Push(category2Skills[i]);
		}

		for (int i = 0; i < category3Skills.Length; i++){
			d = true;
			for(int a = 0; a < skillArrays.trees[(int)category3Skills[i].x].skills[(int)category3Skills[i].y].forbiddenTypes.Length; a++){
				if(skillArrays.trees[(int)category3Skills[i].x].skills[(int)category3Skills[i].y].forbiddenTypes[a] == itemType){
					d = false;
				}
			}
			if(d)
				category3SkillsActual.Push(category3Skills[i]);
		}
	}

	/// <summary>
	/// Clones a random entry of baseModifiers and scales it. Speed, crit and lifesteal keep their
	/// base value before variance, while all other attributes are multiplied by goodness. Str, Dex
	/// and Int are rounded to whole numbers.
	/// </summary>
	public virtual Modifier CreateModifier (float goodness, int tier)
	{
		Modifier modifier = null;
		modifier = baseModifiers [UnityEngine.Random.Range (0, baseModifiers.Length)].Clone ();
		
		if (!(modifier.attEnum == MoAtt.MeleeSpeed || modifier.attEnum == MoAtt.RangedSpeed || modifier.attEnum == MoAtt.MeleeCrit || modifier.attEnum == MoAtt.MeleeLifeSteal || modifier.attEnum == MoAtt.RangedCrit)){
			modifier.change = modifier.change * goodness;
		}
		
		modifier.change = modifier.change * (1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance));

		// A base of 3 Str at goodness 2 with a variance roll of 0.05 gives 6.3, which rounds to 6.
		if (modifier.attEnum == MoAtt.Str || modifier.attEnum == MoAtt.Dex || modifier.attEnum == MoAtt.Int) {
			modifier.change = Mathf.RoundToInt (modifier.change);
		}
		
		return modifier;
	}

	/// <summary>
	/// Reads attStringsByEnum directly, so en must be a valid index.
	/// </summary>
	public virtual string GetAttributeStringFromEnum (int en)
	{
		return attStringsByEnum [en];
	}

	/// <summary>
	/// Creates one potion whose kind comes from a chain of independent rolls and whose stage
	/// follows the character level. invulTier selects an entry counted from consumablesPremade[14].
	/// </summary>
	public virtual int CreateRandomPotion(int invulTier){
		int potionStage = 1;
		
		// Stage is 1 plus the level divided by globalGameControls.potionStage, floored and clamped
		// to 1..5: level 7 with potionStage 3 gives 1 + 2 = 3.
		potionStage += Mathf.FloorToInt(UnityBuiltins.parseFloat(characterData.activeCharacter.level)/UnityBuiltins.parseFloat(globalGameControls.potionStage));
		
		potionStage = Mathf.Clamp(potionStage, 1, 5);
		
		ItemInstance itemInstance = null;
		
		characterData.activeCharacter.itemSpawnCount++;
		itemInstance = new ItemInstance ();
		float playerLuck = (float)characterData.GetLuck ();

		float dungeonGoodness = globalGameControls.GetCurveAt(globalGameControls.itemTierGoodness[potionStage-1]);
		dungeonGoodness *= 1 + UnityEngine.Random.Range(-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance);
		
		itemInstance.iD = (int)characterData.activeCharacter.itemSpawnCount;

		// Each else-if draws a new random value, so the odds compound: with statPotionRate 0.1 and
		// invulPotProbability 0.2, the second branch is taken 0.9 × 0.2 = 18% of the time. Stat
		// potions are entries 20..22, with their first modifier scaled by goodness, rounded and
		// kept at least 1.
		if(UnityEngine.Random.value < globalGameControls.statPotionRate){
			itemInstance.item = arrays.consumablesPremade[20 + UnityEngine.Random.Range(0, 3)].Clone();
			itemInstance.item.modifiers[0].change = itemInstance.item.modifiers[0].change * dungeonGoodness;
			itemInstance.item.modifiers[0].change = Mathf.Max(Mathf.RoundToInt(itemInstance.item.modifiers[0].change), 1);
		} else if(UnityEngine.Random.value < globalGameControls.invulPotProbability){
			itemInstance.item = arrays.consumablesPremade[14 + invulTier].Clone();
		} else if(UnityEngine.Random.value < globalGameControls.manaPotProbability){
			// The manaPotProbability branch uses entries 5..9 and the fallback uses entries 0..4,
			// both picked by stage, with the amount from potionValueByTier: stage 3 gives 75.
			itemInstance.item = arrays.consumablesPremade[4 + potionStage].Clone();
			itemInstance.item.modifiers[0].change = potionValueByTier[potionStage- 1];
		} else {
			itemInstance.item = arrays.consumablesPremade[potionStage - 1].Clone();
			itemInstance.item.modifiers[0].change = potionValueByTier[potionStage- 1];
		}
		// Level is capped the same way as in CreateRandomized.
		itemInstance.item.level = globalGameControls.GetEstimatedPlayerLevelFromDungeonLevel (characterData.activeCharacter.floor);
		
		if (itemInstance.item.level > characterData.activeCharacter.level + globalGameControls.itemlevelReqMinus) {
			itemInstance.item.level = characterData.activeCharacter.level + globalGameControls.itemlevelReqMinus;
		}

		WorldFunctions.activeFloor.worldItems.Push (itemInstance);

		return itemInstance.iD;
	}

	/// <summary>
	/// Creates a potion of a given kind at the level-based stage: 0 uses
	/// consumablesPremade[stage-1], 1 uses [4+stage] and 2 uses [15]. Its level is set to the
	/// character level without a cap.
	/// </summary>
	public virtual int CreatePotion(int potionType){
		int potionStage = 1;
		
		potionStage += Mathf.FloorToInt(UnityBuiltins.parseFloat(characterData.activeCharacter.level)/UnityBuiltins.parseFloat(globalGameControls.potionStage));
		
		potionStage = Mathf.Clamp(potionStage, 1, 5);
		
		ItemInstance itemInstance = null;
		
		characterData.activeCharacter.itemSpawnCount++;
		itemInstance = new ItemInstance ();
		
		float dungeonGoodness = globalGameControls.GetCurveAt(globalGameControls.itemTierGoodness[potionStage-1]);
		
		itemInstance.iD = (int)characterData.activeCharacter.itemSpawnCount;

		switch(potionType){
		case 0:
			itemInstance.item = arrays.consumablesPremade[potionStage-1].Clone();
			break;
		case 1:
			itemInstance.item = arrays.consumablesPremade[4+potionStage].Clone();
			break;
		case 2:
			int stage = 1;
			itemInstance.item = arrays.consumablesPremade[14+stage].Clone();
			break;
		}

		itemInstance.item.level = (int)characterData.activeCharacter.level;
		
		WorldFunctions.activeFloor.worldItems.Push (itemInstance);
		
		return itemInstance.iD;
	}

	/// <summary>
	/// Values above 0.666666 give a weapon, about one third; the rest splits evenly between armor
	/// and components, about one third each.
	/// </summary>
	public virtual int GetRandomType(){
		int tryType = 0;

		if (UnityEngine.Random.value > 0.666666f) {
			tryType = UnityEngine.Random.Range (0, weaponTypes.Length);
			tryType = weaponTypes[tryType];
		} else {
			if (UnityEngine.Random.value < 0.5f) {
				tryType = UnityEngine.Random.Range (0, armorTypes.Length);
				tryType = armorTypes[tryType];
			} else {
				tryType = UnityEngine.Random.Range (0, componentTypes.Length);
				tryType = componentTypes[tryType];
			}
		}
		return tryType;
	}

	/// <summary>
	/// True for any listed weapon, armor or component type, and for type 19.
	/// </summary>
	public virtual bool IsSellableType(int type){
		int i = 0;
		while (i < weaponTypes.Length) {
			if (type == weaponTypes [i]) {
				return true;
			}
			i++;
		}
		
		i = 0;
		while (i < armorTypes.Length) {
			if (type == armorTypes [i]) {
				return true;
			}
			i++;
		}
		
		i = 0;
		while (i < componentTypes.Length) {
			if (type == componentTypes [i]) {
				return true;
			}
			i++;
		}
		
		return type == 19;
	}

	/// <summary>
	/// Places an existing world item, found by its ID, as a GameObject under worldItems and returns
	/// it. The position is stored on the instance first, even when notActuallyInWorld makes the
	/// method return null without instantiating anything. Free-crafted items are drawn from their
	/// crafting parts instead of one sprite.
	/// </summary>
	public virtual GameObject Spawn(Vector3 position, int iD)
	{
		int location;
		// ArrayFindItem returns 0 when nothing matches, so an unknown ID resolves to the list's
		// first entry.
		location = ArrayFindItem (WorldFunctions.activeFloor.worldItems, iD);
		ItemInstance worldItem = (ItemInstance)WorldFunctions.activeFloor.worldItems[location];

		worldItem.position = position;
		GameObject go;
		Item sItem;
		GameObject gO;
		BillboardStatic bAC;
		GameObject gWSG;
		GameObject newGO;
		int i = 0;
		GameObject result;
		if (worldItem.notActuallyInWorld) {
			result = null;
		} else {
			go = null;

			// Type 30 is rewritten to 19 on the item itself before the prefab is chosen, so the
			// change stays on the item.
			if (worldItem.item.type == 30) {
				worldItem.item.type = 19;
			}

			// The prefab is picked by item type. It needs BillboardStructure/sprite, a
			// BillboardStatic on BillboardStructure and a Pickupable on the sprite.
			go = (GameObject)(GameObject.Instantiate(arrays.worldItemPrefabs[(int)worldItem.item.type],position,Quaternion.identity));
			go.transform.parent = worldItems.transform;
			go.name = worldItem.item.name + "_" + iD;
			worldItem.@object = go;
			sItem = worldItem.item;
			gO = go.transform.Find("BillboardStructure/sprite").gameObject;
			bAC = (BillboardStatic)(gO.transform.parent.gameObject.GetComponent(typeof(BillboardStatic)));

			// For a free-crafted item, the billboard sprite is hidden and set to ignore visibility
			// checks. A layer 15 container under the sprite holds one sprite for each crafting map
			// part.
			if(sItem.freeCrafted) {
				bAC.ignoreIsVisible = true;
				gO.renderer.enabled = false;
				gWSG = new GameObject ();
				gWSG.layer = 15;
				gWSG.transform.localScale = freeCraftedScale;
				gWSG.transform.parent = gO.transform;
				gWSG.transform.localPosition = Vector3.zero;
				gWSG.transform.rotation = gO.transform.rotation;
				// The container scale is 1.5 divided by the item type's relative scaling, times
				// inventoryExtraScaling, so each part can be scaled back by its own type's factor.
				// A relative scaling of 0.5 with an extra factor of 1 gives 3.
				gWSG.transform.localScale = gWSG.transform.localScale / crafting.relativeScalings[sItem.type];
				gWSG.transform.localScale = gWSG.transform.localScale * crafting.inventoryExtraScaling;
				
				newGO = null;

				i = 0;

				foreach(CraftingMapItem cMI in sItem.craftingMap){
					// Each part uses its type's inventory prefab and keeps the map's position and
					// z rotation. It also copies its own first texture and the shader of
					// inHandSpriteMaceHead.
					newGO = (GameObject)(GameObject.Instantiate(arrays.inventoryItemPrefabs[cMI.type],gWSG.transform.position,gWSG.transform.rotation));
					newGO.transform.parent = gWSG.transform;
					newGO.transform.localRotation = Quaternion.identity;
					Vector3 angles = newGO.transform.localEulerAngles;
					angles.z = cMI.rotation;
					newGO.transform.localEulerAngles = angles;
					Vector3 scale = newGO.transform.localScale;
					scale.x = crafting.relativeScalings[cMI.type];
					scale.y = crafting.relativeScalings[cMI.type];
					newGO.transform.localScale = scale;
					newGO.transform.localPosition = cMI.position;
					newGO.transform.Find("sprite").renderer.material.mainTexture = cMI.item.textures[0];
					
					newGO.transform.Find("sprite").gameObject.layer = 15;
					newGO.transform.Find("sprite").renderer.material.shader = inHandSpriteMaceHead.renderer.material.shader;
					// Parts step 0.01 toward negative z in map order, so overlapping parts sit at
					// distinct depths.
					Vector3 localPos = newGO.transform.localPosition;
					localPos.z = i * -0.01f;
					newGO.transform.localPosition = localPos;
					i++;
				}
			} else {
				// Plain items show only their first texture.
				gO.renderer.material.mainTexture = worldItem.item.textures[0];
			}

			((Pickupable)gO.GetComponent("Pickupable")).item = worldItem.item;
			((Pickupable)gO.GetComponent("Pickupable")).itemID = iD;

			// Fire particles
			switch ((int)worldItem.item.type) {
			// Weapon types switch the fire child on or off by fire damage. Their prefabs must have
			// ParticleSystemFire and ParticleSystemIce under the sprite.
			case 11:
			case 20:
			case 1:
			case 3:
			case 2:
			case 16:
			case 23:
			case 22:
				if (worldItem.item.fireDamageMin > 0) {
					go.transform.Find("BillboardStructure/sprite/ParticleSystemFire").gameObject.SetActiveRecursively(true);
				} else {
					go.transform.Find("BillboardStructure/sprite/ParticleSystemFire").gameObject.SetActiveRecursively(false);
				}
				break;
			}

			// Ice particles
			switch ((int)worldItem.item.type) {
			case 11:
			case 20:
			case 1:
			case 3:
			case 2:
			case 16:
			case 23:
			case 22:
				if (worldItem.item.iceDamageMin > 0) {
					go.transform.Find("BillboardStructure/sprite/ParticleSystemIce").gameObject.SetActiveRecursively(true);
				} else {
					go.transform.Find("BillboardStructure/sprite/ParticleSystemIce").gameObject.SetActiveRecursively(false);
				}
				break;
			}

			// Type 25 tier 2 items also get a minimap icon at the spawn position; the Minimap
			// component must be on this GameObject.
			if(sItem.type == 25 && sItem.tier == 2){
				((Minimap)GetComponent(typeof(Minimap))).MakeSilverKeyIcon(position);
			}

			result = (GameObject)(worldItem.@object);
		}
		return result;
	}

	/// <summary>
	/// Re-creates GameObjects for every floor entry at its stored position and skips entries that
	/// are not in the world.
	/// </summary>
	public virtual void SpawnAllWorldItems (){
		for (int i = 0; i < WorldFunctions.activeFloor.worldItems.length; i++) {
			ItemInstance worldItem = (ItemInstance)WorldFunctions.activeFloor.worldItems[i];
			if (!worldItem.notActuallyInWorld) {
				Spawn(worldItem.position, worldItem.iD);
			}
		}
	}

	/// <summary>
	/// Creates the money item for a tier from consumablesPremade[9 + tier], writes the amount into
	/// the new instance's first modifier and spawns it. It reads the last worldItems entry, which
	/// is the one Create just appended.
	/// </summary>
	public virtual GameObject SpawnMoney (Vector3 position, int amount, int tier){
		int id = Create (arrays.consumablesPremade [9+tier]);
		((ItemInstance)WorldFunctions.activeFloor.worldItems [(int) (WorldFunctions.activeFloor.worldItems.length - 1)]).item.modifiers [0].change = amount;
		return Spawn (position, id);
	}

	/// <summary>
	/// Works like GetRandomType, except that on floor 0 the non-weapon draws are all armor, so no
	/// components drop there.
	/// </summary>
	public virtual int GetRandomLootItemType (){
		int tryType = 0;
		
		if (UnityEngine.Random.value > 0.666666f) {
			tryType = UnityEngine.Random.Range (0, weaponTypes.Length);
			tryType = weaponTypes[tryType];
		} else {
			if (UnityEngine.Random.value < 0.5f || characterData.activeCharacter.floor == 0) {
				tryType = UnityEngine.Random.Range (0, armorTypes.Length);
				tryType = armorTypes[tryType];
			} else {
				tryType = UnityEngine.Random.Range (0, componentTypes.Length);
				tryType = componentTypes[tryType];
			}
		}
		return tryType;
	}

	/// <summary>
	/// Drops money and, when the bracket's roll succeeds, items with falling tiers, then may add a
	/// potion and a map; everything is tossed from position along direction. bracket indexes every
	/// per-bracket array. amountBracket 1 means one item and 2 means two or more; other values give
	/// none.
	/// </summary>
	public virtual void SpawnRandomCluster (Vector3 position, Vector3 direction, int bracket, int amountBracket){
		bool buffedBracket = (UnityEngine.Random.value <= GetItemsAtAllChancePerBracket [bracket]);

		UnityScript.Lang.Array clusterItems = new UnityScript.Lang.Array ();
		// Base money is the rounded-up curve value at level 1 with a variance roll, truncated to
		// int.
		int moneyAmount = (int)(Mathf.CeilToInt (globalGameControls.GetCurveAt (1)) * (1 + UnityEngine.Random.Range (-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance)));
		int itemAmount = 0;
		
		switch (amountBracket) {
		case 1:
			itemAmount = 1;
			break;
		case 2:
			itemAmount = 2;
			// A buffed amountBracket 2 adds the extra amount curve times 5, rounded and clamped to
			// 2..5, so 4 to 7 items in all.
			if (buffedBracket) {
				itemAmount += Mathf.Clamp (Mathf.RoundToInt (extraItemAmountCurves [bracket].Evaluate (UnityEngine.Random.value) * 5), 2, 5); 
			}
			break;
		}
		
		//No items in this cluster, thus 0
		if (!buffedBracket) {
			// A failed roll removes every item from the cluster; the money, potion and map rolls
			// still happen.
			itemAmount = 0;
		}
		int lootType;
		int ltBracketTier;
		int tier = 0;
		int moneyPile = (int)(moneyAmount * bracketMoneyMultiCurves [bracket].Evaluate (UnityEngine.Random.value));
		// The money pile is itemTierGoodness[1] times moneyAmount over 4, rounded up: 2.0 and 100
		// give 50.
		clusterItems.Push (SpawnMoney (position, Mathf.CeilToInt (globalGameControls.itemTierGoodness [1] * moneyAmount / 4), 1));
		
		for (int i = 0; i < itemAmount; i++) {
			lootType = GetRandomLootItemType ();
			ltBracketTier = GetBracketTier (bracket);
			
			// The first item takes a bracket tier. Each later item scales the previous tier by the
			// falloff curve at i/itemAmount and clamps to 1..5: tier 3 with a curve value of 0.8
			// at 0.25 gives round(2.4) = 2.
			if (i == 0) {
				tier = ltBracketTier;
			} else {
				tier = Mathf.RoundToInt (tier * lootClusterTierCurves [bracket].Evaluate (UnityBuiltins.parseFloat (i) / UnityBuiltins.parseFloat (itemAmount)));
				
				tier = Mathf.Clamp (tier, 1, 5);
			}
			
			clusterItems.Push (Spawn (position, CreateRandomized (lootType, tier)));
		}


		// Random potion spawn
		
		if (UnityEngine.Random.value < potionDropRates [bracket]) {
			itemAmount++;
			ltBracketTier = GetBracketTier (bracket);
			// The potion uses a fresh bracket tier as its invulTier.
			clusterItems.Push (Spawn (position, CreateRandomPotion (ltBracketTier)));
		}

		// Map spawn
		if(UnityEngine.Random.value < mapDropRate){
			// SpawnMap returns null after the floor's first map, so a map is only added when one
			// was made.
			GameObject mapItem = SpawnMap(position);
			if(mapItem != null){
				clusterItems.Push (mapItem);
			}
		}
		
		// The jitter accumulates in vD from item to item, so each impulse drifts further from
		// direction times itemTossSpeed. Every entry must have a Rigidbody.
		Vector3 vD = direction;
		vD *= itemTossSpeed;
		
		for (int i = 0; i < clusterItems.length; i++) {
			vD.x = vD.x + UnityEngine.Random.Range (-itemTossVariance / 2, itemTossVariance / 2);
			vD.z = vD.z + UnityEngine.Random.Range (-itemTossVariance / 2, itemTossVariance / 2);
			((GameObject)clusterItems[i]).rigidbody.AddForce(vD, ForceMode.Impulse);
		}
	}

	/// <summary>
	/// Makes independent rolls for money, for a potion 3.5 units forward and for a trinket 3.5
	/// units back, all using bracket 0.
	/// </summary>
	public virtual void SpawnPotDrop (Vector3 position){
		int moneyAmount;
		int moneyPile;
		if (UnityEngine.Random.value < globalGameControls.potMoneyRate) {
			moneyAmount = (int)(Mathf.CeilToInt (globalGameControls.GetCurveAt (1f)) * (1 + UnityEngine.Random.Range (-globalGameControls.randomModifierVariance, globalGameControls.randomModifierVariance)));
			moneyPile = (int)(moneyAmount * bracketMoneyMultiCurves [0].Evaluate (UnityEngine.Random.value));
			// Pot money uses itemTierGoodness[0], where clusters use index 1.
			SpawnMoney (position, Mathf.CeilToInt (globalGameControls.itemTierGoodness [0] * moneyAmount / 4), 1);
		}
		
		int ltBracketTier = GetBracketTier (0);
		
		if (UnityEngine.Random.value < globalGameControls.potPotionRate) {
			Spawn (position + (Vector3.forward * 3.5f), CreateRandomPotion (Mathf.Max(ltBracketTier, 1)));
		}
		
		if (UnityEngine.Random.value < globalGameControls.potTrinketRate) {
			int trinketType = trinketTypes[UnityEngine.Random.Range(0, trinketTypes.Length)];
			
			Spawn (position - (Vector3.forward * 3.5f), CreateRandomized (trinketType, ltBracketTier));
		}
	}

	/// <summary>
	/// Fills crate positions in order. When the bracket tier is above 2, the first position gets a
	/// random tier 2 item; potions follow up to the tier count, and filler props take the remaining
	/// positions.
	/// </summary>
	public virtual void SpawnLootCrateCluster (Vector3[] positions){
		int ltBracketTier = GetBracketTier (0);

		//Tier 0 is garbage, upp it
		
		int potionAmount = Mathf.Max(ltBracketTier, 1);
		
		if (ltBracketTier == 0 && UnityEngine.Random.value < 0.5f) {
			potionAmount = 2;
		}
		//Get a list of spawn points
		int i;
		i = 0;
		UnityScript.Lang.Array possiblePositions = new UnityScript.Lang.Array();
		for (; i < positions.Length; i++)
			possiblePositions.Push(positions[i]);
		
		int offset = 0;
		// The item counts as one of potionAmount because the potion loop starts at offset: tier 3
		// gives one item and two potions, while tier 2 gives two potions.
		if (potionAmount > 2) {
			CreateAndSpawnRandomSingle ((Vector3) possiblePositions[0], 2);
			possiblePositions.RemoveAt(0);
			offset = 1;
		}
		i = offset;
		// Stops early when positions run out; each used position is removed from the front of the
		// list.
		for (; i < potionAmount && possiblePositions.length > 0; i++) {
			Spawn ((Vector3) possiblePositions[0], CreateRandomPotion (Mathf.Max(ltBracketTier,1)));
			possiblePositions.RemoveAt(0);

		}
		
		//Fill rest of positions with filler props
		
		GameObject spawnItem = null;
		
		for (i = 0; i < possiblePositions.length; i++) {
			// Props come from the active floor type's list; they are not world items and get no
			// ID.
			spawnItem = (GameObject)(GameObject.Instantiate(fillerPrefabsByFloorType[(int)WorldFunctions.activeFloor.typeIndex].y[UnityEngine.Random.Range(0, fillerPrefabsByFloorType[(int)WorldFunctions.activeFloor.typeIndex].y.Length)],(Vector3) possiblePositions[i],Quaternion.identity));
			spawnItem.transform.parent = worldItems.transform;
		}
	}

	/// <summary>
	/// Spawns a clone of generalPremadeItems[4 + blueGreenOrResult].
	/// </summary>
	public virtual void SpawnJellymanFlask(Vector3 position, int blueGreenOrResult){
		Spawn (position, Create(generalPremadeItems[4 + blueGreenOrResult].Clone()));
	}

	/// <summary>
	/// Creates the flask so it gets an ID, moves its Item into the inventory, then removes the
	/// instance from the floor list. This relies on the flask being the last entry.
	/// </summary>
	public virtual void AddJellymanFlaskToInv(int blueOrGreen){
		int spawnIndex = Create(generalPremadeItems[4 + blueOrGreen].Clone());
		
		Item sItem = ((ItemInstance)WorldFunctions.activeFloor.worldItems[WorldFunctions.activeFloor.worldItems.length-1]).item;

		GlobalGameControls.inventory.AddItemAuto (sItem);

		WorldFunctions.activeFloor.worldItems.RemoveAt (WorldFunctions.activeFloor.worldItems.length - 1);
	}

	/// <summary>
	/// Spawns a random potion with invulTier 1 and tosses it with an upward jitter of 0 to half the
	/// variance, plus horizontal jitter.
	/// </summary>
	public virtual void SpawnRandomPotion (Vector3 position, Vector3 direction){
		GameObject spawnItem = Spawn (position, CreateRandomPotion(1));
		
		Vector3 vD = direction;
		vD *= itemTossSpeed;
		
		vD.y = vD.y + UnityEngine.Random.Range (0, itemTossVariance / 2);
		
		vD.x = vD.x + UnityEngine.Random.Range (-itemTossVariance / 2, itemTossVariance / 2);
		vD.z = vD.z + UnityEngine.Random.Range (-itemTossVariance / 2, itemTossVariance / 2);
		
		spawnItem.rigidbody.AddForce (vD, ForceMode.Impulse);
	}

	/// <summary>
	/// Creates and spawns a map item (consumablesPremade[23]) at the character's level once per
	/// floor; later calls return null. The flag lives on WorldFunctions.
	/// </summary>
	public virtual GameObject SpawnMap(Vector3 position){
		GameObject result;
		if (worldFunctions.mapSpawnedThisFloor) {
			result = null;
		} else {
			worldFunctions.mapSpawnedThisFloor = true;
			ItemInstance itemInstance = null;
			characterData.activeCharacter.itemSpawnCount++;
			itemInstance = new ItemInstance ();
			itemInstance.iD = (int)characterData.activeCharacter.itemSpawnCount;
			itemInstance.item = arrays.consumablesPremade[23].Clone();
			itemInstance.item.level = (int)characterData.activeCharacter.level;
			
			WorldFunctions.activeFloor.worldItems.Push (itemInstance);
			
			result = Spawn(position, itemInstance.iD);
		}
		return result;
	}

	/// <summary>
	/// Drops one or two items. The first is a weapon of type 1, 2, 3 or 16 at a bracket 1 tier, and
	/// the second a random loot type at a bracket 2 tier. The toss loop takes the last itemAmount
	/// floor entries, which are the items just spawned, since each Create appends.
	/// </summary>
	public virtual void SpawnBossRoomCluster (Vector3 position, Vector3 direction){
		// The int Range excludes its max, so the count is 1 or 2.
		int itemAmount =UnityEngine.Random.Range(1,3);

		int lootType = 1;
		
		int itemType;
		int[] itemTypes = new int[]{1,2,3,16};
		itemType = UnityEngine.Random.Range (0, itemTypes.Length);
		itemType = itemTypes [itemType];
		Spawn (position, CreateRandomized (itemType, GetBracketTier(1)));
		
		
		for (int i = 1; i < itemAmount; i++) {
			lootType = GetRandomLootItemType();
			
			Spawn (position, CreateRandomized (lootType, GetBracketTier(2)));
		}
		
		Vector3 vD = direction;
		vD *= itemTossSpeed;
		
		for (int i = 0; i < itemAmount; i++) {
			vD.x = vD.x + UnityEngine.Random.Range (-itemTossVariance / 2, itemTossVariance / 2);
			vD.z = vD.z + UnityEngine.Random.Range (-itemTossVariance / 2, itemTossVariance / 2);

			((GameObject)((ItemInstance)WorldFunctions.activeFloor.worldItems[WorldFunctions.activeFloor.worldItems.length-1 - i]).@object).rigidbody.AddForce(vD, ForceMode.Impulse);
		}
	}

		/// <summary>
		/// Spawns a starting weapon and extra items, moves items left at the inventory's tossed-in
		/// hatch position into the world, and tosses all of them.
		/// </summary>
		public virtual void SpawnPStartCluster (Vector3 position, Vector3 direction){

		// Rounding a draw from min-0.499 to max+0.499 gives each whole count from startItemsMin to
		// startItemsMax. Either cheat flag forces 10 items.
		int itemAmount = Mathf.RoundToInt( UnityEngine.Random.Range(globalGameControls.startItemsMin - 0.499f, globalGameControls.startItemsMax + 0.499f));
		int itemType = 1;
		if (GlobalGameControls.cheatItemsInStartChest || GlobalGameControls.cheatWandsInStartChest) {
			itemAmount = 10;
		}

		int[] itemTypes = new int[]{1,2,3,16};
		itemType = UnityEngine.Random.Range (0, itemTypes.Length);
		itemType = itemTypes [itemType];

		if (GlobalGameControls.cheatItemsInStartChest) {
			// Cheat tiers come from int Range(1, 5), so 1 to 4.
			Spawn (position, CreateRandomized (itemType, UnityEngine.Random.Range (1, 5)));
		} else {
			Spawn (position, CreateRandomized (itemType, 1));
		}
		
		for (int i = 1; i < itemAmount; i++) {
			// Extra items are 10% weapons and 90% armor; with the wand cheat, extras 1 to 5 become
			// wands.
			if (UnityEngine.Random.value < 0.1f) {
				itemType = Mathf.RoundToInt (UnityEngine.Random.Range (-0.499f, weaponTypes.Length - 0.501f));
				itemType = weaponTypes[itemType];
			} else {
				itemType = Mathf.RoundToInt (UnityEngine.Random.Range (-0.499f, armorTypes.Length - 0.501f));
				itemType = armorTypes[itemType];
			}

			if (GlobalGameControls.cheatWandsInStartChest && i <= 5) {
				itemType = 4;
			}

			if (GlobalGameControls.cheatItemsInStartChest) {
				Spawn(position, CreateRandomized (itemType, UnityEngine.Random.Range (1, 5)));
			} else {
				Spawn (position, CreateRandomized (itemType, 1));
			}
		}
		
		// go trough items on inventory, spawn tossings, remove from inv.
		
		
		UnityScript.Lang.Array remove = new UnityScript.Lang.Array();
		
		for (int i = 0; i < arrays.inventoryItems.length; i++) {
			ItemInstance inventoryItem = (ItemInstance)arrays.inventoryItems[i];
			// An inventory item whose z equals tossedInItemHatchPos is recreated as a world item
			// from a clone and counted, so the toss loop covers it. IDs are removed only after the
			// scan, so the list being scanned keeps its indices even if RemoveItem changes it.
			if (inventoryItem.position.z == GlobalGameControls.inventory.tossedInItemHatchPos) {
				
				Spawn (position, Create(inventoryItem.item.Clone()));
				
				remove.Push (inventoryItem.iD);
				
				itemAmount++;
			}
		}
		
		while (remove.length > 0) {			
			GlobalGameControls.inventory.RemoveItem ((int)remove.Pop ());			
		}
		
		Vector3 vD = direction;
		vD *= itemTossSpeed;
		
		// Tosses the last itemAmount floor entries, which are the items created above in order.
		for (int i = 0; i < itemAmount; i++) {
			vD.x = vD.x + UnityEngine.Random.Range (-itemTossVariance / 2, itemTossVariance / 2);
			vD.z = vD.z + UnityEngine.Random.Range (-itemTossVariance / 2, itemTossVariance / 2);
			
			((GameObject)((ItemInstance)WorldFunctions.activeFloor.worldItems[WorldFunctions.activeFloor.worldItems.length-1 - i]).@object).rigidbody.AddForce(vD, ForceMode.Impulse);
		}
	}

	/// <summary>
	/// Spawns one item of a random component type at a tier for the bracket.
	/// </summary>
	public virtual void SpawnRandomComponent (Vector3 position, int bracket)
	{
		int whichType = componentTypes[UnityEngine.Random.Range(0, componentTypes.Length)];
		SpawnTypeSingle (whichType, position, bracket);
	}

	/// <summary>
	/// Spawns one item of the given type at a random tier for the bracket and returns its
	/// GameObject.
	/// </summary>
	public virtual GameObject SpawnTypeSingle (int type, Vector3 position, int bracket){
		GameObject result = null;

		int ltBracketTier = GetBracketTier (bracket);
		
		result = Spawn (position, CreateRandomized (type, ltBracketTier));

		return result;
	}
	
	/// <summary>
	/// Draws a tier from the bracket's curve at a uniform random value, then caps it by dungeon
	/// progress. Brackets outside 0..3 start from tier 1.
	/// </summary>
	public virtual int GetBracketTier (int bracket) {
		int tier;
		
		tier = 1;
		
		float randomValue = UnityEngine.Random.value;
		switch (bracket) {
		case 0:
			tier = Mathf.RoundToInt(tierCurveBracket0.Evaluate(randomValue));
			break;
		case 1:
			tier = Mathf.RoundToInt(tierCurveBracket1.Evaluate(randomValue));
			break;
		case 2:
			tier = Mathf.RoundToInt(tierCurveBracket2.Evaluate(randomValue));			
			break;
		case 3:
			tier = Mathf.RoundToInt(tierCurveBracket3.Evaluate(randomValue));
			break;
		}

		float dungeonProgressEval;
		// For fixed-height worlds, progress is floor over height-1, unclamped; otherwise it is
		// floor over evaluationMax, clamped to 0..1.
		if(WorldFunctions.activeWorld.parameters.fixedHeight){
			dungeonProgressEval = UnityBuiltins.parseFloat(characterData.activeCharacter.floor)/(UnityBuiltins.parseFloat(WorldFunctions.activeWorld.parameters.height)-1);
		} else {
			dungeonProgressEval = Mathf.Clamp01(UnityBuiltins.parseFloat(characterData.activeCharacter.floor)/UnityBuiltins.parseFloat(globalGameControls.evaluationMax));
		}

		dungeonProgressEval = qualityDungeonProgressCap.Evaluate(dungeonProgressEval);

		// The cap is progress mapped through qualityDungeonProgressCap, times 5, clamped to 2..5
		// and rounded. The lower bound of 1 also lifts a curve result of 0. A curve draw of 4 with
		// mapped progress 0.6 gives a cap of 3, so tier 3.
		tier = Mathf.Clamp(tier, 1, Mathf.RoundToInt(Mathf.Clamp(dungeonProgressEval*5,2,5) ));

		return tier;
	}

	/// <summary>
	/// Creates an item of a random loot type at the given tier and spawns it.
	/// </summary>
	public virtual void CreateAndSpawnRandomSingle(Vector3 position, int tier){
		Spawn (position, CreateRandomSingle (tier));
	}

	public virtual int CreateRandomSingle(int tier){
		int randomType = GetRandomLootItemType ();
		return CreateRandomized (randomType, tier);
	}

	/// <summary>
	/// May drop a potion, then drops one item of a random loot type, tossed with upward jitter. A
	/// forcedTier below 1 means the bracket's tier is used.
	/// </summary>
	public virtual void SpawnRandomSingle (Vector3 position, Vector3 direction, int bracket, int forcedTier){
		UnityScript.Lang.Array lootCluster = new UnityScript.Lang.Array();
		int lootType = GetRandomLootItemType ();

		int ltBracketTier;
		
		if (UnityEngine.Random.value < potionDropRates [bracket]) {
			ltBracketTier = GetBracketTier (bracket);
			lootCluster.Push (Spawn (position, CreateRandomPotion (ltBracketTier)));
		}
		
		if (forcedTier < 1) {
			lootCluster.Push (SpawnTypeSingle (lootType, position, bracket));
		} else {
			lootCluster.Push (Spawn(position, CreateRandomized(lootType, forcedTier)));
		}
		
		Vector3 vD = direction;
		vD *= itemTossSpeed;
		
		for (int i = 0; i < lootCluster.length; i++) {
			vD.y = vD.y + UnityEngine.Random.Range (0, itemTossVariance / 2);
			vD.x = vD.x + UnityEngine.Random.Range (-itemTossVariance / 2, itemTossVariance / 2);
			vD.z = vD.z + UnityEngine.Random.Range (-itemTossVariance / 2, itemTossVariance / 2);

			((GameObject)lootCluster[i]).rigidbody.AddForce(vD, ForceMode.Impulse);
		}
	}

	/// <summary>
	/// Spawns several items of one type with falling tiers and tosses them.
	/// </summary>
	public virtual void SpawnTypeCluster (int type, Vector3 position, Vector3 direction, int bracket){
		int itemAmount = 2;

		// The count is 2 plus the curve value truncated: 1.7 gives 3.
		itemAmount = (int)(itemAmount + extraItemAmountCurves[bracket].Evaluate(UnityEngine.Random.value));

		int ltBracketTier = GetBracketTier (bracket);

		UnityScript.Lang.Array lootCluster = new UnityScript.Lang.Array();
		
		int itemTier = 0;

		for (int i = 0; i < itemAmount; i++) {
			ltBracketTier = GetBracketTier (bracket);
			
			// Uses the same tier falloff as SpawnRandomCluster.
			if (i == 0) {
				itemTier = ltBracketTier;
			} else {
				itemTier = Mathf.RoundToInt (itemTier * lootClusterTierCurves [bracket].Evaluate (UnityBuiltins.parseFloat (i) / UnityBuiltins.parseFloat (itemAmount)));
				
				itemTier = Mathf.Clamp (itemTier, 1, 5);
			}
			
			lootCluster.Push (Spawn (position, CreateRandomized (type, itemTier)));
		}
		
		Vector3 vD = direction;
		vD *= itemTossSpeed;

		for (int i = 0; i < lootCluster.length; i++) {
			vD.x = vD.x + UnityEngine.Random.Range (-itemTossVariance / 2, itemTossVariance / 2);
			vD.z = vD.z + UnityEngine.Random.Range (-itemTossVariance / 2, itemTossVariance / 2);
			
			((GameObject)lootCluster[i]).rigidbody.AddForce(vD, ForceMode.Impulse);
		}
	}

	/// <summary>
	/// Uses keys[tier-1], so tier 1 uses the first key template.
	/// </summary>
	public virtual GameObject CreateAndSpawnKey (Vector3 position, int tier){
		return Spawn (position, Create (arrays.keys [tier - 1]));
	}

	public virtual void SpawnAmazonBody (Vector3 pos, bool dead){
		if (dead) {
			Spawn (pos, Create(amazonQueenCorpseItem));
		} else {
			Spawn (pos, Create(amazonQueenUnconsciousItem));
		}
	}

	/// <summary>
	/// Rebuilds an item's textures from its stored type, tier and textureIndex. A negative index,
	/// on any type but keys, selects a premade texture set; otherwise the texture comes from the
	/// type's list for that tier, including tier 5 lists. Free-crafted items then take textures
	/// from their crafting parts.
	/// </summary>
	public virtual void SetItemTexturesFromIndex (Item item)
	{
		int i;
		if (item.textureIndex < 0 && item.type != 25) {
			// A textureIndex of -3 selects premadeTextures[3] and copies all of its textures.
			item.textures = new Texture2D[premadeTextures[Mathf.Abs(item.textureIndex)].y.Length]; 
			i = 0;
			for( ; i < item.textures.Length; i++){
				item.textures[i] = premadeTextures[Mathf.Abs(item.textureIndex)].y[i];
			}
		} else {
			switch(item.type){
			case 1:		
				//Shortswords
				item.textures = new Texture2D[1];
				
				switch(item.tier){
				case 1:
					item.textures[0] = arrays.TexShortswordsT1[item.textureIndex];
					break;
				case 2:
					item.textures[0] = arrays.TexShortswordsT2[item.textureIndex];
					break;
				case 3:
					item.textures[0] = arrays.TexShortswordsT3[item.textureIndex];
					break;
				case 4:
					item.textures[0] = arrays.TexShortswordsT4[item.textureIndex];
					break;
				case 5:
					item.textures[0] = arrays.TexShortswordsT5[item.textureIndex];
					break;
				}
				
				break;
				
			case 2:
				//Axes
				item.textures = new Texture2D[1];
				
				switch(item.tier){
				case 1:
					item.textures[0] = arrays.TexAxesT1[item.textureIndex];
					break;
				case 2:
					item.textures[0] = arrays.TexAxesT2[item.textureIndex];
					break;
				case 3:
					item.textures[0] = arrays.TexAxesT3[item.textureIndex];
					break;
				case 4:
					item.textures[0] = arrays.TexAxesT4[item.textureIndex];
					break;
				case 5:
					item.textures[0] = arrays.TexAxesT5[item.textureIndex];
					break;
				}
				
				break;
				
			case 3:
				//Maces
				item.textures = new Texture2D[1];
				
				switch(item.tier){
				case 1:
					item.textures[0] = arrays.TexMacesT1[item.textureIndex];
					break;
				case 2:
					item.textures[0] = arrays.TexMacesT2[item.textureIndex];
					break;
				case 3:
					item.textures[0] = arrays.TexMacesT3[item.textureIndex];
					break;
				case 4:
					item.textures[0] = arrays.TexMacesT4[item.textureIndex];
					break;
				case 5:
					item.textures[0] = arrays.TexMacesT5[item.textureIndex];
					break;
				}
				
				break;
				
			case 4:
				//Wands
				item.textures = new Texture2D[1];		
				
				switch(item.tier){
				case 1:
					// Wand groups are chosen here by the item's damageType, where CreateRandomized
					// chose them by template index.
					item.textures[0] = arrays.TexWandsT1[item.damageType].y[item.textureIndex];
					break;
				case 2:
					item.textures[0] = arrays.TexWandsT2[item.damageType].y[item.textureIndex];
					break;
				case 3:
					item.textures[0] = arrays.TexWandsT3[item.damageType].y[item.textureIndex];
					break;
				case 4:
					item.textures[0] = arrays.TexWandsT4[item.damageType].y[item.textureIndex];
					break;
				case 5:
					item.textures[0] = arrays.TexWandsT5[item.damageType].y[item.textureIndex];
					break;
				}
				break;
				
			case 5:
				//Rings
				item.textures = new Texture2D[1];
				
				switch(item.tier){
				case 1:
					item.textures[0] = arrays.TexRingsT1[item.textureIndex];
					break;
				case 2:
					item.textures[0] = arrays.TexRingsT2[item.textureIndex];
					break;
				case 3:
					item.textures[0] = arrays.TexRingsT3[item.textureIndex];
					break;
				case 4:
					item.textures[0] = arrays.TexRingsT4[item.textureIndex];
					break;
				case 5:
					item.textures[0] = arrays.TexRingsT5[item.textureIndex];
					break;
				}
				break;
				
			case 6:
				//Amulets
				item.textures = new Texture2D[1];
				
				switch(item.tier){
				case 1:
					item.textures[0] = arrays.TexAmuletsT1[item.textureIndex];
					break;
				case 2:
					item.textures[0] = arrays.TexAmuletsT2[item.textureIndex];
					break;
				case 3:
					item.textures[0] = arrays.TexAmuletsT3[item.textureIndex];
					break;
				case 4:
					item.textures[0] = arrays.TexAmuletsT4[item.textureIndex];
					break;
				case 5:
					item.textures[0] = arrays.TexAmuletsT5[item.textureIndex];
					break;
				}
				break;
				
			case 7:
				//Helmets
				item.textures = new Texture2D[1];
				
				switch(item.tier){
				case 1:
					item.textures[0] = arrays.TexHelmetsT1[item.textureIndex];
					break;
				case 2:
					item.textures[0] = arrays.TexHelmetsT2[item.textureIndex];
					break;
				case 3:
					item.textures[0] = arrays.TexHelmetsT3[item.textureIndex];
					break;
				case 4:
					item.textures[0] = arrays.TexHelmetsT4[item.textureIndex];
					break;
				case 5:
					item.textures[0] = arrays.TexHelmetsT5[item.textureIndex];
					break;
				}
				break;
				
			case 8:
				//Shoulders
				item.textures = new Texture2D[2];
				
				switch(item.tier){
				case 1:
					// Two-slot types copy two textures, gloves five, and chests the whole set.
					System.Array.Copy(arrays.TexShouldersT1[item.textureIndex].y, item.textures, 2);
					break;
				case 2:
					System.Array.Copy(arrays.TexShouldersT2[item.textureIndex].y, item.textures, 2);
					break;
				case 3:
					System.Array.Copy(arrays.TexShouldersT3[item.textureIndex].y, item.textures, 2);
					break;
				case 4:
					System.Array.Copy(arrays.TexShouldersT4[item.textureIndex].y, item.textures, 2);
					break;
				case 5:
					System.Array.Copy(arrays.TexShouldersT5[item.textureIndex].y, item.textures, 2);
					break;
				}
				
				break;
				
			case 9:
				//Boots
				item.textures = new Texture2D[2];
				
				switch(item.tier){
				case 1:
					System.Array.Copy(arrays.TexBootsT1[item.textureIndex].y, item.textures, 2);
					break;
				case 2:
					System.Array.Copy(arrays.TexBootsT2[item.textureIndex].y, item.textures, 2);
					break;
				case 3:
					System.Array.Copy(arrays.TexBootsT3[item.textureIndex].y, item.textures, 2);
					break;
				case 4:
					System.Array.Copy(arrays.TexBootsT4[item.textureIndex].y, item.textures, 2);
					break;
				case 5:
					System.Array.Copy(arrays.TexBootsT5[item.textureIndex].y, item.textures, 2);
					break;
				}
				
				break;
				
			case 10:
				//Gloves
				item.textures = new Texture2D[5];
				
				switch(item.tier){
				case 1:
					System.Array.Copy(arrays.TexGlovesT1[item.textureIndex].y, item.textures, 5);
					break;
				case 2:
					System.Array.Copy(arrays.TexGlovesT2[item.textureIndex].y, item.textures, 5);
					break;
				case 3:
					System.Array.Copy(arrays.TexGlovesT3[item.textureIndex].y, item.textures, 5);
					break;
				case 4:
					System.Array.Copy(arrays.TexGlovesT4[item.textureIndex].y, item.textures, 5);
					break;
				case 5:
					System.Array.Copy(arrays.TexGlovesT5[item.textureIndex].y, item.textures, 5);
					break;
				}
				
				break;
				
			case 11:
				//Longblades
				item.textures = new Texture2D[1];
				
				switch(item.tier){
				case 1:
					item.textures[0] = arrays.TexLongbladesT1[item.textureIndex];
					break;
				case 2:
					item.textures[0] = arrays.TexLongbladesT2[item.textureIndex];
					break;
				case 3:
					item.textures[0] = arrays.TexLongbladesT3[item.textureIndex];
					break;
				case 4:
					item.textures[0] = arrays.TexLongbladesT4[item.textureIndex];
					break;
				case 5:
					item.textures[0] = arrays.TexLongbladesT5[item.textureIndex];
					break;
				}
				
				break;
				
			case 12:
				//Hilts
				item.textures = new Texture2D[1];
				
				switch(item.tier){
				case 1:
					item.textures[0] = arrays.TexHiltsT1[item.textureIndex];
					break;
				case 2:
					item.textures[0] = arrays.TexHiltsT2[item.textureIndex];
					break;
				case 3:
					item.textures[0] = arrays.TexHiltsT3[item.textureIndex];
					break;
				case 4:
					item.textures[0] = arrays.TexHiltsT4[item.textureIndex];
					break;
				case 5:
					item.textures[0] = arrays.TexHiltsT5[item.textureIndex];
					break;
				}
				
				break;
				
			case 13:
				//Guards
				item.textures = new Texture2D[1];
				
				switch(item.tier){
				case 1:
					item.textures[0] = arrays.TexGuardsT1[item.textureIndex];
					break;
				case 2:
					item.textures[0] = arrays.TexGuardsT2[item.textureIndex];
					break;
				case 3:
					item.textures[0] = arrays.TexGuardsT3[item.textureIndex];
					break;
				case 4:
					item.textures[0] = arrays.TexGuardsT4[item.textureIndex];
					break;
				case 5:
					item.textures[0] = arrays.TexGuardsT5[item.textureIndex];
					break;
				}
				
				break;
				
			case 14:
				//Gems
				item.textures = new Texture2D[1];
				
				switch(item.tier){
				case 1:
					item.textures[0] = arrays.TexGemsT1[item.textureIndex];
					break;
				case 2:
					item.textures[0] = arrays.TexGemsT2[item.textureIndex];
					break;
				case 3:
					item.textures[0] = arrays.TexGemsT3[item.textureIndex];
					break;
				case 4:
					item.textures[0] = arrays.TexGemsT4[item.textureIndex];
					break;
				case 5:
					item.textures[0] = arrays.TexGemsT5[item.textureIndex];
					break;
				}
				
				break;
			case 15:
				//MiscParts
				item.textures = new Texture2D[1];
				
				switch(item.tier){
				case 1:
					item.textures[0] = arrays.TexMiscPartsT1[item.textureIndex];
					break;
				case 2:
					item.textures[0] = arrays.TexMiscPartsT2[item.textureIndex];
					break;
				case 3:
					item.textures[0] = arrays.TexMiscPartsT3[item.textureIndex];
					break;
				case 4:
					item.textures[0] = arrays.TexMiscPartsT4[item.textureIndex];
					break;
				case 5:
					item.textures[0] = arrays.TexMiscPartsT5[item.textureIndex];
					break;
				}
				
				break;
				
			case 16:
				//Longsword
				item.textures = new Texture2D[1];
				
				switch(item.tier){
				case 1:
					item.textures[0] = arrays.TexLongswordsT1[item.textureIndex];
					break;
				case 2:
					item.textures[0] = arrays.TexLongswordsT2[item.textureIndex];
					break;
				case 3:
					item.textures[0] = arrays.TexLongswordsT3[item.textureIndex];
					break;
				case 4:
					item.textures[0] = arrays.TexLongswordsT4[item.textureIndex];
					break;
				case 5:
					item.textures[0] = arrays.TexLongswordsT5[item.textureIndex];
					break;
				}
				
				break;
			case 17:
				//Chest
				item.textures = new Texture2D[5];
				
				switch(item.tier){
				case 1:
					System.Array.Copy(arrays.TexChestsT1[item.textureIndex].y, item.textures, arrays.TexChestsT1[item.textureIndex].y.Length);
					break;
				case 2:
					System.Array.Copy(arrays.TexChestsT2[item.textureIndex].y, item.textures, arrays.TexChestsT2[item.textureIndex].y.Length);
					break;
				case 3:
					System.Array.Copy(arrays.TexChestsT3[item.textureIndex].y, item.textures, arrays.TexChestsT3[item.textureIndex].y.Length);
					break;
				case 4:
					System.Array.Copy(arrays.TexChestsT4[item.textureIndex].y, item.textures, arrays.TexChestsT4[item.textureIndex].y.Length);
					break;
				case 5:
					System.Array.Copy(arrays.TexChestsT5[item.textureIndex].y, item.textures, arrays.TexChestsT5[item.textureIndex].y.Length);
					break;
				}
				
				break;
				
			case 18:
				//Pants
				item.textures = new Texture2D[2];
				
				switch(item.tier){
				case 1:
					System.Array.Copy(arrays.TexPantsT1[item.textureIndex].y, item.textures, 2);
					break;
				case 2:
					System.Array.Copy(arrays.TexPantsT2[item.textureIndex].y, item.textures, 2);
					break;
				case 3:
					System.Array.Copy(arrays.TexPantsT3[item.textureIndex].y, item.textures, 2);
					break;
				case 4:
					System.Array.Copy(arrays.TexPantsT4[item.textureIndex].y, item.textures, 2);
					break;
				case 5:
					System.Array.Copy(arrays.TexPantsT5[item.textureIndex].y, item.textures, 2);
					break;
				}
				
				break;
			case 19:
				//Consumables
				item.textures = new Texture2D[1];
				
				// Types 19 and 21 both read TexConsumables without a tier.
				item.textures[0] = arrays.TexConsumables[item.textureIndex];
				
				break;
			case 20:
				//Shortblades
				item.textures = new Texture2D[1];
				
				switch(item.tier){
				case 1:
					item.textures[0] = arrays.TexShortbladesT1[item.textureIndex];
					break;
				case 2:
					item.textures[0] = arrays.TexShortbladesT2[item.textureIndex];
					break;
				case 3:
					item.textures[0] = arrays.TexShortbladesT3[item.textureIndex];
					break;
				case 4:
					item.textures[0] = arrays.TexShortbladesT4[item.textureIndex];
					break;
				case 5:
					item.textures[0] = arrays.TexShortbladesT5[item.textureIndex];
					break;
				}
				
				break;
				
			case 21:
				//Crafting
				item.textures = new Texture2D[1];
				
				item.textures[0] = arrays.TexConsumables[item.textureIndex];
				
				break;
			case 22:
				//AxeHead
				item.textures = new Texture2D[1];
				
				switch(item.tier){
				case 1:
					item.textures[0] = arrays.TexAxeheadsT1[item.textureIndex];
					break;
				case 2:
					item.textures[0] = arrays.TexAxeheadsT2[item.textureIndex];
					break;
				case 3:
					item.textures[0] = arrays.TexAxeheadsT3[item.textureIndex];
					break;
				case 4:
					item.textures[0] = arrays.TexAxeheadsT4[item.textureIndex];
					break;
				case 5:
					item.textures[0] = arrays.TexAxeheadsT5[item.textureIndex];
					break;
				}
				
				break;
				
			case 23:
				//MaceHead
				item.textures = new Texture2D[1];
				
				switch(item.tier){
				case 1:
					item.textures[0] = arrays.TexMaceheadsT1[item.textureIndex];
					break;
				case 2:
					item.textures[0] = arrays.TexMaceheadsT2[item.textureIndex];
					break;
				case 3:
					item.textures[0] = arrays.TexMaceheadsT3[item.textureIndex];
					break;
				case 4:
					item.textures[0] = arrays.TexMaceheadsT4[item.textureIndex];
					break;
				case 5:
					item.textures[0] = arrays.TexMaceheadsT5[item.textureIndex];
					break;
				}
				
				break;
				
			case 24:
				//ShaftsT
				item.textures = new Texture2D[1];
				
				switch(item.tier){
				case 1:
					item.textures[0] = arrays.TexShaftsT1[item.textureIndex];
					break;
				case 2:
					item.textures[0] = arrays.TexShaftsT2[item.textureIndex];
					break;
				case 3:
					item.textures[0] = arrays.TexShaftsT3[item.textureIndex];
					break;
				case 4:
					item.textures[0] = arrays.TexShaftsT4[item.textureIndex];
					break;
				case 5:
					item.textures[0] = arrays.TexShaftsT5[item.textureIndex];
					break;
				}
				
				break;
			case 25:
				//Key 		no specific key textures
				item.textures = new Texture2D[1];
				// Keys use the first texture of the key template for their tier.
				item.textures[0] = arrays.keys[item.tier - 1].textures[0];
				
				break;
			}
			// Free-crafted types 2 and 3 get two slots. Parts of types 11, 20 and 24 fill slot 0
			// and parts of types 22 and 23 fill slot 1; a later part overwrites an earlier one in
			// the same slot.
			if(item.freeCrafted){
				if(item.type == 2 || item.type == 3){
					item.textures = new Texture2D[2];
				}
				
				i = 0;
				
				for( ; i < item.craftingMap.Length; i++){
					if(item.craftingMap[i].type == 11 || item.craftingMap[i].type == 20 || item.craftingMap[i].type == 24){
						item.textures[0] = item.craftingMap[i].item.textures[0];
					} else if(item.craftingMap[i].type == 22 || item.craftingMap[i].type == 23){
						item.textures[1] = item.craftingMap[i].item.textures[0];
					}
				}
			}
		}
	}
}
