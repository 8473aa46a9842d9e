/*
 * Serializable pop-up settings: type code, text, skill vector, quest-complete flag.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class PopUpParams
{
	public int type;
	public string text;
	public Vector2 skill;
	public bool questComplete;
}
