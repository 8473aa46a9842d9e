/*
 * Lays out chasm and master rooms on shared tile grids, then turns that layout into candidate
 * spawn points. CreateChasms picks a random pattern by room size. It decodes each pattern value
 * into room.masterGrid (height codes), room.masterStairsGrid (stair codes) and the floor-wide
 * groundLevelGrid (-10 for a drop), and keeps edge cells beside entrances at level 0.
 * CreateMasterRoom reads masterGrid to add at most one raised corridor link, records it in
 * room.auxArray and marks the room's drop cells in groundLevelGrid. MoreEligibleWorldPositions
 * later reads these grids plus objectGrid to produce quarter-tile positions, while IncsToDirection
 * turns a step into a direction code and InitializeStudy fills a fresh auxArray.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

public partial class WorldFunctions : MonoBehaviour
{
	/// <summary>
	/// Returns an Array of Vector4 values (world x, height, world z, level), up to four per usable
	/// room cell, each a quarter box from the tile centre toward one corner. A cell is skipped when
	/// its floor-wide ground level is negative, objectGrid holds 2, it equals notHere, or its
	/// master height code is negative.
	/// </summary>
	public virtual UnityScript.Lang.Array MoreEligibleWorldPositions(Floor floor, Room room, Vector2 notHere)
	{
		UnityScript.Lang.Array positions = new UnityScript.Lang.Array();
		// Fraction of boxSize used for the corner offset; with a boxSize of 100 each point sits 25
		// units from the tile centre on both x and z.
		float offsetFraction = 0.25f;
		Vector3 tilePosition = default(Vector3);
		int x = default(int);
		int y = default(int);
		float height = default(float);
		float level = default(float);
		bool[] blockedCorners = null;
		for (x = 0; x < room.sizeX; x++)
		{
			for (y = 0; y < room.sizeY; y++)
			{
				// groundLevelGrid covers the whole floor, so the room origin is added; negative
				// values mark drop cells.
				if (groundLevelGrid[room.originX + x, room.originY + y] < 0)
				{
					continue;
				}
				// A 2 in objectGrid marks a claimed cell, such as the room cell of the link
				// CreateMasterRoom records.
				if (room.objectGrid[x, y] == 2)
				{
					continue;
				}
				// notHere is compared with room-local x and y, not floor coordinates.
				if (notHere.x == (float)x && notHere.y == (float)y)
				{
					continue;
				}
				if (room.masterGrid != null)
				{
					if (room.masterGrid[x, y] < 0)
					{
						continue;
					}
					// Master height codes count half boxes: a code of 3 gives level 1.5 and a
					// height of dungeonOrigin.y + 1.5 * boxSize.
					height = RuntimeServices.UnboxSingle(
						RuntimeServices.InvokeBinaryOperator("op_Addition",
							dungeonOrigin.position.y,
							RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), (UnityBuiltins.parseFloat(room.masterGrid[x, y]) / 2f))));
					level = UnityBuiltins.parseFloat(room.masterGrid[x, y]) / 2f;
					// Cleared first so a stair code outside 1 to 4 leaves all four corners open.
					blockedCorners = new bool[4];
					int stairs = room.masterStairsGrid[x, y];
					// Corners are indexed 0 (-x,+z), 1 (+x,+z), 2 (-x,-z), 3 (+x,-z). Stair code 1
					// blocks the +x pair, 2 the +z pair, 3 the -x pair and 4 the -z pair.
					if (stairs == 1)
						blockedCorners = new bool[4] { false, true, false, true };
					else if (stairs == 2)
						blockedCorners = new bool[4] { true, true, false, false };
					else if (stairs == 3)
						blockedCorners = new bool[4] { true, false, true, false };
					else if (stairs == 4)
						blockedCorners = new bool[4] { false, false, true, true };
					else if (stairs == 0)
						blockedCorners = new bool[4];
				}
				else
				{
					// Without a master grid the ground level is used in whole boxes, not halved,
					// and no corner is blocked.
					height = RuntimeServices.UnboxSingle(
						RuntimeServices.InvokeBinaryOperator("op_Addition",
							dungeonOrigin.position.y,
							RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityBuiltins.parseFloat(groundLevelGrid[x + room.originX, y + room.originY]), UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"))));
					level = UnityBuiltins.parseFloat(groundLevelGrid[x + room.originX, y + room.originY]);
					blockedCorners = new bool[4];
				}
				// Only x and z of the tile centre from P are used; the y of each point is the
				// height computed above.
				tilePosition = P(room.originX + x, room.originY + y, 0);
				if (!blockedCorners[0])
					positions.Push(new Vector4(
						RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", tilePosition.x, RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), offsetFraction))),
						height,
						RuntimeServices.UnboxSingle(
							RuntimeServices.InvokeBinaryOperator("op_Addition", tilePosition.z,
								RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), offsetFraction))),
						level));
				if (!blockedCorners[1])
					positions.Push(new Vector4(
						RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", tilePosition.x, RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), offsetFraction))),
						height,
						RuntimeServices.UnboxSingle(
							RuntimeServices.InvokeBinaryOperator("op_Addition", tilePosition.z,
								RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), offsetFraction))),
						level));
				if (!blockedCorners[2])
					positions.Push(new Vector4(
						RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", tilePosition.x, RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), offsetFraction))),
						height,
						RuntimeServices.UnboxSingle(
							RuntimeServices.InvokeBinaryOperator("op_Subtraction", tilePosition.z,
								RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), offsetFraction))),
						level));
				if (!blockedCorners[3])
					positions.Push(new Vector4(
						RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", tilePosition.x, RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), offsetFraction))),
						height,
						RuntimeServices.UnboxSingle(
							RuntimeServices.InvokeBinaryOperator("op_Subtraction", tilePosition.z,
								RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), offsetFraction))),
						level));
			}
		}
		// Empty when every cell in the room is filtered out.
		return positions;
	}

	/// <summary>
	/// Fills room.masterGrid and room.masterStairsGrid from a randomly chosen pattern and writes
	/// -10 into groundLevelGrid for each drop cell. Both master grids are reallocated on every
	/// call, so earlier values are lost, while objectGrid is only created when missing. Edge cells
	/// next to an entrance or secret entrance just outside the room skip the full decode.
	/// </summary>
	public virtual void CreateChasms(Floor floor, Room room)
	{
		if (room.objectGrid == null)
			room.objectGrid = (int[,])System.Array.CreateInstance(typeof(int), new int[2] { room.sizeX, room.sizeY });
		// Zero-filled, so any cell no branch below writes keeps height code 0 and stair code 0.
		room.masterGrid = (int[,])System.Array.CreateInstance(typeof(int), new int[2] { room.sizeX, room.sizeY });
		room.masterStairsGrid = (int[,])System.Array.CreateInstance(typeof(int), new int[2] { room.sizeX, room.sizeY });
		int x = default(int);
		int y = default(int);
		Int2D pattern = null;
		int patternIndex = default(int);
		Vector3 centerPosition = default(Vector3);
		WorldObject worldObject = null;
		int objectIndex;
		Vector3 offsetPosition;
		// The sum of the two sides picks the pattern set: 6 uses the small set, 8 the long set and
		// any other sum the large set.
		if (room.sizeX + room.sizeY == 6)
		{
			pattern = chasmsPatternsSmall[UnityEngine.Random.Range(0, chasmsPatternsSmall.Length)];
		}
		else if (room.sizeX + room.sizeY == 8)
		{
			pattern = chasmsPatternsLong[UnityEngine.Random.Range(0, chasmsPatternsLong.Length)];
		}
		else
		{
			patternIndex = UnityEngine.Random.Range(0, chasmsPatternsLarge.Length);
			pattern = chasmsPatternsLarge[patternIndex];
			// Large pattern 5 gets a centrepiece at the world point of room cell (2,1), shifted by
			// 50 on y and on z.
			if (patternIndex == 5)
			{
				centerPosition = P(room.originX + 2, room.originY + 1, 0) + new Vector3(0f, 50f, 50f);
				// On floor type 0, half the time this builds a table group: the first large object
				// of detail type 2, dressed by SetTable with that type's small objects, and two
				// copies of its second medium object on either side.
				if (floor.typeIndex == 0 && !(UnityEngine.Random.value >= 0.5f))
				{
					objectIndex = 0;
					worldObject = floor.type.roomDetailTypes[2].objectsLarge[objectIndex];
					AddWorldObjectInstance(room, centerPosition, Quaternion.Euler(0f, 101f, 0f), worldObject, objectIndex, false, new Vector2(room.originX + 2, room.originY + 1), null);
					// The last entry of room.worldObjectInstances is the instance just added, so
					// this call must follow AddWorldObjectInstance directly.
					SetTable(floor, room,
						(WorldObjectInstance)RuntimeServices.Coerce(room.worldObjectInstances[room.worldObjectInstances.length - 1], typeof(WorldObjectInstance)),
						floor.type.roomDetailTypes[2].objectsSmall);
					worldObject = floor.type.roomDetailTypes[2].objectsMedium[1];
					offsetPosition = centerPosition + new Vector3(-65.8f, 12.7f, 14.4f);
					AddWorldObjectInstance(room, offsetPosition, Quaternion.Euler(0f, 86f, 0f), worldObject, 1, false, new Vector2(room.originX + 1, room.originY + 1), null);
					offsetPosition = centerPosition + new Vector3(60.1f, 12.7f, -12.4f);
					AddWorldObjectInstance(room, offsetPosition, Quaternion.Euler(0f, 289f, 0f), worldObject, 1, false, new Vector2(room.originX + 1, room.originY + 1), null);
				}
				else
				{
					// Otherwise there is an even chance of trap 9 or the room detail type's first
					// large object, turned to a random whole-degree angle and given grid cell
					// (-1,-1).
					if (!(UnityEngine.Random.value >= 0.5f))
					{
						objectIndex = 9;
						worldObject = floor.type.traps[objectIndex];
					}
					else
					{
						objectIndex = 0;
						worldObject = room.detailType.objectsLarge[objectIndex];
					}
					AddWorldObjectInstance(room, centerPosition, Quaternion.Euler(0f, UnityEngine.Random.Range(0, 360), 0f), worldObject, objectIndex, false, new Vector2(-1f, -1f), null);
				}
			}
		}
		// Lookups read pattern.x[x*rowFactor + y*columnFactor].y[x*columnFactor + y*rowFactor],
		// which by default is pattern.x[x].y[y]. For a long room wider than tall the factors swap,
		// giving pattern.x[y].y[x], so the long pattern is laid across the room instead.
		int rowFactor = 1;
		int columnFactor = 0;
		if (room.sizeX + room.sizeY == 8 && room.sizeX > room.sizeY)
		{
			rowFactor = 0;
			columnFactor = 1;
		}
		for (x = 0; x < room.sizeX; x++)
		{
			y = 0;
			if (!EntOrSecEntHere(x + room.originX, y + room.originY - 1, floor))
			{
				// A value of -10 is a drop. A value above 100 is a drop whose stair code is stored
				// negated as -(v - 100 + columnFactor). Any other negative value is a stair at
				// height 0 stored as its absolute value, and zero or above is the height code. For
				// v = 102 the stored code is -2, or -3 in a transposed room.
				if (pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] == -10)
				{
					room.masterGrid[x, y] = -10;
					groundLevelGrid[x + room.originX, y + room.originY] = -10;
				}
				else if (pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] > 100)
				{
					room.masterStairsGrid[x, y] = -(pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] + columnFactor - 100);
					room.masterGrid[x, y] = -10;
					groundLevelGrid[x + room.originX, y + room.originY] = -10;
				}
				else if (pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] < 0)
				{
					room.masterGrid[x, y] = 0;
					room.masterStairsGrid[x, y] = Mathf.Abs(pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor]);
				}
				else
					room.masterGrid[x, y] = pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor];
			}
			else if (pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] < 0 && pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] > -5)
			{
				// An entrance lies just outside this cell, so only stair codes -1 to -4 are
				// applied. Any other value leaves height code 0 and does not touch
				// groundLevelGrid.
				room.masterGrid[x, y] = 0;
				room.masterStairsGrid[x, y] = Mathf.Abs(pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor]);
			}
			// The last row gets the same treatment, checked against the cell just past it.
			y = room.sizeY - 1;
			if (!EntOrSecEntHere(x + room.originX, y + room.originY + 1, floor))
			{
				if (pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] == -10)
				{
					room.masterGrid[x, y] = -10;
					groundLevelGrid[x + room.originX, y + room.originY] = -10;
				}
				else if (pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] > 100)
				{
					room.masterStairsGrid[x, y] = -(pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] + columnFactor - 100);
					room.masterGrid[x, y] = -10;
					groundLevelGrid[x + room.originX, y + room.originY] = -10;
				}
				else if (pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] < 0)
				{
					room.masterGrid[x, y] = 0;
					room.masterStairsGrid[x, y] = Mathf.Abs(pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor]);
				}
				else
					room.masterGrid[x, y] = pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor];
			}
			else if (pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] < 0 && pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] > -5)
			{
				room.masterGrid[x, y] = 0;
				room.masterStairsGrid[x, y] = Mathf.Abs(pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor]);
			}
		}
		// The side columns cover only rows 1 to sizeY-2, because the row pass already handled the
		// corner cells.
		y = 1;
		while (y < room.sizeY - 1)
		{
			x = 0;
			if (!EntOrSecEntHere(x + room.originX - 1, y + room.originY, floor))
			{
				if (pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] == -10)
				{
					room.masterGrid[x, y] = -10;
					groundLevelGrid[x + room.originX, y + room.originY] = -10;
				}
				else if (pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] > 100)
				{
					room.masterStairsGrid[x, y] = -(pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] + columnFactor - 100);
					room.masterGrid[x, y] = -10;
					groundLevelGrid[x + room.originX, y + room.originY] = -10;
				}
				else if (pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] < 0)
				{
					room.masterGrid[x, y] = 0;
					room.masterStairsGrid[x, y] = Mathf.Abs(pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor]);
				}
				else
					room.masterGrid[x, y] = pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor];
			}
			else
			{
				// Unlike the row pass, a side-column cell by an entrance also has its
				// groundLevelGrid value forced to 0.
				room.masterGrid[x, y] = 0;
				groundLevelGrid[x + room.originX, y + room.originY] = 0;
				if (pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] < 0 && pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] > -5)
					room.masterStairsGrid[x, y] = Mathf.Abs(pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor]);
			}
			x = room.sizeX - 1;
			if (!EntOrSecEntHere(x + room.originX + 1, y + room.originY, floor))
			{
				if (pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] == -10)
				{
					room.masterGrid[x, y] = -10;
					groundLevelGrid[x + room.originX, y + room.originY] = -10;
				}
				else if (pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] > 100)
				{
					room.masterStairsGrid[x, y] = -(pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] + columnFactor - 100);
					room.masterGrid[x, y] = -10;
					groundLevelGrid[x + room.originX, y + room.originY] = -10;
				}
				else if (pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] < 0)
				{
					room.masterGrid[x, y] = 0;
					room.masterStairsGrid[x, y] = Mathf.Abs(pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor]);
				}
				else
					room.masterGrid[x, y] = pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor];
			}
			else
			{
				room.masterGrid[x, y] = 0;
				groundLevelGrid[x + room.originX, y + room.originY] = 0;
				if (pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] < 0 && pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] > -5)
					room.masterStairsGrid[x, y] = Mathf.Abs(pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor]);
			}
			y++;
		}
		// The row pass checked only above and below each corner. An entrance to the left or right
		// of a corner is handled here, overwriting any drop set earlier in this call.
		if (EntOrSecEntHere(room.originX - 1, room.originY, floor))
		{
			room.masterGrid[0, 0] = 0;
			groundLevelGrid[room.originX, room.originY] = 0;
		}
		if (EntOrSecEntHere(room.originX - 1, room.originY + room.sizeY - 1, floor))
		{
			room.masterGrid[0, room.sizeY - 1] = 0;
			groundLevelGrid[room.originX, room.originY + room.sizeY - 1] = 0;
		}
		if (EntOrSecEntHere(room.originX + room.sizeX, room.originY, floor))
		{
			room.masterGrid[room.sizeX - 1, 0] = 0;
			groundLevelGrid[room.originX + room.sizeX - 1, room.originY] = 0;
		}
		if (EntOrSecEntHere(room.originX + room.sizeX, room.originY + room.sizeY - 1, floor))
		{
			room.masterGrid[room.sizeX - 1, room.sizeY - 1] = 0;
			groundLevelGrid[room.originX + room.sizeX - 1, room.originY + room.sizeY - 1] = 0;
		}
		// Interior cells have no outside neighbour and are decoded without an entrance check; a
		// room narrower than 3 on either side has none.
		for (x = 1; x < room.sizeX - 1; x++)
		{
			for (y = 1; y < room.sizeY - 1; y++)
			{
				if (pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] == -10)
				{
					room.masterGrid[x, y] = -10;
					groundLevelGrid[x + room.originX, y + room.originY] = -10;
				}
				else if (pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] > 100)
				{
					room.masterStairsGrid[x, y] = -(pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] + columnFactor - 100);
					room.masterGrid[x, y] = -10;
					groundLevelGrid[x + room.originX, y + room.originY] = -10;
				}
				else if (pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor] < 0)
				{
					room.masterGrid[x, y] = 0;
					room.masterStairsGrid[x, y] = Mathf.Abs(pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor]);
				}
				else
					room.masterGrid[x, y] = pattern.x[x * rowFactor + y * columnFactor].y[x * columnFactor + y * rowFactor];
			}
		}
	}

	/// <summary>
	/// Runs only when masterRoomGenerator.Startus succeeds. It then looks for one corridor tile
	/// around the room that can reach a room cell of height code 2 through a raised link, records
	/// that link, and marks the room's negative master cells as drops. On failure the room falls
	/// back to detail type 1 instead.
	/// </summary>
	public virtual void CreateMasterRoom(Floor floor, Room room)
	{
		if (masterRoomGenerator.Startus(floor, room))
		{
			if (room.objectGrid == null)
				room.objectGrid = (int[,])System.Array.CreateInstance(typeof(int), new int[2] { room.sizeX, room.sizeY });
			// auxArray[0] ends up either as [0] (no link) or as eight values: 1, the in-between
			// cell x and y, the room cell x and y, the orientation, then the corridor tile x and
			// y.
			room.auxArray = new UnityScript.Lang.Array();
			room.auxArray.Push(new UnityScript.Lang.Array());
			// ancGrid is sized to floor.grid and created only when still null.
			if (ancGrid == null)
				ancGrid = (bool[,])System.Array.CreateInstance(typeof(bool), new int[2] { floor.grid.GetLength(0), floor.grid.GetLength(1) });
			// Each entry is read as (tile x, tile y, step x, step y): tile + step is the cell
			// between the corridor and the room, and tile + 2*step indexes room.masterGrid.
			UnityScript.Lang.Array surroundingCorridorTiles = GetSurroundingCorridorTiles(floor, room, room.exitWalkerThrough, room.targetWalkerThrough, false);
			Vector2 roomCell = default(Vector2);
			Vector4 tile = default(Vector4);
			int direction = default(int);
			for (int i = 0; i < surroundingCorridorTiles.length; i++)
			{
				tile = (Vector4)surroundingCorridorTiles[i];
				// Room-local cell two steps from the tile; for example, tile (10,4), step (1,0)
				// and origin (12,2) give cell (0,2).
				roomCell = new Vector2(tile.x + tile.z * 2f - room.originX, tile.y + tile.w * 2f - room.originY);
				// A link needs a room cell with height code 2 and an in-between cell that is not
				// already 1 in upperGrid and has 0 in noUpperWallGrid.
				if (room.masterGrid[(int)roomCell.x, (int)roomCell.y] != 2 || upperGrid[(int)(tile.x + tile.z), (int)(tile.y + tile.w)] == 1 || noUpperWallGrid[(int)(tile.x + tile.z), (int)(tile.y + tile.w)] != 0)
				{
					continue;
				}
				direction = IncsToDirection((int)tile.z, (int)tile.w);
				// If the corridor tile's ground level is not already 1, CreateUpperCorridor must
				// return true for it, or the tile is passed over.
				if (groundLevelGrid[(int)tile.x, (int)tile.y] != 1 && !CreateUpperCorridor(floor, (int)tile.x, (int)tile.y, direction))
				{
					continue;
				}
				upperGrid[(int)(tile.x + tile.z), (int)(tile.y + tile.w)] = 1;
				// Odd directions (1 and 3) are steps along x and store 6; steps along y store 5.
				if (direction % 2 == 1)
				{
					noUpperWallGrid[(int)(tile.x + tile.z), (int)(tile.y + tile.w)] = 6;
				}
				else
				{
					noUpperWallGrid[(int)(tile.x + tile.z), (int)(tile.y + tile.w)] = 5;
				}
				UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[1] { 1 }, typeof(MonoBehaviour));
				UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[1] { tile.x + tile.z }, typeof(MonoBehaviour));
				UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[1] { tile.y + tile.w }, typeof(MonoBehaviour));
				UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[1] { tile.x + tile.z * 2f }, typeof(MonoBehaviour));
				UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[1] { tile.y + tile.w * 2f }, typeof(MonoBehaviour));
				UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[1] { DirectionToOrientation(direction) }, typeof(MonoBehaviour));
				UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[1] { tile.x }, typeof(MonoBehaviour));
				UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[1] { tile.y }, typeof(MonoBehaviour));
				// Marking the room cell with 2 keeps MoreEligibleWorldPositions from placing
				// points on it.
				room.objectGrid[(int)roomCell.x, (int)roomCell.y] = 2;
				// World objects on the corridor tile are cleared on every floor type except 2.
				if (floor.typeIndex != 2)
				{
					ClearWOIsFromCorridorTile(floor, floor.corridors[floor.indexGrid[(int)tile.x, (int)tile.y]], new Vector3(tile.x, tile.y, 0f), DirectionToOrientation(direction));
				}
				// Only the first usable tile is linked.
				break;
			}
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(room.auxArray[0], "length"), 0))
				UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[1] { 0 }, typeof(MonoBehaviour));
			// Runs whether or not a link was found, so every negative master cell becomes a drop
			// in the floor-wide grid.
			for (int x = 0; x < room.sizeX; x++)
			{
				for (int y = 0; y < room.sizeY; y++)
					if (room.masterGrid[x, y] < 0)
						groundLevelGrid[x + room.originX, y + room.originY] = -10;
			}
		}
		else
		{
			print(Boo.Lang.Runtime.RuntimeServices.op_Addition(
				Boo.Lang.Runtime.RuntimeServices.op_Addition(
					Boo.Lang.Runtime.RuntimeServices.op_Addition(
						Boo.Lang.Runtime.RuntimeServices.op_Addition("Master room generation didn't work for room at origin [", room.originX), ","), room.originY), "]"));
			// Sets both the index and the type object so they stay in step.
			room.detailTypeIndex = 1;
			room.detailType = (RoomDetailType)RuntimeServices.Coerce(RuntimeServices.GetSlice(floor, "roomDetailTypes", new object[1] { 1 }), typeof(RoomDetailType));
		}
	}

	/// <summary>
	/// Maps a unit step to a direction code: (0,1) gives 0, (1,0) gives 1, (0,-1) gives 2 and
	/// (-1,0) gives 3. Any nonzero incX other than 1 returns 3, and incX 0 with any incY other than
	/// 1 returns 2, so (0,0) also returns 2.
	/// </summary>
	public virtual int IncsToDirection(int incX, int incY)
	{
		if (incX != 0)
		{
			if (incX == 1)
				return 1;
			return 3;
		}
		if (incY == 1)
			return 0;
		return 2;
	}

	/// <summary>
	/// Creates room.auxArray holding one inner Array of 26 entries, each -1, and returns true. If
	/// auxArray already exists it is left as it is and false is returned, so a caller can tell the
	/// first call from later ones.
	/// </summary>
	public virtual bool InitializeStudy(Room room)
	{
		if (room.auxArray == null)
		{
			room.auxArray = new UnityScript.Lang.Array();
			room.auxArray.Push(new UnityScript.Lang.Array());
			for (int i = 0; i < 26; i++)
			{
				UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[1] { -1 }, typeof(MonoBehaviour));
			}
			return true;
		}
		return false;
	}
}
