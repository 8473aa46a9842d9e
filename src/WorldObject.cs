using UnityEngine;
using UnityScript.Lang;
using System;

// Inspector data of a placeable object.
[Serializable]
public class WorldObject
{
	public string name;
	public GameObject prefab;
	public GameObject emptyPrefab;
	public WorldObjectType wOType;
	public int sizeBracket;
	// the yaw, in degrees, at which the prefab faces north
	public float orientation;
	public int minHeight;
	public int maxHeight;
	public bool @fixed;
	public bool moveToSurface;
	public bool layOnSidePlease;
	public bool carrier;
	public int sOMarkerAmount;
	public bool usable;
	public bool oneTimeUse;
}
