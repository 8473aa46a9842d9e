/*
 * The members of WorldFunctions that the generator and the loader call and that no other piece
 * holds: the records that generation adds to rooms, corridors and the floor (world object
 * instances, lights, enemy markers), the random enemy type draws, the line setters of the upper
 * and ancillary grids, the light placement helpers, the data of the 3x3 spikes room, and the
 * entry points of the floor loader and of Pathfinding.
 */
using System;
using System.Collections;
using UnityEngine;
using Array = UnityScript.Lang.Array;
using Boo.Lang.Runtime;
using UnityScript.Lang;

public partial class WorldFunctions : MonoBehaviour
{
	/// <summary>
	/// The floor that is loaded now (Pathfinding reads it).
	/// </summary>
	public virtual Floor currentFloor
	{
		get { return activeFloor; }
	}

	/// <summary>
	/// Builds the scene of the character's current floor over several frames (the LoadActiveFloorGenerator).
	/// up tells from where the player arrives: true puts him at playerStart, false at
	/// playerStartDown.
	/// </summary>
	public virtual IEnumerator LoadActiveFloor(bool up)
	{
		return new LoadActiveFloorGenerator(up, this).GetEnumerator();
	}

	/// <summary>
	/// The grid cell (x, y) of a world position.
	/// </summary>
	public virtual Vector2 WorldToGridPos(Vector3 worldPos)
	{
		Vector3 gridPos = WorldToGrid(worldPos);
		return new Vector2(gridPos.x, gridPos.y);
	}

	// ---------------- world object instances ----------------

	/// <summary>
	/// A new instance of the world object: position and rotation are those of the scene, index is
	/// the object's index in the list it was drawn from, universal whether that list was one of the
	/// floor type's universal lists, gridPos the floor cell it stands on ((-1, -1) for none). Its
	/// size bracket and type come from the world object. Its sub objects start empty; carriers fill
	/// them.
	/// </summary>
	private WorldObjectInstance NewWorldObjectInstance(Vector3 position, Quaternion rotation, WorldObject worldObject, int index, bool universal, Vector2 gridPos)
	{
		WorldObjectInstance worldObjectInstance = new WorldObjectInstance();
		worldObjectInstance.worldObject = worldObject;
		worldObjectInstance.worldObjectIndex = index;
		worldObjectInstance.sizeBracket = worldObject.sizeBracket;
		worldObjectInstance.wOType = (int)worldObject.wOType;
		worldObjectInstance.universal = universal;
		worldObjectInstance.gridPos = gridPos;
		worldObjectInstance.position = position;
		worldObjectInstance.rotation = rotation;
		worldObjectInstance.used = false;
		worldObjectInstance.subObjects = new Array();
		return worldObjectInstance;
	}

	public virtual void AddWorldObjectInstance(Room room, Vector3 position, Quaternion rotation, WorldObject worldObject, int index, bool universal, Vector2 gridPos)
	{
		AddWorldObjectInstance(room, position, rotation, worldObject, index, universal, gridPos, null);
	}

	/// <summary>
	/// Adds the instance to the room's world objects; triggeredWOIs lists the objects that it
	/// triggers (a fuse box's traps).
	/// </summary>
	public virtual void AddWorldObjectInstance(Room room, Vector3 position, Quaternion rotation, WorldObject worldObject, int index, bool universal, Vector2 gridPos, Vector3[] triggeredWOIs)
	{
		WorldObjectInstance worldObjectInstance = NewWorldObjectInstance(position, rotation, worldObject, index, universal, gridPos);
		worldObjectInstance.triggeredWOIs = triggeredWOIs;
		if (room.worldObjectInstances == null)
		{
			room.worldObjectInstances = new Array();
		}
		room.worldObjectInstances.Push(worldObjectInstance);
	}

	public virtual void AddWorldObjectInstanceToCorridor(Corridor corridor, Vector3 position, Quaternion rotation, WorldObject worldObject, int index, bool universal, Vector2 gridPos)
	{
		if (corridor.worldObjectInstances == null)
		{
			corridor.worldObjectInstances = new Array();
		}
		corridor.worldObjectInstances.Push(NewWorldObjectInstance(position, rotation, worldObject, index, universal, gridPos));
	}

	/// <summary>
	/// A corridor light: position holds the cell (x, y) and the height above its ground level (z),
	/// as ConstructCorridorLights reads it. The light's index is its place in floor.corridorLights,
	/// which the caller stores in cLightGrid.
	/// </summary>
	public virtual void AddWorldObjectInstanceToCLights(Floor floor, Vector3 position, Quaternion rotation, WorldObject worldObject, int lightType)
	{
		floor.corridorLights.Push(NewWorldObjectInstance(position, rotation, worldObject, lightType, true, new Vector2(position.x, position.y)));
	}

