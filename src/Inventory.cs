/*
 * Keeps a grid-based inventory and a taller shop grid in step with the item objects shown on the
 * HUD. Each grid cell holds 0 or the iD of the item covering it. Equipment slots and hotkeys also
 * store item iDs, and the item instances themselves live in the shared arrays.inventoryItems list
 * or the active floor's shopItems list. Initiate must run first to allocate the grids, slots and
 * hotkeys and to measure square and slot sizes, and SetItemArrays must run before any lookup.
 * AddItem builds an item's display object, places and scales it on a square, gives it an iD and
 * marks its cells, while the Find helpers map clicked objects back to grid coordinates, slot or
 * hotkey indices.
 */
using UnityEngine;

[System.Serializable]
public partial class Inventory : MonoBehaviour {
	
	public int												tossedInItemHatchPos										=1000;
	
	public GameObject itemHatchColliderGO;
	public ParticleSystem itemHatchParticles;
	
	public Color[] qualityColors;
	public GameObject[] qualityBoxPrefabs;
	
	
	/// <summary>
	/// Static, so one item array set is shared by every Inventory instance; it is assigned only
	/// through SetItemArrays and every iD lookup here reads it.
	/// </summary>
	[System.NonSerialized] private static ItemArrays	arrays;
	
	// these are the prefabs for the subwindows.
	public GameObject hPBarCollider;
	public GameObject mPBarCollider;
	public GameObject charsheetMeleeCollider;
	public GameObject charsheetRangedCollider;
	public GameObject charsheetStrCollider;
	public GameObject charsheetDexCollider;
	public GameObject charsheetIntCollider;
	public GameObject charsheetXPCollider;
	
	public GameObject databases;
	public GameObject worldItemObjects;
	public GameObject inventoryItemObjects;
	public GameObject charsheetItemObjects;
	public GameObject shopItemObjects;
	
	public Texture2D											texOccupied;
	public Texture2D											texAvailable;
	public Texture2D											texUnavailable;
	
	public GameObject											inventoryGameObject;
	public GameObject											charSheetGameObject;
	public GameObject											hotBarGameObject;
	public GameObject											shopGameObject;
	public GameObject											stashGameObject;
	
	public GameObject											equipmentSlotsObject;
	public GameObject											squaresBaseObject;
	public GameObject											shopSquaresBaseObject;
	
	[System.NonSerialized] public static AudioSource	shopAudio;
	
	
	public GameObject											player;
	public GameObject											armStructure;
	public AudioClip											itemDropSound;
	public AudioClip											itemDragSound;
	public AudioClip											drinkSound;
	public Camera												hUDCam;
	
	public GameObject[]											hotKeyNumbers;
	public GameObject[]											hotKeyRedXs;
	public GUIText[]											hotKeyTexts;
	
	private ItemFunctions 										itemFunctions;
	private float												itemZLocation												=5;
	private float												itemTossSpeed												=100;
	
	// prefab data
	public GameObject spriteUprArmChest;
	public GameObject spriteForearmChest;
	public GameObject spriteForearmHands;
	public GameObject spriteHandPalmsideHands;
	public GameObject spriteInHandShortsword;
	public GameObject spriteInHandLongsword;
	public GameObject spriteInHandMace;
	public GameObject spriteInHandAxe;
	public GameObject spriteInHandWand;
	public GameObject craftingSheetCollider;
	public GameObject craftingSheetButtons;
	public GameObject craftingSheet;
	public GameObject inventoryUI;
	
	
	public GameObject			inHandSpriteLongblade;
	public GameObject			inHandSpriteShortblade;
	public GameObject			inHandSpriteShaft;
	public GameObject			inHandSpriteMaceHead;
	public GameObject			inHandSpriteAxeHead;
	
	public GameObject											componentBase;
	public GameObject											componentHolder;
	
	public Squares[]											shopSquares;
	public Squares[]											squares;
	public Squares[]											texts;
	
	/// <summary>
	/// Indexed [x,y], sized sizeX by sizeY in Initiate. A multi-cell item writes the same iD into
	/// every cell it covers, and 0 means the cell is empty.
	/// </summary>
	private int[,]												grid;
	private int[,]												shopGrid;
	
