/*
 * Stores a painting's world position, orientation and index; Clone makes a new record with the
 * same three values.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class PaintingData
{
	public Vector3 worldPos;
	public float orientation;
	public int index;

	public virtual PaintingData Clone()
	{
		PaintingData copy = new PaintingData();
		copy.worldPos = worldPos;
		copy.orientation = orientation;
		copy.index = index;
		return copy;
	}
}
