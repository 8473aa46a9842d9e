/*
 * Finds wall-mounted spots inside rooms where fixtures such as lights can go, builds the fixed
 * special rooms, and places or moves room lights. Every Eligible* method returns an Array of
 * Vector3 values in room-local cells: x and y are the cell and z is the facing yaw in degrees. The
 * Eligible* methods only read the room and floor grids. GenerateRoomLights and the Rearrange*
 * methods are the ones that add or move lights. GenerateNewSpecialRoom builds a complete Room,
 * entrance and fixed lights included, from the detail type chosen for its special room type.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

public partial class WorldFunctions : MonoBehaviour
{
	/// <summary>
	/// Returns an empty list unless the room is a Library whose first auxArray[0] element equals 1.
	/// Corner cells are left off the straight edges and are only added diagonally (45/135/225/315)
	/// when cornersToo is set. For a 4x3 room, i = 1..2 gives 4 spots and j = 1 gives 2, so 6
	/// spots, or 10 with corners.
	/// </summary>
	public virtual Array EligibleUpperPositions(Floor floor, Room room, bool cornersToo)
	{
		Array positions = new Array();
		if (room.detailType.architectureType != ArchitectureType.Library)
		{
			return positions;
		}
		// GetSlice with index 0 reads the first element of auxArray[0]; anything other than 1
		// yields no positions.
		if (!RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[1] { 0 }), 1))
		{
			return positions;
		}
		for (int i = 1; i < room.sizeX - 1; i++)
		{
			positions.Push(new Vector3(i, 0f, 0f));
			positions.Push(new Vector3(i, room.sizeY - 1, 180f));
		}
		for (int j = 1; j < room.sizeY - 1; j++)
		{
			positions.Push(new Vector3(0f, j, 90f));
			positions.Push(new Vector3(room.sizeX - 1, j, 270f));
		}
		if (cornersToo)
		{
			positions.Push(new Vector3(0f, 0f, 45f));
			positions.Push(new Vector3(0f, room.sizeY - 1, 135f));
			positions.Push(new Vector3(room.sizeX - 1, room.sizeY - 1, 225f));
			positions.Push(new Vector3(room.sizeX - 1, 0f, 315f));
		}
		return positions;
	}

	/// <summary>
	/// Finds wall cells on the chosen sides (n/e/s/w). Each spot needs no window on the outside
	/// neighbour and an objectGrid value other than 88 or 2 on the edge cell. When notEntrances is
	/// set, the outside neighbour must also hold no entrance. Corner cells can appear twice, once
	/// for each wall they touch.
	/// </summary>
	public virtual Array EligibleWallPositionsSelective(bool notEntrances, Floor floor, Room room, bool n, bool e, bool s, bool w)
	{
		Array positions = new Array();
		int angle = default(int);
		int originX = room.originX;
		int originY = room.originY;
		// Round libraries (first auxArray[0] element 2) use their own fixed corner layout, so none
		// of the edge scanning below applies.
		if (room.detailType.architectureType == ArchitectureType.Library && RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[1] { 0 }), 2))
		{
			return EligibleWallPositionsLibraryRound(floor, room);
		}
		for (int i = 0; i < room.sizeX; i++)
		{
			// Window and entrance checks look one cell outside the room in world coordinates,
			// while objectGrid is indexed in room-local cells.
			if (WindowHere(originX + i, originY - 1) == 0 && room.objectGrid[i, 0] != 88 && room.objectGrid[i, 0] != 2)
			{
				if (s && (!notEntrances || !EntranceHere(room.originX + i, room.originY - 1, floor)))
				{
					angle = 180;
					positions.Push(new Vector3(i, 0f, angle));
				}
			}
			if (WindowHere(originX + i, originY + room.sizeY) == 0 && room.objectGrid[i, room.sizeY - 1] != 88 && room.objectGrid[i, room.sizeY - 1] != 2)
			{
				if (n && (!notEntrances || !EntranceHere(room.originX + i, room.originY + room.sizeY, floor)))
				{
					angle = 0;
					positions.Push(new Vector3(i, room.sizeY - 1, angle));
				}
			}
		}
		for (int j = 0; j < room.sizeY; j++)
		{
			if (WindowHere(originX - 1, originY + j) == 0 && room.objectGrid[0, j] != 88 && room.objectGrid[0, j] != 2)
			{
				if (w && (!notEntrances || !EntranceHere(room.originX - 1, room.originY + j, floor)))
				{
					angle = 270;
					positions.Push(new Vector3(0f, j, angle));
				}
			}
			if (WindowHere(originX + room.sizeX, originY + j) == 0 && room.objectGrid[room.sizeX - 1, j] != 88 && room.objectGrid[room.sizeX - 1, j] != 2)
			{
				if (e && (!notEntrances || !EntranceHere(room.originX + room.sizeX, room.originY + j, floor)))
				{
					angle = 90;
					positions.Push(new Vector3(room.sizeX - 1, j, angle));
				}
			}
		}
		return positions;
	}

	/// <summary>
	/// Uses the sizeX/sizeY arguments rather than room.sizeX/sizeY for the scan bounds and edges. A
	/// spot needs no window outside, no 88 in objectGrid, a ground level of at least 0 inside, and
	/// no entrance or secondary entrance outside.
	/// </summary>
	public virtual Array EligibleWallPositions(Floor floor, Room room, int sizeX, int sizeY, bool onlyEven)
	{
		Array positions = new Array();
		int angle = default(int);
		int originX = room.originX;
		int originY = room.originY;
		if (room.detailType.architectureType == ArchitectureType.Library && RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[1] { 0 }), 2))
		{
			return EligibleWallPositionsLibraryRound(floor, room);
		}
		int margin = 0;
		int step = 1;
		// With onlyEven the scan starts at 1 and steps by 2, skipping corners. For sizeX = 6 that
		// visits i = 1 and 3, since i < 5.
		if (onlyEven)
		{
			margin = 1;
			step = 2;
		}
		for (int i = margin; i < sizeX - margin; i += step)
		{
			if (WindowHere(originX + i, originY - 1) == 0 && room.objectGrid[i, 0] != 88 && groundLevelGrid[originX + i, originY] >= 0 && !EntOrSecEntHere(originX + i, originY - 1, floor))
			{
				angle = 180;
				positions.Push(new Vector3(i, 0f, angle));
			}
			if (WindowHere(originX + i, originY + sizeY) == 0 && room.objectGrid[i, sizeY - 1] != 88 && groundLevelGrid[originX + i, originY + sizeY - 1] >= 0 && !EntOrSecEntHere(originX + i, originY + sizeY, floor))
			{
				angle = 0;
				positions.Push(new Vector3(i, sizeY - 1, angle));
			}
		}
		for (int j = margin; j < sizeY - margin; j += step)
		{
			if (WindowHere(originX - 1, originY + j) == 0 && room.objectGrid[0, j] != 88 && groundLevelGrid[originX, originY + j] >= 0 && !EntOrSecEntHere(originX - 1, originY + j, floor))
			{
				angle = 270;
				positions.Push(new Vector3(0f, j, angle));
			}
			if (WindowHere(originX + sizeX, originY + j) == 0 && room.objectGrid[sizeX - 1, j] != 88 && groundLevelGrid[originX + sizeX - 1, originY + j] >= 0 && !EntOrSecEntHere(originX + sizeX, originY + j, floor))
			{
				angle = 90;
				positions.Push(new Vector3(sizeX - 1, j, angle));
			}
		}
		return positions;
	}

	/// <summary>
	/// A room with no masterGrid counts as zero everywhere, so callers treat every cell as free.
	/// </summary>
	public virtual bool MasterGridHereZero(Room room, int x, int y)
	{
		if (room.masterGrid != null)
		{
			return room.masterGrid[x, y] == 0;
		}
		return true;
	}

	/// <summary>
	/// Assumes a 3x3 footprint: the corners are local (0,0), (0,2), (2,2) and (2,0), and the
	/// outside cells sit at offsets -1 and +3. Element 18 of auxArray[0] names one corner (0–3)
	/// that is skipped. Every other corner gets a spot on each of its two outer sides where
	/// floor.grid holds 4.
	/// </summary>
	public virtual Array EligibleWallPositionsLibraryRound(Floor floor, Room room)
	{
		Array positions = new Array();
		if (!RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[1] { 18 }), 0))
		{
			if (floor.grid[room.originX - 1, room.originY] == 4)
			{
				positions.Push(new Vector3(0f, 0f, 270f));
			}
			if (floor.grid[room.originX, room.originY - 1] == 4)
			{
				positions.Push(new Vector3(0f, 0f, 180f));
			}
		}
		if (!RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[1] { 18 }), 1))
		{
			if (floor.grid[room.originX - 1, room.originY + 2] == 4)
			{
				positions.Push(new Vector3(0f, 2f, 270f));
			}
			if (floor.grid[room.originX, room.originY + 3] == 4)
			{
				positions.Push(new Vector3(0f, 2f, 0f));
			}
		}
		if (!RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[1] { 18 }), 2))
		{
			if (floor.grid[room.originX + 3, room.originY + 2] == 4)
			{
				positions.Push(new Vector3(2f, 2f, 90f));
			}
			if (floor.grid[room.originX + 2, room.originY + 3] == 4)
			{
				positions.Push(new Vector3(2f, 2f, 0f));
			}
		}
		if (!RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[1] { 18 }), 3))
		{
			if (floor.grid[room.originX + 3, room.originY] == 4)
			{
				positions.Push(new Vector3(2f, 0f, 90f));
			}
			if (floor.grid[room.originX + 2, room.originY - 1] == 4)
			{
				positions.Push(new Vector3(2f, 0f, 180f));
			}
		}
		// Indexed in the same corner order as above, so each pair below is two corners that share
		// a wall.
		bool[] nearEntrances = new bool[4]
		{
			EntranceNear(room.originX, room.originY, floor),
			EntranceNear(room.originX, room.originY + 2, floor),
			EntranceNear(room.originX + 2, room.originY + 2, floor),
			EntranceNear(room.originX + 2, room.originY, floor)
		};
		// A wall's middle cell is offered only when both corners at its ends have an entrance near
		// them.
		if (nearEntrances[0] && nearEntrances[1])
		{
			positions.Push(new Vector3(0f, 1f, 270f));
		}
		if (nearEntrances[1] && nearEntrances[2])
		{
			positions.Push(new Vector3(1f, 2f, 0f));
		}
		if (nearEntrances[2] && nearEntrances[3])
		{
			positions.Push(new Vector3(2f, 1f, 90f));
		}
		if (nearEntrances[3] && nearEntrances[0])
		{
			positions.Push(new Vector3(1f, 0f, 180f));
		}
		return positions;
	}

	/// <summary>
	/// Cave rooms take any edge cell that is not a miniMaze cell and has no entrance near it. The
	/// entrance check uses the edge cell itself, not the outside neighbour. The loops stop at size
	/// - 1, so the last x on the south/north walls and the last y on the west/east walls are never
	/// offered.
	/// </summary>
	public virtual Array EligibleWallPositionsCave(Floor floor, Room room)
	{
		Array positions = new Array();
		for (int i = 0; i < room.sizeX - 1; i++)
		{
			if (!room.miniMaze[i, 0] && !EntranceNear(room.originX + i, room.originY, floor))
			{
				positions.Push(new Vector3(i, 0f, 180f));
			}
			if (!room.miniMaze[i, room.sizeY - 1] && !EntranceNear(room.originX + i, room.originY + room.sizeY - 1, floor))
			{
				positions.Push(new Vector3(i, room.sizeY - 1, 0f));
			}
		}
		for (int j = 0; j < room.sizeY - 1; j++)
		{
			if (!room.miniMaze[0, j] && !EntranceNear(room.originX, room.originY + j, floor))
			{
				positions.Push(new Vector3(0f, j, 270f));
			}
			if (!room.miniMaze[room.sizeX - 1, j] && !EntranceNear(room.originX + room.sizeX - 1, room.originY + j, floor))
			{
				positions.Push(new Vector3(room.sizeX - 1, j, 90f));
			}
		}
		return positions;
	}

	/// <summary>
	/// Offers only odd offsets from 1 up to size - 2 on each wall, so corners are never used. For
	/// sizeX = 7 that is x = 1, 3 and 5. A spot needs an objectGrid value (from the caller's grid,
	/// not room.objectGrid) other than 2 or 4, and a ground level of at least 0.
	/// </summary>
	public virtual Array EligibleWallPositionsMedium(Room room, int sizeX, int sizeY, int[,] objectGrid)
	{
		Array positions = new Array();
		int angle = default(int);
		int index;
		Array result;
		// Caves also reject miniMaze cells. The two branches are otherwise the same.
		if (room.detailType.architectureType == ArchitectureType.Cave)
		{
			for (index = 1; index < sizeX - 1; index += 2)
			{
				if (objectGrid[index, 0] != 2 && objectGrid[index, 0] != 4 && groundLevelGrid[room.originX + index, room.originY] >= 0 && !room.miniMaze[index, 0])
				{
					angle = 180;
					positions.Push(new Vector3(index, 0f, angle));
				}
				if (objectGrid[index, sizeY - 1] != 2 && objectGrid[index, sizeY - 1] != 4 && groundLevelGrid[room.originX + index, room.originY + sizeY - 1] >= 0 && !room.miniMaze[index, sizeY - 1])
				{
					angle = 0;
					positions.Push(new Vector3(index, sizeY - 1, angle));
				}
			}
			for (index = 1; index < sizeY - 1; index += 2)
			{
				if (objectGrid[0, index] != 2 && objectGrid[0, index] != 4 && groundLevelGrid[room.originX, room.originY + index] >= 0 && !room.miniMaze[0, index])
				{
					angle = 270;
					positions.Push(new Vector3(0f, index, angle));
				}
				if (objectGrid[sizeX - 1, index] != 2 && objectGrid[sizeX - 1, index] != 4 && groundLevelGrid[room.originX + sizeX - 1, room.originY + index] >= 0 && !room.miniMaze[sizeX - 1, index])
				{
					angle = 90;
					positions.Push(new Vector3(sizeX - 1, index, angle));
				}
			}
			result = positions;
		}
		else
		{
			for (index = 1; index < sizeX - 1; index += 2)
			{
				if (objectGrid[index, 0] != 2 && objectGrid[index, 0] != 4 && groundLevelGrid[room.originX + index, room.originY] >= 0)
				{
					angle = 180;
					positions.Push(new Vector3(index, 0f, angle));
				}
				if (objectGrid[index, sizeY - 1] != 2 && objectGrid[index, sizeY - 1] != 4 && groundLevelGrid[room.originX + index, room.originY + sizeY - 1] >= 0)
				{
					angle = 0;
					positions.Push(new Vector3(index, sizeY - 1, angle));
				}
			}
			for (index = 1; index < sizeY - 1; index += 2)
			{
				if (objectGrid[0, index] != 2 && objectGrid[0, index] != 4 && groundLevelGrid[room.originX, room.originY + index] >= 0)
				{
					angle = 270;
					positions.Push(new Vector3(0f, index, angle));
				}
				if (objectGrid[sizeX - 1, index] != 2 && objectGrid[sizeX - 1, index] != 4 && groundLevelGrid[room.originX + sizeX - 1, room.originY + index] >= 0)
				{
					angle = 90;
					positions.Push(new Vector3(sizeX - 1, index, angle));
				}
			}
			result = positions;
		}
		return result;
	}

	/// <summary>
	/// specialRoomType selects the detail type: 1 player cell, 2 stairs up, 3 stairs down, 4
	/// smithy, 5 shop, 6 stairs out, 7 boss. Any other value leaves detailType unassigned, and the
	/// size reads after the chain depend on it, so callers must pass 1–7.
	/// </summary>
	public virtual Room GenerateNewSpecialRoom(Floor floor, int originX, int originY, int specialRoomType, int index)
	{
		Room room = new Room();
		room.originX = originX;
		room.originY = originY;
		room.charted = false;
		room.arrayIndex = index;
		room.worldObjectInstances = new Array();
		room.specialRoomType = (SpecialRoomType)specialRoomType;
		int roomType = specialRoomType;
		if (roomType == 2)
		{
			// The range is stretched by almost half a step at each end so that rounding gives each
			// index the same odds. With 3 stair types the value lies in -0.499..2.499 and rounds
			// to 0, 1 or 2.
			room.detailTypeIndex = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, floor.type.stairsUps.Length - 0.501f));
			room.detailType = floor.type.stairsUps[room.detailTypeIndex];
		}
		else if (roomType == 3)
		{
			room.detailTypeIndex = Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, floor.type.stairsDowns.Length - 0.501f));
			room.detailType = floor.type.stairsDowns[room.detailTypeIndex];
			room.charted = true;
		}
		else if (roomType == 1)
		{
			room.detailType = worldArrays.playerCell;
			room.charted = true;
			// The player cell always holds the start chest at the room's local origin with no
			// rotation.
			AddWorldObjectInstance(room, Vector3.zero, Quaternion.identity, floor.type.playerStartChest, 0, false, new Vector2(0f, 0f), (Vector3[])null);
		}
		else if (roomType == 4)
		{
			room.detailType = floor.type.smithy;
		}
		else if (roomType == 5)
		{
			room.detailType = floor.type.shop;
		}
		else if (roomType == 6)
		{
			room.detailType = floor.type.stairsOut;
		}
		else if (roomType == 7)
		{
			room.detailType = floor.type.bossRoomDetailType;
		}
		// Special rooms have fixed dimensions and use the detail type's minimum height.
		room.sizeX = room.detailType.fixedSizeX;
		room.sizeY = room.detailType.fixedSizeY;
		room.height = room.detailType.minHeight;
		room.type = RoomType.Special;
		room.entrances = new Array();
		int entranceSide = default(int);
		// The side flag is 0 unless the fixed entrance sits in the last column of the room, in
		// which case it is 1.
		if (room.detailType.fixedEntranceX < room.detailType.fixedSizeX - 1)
		{
			entranceSide = 0;
		}
		else
		{
			entranceSide = 1;
		}
		// Stored as (world x, world y, side, 0).
		room.entrances.Push(new Vector4(room.detailType.fixedEntranceX + originX, room.detailType.fixedEntranceY + originY, entranceSide, 0f));
		// When the floor's exit is locked, every special room's entrance is added to lockedDoors
		// with the value 2.
		if (floor.exitLocked)
		{
			floor.lockedDoors.Push(new Vector3(room.detailType.fixedEntranceX + originX, room.detailType.fixedEntranceY + originY, 2f));
		}
		room.adjacentCorridors = new Array();
		room.adjacentCorridorIndices = new Array();
		room.adjacentRooms = new Array();
		room.adjacentRoomIndices = new Array();
		room.worldNMEMarkers = new Array();
		room.lightWOIs = new Array();
		Vector3 position = default(Vector3);
		Quaternion rotation = default(Quaternion);
		float orientation = default(float);
		// Fixed light positions are local, so the origin is added. The yaw is the detail type's
		// per-light rotation minus the light object's orientation, which is cast to int first.
		for (int i = 0; i < room.detailType.fixedLightPositions.Length; i++)
		{
			position = room.detailType.fixedLightPositions[i];
			position.x = position.x + (float)originX;
			position.y = position.y + (float)originY;
			orientation = UnityBuiltins.parseFloat((int)floor.type.lightWorldObjects[room.detailType.lightType].orientation);
			rotation = Quaternion.Euler(new Vector3(0f, room.detailType.fixedLightYRotations[i] - orientation, 0f));
			AddLightWOI(room, position, rotation, floor.type.lightWorldObjects[room.detailType.lightType], room.detailType.lightType);
		}
		return room;
	}

	/// <summary>
	/// Only ordinary rooms are lit. A detail type's dontGenerateLights flag is honoured except in
	/// spikes rooms whose sizeX + sizeY is not 6. For example, a 3x3 spikes room keeps its flag,
	/// while a 4x3 one is always lit.
	/// </summary>
	public virtual void GenerateAllRoomLights(Floor floor, float lightsPerSquare)
	{
		bool skipLights = default(bool);
		for (int i = 0; i < floor.rooms.Length; i++)
		{
			if (floor.rooms[i].type != RoomType.Room)
			{
				continue;
			}
			skipLights = floor.rooms[i].detailType.dontGenerateLights;
			if (floor.rooms[i].detailType.architectureType == ArchitectureType.SpikesRoom && floor.rooms[i].sizeX + floor.rooms[i].sizeY != 6)
			{
				skipLights = false;
			}
			if (!skipLights)
			{
				GenerateRoomLights(floor, i, lightsPerSquare);
			}
		}
	}

	/// <summary>
	/// Spreads lights evenly along the perimeter, walking the west wall, then north, then east,
	/// then south. Each light index is recorded in room.lights. For a 4x3 room at 0.25 lights per
	/// square: 12 * 0.25 gives 3 lights, and the perimeter of 14 gives a spacing of 14 / 3 = 4. i =
	/// 1 lands on the north wall at local x 0, i = 2 on the east wall at local y 2, and i = 3 on
	/// the south wall at local x 2.
	/// </summary>
	public virtual void GenerateRoomLights(Floor floor, int roomIndex, float lightsPerSquare)
	{
		int lightCount = Mathf.RoundToInt(floor.rooms[roomIndex].sizeX * floor.rooms[roomIndex].sizeY * lightsPerSquare);
		// Even a very low density gives at least one light.
		if (lightCount <= 0)
		{
			lightCount = 1;
		}
		floor.rooms[roomIndex].lights = new int[lightCount];
		Vector3 position = default(Vector3);
		int perimeter = (floor.rooms[roomIndex].sizeX + floor.rooms[roomIndex].sizeY) * 2;
		// perimeter / lightCount is integer division, so RoundToInt gets an already truncated
		// value. If lightCount exceeds the perimeter, spacing is 0 and every light lands at the
		// west wall origin.
		int spacing = Mathf.RoundToInt(perimeter / lightCount);
		int angle = 0;
		Quaternion rotation = default(Quaternion);
		int orientation = default(int);
		Room room = floor.rooms[roomIndex];
		for (int i = 1; i <= lightCount; i++)
		{
			if (i * spacing <= floor.rooms[roomIndex].sizeY)
			{
				angle = 270;
				position.x = floor.rooms[roomIndex].originX;
				position.y = floor.rooms[roomIndex].originY + Mathf.Min(spacing * i, floor.rooms[roomIndex].sizeY - 1);
			}
			else if (i * spacing <= floor.rooms[roomIndex].sizeY + floor.rooms[roomIndex].sizeX)
			{
				angle = 0;
				position.y = floor.rooms[roomIndex].originY + floor.rooms[roomIndex].sizeY - 1;
				position.x = floor.rooms[roomIndex].originX + spacing * i - floor.rooms[roomIndex].sizeY - 1;
			}
			else if (i * spacing <= floor.rooms[roomIndex].sizeY * 2 + floor.rooms[roomIndex].sizeX)
			{
				angle = 90;
				position.x = floor.rooms[roomIndex].originX + floor.rooms[roomIndex].sizeX - 1;
				position.y = floor.rooms[roomIndex].originY + floor.rooms[roomIndex].sizeY - (spacing * i - floor.rooms[roomIndex].sizeY - floor.rooms[roomIndex].sizeX);
			}
			else if (i * spacing <= floor.rooms[roomIndex].sizeY * 2 + floor.rooms[roomIndex].sizeX * 2)
			{
				angle = 180;
				position.y = floor.rooms[roomIndex].originY;
				position.x = floor.rooms[roomIndex].originX + floor.rooms[roomIndex].sizeX - (spacing * i - floor.rooms[roomIndex].sizeY * 2 - floor.rooms[roomIndex].sizeX);
			}
			else
			{
				spacing -= floor.rooms[roomIndex].sizeY * 2 + floor.rooms[roomIndex].sizeX * 2;
				angle = 270;
				position.x = floor.rooms[roomIndex].originX;
				position.y = floor.rooms[roomIndex].originY + spacing * i;
			}
			// Position z is set only by CheckIfEntranceAndMove; it is then capped at
			// globalGameControls.maxLightHeight and lowered by 20 in caves.
			position = CheckIfEntranceAndMove(floor, position, angle);
			// globalGameControls is read by property name at runtime, so the compare and the unbox
			// are resolved dynamically.
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", position.z, UnityRuntimeServices.GetProperty(globalGameControls, "maxLightHeight"))))
			{
				position.z = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(globalGameControls, "maxLightHeight"));
			}
			if (room.detailType.architectureType == ArchitectureType.Cave)
			{
				position.z = position.z - 20f;
			}
			orientation = (int)floor.type.lightWorldObjects[floor.rooms[roomIndex].detailType.lightType].orientation;
			rotation = Quaternion.Euler(new Vector3(0f, angle - orientation, 0f));
			AddLightWOI(floor.rooms[roomIndex], position, rotation, floor.type.lightWorldObjects[floor.rooms[roomIndex].detailType.lightType], floor.rooms[roomIndex].detailType.lightType);
			// Stores the index of the last entry in worldObjectInstances after AddLightWOI, tying
			// each light slot to its instance.
			floor.rooms[roomIndex].lights[i - 1] = floor.rooms[roomIndex].worldObjectInstances.length - 1;
		}
	}

	/// <summary>
	/// Moves existing lights to free cave wall spots. Only lights whose current local cell passes
	/// CaveGridAt are moved. Each one takes the next candidate from the front of the list. Because
	/// Shift shrinks the list and the loop also stops at positions.length, fewer lights may be
	/// checked than exist.
	/// </summary>
	public virtual void RearrangeRoomLightsForCave(Floor floor, Room room)
	{
		Array positions = EligibleWallPositionsCave(floor, room);
		Vector3 position = default(Vector3);
		float yRotation = default(float);
		bool occupied = default(bool);
		if (positions.length > 0)
		{
			for (int i = 0; i < room.lightWOIs.length && i < positions.length; i++)
			{
				if (!CaveGridAt(room, RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(room.lightWOIs[i], "position"), "x"), room.originX)), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(room.lightWOIs[i], "position"), "y"), room.originY))))
				{
					continue;
				}
				// The candidate is consumed even when it turns out to be occupied, so the light
				// keeps its place and that spot is not offered again.
				position = (Vector3)positions.Shift();
				occupied = false;
				for (int j = 0; j < room.lightWOIs.length; j++)
				{
					if (RuntimeServices.EqualityOperator(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(room.lightWOIs[j], "position"), "x"), room.originX), position.x) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(room.lightWOIs[j], "position"), "y"), position.y + (float)room.originY))
					{
						occupied = true;
					}
				}
				if (occupied)
				{
					continue;
				}
				// Candidates are local and lights are stored in world coordinates, so the room
				// origin is added.
				float newX = position.x + (float)room.originX;
				object lightX = room.lightWOIs[i];
				object lightPositionX = UnityRuntimeServices.GetProperty(lightX, "position");
				// The position is fetched as a boxed struct copy. PropagateValueTypeChanges writes
				// the edited copy back to the light, and without it the change would be lost.
				RuntimeServices.SetProperty(lightPositionX, "x", (object)newX);
				UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
				{
					new UnityRuntimeServices.MemberValueTypeChange(lightX, "position", lightPositionX)
				});
				float newY = position.y + (float)room.originY;
				object lightY = room.lightWOIs[i];
				object lightPositionY = UnityRuntimeServices.GetProperty(lightY, "position");
				RuntimeServices.SetProperty(lightPositionY, "y", (object)newY);
				UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
				{
					new UnityRuntimeServices.MemberValueTypeChange(lightY, "position", lightPositionY)
				});
				// The candidate's z holds the wall-facing yaw, which becomes the light's new
				// rotation.
				yRotation = position.z;
				RuntimeServices.SetProperty(room.lightWOIs[i], "rotation", Quaternion.Euler(0f, yRotation, 0f));
			}
		}
	}

	/// <summary>
	/// Moves lights onto the room's centre column, floor(sizeX / 2), in rows 0 to sizeY - 2. For
	/// sizeX = 5 that is world x = originX + 2. Only x and y change; z and rotation stay as they
	/// were.
	/// </summary>
	public virtual void RearrangeRoomLightsForCellBlock(Floor floor, Room room)
	{
		Array positions = new Array();
		int row;
		for (row = 0; row < room.sizeY - 1; row++)
		{
			positions.Push(new Vector2(Mathf.FloorToInt(room.sizeX / 2) + room.originX, row + room.originY));
		}
		int index = default(int);
		for (int i = 0; i < room.lightWOIs.length; i++)
		{
			// Each light gets a random row that is then removed from the list, so no two lights
			// share a cell.
			index = UnityEngine.Random.Range(0, positions.length);
			object newX = UnityRuntimeServices.GetProperty(positions[index], "x");
			object lightX = room.lightWOIs[i];
			object lightPositionX = UnityRuntimeServices.GetProperty(lightX, "position");
			RuntimeServices.SetProperty(lightPositionX, "x", newX);
			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
			{
				new UnityRuntimeServices.MemberValueTypeChange(lightX, "position", lightPositionX)
			});
			object newY = UnityRuntimeServices.GetProperty(positions[index], "y");
			object lightY = room.lightWOIs[i];
			object lightPositionY = UnityRuntimeServices.GetProperty(lightY, "position");
			RuntimeServices.SetProperty(lightPositionY, "y", newY);
			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1]
			{
				new UnityRuntimeServices.MemberValueTypeChange(lightY, "position", lightPositionY)
			});
			positions.RemoveAt(index);
			// Once the rows run out, any remaining lights keep their current positions.
			if (positions.length <= 0)
			{
				break;
			}
		}
	}
}