	/// <summary>
	/// A room light: position holds the cell (x, y) and the light's height (z).
	/// </summary>
	public virtual void AddLightWOI(Room room, Vector3 position, Quaternion rotation, WorldObject worldObject, int lightType)
	{
		if (room.lightWOIs == null)
		{
			room.lightWOIs = new Array();
		}
		room.lightWOIs.Push(NewWorldObjectInstance(position, rotation, worldObject, lightType, true, new Vector2(position.x, position.y)));
	}

	// ---------------- enemy markers ----------------

	/// <summary>
	/// An enemy marker of the type at the position (the scene's) facing eulerAngles. When canBeRare
	/// is set the marker becomes a rare mob at rareMobRate. enemyType is the type to spawn, or null
	/// for the type of typeIndex. level is the height level the marker stands on, which its
	/// position already holds.
	/// </summary>
	private WorldNMEMarker NewNMEMarker(Vector3 position, Vector3 eulerAngles, bool canBeRare, EnemyType enemyType, int typeIndex, float level)
	{
		WorldNMEMarker marker = new WorldNMEMarker();
		marker.typeIndex = typeIndex;
		marker.position = position;
		marker.eulerAngles = eulerAngles;
		marker.isRareMob = canBeRare && UnityEngine.Random.value < globalGameControls.rareMobRate;
		if (enemyType != null)
		{
			marker.enemyType = enemyType;
		}
		else if (marker.isRareMob)
		{
			marker.enemyType = enemyArrays.goldBlob;
		}
		else
		{
			marker.enemyType = enemyArrays.enemyTypesPremade[typeIndex];
		}
		nMEMarkersAdded++;
		return marker;
	}

	public virtual void AddNMEMarker(Room room, Vector3 position, Vector3 eulerAngles, bool canBeRare, EnemyType enemyType, int typeIndex, float level)
	{
		if (room.worldNMEMarkers == null)
		{
			room.worldNMEMarkers = new Array();
		}
		room.worldNMEMarkers.Push(NewNMEMarker(position, eulerAngles, canBeRare, enemyType, typeIndex, level));
	}

	public virtual void AddNMEMarkerToCorridor(Corridor corridor, Vector3 position, Vector3 eulerAngles, bool canBeRare, EnemyType enemyType, int typeIndex, float level)
	{
		if (corridor.worldNMEMarkers == null)
		{
			corridor.worldNMEMarkers = new Array();
		}
		corridor.worldNMEMarkers.Push(NewNMEMarker(position, eulerAngles, canBeRare, enemyType, typeIndex, level));
	}

	// ---------------- random enemy types ----------------

	/// <summary>
	/// Draws the x of one of the (type index, weight) pairs by weight, walking from the last pair
	/// as GetRandomRoomDetailTypeIndex does. Returns -1 when no pair has weight.
	/// </summary>
	private int GetRandomWeightedIndex(Vector2[] rates)
	{
		if (rates == null || rates.Length == 0)
		{
			return -1;
		}
		float total = 0f;
		for (int i = 0; i < rates.Length; i++)
		{
			total += rates[i].y;
		}
		if (total <= 0f)
		{
			return -1;
		}
		float roll = UnityEngine.Random.value * total;
		float cumulative = 0f;
		for (int i = rates.Length - 1; i >= 0; i--)
		{
			cumulative += rates[i].y;
			if (!(roll >= cumulative))
			{
				return (int)rates[i].x;
			}
		}
		return (int)rates[0].x;
	}

	/// <summary>
	/// An enemy type for the room: drawn by weight from rates, or from the types that the room's
	/// detail type allows when rates is null or empty.
	/// </summary>
	public virtual int GetRandomNMETypeForRoom(Room room, Vector2[] rates)
	{
		int type = -1;
		if (rates != null && rates.Length > 0)
		{
			type = GetRandomWeightedIndex(rates);
		}
		if (type < 0)
		{
			type = GetRandomWeightedIndex(room.detailType.allowedNMETypes);
		}
		if (type < 0)
		{
			type = GetRandomNMEType(null);
		}
		return type;
	}

	/// <summary>
	/// Whether the enemy type may be drawn at random on the floor: no boss, and not confined to
	/// another floor type.
	/// </summary>
	private bool NMETypeFitsFloor(int typeIndex, Floor floor)
	{
		EnemyType enemyType = enemyArrays.enemyTypesPremade[typeIndex];
		if (enemyType.bossType != 0)
		{
			return false;
		}
		return floor == null || enemyType.confinedToFloorType < 0 || enemyType.confinedToFloorType == floor.typeIndex;
	}

	/// <summary>
	/// An enemy type for the floor, drawn by the floor's spawn rates (tiered spawning) or, without
	/// them, evenly among the types that fit the floor.
	/// </summary>
	public virtual int GetRandomNMEType(Floor floor)
	{
		return GetRandomSpecificNMEType(floor, false, false);
	}

