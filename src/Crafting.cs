/*
 * Runs a crafting sheet where inventory items are placed as components, arranged, and combined
 * into a new weapon item. AddComponent and RemoveComponent keep three views in step: the
 * craftingList of CraftingComponent entries, the on-sheet objects (five fixed part sprites
 * switched on by per-type flags, or prefab copies for other types), and the scrolling list of icon
 * slots drawn by UpdateList. Update raycasts from the HUD camera every frame and drives list
 * selection, scrolling, reordering, removal, dragging and rotating of parts, and the name and
 * disassemble prompts. Craft asks CanCraft which recipe the fixed parts form, merges every part's
 * stats into a clone of the matching template item, records the parts in a crafting map so
 * Disassemble can return them, then consumes the parts and clears the sheet. Initiate and
 * SetItemArrays must both run before any component is added.
 */
using System;
using UnityEngine;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Marks the component class for Unity serialization; its public GameObject fields are wired up in
/// the scene and are not null-checked anywhere below.
/// </summary>
[System.Serializable]

public class Crafting : MonoBehaviour {

public GameObject craftingSheetCollider;
public GameObject craftingSheetButtons;
public GameObject craftingSpaceObjectsParent;
public GameObject[] craftingListButtons;
public GameObject craftingHeadTickGreen;
public GameObject craftingBladeTickGreen;
public GameObject craftingHeadTickRed;
public GameObject craftingBladeTickRed;
public GameObject craftingHeadStroke;
public GameObject craftingListUp;
public GameObject craftingListDown;
public GameObject craftButton;
public GameObject craftButtonGreen;
public GameObject craftButtonRed;
/// <summary>
/// Holders for the five fixed part types (longblade, shortblade, shaft, axe head, mace head); they
/// are reused for every item of that type rather than instantiated, and are what gets stored as a
/// component's craftingSpaceObject.
/// </summary>
public GameObject craftingLongbladeSprite;
public GameObject craftingShortbladeSprite;
public GameObject craftingShaftSprite;
public GameObject craftingMaceHeadSprite;
public GameObject craftingAxeHeadSprite;
/// <summary>
/// Objects carrying the renderer and texture of each fixed part; their renderer.enabled state is
/// what CanCraft reads to decide the recipe, and they are what the raycast hits when a fixed part
/// is clicked.
/// </summary>
public GameObject craftingLongbladeSpriteActual;
public GameObject craftingShortbladeSpriteActual;
public GameObject craftingShaftSpriteActual;
public GameObject craftingMaceHeadSpriteActual;
public GameObject craftingAxeHeadSpriteActual;


/// <summary>
/// Destroyed as soon as Initiate runs.
/// </summary>
public GameObject DEVWeaponStructure;

public GameObject mouseInstructions;
public GameObject mouseInstructionsActual;

/// <summary>
/// One flag per fixed part type, set in CreateCraftingSpaceObject and cleared in
/// RemoveCraftingSpaceObject or ClearSheet; Occupied uses them to refuse a second part of the same
/// type, and UpdateTicks and UpdateSheet read them.
/// </summary>
private bool maceHeadActive;
private bool axeHeadActive;
private bool shaftActive;
private bool longbladeActive;
private bool shortbladeActive;

/// <summary>
/// Index in craftingList of the entry shown in the top visible slot; list slot positions are
/// relative to it, so an absolute index is always craftingListReadHead + slot.
/// </summary>
private int craftingListReadHead;
private GlobalGameControls globalGameControls;
/// <summary>
/// Holds CraftingComponent entries, newest first because AddComponent unshifts; this order also
/// sets each part's z stacking and the order of the crafting map.
/// </summary>
private Array craftingList;
/// <summary>
/// Uniform scale for prefab-built parts, indexed by item type.
/// </summary>
public float[] relativeScalings;

public Camera hUDCam;

private MessageText messageText;
private Inventory inventory;
private ItemArrays arrays;
public GameObject hUD;
private KeyboardInterface keyboardInterface;
private ItemFunctions itemFunctions;
public GameObject databases;

/// <summary>
/// Height of a list slot backing, the size every list icon is scaled to fit.
/// </summary>
private float listSquareSize;
private CharacterData characterData;

public GameObject shaftTargetingDot;
public GameObject axeHeadTargetingDot;
public GameObject maceHeadTargetingDot;

public GameObject shaftDottedLine;
public GameObject axeHeadDottedSquare;
public GameObject maceHeadDottedSquare;

public Texture2D mouseInsTexStandard;
public Texture2D mouseInsTexOnlyMove;
public Texture2D mouseInsTexUpDown;

/// <summary>
/// Starting local positions captured in Initiate; used to reset the draggable fixed parts and as
/// the centre of their drag limits.
/// </summary>
private Vector3 shaftOriginalPos;
private Vector3 maceHeadOriginalPos;
private Vector3 axeHeadOriginalPos;

public GameObject disassemblePrompt;
/// <summary>
/// Set by DisassembleQuery and consumed by Disassemble once the prompt is confirmed.
/// </summary>
private ItemInstance itemToDisassemble;
public GameObject promptButtonDisassemble;
public GameObject promptButtonCancelDisassemble;



/// <summary>
/// Caches sibling components and the scene's GlobalFunctions object, then records layout values;
/// must run before any other method touches the list or the fixed parts.
/// </summary>
public void Initiate () {

globalGameControls = GameObject.Find("GlobalFunctions").GetComponent<GlobalGameControls>();

characterData = gameObject.GetComponent<CharacterData>();
itemFunctions = gameObject.GetComponent<ItemFunctions>();

keyboardInterface = hUD.GetComponent<KeyboardInterface>();

messageText = gameObject.GetComponent<MessageText>();

craftingList = new Array();
inventory = gameObject.GetComponent<Inventory>();

// Six entries, matching visibleSlots, so each visible slot owns one icon.
listSprites = new GameObject[6];
// Needs at least one slot backing in the array; its renderer height becomes the target icon size.
listSquareSize = craftingListButtonBackings[0].renderer.bounds.size.y;

// Captured before any dragging, so these are the layout positions from the scene.
axeHeadOriginalPos = craftingAxeHeadSprite.transform.localPosition;
maceHeadOriginalPos = craftingMaceHeadSprite.transform.localPosition;
shaftOriginalPos = craftingShaftSprite.transform.localPosition;


Destroy(DEVWeaponStructure);

}



/// <summary>
/// The prefab table set here is read by UpdateList and by CreateCraftingSpaceObject for non-fixed
/// types, so it has to be supplied before the first component is added.
/// </summary>
public void SetItemArrays (ItemArrays iA) {

arrays = iA;

}



/// <summary>
/// Returns only the three draggable fixed parts (shaft and both heads) to their starting positions;
/// the blade holders are not moved. It also hides every constraint guide and restores the standard
/// mouse hint.
/// </summary>
public void ResetBaseObjectsPositions () {

craftingAxeHeadSprite.transform.localPosition = axeHeadOriginalPos;
craftingMaceHeadSprite.transform.localPosition = maceHeadOriginalPos;
craftingShaftSprite.transform.localPosition = shaftOriginalPos;

mouseInstructionsActual.renderer.material.mainTexture = mouseInsTexStandard;

shaftTargetingDot.renderer.enabled = false;
axeHeadTargetingDot.renderer.enabled = false;
maceHeadTargetingDot.renderer.enabled = false;

shaftDottedLine.renderer.enabled = false;
axeHeadDottedSquare.renderer.enabled = false;
maceHeadDottedSquare.renderer.enabled = false;

}



/// <summary>
/// Hides all drag guides and restores the standard hint; called when the left button is released
/// over a part.
/// </summary>
public void HideConstraints () {

shaftTargetingDot.renderer.enabled = false;
axeHeadTargetingDot.renderer.enabled = false;
maceHeadTargetingDot.renderer.enabled = false;

shaftDottedLine.renderer.enabled = false;
axeHeadDottedSquare.renderer.enabled = false;
maceHeadDottedSquare.renderer.enabled = false;

mouseInstructionsActual.renderer.material.mainTexture = mouseInsTexStandard;

}



/// <summary>
/// 0 shows the shaft guide, 1 the axe head box, 2 the mace head box; any other value changes
/// nothing. The shaft gets the up/down hint because its drag limit has zero width in x, so it can
/// only move vertically.
/// </summary>
public void ShowConstraints (int constraintsType) {

switch(constraintsType) {

	case 0:
	shaftTargetingDot.renderer.enabled = true;
	shaftDottedLine.renderer.enabled = true;
	mouseInstructionsActual.renderer.material.mainTexture = mouseInsTexUpDown;
	break;
	
	case 1:
	axeHeadTargetingDot.renderer.enabled = true;
	axeHeadDottedSquare.renderer.enabled = true;
	mouseInstructionsActual.renderer.material.mainTexture = mouseInsTexOnlyMove;
	break;
	
	case 2:
	maceHeadTargetingDot.renderer.enabled = true;
	maceHeadDottedSquare.renderer.enabled = true;
	mouseInstructionsActual.renderer.material.mainTexture = mouseInsTexOnlyMove;
	break;

}

}



/// <summary>
/// Only items flagged freeCrafted, which Craft sets on everything it makes, open the prompt; any
/// other item is ignored without a message.
/// </summary>
public void DisassembleQuery(ItemInstance itemInstance) {

if (itemInstance.item.freeCrafted) {

	itemToDisassemble = itemInstance;

	disassemblePrompt.SetActive(true);
	
} 

}



/// <summary>
/// Puts each part recorded in the item's crafting map back into the inventory, then removes the
/// crafted item by its instance iD and closes the prompt.
/// </summary>
public void Disassemble() {

for (int i = 0; i < itemToDisassemble.item.craftingMap.Length; i++) {

 	inventory.AddItemAuto(itemToDisassemble.item.craftingMap[i].item);
 	
}

inventory.RemoveItem(itemToDisassemble.iD);

disassemblePrompt.SetActive(false);

}



public void CancelDisassemble() {

disassemblePrompt.SetActive(false);

}



/// <summary>
/// Occupied returns -1 when there is room and no fixed part of this type is present; any other code
/// selects the notice shown instead.
/// </summary>
public void AddComponent (ItemInstance itemInstance) {

int test = Occupied(itemInstance.item.type);

	if (test == -1) {
	
		// Blocks the same inventory instance from being placed twice; two different instances of
		// one non-fixed type can both be added.
		if (!ComponentAlreadyInUse(itemInstance.iD)) {
	
		CraftingComponent craftingComponent = new CraftingComponent();
	
		craftingComponent.itemInstance = itemInstance;
		// Creating the on-sheet object also sets the per-type flag, which UpdateTicks below relies
		// on.
		craftingComponent.craftingSpaceObject = CreateCraftingSpaceObject(itemInstance);
		
		// New parts go to index 0, so they appear in the top list slot and get the first z offset.
		craftingList.Unshift(craftingComponent);
		
		UpdateList();
		UpdateTicks();
		RearrangeCraftingSpaceObjects();
		// Passing false lets the player see the "too many base components" notice right away if
		// the new part breaks the recipe.
		CanCraft(false);
		
		} else {messageText.SpawnNoticeText("COMPONENT ALREADY IN USE", 140);}
	
	} else {
	
		switch(test) {
	
			case 1:
			messageText.SpawnNoticeText("REMOVE EXISTING LONGBLADE FIRST", 140);
		    break;
		    
		    case 2:
			messageText.SpawnNoticeText("REMOVE EXISTING SHORTBLADE FIRST", 140);
		    break;
		    
		    case 3:
			messageText.SpawnNoticeText("REMOVE EXISTING SHAFT FIRST", 140);
		    break;
		    
		    case 4:
			messageText.SpawnNoticeText("REMOVE EXISTING AXE HEAD FIRST", 140);
		    break;
		    
		    case 5:
			messageText.SpawnNoticeText("REMOVE EXISTING MACE HEAD FIRST", 140);
		    break;
		    
		    case 6:
			messageText.SpawnNoticeText("TOO MANY COMPONENTS", 140);
		    break;
		    
		}
	
	}

}



/// <summary>
/// Takes an absolute list index, not a slot number.
/// </summary>
public void RemoveComponent(int craftingListIndex) {

RemoveCraftingSpaceObject(craftingList[craftingListIndex] as CraftingComponent);

craftingList.RemoveAt(craftingListIndex);

// Keeps the selected slot on a real entry after the list shrinks by scrolling back one. Example: 8
// entries, read head 2, slot 5; after removal the length is 7 and 2 + 5 >= 7, so the read head
// becomes 1.
if (craftingListReadHead > 0 && craftingListReadHead + selectedSlot >= craftingList.length) {

	craftingListReadHead -= 1;
	
} 

UpdateList();
UpdateTicks();


// Updates the craft button silently, since removing a part should not raise a warning.
CanCraft(true);

}



/// <summary>
/// Rebuilds the visible slots from scratch: old icons are destroyed, then each of the visibleSlots
/// slots starting at the read head either shows an entry's icon or is hidden.
/// </summary>
public void UpdateList() {

for (int i = 0; i < listSprites.Length; i++) {

	Destroy(listSprites[i]);

}


for (int i = craftingListReadHead; i < craftingListReadHead + visibleSlots; i++) {

	// A slot with an entry hides its "available" graphic and shows its button; unselected buttons
	// also have all their current children switched off, and the selected one keeps its children
	// as they are.
	if (i < craftingList.length && craftingList.length > 0) {
	
			availableGfx[i - craftingListReadHead].SetActive(false);
	
		if (i - craftingListReadHead == selectedSlot) {
		
			craftingListButtons[i - craftingListReadHead].SetActive(true);

			} else {

			craftingListButtons[i - craftingListReadHead].SetActive(true);

			foreach (Transform t in craftingListButtons[i - craftingListReadHead].transform) {
			
				t.gameObject.SetActive(false);
			
			}

		}


	int thisType = ((CraftingComponent)craftingList[i]).itemInstance.item.type;


	// The icon is created after the children are switched off, so it stays visible as the button's
	// new child.
	listSprites[i - craftingListReadHead] = Instantiate(arrays.inventoryItemPrefabs[thisType], craftingListButtons[i - craftingListReadHead].transform.position, craftingListButtons[i - craftingListReadHead].transform.rotation) as GameObject;
    listSprites[i - craftingListReadHead].transform.parent = craftingListButtons[i - craftingListReadHead].transform;
    Vector3 listSpritePosition = listSprites[i - craftingListReadHead].transform.localPosition;
    // Pushes the icon along z inside the button by listZOffset so it sits apart from the button's
    // own graphics.
    listSpritePosition.z = listZOffset;
	listSprites[i - craftingListReadHead].transform.localPosition = listSpritePosition;

	Material newImageMaterial = listSprites[i - craftingListReadHead].transform.Find("sprite").renderer.material;
		
    newImageMaterial.mainTexture = ((CraftingComponent)craftingList[i]).itemInstance.item.textures[0];
    
			// Powder icons are fitted by width and everything else by height. Example:
			// listSquareSize 0.5 and a sprite height of 2 give a scaling of 0.25.
			if (((CraftingComponent)craftingList[i]).itemInstance.item.type == (int)ItemTypes.POWDER) {

				spriteSize = arrays.inventoryItemPrefabs[thisType].transform.Find("sprite").renderer.bounds.size.x;

			} else {

				spriteSize = arrays.inventoryItemPrefabs[thisType].transform.Find("sprite").renderer.bounds.size.y;

			}

	
	scaling = listSquareSize / spriteSize;


	// Scale is reset to 1 before multiplying so repeated calls do not compound.
	listSprites[i - craftingListReadHead].transform.localScale = new Vector3(1, 1, 1);
	listSprites[i - craftingListReadHead].transform.localScale = listSprites[i - craftingListReadHead].transform.localScale * scaling;


	} else {

	// Empty slots lose their button; the "available" graphic is shown only for slots still within
	// the character's part limit, marking free capacity.
	craftingListButtons[i - craftingListReadHead].SetActive(false);
	
		//disable this entire list slot
		
	if (i < characterData.GetMaxCraftingParts()) {availableGfx[i - craftingListReadHead].SetActive(true);} else {availableGfx[i - craftingListReadHead].SetActive(false);}
	
	}
	
	
	if (craftingList.length == 0) {

        craftingListButtons[0].SetActive(false);
        
        }
	
}


// The "#" format prints nothing for zero, so an empty list writes a literal "0" to keep the count
// readable, e.g. "0/4", and otherwise "3/4".
if (craftingList.length > 0) {

	partsAmountText.text =  craftingList.length.ToString("#")+"/"+characterData.GetMaxCraftingParts().ToString("#");

} else {

	partsAmountText.text =  "0/"+characterData.GetMaxCraftingParts().ToString("#");

}

}



/// <summary>
/// Moves the highlight: the old slot's backing is turned off and the new one's turned on. -1 means
/// no selection, which is what GetListSlotByObject returns for an unknown object; values past the
/// visible range are stored without a highlight.
/// </summary>
public void SelectListSlot(int selection) {

	if (selectedSlot != -1 && selectedSlot <= visibleSlots - 1) {craftingListButtonBackings[selectedSlot].SetActive(false);}
	
	
	selectedSlot = selection;
	

    if (selectedSlot != -1 && selectedSlot <= visibleSlots - 1) {
    
		craftingListButtonBackings[selectedSlot].SetActive(true);
	}

}



/// <summary>
/// Swaps the selected entry with the one above it unless it is already first in the whole list,
/// then redraws the list and restacks z so the sheet matches the new order.
/// </summary>
public void MoveSelectionUp() {

	
		if (craftingListReadHead + selectedSlot != 0) {((CraftingComponent)craftingList[craftingListReadHead + selectedSlot]).Swap((CraftingComponent)craftingList[craftingListReadHead + selectedSlot - 1]);}
	

	UpdateList();
	
	RearrangeCraftingSpaceObjects();
	
	
	// The selection follows the moved entry, except in the top visible slot, where the read head
	// is not scrolled.
	if (selectedSlot != 0) {SelectListSlot(selectedSlot - 1);}

}



/// <summary>
/// Swaps the selected entry with the one below only if one exists. Example: 4 entries, read head 0:
/// slot 2 passes (2 &lt; 3) and swaps with index 3; slot 3 fails (3 &lt; 3) and nothing moves.
/// </summary>
public void MoveSelectionDown() {

		
	if (selectedSlot <= visibleSlots - 1 &&	selectedSlot < craftingList.length - craftingListReadHead - 1) {((CraftingComponent)craftingList[craftingListReadHead + selectedSlot]).Swap((CraftingComponent)craftingList[craftingListReadHead + selectedSlot + 1]);}
	

	UpdateList();
	
	RearrangeCraftingSpaceObjects();
	
	// The same test is repeated after the swap; the list length has not changed, so it matches and
	// the selection follows the entry down.
	if (selectedSlot <= visibleSlots - 1 && selectedSlot < craftingList.length - craftingListReadHead - 1) {SelectListSlot(selectedSlot + 1);}

}



/// <summary>
/// Sets the base indicator and the head indicator from the part flags.
/// </summary>
public void UpdateTicks() {

	bool hasBase = false;
	bool hasHead = false;
	bool hasStroke = false;

	// The order of these checks matters: blades switch on the stroke (a blade needs no head), but
	// any later shaft or head flag switches it off again. Example: longblade plus axe head ends
	// with hasStroke false and hasHead true, so the head tick is green.
	if (longbladeActive) {hasBase = true; hasStroke = true;}
	if (shortbladeActive) {hasBase = true; hasStroke = true;}
	if (shaftActive) {hasBase = true; hasStroke = false;}
	if (axeHeadActive) {hasHead = true; hasStroke = false;}
	if (maceHeadActive) {hasHead = true; hasStroke = false;}
	
	
	// Green base tick when any blade or shaft is present, red otherwise.
	if (hasBase) {craftingBladeTickGreen.renderer.enabled = true; craftingBladeTickRed.renderer.enabled = false;} else {craftingBladeTickGreen.renderer.enabled = false; craftingBladeTickRed.renderer.enabled = true;}
	
	
		if (hasStroke) {
			craftingHeadTickGreen.renderer.enabled = false;
			craftingHeadTickRed.renderer.enabled = false;
			craftingHeadStroke.renderer.enabled = true;
			
		} else {
	
			craftingHeadStroke.renderer.enabled = false;


			// With no stroke, the head tick is green only if an axe or mace head is on the sheet;
			// a shaft alone shows red.
			if (hasHead) {craftingHeadTickGreen.renderer.enabled = true; craftingHeadTickRed.renderer.enabled = false;} else {craftingHeadTickGreen.renderer.enabled = false; craftingHeadTickRed.renderer.enabled = true;}

		}

}



public void RearrangeCraftingSpaceObjects() { //call this each time you change the order of the crafting items so they appropriately overlap

// Entry i ends up at z = stackZOffset * (i + 1), so index 0 sits at 0.01, index 1 at 0.02, and so
// on, with only z changed.
float zOffset = 0;

	foreach (CraftingComponent craftingComponent in craftingList) {

		Vector3 stackedPosition = craftingComponent.craftingSpaceObject.transform.localPosition;
		stackedPosition.z = zOffset + stackZOffset;
		craftingComponent.craftingSpaceObject.transform.localPosition = stackedPosition;

		zOffset += stackZOffset;

	}

}



/// <summary>
/// Fixed part types reuse their preplaced holder: the flag is set, the holder activated, the
/// renderer enabled and given the item's first texture, and the holder is returned.
/// </summary>
public GameObject CreateCraftingSpaceObject(ItemInstance itemInstance) {

if (itemInstance.item.type == (int)ItemTypes.LONGBLADE) {

longbladeActive = true;

craftingLongbladeSprite.SetActive(true);
craftingLongbladeSpriteActual.renderer.enabled = true;
craftingLongbladeSpriteActual.renderer.material.mainTexture = itemInstance.item.textures[0];
return craftingLongbladeSprite;

} else if (itemInstance.item.type == (int)ItemTypes.SHORTBLADE) {

shortbladeActive = true;

craftingShortbladeSprite.SetActive(true);
craftingShortbladeSpriteActual.renderer.enabled = true;
craftingShortbladeSpriteActual.renderer.material.mainTexture = itemInstance.item.textures[0];

return craftingShortbladeSprite;

} else if (itemInstance.item.type == (int)ItemTypes.SHAFT) {

shaftActive = true;

craftingShaftSprite.SetActive(true);
craftingShaftSpriteActual.renderer.enabled = true;
craftingShaftSpriteActual.renderer.material.mainTexture = itemInstance.item.textures[0];

return craftingShaftSprite;

} else if (itemInstance.item.type == (int)ItemTypes.AXEHEAD) {

axeHeadActive = true;

craftingAxeHeadSprite.SetActive(true);
craftingAxeHeadSpriteActual.renderer.enabled = true;
craftingAxeHeadSpriteActual.renderer.material.mainTexture = itemInstance.item.textures[0];
return craftingAxeHeadSprite;

} else if (itemInstance.item.type == (int)ItemTypes.MACEHEAD) {

maceHeadActive = true;

craftingMaceHeadSprite.SetActive(true);
craftingMaceHeadSpriteActual.renderer.enabled = true;
craftingMaceHeadSpriteActual.renderer.material.mainTexture = itemInstance.item.textures[0];
return craftingMaceHeadSprite;
	
	} else {

		GameObject itemObj;
		
		// Other types get a fresh copy of their inventory prefab parented under the crafting
		// space, so its sprite child's grandparent is craftingSpaceObjectsParent, which is the
		// test Update uses to recognise draggable parts.
		itemObj = Instantiate(arrays.inventoryItemPrefabs[itemInstance.item.type], craftingSpaceObjectsParent.transform.position, craftingSpaceObjectsParent.transform.rotation) as GameObject;
		itemObj.transform.parent = craftingSpaceObjectsParent.transform;
		
		GameObject itemObjSpriteObj = itemObj.transform.Find("sprite").gameObject;
		
				itemObjSpriteObj.renderer.material.mainTexture = itemInstance.item.textures[0];
		
		
		// The collider is added so the raycast in Update can hit and drag this part.
		itemObjSpriteObj.AddComponent(typeof(BoxCollider));
		
			// Turns the copy half a turn about y.
			Vector3 itemObjAngles = itemObj.transform.localEulerAngles;
			itemObjAngles.y = 180;
			itemObj.transform.localEulerAngles = itemObjAngles;
	
		
		//START RESIZE STUFF------------
		itemObj.transform.localScale = new Vector3(1, 1, 1) * relativeScalings[itemInstance.item.type];
		//-------------END RESIZE STUFF
		
			return itemObj;
	
	}

}



/// <summary>
/// Fixed parts are only hidden and their flag cleared, because the holder is reused for the next
/// part of that type; prefab-built parts are destroyed. The fixed holder stays active until
/// UpdateSheet syncs it with the flag.
/// </summary>
public void RemoveCraftingSpaceObject(CraftingComponent component) {

int thisType = component.itemInstance.item.type;

	switch(thisType) {
	
		case (int)ItemTypes.LONGBLADE:
		craftingLongbladeSpriteActual.renderer.enabled = false;
		longbladeActive = false;
	    break;
	    
	    case (int)ItemTypes.SHORTBLADE:
		craftingShortbladeSpriteActual.renderer.enabled = false;
		shortbladeActive = false;
	    break;
	    
	    case (int)ItemTypes.SHAFT:
		craftingShaftSpriteActual.renderer.enabled = false;
		shaftActive = false;
	    break;
	    
	    case (int)ItemTypes.AXEHEAD:
		craftingAxeHeadSpriteActual.renderer.enabled = false;
		axeHeadActive = false;
	    break;
	    
	    case (int)ItemTypes.MACEHEAD:
		craftingMaceHeadSpriteActual.renderer.enabled = false;
		maceHeadActive = false;
	    break;
	    
	    default:
	    Destroy(component.craftingSpaceObject);
	    break;
	
	}

}



public int Occupied(int type) {

//-1 = nothing, 1 = longblade, 2 = shortblade, 3 = shaft, 4 = axe, 5 = mace, 6 = no space

	if (craftingList.length >= characterData.GetMaxCraftingParts()) {
	
		return 6;

	} else {

		if (type == (int)ItemTypes.LONGBLADE && longbladeActive) {

			return 1;
		
		} else if (type == (int)ItemTypes.SHORTBLADE && shortbladeActive) {

			return 2;
		
		} else if (type == (int)ItemTypes.SHAFT && shaftActive) {

			return 3;
		
		} else if (type == (int)ItemTypes.AXEHEAD && axeHeadActive) {

			return 4;
		
		} else if (type == (int)ItemTypes.MACEHEAD && maceHeadActive) {

			return 5;
		
		} else {

			return -1;
		
		}

	}

}



/// <summary>
/// Compares inventory instance iDs, so it matches a specific item rather than an item type.
/// </summary>
public bool ComponentAlreadyInUse(int iD) {

foreach (CraftingComponent craftingComponent in craftingList) {

	if (craftingComponent.itemInstance.iD == iD) {
	
		return true;
		
	}

}


return false;
}



/// <summary>
/// Brings every fixed holder and renderer in line with its flag, then redraws the list and
/// indicators.
/// </summary>
public void UpdateSheet() {

		craftingLongbladeSprite.SetActive(longbladeActive);
		craftingLongbladeSpriteActual.renderer.enabled = longbladeActive;
		
		craftingShortbladeSprite.SetActive(shortbladeActive);
		craftingShortbladeSpriteActual.renderer.enabled = shortbladeActive;
		
		craftingShaftSprite.SetActive(shaftActive);
		craftingShaftSpriteActual.renderer.enabled = shaftActive;
		
		craftingAxeHeadSprite.SetActive(axeHeadActive);
		craftingAxeHeadSpriteActual.renderer.enabled = axeHeadActive;
		
		craftingMaceHeadSprite.SetActive(maceHeadActive);
		craftingMaceHeadSpriteActual.renderer.enabled = maceHeadActive;

		
		UpdateList();
		UpdateTicks();

}



/// <summary>
/// Flags and list position are reset first, so the UpdateSheet call below hides every fixed part.
/// </summary>
public void ClearSheet() {

longbladeActive = false;
shortbladeActive = false;
shaftActive = false;
axeHeadActive = false;
maceHeadActive = false;
craftingListReadHead = 0;
selectedSlot = -1;


// Each entry's object is removed before the list is cleared, since after Clear the components and
// their prefab copies can no longer be reached.
for (int i = 0; i < craftingList.length; i++) {

	RemoveCraftingSpaceObject(craftingList[i] as CraftingComponent);

}


craftButtonGreen.SetActive(false);
craftButtonRed.SetActive(true);

		
craftingList.Clear();
UpdateSheet();


// Closes both prompts and returns the draggable parts to their start, leaving the sheet fully
// reset.
CancelNamePrompt();
CancelDisassemble();

ResetBaseObjectsPositions();

}



public int CanCraft(bool noMessages) {

//-100 = cannot craft, 1 = shortblade, 2 = shaft with axe head, 3 = shaft with mace head, 16 = longblade

	if (craftingLongbladeSpriteActual.renderer.enabled) {
	

		if (!craftingShortbladeSpriteActual.renderer.enabled && !craftingShaftSpriteActual.renderer.enabled && !craftingAxeHeadSpriteActual.renderer.enabled && !craftingMaceHeadSpriteActual.renderer.enabled) {
		
			craftButtonGreen.SetActive(true);
			craftButtonRed.SetActive(false);
		
		
		return 16;


		} else {
		
		if (!noMessages) {messageText.SpawnNoticeText("TOO MANY BASE COMPONENTS", 140);}
		craftButtonGreen.SetActive(false);
		craftButtonRed.SetActive(true);
		
		return -100;
		
		}


	} else if (craftingShortbladeSpriteActual.renderer.enabled) {


		if (!craftingLongbladeSpriteActual.renderer.enabled && !craftingShaftSpriteActual.renderer.enabled && !craftingAxeHeadSpriteActual.renderer.enabled && !craftingMaceHeadSpriteActual.renderer.enabled) {
		
			craftButtonGreen.SetActive(true);
			craftButtonRed.SetActive(false);
		
		return 1;
		
		} else {
		
			if (!noMessages) {messageText.SpawnNoticeText("TOO MANY BASE COMPONENTS", 140);}
			craftButtonGreen.SetActive(false);
			craftButtonRed.SetActive(true);
		
		return -100;
		
		}
		
		
	} else if (craftingShaftSpriteActual.renderer.enabled) {


		if (!craftingShortbladeSpriteActual.renderer.enabled && !craftingShortbladeSpriteActual.renderer.enabled) {
		
			if (craftingAxeHeadSpriteActual.renderer.enabled) {
			
				if (!craftingMaceHeadSpriteActual.renderer.enabled) {
				
					craftButtonGreen.SetActive(true);
					craftButtonRed.SetActive(false);
				
				return 2;
				
				
				} else {
				
					if (!noMessages) {messageText.SpawnNoticeText("TOO MANY BASE COMPONENTS", 140);}
					craftButtonGreen.SetActive(false);
					craftButtonRed.SetActive(true);
				
				return -100;
				
				}
			
			
			} else if (craftingMaceHeadSpriteActual.renderer.enabled) {

				if (!craftingAxeHeadSpriteActual.renderer.enabled) {

					craftButtonGreen.SetActive(true);
					craftButtonRed.SetActive(false);

				return 3;
				
				} else {

				if (!noMessages) {messageText.SpawnNoticeText("TOO MANY BASE COMPONENTS", 140);}
				craftButtonGreen.SetActive(false);
				craftButtonRed.SetActive(true);

				return -100;
				
				}
			
			}
		
		} else {
		
		
			if (!noMessages) {messageText.SpawnNoticeText("TOO MANY BASE COMPONENTS", 140);}
			craftButtonGreen.SetActive(false);
			craftButtonRed.SetActive(true);
		
		return -100;
		
		}
		
	}


// Reached when no blade or shaft is present, or a shaft has no head; this returns -100 without any
// notice.
craftButtonGreen.SetActive(false);
craftButtonRed.SetActive(true);

return -100;

}



/// <summary>
/// Pitch is set back to 1 on the player's audio source before the one-shot clip, so the craft sound
/// plays at normal pitch.
/// </summary>
public void PlaySoundCraft() {

AudioClip soundClip = globalGameControls.sounds.craft;
globalGameControls.player.audio.pitch = 1;
globalGameControls.player.audio.PlayOneShot(soundClip);

}



/// <summary>
/// Moves the particle system to the x and y of the inventory's last item position, keeping its own
/// z, then plays it.
/// </summary>
public void DoCraftEffect() {

Vector3 craftParticlesPosition = craftParticles.transform.position;
craftParticlesPosition.x = inventory.currentLastItemWorldPos.x;
craftParticlesPosition.y = inventory.currentLastItemWorldPos.y;
craftParticles.transform.position = craftParticlesPosition;

craftParticles.Play();

}



public void Craft() {

// A result of -100 means nothing below runs and the sheet is left unchanged.
int canCraft = CanCraft(false);


	if (canCraft != -100) {

		// The template is cloned, so the template list itself is not altered.
		Item newItem = (itemFunctions.templateItems[canCraft].Clone()) as Item;
		
		// Sized to the longest part array so each part's entries can be added index by index.
		// Example: parts with 2 and 3 entries give 3 slots, and the first two slots get
		// contributions from both parts.
		int sMLength = 0;
		for (int i = 0; i < craftingList.length; i++) {
			Vector3[] partSMs = ((CraftingComponent)craftingList[i]).itemInstance.item.specialModifiers;
			if (partSMs != null && partSMs.Length > sMLength) {sMLength = partSMs.Length;}
		}
		newItem.specialModifiers = new Vector3[sMLength];
		
		
		bool isUnique = true;
		
		
		newItem.skills = new Array();
		
		// One map entry per list entry in list order; this map is what Disassemble later uses to
		// return the parts.
		newItem.craftingMap = new CraftingMapItem[craftingList.length];
		
		
		Array modifiersList = new Array();
		
		
		// Level and tier become the highest values among the parts, with tier never below 1.
		int highestLevel = 0;
		int highestTier = 1;
		
		
		// A blade-only weapon has one texture; shaft recipes have two, the shaft's in slot 0 and
		// the head's in slot 1.
		if (canCraft == 1 || canCraft == 16) {newItem.textures = new Texture2D[1];} else {newItem.textures = new Texture2D[2];}
		
		for (int i = 0; i < craftingList.length; i++) {
		
			CraftingComponent craftingComponent = (CraftingComponent)craftingList[i];
			
			if (craftingComponent.itemInstance.item.modifiers != null) {
			
			foreach (Modifier tempModifier in craftingComponent.itemInstance.item.modifiers) {

				modifiersList.Push(tempModifier);

			}
			
			}
			
			
			newItem.craftingMap[i] = new CraftingMapItem();
			
			// A clone is stored so the original inventory item can be removed while the map keeps
			// its own copy.
			newItem.craftingMap[i].item = (Item)craftingComponent.itemInstance.item.Clone();
			newItem.craftingMap[i].type = craftingComponent.itemInstance.item.type;
			
			newItem.craftingMap[i].position = craftingComponent.craftingSpaceObject.transform.localPosition;
			// The on-sheet z is replaced with evenly spaced values: 0.01, 0.02, 0.03 for entries
			// 0, 1, 2.
			newItem.craftingMap[i].position.z = craftingMapItemSpacing + (craftingMapItemSpacing * i);
			
			
			newItem.craftingMap[i].rotation = craftingComponent.craftingSpaceObject.transform.localEulerAngles.z;
			

			// Base damage comes from the blade or head part and overwrites the template's values;
			// a shaft adds none.
			switch (craftingComponent.itemInstance.item.type) {	//handling damage of parts
			
			
					case (int)ItemTypes.LONGBLADE:
					case (int)ItemTypes.SHORTBLADE:
					case (int)ItemTypes.AXEHEAD:
					case (int)ItemTypes.MACEHEAD:

					newItem.damageMin = craftingComponent.itemInstance.item.damageMin;
					newItem.damageMax = craftingComponent.itemInstance.item.damageMax;
					
					break;

			}
			

			// Elemental damage and proc chances from every part are added on top of the template's
			// values.
			newItem.fireDamageMin += craftingComponent.itemInstance.item.fireDamageMin;
			newItem.fireDamageMax += craftingComponent.itemInstance.item.fireDamageMax;
			
			newItem.fireDamageProcChance += craftingComponent.itemInstance.item.fireDamageProcChance;
			
			
			newItem.iceDamageMin += craftingComponent.itemInstance.item.iceDamageMin;
			newItem.iceDamageMax += craftingComponent.itemInstance.item.iceDamageMax;
			
			newItem.iceDamageProcChance += craftingComponent.itemInstance.item.iceDamageProcChance;
			
			
			if (craftingComponent.itemInstance.item.level > highestLevel) {highestLevel = craftingComponent.itemInstance.item.level;}
			if (craftingComponent.itemInstance.item.tier > highestTier) {highestTier = craftingComponent.itemInstance.item.tier;}
			
			// Any part with a positive speed replaces the current speed, so a later list entry
			// wins over an earlier one.
			if (craftingComponent.itemInstance.item.speed > 0) {

				newItem.speed = craftingComponent.itemInstance.item.speed;
				
			}
			
			if (craftingComponent.itemInstance.item.specialModifiers != null) {
			
				for (int sM = 0; sM < craftingComponent.itemInstance.item.specialModifiers.Length; sM++) {
				
					newItem.specialModifiers[sM] += craftingComponent.itemInstance.item.specialModifiers[sM];

				}

			}
			

				// Skill entries are Vector3s; entries with equal x and y are merged by adding
				// their z values, and others are appended. Example: (3, 1, 2) already present plus
				// (3, 1, 5) from a part gives (3, 1, 7).
				if (craftingComponent.itemInstance.item.skills != null) {
			
				for (int s = 0; s < craftingComponent.itemInstance.item.skills.length; s++) {
				

					isUnique = true;
					

						// The loop stops at the first match because isUnique turns false.
						for (int t = 0; t < newItem.skills.length && isUnique != false; t++) {
							
							Vector3 existingSkill = (Vector3)newItem.skills[t];
							Vector3 partSkill = (Vector3)craftingComponent.itemInstance.item.skills[s];
							
							if (existingSkill.x == partSkill.x && existingSkill.y == partSkill.y) {
							
								existingSkill.z += partSkill.z;
								// Vector3 is a struct, so the changed copy has to be written back
								// into the array.
								newItem.skills[t] = existingSkill;
								
								isUnique = false;
							
							}

						}


					if (isUnique) {
			
					newItem.skills.Push(craftingComponent.itemInstance.item.skills[s]);
					
					}
					
				}
			
				}

			
			// Blades and shafts supply texture slot 0 and heads slot 1, matching the array sized
			// above.
			if (newItem.craftingMap[i].type == (int)ItemTypes.LONGBLADE || newItem.craftingMap[i].type == (int)ItemTypes.SHORTBLADE || newItem.craftingMap[i].type == (int)ItemTypes.SHAFT) {newItem.textures[0] = newItem.craftingMap[i].item.textures[0];} else if (newItem.craftingMap[i].type == (int)ItemTypes.AXEHEAD || newItem.craftingMap[i].type == (int)ItemTypes.MACEHEAD) {newItem.textures[1] = newItem.craftingMap[i].item.textures[0];}
		
		}

		
		// Modifiers from all parts are cloned into the new item, so it does not share modifier
		// objects with the consumed parts.
		newItem.modifiers = new Modifier[modifiersList.length];
		
		for (int i = 0; i < modifiersList.length; i++) {

			newItem.modifiers[i] = (Modifier)((Modifier)modifiersList[i]).Clone();

		}
		
		
		// Type is set to the recipe code, so template index and item type stay aligned.
		newItem.type = canCraft;
		
		
		newItem.freeCrafted = true;
		
		
		//for weapons get the damage type in
	
		if (canCraft == 1 || canCraft == 2 || canCraft == 16) {newItem.damageType = 0;} else {newItem.damageType = 1;}
		
		newItem.level = highestLevel;
		newItem.tier = highestTier;
		
		// An empty name from the prompt falls back to "Thing".
		newItem.name = ((TextArea)namePrompt.GetComponent("TextArea")).GetPureString();
		
		if (newItem.name == String.Empty) { // Check if field is empty
			newItem.name = "Thing";

		}
		
		
		// The character's crafting multiplier is applied last and rounded. Example: a damage of 8
		// with a multiplier of 1.3 gives 10.4, stored as 10.
		newItem.damageMin = Mathf.RoundToInt(newItem.damageMin * characterData.GetCraftingDmgMulti());
		newItem.damageMax = Mathf.RoundToInt(newItem.damageMax * characterData.GetCraftingDmgMulti());
		
		
		// The new item is added before the parts are removed; the effect below uses the position
		// recorded by this add.
		inventory.AddItemAuto(newItem);
		
		
		PlaySoundCraft();
		

		// Unlocks the crafting achievement through the global cheever object.
		globalGameControls.cheever.Unlock(Cheeve.ACH_CRAFTITEM_1_18);

		
		if (inventory.currentLastItemHasPos) {DoCraftEffect();}
		
		
		// Parts are removed from the inventory by instance iD, then ClearSheet discards their
		// on-sheet objects.
		for (int i = 0; i < craftingList.length;i++) {
		
			inventory.RemoveItem(((CraftingComponent)craftingList[i]).itemInstance.iD);

		}

		
		ClearSheet();
	
	}

}



/// <summary>
/// Sets the shared static textInput flag while the name box is open; CancelNamePrompt clears it
/// again.
/// </summary>
public void CallNamePrompt() {

GlobalGameControls.textInput = true;


namePromptText.SetActive(true);
namePrompt.SetActive(true);


((TextArea)namePrompt.GetComponent("TextArea")).Initiate();

}



public void CancelNamePrompt() {

GlobalGameControls.textInput = false;


namePromptText.SetActive(false);
namePrompt.SetActive(false);

}

/// <summary>
/// One icon per visible slot, indexed by slot rather than by list position.
/// </summary>
private GameObject[] listSprites;
private float spriteSize;
private float scaling;

private int visibleSlots = 6;
/// <summary>
/// Slot number relative to the read head, or -1 when nothing is selected.
/// </summary>
private int selectedSlot = -1;
public GameObject[] availableGfx;
public GUIText partsAmountText;

public GameObject[] craftingListButtonBackings;

/// <summary>
/// Z step between stacked parts on the sheet.
/// </summary>
private float stackZOffset = .01f;

public ParticleSystem craftParticles;

/// <summary>
/// Z step between parts in a crafted item's map.
/// </summary>
private float craftingMapItemSpacing = .01f;

public GameObject namePrompt;
public GameObject namePromptText;

public float inventoryExtraScaling = .7f;
private float listZOffset = .1f;


private Ray ray;
private RaycastHit hit;
/// <summary>
/// Limits the raycasts in Update to objects on layers 19 and 20.
/// </summary>
private int layerMask = 1 << 19 | 1 << 20;
private GameObject hitObject;
private Vector3 delta;
private float rotationSensitivity = 10;
private bool rotating = false;
private Transform rotatedTransform;
private Vector3 mousePosition;

/// <summary>
/// Default half-extents for dragging parts without their own limit: x within ±25 and y within ±53
/// of the origin.
/// </summary>
private Vector2 gridDimensions = new Vector2(25, 53);


private Transform draggedTransform;



public GameObject promptButtonOK;
public GameObject promptButtonCancel;

/// <summary>
/// Limits in use for the current drag, switched on each left press over a part.
/// </summary>
public Vector2 gridDimensionsActual = new Vector2(25, 53);
public Vector3 gridCenterActual = Vector3.zero;


/// <summary>
/// The shaft cannot move in x and may move ±4 in y around its start; heads may move ±4 on both axes
/// around theirs.
/// </summary>
private Vector2 shaftConstraints = new Vector2(0, 4);
private Vector2 headConstraints = new Vector2(4, 4);



/// <summary>
/// Maps a clicked slot button to its slot number, or -1 if the object is not a slot button.
/// </summary>
public int GetListSlotByObject(GameObject @object) {

for (int i = 0; i < craftingListButtons.Length; i++) {

	if (craftingListButtons[i] == @object) {

		return i;
	
	}

}


return -1;

}



public void Update() {

ray = hUDCam.ScreenPointToRay(Input.mousePosition);

// Any left press first drops the current drag; it is set again below only if the press lands on a
// part.
if (Input.GetMouseButtonDown(0)) {draggedTransform = null;}

	// Everything except an ongoing rotation needs the ray to hit something on the masked layers.
	if(Physics.Raycast(ray, out hit, 1000, layerMask)) {

		
		hitObject = hit.transform.gameObject;
		
	
		if (Input.GetMouseButtonDown(0)) {
		

			// Slot buttons share one parent, which identifies a click on the list.
			if (hitObject.transform.parent == craftingListButtons[0].transform.parent) { //craftingListButtonSlots
			
	
				SelectListSlot(GetListSlotByObject(hitObject));

			} else {

				switch (hitObject.tag) {
				
					case "lyrD":					
					MoveSelectionDown();
					break;
					
					case "lyrU":
					MoveSelectionUp();
					break;
				
					case "comX":
					// Removes the entry at the selected slot, as an absolute list index.
					RemoveComponent(craftingListReadHead + selectedSlot);
					break;
				
				}

				
				if (hitObject == craftingListDown) {
				
					// Scrolls down only while entries remain below the visible window. Example: 8
					// entries with read head 2 gives 2 + 6 = 8, which is not below 8, so it stops.
					if (craftingListReadHead + visibleSlots < craftingList.length && craftingList.length > visibleSlots) {
					
						craftingListReadHead += 1;
						UpdateList();
						
					}
				
				} else if (hitObject == craftingListUp) {
				
				if (craftingListReadHead > 0 && craftingList.length > visibleSlots) {
				
					craftingListReadHead += -1;
					UpdateList();
				
				}
				
				}
			
			}


		} else if (Input.GetMouseButtonDown(1)) { //remove part immediately upon right clicking it

			// Right-clicking a slot selects it and removes its entry in one step.
			if (hitObject.transform.parent == craftingListButtons[0].transform.parent) {
			
				SelectListSlot(GetListSlotByObject(hitObject));
				
				RemoveComponent(craftingListReadHead + selectedSlot);
			
			}
		
		}
		
		
		// A hit object whose grandparent is the crafting space is a part: its collider child was
		// hit and its parent holder is what gets moved.
		if (hitObject.transform.parent.parent == craftingSpaceObjectsParent.transform) { //if is a crafting Space Object
		
		
				mouseInstructions.SetActive(true);
				
				mousePosition = mouseInstructions.transform.parent.InverseTransformPoint(hit.point);
				mouseInstructions.transform.localPosition = new Vector3(mousePosition.x, mousePosition.y, 0);
		
		
				if (Input.GetMouseButtonDown(0)) { //mouse click downs--------------
				
				// Stores the offset from the cursor to the holder in crafting-space coordinates,
				// so the part keeps its grab point instead of jumping to the cursor.
				delta = hitObject.transform.parent.localPosition - craftingSpaceObjectsParent.transform.InverseTransformPoint(hUDCam.ScreenToWorldPoint(Input.mousePosition));
				
				
				draggedTransform = hitObject.transform.parent;
				
				
					// Defaults first; only the shaft and the two heads swap in tighter limits
					// centred on their start positions.
					gridDimensionsActual = gridDimensions;
					gridCenterActual = Vector3.zero;
				
				
				GameObject tempS = hitObject;
				
				//constraints reassignment
				if (tempS == craftingShaftSpriteActual) {
					gridDimensionsActual = shaftConstraints;
					gridCenterActual = shaftOriginalPos;
					ShowConstraints(0);
				} else if (tempS == craftingAxeHeadSpriteActual) {
					gridDimensionsActual = headConstraints;
					gridCenterActual = axeHeadOriginalPos;
					ShowConstraints(1);
				} else if (tempS == craftingMaceHeadSpriteActual) {
					gridDimensionsActual = headConstraints;
					gridCenterActual = maceHeadOriginalPos;
					ShowConstraints(2);
				}

				}
				
				// Each axis is handled on its own: a part already outside its limit is snapped to
				// the edge and the offset is re-taken from the cursor; otherwise the cursor plus
				// offset is clamped. For the shaft the x limit is 0, so x stays at its start.
				if (Input.GetMouseButton(0) && draggedTransform != null) {
				
				
				Vector3 transformedMousePosition = craftingSpaceObjectsParent.transform.InverseTransformPoint(hUDCam.ScreenToWorldPoint(Input.mousePosition));
				
				
				if (draggedTransform.localPosition.x > gridDimensionsActual.x + gridCenterActual.x) { //constraints enforcement
				
				Vector3 newPosition = draggedTransform.localPosition;
				newPosition.x = gridDimensionsActual.x + gridCenterActual.x;
				draggedTransform.localPosition = newPosition;
					
				delta = draggedTransform.localPosition - craftingSpaceObjectsParent.transform.InverseTransformPoint(hUDCam.ScreenToWorldPoint(Input.mousePosition));
				
				} else if (draggedTransform.localPosition.x < -gridDimensionsActual.x + gridCenterActual.x) {
				
				Vector3 newPosition = draggedTransform.localPosition;
				newPosition.x = -gridDimensionsActual.x + gridCenterActual.x;
				draggedTransform.localPosition = newPosition;

				delta = draggedTransform.localPosition - craftingSpaceObjectsParent.transform.InverseTransformPoint(hUDCam.ScreenToWorldPoint(Input.mousePosition));
				
				} else {
				
				Vector3 newPosition = draggedTransform.localPosition;
				newPosition.x = Mathf.Clamp (transformedMousePosition.x + delta.x, -gridDimensionsActual.x + gridCenterActual.x, gridDimensionsActual.x + gridCenterActual.x);
				draggedTransform.localPosition = newPosition;
				
				}
				
				
			if (draggedTransform.localPosition.y > gridDimensionsActual.y + gridCenterActual.y) {
				
				Vector3 newPosition = draggedTransform.localPosition;
				newPosition.y = gridDimensionsActual.y + gridCenterActual.y;
				draggedTransform.localPosition = newPosition;
					
				delta = draggedTransform.localPosition - craftingSpaceObjectsParent.transform.InverseTransformPoint(hUDCam.ScreenToWorldPoint(Input.mousePosition));
				
				} else if (draggedTransform.localPosition.y < -gridDimensionsActual.y + gridCenterActual.y) {
				
				Vector3 newPosition = draggedTransform.localPosition;
				newPosition.y = -gridDimensionsActual.y + gridCenterActual.y;
				draggedTransform.localPosition = newPosition;

				delta = draggedTransform.localPosition - craftingSpaceObjectsParent.transform.InverseTransformPoint(hUDCam.ScreenToWorldPoint(Input.mousePosition));
				
				} else {
				
				Vector3 newPosition = draggedTransform.localPosition;
				newPosition.y = Mathf.Clamp (transformedMousePosition.y + delta.y, -gridDimensionsActual.y + gridCenterActual.y, gridDimensionsActual.y + gridCenterActual.y);
				draggedTransform.localPosition = newPosition;
				
				}
				
				}
				
				// Releasing the left button hides the guides; the part stays where it was dropped.
				if (Input.GetMouseButtonUp(0)) {
				
				HideConstraints();
				
				}
				
				
				// A right press on a part starts rotating its holder; rotation then continues in
				// the block below until the right button is released.
				if (Input.GetMouseButtonDown(1)) {
				
					rotating = true;
					rotatedTransform = hitObject.transform.parent;
				
				}
				
			} else {
			
			
				// Away from any part and not rotating, the hint is hidden and left clicks go to
				// the craft, name and disassemble prompt buttons.
				if (!rotating) {

					mouseInstructions.SetActive(false);
				
				
					if (Input.GetMouseButtonDown(0)) {
					
						if (hitObject == craftButtonGreen) {
					
							CallNamePrompt();

						} else if (hitObject == promptButtonOK) {
							
							// Crafting runs before the prompt closes, because Craft reads the name
							// from the prompt's text area.
							Craft();
							
							CancelNamePrompt();
							
						} else if (hitObject == promptButtonCancel) {
					
							CancelNamePrompt();
					
						} else if (hitObject == promptButtonDisassemble) {
					
							Disassemble();
					
						} else if (hitObject == promptButtonCancelDisassemble) {
					
							CancelDisassemble();
					
						}
					
					}

				}
			
			}

		}
		
		
	// Runs even when the ray misses, so rotation keeps going until the right button is released.
	// Example: a Mouse Y value of 0.5 turns the part by -5 degrees about z.
	if (rotating) {
	
		Vector3 rotatedAngles = rotatedTransform.localEulerAngles;
		rotatedAngles.z -= Input.GetAxis("Mouse Y") * rotationSensitivity;
		rotatedTransform.localEulerAngles = rotatedAngles;
		
		mousePosition = mouseInstructions.transform.parent.InverseTransformPoint(hit.point);
		mouseInstructions.transform.localPosition = new Vector3(mousePosition.x, mousePosition.y, 0);
		
		if (Input.GetMouseButtonUp(1)) {
		
			mouseInstructions.SetActive(false);
			rotating = false;
		
		}
	
	}

}

}
