/*
 * Two constant int state codes, FULL and FALLING, on a serializable class.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class TKSStates
{
	public const int FULL = 1;
	public const int FALLING = 2;
}