	/// <summary>
	/// As GetRandomNMEType, limited to the enemies that fight at close range (melee) or that shoot
	/// (ranged). When no type qualifies the limit is dropped.
	/// </summary>
	public virtual int GetRandomSpecificNMEType(Floor floor, bool melee, bool ranged)
	{
		EnemyType[] enemyTypesPremade = enemyArrays.enemyTypesPremade;
		Array candidates = new Array();
		int i;
		if (floor != null && floor.nMESpawnRates != null)
		{
			for (i = 0; i < floor.nMESpawnRates.Length; i++)
			{
				int typeIndex = (int)floor.nMESpawnRates[i].x;
				if (floor.nMESpawnRates[i].y > 0f && NMETypeFitsSpecifics(enemyTypesPremade[typeIndex], melee, ranged))
				{
					candidates.Push(floor.nMESpawnRates[i]);
				}
			}
		}
		if (candidates.length == 0)
		{
			for (i = 0; i < enemyTypesPremade.Length; i++)
			{
				if (NMETypeFitsFloor(i, floor) && NMETypeFitsSpecifics(enemyTypesPremade[i], melee, ranged))
				{
					candidates.Push(new Vector2(i, 1f));
				}
			}
		}
		if (candidates.length == 0)
		{
			if (melee || ranged)
			{
				return GetRandomSpecificNMEType(floor, false, false);
			}
			return 0;
		}
		return GetRandomWeightedIndex((Vector2[])candidates.ToBuiltin(typeof(Vector2)));
	}

	private bool NMETypeFitsSpecifics(EnemyType enemyType, bool melee, bool ranged)
	{
		if (melee && enemyType.shooter)
		{
			return false;
		}
		if (ranged && !enemyType.shooter)
		{
			return false;
		}
		return true;
	}

	// ---------------- grid lines ----------------

	/// <summary>
	/// Sets upperGrid to value on every cell from (x1, y1) to (x2, y2), both ends included,
	/// stepping one cell at a time toward the end on each axis.
	/// </summary>
	public virtual void SetUpperGridLine(int x1, int y1, int x2, int y2, int value)
	{
		int x = x1;
		int y = y1;
		upperGrid[x, y] = value;
		while (x != x2 || y != y2)
		{
			x += Math.Sign(x2 - x);
			y += Math.Sign(y2 - y);
			upperGrid[x, y] = value;
		}
	}

	/// <summary>
	/// Sets ancGrid to value on every cell from (x1, y1) to (x2, y2), as SetUpperGridLine does.
	/// </summary>
	public virtual void SetAncGridLine(int x1, int y1, int x2, int y2, bool value)
	{
		int x = x1;
		int y = y1;
		ancGrid[x, y] = value;
		while (x != x2 || y != y2)
		{
			x += Math.Sign(x2 - x);
			y += Math.Sign(y2 - y);
			ancGrid[x, y] = value;
		}
	}

	/// <summary>
	/// Whether the room-local cell of a cave room is rock (its miniMaze cell); cells outside the
	/// room are not.
	/// </summary>
	public virtual bool CaveGridAt(Room room, int x, int y)
	{
		if (room.miniMaze == null || x < 0 || y < 0 || x >= room.miniMaze.GetLength(0) || y >= room.miniMaze.GetLength(1))
		{
			return false;
		}
		return room.miniMaze[x, y];
	}

	// ---------------- lights ----------------

	private bool IsEntranceTile(Floor floor, int x, int y)
	{
		if (x < 0 || y < 0 || x >= floor.grid.GetLength(0) || y >= floor.grid.GetLength(1))
		{
			return false;
		}
		return floor.grid[x, y] == (int)TileType.Bridge || floor.grid[x, y] == (int)TileType.OuterDoorWorthy;
	}

