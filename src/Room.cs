/*
 * Data for one room of a floor: its kind, detail and gameplay variant, its place and size in floor
 * cells, its links to neighbouring corridors and rooms, what it holds (world objects, lights,
 * enemy markers), room-local grids and state flags. The fields are public and carry no logic.
 * World.Clone copies a room shallowly, then gives the copy its own object, light, marker and
 * entrance arrays and object grid, and relinks its adjacency into the copy.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class Room
{
	public int arrayIndex;
	public RoomType type;
	public SpecialRoomType specialRoomType;
	public RoomDetailType detailType;
	public int detailTypeIndex;
	public Variant gameplayVariant;

	public int originX;
	public int originY;
	public int sizeX;
	public int sizeY;
	public int height;
	public Vector3 middlePosition;
	public int systemIndex;

	public UnityScript.Lang.Array entrances;
	public UnityScript.Lang.Array adjacentCorridors;
	public UnityScript.Lang.Array adjacentCorridorIndices;
	public UnityScript.Lang.Array adjacentRooms;
	public UnityScript.Lang.Array adjacentRoomIndices;
	public UnityScript.Lang.Array comboPartners;

	public UnityScript.Lang.Array worldObjectInstances;
	public UnityScript.Lang.Array lightWOIs;
	public int[] lights;
	public UnityScript.Lang.Array worldNMEMarkers;

	// grids local to the room, [x - originX, y - originY]
	public int[,] objectGrid;
	public int[,] masterGrid;
	public int[,] masterStairsGrid;
	public bool[,] miniMaze;
	public Vector2[,] extraGrid;
	public UnityScript.Lang.Array auxArray;

	public bool charted;
	public bool active;
	public bool isGrateRoom;
	public int treasureLevel;
	public int challengeRoomLevel;
	public Component[] connectedScripts;

	public bool exitWalkerThrough;
	public int exitWalkerThroughAmount;
	public bool targetWalkerThrough;

	public GameObject baseGO;
}
