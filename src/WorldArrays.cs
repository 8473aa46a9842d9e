/*
 * Holds the Inspector-assigned catalogs for building floors: room and corridor detail types, world
 * objects sorted by size, door and box prefabs, fixed special rooms and floor types.
 */
using UnityEngine;

[System.Serializable]
public class WorldArrays : MonoBehaviour
{
	public RoomDetailType[] roomDetailTypes;
	public RoomDetailType[] specialRoomDetailTypes;
	public RoomDetailType[] neededSpecialRoomDetailTypes;
	public RoomDetailType[] corridorDetailTypes;
	
	public WorldObject[] lightWorldObjects;
	public WorldObject[] smallWOsUniversal;
	public WorldObject[] mediumWOsUniversal;
	public WorldObject[] largeWOsUniversal;
	public WorldObject[] wallWOsUniversal;
	
	public GameObject[] doorPrefabs;
	
	public GameObject wallBox;
	public GameObject floorBox;
	public GameObject floorPlane;
	
	/// <summary>
	/// Single entries, unlike the stairsUps and stairsDowns arrays beside them.
	/// </summary>
	public RoomDetailType playerCell;
	public RoomDetailType[] stairsUps;
	public RoomDetailType[] stairsDowns;
	public RoomDetailType stairsOut;
	public RoomDetailType smithy;
	public RoomDetailType shop;
	
	public FloorType[] floorTypes;
}
