/*
 * Lists savegame files from the persistent data folder in a menu of five visible rows, and loads
 * or deletes the one the player clicks. UpdateList scans the folder and classifies each file by
 * its stored gameVersion. It then fills each row's head, texts, badges and button texture, with
 * readHead offsetting rows into the file list. Each frame, Update raycasts from the HUD camera:
 * clicks go to back, scroll, LoadSlot or the delete prompt, and hovers go to a pop-up scroll
 * describing the row. fileNames and savegameStates must stay index-aligned.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class LoadGameMenu : MonoBehaviour
{
	public GameObject loadGameTextParent;
	public Texture2D[] buttonTexByState;
	public Renderer[] buttonRenderersBySlot;
	/// <summary>
	/// Holds 0, 1 or 2 per file, in the same order as fileNames: 0 loads as is, 1 needs a new
	/// floor, 2 cannot be loaded; the value also indexes buttonTexByState.
	/// </summary>
	private Array savegameStates;
	public GameObject buttonBack;
	public Camera hUDCam;
	public GlobalGameControls gGC;
	public MainMenu mainMenuFunctions;
	public SaveLoad saveLoad;
	public MessageText messageText;
	public CharacterData characterData;
	public GameObject buttonUp;
	public GameObject buttonDown;
	public GUIText[] charNameTexts;
	public GameObject[] charHeads;
	public GUIText[] levelTexts;
	public GUIText[] floorTexts;
	public GameObject[] slotTextParents;
	public GameObject[] slotParents;

	public GameObject[] buttonsLoad;

	public GameObject[] buttonsDelete;

	public Transform[] badgeBaseTransforms;
	public GameObject[] badgePrefabs;
	public GameObject badgePrefabPermadeath;

	/// <summary>
	/// Number of rows the menu shows; every per-slot array is indexed 0 to slotAmount-1.
	/// </summary>
	private int slotAmount = 5;
	private int slotsInUse;

	private Array fileNames;

	private float badgeDisplacement = 0.1f;

	/// <summary>
	/// Index in fileNames of the file shown in the top row; visible row s maps to file readHead +
	/// s.
	/// </summary>
	public int readHead;

	/// <summary>
	/// Set while a load runs so further clicks are ignored.
	/// </summary>
	private bool blockClicking;

	/// <summary>
	/// A visible row index, not a file index; DeleteSlot adds readHead.
	/// </summary>
	private int deleteThisSlot;
	public GameObject surePrompt;

	private Vector3 mousePos;

	private int layerMask = 524288;
	public PopUpScroll popUpScroll;

	/// <summary>
	/// True while the hover pop-up is shown; specialPopUp holds its PopUpType as an int, or -1 when
	/// none.
	/// </summary>
	private bool mouseEnterTrigger;
	private int specialPopUp;
	private int previousSpecialPopUp = -1;

	public virtual void Start()
	{
	}

	public virtual void OnEnable()
	{
		blockClicking = false;
	}

	/// <summary>
	/// Rebuilds both lists from disk on every call, so it also serves as the refresh after
	/// scrolling or deleting.
	/// </summary>
	public virtual void UpdateList()
	{
		if (fileNames != null) fileNames.Clear();
		fileNames = new Array();
		savegameStates = new Array();

		var pathEntry = new System.IO.DirectoryInfo(Application.persistentDataPath);
		int i = 0;
		var files = pathEntry.GetFiles();
		string fileEntry = null;
		for (int f = 0; f < files.Length; f++)
		{
			// Contains rather than equality, so any extension holding fileExtension passes; files
			// without a gameVersion tag are then skipped with a log line.
			if (files[f].Extension.Contains(saveLoad.fileExtension))
			{
				fileEntry = files[f].Name;
				if (ES2.Exists((fileEntry + "?tag=gameVersion")))
				{
					fileNames.Push(fileEntry);
					var _version = ES2.Load<float>((fileEntry + "?tag=gameVersion"));

					// Example with lastCompatibleVersion 1.0, gameVersion 1.5 and
					// needsNewFloorFromThisVersionDown 1.2: a file at 1.1 gets 1, 1.3 gets 0, 1.5
					// gets 0, and 0.9 or 1.6 gets 2.
					if (_version >= gGC.lastCompatibleVersion && _version < gGC.gameVersion)
					{
						if ((_version <= gGC.needsNewFloorFromThisVersionDown))
							savegameStates.Push(1); // older game version that needs a new floor
						else
							savegameStates.Push(0); // load older game version with no problems
					}
					else if (_version == gGC.gameVersion)
					{
						savegameStates.Push(0); // load same game version with no problems
					}
					else
					{
						savegameStates.Push(2); // savegame version is not compatible, must start new game
					}
				}
				else
				{
					print((fileEntry + " is not a valid Slasher's Keep savegame."));
				}
			}
		}
		slotsInUse = fileNames.length;
		// Arrows appear only when there are more files than rows and room to move that way; with 7
		// files readHead runs 0 to 2.
		buttonUp.SetActive(slotsInUse > slotAmount && readHead > 0);
		buttonDown.SetActive(slotsInUse > slotAmount && readHead < slotsInUse - slotAmount);
		// Hides every row and destroys its old badges before the visible ones are refilled.
		for (i = 0; i < (slotAmount); i++)
		{
			slotTextParents[i].SetActive(false);
			slotParents[i].SetActive(false);
			var tr = ((Transform)(badgeBaseTransforms[i]));
			var childEnumerator = tr.GetEnumerator();
			while (childEnumerator.MoveNext())
			{
				var t = ((Transform)(childEnumerator.Current));
				Destroy(((t)).gameObject);
			}
		}
		// Shows only as many rows as there are files, e.g. 3 of 5 for three files.
		for (i = 0; i < (Mathf.Clamp(slotAmount, 0, slotsInUse)); i++)
		{
			slotTextParents[i].SetActive(true);
			slotParents[i].SetActive(true);
		}

		if (slotsInUse == 0)
		{
			messageText.SpawnNoticeText("NO SAVEGAMES FOUND.", 100);
		}
		else
		{
			int g; // set to floor number
			int readSlot; // for readHead
			int j; // for icon loop
			GameObject newBadge = null;
			for (i = 0; i < (Mathf.Clamp(slotAmount, 0, slotsInUse)); i++)
			{
				readSlot = readHead + i;
				// The int at c.rI picks the race, c.hD its head texture and c.cI its color.
				charHeads[i].renderer.material.SetTexture("_Diffuse", characterData.races[ES2.Load<int>((fileNames[readSlot] + "?tag=c.rI"))].texHeads[ES2.Load<int>((fileNames[readSlot] + "?tag=c.hD"))].tex);
				charHeads[i].renderer.material.SetTexture("_ColorAlpha", characterData.races[ES2.Load<int>((fileNames[readSlot] + "?tag=c.rI"))].texHeads[ES2.Load<int>((fileNames[readSlot] + "?tag=c.hD"))].texColorAlpha);
				charHeads[i].renderer.material.SetColor("_Color", characterData.races[ES2.Load<int>((fileNames[readSlot] + "?tag=c.rI"))].colors[ES2.Load<int>((fileNames[readSlot] + "?tag=c.cI"))]);
				charNameTexts[i].text = ES2.Load<string>((fileNames[readSlot] + "?tag=c.n"));
				levelTexts[i].text = "Level " + ES2.Load<int>((fileNames[readSlot] + "?tag=c.l"));
				// When w.pr.fH is true the floor counts from w.pr.h: h 10 and c.f 3 gives "Floor
				// #7 of 10"; otherwise c.f is shown directly.
				if (ES2.Load<bool>((fileNames[readSlot] + "?tag=w.pr.fH")))
				{
					g = ((int)(ES2.Load<int>((fileNames[readSlot] + "?tag=w.pr.h"))) - ((int)(ES2.Load<int>((fileNames[readSlot] + "?tag=c.f")))));
					floorTexts[i].text = "Floor #" + g + " of " + ((int)(ES2.Load<int>((fileNames[readSlot] + "?tag=w.pr.h"))));
				}
				else
				{
					g = ((int)(ES2.Load<int>((fileNames[readSlot] + "?tag=c.f"))));
					floorTexts[i].text = "Floor #" + g + " from the bottom";
				}
				j = 0;
				// first off, display permadeath
				if (ES2.Load<bool>((fileNames[readSlot] + "?tag=c.pD")))
				{
					// The permadeath badge sits at the base position itself; victory badges start
					// one step to its left.
					newBadge = ((GameObject)(Instantiate(badgePrefabPermadeath, badgeBaseTransforms[i].position, badgeBaseTransforms[i].rotation)));
					newBadge.transform.parent = badgeBaseTransforms[i];
				}
				// now display victories
				for (j = 0; j < (ES2.Load<int>((fileNames[readSlot] + "?tag=c.vL"))); ++j)
				{
					// Victory j goes badgeDisplacement*(j+1) left of the base, so 0.1, 0.2 and on;
					// its stored value minus one picks the prefab, clamped into range, so 0 and 1
					// both give the first.
					newBadge = ((GameObject)(Instantiate(badgePrefabs[Mathf.Clamp((ES2.Load<int>((fileNames[readSlot] + "?tag=c.vDB[" + j + "]"))) - 1, 0, badgePrefabs.Length - 1)], badgeBaseTransforms[i].position + new Vector3(-badgeDisplacement * (j + 1), 0f, 0f), badgeBaseTransforms[i].rotation)));
					newBadge.transform.parent = badgeBaseTransforms[i];
				}
				buttonRenderersBySlot[i].material.mainTexture = buttonTexByState[((int)(savegameStates[readSlot]))];
			}
		}
	}

	/// <summary>
	/// Takes a visible row index and adds readHead to reach the file.
	/// </summary>
	public virtual IEnumerator LoadSlot(int slotPrelim)
	{
		var slot = readHead + slotPrelim;
		if ((int)savegameStates[slot] == 2)
		{
			messageText.SpawnNoticeText("INVALID SAVEGAME VERSION.", 100);
			yield break;
		}
		blockClicking = true;
		string fileName = (string)fileNames[slot];
		if (!ES2.Exists((fileName + "?tag=gameVersion")))
		{
			print((fileName + " not found or invalid."));
			blockClicking = false;
			yield break;
		}
		else if (ES2.Load<int>((fileName + "?tag=c.cEd")) > 0) // veteran
		{
			// A positive c.cEd sends the file to character creation instead of loading it.
			print("Veteran character selected");
			gGC.CloseLoadGameAndOpenCharCreationForVet(fileName);
			yield break;
		}
		else
		{
			var ver = ES2.Load<float>((fileName + "?tag=gameVersion"));
			// Same range as state 1 in UpdateList; raises the static flag for such files.
			if ((ver < gGC.gameVersion && ver <= gGC.needsNewFloorFromThisVersionDown))
			{
				GlobalGameControls.mustMakeNewFloorForOldSavegame = true;
			}
			// Hides the hover pop-up and menu text and shows the HUD and loading screen before
			// loading.
			StopScrollDrag();
			loadGameTextParent.SetActive(false);
			gGC.hUD.SetActive(true);
			gGC.loadingScreen.SetActive(true);
			// Two end-of-frame waits let frames finish with the loading screen active before
			// LoadFromFile starts; the coroutine resumes only after that load completes.
			yield return new WaitForEndOfFrame();

			yield return new WaitForEndOfFrame();
			yield return StartCoroutine(saveLoad.LoadFromFile(fileName));
			blockClicking = false;
			gGC.loadingScreen.SetActive(false);
			mainMenuFunctions.StartGameFromLoadGameExtra(saveLoad.GetActiveNewCharData());
		}
	}

	public virtual void DeleteSelectedSlot()
	{
		DeleteSlot(deleteThisSlot);
	}

	/// <summary>
	/// Deletes the file behind the visible row, then returns to the top, since the list shrinks and
	/// the old offset could point past it.
	/// </summary>
	public virtual void DeleteSlot(int slot)
	{
		var readSlot = readHead + slot;
		ES2.Delete((string)fileNames[readSlot]);
		readHead = 0;
		UpdateList();
	}

	/// <summary>
	/// Stores the row so DeleteSelectedSlot can act on it later, hides fixed text entries and opens
	/// prompt 2.
	/// </summary>
	public virtual void ShowSurePromptDel(int slotToDel)
	{
		SetTextBehindSurePromptActive(false);
		deleteThisSlot = slotToDel;
		mainMenuFunctions.ShowSurePrompt(2);
	}

	/// <summary>
	/// Toggles a fixed set of row texts; ShowSurePromptDel passes false.
	/// </summary>
	public virtual void SetTextBehindSurePromptActive(bool state)
	{
		levelTexts[2].gameObject.SetActive(state);
		levelTexts[3].gameObject.SetActive(state);
		floorTexts[1].gameObject.SetActive(state);
		floorTexts[2].gameObject.SetActive(state);
		floorTexts[3].gameObject.SetActive(state);
		charNameTexts[2].gameObject.SetActive(state);
		charNameTexts[3].gameObject.SetActive(state);

	}

	/// <summary>
	/// Matches by parent, so the load and delete buttons under one row parent give the same index;
	/// returns -1 when none matches.
	/// </summary>
	public virtual int GetSlotByBtnObj(GameObject btnObj)
	{
		for (var s = 0; s < buttonsLoad.Length; s++)
			if (btnObj.transform.parent == buttonsLoad[s].transform.parent)
				return s;
		print("slot not found");
		return -1;
	}

	public virtual void Update()
	{
		Ray ray_;
		ray_ = hUDCam.ScreenPointToRay(Input.mousePosition);
		RaycastHit ro_;
		// Clicks count only when the sure prompt is hidden and no load is running.
		if ((Input.GetMouseButtonDown(0))
		    && (!surePrompt.activeInHierarchy)
		    && (!blockClicking))
		{
			if ((Physics.Raycast(ray_, out ro_, 1000f, layerMask)))
			{
				GameObject hObj;
				hObj = ro_.transform.gameObject;
				var GO = hObj;

				// This chain and the tag chain below are separate ifs, so a hit object is checked
				// against both.
				if ((GO == buttonBack))
				{
					mainMenuFunctions.HideLoadGame();
					Camera.main.gameObject.audio.PlayOneShot(gGC.sounds.menuButton);
				}
				else if ((GO == buttonUp))
				{
					// Mathf.Clamp applies min before max, so with 3 files max is -2 and Clamp(1,
					// 0, -2) gives -2, which the next check resets to 0.
					readHead = Mathf.Clamp((readHead - 1), 0, slotsInUse - slotAmount);
					if (readHead < 0) readHead = 0;
					UpdateList();
					Camera.main.gameObject.audio.PlayOneShot(gGC.sounds.menuButton);
				}
				else if ((GO == buttonDown))
				{
					readHead = Mathf.Clamp((readHead + 1), 0, slotsInUse - slotAmount);
					if (readHead < 0) readHead = 0;
					UpdateList();
					Camera.main.gameObject.audio.PlayOneShot(gGC.sounds.menuButton);
				}
				if (hObj.gameObject.CompareTag("btLoadSlot"))
				{
					Camera.main.gameObject.audio.PlayOneShot(gGC.sounds.menuButton);
					StartCoroutine(LoadSlot(GetSlotByBtnObj(hObj)));
				}
				else if (hObj.gameObject.CompareTag("btDelSlot"))
				{
					Camera.main.gameObject.audio.PlayOneShot(gGC.sounds.menuButton);
					ShowSurePromptDel(GetSlotByBtnObj(hObj));
				}
			}
		}
		else
		{
			// Without a click, hovering uses a two-layer mask: load rows show a state-dependent
			// pop-up, delete buttons the delete pop-up, anything else closes it.
			if (!surePrompt.activeInHierarchy)
				if ((Physics.Raycast(ray_, out ro_, 1000f, (524288 | 1048576))))
					if (ro_.transform.gameObject.CompareTag("btLoadSlot"))
						StartSpecialScrollDrag(GetSlotByBtnObj(ro_.transform.gameObject));
					else if (ro_.transform.gameObject.CompareTag("btDelSlot"))
						StartSpecialScrollDrag(-1);
					else
						StopScrollDrag();
				else
					StopScrollDrag();
			// Recorded every non-click frame so StartSpecialScrollDrag can spot a change of pop-up
			// type between frames.
			previousSpecialPopUp = specialPopUp;
		}
	}

	/// <summary>
	/// A negative slotPrelim selects the delete pop-up; otherwise the file's state picks the load
	/// pop-up.
	/// </summary>
	public virtual void StartSpecialScrollDrag(int slotPrelim)
	{
		var slot = readHead + slotPrelim;
		var ptype = default(PopUpType);
		if (slotPrelim >= 0)
		{
			object state = savegameStates[slot];
			if (Equals(state, 0))
			{
				ptype = PopUpType.loadSlotV;
			}
			else if (Equals(state, 1))
			{
				ptype = PopUpType.loadSlotMMN;
			}
			else if (Equals(state, 2))
			{
				ptype = PopUpType.loadSlotIV;
			}
		}
		else
		{
			ptype = PopUpType.delSlot;
		}
		// The first hover opens the pop-up attached to the mouse; later frames with the same type
		// leave it alone.
		if (!mouseEnterTrigger)
		{
			popUpScroll.EnableScrolls();
			PopUpScroll.attachedToMouse = true;
			popUpScroll.SimpleText(ptype);
			mouseEnterTrigger = true;
			specialPopUp = ((int)(ptype));
		}
		// Moving straight from one type to another, such as from a state-0 row to a delete button,
		// closes and reopens the pop-up with the new text.
		if ((previousSpecialPopUp != ((int)(ptype))) && (previousSpecialPopUp != -1))
		{
			popUpScroll.DisableScrolls();
			popUpScroll.EnableScrolls();
			popUpScroll.SimpleText(ptype);
			specialPopUp = ((int)(ptype));
		}
	}

	/// <summary>
	/// Acts only while a pop-up is open, so calling it every frame is harmless; -1 makes the next
	/// hover count as new.
	/// </summary>
	public virtual void StopScrollDrag()
	{
		if (mouseEnterTrigger)
		{
			PopUpScroll.attachedToMouse = false;
			popUpScroll.DisableScrolls();
			mouseEnterTrigger = false;
			specialPopUp = -1;
		}
	}
}
