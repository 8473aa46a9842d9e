/*
 * Serializable wrapper holding a single array of Variant values.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class GPVariants
{
	public Variant[] v;
}
