/*
 * Serializable record of one placed object: its inspector data, index, grid cell, world pose, used
 * flag and sub-objects.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class WorldObjectInstance
{
	public WorldObject worldObject;
	public int worldObjectIndex;
	public int sizeBracket;
	public int wOType;
	public bool universal;
	public Vector2 gridPos;
	public Vector3 position;
	public Quaternion rotation;
	public bool used;
	public UnityScript.Lang.Array subObjects;
	public Vector3[] triggeredWOIs;
	/// <summary>
	/// Excluded from serialization, unlike the fields above.
	/// </summary>
	[NonSerialized]
	public GameObject gameObject;
}
