/*
 * Serializable record of one dungeon floor: its seed, number and FloorType, per-cell grids, rooms
 * and corridors, the player start points, flags for start, end, exit and altar, secret entrance,
 * brazier and quest state, enemy spawn rates, and the world items, enemies and shop stock on it.
 * It declares fields only and has no methods, so other code fills and reads it.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class Floor
{
	public int seed;
	public int number;
	public FloorType type;
	public int typeIndex;

	// grids, [x, y] over the whole floor
	public int[,] grid;
	public int[,] indexGrid;
	public int[,] cLightGrid;
	public int[,] secretPassageGrid;
	public bool[,] mapGrid;
	public bool[,] doorOpenGrid;

	public Room[] rooms;
	public Corridor[] corridors;
	public UnityScript.Lang.Array corridorLights;
	public UnityScript.Lang.Array deadEnds;
	public UnityScript.Lang.Array lockedDoors;

	public int playerStartX;
	public int playerStartY;
	public int playerStartDownX;
	public int playerStartDownY;

	public bool startFloor;
	public bool endFloor;
	public bool exitLocked;
	public bool exitVerified;
	public bool isAltarFloor;
	public bool altarSet;

	public Vector3 secretEntrance;
	public bool secretEntranceOpen;
	public Vector2 secretSwitch;
	public Vector3 savePos;
	public int brazierAmount;
	public int braziersLit;
	public Vector2 questAndState;
	public bool goldenTongueUsed;

	public Vector2[] nMESpawnRates;

	public UnityScript.Lang.Array worldItems;
	public int worldItemCount;
	public UnityScript.Lang.Array worldEnemies;
	public int worldEnemyCount;
	public UnityScript.Lang.Array shopItems;
	public bool shopInitialized;
}