	/// <summary>
	/// Indexed by the slot numbers listed above SetMeleeWeaponSlotType, so slot 3 is the weapon
	/// slot read by the melee and equipped-item lookups.
	/// </summary>
	[System.NonSerialized] public  static int[]					equipmentSlots;							// 0=off, >0 = iD of item equipped in slot
	public GameObject[] 										equipmentSlotsObjects;
	public GameObject[]											equipmentOncharObjects;
	public int[]												typeUses;
	
	/// <summary>
	/// Eleven entries allocated in Initiate; unused entries stay 0.
	/// </summary>
	[System.NonSerialized] public  static int[]					hotKeys;
	private GameObject[]										hotKeyItemSprites;
	[System.NonSerialized] public static string[]				hotKeyItemNames;						// NON POINTER hotkey item names
	
	public int													meleeWeaponSlotType;
	/// <summary>
	/// The inventory grid is 7 by 5 cells and the shop grid 7 by 10; the Find and clear-check loops
	/// use these bounds, not the lengths of the squares arrays.
	/// </summary>
	private int													sizeX																		=7;
	private int													sizeY																		=5;
	private int													shopSizeX																	=7;
	private int													shopSizeY																	=10;
	public int													slotsAmount																	=13;
	/// <summary>
	/// Measured once in Initiate from the first square's renderer; AddItem uses it to center and
	/// scale items on their footprint.
	/// </summary>
	private Vector3 											squareSize;
	private Vector3[]											slotSizes;
	
	
	private Component											popUpScroll;
	private Component											characterData;
	private Component											armMove;
	private Component											messageText;
	private Component											crafting;
	private Component											worldFunctions;
	
	private Component											keyboardInterface;
	private Component											globalGameControls;
	
	public GameObject											hUD;
	
	
	
	private float												partZDisplacement											=0.001f;			// for the parts of the crafted items, so occlusion works correctly.
	
	
	public GameObject[]											inventoryItemPrefabsFreeCrafted;
	public int[] 												itemTypeWorthMultipliers;
	
	private float												shopBuyVocalsRate											=0.4f;
	private float												shopSellVocalsRate											=0.25f;
	
	
	public bool													currentLastItemHasPos;
	public Vector3												currentLastItemWorldPos;
	
	public int													draggedItem;
	
	// drags
	private GameObject											draggedObject;
	private Vector2												draggedItemRayDisplacement;
	private int													draggedIndex;
	private float												dragZDisplacement											=-10;
	private Vector2												squareOfOccupyingItem;
	private Ray													mouseRay;
	private RaycastHit 											mouseRayHit;
	private int													layerMask													=1572864;
	private GameObject											hitObject;
	private GameObject											prevHitObject;
	private int													availability;
	private Ray 												dropRay;
	private RaycastHit 											dropRayHit;
	public Camera												hudCam;
	private Vector3												mouseDragPosition;
	private bool												clickedThisFrame;
	
	
	private bool 												mouseEnterTrigger;
	private int													mousedItemID;  //the item that the mouse is over
	private Item												mousedItem;
	[System.NonSerialized] public static bool					mouseOnShopGrid;
	
	private int													clickedSlot																	=-3;
	private int													specialPopUp;
	private int													previousSpecialPopUp;
	private int													previousMousedItemID;
	
	private float												inHandPartSpacing															=0.01f;

    // crafted gun spectral fx
    public GameObject[] spectralFXForWeapons;

