/*
 * Each GUI pass draws a text box at a world anchor's screen position and keeps the typed name in a
 * shared static field.
 */
using System;
using UnityEngine;

[Serializable]
public class CraftingNamePrompt : MonoBehaviour
{
	public GUISkin skin;
	public Transform textInset;
	public Camera hUDCam;

	[NonSerialized]
	public static string itemName = "Something Something of the Something";

	private Vector3 position;

	public virtual void OnGUI()
	{
		GUI.skin = skin;
		position = hUDCam.WorldToScreenPoint(textInset.position);
		// Screen y runs up from the bottom and GUI y runs down from the top, hence the flip; input
		// is capped at 60 characters.
		itemName = GUI.TextArea(new Rect(position.x, Screen.height - position.y, 300f, 100f), itemName, 60);
	}
}
