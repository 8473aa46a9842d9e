/*
 * Builds and places a scroll-shaped pop-up on a HUD camera that shows either a short stat or help
 * string or a full item description. SimpleText turns a stat type into text and passes it to
 * JustString, while MainItem gathers an item's type, damage, modifiers, requirements, skill procs
 * and shop price into several stacked GUIText blocks. Both paths end in UnrollScroll, which
 * stretches the middle piece and moves the bottom piece to fit the measured text height.
 * SetBackingType runs first in each path and picks the scroll pieces, font, text materials and
 * wrap width that the later steps use. LateUpdate then keeps the scroll beside the mouse or at
 * screen centre while scrollsShowing is set.
 */
using UnityEngine;
using UnityScript.Lang;
[System.Serializable]
public partial class PopUpScroll : MonoBehaviour {
	public GameObject scroll;
	public GameObject mainScroll;
	public GameObject mainTopActual;
	public GameObject mainBottom;
	public GameObject mainSegment;
	public GameObject mainSegments;
	/// <summary>
	/// Static saved layout, captured once in Start and restored by DisableScrolls, so every
	/// instance shares one set of rest positions.
	/// </summary>
	public static Vector3 bottomSavedPosition;
	public Camera uberHUDCam;
	public static Vector3 text2SavedPosition;
	public static Vector3 text3SavedPosition;
	public static Vector3 text4SavedPosition;
	public static Vector3 textReqSavedPosition;
	public static Array extraSegments;
	/// <summary>
	/// Shared visibility flag, read by ToggleScrolls and by LateUpdate to decide whether to
	/// reposition anything.
	/// </summary>
	public static bool scrollsShowing;
	public static float segmentOffset = 10;
	public static float skillIconOffset = 12;
	public static int lineCharLimit = 27;
	public float lineOffset = 0.032f;
	public float skillIconOffsetForLines = 6.2f;
	public float segmentsPerLine = 0.6f;
	public GameObject text1;
	public GameObject text2;
	public GameObject text3;
	public GameObject text4;
	public GameObject textReq;
	public GameObject skillIconPrefab;
	public Array skillIcons;
	public Transform skillIconsParent;
	public GameObject shop;
	public SkillArrays skillArrays;
	public Material commonText;
	public Material uncommonText;
	public Material rareText;
	public Material epicText;
	public Material legendaryText;
	public Material freeCraftedText;
	public Material whitishText;
	public int lineCharLimitHandwriting = 27;
	public int lineCharLimitHandwritingSkill = 12;
	public int lineCharLimitFrakturSkill = 12;
	public Material commonTextFraktur;
	public Material uncommonTextFraktur;
	public Material rareTextFraktur;
	public Material epicTextFraktur;
	public Material legendaryTextFraktur;
	public Material whitishTextFraktur;
	public Font fontHandwriting;
	public Font fontFraktur;
	public Texture2D texTopNormal;
	public Texture2D texSegmentNormal;
	public Texture2D texBottomNormal;
	public Texture2D texTopBlue;
	public Texture2D texSegmentBlue;
	public Texture2D texBottomBlue;
	public int lineCharLimitFraktur = 27;
	private Texture2D texCurrentTop;
	private Texture2D texCurrentSegment;
	private Texture2D texCurrentBottom;
	private Material matCurrentCommon;
	private Material matCurrentUncommon;
	private Material matCurrentRare;
	private Material matCurrentEpic;
	private Material matCurrentLegendary;
	private Material matCurrentWhitish;
	private int currentLineCharLimit = 27;
	private Font currentFont;
	public GameObject globalFunctions;
	private CharacterData characterData;
	private Inventory inventory;
	private ItemFunctions itemFunctions;
	private GlobalGameControls globalGameControls;
	private int currentParsedStringLines;
	private int text4lines;
	private Array skillIconOffsets;
	/// <summary>
	/// Runtime clones of the text4 template, one per skill, price or spacer line; they are
	/// destroyed at the start of the next MainItem or JustString call and in DisableScrolls.
	/// </summary>
	private GameObject[] text4s;
	public float lineOffsetForArrows = 0.5f;
	public GameObject[] arrowPrefabs;
	/// <summary>
	/// Pixel height of the laid-out text, used by LateUpdate as the lowest allowed pop-up anchor so
	/// the scroll stays on screen.
	/// </summary>
	private float currentContentScreenHeight;
	/// <summary>
	/// World-space height of the laid-out text that UnrollScroll stretches the middle piece to
	/// match.
	/// </summary>
	private float currentContentWorldHeight;
	/// <summary>
	/// Fixed world-Y offsets applied after centring the middle piece and placing the bottom piece,
	/// to line the scroll art up with the text.
	/// </summary>
	private float middleYCorrection = -1.65995f;
	private float bottomYCorrection = -4.52f;
	public GameObject currentMiddle;
	public GameObject currentTop;
	public GameObject currentBottom;
	public GameObject[] middles;
	public GameObject[] tops;
	public GameObject[] bottoms;
	public float middleInitPosY = -12.81416f;
	/// <summary>
	/// Static switch: when true the pop-up follows the mouse, otherwise LateUpdate pins it to the
	/// horizontal screen centre.
	/// </summary>
	public static bool attachedToMouse;
	public GameObject mainSegmentScroll;
	private float currentScrollSizeY;
	/// <summary>
	/// Set when the mouse is near the right edge, so the pop-up is drawn to the left of the cursor
	/// instead of the right.
	/// </summary>
	private bool leftSide = false;
	private Vector2 distanceFromMouse;
	private Vector2 text1DistanceFromMouse;
	private Vector2 text2DistanceFromMouse;
	private Vector2 origDFM;
	private Vector2 origT1DFM;
	private Vector3 draggedPosition;
	private Vector3 text1DraggedPosition;
	private Vector3 text2DraggedPosition;
	private bool attachedInPreviousFrame;
	private Vector3 originalPosition;
	private Vector3 textParentSavedPosition;
	private Vector3 worldMouse;
	/// <summary>
	/// Fraction of screen width used for the leftward shift, scaled by aspect in LateUpdate.
	/// </summary>
	private float leftSideDisplacement = 0.21f;
	private float lSDActual;
	private Vector2 screenMouse;
	/// <summary>
	/// Extra bottom margin, as a fraction of screen height, added to the content height when
	/// clamping the anchor.
	/// </summary>
	private float viewportYDisplacementExtra = 0.05f;
	public virtual void SetSkillArrays(SkillArrays sA) {
		skillArrays = sA;
	}
	/// <summary>
	/// Caches the shared game components from globalFunctions; globalFunctions must be assigned
	/// before Awake or every later lookup fails.
	/// </summary>
	public virtual void Awake() {
		globalGameControls = (GlobalGameControls)globalFunctions.GetComponent(typeof(GlobalGameControls));
		characterData = (CharacterData)globalFunctions.GetComponent(typeof(CharacterData));
		inventory = (Inventory)globalFunctions.GetComponent(typeof(Inventory));
		itemFunctions = (ItemFunctions)globalFunctions.GetComponent(typeof(ItemFunctions));
	}
	/// <summary>
	/// Picks the wrap width for ParseString: skill lines use the narrower skill limits, and
	/// freeCrafted items use the handwriting limits rather than the Fraktur ones.
	/// </summary>
	public virtual void SetLineCharLimit(bool forSkill, int itemType, bool freeCrafted) {
		if(forSkill)
			if(freeCrafted)
				currentLineCharLimit = lineCharLimitHandwritingSkill;
			else
				currentLineCharLimit = lineCharLimitFrakturSkill;
		else
			if(freeCrafted)
				currentLineCharLimit = lineCharLimitHandwriting;
			else
				currentLineCharLimit = lineCharLimitFraktur;
	}
	/// <summary>
	/// Word-wraps text to currentLineCharLimit and counts the produced lines in
	/// currentParsedStringLines, which callers read right after. With a limit of 12, "Iron skin -
	/// 25.0%, 3.0 s" becomes "Iron skin -" and "25.0%, 3.0 s" (the first overflow is
	/// 11+1+6=18&gt;12; the last word fits because 10+1+1=12 is not above 12), giving 2 lines.
	/// </summary>
	public virtual string ParseString(string text) {
		var output = string.Empty;
		currentParsedStringLines = 0;
		// A literal backslash-n in the source text is converted to a real newline first, so both
		// forms start a new paragraph.
		var paragraphs = text.Replace("\\n", "\n").Split('\n');
		for(int p = 0; p < paragraphs.Length; p++) {
			var line = string.Empty;
			var words = paragraphs[p].Split(' ');
			for(int w = 0; w < words.Length; w++) {
				// A word longer than the limit is never split; it goes on its own line because the
				// overflow test needs a non-empty current line.
				if(line.Length > 0 && line.Length + 1 + words[w].Length > currentLineCharLimit) {
					output += line + "\n";
					currentParsedStringLines++;
					line = words[w];
				}
				else
					line = line.Length > 0 ? line + " " + words[w] : words[w];
			}
			// Each paragraph adds at least one line, so an empty string still counts as 1 line.
			output += line;
			currentParsedStringLines++;
			if(p < paragraphs.Length - 1)
				output += "\n";
		}
		return output;
	}
	/// <summary>
	/// Chooses the scroll art for the tier and the font, wrap width and text materials for the
	/// item. Component types (the case list below) get the tier-0 scroll and a whitish material in
	/// the common slot, freeCrafted items switch to the handwriting font and its materials, and
	/// everything else uses Fraktur.
	/// </summary>
	public virtual void SetBackingType(int itemType, bool freeCrafted, int itemTier) {
		var noSkillIcons = false;
		// These item types are the component types listed in MainItem; they share the plain
		// backing.
		switch(itemType) {
		case 11:
		case 12:
		case 13:
		case 14:
		case 15:
		case 20:
		case 22:
		case 23:
		case 24:
			noSkillIcons = true;
			break;
		}
		SetScroll(itemTier,noSkillIcons);
		// The freeCrafted branch wins even for components, so a freeCrafted component still gets
		// handwriting text on the component scroll.
		if(freeCrafted) {
			matCurrentCommon = commonText;
			matCurrentWhitish = whitishText;
			matCurrentUncommon = uncommonText;
			matCurrentRare = rareText;
			matCurrentEpic = epicText;
			matCurrentLegendary = legendaryText;
			currentLineCharLimit = lineCharLimitHandwriting;
			currentFont = fontHandwriting;
		}
		else if(noSkillIcons) {
			matCurrentCommon = whitishTextFraktur;
			matCurrentWhitish = whitishTextFraktur;
			matCurrentUncommon = uncommonTextFraktur;
			matCurrentRare = rareTextFraktur;
			matCurrentEpic = epicTextFraktur;
			matCurrentLegendary = legendaryTextFraktur;
			currentLineCharLimit = lineCharLimitFraktur;
			currentFont = fontFraktur;
		}
		else {
			matCurrentCommon = commonTextFraktur;
			matCurrentWhitish = whitishTextFraktur;
			matCurrentUncommon = uncommonTextFraktur;
			matCurrentRare = rareTextFraktur;
			matCurrentEpic = epicTextFraktur;
			matCurrentLegendary = legendaryTextFraktur;
			currentLineCharLimit = lineCharLimitFraktur;
			currentFont = fontFraktur;
		}
	}
	/// <summary>
	/// Builds a single-line tooltip for a HUD stat or save-slot button and shows it through
	/// JustString. Numeric values use "0.##", so 12.5 prints as "12.5" and 12 as "12".
	/// </summary>
	public virtual void SimpleText(PopUpType type) {
		var text = string.Empty;
		float c = default(float);
		switch(type) {
		case PopUpType.hp:
			text = "HP: " + characterData.activeCharacter.hP.ToString("0.##") + " / " + characterData.GetMaxHP().ToString("0.##");
			break;
		case PopUpType.mp:
			text = "MP: " + characterData.activeCharacter.mP.ToString("0.##") + " / " + characterData.GetMaxMP().ToString("0.##");
			break;
		case PopUpType.str:
			text = "Increases melee damage, knockback and max HP";
			break;
		case PopUpType.dex:
			text = "Increases overall crit chance, as well as crit damage bonus";
			break;
		case PopUpType.@int:
			text = "Increases ranged damage and max MP. Also influences item pricing at the vendor.";
			break;
		case PopUpType.melee:
			// Crit chance is the sum of the melee bonus, the base chance and the chance converted
			// from total dex; a sum of 0.125 prints as "12.5% chance to crit".
			c = characterData.activeCharacter.meleeCritChance + characterData.activeCharacter.baseCritChance + characterData.DexToCrit(characterData.activeCharacter.baseDex + characterData.activeCharacter.dex);
			if(globalGameControls.simpleAttacks)
				text = "Speed Bonus: " + ((characterData.GetSSSpeedMulti() - 1) * 100).ToString("0.##") + "%, " + (c*100).ToString("0.##") + "% chance to crit" + ", " + characterData.GetKnockback().ToString("0.#") +" knockback";
			else
				text = (c*100).ToString("0.##") + "% chance to crit" + ", " + characterData.GetKnockback().ToString("0.#") +" knockback";
			break;
		case PopUpType.ranged:
			c = characterData.activeCharacter.rangedCritChance + characterData.activeCharacter.baseCritChance + characterData.DexToCrit(characterData.activeCharacter.baseDex + characterData.activeCharacter.dex);
			text = (c*100).ToString("0.##") + "% chance to crit" + ", Knockback: " + characterData.GetRangedDmg().knockback.ToString("0.#");
			break;
		case PopUpType.xp:
			text = "XP: " + characterData.activeCharacter.xP + " / " + characterData.GetXPThreshold();
			break;
		case PopUpType.loadSlotV:
			text = "Load this character.";
			break;
		case PopUpType.loadSlotMMN:
			text = "Savegame version out of date: Loading this character will generate a new current dungeon floor. Stats and inventory will remain intact.";
			break;
		case PopUpType.loadSlotIV:
			text = "Incompatible version. Can't load this.";
			break;
		case PopUpType.delSlot:
			text = "Delete this character.";
			break;
		}
		// Every case ends here; an unmatched type shows an empty scroll.
		JustString(text);
	}
	/// <summary>
	/// Shows plain text on a tier-1 non-component scroll, hiding the item-only blocks and measuring
	/// text1 alone for the scroll height.
	/// </summary>
	public virtual void JustString(string text) {
		var readString = ParseString(text);
		var i = 0;
		// Clears the skill and price clones left over from a previous MainItem call.
		for(; i < text4s.Length; i++)
			Destroy(text4s[i]);
		text3.guiText.text = string.Empty;
		text4.SetActive(false);
		textReq.SetActive(false);
		// Type 0 with tier 1 gives the tier-1 scroll and the Fraktur font and materials, so
		// generic text always looks the same.
		SetBackingType(0, false, 1);
		text1.guiText.material = matCurrentCommon;
		text1.guiText.text = readString;
		text2.guiText.text = string.Empty;
		text1.guiText.font = currentFont;
		// Height is taken from text1's screen rect after its text and font are set, since the rect
		// depends on both.
		currentContentScreenHeight = Mathf.Abs(text1.guiText.GetScreenRect().max.y - text1.guiText.GetScreenRect().min.y);
		currentContentWorldHeight = Mathf.Abs(uberHUDCam.ScreenToWorldPoint(text1.guiText.GetScreenRect().max).y - uberHUDCam.ScreenToWorldPoint(text1.guiText.GetScreenRect().min).y);
		UnrollScroll();
	}
	/// <summary>
	/// Stretches the current middle piece to currentContentWorldHeight and moves the bottom piece
	/// to the text's lower edge; callers must set that height and the text first.
	/// </summary>
	public virtual void UnrollScroll() {
		// Centres the middle piece on the text block: text1's top edge in world Y minus half the
		// content height.
		var middleInitPos = uberHUDCam.ScreenToWorldPoint(text1.guiText.GetScreenRect().max).y - currentContentWorldHeight / 2f;
		var v = currentMiddle.transform.position; v.y = middleInitPos; currentMiddle.transform.position = v;
		var v1 = currentMiddle.transform.position; v1.y = currentMiddle.transform.position.y + middleYCorrection; currentMiddle.transform.position = v1;
		// Rescales by the ratio of the desired height to the current rendered height, so the
		// result is right whatever scale the piece had before. With localScale.y 2, bounds height
		// 4 and content height 10, the new scale is 2/4*10=5.
		var v2 = currentMiddle.transform.localScale; v2.y = currentMiddle.transform.localScale.y / currentMiddle.renderer.bounds.size.y * currentContentWorldHeight; currentMiddle.transform.localScale = v2;
		// Tiles the texture vertically in proportion to the stretch, so a piece twice as tall as
		// wide repeats the texture twice instead of smearing it.
		var v3 = currentMiddle.renderer.material.mainTextureScale; v3.y = currentMiddle.transform.localScale.y / currentMiddle.transform.localScale.x; currentMiddle.renderer.material.mainTextureScale = v3;
		// The bottom piece sits one full content height below text1's top, plus its correction.
		var bottomInitPos = uberHUDCam.ScreenToWorldPoint(text1.guiText.GetScreenRect().max).y - (currentContentWorldHeight) + bottomYCorrection;
		var v4 = currentBottom.transform.position; v4.y = bottomInitPos; currentBottom.transform.position = v4;
	}
	/// <summary>
	/// Maps an icon number to the UV offset of a cell in an 8x8 atlas, read left to right from the
	/// top row. For 11: r=9, x=0.125*(9%8)=0.125, y=1-0.125*(1+1)=0.75. Number 2 gives (0, 0.875)
	/// and 65 gives (0.875, 0).
	/// </summary>
	public virtual Vector2 NumberToTexUV(int number) {
		var v = Vector2.zero;
		float r = number - 2;
		// r%8 is the column; the clamp keeps y in the atlas even for numbers outside 2..65.
		v.x = 0.125f * Mathf.RoundToInt(r % 8);
		v.y = Mathf.Clamp(1 - 0.125f * (Mathf.FloorToInt(r / 8f) + 1), 0, 0.875f);
		return v;
	}
	/// <summary>
	/// Creates one skill icon under skillIconsParent using the skill's second icon texture. A
	/// number of 2 or more sets the atlas cell on each child, and a lower number destroys the
	/// children so only the base icon shows.
	/// </summary>
	public virtual void AddSkillIcon(int tree, int skill, int number) {
		// The icon is turned 180 degrees about Y, the same as the other icons under this parent.
		skillIcons.Push((GameObject)Instantiate(skillIconPrefab, skillIconsParent.transform.position, Quaternion.Euler(0, 180, 0)));
		((GameObject)skillIcons[skillIcons.length - 1]).transform.parent = skillIconsParent;
		((GameObject)skillIcons[skillIcons.length - 1]).renderer.material.mainTexture = skillArrays.trees[tree].skills[skill].iconTextures[1];
		// The clamp keeps the cell inside the 64-cell atlas that NumberToTexUV reads.
		if(number >= 2) {
			var t = NumberToTexUV(Mathf.Clamp(number,2,65));
			var o = (GameObject)skillIcons[skillIcons.length - 1];
			foreach(Transform item in o.transform) {
				var sIG = item;
				var offset = sIG.gameObject.renderer.material.mainTextureOffset; offset.x = t.x; sIG.gameObject.renderer.material.mainTextureOffset = offset;
				offset = sIG.gameObject.renderer.material.mainTextureOffset; offset.y = t.y; sIG.gameObject.renderer.material.mainTextureOffset = offset;
			}
		}
		else {
			var z = (GameObject)skillIcons[skillIcons.length - 1];
			foreach(Transform item2 in z.transform) {
				var rPIG = item2;
				Destroy(rPIG.gameObject);
			}
		}
	}
	/// <summary>
	/// Adds one wrapped skill line and records, before counting, the icon offset for that line's
	/// starting row. A 2-line skill adds 3 to text4lines because of the extra blank line from the
	/// trailing newline.
	/// </summary>
	public virtual void AddSkillString(Array array, Item item, string @string) {
		// Uses text4lines before this line is added, so the first skill gets offset 0.
		skillIconOffsets.Push(text4lines * skillIconOffsetForLines);
		SetLineCharLimit(true,item.type,item.freeCrafted);
		array.Push(ParseString(@string) + "\n");
		// The wrap width is switched back to the non-skill limit afterwards so later ParseString
		// calls are not narrowed.
		text4lines += currentParsedStringLines + 1;
		SetLineCharLimit(false,item.type,item.freeCrafted);
	}
	/// <summary>
	/// Lays out a full item description. It collects header lines (type, damage, speed, armor,
	/// flavor), stat modifier lines, requirement lines and skill/price lines, along with comparison
	/// codes against the equipped item of the same type. It stacks the text blocks top to bottom,
	/// places skill icons, sizes the scroll and draws comparison arrows when another item is
	/// equipped.
	/// </summary>
	public virtual void MainItem(Item item) {
		if(skillIconOffsets != null)
			skillIconOffsets.Clear();
		skillIconOffsets = new Array();
		var linesOfVisuals = 0;
		text4lines = 0;
		var requirementsCount = 0;
		var standardLine1 = string.Empty;
		var statModifierLine = string.Empty;
		var requirementsLine = string.Empty;
		textReq.SetActive(true);
		// receivingItem is true when nothing of this type is equipped or the item shown is the
		// equipped one; no arrows are drawn in that case.
		var currentEquipped = (Item)inventory.GetEquippedItem(item.type);
		var receivingItem = currentEquipped == null || currentEquipped == item;
		for(int i = 0; i < text4s.Length; i++)
			Destroy(text4s[i]);
		if(skillIcons != null)
			skillIcons.Clear();
		skillIcons = new Array();
		SetBackingType(item.type, item.freeCrafted, item.tier);
		text1.guiText.font = currentFont;
		text2.guiText.font = currentFont;
		text3.guiText.font = currentFont;
		text4.guiText.font = currentFont;
		textReq.guiText.font = currentFont;
		var itemName = item.name;
		itemName = ParseString(itemName);
		var linesListAboveRequirements = new Array();
		var linesListOfRequirements = new Array();
		var itemLineLinks = new Array();
		var linesListOfVisuals = new Array();
		var iconLinks = new Array();
		var linesListOfSkills = new Array();
		string wasString = null;
		var hasSpecialTexture = false;
		// The type line always comes first in the header and gets no arrow; an unlisted type
		// leaves wasString null.
		switch(item.type) {
		case 0:
			wasString = string.Empty;
			break;
		case 1:
			wasString = "Shortsword";
			hasSpecialTexture = true;
			break;
		case 2:
			wasString = "Axe";
			hasSpecialTexture = true;
			break;
		case 3:
			wasString = "Mace";
			hasSpecialTexture = true;
			break;
		case 4:
			wasString = "Wand";
			hasSpecialTexture = true;
			break;
		case 5:
			wasString = "Ring";
			break;
		case 6:
			wasString = "Amulet";
			break;
		case 7:
			wasString = "Helmet";
			break;
		case 8:
			wasString = "Shoulder Armor";
			break;
		case 9:
			wasString = "Boots";
			break;
		case 10:
			wasString = "Gloves";
			break;
		case 11:
			wasString = "Component: Longblade";
			hasSpecialTexture = true;
			break;
		case 12:
			wasString = "Component: Hilt";
			break;
		case 13:
			wasString = "Component: Guard";
			break;
		case 14:
			wasString = "Component: Gem";
			hasSpecialTexture = true;
			break;
		case 15:
			wasString = "Component: Misc";
			break;
		case 16:
			wasString = "Longsword";
			hasSpecialTexture = true;
			break;
		case 17:
			wasString = "Chest Armor";
			break;
		case 18:
			wasString = "Leg Armor";
			break;
		case 19:
			wasString = "Consumable";
			break;
		case 20:
			wasString = "Component: Shortblade";
			hasSpecialTexture = true;
			break;
		case 21:
			wasString = "Money";
			break;
		case 22:
			wasString = "Component: Axehead";
			hasSpecialTexture = true;
			break;
		case 23:
			wasString = "Component: Macehead";
			hasSpecialTexture = true;
			break;
		case 24:
			wasString = "Component: Shaft";
			break;
		case 25:
			wasString = "Key";
			break;
		}
		// itemLineLinks runs parallel to linesListAboveRequirements: -5 means no arrow, and -1, 0
		// and 1 pick arrowPrefabs[0..2] later. Each arrow's height comes from its index, so every
		// header line needs an entry.
		linesListAboveRequirements.Push(wasString);
		itemLineLinks.Push(-5);
		if(hasSpecialTexture) {
			if(item.type == 4) {
				switch(item.damageType) {
				case 0:
					linesListAboveRequirements.Push("Piercing Magic");
					break;
				case 1:
					linesListAboveRequirements.Push("Kinetic Magic");
					break;
				case 2:
					linesListAboveRequirements.Push("Arcane Magic");
					break;
				case 3:
					linesListAboveRequirements.Push("Fire Magic");
					break;
				case 4:
					linesListAboveRequirements.Push("Lightning Magic");
					break;
				case 5:
					linesListAboveRequirements.Push("Ice Magic");
					break;
				}
				itemLineLinks.Push(-5);
				linesListAboveRequirements.Push("Mana Cost " + item.manaCost);
				// Lower mana cost is better, so an equipped item costing more gives 1 for the
				// shown item.
				if(!receivingItem)
					if(currentEquipped.manaCost > item.manaCost)
						itemLineLinks.Push(1);
					else if(currentEquipped.manaCost < item.manaCost)
						itemLineLinks.Push(-1);
					else
						itemLineLinks.Push(0);
			}
			if(item.type != 14) {
				linesListAboveRequirements.Push("Damage " + item.damageMin.ToString("#") + " - " + item.damageMax.ToString("#"));
				// Damage compares the midpoint of min and max; a 10-20 item against an equipped
				// 8-16 item compares 15 with 12 and gives 1.
				if(currentEquipped != null)
					if((currentEquipped.damageMin + currentEquipped.damageMax) * 0.5f > (item.damageMin + item.damageMax) * 0.5f)
						itemLineLinks.Push(-1);
					else if((currentEquipped.damageMin + currentEquipped.damageMax) * 0.5f < (item.damageMin + item.damageMax) * 0.5f)
						itemLineLinks.Push(1);
					else
						itemLineLinks.Push(0);
				// Rate of fire is seconds per shot, so a slower equipped item gives 1.
				if(item.type == 4) {
					linesListAboveRequirements.Push("Rate of Fire " + item.speed.ToString("#.00") + "s");
					if(currentEquipped != null)
						if(currentEquipped.speed > item.speed)
							itemLineLinks.Push(1);
						else if(currentEquipped.speed < item.speed)
							itemLineLinks.Push(-1);
						else
							itemLineLinks.Push(0);
				}
				else if(globalGameControls.simpleAttacks) {
					// The melee speed word comes from a lookup, and the comparison code is taken
					// directly from the faster-type check.
					linesListAboveRequirements.Push("Speed " + characterData.GetMeleeSpeedInWordForType(item.type));
					if(currentEquipped != null)
						itemLineLinks.Push(characterData.GetMeleeTypeIsFaster(item.type,currentEquipped.type));
				}
				else {
					// Speed shown as seconds to use the full stamina pool; no arrow, since no
					// comparison is made here.
					linesListAboveRequirements.Push("Speed " + (globalGameControls.maxStamina / item.speed).ToString("#.00") + "s");
					itemLineLinks.Push(-5);
				}
			}
		}
		var hasPermanentFlamewalking = false;
		var plusString = " +";
		string lineWasFlavorText = null;
		// Modifier values indexed by attEnum, so each enum value must be below 20. Absent
		// modifiers read as 0, which makes an item with a stat the equipped one lacks compare as
		// better.
		var itemSharedModifiers = new float[20];
		var equipSharedModifiers = new float[20];
		// Equipped values are filled only when comparing against another item; otherwise the item
		// is compared with zeros, but no arrows are drawn then.
		if(!receivingItem)
			for(var j = 0; j < currentEquipped.modifiers.Length; j++)
				equipSharedModifiers[(int)currentEquipped.modifiers[j].attEnum] = currentEquipped.modifiers[j].change;
		for(var j = 0; j < item.modifiers.Length; j++) {
			itemSharedModifiers[(int)item.modifiers[j].attEnum] = item.modifiers[j].change;
			// iconLinks gets one entry per modifier here, and each branch below that does not add
			// a line to the stat list pops it, so the codes stay aligned with linesListOfVisuals.
			if(item.modifiers[j].attEnum == MoAtt.FlavorText)
				iconLinks.Push(-5);
			else if(itemSharedModifiers[(int)item.modifiers[j].attEnum] > equipSharedModifiers[(int)item.modifiers[j].attEnum])
				iconLinks.Push(1);
			else if(itemSharedModifiers[(int)item.modifiers[j].attEnum] < equipSharedModifiers[(int)item.modifiers[j].attEnum])
				iconLinks.Push(-1);
			else
				iconLinks.Push(0);
			// Negative changes already print their own minus sign, so only the plus is dropped.
			plusString = " +";
			if(item.modifiers[j].change < 0)
				plusString = " ";
		// Whole-number stats are printed without decimals.
		if(item.modifiers[j].attEnum == MoAtt.Str || item.modifiers[j].attEnum == MoAtt.Dex || item.modifiers[j].attEnum == MoAtt.Int
			|| item.modifiers[j].attEnum == MoAtt.Money) {
			linesListOfVisuals.Push(item.modifiers[j].attribute + plusString + item.modifiers[j].change.ToString("#"));
		}
		else if(item.modifiers[j].attEnum == MoAtt.MeleeCrit || item.modifiers[j].attEnum == MoAtt.RangedCrit) {
			linesListOfVisuals.Push(item.modifiers[j].attribute + plusString + (item.modifiers[j].change * 100).ToString("#.0") + "%");
		}
		else if(item.modifiers[j].attEnum == MoAtt.Invul) {
			linesListOfVisuals.Push(item.modifiers[j].attribute + " " + item.modifiers[j].change.ToString("#.0") + " sec.");
		}
		else if(item.modifiers[j].attEnum == MoAtt.RangedSpeed || item.modifiers[j].attEnum == MoAtt.MeleeSpeed) {
			linesListOfVisuals.Push(item.modifiers[j].attribute + plusString + (item.modifiers[j].change * 100).ToString("#.0") + "%");
		}
		else if(item.modifiers[j].attEnum == MoAtt.PermanentFlamewalking) {
			// Permanent flamewalking becomes a skill line with icon tree 4, skill 3, and blocks
			// the timed flamewalk proc added later.
			AddSkillString(linesListOfSkills,item,item.modifiers[j].attribute);
			AddSkillIcon(4,3,1);
			hasPermanentFlamewalking = true;
			iconLinks.Pop();
		}
		else if(item.modifiers[j].attEnum == MoAtt.Armor || (item.modifiers[j].attEnum == MoAtt.RangedKnockback && item.type == 4 && (item.damageType == 1 || item.damageType == 3))) {
			linesListAboveRequirements.Push(item.modifiers[j].attribute + plusString + item.modifiers[j].change.ToString("#"));
			if(itemSharedModifiers[(int)item.modifiers[j].attEnum] > equipSharedModifiers[(int)item.modifiers[j].attEnum])
				itemLineLinks.Push(1);
			else if(itemSharedModifiers[(int)item.modifiers[j].attEnum] < equipSharedModifiers[(int)item.modifiers[j].attEnum])
				itemLineLinks.Push(-1);
			else
				itemLineLinks.Push(0);
			iconLinks.Pop();
		}
		else if(item.modifiers[j].attEnum == MoAtt.MeleeLifeSteal) {
			AddSkillString(linesListOfSkills,item,"Melee Life Steal +" + (item.modifiers[j].change * 100).ToString("#.0") + "%");
			AddSkillIcon(4,5,1);
			iconLinks.Pop();
		}
		else if(item.modifiers[j].attEnum == MoAtt.FlavorText || item.modifiers[j].change <= -99999) {
			lineWasFlavorText = ParseString(item.modifiers[j].attribute);
			if(lineWasFlavorText != "jm") {
				for(var k = 1; k < currentParsedStringLines; k++) {
					linesListAboveRequirements.Unshift(string.Empty);
					itemLineLinks.Unshift(-5);
				}
				linesListAboveRequirements.Unshift(lineWasFlavorText);
				itemLineLinks.Unshift(-5);
			}
			iconLinks.Pop();
		}
		else
			linesListOfVisuals.Push(item.modifiers[j].attribute + plusString + item.modifiers[j].change.ToString("#.0"));
		}
		// The requirement count is rebuilt from the list length later, so this counter is only
		// provisional.
		for(var j = 0; j < item.requirements.Length; j++) {
			linesListOfRequirements.Push("Requires " + item.requirements[j].change + " " + item.requirements[j].attribute);
			requirementsCount++;
		}
		// The level requirement shown is the item level minus a global allowance, and it appears
		// only when positive.
		if(item.level > globalGameControls.itemlevelReqMinus) {
			linesListOfRequirements.Push("Requires level " + (item.level - globalGameControls.itemlevelReqMinus));
			requirementsCount++;
		}
		// A non-empty specialModifiers must have at least three entries, since indices 0 to 2 are
		// read; x is the proc chance and y or z the duration or damage.
		if(item.specialModifiers.Length>0) {
			if(item.specialModifiers[0].x>0 && !hasPermanentFlamewalking) {
				AddSkillString(linesListOfSkills,item,"Flamewalk - " + (item.specialModifiers[0].x*100).ToString("#.0") + "%, " + item.specialModifiers[0].y.ToString("#.0") + " s");
				AddSkillIcon(4,3,1);
			}
			if(item.specialModifiers[1].x>0) {
				AddSkillString(linesListOfSkills,item,"Iron skin - " + (item.specialModifiers[1].x*100).ToString("#.0") + "%, " + item.specialModifiers[1].y.ToString("#.0") + " s");
				AddSkillIcon(4,2,1);
			}
			if(item.specialModifiers[2].x>0) {
				AddSkillString(linesListOfSkills,item,"Starburst - " + (item.specialModifiers[2].x*100).ToString("#.0") + "%, " + item.specialModifiers[2].z.ToString("#") + " dmg");
				AddSkillIcon(4,4,1);
			}
		}
		if(item.fireDamageMin > 0) {
			AddSkillString(linesListOfSkills,item,"Fiery blows - " + (item.fireDamageProcChance*100).ToString("#.0") + "%, " + item.fireDamageMin.ToString("#") + "-" + item.fireDamageMax.ToString("#") + " dmg");
			AddSkillIcon(4,0,1);
		}
		if(item.iceDamageMin > 0) {
			AddSkillString(linesListOfSkills,item,"Icy swings - " + (item.iceDamageProcChance*100).ToString("#.0") + "%, " + item.iceDamageMin.ToString("#") + "-" + item.iceDamageMax.ToString("#") + " dmg");
			AddSkillIcon(4,1,1);
		}
		// Each skill entry packs tree, skill and icon number into x, y and z; each string is
		// paired with one icon so skillIcons[j] lines up with text4s[j].
		if(item.skills != null)
			for(var j = 0; j < item.skills.length; j++) {
				var skillEntry = (Vector3)item.skills[j];
				AddSkillString(linesListOfSkills,item,skillArrays.trees[(int)skillEntry.x].skills[(int)skillEntry.y].name);
				AddSkillIcon((int)skillEntry.x,(int)skillEntry.y,(int)skillEntry.z);
			}
		linesOfVisuals = linesListOfVisuals.length;
		requirementsCount = linesListOfRequirements.length;
		// Header lines are joined with newlines between them; the list always has at least the
		// type line, so the last index is valid.
		for(var j = 0; j < linesListAboveRequirements.length-1; j++) {
			standardLine1 += linesListAboveRequirements[j] + "\n";
		}
		standardLine1 += linesListAboveRequirements[linesListAboveRequirements.length-1];
		foreach(var miscString in linesListOfVisuals) {
			statModifierLine += miscString + "\n";
		}
		for(var j = 0; j < linesListOfRequirements.length-1; j++) {
			requirementsLine += linesListOfRequirements[j] + "\n";
		}
		if(linesListOfRequirements.length > 0) {
			requirementsLine += linesListOfRequirements[linesListOfRequirements.length-1];
		}
		// The item name was wrapped with the wrap width from SetBackingType, so a long name spans
		// several lines and pushes the blocks below it down.
		text1.guiText.text = itemName;
		if(item.freeCrafted) {
			text1.guiText.material = freeCraftedText;
			if(item.tier > 2)
				text2.guiText.material = matCurrentWhitish;
			else
				text2.guiText.material = matCurrentCommon;
		}
		else
			switch(item.tier) {
			case 1:
				text1.guiText.material = matCurrentCommon;
				text2.guiText.material = matCurrentCommon;
				break;
			case 2:
				text1.guiText.material = matCurrentUncommon;
				text2.guiText.material = matCurrentCommon;
				break;
			case 3:
				text1.guiText.material = matCurrentRare;
				text2.guiText.material = matCurrentWhitish;
				break;
			case 4:
				text1.guiText.material = matCurrentEpic;
				text2.guiText.material = matCurrentWhitish;
				break;
			case 5:
				text1.guiText.material = matCurrentLegendary;
				text2.guiText.material = matCurrentWhitish;
				break;
			}
		text3.guiText.material = matCurrentUncommon;
		text4.guiText.material = matCurrentRare;
		// Requirement text takes the body colour when met and the legendary material when not.
		if(characterData.MeetsRequirements(item))
			textReq.guiText.material = text2.guiText.material;
		else
			textReq.guiText.material = matCurrentLegendary;
		text2.guiText.text = standardLine1;
		// Each block is placed at the previous block's bottom edge in viewport Y, so a block's
		// text must be set before the next one is positioned.
		var minDistance = uberHUDCam.ScreenToViewportPoint(text1.guiText.GetScreenRect().min).y;
		var v10 = text2.transform.position; v10.y = minDistance;text2.transform.position = v10;
		textReq.guiText.text = requirementsLine;
		// Requirements go directly under the header.
		var v11 = uberHUDCam.ScreenToViewportPoint(text2.guiText.GetScreenRect().min).y;var v12 = textReq.transform.position; v12.y = v11; textReq.transform.position = v12;
		text3.guiText.text = statModifierLine;
		// Stat modifiers go under the requirements, or under the header when there are none, since
		// an empty textReq would still report a rect.
		if(linesListOfRequirements.length > 0) {
			var v13 = uberHUDCam.ScreenToViewportPoint(textReq.guiText.GetScreenRect().min).y;var v14 = text3.transform.position; v14.y = v13; text3.transform.position = v14;
		}
		else {
			var v15 = uberHUDCam.ScreenToViewportPoint(text2.guiText.GetScreenRect().min).y;var v16 = text3.transform.position; v16.y = v15; text3.transform.position = v16;
		}
		// In a shop, a blank spacer is added when there are no skill lines, then a price line when
		// the mouse is over the shop grid or a sale price for sellable types.
		if(shop.activeInHierarchy) {
			if(text4lines == 0) {
				linesListOfSkills.Push(" ");
				text4lines++;
			}
			// The price shows as "FREE" only while the golden tongue has not been used on the
			// active floor and the character has it.
			if(Inventory.mouseOnShopGrid) {
				if(!WorldFunctions.activeFloor.goldenTongueUsed && characterData.HasGoldenTongue()) 
					linesListOfSkills.Push("FREE");
				else
					linesListOfSkills.Push("Price " + inventory.GetWorth(item));
				text4lines++;
			}
			else if(itemFunctions.IsSellableType(item.type)) {
				linesListOfSkills.Push("Sells for " + inventory.GetSalePrice(item));
				text4lines++;
			}
		}			
		// One text4 clone per skill, spacer or price line, all sharing text4's parent so they move
		// with the other blocks.
		text4s = new GameObject[linesListOfSkills.length];
		for(var j = 0; j < text4s.Length; j++) {
			text4s[j] = Instantiate(text4,text4.transform.position,text4.transform.rotation) as GameObject;
			text4s[j].transform.parent = text4.transform.parent;
			text4s[j].guiText.text = linesListOfSkills[j] as string;
			// The first clone goes under the lowest filled block: stats, then requirements, then
			// the header. Under the header or requirements it is also nudged down by lineOffset.
			if(j==0) {
				if(linesOfVisuals == 0) {
					if(requirementsCount == 0) {
						var v17 = uberHUDCam.ScreenToViewportPoint(text2.guiText.GetScreenRect().min).y;var v18 = text4s[j].transform.position; v18.y = v17; text4s[j].transform.position = v18;
					}
					else {
						var v19 = uberHUDCam.ScreenToViewportPoint(textReq.guiText.GetScreenRect().min).y;var v20 = text4s[j].transform.position; v20.y = v19; text4s[j].transform.position = v20;
					}
					var v21 = text4s[j].transform.position.y - lineOffset; var v22 = text4s[j].transform.position; v22.y = v21; text4s[j].transform.position = v22;
				}
				else {
					var v23 = uberHUDCam.ScreenToViewportPoint(text3.guiText.GetScreenRect().min).y;var v24 = text4s[j].transform.position; v24.y = v23; text4s[j].transform.position = v24;
				}
				// When skill icons exist, the first line is raised by a quarter of lineOffset.
				if(skillIcons.length > 0) {
					var v25 = text4s[j].transform.position.y + (lineOffset*0.25f); var v26 = text4s[j].transform.position; v26.y = v25; text4s[j].transform.position = v26;
				}
			}
			else {
				// Later clones chain under the previous clone's bottom edge.
				var v27 = uberHUDCam.ScreenToViewportPoint(text4s[j-1].guiText.GetScreenRect().min).y;var v28 = text4s[j].transform.position; v28.y = v27; text4s[j].transform.position = v28;
			}
		}
		text4.SetActive(false);
		// In the shop the price or sale line is always the last clone and gets the common
		// material.
		if(shop.activeInHierarchy)
			text4s[text4s.Length-1].guiText.material = matCurrentCommon;
		// Icon j is lifted to line j's top in world Y, then dropped 2.2 local units; this relies
		// on each icon having been added together with its skill line.
		for(var j = 0; j < skillIcons.length; j++) {
			var iconTransform = ((GameObject)skillIcons[j]).transform;
			var v29 = uberHUDCam.ScreenToWorldPoint(text4s[j].guiText.GetScreenRect().max).y;
			var v32 = iconTransform.position; v32.y = v29; iconTransform.position = v32;
			var lP = iconTransform.localPosition.y - 2.2f;
			var v35 = iconTransform.localPosition; v35.y = lP; iconTransform.localPosition = v35;
		}
		// Resets the middle piece to a square scale and its start height before measuring, so
		// UnrollScroll stretches from a known state.
		var v36 = currentMiddle.transform.localScale.x; var v37 = currentMiddle.transform.localScale; v37.y = v36; currentMiddle.transform.localScale = v37;
		var v38 = middleInitPosY; var v39 = currentMiddle.transform.localPosition; v39.y = v38; currentMiddle.transform.localPosition = v39;
		// Content height runs from text1's top to the bottom of the lowest filled block, chosen in
		// the same order as the first clone's placement.
		if(text4s.Length > 0) {
			currentContentWorldHeight = Mathf.Abs(uberHUDCam.ScreenToWorldPoint(text1.guiText.GetScreenRect().max).y - uberHUDCam.ScreenToWorldPoint(text4s[text4s.Length-1].guiText.GetScreenRect().min).y);
			currentContentScreenHeight = Mathf.Abs(text1.guiText.GetScreenRect().max.y - text4s[text4s.Length-1].guiText.GetScreenRect().min.y);
		}
		else if(linesListOfVisuals.length == 0)
			if(linesListOfRequirements.length == 0) {
				currentContentWorldHeight = Mathf.Abs(uberHUDCam.ScreenToWorldPoint(text1.guiText.GetScreenRect().max).y - uberHUDCam.ScreenToWorldPoint(text2.guiText.GetScreenRect().min).y);
				currentContentScreenHeight = Mathf.Abs(text1.guiText.GetScreenRect().max.y - text2.guiText.GetScreenRect().min.y);
			}
			else {
				currentContentWorldHeight = Mathf.Abs(uberHUDCam.ScreenToWorldPoint(text1.guiText.GetScreenRect().max).y - uberHUDCam.ScreenToWorldPoint(textReq.guiText.GetScreenRect().min).y);
				currentContentScreenHeight = Mathf.Abs(text1.guiText.GetScreenRect().max.y - textReq.guiText.GetScreenRect().min.y);
			}
		else {
			currentContentWorldHeight = Mathf.Abs(uberHUDCam.ScreenToWorldPoint(text1.guiText.GetScreenRect().max).y - uberHUDCam.ScreenToWorldPoint(text3.guiText.GetScreenRect().min).y);
			currentContentScreenHeight = Mathf.Abs(text1.guiText.GetScreenRect().max.y - text3.guiText.GetScreenRect().min.y);
		}
		// Three world units are taken off the measured height before the scroll is sized.
		currentContentWorldHeight -= 3;
		UnrollScroll();
		// Arrows are drawn only against a different equipped item. Each one sits 1.5 world units
		// right of its block and lineOffsetForArrows*(j+1) below the block's top, so entry 0 is
		// one step down.
		if(!receivingItem) {
			var ScreenMaxMin = text2.guiText.GetScreenRect().max.y;
			var tempX = uberHUDCam.ScreenToWorldPoint(text2.guiText.GetScreenRect().max).x + 1.5f;
			GameObject tempArrPre = null, tempArrow;
			for(var j = 0; j < itemLineLinks.length; j++) {
				var link = (int)itemLineLinks[j];
				if(link == -5)
					continue;
				// A link of -1, 0 or 1 maps to arrowPrefabs index 0, 1 or 2.
				tempArrPre = arrowPrefabs[link + 1];
				tempArrow = Instantiate(tempArrPre,skillIconsParent.transform.position,Quaternion.identity) as GameObject;
				var v69 = tempArrow.transform.position; v69.x = tempX; tempArrow.transform.position = v69;
				// Arrows are parented under skillIconsParent, so DisableScrolls destroys them with
				// the icons.
				var v70 = uberHUDCam.ScreenToWorldPoint(new Vector3(0,ScreenMaxMin,0)).y-lineOffsetForArrows*(j+1); var v71 = tempArrow.transform.position; v71.y = v70; tempArrow.transform.position = v71;
				tempArrow.transform.parent = skillIconsParent.transform;
			}
			// Stat modifier arrows follow the same rule, measured from text3's top and right edges
			// and using iconLinks.
			ScreenMaxMin = text3.guiText.GetScreenRect().max.y;
			tempX = uberHUDCam.ScreenToWorldPoint(text3.guiText.GetScreenRect().max).x + 1.5f;
			for(var j = 0; j < iconLinks.length; j++) {
				var link = (int)iconLinks[j];
				if(link == -5)
					continue;
				tempArrPre = arrowPrefabs[link + 1];
				tempArrow = Instantiate(tempArrPre,skillIconsParent.transform.position,Quaternion.identity) as GameObject;
				var v72 = tempArrow.transform.position; v72.x = tempX; tempArrow.transform.position = v72;
				var v73 = uberHUDCam.ScreenToWorldPoint(new Vector3(0,ScreenMaxMin,0)).y-lineOffsetForArrows*(j+1); var v74 = tempArrow.transform.position; v74.y = v73; tempArrow.transform.position = v74;
				tempArrow.transform.parent = skillIconsParent.transform;
			}
		}
	}
	/// <summary>
	/// Turns off every scroll variant, then turns on the top, middle and bottom for one index.
	/// Components always use index 0, so itemTier must be a valid index into all three arrays.
	/// </summary>
	public virtual void SetScroll(int itemTier, bool isComponent) {
		DisableScrollParts();
		var finalTier = itemTier;
		// Components ignore tier so they all share the same backing.
		if(isComponent)
			finalTier = 0;
		currentMiddle = middles[finalTier];
		currentTop = tops[finalTier];
		currentBottom = bottoms[finalTier];
		currentMiddle.SetActive(true);
		currentTop.SetActive(true);
		currentBottom.SetActive(true);
	}
	/// <summary>
	/// Called before each selection so only one variant is ever active.
	/// </summary>
	public virtual void DisableScrollParts() {
		var i = 0;
		for(; i < middles.Length; i++)
			middles[i].SetActive(false);
		i = 0;
		for(; i < tops.Length; i++)
			tops[i].SetActive(false);
		i = 0;
		for(; i < bottoms.Length; i++)
			bottoms[i].SetActive(false);
	}
	/// <summary>
	/// Flips between shown and hidden using the shared scrollsShowing flag.
	/// </summary>
	public virtual void ToggleScrolls() {
		if(scrollsShowing)
			DisableScrolls();
		else
			EnableScrolls();
	}
	/// <summary>
	/// Hides the pop-up and restores every position saved in Start. It does nothing when already
	/// hidden, so repeated calls are harmless.
	/// </summary>
	public virtual void DisableScrolls() {
		if(scrollsShowing) {
			// Extra segments are destroyed and the list cleared so a later show starts from the
			// base pieces.
			mainBottom.transform.localPosition = bottomSavedPosition;
			foreach(GameObject extraSegment in extraSegments) {
				Destroy(extraSegment);
			}
			extraSegments.Clear();
			mainScroll.SetActive(false);
			text1.SetActive(false);
			text2.SetActive(false);
			text3.SetActive(false);
			text4.SetActive(false);
			textReq.SetActive(false);
			scrollsShowing = false;
			text2.transform.localPosition = text2SavedPosition;
			text3.transform.localPosition = text3SavedPosition;
			text4.transform.localPosition = text4SavedPosition;
			textReq.transform.localPosition = textReqSavedPosition;
			var i = 0;
			for(; i < text4s.Length; i++)
				Destroy(text4s[i]);
			mainScroll.transform.localPosition = originalPosition;
			text1.transform.parent.localPosition = textParentSavedPosition;
			// Destroys icons and comparison arrows, which all sit under skillIconsParent.
			foreach(Transform item in skillIconsParent) {
				var rPIG = item;
				Destroy(rPIG.gameObject);
			}
		}
	}
	/// <summary>
	/// Turns on the scroll and text blocks; the content must be filled by SimpleText, JustString or
	/// MainItem separately.
	/// </summary>
	public virtual void EnableScrolls() {
		mainScroll.SetActive(true);
		text1.SetActive(true);
		text2.SetActive(true);
		text3.SetActive(true);
		text4.SetActive(true);
		textReq.SetActive(true);
		scrollsShowing = true;
	}
	/// <summary>
	/// Records rest positions for DisableScrolls and the offsets LateUpdate uses to move the scroll
	/// and text together; it must run before any pop-up is shown because text4s and extraSegments
	/// start out null.
	/// </summary>
	public virtual void Start() {
		text4s = new GameObject[0];
		extraSegments = new Array();
		bottomSavedPosition = mainBottom.transform.localPosition;
		textParentSavedPosition = text1.transform.parent.localPosition;
		text2SavedPosition = text2.transform.localPosition;
		text3SavedPosition = text3.transform.localPosition;
		text4SavedPosition = text4.transform.localPosition;
		textReqSavedPosition = textReq.transform.localPosition;
		// Offsets are measured from the screen centre, so a pop-up anchored at the centre lands on
		// its authored position.
		distanceFromMouse = mainScroll.transform.localPosition - mainScroll.transform.parent.InverseTransformPoint(uberHUDCam.ScreenToWorldPoint(new Vector3(Screen.width/2,Screen.height/2,0)));
		text1DistanceFromMouse = text1.transform.parent.localPosition - uberHUDCam.ScreenToViewportPoint(new Vector3(Screen.width/2,Screen.height/2,0));
		origDFM = distanceFromMouse;
		origT1DFM = text1DistanceFromMouse;
		originalPosition = mainScroll.transform.localPosition;
	}
	/// <summary>
	/// Runs after the frame's Update calls, so the pop-up follows this frame's mouse position;
	/// nothing moves while hidden.
	/// </summary>
	public virtual void LateUpdate() {
		if(scrollsShowing) {
			if(!attachedToMouse) {
				leftSide = false;
				// With no mouse following, the anchor is screen centre, raised if needed so the
				// content height plus a 5% margin stays above the screen bottom.
				screenMouse = new Vector2(Screen.width/2,Mathf.Clamp(Screen.height/2,currentContentScreenHeight + viewportYDisplacementExtra*Screen.height,Screen.height));
			}
			else {
				screenMouse = new Vector2(Input.mousePosition.x,Mathf.Clamp(Input.mousePosition.y,currentContentScreenHeight + viewportYDisplacementExtra*Screen.height,Screen.height));
				// The 300-pixel margin from the right edge triggers the flip to the left of the
				// cursor.
				leftSide = Input.mousePosition.x + 300 > Screen.width;
				// The shift is 21% of screen width at 16:9 and grows on narrower aspects; at 1920
				// wide and 16:9 it is 403.2 pixels.
				lSDActual = Screen.width*leftSideDisplacement*((16.0f/9.0f)/uberHUDCam.aspect);
			}
			if(leftSide) {
				worldMouse = uberHUDCam.ScreenToWorldPoint(new Vector3(screenMouse.x-lSDActual,screenMouse.y,0));
				// The scroll moves in its parent's local space, and the text parent moves in
				// viewport space, each plus the offset from Start, so both stay aligned.
				draggedPosition = mainScroll.transform.parent.InverseTransformPoint(worldMouse) + (Vector3)distanceFromMouse;
				text1DraggedPosition = uberHUDCam.ScreenToViewportPoint(new Vector3(screenMouse.x-lSDActual,screenMouse.y,0)) + (Vector3)text1DistanceFromMouse;
			}
			else {
				worldMouse = uberHUDCam.ScreenToWorldPoint(screenMouse);
				draggedPosition = mainScroll.transform.parent.InverseTransformPoint(worldMouse) + (Vector3)distanceFromMouse;
				text1DraggedPosition = uberHUDCam.ScreenToViewportPoint(new Vector3(screenMouse.x,screenMouse.y,0)) + (Vector3)text1DistanceFromMouse;
			}
			// Only x and y are set, so the scroll keeps its authored depth.
			var v40 = mainScroll.transform.localPosition; v40.x = draggedPosition.x; mainScroll.transform.localPosition = v40;
			var v41 = draggedPosition.y; var v42 = mainScroll.transform.localPosition; v42.y = v41; mainScroll.transform.localPosition = v42;
			text1.transform.parent.localPosition = text1DraggedPosition;
		}
	}
}
