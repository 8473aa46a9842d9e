/*
 * Turns a generated floor's grids into scene objects for rooms, corridors and doors, and drives
 * the creation of floors and worlds. The builders share grids held on the class: slopeGrid and
 * groundLevelGrid are read, heightGrid is raised beside corridor dead ends, and mapTilesAux
 * records door kinds. Instances are parented under shared containers such as roomArchitecture,
 * corridorLights and perimeterBoxes. New floors arrive through the generatedFloor field, so each
 * push must follow its GenerateNewFloor call. FloorTypeIndex maps a floor's depth to a floor type
 * index.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

public partial class WorldFunctions : MonoBehaviour
{
	/// <summary>
	/// Faces the stairs toward the first neighbour, checked in the order east, west, north, south,
	/// whose x value exceeds this tile's level; with no such neighbour it returns a 45 degree turn.
	/// </summary>
	public Quaternion GetCatwalkStairsRotation(Vector2[,] extraGrid, int x, int y)
	{
		// The level is this tile's x divided by 10 and truncated, so x = 25 gives level 2.
		int baseLevel = (int)(extraGrid[x, y].x / 10f);
		// Neighbours are compared by raw x against the level; with level 2, an east neighbour at 3
		// returns 90 degrees before the other sides are checked, and out-of-grid sides count as
		// not higher.
		return (x + 1 >= extraGrid.GetLength(0) || extraGrid[x + 1, y].x <= (float)baseLevel) ? ((x - 1 < 0 || extraGrid[x - 1, y].x <= (float)baseLevel) ? ((y + 1 >= extraGrid.GetLength(1) || extraGrid[x, y + 1].x <= (float)baseLevel) ? ((y - 1 < 0 || extraGrid[x, y - 1].x <= (float)baseLevel) ? Quaternion.Euler(0f, 45f, 0f) : Quaternion.Euler(0f, 180f, 0f)) : Quaternion.identity) : Quaternion.Euler(0f, 270f, 0f)) : Quaternion.Euler(0f, 90f, 0f);
	}

	/// <summary>
	/// Spawns each of the room's lights at the matching marker child of gO, then removes the marker
	/// component so the markers are used once.
	/// </summary>
	public void ConstructLightsFromChildrenInGO(Room room, GameObject gO)
	{
		// Marker i positions light i, so there must be at least as many markers as lights.
		GameObject[] things = ((PointToChildren)gO.GetComponent(typeof(PointToChildren))).things;
		for (int i = 0; i < room.lightWOIs.length; i++)
		{
			dynamic light = room.lightWOIs[i];
			// The spawned object is stored back on the light entry, which gives later code a
			// handle to it.
			light.gameObject = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)light.worldObject.prefab, things[i].transform.position, things[i].transform.rotation);
			light.gameObject.transform.parent = worldLights.transform;
			// Only lights whose prefab has a PointToChild get the shared room base range.
			if (light.gameObject.GetComponent(typeof(PointToChild)))
			{
				((RangeSpazOut)((PointToChild)light.gameObject.GetComponent(typeof(PointToChild))).thing.GetComponent(typeof(RangeSpazOut))).SetBaseRange(roomLightsBaseRange);
			}
		}
		UnityEngine.Object.Destroy(gO.GetComponent(typeof(PointToChildren)));
	}

	/// <summary>
	/// Places one prefab at the room origin and then the room's lights on that prefab's markers.
	/// </summary>
	public void ConstructCellar(Room room)
	{
		GameObject cellarObject = null;
		Vector3 position = default(Vector3);
		GameObject prefab = null;
		// The prefab is chosen by size: a sum of 8 gives Tile when sizeX is 3 (3x5) and Top
		// otherwise (4x4), a sum of 10 gives HTile, and any other sum gives Base.
		prefab = ((room.sizeX + room.sizeY == 8) ? ((room.sizeX == 3) ? room.detailType.columnPrefabTile : room.detailType.columnPrefabTop) : ((room.sizeX + room.sizeY != 10) ? room.detailType.columnPrefabBase : room.detailType.columnPrefabHTile));
		position = P(room.originX, room.originY, 0);
		cellarObject = (GameObject)UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);
		cellarObject.transform.parent = roomArchitecture;
		// This must run after instantiation because the lights are positioned from the new
		// object's children.
		ConstructLightsFromChildrenInGO(room, cellarObject);
	}

	public void ConstructCorridorLights(Floor floor)
	{
		Vector3 position = default(Vector3);
		Quaternion rotation = default(Quaternion);
		int lightHeight = default(int);
		// Starts at 1, so the entry at index 0 gets no object from this method.
		for (int i = 1; i < floor.corridorLights.length; i++)
		{
			dynamic light = floor.corridorLights[i];
			int lightX = (int)light.position.x;
			int lightY = (int)light.position.y;
			// The light's z is an offset above the tile's ground level.
			lightHeight = (int)(light.position.z + groundLevelGrid[lightX, lightY]);
			position = P(lightX, lightY, lightHeight);
			position.y = (float)(position.y - ((dynamic)globalGameControls).corridorLightYDecrease);
			// Slope value 11 raises the light by 80 and values 1 to 9 by 30; 0, 10 and values
			// above 11 keep the lowered height.
			if (slopeGrid[lightX, lightY] == 11)
			{
				position.y += 80f;
			}
			else if (slopeGrid[lightX, lightY] > 0 && slopeGrid[lightX, lightY] < 10)
			{
				position.y += 30f;
			}
			rotation = (Quaternion)light.rotation;
			light.gameObject = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)light.worldObject.prefab, position, rotation);
			light.gameObject.transform.parent = corridorLights;
		}
	}

	/// <summary>
	/// Only flat tiles (slope 0 or 10) get a ceiling. The piece and its turn come from which of the
	/// four neighbours are corridor-like.
	/// </summary>
	public void ConstructCorridorCeiling(Floor floor, int tileX, int tileY, WorldParameters worldParameters)
	{
		if (slopeGrid[tileX, tileY] != 0 && slopeGrid[tileX, tileY] != 10)
		{
			return;
		}
		// Index 0 is north (y+1), 1 east, 2 south, 3 west.
		bool[] tileDirectionFlags = GetTileDirectionFlags(floor, tileX, tileY);
		RoomDetailType roomDetailType = floor.type.corridorDetailTypes[worldParameters.corridorDetailTypeIndex];
		GameObject columnPrefabBase = roomDetailType.columnPrefabBase;
		GameObject columnPrefabTile = roomDetailType.columnPrefabTile;
		GameObject columnPrefabTop = roomDetailType.columnPrefabTop;
		GameObject columnPrefabHTile = roomDetailType.columnPrefabHTile;
		GameObject prefab = columnPrefabHTile;
		bool north = tileDirectionFlags[0];
		bool east = tileDirectionFlags[1];
		bool south = tileDirectionFlags[2];
		bool west = tileDirectionFlags[3];
		int yRotation = 0;
		// A single pass, so that break can leave at the first matching pattern; all sixteen
		// patterns are covered.
		for (int i = 0; i < 1; i++)
		{
			if (north && east && south && west)
			{
				prefab = columnPrefabHTile;
				break;
			}
			if (north && east && south && !west)
			{
				prefab = columnPrefabTop;
				yRotation = 90;
				break;
			}
			if (north && east && !south && west)
			{
				prefab = columnPrefabTop;
				yRotation = 0;
				break;
			}
			if (north && !east && south && west)
			{
				prefab = columnPrefabTop;
				yRotation = 270;
				break;
			}
			if (!north && east && south && west)
			{
				prefab = columnPrefabTop;
				yRotation = 180;
				break;
			}
			if (north && east && !south && !west)
			{
				prefab = columnPrefabTile;
				yRotation = 0;
				break;
			}
			if (north && !east && south && !west)
			{
				prefab = columnPrefabBase;
				yRotation = 0;
				break;
			}
			if (!north && east && south && !west)
			{
				prefab = columnPrefabTile;
				yRotation = 90;
				break;
			}
			if (north && !east && !south && !west)
			{
				prefab = columnPrefabBase;
				yRotation = 0;
				// With one open side, the tile on the opposite, closed side is raised in
				// heightGrid: it becomes 2 on flat ground, or grows by its ground level plus 2.
				if (groundLevelGrid[tileX, tileY - 1] > 0)
				{
					heightGrid[tileX, tileY - 1] += groundLevelGrid[tileX, tileY - 1] + 2;
				}
				else
				{
					heightGrid[tileX, tileY - 1] = 2;
				}
				break;
			}
			if (!north && east && !south && !west)
			{
				prefab = columnPrefabBase;
				yRotation = 90;
				if (groundLevelGrid[tileX - 1, tileY] > 0)
				{
					heightGrid[tileX - 1, tileY] += groundLevelGrid[tileX - 1, tileY] + 2;
				}
				else
				{
					heightGrid[tileX - 1, tileY] = 2;
				}
				break;
			}
			if (!north && !east && south && west)
			{
				prefab = columnPrefabTile;
				yRotation = 180;
				break;
			}
			if (!north && east && !south && west)
			{
				prefab = columnPrefabBase;
				yRotation = 90;
				break;
			}
			if (!north && !east && !south && west)
			{
				prefab = columnPrefabBase;
				yRotation = 270;
				if (groundLevelGrid[tileX + 1, tileY] != 0)
				{
					heightGrid[tileX + 1, tileY] += groundLevelGrid[tileX + 1, tileY] + 2;
				}
				else
				{
					heightGrid[tileX + 1, tileY] = 2;
				}
				break;
			}
			if (!north && !east && south && !west)
			{
				prefab = columnPrefabBase;
				yRotation = 180;
				if (groundLevelGrid[tileX, tileY + 1] != 0)
				{
					heightGrid[tileX, tileY + 1] += groundLevelGrid[tileX, tileY + 1] + 2;
				}
				else
				{
					heightGrid[tileX, tileY + 1] = 2;
				}
				break;
			}
			if (north && !east && !south && west)
			{
				prefab = columnPrefabTile;
				yRotation = 270;
				break;
			}
			if (!north && !east && !south && !west)
			{
				prefab = columnPrefabHTile;
				break;
			}
		}
		// The ceiling sits one level above the tile's ground level.
		Vector3 position = P(tileX, tileY, 1 + groundLevelGrid[tileX, tileY]);
		GameObject ceilingObject = (GameObject)UnityEngine.Object.Instantiate(prefab, position, Quaternion.Euler(0f, yRotation, 0f));
		ceilingObject.transform.parent = perimeterBoxes.transform;
	}

	/// <summary>
	/// Flags a neighbour when its floor grid value is 2, 5 or 6. There is no bounds check, so the
	/// tile must not lie on the grid's edge.
	/// </summary>
	public bool[] GetTileDirectionFlags(Floor floor, int tileX, int tileY)
	{
		bool[] flags = new bool[4];
		if (floor.grid[tileX, tileY + 1] == 2 || floor.grid[tileX, tileY + 1] == 6 || floor.grid[tileX, tileY + 1] == 5)
		{
			flags[0] = true;
		}
		if (floor.grid[tileX + 1, tileY] == 2 || floor.grid[tileX + 1, tileY] == 6 || floor.grid[tileX + 1, tileY] == 5)
		{
			flags[1] = true;
		}
		if (floor.grid[tileX, tileY - 1] == 2 || floor.grid[tileX, tileY - 1] == 6 || floor.grid[tileX, tileY - 1] == 5)
		{
			flags[2] = true;
		}
		if (floor.grid[tileX - 1, tileY] == 2 || floor.grid[tileX - 1, tileY] == 6 || floor.grid[tileX - 1, tileY] == 5)
		{
			flags[3] = true;
		}
		return flags;
	}

	/// <summary>
	/// Turns the door toward a neighbour of value 3, or else a neighbour of value 10, which drops
	/// the arch. It then sets up the door's interaction and lock data.
	/// </summary>
	public void ConstructDoor(Floor floor, int doorType, int x, int y)
	{
		int yRotation = 0;
		int[] adjacentTiles = AdjacentTiles(floor, x, y);
		bool skipArch = false;
		int pass = default(int);
		for (pass = 0; pass < 1; pass++)
		{
			if (adjacentTiles[0] == 3)
			{
				yRotation = 180;
				break;
			}
			if (adjacentTiles[1] == 3)
			{
				yRotation = 270;
				break;
			}
			if (adjacentTiles[2] == 3)
			{
				yRotation = 0;
				break;
			}
			if (adjacentTiles[3] == 3)
			{
				yRotation = 90;
				break;
			}
		}
		// Runs after the value-3 pass, so a value-10 neighbour decides the rotation when both
		// exist; its angles are turned 180 degrees from the first pass.
		for (pass = 0; pass < 1; pass++)
		{
			if (adjacentTiles[0] == 10)
			{
				yRotation = 0;
				skipArch = true;
				break;
			}
			if (adjacentTiles[1] == 10)
			{
				yRotation = 90;
				skipArch = true;
				break;
			}
			if (adjacentTiles[2] == 10)
			{
				yRotation = 180;
				skipArch = true;
				break;
			}
			if (adjacentTiles[3] == 10)
			{
				yRotation = 270;
				skipArch = true;
				break;
			}
		}
		Vector3 position = P(x, y, 0);
		GameObject doorObject = (GameObject)UnityEngine.Object.Instantiate(floor.type.doorPrefabs[doorType], position, Quaternion.Euler(0f, yRotation, 0f));
		doorObject.transform.parent = roomArchitecture;
		GameObject archObject;
		if (!skipArch)
		{
			archObject = (GameObject)UnityEngine.Object.Instantiate(floor.type.simpleArchPrefab, position, Quaternion.Euler(0f, yRotation, 0f));
			archObject.transform.parent = roomArchitecture;
		}
		int lockedDoorIndex = default(int);
		dynamic doorInteraction = null;
		// The door's interaction script sits on the child object named by the prefab's
		// PointToChild.
		doorInteraction = (DoorInteractionStandard)((PointToChild)doorObject.GetComponent(typeof(PointToChild))).thing.GetComponent(typeof(DoorInteractionStandard));
		if (doorType == 1)
		{
			// The last locked door at these coordinates wins; with no match the index stays 0.
			for (int i = 0; i < floor.lockedDoors.length; i++)
			{
				dynamic lockedDoor = floor.lockedDoors[i];
				if (lockedDoor.x == x && lockedDoor.y == y)
				{
					lockedDoorIndex = i;
				}
			}
			doorInteraction.lDIndex = lockedDoorIndex;
			doorInteraction.lockLevel = (int)((dynamic)floor.lockedDoors[lockedDoorIndex]).z;
			// GetMapTilesAux reads these marks back: -3 for doorType 1 and -1 for any other door.
			mapTilesAux[x, y] = -3;
		}
		else
		{
			mapTilesAux[x, y] = -1;
		}
		doorInteraction.gridX = x;
		doorInteraction.gridY = y;
		if (floor.doorOpenGrid[x, y])
		{
			doorInteraction.SetOpen();
		}
		// Floors of type 1 add secret passage piece 13 at the door, parented with the corridor
		// ceilings.
		if (floor.typeIndex == 1)
		{
			archObject = (GameObject)UnityEngine.Object.Instantiate(floor.type.secretPassagePrefabs[13], position, Quaternion.Euler(0f, yRotation, 0f));
			archObject.transform.parent = perimeterBoxes.transform;
		}
	}

	/// <summary>
	/// The new floor's number is the current floor count, so floors are numbered from 0 in push
	/// order.
	/// </summary>
	public void AddNewFloor()
	{
		GenerateNewFloor(activeWorld.parameters, activeWorld.floors.length, 0);
		activeWorld.floors.Push(generatedFloor);
	}

	/// <summary>
	/// A coroutine that must be started with StartCoroutine. It marks the floor as not loaded,
	/// builds floor 0 and then loads the new world.
	/// </summary>
	public IEnumerator GenerateNewWorld(WorldParameters worldParameters)
	{
		floorLoaded = false;
		World newWorld = new World();
		newWorld.parameters = worldParameters;
		newWorld.floors = new UnityScript.Lang.Array();
		GenerateNewFloor(worldParameters, 0, 0);
		newWorld.floors.Push(generatedFloor);
		// Loading waits until the end of the current frame.
		yield return new WaitForEndOfFrame();
		StartCoroutine(LoadWorld(newWorld));
	}

	/// <summary>
	/// Splits the depth into equal bands, one per floor type, and returns the band index clamped to
	/// 0 through 2.
	/// </summary>
	public int FloorTypeIndex(int floorNumber, int height, int depthBracket)
	{
		dynamic controls = globalGameControls;
		int referenceHeight = height;
		// A height of zero or less uses the configured reference height for the band size.
		if (height <= 0)
		{
			referenceHeight = (int)controls.worldInfiniteReferenceHeight;
		}
		int typeIndex = default(int);
		if (height != 1)
		{
			int typeCount = worldArrays.floorTypes.Length;
			// With depth bracket 0, the slider enabled and a height other than the default, only
			// two types are used.
			if (depthBracket == 0 && GlobalGameControls.dungeonDepthSliderEnabled && !(height == controls.defaultDungeonDepth))
			{
				typeCount = 2;
			}
			// Integer band size: height 9 with 3 types gives 3, so floor 4 maps to 1, and floor 9
			// or deeper takes the last type.
			typeIndex = ((floorNumber >= referenceHeight) ? (typeCount - 1) : Mathf.FloorToInt(floorNumber / Mathf.Max(1, referenceHeight / typeCount)));
		}
		else
		{
			typeIndex = 0;
		}
		// The clamp caps the result at 2 even when there are more floor types.
		return Mathf.Clamp(typeIndex, 0, 2);
	}

	/// <summary>
	/// No bounds check is made; x and y must lie inside the grid.
	/// </summary>
	public int GetMapTilesAux(int x, int y)
	{
		return mapTilesAux[x, y];
	}
}
