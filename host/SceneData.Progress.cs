// The inspector data of the game scene for the crafting sheet, the level-up panel and the skill book (see SceneData.cs):
// - Crafting.Update picks the sheet's buttons, list slots and parts with the HUD camera on layers 19/20; a list slot is
//   known by its parent (craftingListButtons[0]'s), a part on the sheet by its grandparent (craftingSpaceObjectsParent),
//   so the parts hang as craftingSpaceObjectsParent > craftingXSprite > craftingXSpriteActual. The name prompt is a
//   TextArea (a field to click, then typing) with its text in namePromptText.
// - LvlUpPanel and SkillButtonHandler each have a "buttonConfirm": the panel's is its own, on layer 19 with the HUD
//   camera; the skill book picks its + / - / confirm, its tree tabs (tag "buttonAD", ButtonTargeter.tree) and its skill
//   icons (copies of skillIconPrefab, tag "buttonSkill") with skillIconCam on layer 20 (trees 0..5; 3 is the racial one,
//   shown by its icon).
using System.Linq;
using UnityEngine;

public static partial class SceneData
{
	const int UberHUD = 20;

	// an object the scene holds already, moved onto a layer in front of the HUD camera at (x, y), `size` wide, under `parent`
	static GameObject Put(GameObject go, Transform parent, float x, float y, float size, int layer = HUD)
	{
		go.transform.parent = parent;
		go.layer = layer;
		go.transform.position = hudCam.TransformPoint(new Vector3(x, y, 10));
		go.transform.localScale = Vector3.one * size / Scale(parent);
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box != null)
		{
			box.size = Vector3.one;
		}
		return go;
	}

	static void Progress()
	{
		KeyboardInterface k = Get<KeyboardInterface>();
		Crafting c = Get<Crafting>();
		if (k != null && c != null && hudCam != null)
		{
			Transform sheet = k.craftingSheet.transform;
			Put(sheet.gameObject, k.transform, 3.5f, 2.2f, 1, HUD);
			Object.Destroy(sheet.GetComponent<BoxCollider>());
			// the green and the red button over the button's plain backing
			Put(c.craftButton, sheet, 2.5f, 0.8f, 0.4f, 0);
			Put(c.craftButtonGreen, sheet, 2.5f, 0.8f, 0.4f);
			Put(c.craftButtonRed, sheet, 2.5f, 0.8f, 0.4f);
			Transform slots = Parent(null, "craftingListSlots", sheet);
			for (int i = 0; i < c.craftingListButtons.Length; i++)
			{
				Put(c.craftingListButtons[i], slots, 5.5f, 3.8f - i * 0.32f, 0.3f);
				Put(c.craftingListButtonBackings[i], sheet, 5.5f, 3.8f - i * 0.32f, 0.3f, 0);
				Put(c.availableGfx[i], sheet, 5.5f, 3.8f - i * 0.32f, 0.3f, 0);
			}
			Put(c.craftingListUp, sheet, 6.1f, 3.8f, 0.3f);
			Put(c.craftingListDown, sheet, 6.1f, 0.6f, 0.3f);
			Transform space = Put(c.craftingSpaceObjectsParent, sheet, 3.5f, 2.6f, 1, 0).transform;
			Object.Destroy(space.GetComponent<BoxCollider>());
			(GameObject sprite, GameObject actual)[] parts =
			{
				(c.craftingLongbladeSprite, c.craftingLongbladeSpriteActual), (c.craftingShortbladeSprite, c.craftingShortbladeSpriteActual),
				(c.craftingShaftSprite, c.craftingShaftSpriteActual), (c.craftingMaceHeadSprite, c.craftingMaceHeadSpriteActual),
				(c.craftingAxeHeadSprite, c.craftingAxeHeadSpriteActual)
			};
			foreach (var (sprite, actual) in parts)
			{
				Put(sprite, space, 3.5f, 2.6f, 1, 0);
				Put(actual, sprite.transform, 3.5f, 2.6f, 0.6f);
			}
			// the name prompt (a text area of its own, not the character creation's): the field to click and type in, its
			// text, OK and Cancel
			c.namePrompt = new GameObject("namePrompt");
			c.namePrompt.SetActive(false);
			Put(c.namePrompt, sheet, 3.5f, 1.5f, 1, 0);
			Put(c.namePromptText, c.namePrompt.transform, 3.5f, 1.5f, 0.3f, 0);
			TextArea field = c.namePrompt.AddComponent<TextArea>();
			field.globalFunctions = c.gameObject;
			field.hUDCam = hudCam.GetComponent<Camera>();
			field.areaCollider = Ui("craftingNameField", c.namePrompt.transform, 3.5f, 1.5f, 0.6f).GetComponent<Collider>();
			field.gUIText = c.namePromptText.GetComponent<GUIText>();
			field.backing = Parent(null, "craftingNameBacking", c.namePrompt.transform).gameObject;
			Put(c.promptButtonOK, c.namePrompt.transform, 3.1f, 1, 0.3f);
			Put(c.promptButtonCancel, c.namePrompt.transform, 3.9f, 1, 0.3f);
			Put(c.disassemblePrompt, sheet, 3.5f, 3.5f, 1, 0);
			Object.Destroy(c.disassemblePrompt.GetComponent<BoxCollider>());
			Put(c.promptButtonDisassemble, c.disassemblePrompt.transform, 3.1f, 3.5f, 0.3f);
			Put(c.promptButtonCancelDisassemble, c.disassemblePrompt.transform, 3.9f, 3.5f, 0.3f);
			c.namePrompt.SetActive(false);
			c.namePromptText.SetActive(false);
			c.disassemblePrompt.SetActive(false);
		}
		LvlUpPanel panel = Get<LvlUpPanel>();
		SkillButtonHandler book = Get<SkillButtonHandler>();
		if (panel != null && book != null && hudCam != null)
		{
			panel.buttonConfirm = Ui("buttonConfirm", panel.transform, -0.5f, 1, 0.4f);
			// the book stands at the HUD camera, so that its icon camera (scrolled by its local y) sees what the HUD camera does
			Transform bookT = book.transform;
			bookT.parent = k != null ? k.transform : hudCam;
			bookT.position = hudCam.position;
			bookT.rotation = hudCam.rotation;
			Object.Destroy(book.GetComponent<BoxCollider>());
			Camera icons = book.skillIconCam;
			Camera hud = hudCam.GetComponent<Camera>();
			icons.transform.parent = hudCam;
			icons.transform.localPosition = Vector3.zero;
			icons.transform.localRotation = Quaternion.identity;
			icons.orthographic = hud.orthographic;
			icons.orthographicSize = hud.orthographicSize;
			icons.cullingMask = 1 << UberHUD;
			icons.depth = hud.depth + 1;
			icons.transform.parent = bookT;
			// the book's + / - / confirm are its own (the scene's buttons of those names are laid out on the HUD layer)
			foreach (GameObject old in new[] { book.buttonPlus, book.buttonMinus, book.buttonConfirm })
			{
				Object.DestroyImmediate(old);
			}
			book.buttonPlus = Put(Ui("buttonPlus", bookT, 0, 0, 1), bookT, 5, -0.6f, 0.3f, UberHUD);
			book.buttonMinus = Put(Ui("buttonMinus", bookT, 0, 0, 1), bookT, 5.4f, -0.6f, 0.3f, UberHUD);
			book.buttonConfirm = Put(Ui("buttonConfirm", bookT, 0, 0, 1), bookT, 5.8f, -0.6f, 0.4f, UberHUD);
			// a tab for each tree but the racial one
			foreach (int tree in new[] { 0, 1, 2, 4, 5 })
			{
				GameObject tab = Ui("skillTreeTab" + tree, bookT, 1.5f + tree * 0.6f, 4.3f, 0.4f);
				tab.layer = UberHUD;
				tab.tag = "buttonAD";
				ButtonTargeter targeter = tab.AddComponent<ButtonTargeter>();
				targeter.tree = tree;
				targeter.target1 = Parent(null, "skillTreeTabOn" + tree, tab.transform).gameObject;
				targeter.target2 = Parent(null, "skillTreeTabOff" + tree, tab.transform).gameObject;
				targeter.targetText1 = Parent(null, "skillTreeTabTextOn" + tree, tab.transform).gameObject;
				targeter.targetText2 = Parent(null, "skillTreeTabTextOff" + tree, tab.transform).gameObject;
			}
			// learned skills show as icons in rows of four, iconOffset (-18.7) apart in the parent's units
			Put(book.skillIconsParent.gameObject, bookT, 3, 3.4f, 0.02f, UberHUD);
			Object.Destroy(book.skillIconsParent.GetComponent<BoxCollider>());
			GameObject icon = book.skillIconPrefab;
			icon.transform.parent = prefabs;
			icon.layer = UberHUD;
			icon.tag = "buttonSkill";
			icon.transform.localScale = Vector3.one * 0.3f;
			if (icon.GetComponent<ButtonSkill>() == null)
			{
				icon.AddComponent<ButtonSkill>();
			}
		}
	}
}
