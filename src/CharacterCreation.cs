/*
 * Drives a character creation screen: four HUD sliders pick race, head, dungeon depth and head
 * colour, and buttons handle start, randomize, back and a permadeath checkbox. All choices are
 * kept in one NewCharData record, and SetSliderKnob and SetValueFromSlider keep each knob's
 * position in step with that record. Update handles clicks and drags through a raycast from the
 * HUD camera, and FixedUpdate plays a slider tick sound while a knob is dragged. Awake must run
 * before the other methods, and SetItemArrays must be called before Initialize or Randomize, which
 * read the name word lists.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CharacterCreation : MonoBehaviour {
	Vector3 mousePos;
	/// <summary>
	/// Raycasts in Update only hit colliders on layer 19.
	/// </summary>
	int layerMask = 1 << 19;		// hud layer

	public GameObject buttonStart;
	public GameObject buttonFrontStart;
	public GameObject buttonStartText;
	public GameObject buttonRandom;
	public GameObject buttonBack;
	public GameObject checkboxPermadeath;
	public GameObject checkboxXPermadeath;
	public GameObject[] sliderKnobs;
	/// <summary>
	/// Knobs move from x = 0 to this negative x in the knob's parent space, so x / sliderMaxX gives
	/// a fraction from 0 to 1.
	/// </summary>
	float sliderMaxX = -79.96619f;
	public GUIText[] sliderTexts;
	/// <summary>
	/// Holds the index of the knob being dragged, or -1 when no knob is being dragged.
	/// </summary>
	int draggedSlider = -1;
	public GUIText dungeonDepthRatingText;
	public GameObject headImage;
	public GUIText headText;
	public GUIText enteredNameText;
	public GUIText raceName;
	NewCharData currentCharData;
	TextArea textArea;
	public GameObject textAreaCollider;
	/// <summary>
	/// Maps a race-slider step to a race index, and raceOrderInv maps it back:
	/// raceOrder[raceOrderInv[r]] == r for every r, so race 5 sits in step 1.
	/// </summary>
	int[] raceOrder = new[] {0, 5, 1, 2, 3, 4};
	int[] raceOrderInv = new[] {0, 2, 3, 4, 5, 1};
	ItemArrays itemArrays;
	public GameObject globalFunctions;
	CharacterData characterData;
	GlobalGameControls globalGameControls;
	public Camera hUDCam;
	public GameObject mainMenu;
	MainMenu mainMenuFunctions;
	public GameObject[] sliderStuffDepth;
	public Renderer[] sliderKnobRenderers;
	public Texture2D sliderKnobTexOn;
	public Texture2D sliderKnobTexOff;
	public Texture2D lockedHeadTex;
	public Texture2D colorAlphaEmpty;
	public Material[] depthTextMaterials;
	/// <summary>
	/// SetDungeonDepthRating rounds the depth fraction times this value, which gives brackets 0 to
	/// 6, seven labelled steps.
	/// </summary>
	int depthBrackets = 6;


	
	public void Awake () {	
		// globalFunctions must carry both CharacterData and GlobalGameControls, and mainMenu must
		// carry MainMenu.
		characterData = (CharacterData)globalFunctions.GetComponent(typeof(CharacterData));
		globalGameControls = (GlobalGameControls)globalFunctions.GetComponent(typeof(GlobalGameControls));
		mainMenuFunctions = (MainMenu)mainMenu.GetComponent(typeof(MainMenu));
		textArea = (TextArea)GetComponent(typeof(TextArea));
	}

	
	
	public void SetItemArrays(ItemArrays iA) {itemArrays = iA;}
	
	
	
	
	/// <summary>
	/// A veteran start loads the saved active record and locks race, head, colour and name, leaving
	/// only the depth slider and the permadeath checkbox live. The permadeath checkbox collider is
	/// enabled only if the saved record already has permadeath set. Otherwise every control is
	/// unlocked and Randomize(true) builds a fresh record.
	/// </summary>
	public void Initialize () {
		if ((bool)GlobalGameControls.doingVeteranStart) {
			currentCharData = (NewCharData)globalGameControls.saveLoad.GetActiveNewCharData ();
			SetHeadImage (currentCharData.raceIndex, currentCharData.headIndex);
			SetHeadColor (currentCharData.raceIndex, currentCharData.colorIndex);
			// Random.Range with ints excludes its upper bound, so the depth falls between
			// dungeonDepthMin and dungeonDepthMax - 1.
			currentCharData.dungeonDepth = UnityEngine.Random.Range ((int)globalGameControls.dungeonDepthMin, (int)globalGameControls.dungeonDepthMax);
			checkboxXPermadeath.SetActive (currentCharData.permadeath == 1);
			((BoxCollider)checkboxPermadeath.GetComponent (typeof(BoxCollider))).enabled = (currentCharData.permadeath == 1);
			SetSlidersToCurrent ();
			enteredNameText.text = currentCharData.name;
			textAreaCollider.collider.enabled = false;
			sliderKnobs [0].collider.enabled = false;
			sliderKnobs [1].collider.enabled = false;
			sliderKnobs [3].collider.enabled = false;
			// Every knob renderer gets the off texture here, including the depth knob, whose
			// collider is left enabled.
			for (int i = 0; i < sliderKnobRenderers.Length; i++)
				sliderKnobRenderers [i].material.mainTexture = sliderKnobTexOff;
			buttonRandom.SetActive (false);
			for (int i = 0; i < sliderStuffDepth.Length; i++)
				sliderStuffDepth [i].SetActive (true);
		} else {
			((BoxCollider)checkboxPermadeath.GetComponent (typeof(BoxCollider))).enabled = true;
			sliderKnobs [0].collider.enabled = true;
			sliderKnobs [1].collider.enabled = true;
			sliderKnobs [3].collider.enabled = true;
			for (int i = 0; i < sliderKnobRenderers.Length; i++)
				sliderKnobRenderers [i].material.mainTexture = sliderKnobTexOn;
			buttonRandom.SetActive (true);
			textAreaCollider.collider.enabled = true;
			for (int i = 0; i < sliderStuffDepth.Length; i++)
				sliderStuffDepth [i].SetActive ((bool)GlobalGameControls.dungeonDepthSliderEnabled);
			textArea.Initiate ();
			Randomize (true);
		}
	}
	
	
	
	/// <summary>
	/// Picks a random race only from races marked unlocked. When initial is true, the colour, a
	/// depth of 16 and permadeath off are fixed instead of random.
	/// </summary>
	public void Randomize (bool initial) {
		currentCharData = new NewCharData ();
		UnityScript.Lang.Array availableRaces = new UnityScript.Lang.Array ();
		for (int i = 0; i < characterData.races.Length; i++)
			if ((bool)GlobalGameControls.racesUnlocked [i])
				availableRaces.Push (i);
		currentCharData.raceIndex = (int)availableRaces [UnityEngine.Random.Range (0, availableRaces.length)];
		currentCharData.headIndex = UnityEngine.Random.Range (0, characterData.races [currentCharData.raceIndex].texHeads.Length);
		SetHeadImage (currentCharData.raceIndex, currentCharData.headIndex);
		if (initial)
			currentCharData.colorIndex = 0;
		else
			currentCharData.colorIndex = UnityEngine.Random.Range (0, characterData.races [currentCharData.raceIndex].colors.Length);
		SetHeadColor (currentCharData.raceIndex, currentCharData.colorIndex);
		// Races 4 and 5 draw a name from the women's word list, and all other races draw from the
		// men's list.
		if (currentCharData.raceIndex == 4 || currentCharData.raceIndex == 5)
			currentCharData.name = (string)itemArrays.WordsWomen [UnityEngine.Random.Range (0, itemArrays.WordsWomen.Length)];
		else
			currentCharData.name = (string)itemArrays.WordsMen [UnityEngine.Random.Range (0, itemArrays.WordsMen.Length)];
		enteredNameText.text = currentCharData.name;
		if (!initial) {
			currentCharData.dungeonDepth = UnityEngine.Random.Range ((int)globalGameControls.dungeonDepthMin, (int)globalGameControls.dungeonDepthMax);
			if (UnityEngine.Random.value > .5f)
				currentCharData.permadeath = 1;
			else
				currentCharData.permadeath = 0;
		} else {
			currentCharData.dungeonDepth = 16;
			currentCharData.permadeath = 0;
		}
		SetSlidersToCurrent ();
	}
	

	
	
	/// <summary>
	/// Each value is turned into a 0..1 fraction and pushed through SetSliderToAmount, so the
	/// record is read back from the snapped knob. Race goes first because its case re-clamps the
	/// head and colour indices and places those knobs for the new race. For example, raceIndex 5
	/// gives raceOrderInv 1, and with 6 races that is a fraction of 1/5.
	/// </summary>
	public void SetSlidersToCurrent () {		
		SetSliderToAmount (0, (float)raceOrderInv [currentCharData.raceIndex] / (float)(characterData.races.Length - 1));
		SetSliderToAmount (1, (float)currentCharData.headIndex / (float)(characterData.races [currentCharData.raceIndex].texHeads.Length - 1));
		SetSliderToAmount (2, ((float)(currentCharData.dungeonDepth - (int)globalGameControls.dungeonDepthMin) / (float)(globalGameControls.dungeonDepthMax - globalGameControls.dungeonDepthMin)));
		SetSliderToAmount (3, (float)currentCharData.colorIndex / (float)(characterData.races [currentCharData.raceIndex].colors.Length - 1));
		checkboxXPermadeath.SetActive (currentCharData.permadeath == 1);
	}
	
	
	
	
	public void SetHeadImage (int race, int head) {
		// The head material takes the diffuse texture and a colour-alpha texture, and SetHeadColor
		// supplies the tint colour.
		headImage.renderer.material.SetTexture ("_Diffuse", characterData.races [race].texHeads [head].tex);
		headImage.renderer.material.SetTexture ("_ColorAlpha", characterData.races [race].texHeads [head].texColorAlpha);
		headText.text = characterData.races [race].texHeads [head].name;
	}
	
	
	
	
	public void SetHeadColor (int race, int colorIndex) {
		headImage.renderer.material.SetColor ("_Color", characterData.races [race].colors [colorIndex]);
	}
	
	
	
	
	/// <summary>
	/// Passing -1 as the mouse position with a real amount makes SetSliderKnob place the knob from
	/// the fraction and ignore the mouse.
	/// </summary>
	public void SetSliderToAmount (int slider, float amount) {
		SetSliderKnob (slider, -1, amount);
		SetValueFromSlider (slider);
	}
	
	
	

	/// <summary>
	/// Reads the knob's fraction back into the record and refreshes labels and the head preview.
	/// The knob is already snapped to a step by SetSliderKnob, so the result is always a whole
	/// step.
	/// </summary>
	public void SetValueFromSlider (int slider) {
		float knobPosPercent = sliderKnobs [slider].transform.localPosition.x / sliderMaxX;
		switch (slider) {
		case 0:
			// Multiplying by (count - 0.5001) and rounding recovers the step. With 6 races, step 3
			// is a fraction of 0.6, and 0.6 × 5.4999 = 3.29994, which rounds to 3; raceOrder[3] is
			// race 2.
			currentCharData.raceIndex = raceOrder [(int)Mathf.RoundToInt ((float)((float)knobPosPercent * (characterData.races.Length - .5001f)))];
			// The "#" format prints nothing for zero, but the +1 keeps the shown number at 1 or
			// above.
			sliderTexts [0].text = (raceOrderInv [currentCharData.raceIndex] + 1).ToString ("#");
			buttonStart.SetActive ((bool)GlobalGameControls.racesUnlocked [currentCharData.raceIndex]);
			buttonFrontStart.SetActive ((bool)GlobalGameControls.racesUnlocked [currentCharData.raceIndex]);
			buttonStartText.SetActive ((bool)GlobalGameControls.racesUnlocked [currentCharData.raceIndex]);
			// A locked race hides all three start controls, blanks the head and its labels, and
			// disables the head and colour knobs. Renderer 0, the race knob, stays on so the
			// player can move away.
			if ((bool)!GlobalGameControls.racesUnlocked [currentCharData.raceIndex]) {
				headImage.renderer.material.SetTexture ("_Diffuse", lockedHeadTex);
				headImage.renderer.material.SetTexture ("_ColorAlpha", colorAlphaEmpty);
				headText.text = String.Empty;
				sliderTexts [1].text = string.Empty;
				sliderTexts [3].text = string.Empty;
				raceName.text = "Locked";
				sliderKnobs [1].collider.enabled = false;
				sliderKnobs [3].collider.enabled = false;
				for (int i = 1; i < sliderKnobRenderers.Length; i++)
					sliderKnobRenderers [i].material.mainTexture = sliderKnobTexOff;
			} else {
				sliderKnobs [1].collider.enabled = true;
				sliderKnobs [3].collider.enabled = true;
				for (int i = 1; i < sliderKnobRenderers.Length; i++)
					sliderKnobRenderers [i].material.mainTexture = sliderKnobTexOn;
				raceName.text = characterData.races [currentCharData.raceIndex].name;
				// Head and colour indices carried over from the previous race are reset to 0 if
				// the new race has fewer entries.
				if ((int)currentCharData.headIndex >= (int)characterData.races [currentCharData.raceIndex].texHeads.Length)
					currentCharData.headIndex = 0;
				SetHeadImage ((int)currentCharData.raceIndex, (int)currentCharData.headIndex);
				sliderTexts [1].text = (currentCharData.headIndex + 1).ToString ("#");
				if ((int)currentCharData.colorIndex >= (int)characterData.races [currentCharData.raceIndex].colors.Length)
					currentCharData.colorIndex = 0;
				SetHeadColor ((int)currentCharData.raceIndex, (int)currentCharData.colorIndex);
				sliderTexts [3].text = (currentCharData.colorIndex + 1).ToString ("#");
				if ((int)characterData.races [currentCharData.raceIndex].texHeads.Length > 1)
					SetSliderKnob (1, -1, (float)((float)currentCharData.headIndex / ((float)characterData.races [currentCharData.raceIndex].texHeads.Length - .5001f)));
				else
					SetSliderKnob (1, -1, 0);
				if ((int)characterData.races [currentCharData.raceIndex].colors.Length > 1)
					SetSliderKnob (3, -1, (float)((float)currentCharData.colorIndex / ((float)characterData.races [currentCharData.raceIndex].colors.Length - .5001f)));
				else
					SetSliderKnob (3, -1, 0);
			}
			break;
		case 1:
			currentCharData.headIndex = Mathf.RoundToInt ((float)((float)knobPosPercent * (characterData.races [currentCharData.raceIndex].texHeads.Length - .5001f)));
			sliderTexts [1].text = (currentCharData.headIndex + 1).ToString ("#");
			SetHeadImage (currentCharData.raceIndex, currentCharData.headIndex);
			break;
		case 2:
			// A knob at the very end of the depth slider means an infinite dungeon, stored as
			// depth -1 and shown as "XX".
			if (Mathf.Approximately (knobPosPercent, 1)) {
				currentCharData.dungeonDepth = -1;
				sliderTexts [2].text = "XX";
			} else {
				currentCharData.dungeonDepth = (int)Mathf.RoundToInt ((float)((float)knobPosPercent * (globalGameControls.dungeonDepthMax - globalGameControls.dungeonDepthMin) + (int)globalGameControls.dungeonDepthMin));
				sliderTexts [2].text = currentCharData.dungeonDepth.ToString ("#");
			}
			SetDungeonDepthRating ((int)currentCharData.dungeonDepth);
			break;
		case 3:
			currentCharData.colorIndex = Mathf.RoundToInt ((float)((float)knobPosPercent * (characterData.races [currentCharData.raceIndex].colors.Length - .5001f)));
			sliderTexts [3].text = (currentCharData.colorIndex + 1).ToString ("#");
			SetHeadColor (currentCharData.raceIndex, currentCharData.colorIndex);
			break;
		}
	}
	
	
	
	
	/// <summary>
	/// When amount is above -1000 it is used directly as the fraction. Otherwise the mouse x is
	/// clamped between sliderMaxX and 0 and divided by sliderMaxX. Update passes -2000 to take the
	/// mouse path. Each case then snaps the fraction to the slider's discrete steps before the knob
	/// is moved.
	/// </summary>
	public void SetSliderKnob (int slider, float mousePos, float amount) {
		float value;
		value = Mathf.Clamp (mousePos, sliderMaxX, 0);
		if (amount > -1000) {
			value = amount;
		} else {
			value = (float)value / sliderMaxX;
		}
		switch (slider) {
		case 0:
			value = Mathf.RoundToInt ((float)(value * (characterData.races.Length - 1)));
			value = (float)value / (float)(characterData.races.Length - 1);
			break;
		case 1:
			// A race with a single head has no steps to divide by, so the knob is pinned at 0.
			if ((int)characterData.races [currentCharData.raceIndex].texHeads.Length > 1) {
				value = Mathf.RoundToInt ((float)(value * (characterData.races [currentCharData.raceIndex].texHeads.Length - 1)));
				value = (float)value / (float)(characterData.races [currentCharData.raceIndex].texHeads.Length - 1);
			} else
				value = 0;
			break;
		case 2:
			// The depth knob snaps to multiples of 1 / dungeonDepthMax.
			value = Mathf.RoundToInt ((float)(value * (globalGameControls.dungeonDepthMax)));
			value = (float)value / (float)globalGameControls.dungeonDepthMax;
			break;
		case 3:
			if ((int)characterData.races [currentCharData.raceIndex].colors.Length > 1) {
				value = Mathf.RoundToInt ((float)(value * (characterData.races [currentCharData.raceIndex].colors.Length - 1)));
				value = (float)value / (float)(characterData.races [currentCharData.raceIndex].colors.Length - 1);
			} else
				value = 0;
			break;
		}
		float knobPosX = (float)(value * sliderMaxX);
		Vector3 tempKnobPos;
		tempKnobPos = sliderKnobs [slider].transform.localPosition;
		tempKnobPos.x = knobPosX;
		sliderKnobs [slider].transform.localPosition = tempKnobPos;
	}
	
	
	
	
	public void SetDungeonDepthRating (int depth) {
		// Infinite depth stores bracket -1, which the start button later checks, and uses material
		// slot 9, so depthTextMaterials needs at least ten entries.
		if (depth == -1) {
			dungeonDepthRatingText.text = "Infinite";
			dungeonDepthRatingText.material = depthTextMaterials [9];
			currentCharData.depthBracket = -1;
		} else {
			// The depth's position between min and max is scaled to 0..6 and rounded. A depth
			// exactly halfway gives 0.5 × 6 = 3, which is "Deep".
			int depthBracket = Mathf.RoundToInt ((float)(((float)(depth - (int)globalGameControls.dungeonDepthMin) / ((float)globalGameControls.dungeonDepthMax - (float)globalGameControls.dungeonDepthMin)) * (float)depthBrackets));
			currentCharData.depthBracket = depthBracket;
			switch (depthBracket) {
			case 0:
				dungeonDepthRatingText.text = "Small";
				break;
			case 1:
				dungeonDepthRatingText.text = "Medium";
				break;
			case 2:
				dungeonDepthRatingText.text = "Large";
				break;
			case 3:
				dungeonDepthRatingText.text = "Deep";
				break;
			case 4:
				dungeonDepthRatingText.text = "Frightening";
				break;
			case 5:
				dungeonDepthRatingText.text = "Marathon";
				break;
			case 6:
				dungeonDepthRatingText.text = "Infernal";
				break;
			}
			dungeonDepthRatingText.material = depthTextMaterials [depthBracket];
		}
	}

	
	
	
	public void TogglePermadeath () {
		if (currentCharData.permadeath == 1)
			currentCharData.permadeath = 0;
		else
			currentCharData.permadeath = 1;
		checkboxXPermadeath.SetActive (currentCharData.permadeath == 1);
	}
	
	
	
	
	/// <summary>
	/// Only the objective is random, and the other background fields get fixed words.
	/// </summary>
	public void SetRandomBackgroundWords () {
		currentCharData.homeland = "Ool";
		currentCharData.nemesis = "Bindrick";
		currentCharData.father = "Rickhelm";
		currentCharData.mother = "Ava";
		currentCharData.objective = (string)itemArrays.WordsObjectives [UnityEngine.Random.Range (0, itemArrays.WordsObjectives.Length)];
		currentCharData.dungeonName = "Slasher's Keep";
	}

	
	
	int frameTimer;
	int clickInterval = 4;
	float previousSliderPosX;
	
	
	/// <summary>
	/// A mouse-down on a layer-19 collider either starts a knob drag or triggers a button. A held
	/// button moves the dragged knob, and a release ends the drag.
	/// </summary>
	public void Update () {
		Ray ray = hUDCam.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit = new RaycastHit ();
		if (Input.GetMouseButtonDown (0) && Physics.Raycast (ray, out hit, 1000, layerMask)) {
			GameObject clickedButton = hit.transform.gameObject;
			if (clickedButton.CompareTag ("sliderKnob")) {
				for (int i = 0; i < sliderKnobs.Length; i++)
					if (clickedButton == sliderKnobs [i])
						draggedSlider = i;
			} else {
				if (clickedButton == buttonStart) {
					// Clicks on start are ignored while the selected race is locked.
					if (!(bool)GlobalGameControls.racesUnlocked [currentCharData.raceIndex])
						return;
					
					// The name is read from the on-screen text at start time, so edits made
					// through the text area are kept.
					currentCharData.name = enteredNameText.text;
					// With the depth slider disabled, the slider's depth is replaced by the
					// default depth and bracket 0. The infinite-depth achievement is only checked
					// when the slider is enabled.
					if (!(bool)GlobalGameControls.dungeonDepthSliderEnabled) {
						currentCharData.dungeonDepth = (int)globalGameControls.defaultDungeonDepth;
						currentCharData.depthBracket = 0;
					} else if (currentCharData.depthBracket == -1)
						globalGameControls.cheever.Unlock (Cheeve.ACH_INFINITESTART_1_15);
			
					SetRandomBackgroundWords ();
					Camera.main.gameObject.audio.PlayOneShot ((AudioClip)globalGameControls.sounds.menuButton);
					if ((bool)globalGameControls.forceBossRoom)
						currentCharData.storyProgress = 9;
					// MainMenu receives the result of Clone rather than currentCharData itself.
					mainMenuFunctions.StartCoroutine (mainMenuFunctions.StartGame (currentCharData.Clone ()));
				} else if (clickedButton == buttonRandom) {
					Randomize (false);
					Camera.main.gameObject.audio.PlayOneShot ((AudioClip)globalGameControls.sounds.menuButton);
				} else if (clickedButton == buttonBack) {
					// Clearing the veteran flag makes the next Initialize take the fresh,
					// randomized path.
					GlobalGameControls.doingVeteranStart = false;
					mainMenuFunctions.HideCharacterCreation ();
					Camera.main.gameObject.audio.PlayOneShot ((AudioClip)globalGameControls.sounds.menuButton);
				} else if (clickedButton == checkboxPermadeath)
					TogglePermadeath ();
			}
		}
		if (Input.GetMouseButton (0)) {
			if (draggedSlider != -1) {
				// The mouse is converted to the knob parent's local space so its x can be compared
				// with the 0..sliderMaxX range.
				mousePos = sliderKnobs [(int)draggedSlider].transform.parent.InverseTransformPoint (hUDCam.ScreenToWorldPoint (Input.mousePosition));
				SetSliderKnob (draggedSlider, mousePos.x, -2000);
				SetValueFromSlider (draggedSlider);
			}
		} else if (Input.GetMouseButtonUp (0))
			draggedSlider = -1;
	}
	
	
	/// <summary>
	/// Counts fixed steps during a drag and plays a tick only after at least clickInterval steps
	/// and only if the knob moved since the previous step, so ticks are spaced at least four steps
	/// apart. The counter is not reset while the knob is still, so the first move after a pause
	/// ticks at once.
	/// </summary>
	public void FixedUpdate () {
		if (draggedSlider != -1) {
			frameTimer++;
			if (frameTimer >= clickInterval) {
				if (sliderKnobs [draggedSlider].transform.localPosition.x != previousSliderPosX) {
					frameTimer = 0;
					if (Input.GetAxis ("Mouse X") != 0)
						Camera.main.gameObject.audio.PlayOneShot ((AudioClip)globalGameControls.sounds.menuSlider);
				}
			}
			previousSliderPosX = sliderKnobs [draggedSlider].transform.localPosition.x;
		}
	}
	
}
