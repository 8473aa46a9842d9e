/*
 * Checks how much of a generated floor of rooms and corridors can be reached, and uses the result
 * to retire unreached tiles and choose where things go. Reachability comes from flood fills over
 * each room's and corridor's adjacency lists. Exit walks set `exitWalkerThrough`, and the target
 * walk here sets `targetWalkerThrough`. `GetRandomTile` and `WallOrientation` pick wall-backed
 * corridor tiles for the save console and item hatch. Rate tables for room detail types and enemy
 * spawns are normalised so their shares sum to 1 and sorted ascending by share; the roll in
 * `GetRandomRoomDetailTypeIndex` depends on that order. Key holders are taken from the top of the
 * shrine-position stacks, or else from a marker in a room the exit walk reached.
 */
using System;
using UnityEngine;

public partial class WorldFunctions : MonoBehaviour
{
	/// <summary>
	/// True only when `groundLevel` is 0, the target's slope is 0 or 10, and either the room has no
	/// `masterGrid` or the room-local cell (`x - originX`, `y - originY`) is even and halves to 0.
	/// For example, cell 0 passes, cell 1 fails as odd, and cell 2 fails because 2/2 is 1.
	/// </summary>
	public virtual bool RoomHasAccessToLevel(Room room, int x, int y, int groundLevel, int targetX, int targetY)
	{
		return groundLevel == 0
			&& (slopeGrid[targetX, targetY] == 0 || slopeGrid[targetX, targetY] == 10)
			&& (room.masterGrid == null
				|| (room.masterGrid[x - room.originX, y - room.originY] % 2 != 1
					&& room.masterGrid[x - room.originX, y - room.originY] / 2 == groundLevel));
	}

	/// <summary>
	/// Returns true only when a non-special room with no exit-walk count exists and, once the
	/// target walk has spread from it, every room and corridor has been reached by one walk or the
	/// other. If no such room exists, `connected` stays false and the result is false.
	/// </summary>
	public virtual bool ConnectedEnclave(Floor floor, WorldParameters worldParameters)
	{
		Room room = null;
		bool connected = false;
		for (int i = 0; i < floor.rooms.Length; i++)
		{
			// Later matches overwrite earlier ones, so the walk starts from the highest-indexed
			// qualifying room.
			if (floor.rooms[i].exitWalkerThroughAmount == 0 && floor.rooms[i].type != RoomType.Special)
			{
				room = floor.rooms[i];
				connected = true;
			}
		}
		if (connected)
		{
			PaintEnclaveRooms(floor, worldParameters, room);
		}
		for (int j = 0; j < floor.rooms.Length; j++)
		{
			if (!floor.rooms[j].exitWalkerThrough && !floor.rooms[j].targetWalkerThrough)
			{
				connected = false;
			}
		}
		for (int k = 0; k < floor.corridors.Length; k++)
		{
			if (!floor.corridors[k].exitWalkerThrough && !floor.corridors[k].targetWalkerThrough)
			{
				connected = false;
			}
		}
		return connected;
	}

	public virtual void PaintEnclaveRooms(Floor floor, WorldParameters worldParameters, Room startRoom)
	{
		TargetWalkerRoom(floor, worldParameters, startRoom);
	}

	/// <summary>
	/// A recursive depth-first flood over adjacent rooms and corridors. Each neighbour is flagged
	/// before the recursive call, so a node is entered at most once and cycles in the adjacency
	/// graph end the recursion. Recursion depth grows with the longest chain of newly reached
	/// nodes.
	/// </summary>
	public virtual void TargetWalkerRoom(Floor floor, WorldParameters worldParameters, Room startRoom)
	{
		startRoom.targetWalkerThrough = true;
		for (int i = 0; i < startRoom.adjacentRoomIndices.length; i++)
		{
			if (!floor.rooms[(int)startRoom.adjacentRoomIndices[i]].targetWalkerThrough)
			{
				floor.rooms[(int)startRoom.adjacentRoomIndices[i]].targetWalkerThrough = true;
				TargetWalkerRoom(floor, worldParameters, floor.rooms[(int)startRoom.adjacentRoomIndices[i]]);
			}
		}
		for (int j = 0; j < startRoom.adjacentCorridorIndices.length; j++)
		{
			if (!floor.corridors[(int)startRoom.adjacentCorridorIndices[j]].targetWalkerThrough)
			{
				floor.corridors[(int)startRoom.adjacentCorridorIndices[j]].targetWalkerThrough = true;
				TargetWalkerCorridor(floor, worldParameters, floor.corridors[(int)startRoom.adjacentCorridorIndices[j]]);
			}
		}
	}

