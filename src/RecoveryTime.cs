/*
 * Names the recovery time value zero as fully recovered.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class RecoveryTime
{
	public const float FullyRecovered = 0f;
}