	/// <summary>
	/// A room light at the cell (x, y) hangs on the wall that lies toward angle (0 north, 90 east,
	/// 180 south, 270 west). When that wall cell is an entrance, the light moves one cell along
	/// the wall, to the first side that stays in the same room and has no entrance behind it. The
	/// result's z is the light's height: one level below the room's ceiling.
	/// </summary>
	public virtual Vector3 CheckIfEntranceAndMove(Floor floor, Vector3 position, int angle)
	{
		int x = (int)position.x;
		int y = (int)position.y;
		int[] inc = OrientationIncs((int)Mathf.Repeat(angle, 360));
		if (inc == null || x < 0 || y < 0 || x >= floor.grid.GetLength(0) || y >= floor.grid.GetLength(1))
		{
			return position;
		}
		int roomIndex = floor.indexGrid[x, y];
		bool inRoom = floor.grid[x, y] == (int)TileType.Room || floor.grid[x, y] == (int)RoomType.Special;
		if (inRoom && IsEntranceTile(floor, x + inc[0], y + inc[1]))
		{
			// along the wall: the direction turned a quarter, both ways
			int[] along = new int[2] { inc[1], -inc[0] };
			for (int side = 1; side >= -1; side -= 2)
			{
				int nx = x + along[0] * side;
				int ny = y + along[1] * side;
				if (nx < 0 || ny < 0 || nx >= floor.grid.GetLength(0) || ny >= floor.grid.GetLength(1))
				{
					continue;
				}
				if (floor.grid[nx, ny] == floor.grid[x, y] && floor.indexGrid[nx, ny] == roomIndex && !IsEntranceTile(floor, nx + inc[0], ny + inc[1]))
				{
					x = nx;
					y = ny;
					break;
				}
			}
		}
		position.x = x;
		position.y = y;
		if (inRoom)
		{
			position.z = floor.rooms[roomIndex].height - 1;
		}
		return position;
	}

	/// <summary>
	/// Moves the lights of a library off its shelves: every light whose cell holds a shelf (or,
	/// in a round library, every light) takes the next free wall spot of the room, facing its
	/// wall. Lights keep their place when the spots run out.
	/// </summary>
	public virtual void RearrangeRoomLightsForLibrary(Floor floor, Room room)
	{
		bool round = room.auxArray != null && room.auxArray.length > 0 && RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[1] { 0 }), 2);
		if (!round && room.objectGrid == null)
		{
			return;
		}
		Array positions = EligibleWallPositionsSelective(true, floor, room, true, true, true, true);
		Vector3 position = default(Vector3);
		for (int i = 0; i < room.lightWOIs.length && positions.length > 0; i++)
		{
			WorldObjectInstance light = (WorldObjectInstance)room.lightWOIs[i];
			int localX = (int)light.position.x - room.originX;
			int localY = (int)light.position.y - room.originY;
			bool blocked = round || localX < 0 || localY < 0 || localX >= room.sizeX || localY >= room.sizeY;
			if (!blocked)
			{
				blocked = room.objectGrid[localX, localY] == 2 || room.objectGrid[localX, localY] == 88 || CaveGridAt(room, localX, localY);
			}
			if (!blocked)
			{
				continue;
			}
			// the next spot that no other light holds
			bool occupied = true;
			while (occupied && positions.length > 0)
			{
				position = (Vector3)positions.Shift();
				occupied = false;
				for (int j = 0; j < room.lightWOIs.length; j++)
				{
					WorldObjectInstance other = (WorldObjectInstance)room.lightWOIs[j];
					if (other.position.x == position.x + room.originX && other.position.y == position.y + room.originY)
					{
						occupied = true;
					}
				}
			}
			if (occupied)
			{
				break;
			}
			light.position.x = position.x + room.originX;
			light.position.y = position.y + room.originY;
			light.gridPos = new Vector2(light.position.x, light.position.y);
			light.rotation = Quaternion.Euler(0f, position.z, 0f);
		}
	}

	// ---------------- spikes room ----------------

	/// <summary>
	/// The data of a 3x3 spikes room, as ConstructSpikesRoom3x3 reads it: a climbing shaft in the
	/// centre cell, which holds no objects. Row 0 of auxArray: no side shafts (0, 1), no top tile
	/// (2, 3, 4), and the middle lantern flag last. Row 1: the start yaw of the climb and one climb
	/// piece (additionalPrefabs 0 to 3) per level from 0 to height - 1, then a straight piece as
	/// lookahead. Rows 2 and 3 (side shafts) stay empty. Aux data already set is kept.
	/// </summary>
	public virtual void CreateSpikesRoom3x3(Floor floor, Room room)
	{
		if (room.auxArray == null)
		{
			room.auxArray = new Array();
		}
		while (room.auxArray.length < 4)
		{
			room.auxArray.Push(new Array());
		}
		if (room.objectGrid == null)
		{
			room.objectGrid = new int[room.sizeX, room.sizeY];
		}
		room.objectGrid[1, 1] = 2;
		Array layout = (Array)room.auxArray[0];
		if (layout.length == 0)
		{
			layout.Push(-1);
			layout.Push(-1);
			layout.Push(-1);
			layout.Push(-1);
			layout.Push(-1);
			layout.Push(UnityEngine.Random.value < 0.5f ? 1 : 0);
		}
		Array climb = (Array)room.auxArray[1];
		if (climb.length == 0)
		{
			climb.Push(UnityEngine.Random.Range(0, 4) * 90);
			for (int level = 0; level < room.height; level++)
			{
				climb.Push(UnityEngine.Random.Range(0, 4));
			}
			climb.Push(2);
		}
	}
}