	/// <summary>
	/// Mirrors `TargetWalkerRoom` for a corridor. The parameter is a `Corridor` even though it is
	/// named `startRoom`, and the two methods call each other to cross between rooms and corridors.
	/// </summary>
	public virtual void TargetWalkerCorridor(Floor floor, WorldParameters worldParameters, Corridor startRoom)
	{
		startRoom.targetWalkerThrough = true;
		for (int i = 0; i < startRoom.adjacentRoomIndices.length; i++)
		{
			if (!floor.rooms[(int)startRoom.adjacentRoomIndices[i]].targetWalkerThrough)
			{
				floor.rooms[(int)startRoom.adjacentRoomIndices[i]].targetWalkerThrough = true;
				TargetWalkerRoom(floor, worldParameters, floor.rooms[(int)startRoom.adjacentRoomIndices[i]]);
			}
		}
		for (int j = 0; j < startRoom.adjacentCorridorIndices.length; j++)
		{
			if (!floor.corridors[(int)startRoom.adjacentCorridorIndices[j]].targetWalkerThrough)
			{
				floor.corridors[(int)startRoom.adjacentCorridorIndices[j]].targetWalkerThrough = true;
				TargetWalkerCorridor(floor, worldParameters, floor.corridors[(int)startRoom.adjacentCorridorIndices[j]]);
			}
		}
	}

	/// <summary>
	/// Counts rooms and corridors whose exit-walk count is 0, then logs the total. Special rooms
	/// count here, unlike in `ConnectedEnclave`.
	/// </summary>
	public virtual int Unreachables(Floor floor)
	{
		int count = 0;
		for (int i = 0; i < floor.rooms.Length; i++)
		{
			if (floor.rooms[i].exitWalkerThroughAmount == 0)
			{
				count++;
			}
		}
		for (int j = 0; j < floor.corridors.Length; j++)
		{
			if (floor.corridors[j].exitWalkerThroughAmount == 0)
			{
				count++;
			}
		}
		print("unreachables = " + count);
		return count;
	}

	/// <summary>
	/// Rewrites to 8 every cell coded 6 (a corridor, looked up in `corridors`) or 3 (a room, looked
	/// up in `rooms`) whose owner, found through `indexGrid`, was not reached by the exit walk.
	/// Being reached only by the target walk does not spare a cell.
	/// </summary>
	public virtual void InvalidateUnreachables(Floor floor)
	{
		for (int i = 0; i < floor.grid.GetLength(0); i++)
		{
			for (int j = 0; j < floor.grid.GetLength(1); j++)
			{
				if (floor.grid[i,j] == 6)
				{
					if (!floor.corridors[floor.indexGrid[i,j]].exitWalkerThrough)
					{
						floor.grid[i,j] = 8;
					}
				}
				else if (floor.grid[i,j] == 3 && !floor.rooms[floor.indexGrid[i,j]].exitWalkerThrough)
				{
					floor.grid[i,j] = 8;
				}
			}
		}
	}

