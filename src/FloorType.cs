/*
 * Serializable content for one kind of floor, held by Floor.type: room and corridor detail types
 * with a rate per room size bracket, detail types for stairs, smithy, shop, altar and boss rooms,
 * world objects grouped by size and role such as lights, shrines, traps and chests, and the
 * prefabs for floor planes, doors, secret passages, walls, windows and fixtures. It declares
 * fields only.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

// Inspector data: the content of one type of floor.
[Serializable]
public class FloorType
{
	public RoomDetailType[] roomDetailTypes;
	public RoomDetailType[] corridorDetailTypes;
	public float[] roomSizeRatesBySizeBracket;
	public RoomDetailType[] stairsUps;
	public RoomDetailType[] stairsDowns;
	public RoomDetailType stairsOut;
	public RoomDetailType smithy;
	public RoomDetailType shop;
	public RoomDetailType altarRoomDetailType;
	public RoomDetailType bossRoomDetailType;

	public WorldObject[] lightWorldObjects;
	public WorldObject[] smallWOsUniversal;
	public WorldObject[] mediumWOsUniversal;
	public WorldObject[] largeWOsUniversal;
	public WorldObject[] wallWOsUniversal;
	public WorldObject[] shrines;
	public WorldObject[] traps;
	public WorldObject standardChest;
	public WorldObject playerStartChest;

	public GameObject floorPlane;
	public GameObject[] specialFloorPlane;
	public GameObject[] addEnvFeaturePrefabs;
	public GameObject[] doorPrefabs;
	public GameObject[] secretPassagePrefabs;
	public GameObject[] secretEntrancePrefab;
	public GameObject[] secretEntranceOpenPrefab;
	public GameObject simpleArchPrefab;
	public GameObject[] outerWallPrefabs;
	public GameObject[] windowPrefabs;
	public GameObject[] wallBoxes;
	public GameObject wallBoxBottom;
	public GameObject[] questFaceBannerPrefabs;
	public GameObject saveConsole;
	public GameObject itemHatchPrefab;
	public GameObject challengeGate;
	public GameObject bossMapPrefab;
	public GameObject stairs;
}
