/*
 * Integer codes that Rage passes to globalGameControls.DoKingsSpeech.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class ConversationKingsSpeechType
{
	public const int RageA = 8;
	public const int RageB = 1;
	public const int RageUp = 5;
}