	/// <summary>
	/// True when the secret entrance sits directly above, right of, below or left of (x, y). For
	/// tile (5,5), an entrance at (5,6) gives true, while (6,6), a diagonal, and (5,5) itself give
	/// false.
	/// </summary>
	public virtual bool TileIsNearSecretEntrance(Floor floor, int x, int y)
	{
		bool result = false;
		if (x == floor.secretEntrance.x && y + 1 == floor.secretEntrance.y)
		{
			result = true;
		}
		if (x + 1 == floor.secretEntrance.x && y == floor.secretEntrance.y)
		{
			result = true;
		}
		if (x == floor.secretEntrance.x && y - 1 == floor.secretEntrance.y)
		{
			result = true;
		}
		if (x - 1 == floor.secretEntrance.x && y == floor.secretEntrance.y)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Makes up to 1000 attempts. Each attempt picks a random cell, then scans its row leftward and
	/// rightward and its column downward and upward. It returns the first cell of type `rT` with
	/// slope 0 or 10. Because a whole row and column are searched, the result leans toward matches
	/// near the random pick rather than being uniform. If nothing is found, it returns (-1,-1).
	/// </summary>
	public virtual Vector2 GetRandomTile(Floor floor, RoomType rT)
	{
		int x = 0;
		int y = 0;
		for (int i = 0; i < 1000; i++)
		{
			// `Random.Range` with int arguments excludes its upper bound, so indices stay inside
			// the grid.
			x = UnityEngine.Random.Range(0, floor.grid.GetLength(0));
			y = UnityEngine.Random.Range(0, floor.grid.GetLength(1));
			if (floor.grid[x,y] == (int)rT && (slopeGrid[x,y] == 0 || slopeGrid[x,y] == 10))
			{
				return new Vector2(x, y);
			}
			int j;
			for (j = x; j >= 0; j--)
			{
				if (floor.grid[j,y] == (int)rT && (slopeGrid[j,y] == 0 || slopeGrid[j,y] == 10))
				{
					return new Vector2(j, y);
				}
			}
			for (j = x; j < floor.grid.GetLength(0); j++)
			{
				if (floor.grid[j,y] == (int)rT && (slopeGrid[j,y] == 0 || slopeGrid[j,y] == 10))
				{
					return new Vector2(j, y);
				}
			}
			int k;
			for (k = y; k >= 0; k--)
			{
				if (floor.grid[x,k] == (int)rT && (slopeGrid[x,k] == 0 || slopeGrid[x,k] == 10))
				{
					return new Vector2(x, k);
				}
			}
			for (k = y; k < floor.grid.GetLength(1); k++)
			{
				if (floor.grid[x,k] == (int)rT && (slopeGrid[x,k] == 0 || slopeGrid[x,k] == 10))
				{
					return new Vector2(x, k);
				}
			}
		}
		print("Could not find any " + rT + " tiles in floor.grid.");
		return new Vector2(-1f, -1f);
	}

	/// <summary>
	/// Tries up to 300 random mapped-corridor tiles and keeps the first one that `WallOrientation`
	/// can face toward a wall. x and y go into `savePos` and the angle into `savePos.z`. It gives
	/// up at once when `GetRandomTile` reports no tile.
	/// </summary>
	public virtual bool SetSaveConsolePos(Floor floor)
	{
		int x = 0;
		int y = 0;
		float orientation = 0f;
		int maxTries = 300;
		Vector2 randomTile = default(Vector2);
		for (int i = 0; i < maxTries; i++)
		{
			randomTile = GetRandomTile(floor, RoomType.CorridorMapped);
			if (randomTile.x < 0f)
			{
				return false;
			}
			x = (int)randomTile.x;
			y = (int)randomTile.y;
			orientation = WallOrientation(floor, x, y);
			if (!(orientation < 0f))
			{
				floor.savePos.x = x;
				floor.savePos.y = y;
				floor.savePos.z = orientation;
				print("savePos : " + new Vector2(x, y));
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Floor 0 gets the sentinel (-1,-1,-1) and counts as success. Other floors search like
	/// `SetSaveConsolePos`. The cell at the offset `OrientationIncs` returns for the chosen angle
	/// must also have no window and a zero `addEnvFeaturesGrid` entry.
	/// </summary>
	public virtual bool SetItemHatchPos(Floor floor)
	{
		if (floor.number == 0)
		{
			currentItemHatchPos = new Vector3(-1f, -1f, -1f);
			return true;
		}
		int x = 0;
		int y = 0;
		float orientation = 0f;
		int maxTries = 300;
		Vector2 randomTile = default(Vector2);
		int[] incs = null;
		for (int i = 0; i < maxTries; i++)
		{
			randomTile = GetRandomTile(floor, RoomType.CorridorMapped);
			if (randomTile.x < 0f)
			{
				return false;
			}
			x = (int)randomTile.x;
			y = (int)randomTile.y;
			orientation = WallOrientation(floor, x, y);
			if (!(orientation < 0f))
			{
				incs = OrientationIncs((int)orientation);
				if (WindowHere(x + incs[0], y + incs[1]) == 0 && addEnvFeaturesGrid[x + incs[0],y + incs[1]] == 0)
				{
					currentItemHatchPos.x = x;
					currentItemHatchPos.y = y;
					currentItemHatchPos.z = orientation;
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the angle of the first side, checked in the order y+1 (0°), x+1 (90°), y-1 (180°),
	/// x-1 (270°), whose `AdjacentTiles` value is 4. That side must also not be marked 110 in
	/// `secretPassageGrid` and must not be the secret entrance. If no side qualifies, the result is
	/// -1. Neighbours are indexed directly, so (x, y) must not lie on the grid's outer edge.
	/// </summary>
	public virtual float WallOrientation(Floor floor, int x, int y)
	{
		float result = -1f;
		int[] adjacent = AdjacentTiles(floor, x, y);
		bool[] upperWallMissing = new bool[4];
		// On ground level 1, a side is also rejected by certain `noUpperWallGrid` values on that
		// neighbour. The y+1 side rejects 3 or 5, x+1 rejects 4 or 6, y-1 rejects 1 or 5, and x-1
		// rejects 2 or 6, so 5 blocks both y sides and 6 both x sides.
		if (groundLevelGrid[x, y] == 1)
		{
			upperWallMissing[0] = noUpperWallGrid[x, y + 1] == 3 || noUpperWallGrid[x, y + 1] == 5;
			upperWallMissing[1] = noUpperWallGrid[x + 1, y] == 4 || noUpperWallGrid[x + 1, y] == 6;
			upperWallMissing[2] = noUpperWallGrid[x, y - 1] == 1 || noUpperWallGrid[x, y - 1] == 5;
			upperWallMissing[3] = noUpperWallGrid[x - 1, y] == 2 || noUpperWallGrid[x - 1, y] == 6;
		}
		if (!upperWallMissing[0] && adjacent[0] == 4 && floor.secretPassageGrid[x, y + 1] != 110 && (y + 1 != floor.secretEntrance.y || x != floor.secretEntrance.x))
		{
			result = 0f;
		}
		else if (!upperWallMissing[1] && adjacent[1] == 4 && floor.secretPassageGrid[x + 1, y] != 110 && (y != floor.secretEntrance.y || x + 1 != floor.secretEntrance.x))
		{
			result = 90f;
		}
		else if (!upperWallMissing[2] && adjacent[2] == 4 && floor.secretPassageGrid[x, y - 1] != 110 && (y - 1 != floor.secretEntrance.y || x != floor.secretEntrance.x))
		{
			result = 180f;
		}
		else if (!upperWallMissing[3] && adjacent[3] == 4 && floor.secretPassageGrid[x - 1, y] != 110 && (y != floor.secretEntrance.y || x - 1 != floor.secretEntrance.x))
		{
			result = 270f;
		}
		return result;
	}

	/// <summary>
	/// For each floor type, builds three tables from size brackets 0, 1 and 2. Each entry is
	/// (detail-type index, rate / bracket total), sorted ascending by share. For example, rates 1
	/// and 3 become (0, 0.25) and (1, 0.75). A bracket whose rates total 0 produces NaN shares.
	/// </summary>
	public virtual void SetRoomDetailTypeRates()
	{
		roomDetailTypeRatesByFloorType = new RoomDetailTypeRates[worldArrays.floorTypes.Length];
		float total = 0f;
		for (int i = 0; i < roomDetailTypeRatesByFloorType.Length; i++)
		{
			roomDetailTypeRatesByFloorType[i] = new RoomDetailTypeRates();
			total = 0f;
			roomDetailTypeRatesByFloorType[i].threeByThrees = new Vector2[worldArrays.floorTypes[i].roomDetailTypes.Length];
			int j;
			for (j = 0; j < worldArrays.floorTypes[i].roomDetailTypes.Length; j++)
			{
				total += worldArrays.floorTypes[i].roomDetailTypes[j].ratesBySizeBracket[0];
			}
			for (j = 0; j < worldArrays.floorTypes[i].roomDetailTypes.Length; j++)
			{
				roomDetailTypeRatesByFloorType[i].threeByThrees[j] = new Vector2(j, worldArrays.floorTypes[i].roomDetailTypes[j].ratesBySizeBracket[0] / total);
			}
			Array.Sort(roomDetailTypeRatesByFloorType[i].threeByThrees, new Comparison<Vector2>(Vector2YCompare));
			total = 0f;
			roomDetailTypeRatesByFloorType[i].threeByFives = new Vector2[worldArrays.floorTypes[i].roomDetailTypes.Length];
			for (j = 0; j < worldArrays.floorTypes[i].roomDetailTypes.Length; j++)
			{
				total += worldArrays.floorTypes[i].roomDetailTypes[j].ratesBySizeBracket[1];
			}
			for (j = 0; j < worldArrays.floorTypes[i].roomDetailTypes.Length; j++)
			{
				roomDetailTypeRatesByFloorType[i].threeByFives[j] = new Vector2(j, worldArrays.floorTypes[i].roomDetailTypes[j].ratesBySizeBracket[1] / total);
			}
			Array.Sort(roomDetailTypeRatesByFloorType[i].threeByFives, new Comparison<Vector2>(Vector2YCompare));
			total = 0f;
			roomDetailTypeRatesByFloorType[i].fiveByFives = new Vector2[worldArrays.floorTypes[i].roomDetailTypes.Length];
			for (j = 0; j < worldArrays.floorTypes[i].roomDetailTypes.Length; j++)
			{
				total += worldArrays.floorTypes[i].roomDetailTypes[j].ratesBySizeBracket[2];
			}
			for (j = 0; j < worldArrays.floorTypes[i].roomDetailTypes.Length; j++)
			{
				roomDetailTypeRatesByFloorType[i].fiveByFives[j] = new Vector2(j, worldArrays.floorTypes[i].roomDetailTypes[j].ratesBySizeBracket[2] / total);
			}
			Array.Sort(roomDetailTypeRatesByFloorType[i].fiveByFives, new Comparison<Vector2>(Vector2YCompare));
		}
	}

	/// <summary>
	/// Walks the sorted table from the largest share down, adding shares until the sum exceeds the
	/// roll. With shares [0.25, 0.75], a roll of 0.5 returns the 0.75 entry and a roll of 0.8
	/// returns the 0.25 entry. `sizeBracket` must be 0, 1 or 2, or `rates` stays null.
	/// </summary>
	public virtual int GetRandomRoomDetailTypeIndex(int floorTypeIndex, int sizeBracket)
	{
		float roll = UnityEngine.Random.value;
		Vector2[] rates = null;
		if (sizeBracket == 0)
		{
			rates = roomDetailTypeRatesByFloorType[floorTypeIndex].threeByThrees;
		}
		else if (sizeBracket == 1)
		{
			rates = roomDetailTypeRatesByFloorType[floorTypeIndex].threeByFives;
		}
		else if (sizeBracket == 2)
		{
			rates = roomDetailTypeRatesByFloorType[floorTypeIndex].fiveByFives;
		}
		float cumulative = 0f;
		for (int i = rates.Length - 1; i >= 0; i--)
		{
			cumulative += rates[i].y;
			if (!(roll >= cumulative))
			{
				return (int)rates[i].x;
			}
		}
		// Covers a roll that the float sum of the shares never exceeds, for example `Random.value`
		// returning 1.
		return (int)rates[0].x;
	}

	/// <summary>
	/// Edits `rDT` in place. Each allowed enemy's y becomes its spawn curve value at
	/// `dungeonProgress`, then its share of the total, and the array is re-sorted by share. x keeps
	/// the enemy type index, so positions no longer match type indices.
	/// </summary>
	public virtual void SetNMESPawnRatesForRoomDetailType(RoomDetailType rDT, float dungeonProgress)
	{
		float total = 0f;
		for (int i = 0; i < rDT.allowedNMETypes.Length; i++)
		{
			rDT.allowedNMETypes[i].y = (float)((dynamic)enemyArrays).enemyTypesPremade[(int)rDT.allowedNMETypes[i].x].spawnRateCurve.Evaluate(dungeonProgress);
			total += rDT.allowedNMETypes[i].y;
		}
		for (int j = 0; j < rDT.allowedNMETypes.Length; j++)
		{
			rDT.allowedNMETypes[j].y = rDT.allowedNMETypes[j].y / total;
		}
		Array.Sort(rDT.allowedNMETypes, new Comparison<Vector2>(Vector2YCompare));
	}

	public virtual void SetNMESpawnRates(Floor floor, WorldParameters worldParameters, int floorNumber)
	{
		float dungeonProgress;
		// With a fixed height, progress is `floorNumber / height` and is not clamped; floor 3 of
		// 12 gives 0.25. Otherwise it is clamped to [0,1] against `evaluationMax`.
		if (worldParameters.fixedHeight)
		{
			dungeonProgress = (float)floorNumber / worldParameters.height;
		}
		else
		{
			dungeonProgress = Mathf.Clamp01((float)((float)floorNumber / ((dynamic)globalGameControls).evaluationMax));
		}
		// `floor.nMESpawnRates` is indexed by enemy type without resizing, so it needs at least as
		// many entries as `enemyTypesPremade`.
		EnemyType[] enemyTypesPremade = enemyArrays.enemyTypesPremade;
		float total = 0f;
		int i;
		for (i = 0; i < enemyTypesPremade.Length; i++)
		{
			// A negative `confinedToFloorType` means the enemy may appear on any floor type. A
			// non-negative value gives weight 0 on every other floor type.
			if (enemyTypesPremade[i].confinedToFloorType >= 0)
			{
				if (enemyTypesPremade[i].confinedToFloorType == floor.typeIndex)
				{
					floor.nMESpawnRates[i] = new Vector2(i, (float)enemyTypesPremade[i].spawnRateCurve.Evaluate(dungeonProgress));
				}
				else
				{
					floor.nMESpawnRates[i] = new Vector2(i, 0f);
				}
			}
			else
			{
				floor.nMESpawnRates[i] = new Vector2(i, (float)enemyTypesPremade[i].spawnRateCurve.Evaluate(dungeonProgress));
			}
			total += floor.nMESpawnRates[i].y;
		}
		for (int k = 0; k < enemyTypesPremade.Length; k++)
		{
			floor.nMESpawnRates[k].y = floor.nMESpawnRates[k].y / total;
		}
		// Sorting after normalising moves entries around, so each enemy is identified by x, not by
		// array position.
		Array.Sort(floor.nMESpawnRates, new Comparison<Vector2>(Vector2YCompare));
		for (i = 0; i < floor.type.roomDetailTypes.Length; i++)
		{
			SetNMESPawnRatesForRoomDetailType(floor.type.roomDetailTypes[i], dungeonProgress);
		}
	}

	/// <summary>
	/// Orders ascending by y only and ignores x.
	/// </summary>
	public virtual int Vector2YCompare(Vector2 vA, Vector2 vB)
	{
		int result;
		if (!(vA.y >= vB.y))
		{
			result = -1;
		}
		else if (vA.y == vB.y)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// With both shrine-position stacks empty, picks the highest-indexed plain room that has enemy
	/// markers and was reached by the exit walk. It sets a random marker's `keyHolder` to 2 and
	/// returns that room index, or -1 if none qualifies. Otherwise it places shrine 6 at the top
	/// stored position and returns the room index held in w.
	/// </summary>
	public virtual int FindAndSetKeyHolder(Floor floor)
	{
		int holderRoom = -1;
		if (currentMasterWOIPos.length == 0 && currentPowerWOIPosNeeded.length == 0)
		{
			for (int i = 0; i < floor.rooms.Length; i++)
			{
				if (floor.rooms[i].type == RoomType.Room && floor.rooms[i].worldNMEMarkers.length > 0 && floor.rooms[i].exitWalkerThrough)
				{
					holderRoom = i;
				}
			}
			if (holderRoom == -1)
			{
				return -1;
			}
			// The int overload of `Random.Range` excludes the marker count, so the index is valid.
			int index = UnityEngine.Random.Range(0, floor.rooms[holderRoom].worldNMEMarkers.length);
			((dynamic)floor.rooms[holderRoom].worldNMEMarkers[index]).keyHolder = 2;
		}
		else
		{
			Vector4 woiPos;
			Vector3 position;
			WorldObject worldObject = floor.type.shrines[6];
			// The needed-power stack is used only when the master stack is empty and the exit is
			// locked. In each branch, xyz is the position, w the room index, and the popped entry
			// is not reused.
			if (currentMasterWOIPos.length == 0 && floor.exitLocked)
			{
				woiPos = (Vector4)currentPowerWOIPosNeeded[currentPowerWOIPosNeeded.length - 1];
				position = new Vector3(woiPos.x, woiPos.y, woiPos.z);
				AddWorldObjectInstance(floor.rooms[(int)woiPos.w], position, Quaternion.Euler(0f, UnityEngine.Random.Range(0, 360), 0f), worldObject, 6, true, new Vector2(-1f, -1f), (Vector3[])null);
				currentPowerWOIPosNeeded.Pop();
			}
			else
			{
				woiPos = (Vector4)currentMasterWOIPos[currentMasterWOIPos.length - 1];
				position = new Vector3(woiPos.x, woiPos.y, woiPos.z);
				AddWorldObjectInstance(floor.rooms[(int)woiPos.w], position, Quaternion.Euler(0f, UnityEngine.Random.Range(0, 360), 0f), worldObject, 6, true, new Vector2(-1f, -1f), (Vector3[])null);
				currentMasterWOIPos.Pop();
			}
			holderRoom = (int)woiPos.w;
		}
		return holderRoom;
	}

	/// <summary>
	/// With no optional power position stored, scans for the highest-indexed qualifying room at or
	/// above `number`. If none exists there, it falls back to the whole list, which can only give a
	/// lower index. In that room, the last marker whose `keyHolder` is 0 gets 1. It returns -1 when
	/// no room qualifies or all of that room's markers are already claimed.
	/// </summary>
	public virtual int FindAndSetCopperKeyHolder(Floor floor, int number)
	{
		int holderRoom = -1;
		if (currentPowerWOIPosOptional.length == 0)
		{
			for (int i = number; i < floor.rooms.Length; i++)
			{
				if (floor.rooms[i].type == RoomType.Room && floor.rooms[i].worldNMEMarkers.length > 0 && floor.rooms[i].exitWalkerThrough)
				{
					holderRoom = i;
				}
			}
			if (holderRoom == -1)
			{
				for (int i = 0; i < floor.rooms.Length; i++)
				{
					if (floor.rooms[i].type == RoomType.Room && floor.rooms[i].worldNMEMarkers.length > 0 && floor.rooms[i].exitWalkerThrough)
					{
						holderRoom = i;
					}
				}
			}
			if (holderRoom != -1)
			{
				int marker = -1;
				for (int j = 0; j < floor.rooms[holderRoom].worldNMEMarkers.length; j++)
				{
					if (((dynamic)floor.rooms[holderRoom].worldNMEMarkers[j]).keyHolder == 0)
					{
						marker = j;
					}
				}
				if (marker != -1)
				{
					((dynamic)floor.rooms[holderRoom].worldNMEMarkers[marker]).keyHolder = 1;
				}
				else
				{
					return -1;
				}
			}
		}
		else
		{
			// Places shrine 7 at the top optional power position and pops it, so the next call
			// uses the next stored entry.
			WorldObject worldObject = floor.type.shrines[7];
			Vector4 woiPos = (Vector4)currentPowerWOIPosOptional[currentPowerWOIPosOptional.length - 1];
			Vector3 position = new Vector3(woiPos.x, woiPos.y, woiPos.z);
			AddWorldObjectInstance(floor.rooms[(int)woiPos.w], position, Quaternion.Euler(0f, UnityEngine.Random.Range(0, 360), 0f), worldObject, 7, true, new Vector2(-1f, -1f), (Vector3[])null);
			currentPowerWOIPosOptional.Pop();
			holderRoom = (int)woiPos.w;
		}
		return holderRoom;
	}

	/// <summary>
	/// Links corridors to neighbouring corridors, not to rooms. Only interior cells are scanned, so
	/// each neighbour index stays in bounds. A corridor is added once, found by reference, to
	/// `adjacentCorridors`, and its index is pushed in step to `adjacentCorridorIndices` so the two
	/// lists stay parallel. The reverse link is added when the scan reaches the neighbour's own
	/// cell, if that cell is interior.
	/// </summary>
	public virtual void SetAdjacentRoomsForCorridors(Floor floor, WorldParameters worldParameters)
	{
		Corridor corridor = null;
		int[] adjacent = null;
		int[] incs = null;
		bool alreadyAdjacent = false;
		Corridor neighbour = null;
		for (int i = 1; i < worldParameters.floorSizeX - 1; i++)
		{
			for (int j = 1; j < worldParameters.floorSizeY - 1; j++)
			{
				if (floor.grid[i,j] != 6)
				{
					continue;
				}
				corridor = floor.corridors[floor.indexGrid[i,j]];
				adjacent = AdjacentTiles(floor, i, j);
				for (int k = 0; k < 4; k++)
				{
					if (adjacent[k] != 6)
					{
						continue;
					}
					incs = DirectionIncs(k);
					// A neighbour cell belonging to the same corridor is not a link.
					if (floor.indexGrid[i + incs[0],j + incs[1]] == corridor.arrayIndex)
					{
						continue;
					}
					neighbour = floor.corridors[floor.indexGrid[i + incs[0],j + incs[1]]];
					alreadyAdjacent = false;
					for (int l = 0; l < corridor.adjacentCorridors.length; l++)
					{
						if (corridor.adjacentCorridors[l] == neighbour)
						{
							alreadyAdjacent = true;
						}
					}
					if (!alreadyAdjacent)
					{
						corridor.adjacentCorridors.Push(neighbour);
						corridor.adjacentCorridorIndices.Push(neighbour.arrayIndex);
					}
				}
			}
		}
	}

	/// <summary>
	/// Starts an exit walk from the room under the player start cell and reports whether
	/// `ExitWalkerRoom` returned a positive count.
	/// </summary>
	public virtual bool ExitReachable(Floor floor, WorldParameters worldParameters)
	{
		bool result = false;
		Room room = null;
		room = floor.rooms[floor.indexGrid[floor.playerStartX,floor.playerStartY]];
		result = ExitWalkerRoom(floor, worldParameters, room) > 0;
		return result;
	}
}