	// ================== Initialize
    public virtual void Initiate() {
		
		worldFunctions				=gameObject.GetComponent(typeof(WorldFunctions));
		globalGameControls			=gameObject.GetComponent(typeof(GlobalGameControls));
		
		
		// equipment slot sizes - so I don't have to do it every move - inefficient
		slotSizes					= new Vector3[equipmentSlotsObjects.Length];
		for (var a=0;a<equipmentSlotsObjects.Length;a++) {
			slotSizes[a]			=equipmentSlotsObjects[a].collider.bounds.size;
		}

		keyboardInterface			=hUD.GetComponent(typeof(KeyboardInterface));
		crafting					=gameObject.GetComponent(typeof(Crafting));
		armMove						=armStructure.GetComponent(typeof(ArmMove));
		itemFunctions				=(ItemFunctions)GetComponent(typeof(ItemFunctions));
	


		// Inventory Grid
		grid						=new int[sizeX, sizeY];
		shopGrid					=new int[shopSizeX, shopSizeY];
		
		// equipment slots
		equipmentSlots				=new int[slotsAmount];
		
		// square size
		squareSize					=squares[0].y[0].renderer.bounds.size;
		
		//hot bar
		hotKeys						=new int[11];
		hotKeyItemSprites			=new GameObject[11];
		hotKeyItemNames				=new string[11];
		// "NIL" marks an empty hotkey name; AddItem uses the same value to mean that no stack
		// target was found.
		for (var i=0;i<hotKeyItemNames.Length;i++)	hotKeyItemNames[i]="NIL"; 
		
		// components
		var globalFunctions			=GameObject.Find("GlobalFunctions");
		popUpScroll					=globalFunctions.GetComponent(typeof(PopUpScroll));
		characterData				=globalFunctions.GetComponent(typeof(CharacterData));
		messageText					=globalFunctions.GetComponent(typeof(MessageText));
		shopAudio					=shopGameObject.audio;
				
		// character image
		UpdateCharacterImage();
		
    }
	
	public virtual void SetItemArrays(ItemArrays iA) => arrays=iA;
	
	/// <summary>
	/// Linear search that returns the index of the first ItemInstance whose iD matches, or -1. On
	/// an empty array the loop never runs and -1 comes back. Example: iDs [4, 9, 9] searched for 9
	/// give 1. Each element is cast to ItemInstance, so any other element type throws.
	/// </summary>
	public virtual int ArrayFindItem(UnityScript.Lang.Array array, int iD) {
		int newArray = -1;
		// works with only one item and the correct assigned pointer
		
		if (array.length == 1 && ((ItemInstance)array[0]).iD == iD) newArray=0;
		else {
			for (var i=0;i<=array.length-1;i++)  if (((ItemInstance)array[i]).iD == iD) {
				newArray = i;
				break;
			}
		}
		return newArray;
	}
	
	
	/// <summary>
	/// The parent decides which grid is searched, and both grids use the same coordinate space, so
	/// callers must know from the parent which one a result refers to. An object under neither
	/// parent, or not found, gives (-1, -1).
	/// </summary>
	public virtual Vector2 FindSquareByObject(GameObject @object) {
		Vector2 arrayPos = new Vector2(-1, -1);
		
		if (@object.transform.parent == squaresBaseObject.transform ) {
			for (var a=0;a<sizeX;a++) {
				for (var b=0;b<sizeY;b++) {
					if (@object == squares[a].y[b]) {
						arrayPos = new Vector2(a, b);
						return arrayPos;
					}
				}
			}
		}
		else if (@object.transform.parent == shopSquaresBaseObject.transform ) {
			for (var c=0;c<shopSizeX;c++) {
				for (var d=0;d<shopSizeY;d++) {
					if (@object == shopSquares[c].y[d]) {
						arrayPos = new Vector2(c, d);
						return arrayPos;
					}
				}
			}
		}
		
		return arrayPos;
	}
	
	
	/// <summary>
	/// Returns -1 for inventory grid squares, the slot index for an equipment slot object, and -2
	/// for any other object.
	/// </summary>
	public virtual int FindSlotByObject(GameObject @object) {
		var index			=-1;
		if (@object.transform.parent == squaresBaseObject.transform ) 					index=-1;		// these are not actual equipments slots	
		
		else {
			for (var i=0;i<equipmentSlotsObjects.Length;i++) {
				if (equipmentSlotsObjects[i] == @object) {
					return i;
				}
			}
			index=-2;		// error
		}
		
		return index;
	}
	
	
	
	/// <summary>
	/// Returns -1 for anything not parented to the hot bar, the hotkey index for a matching number
	/// object, and -2 for a hot bar child that is not in hotKeyNumbers.
	/// </summary>
	public virtual int FindHotkeyByObject(GameObject @object) {
		var index			=-3;
		if (@object.transform.parent != hotBarGameObject.transform ) 					index=-1;		// these are not actual hotkey slots	
		
		else {
			for (var i=0;i<hotKeyNumbers.Length;i++) {
				if (hotKeyNumbers[i] == @object) {
					return i;
				}
			}
			index=-2;		// error
		}
		
		return index;
	}

	
	
