/*
 * Holds one room type's settings as public fields with no methods or logic: object sets by size,
 * architecture, prefabs, height limits, fixed lights, fixed size and entrance, and placement
 * rates. Because it is marked Serializable, Unity can store these values and show them in the
 * inspector wherever a serialized field holds an instance.
 */
using System;
using UnityEngine;

// A DetailType stores all the information necessary to construct a given prefab – a gameObject with certain components.

[System.Serializable]
public class RoomDetailType {
	public string name;
	public float[] ratesBySizeBracket;
	public WorldObject[] objectsSmall, objectsMedium, objectsLarge, objectsWall;
    public ArchitectureType architectureType;
	public GameObject columnPrefabBase, columnPrefabTile, columnPrefabTop, columnPrefabHTile, ceilingBox, basePrefab;
	public GameObject[] additionalPrefabs;
	public int minHeight, maxHeight;
	public Vector3[] fixedLightPositions;
	public float[] fixedLightYRotations;
	public int lightType;
	public int fixedSizeX, fixedSizeY, fixedEntranceX, fixedEntranceY;
	public SpecialRoomType specialRoomType;
	public float wOsLargePerSquare, wOsMediumPerSquare, wOsSmallProbability,wOsWallPerSquare;
	public float universalSmallProb,universalLargeProb, universalMediumProb;
	public float nMEsPerSquare;
	public bool dontGenerateLights, dontPlaceWOIs;
	public Variant[] gameplayVariants;
	public Vector2[] allowedNMETypes;
    public bool canHaveCasualUpperAccess;
}