	public virtual int FindHotkeyByID(int iD) {
		// Returns the first matching index or -2. Because empty hotkeys hold 0, a search for iD 0
		// returns the first empty hotkey.
		for (var i=0;i<hotKeys.Length ;i++ ) if (hotKeys[i] == iD) return i;
		return -2;
	}
	
	// Equips Slots: 0 torso, 1 shins, 2 feet, 3 weapon, 4 offhand, 5 belt, 6 gloves, 7 back, 8 neck, 9 head, 10 ring, 11 wand, 12 tool, 
	
	public virtual void SetMeleeWeaponSlotType() {
		// -10 bare handed only.
		if (ArrayFindItem(arrays.inventoryItems, equipmentSlots[3])>=0 ) {
	 		// Reads the item type of whatever sits in weapon slot 3. A type of 0 is treated like
	 		// an empty slot, so both end as -10, bare handed.
	 		meleeWeaponSlotType	=((ItemInstance)arrays.inventoryItems[ArrayFindItem(arrays.inventoryItems, equipmentSlots[3])]).item.type;
	 		if (meleeWeaponSlotType==0) meleeWeaponSlotType=-10;
	 	}
		else meleeWeaponSlotType=-10;						// bare handed
	}
	
	/// <summary>
	/// FittingSlot's result is used directly as an equipment index unless it is -1 or 100. In those
	/// cases the weapon types 20, 22, 23 and 11 fall back to slot 3, and any other type returns
	/// null. Example: type 22 with a fallback result and equipmentSlots[3] = 17 gives the item of
	/// the instance with iD 17, while an empty slot 3 gives null.
	/// </summary>
	public virtual Item GetEquippedItem(int type) {
		// used to find item equipped in a specific slot type, like gun, melee or smth.
		// type = item type, for slot detection.
		var index =FittingSlot(type);
		
		if (index==-1 || index ==100 ) {
			switch (type) {
				case 20 : index=3;	break;		//gun
				case 22 : index=3;	break;		//melee
				case 23 : index=3;	break;		//toss
				case 11 : index=3;	break;		//wand
				default : return 	   null; 		// no valid matching slot
			}
		}
		
		// get weapon item
		if (equipmentSlots[index] >0 )		return ((ItemInstance)arrays.inventoryItems[ArrayFindItem(arrays.inventoryItems, equipmentSlots[index])]).item;
		else return null;
	}
	
	
	/// <summary>
	/// Tests only the far edges against the grid size, then every covered cell. Example: a 3-wide
	/// item at x = 5 fails because 5 + 3 &gt; 7, and a 2x2 at (1,1) checks cells (1,1), (1,2),
	/// (2,1) and (2,2).
	/// </summary>
	public virtual bool IsGridHereActuallyClear(int x, int y, int dimX, int dimY) {
					
		// selection is out of bounds
		if (x + dimX > sizeX) 								return false;
		if (y + dimY > sizeY) 								return false;
		// any cells occupied
		for (var i=x;i<(x+dimX);i++) {
			for (var j=y;j<(y+dimY);j++ ) {
				if (grid[i,j] !=0) return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Extra vertical offset for free-crafted items of types 1, 2, 3 and 16; every other type gets
	/// 0.
	/// </summary>
	public virtual float GetFCYDisplacement(int type) {
		switch (type) {
			case 1: 	return 3.2f;
			case 2:		return 2.032f;
			case 3:		return 2.032f;
			case 16:	return -0.5f;
			default:	return 0;	
		}
	}
	
	/// <summary>
	/// Fixed scale for free-crafted items of types 1, 2, 3 and 16; any other type returns a zero
	/// vector, which AddItem applies as-is.
	/// </summary>
	public virtual Vector3 GetFCScaling(int type) {
		switch (type) {
			case 1:		return new Vector3 (0.3251789f, 0.3251789f, 0.3251789f);
			case 2:		return new Vector3 (0.378599f, 0.378599f, 0.378599f);
			case 3:		return new Vector3 (0.378599f, 0.378599f, 0.378599f);
			case 16:	return new Vector3 (0.3103769f, 0.3103769f, 0.3103769f);
			default:	return new Vector3 ();	
		}
	}
	
	
	/// <summary>
	/// positionX &lt; 0 places the object at shop square 0 without touching any grid. toShop
	/// selects the shop grid and shop list. fixedID &lt; 0 makes a new iD, while other values reuse
	/// the given one. scaleToMatchY picks whether height or width fits the footprint.
	/// </summary>
	public virtual void AddItem(Item item, int positionX, int positionY, bool scaleToMatchY, int fixedID, bool toShop) {  
		// complete system, will switch and spawn object at x y and
		// update array accordingly.
	
		ItemInstance itemInstance 							= new ItemInstance();	
		GameObject itemObject								= null;
		
		// stash charges action, add to existing if dragged to stash
		string existingStashItemName						="NIL";
		// A stack target is looked for only on the inventory grid, by reading the name of the
		// instance already covering the target cell.
		if (positionX >=0 && toShop==false && grid[positionX, positionY]!=0) existingStashItemName =((ItemInstance)arrays.inventoryItems[ArrayFindItem(arrays.inventoryItems, grid[positionX, positionY])]).item.name;
		
		// add upon add only for ALREADY IN stash items. not for castle items.
		if ( item.name==existingStashItemName && item.textureIndex>=0) {
			if (inventoryGameObject.activeInHierarchy)	texts[(int)(positionX + item.inventoryDimensions.x-1)].y[(int)(positionY + item.inventoryDimensions.y-1)].SetActive(true);
			texts[(int)(positionX + item.inventoryDimensions.x-1)].y[(int)(positionY + item.inventoryDimensions.y-1)].guiText.text=item.charges.ToString();
			((ItemInstance)arrays.inventoryItems[ArrayFindItem(arrays.inventoryItems, grid[positionX, positionY])]).item.charges += item.charges;		
			
		}
		
		
		else {
			// An occupied target that did not merge hands the item to AddItemAuto and returns
			// early, skipping the FlushTexts calls at the end.
			if (positionX >=0 && toShop==false && IsGridHereActuallyClear( positionX, positionY, (int)item.inventoryDimensions.x, (int)item.inventoryDimensions.y )==false ) { 
				print("--------------------------- AddItem() - GRID AT "+positionX+","+positionY+" NOT ACTUALLY CLEAR for item "+item.name);
				AddItemAuto(item);
				return ;
			}

			
			// Shifts the object back by half of its extra cells so it sits centered over its
			// footprint. Example: a 2x3 item moves x by -0.5 and y by -1 square.
			Vector3 pos 							 					= new Vector3();		
			pos									= new Vector3 (0, 0, 0);
			pos.y							   -= squareSize.y * (item.inventoryDimensions.y-1)/2;
			pos.x							   -= squareSize.x * (item.inventoryDimensions.x-1)/2;
			
			float scaling												= 0;
			Vector3 nativeSize											= new Vector3();
			nativeSize							= arrays.inventoryItemPrefabs[item.type].transform.Find("sprite").renderer.bounds.size;
			// Example: dimensions.y = 2, squareSize.y = 0.5 and a native sprite height of 0.25
			// give scaling = 2 * 0.5 / 0.25 = 4.
			if (scaleToMatchY)		scaling 	 = item.inventoryDimensions.y * squareSize.y/ nativeSize.y;		// scales to whichever size fits in the square slot
			else			 		scaling 	 = item.inventoryDimensions.x * squareSize.x/ nativeSize.x;
			if (item.type == 13)	scaling 	 = item.inventoryDimensions.x * squareSize.x/ nativeSize.x;			// wands are the only one scaled by the width (they will always be squares)
	
			// A free-crafted item is an empty parent with one child per crafting-map part. Each
			// part gets its own rotation, relative scale, x-mirrored position and first texture,
			// and steps back 0.01 in z so overlapping parts draw in order.
			if (item.freeCrafted) {
				itemObject 						= new GameObject();
				itemObject.transform.localScale = Vector3.one;
				if (toShop)		itemObject.transform.rotation=squares[0].y[0].transform.rotation;
				else			itemObject.transform.rotation=squares[positionX].y[positionY].transform.rotation;
				itemObject.transform.localScale = itemObject.transform.localScale / ((Crafting)crafting).relativeScalings[item.type];
				itemObject.transform.localScale *=scaling;
				itemObject.transform.localScale = itemObject.transform.localScale * ((Crafting)crafting).inventoryExtraScaling;
				
				GameObject subItemObject;
				int counter	 											=0;
				foreach (CraftingMapItem i in item.craftingMap) {
					subItemObject			    = (GameObject)Instantiate (arrays.inventoryItemPrefabs[i.type], itemObject.transform.position, itemObject.transform.rotation);
			    	subItemObject.transform.parent=itemObject.transform;
			    	Vector3 subAngles = subItemObject.transform.localEulerAngles;
			    	subAngles.z=i.rotation;
			    	subItemObject.transform.localEulerAngles = subAngles;
			    	Vector3 subScale = subItemObject.transform.localScale;
			    	subScale.x=((Crafting)crafting).relativeScalings[i.type];
			    	subScale.y=((Crafting)crafting).relativeScalings[i.type];
			    	subItemObject.transform.localScale = subScale;
			    	Vector3 subPosition = subItemObject.transform.localPosition;
			    	subPosition.x=-i.position.x;
			    	subPosition.y=i.position.y;
			    	subItemObject.transform.localPosition = subPosition;
					subItemObject.transform.Find("sprite").renderer.material.mainTexture=i.item.textures[0];
					subPosition = subItemObject.transform.localPosition;
					subPosition.z= counter*(-0.01f);			// offset each item so that they don't occlude each other when seen from the back
					subItemObject.transform.localPosition = subPosition;
					counter++;									
				}
				

			}
			else if (positionX<0) 	itemObject 									= (GameObject)Instantiate (arrays.inventoryItemPrefabs[item.type],Vector3.zero, shopSquares[0].y[0].transform.rotation);	
			else 
				if (toShop) 		itemObject 									= (GameObject)Instantiate (arrays.inventoryItemPrefabs[item.type],Vector3.zero, shopSquares[positionX].y[positionY].transform.rotation);	
				else				itemObject 									= (GameObject)Instantiate (arrays.inventoryItemPrefabs[item.type],Vector3.zero, squares[positionX].y[positionY].transform.rotation);	
			
			
			// Items of tier 2 or higher get a quality box chosen by footprint cell count and
			// colored by tier, parented to the top-left square. Example: a 2x3 tier 3 item uses
			// qualityBoxPrefabs[5] and qualityColors[1].
			if (positionX>=0) {									// for full inventory children of squares just look better
				if (toShop) {
					itemObject.transform.position			= shopSquares[positionX].y[positionY].transform.position;
		 			if (item.tier >=2) {
		 				int numberOfSlots						= (int)(item.inventoryDimensions.x * item.inventoryDimensions.y);
			 			GameObject selectorBox 									= (GameObject)Instantiate (qualityBoxPrefabs[numberOfSlots - 1] ,shopSquares[positionX].y[positionY].transform.position, shopSquares[positionX].y[positionY].transform.rotation);					
			 			selectorBox.transform.parent			= shopSquares[positionX].y[positionY].transform;
			 			var qualityBoxColor				 		=qualityColors[item.tier-2];
			 			selectorBox.transform.Find("s").gameObject.renderer.material.SetColor("_Color", qualityBoxColor);
		 			}	
				}
				else {
					itemObject.transform.position			= squares[positionX].y[positionY].transform.position;
		 			if (item.tier >=2) {
		 				int numberOfSlots2						= (int)(item.inventoryDimensions.x * item.inventoryDimensions.y);
			 			GameObject selectorBox2										= (GameObject)Instantiate (qualityBoxPrefabs[numberOfSlots2 - 1] ,squares[positionX].y[positionY].transform.position, squares[positionX].y[positionY].transform.rotation);					
			 			selectorBox2.transform.parent			= squares[positionX].y[positionY].transform;
			 			var qualityBoxColor2				 	=qualityColors[item.tier-2];
			 			selectorBox2.transform.Find("s").gameObject.renderer.material.SetColor("_Color", qualityBoxColor2);
		 			}	
				}

	 		}
		 	else 	itemObject.transform.position				= shopSquares[0].y[0].transform.position;		// for chest clone
	 		
	 		// The free-crafted offset and fixed scale are applied after positioning, so they
	 		// replace the earlier scaling of the parent object.
	 		if (item.freeCrafted) {			// special type weapons need an offset
				Vector3 craftedPosition = itemObject.transform.localPosition;
				craftedPosition.y=craftedPosition.y + GetFCYDisplacement(item.type);
				itemObject.transform.localPosition = craftedPosition;
				itemObject.transform.localScale = GetFCScaling(item.type);
			}
		 	// Translate works in the object's local axes by default, so the centering offset
		 	// follows the square's rotation.
		 	itemObject.transform.Translate(pos);
		 	if (item.freeCrafted==false ) itemObject.transform.localScale		= arrays.inventoryItemPrefabs[item.type].transform.localScale * scaling;
		 	
		 	// Reparenting keeps the world placement; the z pull-back of itemZLocation is then
		 	// applied in the new parent's local space.
		 	if (toShop) itemObject.transform.parent 						= shopItemObjects.transform;
			else 		itemObject.transform.parent 						= inventoryItemObjects.transform;
			Vector3 itemLocalPosition										= itemObject.transform.localPosition;
			itemLocalPosition.z												= itemLocalPosition.z - itemZLocation;
			itemObject.transform.localPosition								= itemLocalPosition;
			
		 	// The instance stores a clone of the item. position.z acts as a location marker: 14
		 	// for the shop or no grid placement, and -1 for the inventory grid.
		 	itemInstance.item 												= item.Clone();
		 	if (positionX >=0) {
		 		if (toShop) 				itemInstance.position 			= (new Vector3 (positionX, positionY, 14)); 
		 		else 						itemInstance.position 			= (new Vector3 (positionX, positionY, -1)); 
		 	}
		 	else 							itemInstance.position 			= (new Vector3 (positionX, positionY, 14)); 
		 	
			// The spawn counter is incremented before use, so a counter at 41 gives iD 42. A fixed
			// iD reuses an existing one, as WaitThenAddItem does.
			if (fixedID<0) {
				((CharacterData)characterData).activeCharacter.itemSpawnCount++;
				itemInstance.iD												= ((CharacterData)characterData).activeCharacter.itemSpawnCount;
			}
			else 							itemInstance.iD 				= fixedID;
		 	itemObject.name 												= item.name+"_"+itemInstance.iD;
		 	if (item.freeCrafted==false ) itemObject.transform.Find("sprite").renderer.material.mainTexture=item.textures[0];

		 	itemInstance.@object 											= itemObject;
		 	if (toShop)		WorldFunctions.activeFloor.shopItems.Push(itemInstance);
		 	else 			arrays.inventoryItems.Push(itemInstance);
		 	
		 	// Marks each covered cell with the occupied texture and the new iD. Example: a 2x2
		 	// item at (3,1) fills cells x 3 to 4 and y 1 to 2.
		 	if (positionX >= 0 ) {
				for (var i=0;i<item.inventoryDimensions.x;i++) {
			 		for (var j=0;j<item.inventoryDimensions.y;j++) {
		 				if (toShop) {
		 			 	 	shopSquares[positionX + i].y[positionY + j].renderer.enabled 						= true;
					 	 	shopSquares[positionX + i].y[positionY + j].renderer.material.mainTexture			= texOccupied;
					 	 	shopGrid[positionX + i,positionY + j]												= itemInstance.iD;
		 				}
		 				else {
		 			 	 	squares[positionX + i].y[positionY + j].renderer.enabled 						= true;
					 	 	squares[positionX + i].y[positionY + j].renderer.material.mainTexture			= texOccupied;
					 	 	grid[positionX + i,positionY + j]												= itemInstance.iD;
		 				}
			 	 	}
		 	 	}
			}
		}	
		
	 	// itemObject stays null on the merge path, so this position is left unchanged there.
	 	if (itemObject) 		currentLastItemWorldPos							= itemObject.transform.position;
	 	
		// Called for indices 0, 1 and 2 on every path except the early AddItemAuto return.
		FlushTexts(0);
		FlushTexts(1);
		FlushTexts(2);
		
	}

	/// <summary>
	/// Must be started as a coroutine; otherwise the iterator never runs. It adds the item to the
	/// inventory grid at (x, y) with the given iD, fitting by height, only after the current frame
	/// has finished rendering.
	/// </summary>
	public virtual System.Collections.IEnumerator WaitThenAddItem(int iD, Item item, int x, int y) {
		yield return new WaitForEndOfFrame();
		AddItem(item, x, y, true, iD, false);
	}

}
