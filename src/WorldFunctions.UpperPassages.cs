/*
 * Grid helpers for the dungeon builder, all reading `floor.grid` (tile codes such as 3, 4 and 6),
 * `floor.indexGrid` (which room or corridor owns a tile) and the shared `ancGrid`, `upperGrid` and
 * `groundLevelGrid` arrays. The "try" searches gather every valid option into a UnityScript Array
 * and then pick one with `UnityEngine.Random.Range`. When nothing is found they return a vector of
 * -1 components, so callers must test for that before using the result. Tile lists are returned as
 * Vector4 values whose x and y are grid coordinates and whose z and w form a unit step pointing
 * back toward the room. `RotateQuestFaceIfNeedBe` changes `currentQuestFacePosition.z`, and
 * `SetRotationForQuestFaceWOI` reads it, so the rotation must run before the apply.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

public partial class WorldFunctions : MonoBehaviour
{
	/// <summary>
	/// Runs only when the quest face's stored orientation (z) equals `occupiedOrientation`. It then
	/// tries +y (0), +x (90), -y (180) and -x (270) in that order and takes the first neighbour
	/// with tile value 4 that isn't the occupied side. If none qualifies, z is left unchanged. The
	/// neighbours are indexed without bounds checks, so the face must not lie on the grid border.
	/// </summary>
	public virtual void RotateQuestFaceIfNeedBe(Floor floor, int occupiedOrientation)
	{
		int faceX = (int)currentQuestFacePosition.x;
		int faceY = (int)currentQuestFacePosition.y;
		if (currentQuestFacePosition.z == (float)occupiedOrientation)
		{
			// 360 is excluded together with 0 because both stand for the same heading.
			if (floor.grid[faceX, faceY + 1] == 4 && occupiedOrientation != 0 && occupiedOrientation != 360)
			{
				currentQuestFacePosition.z = 0f;
			}
			else if (floor.grid[faceX + 1, faceY] == 4 && occupiedOrientation != 90)
			{
				currentQuestFacePosition.z = 90f;
			}
			else if (floor.grid[faceX, faceY - 1] == 4 && occupiedOrientation != 180)
			{
				currentQuestFacePosition.z = 180f;
			}
			else if (floor.grid[faceX - 1, faceY] == 4 && occupiedOrientation != 270)
			{
				currentQuestFacePosition.z = 270f;
			}
		}
	}

	/// <summary>
	/// Copies the orientation held in `currentQuestFacePosition.z` onto the object as a yaw around
	/// the Y axis, so it must run after any change to z.
	/// </summary>
	public virtual void SetRotationForQuestFaceWOI(Floor floor)
	{
		if (questFaceWOI != null)
		{
			// The second test goes through the Boo runtime equality operator rather than the plain
			// reference check above it.
			if (RuntimeServices.EqualityOperator(questFaceWOI, null))
				return;
			questFaceWOI.rotation = Quaternion.Euler(0f, currentQuestFacePosition.z, 0f);
		}
	}

	/// <summary>
	/// Returns (dirX, dirY, side) for a stair run of three tiles starting at (x, y), where side is
	/// -1 or 1 and picks the perpendicular neighbour at the run's end. It returns (-1,-1,-1) when
	/// no run fits. Candidates that reach another room or a corridor are preferred over ones that
	/// lead back into `thisRoom`.
	/// </summary>
	public virtual Vector3 TrySecretStairs(Floor floor, Room thisRoom, int x, int y, bool eWT, bool tWT, bool eWTtWTIrrelevant)
	{
		Vector3 result = new Vector3(-1f, -1f, -1f);
		// Border tiles are rejected up front, so the neighbour lookups below never leave the grid.
		if (x == 0 || x == floor.grid.GetLength(0) - 1 || y == 0 || y == floor.grid.GetLength(1) - 1)
		{
			return result;
		}
		// Directions are kept only when the adjacent tile has value 4 and is not marked in
		// `ancGrid`.
		UnityScript.Lang.Array directions = new UnityScript.Lang.Array();
		if (x - 1 >= 0 && floor.grid[x - 1, y] == 4 && !ancGrid[x - 1, y])
		{
			directions.Push(new Vector2(-1f, 0f));
		}
		if (y - 1 >= 0 && floor.grid[x, y - 1] == 4 && !ancGrid[x, y - 1])
		{
			directions.Push(new Vector2(0f, -1f));
		}
		if (x + 1 < floor.grid.GetLength(0) && floor.grid[x + 1, y] == 4 && !ancGrid[x + 1, y])
		{
			directions.Push(new Vector2(1f, 0f));
		}
		if (y + 1 < floor.grid.GetLength(1) && floor.grid[x, y + 1] == 4 && !ancGrid[x, y + 1])
		{
			directions.Push(new Vector2(0f, 1f));
		}
		UnityScript.Lang.Array candidates = new UnityScript.Lang.Array();
		UnityScript.Lang.Array ownRoomCandidates = new UnityScript.Lang.Array();
		bool blocked = default(bool);
		Corridor corridor = null;
		Room room = null;
		Vector2 sideTile = default(Vector2);
		Vector2 direction = default(Vector2);
		for (int i = 0; i < directions.length; i++)
		{
			blocked = false;
			direction = (Vector2)directions[i];
			// Checks offsets 0, 1 and 2, the start tile included. Each must be in bounds, free in
			// `ancGrid`, `upperGrid` and `secretPassageGrid`, and hold value 4.
			for (int j = 0; j <= 2 && !blocked; j++)
			{
				if ((float)x + direction.x * (float)j >= (float)floor.grid.GetLength(0))
				{
					blocked = true;
					break;
				}
				if ((float)x + direction.x * (float)j < 0f)
				{
					blocked = true;
					break;
				}
				if ((float)y + direction.y * (float)j >= (float)floor.grid.GetLength(1))
				{
					blocked = true;
					break;
				}
				if ((float)y + direction.y * (float)j < 0f)
				{
					blocked = true;
					break;
				}
				if (ancGrid[(int)((float)x + direction.x * (float)j), (int)((float)y + direction.y * (float)j)])
				{
					blocked = true;
					break;
				}
				if (floor.grid[(int)((float)x + direction.x * (float)j), (int)((float)y + direction.y * (float)j)] != 4)
				{
					blocked = true;
					break;
				}
				if (upperGrid[(int)((float)x + direction.x * (float)j), (int)((float)y + direction.y * (float)j)] != 0)
				{
					blocked = true;
					break;
				}
				if (floor.secretPassageGrid[(int)((float)x + direction.x * (float)j), (int)((float)y + direction.y * (float)j)] != 0)
				{
					blocked = true;
					break;
				}
			}
			if (blocked)
				continue;
			// k = -1 and 1 test both tiles beside the far end of the run. For example, with x=5,
			// y=5 and direction (1,0), the side tiles are (7,4) and (7,6).
			for (int k = -1; k <= 1; k += 2)
			{
				sideTile = new Vector3((float)x + direction.x * 2f + direction.y * (float)k, (float)y + direction.y * 2f + direction.x * (float)k);
				if (sideTile.x < 0f || sideTile.y < 0f || sideTile.x >= (float)floor.grid.GetLength(0) || sideTile.y >= (float)floor.grid.GetLength(1))
				{
					continue;
				}
				// A corridor tile qualifies when its two walker-through flags match `eWT` and
				// `tWT`, or when `eWTtWTIrrelevant` is set.
				if (floor.grid[(int)sideTile.x, (int)sideTile.y] == 6)
				{
					corridor = floor.corridors[floor.indexGrid[(int)sideTile.x, (int)sideTile.y]];
					if (corridor.exitWalkerThrough == eWT && corridor.targetWalkerThrough == tWT || eWTtWTIrrelevant)
					{
						candidates.Push(new Vector3(direction.x, direction.y, (float)k));
					}
				}
				else if (floor.grid[(int)sideTile.x, (int)sideTile.y] == 3)
				{
					room = floor.rooms[floor.indexGrid[(int)sideTile.x, (int)sideTile.y]];
					// A neighbouring room must not be a Cave or an AltarRoom, and where it has a
					// `masterGrid`, the landing cell in room-local coordinates must be 0.
					if (!RuntimeServices.EqualityOperator(room, thisRoom))
					{
						if (room.detailType.architectureType != ArchitectureType.Cave && room.detailType.architectureType != ArchitectureType.AltarRoom)
						{
							if (room.exitWalkerThrough == eWT && room.targetWalkerThrough == tWT || eWTtWTIrrelevant)
							{
								if (room.masterGrid != null)
								{
									if (room.masterGrid[(int)(sideTile.x - (float)room.originX), (int)(sideTile.y - (float)room.originY)] == 0)
									{
										candidates.Push(new Vector3(direction.x, direction.y, (float)k));
									}
								}
								else
								{
									candidates.Push(new Vector3(direction.x, direction.y, (float)k));
								}
							}
						}
					}
					else if (room.exitWalkerThrough == eWT && room.targetWalkerThrough == tWT || eWTtWTIrrelevant)
					{
						ownRoomCandidates.Push(new Vector3(direction.x, direction.y, (float)k));
					}
				}
			}
		}
		// Picks at random from the preferred list. It falls back to the own-room list only when
		// the preferred list is empty, and returns the sentinel when both are empty.
		return (candidates.length <= 0) ? ((ownRoomCandidates.length <= 0) ? result : ((Vector3)ownRoomCandidates[UnityEngine.Random.Range(0, ownRoomCandidates.length)])) : ((Vector3)candidates[UnityEngine.Random.Range(0, candidates.length)]);
	}

	/// <summary>
	/// Visits every second tile along the rows and columns just outside the room and keeps those
	/// with value 4. There is no bounds check, so the room needs at least one grid tile on each
	/// side. For example, a room at originX 10 with sizeX 5 checks x = 10, 12 and 14.
	/// </summary>
	public virtual UnityScript.Lang.Array GetRoomPerimeterTiles(Floor floor, Room room)
	{
		UnityScript.Lang.Array tiles = new UnityScript.Lang.Array();
		int tileX = default(int);
		int tileY = default(int);
		tileX = room.originX;
		while (tileX < room.originX + room.sizeX)
		{
			if (floor.grid[tileX, room.originY - 1] == 4)
			{
				// z and w give the unit step back into the room: below the room it is (0,1), above
				// it is (0,-1), left of it is (1,0) and right of it is (-1,0).
				tiles.Push(new Vector4((float)tileX, (float)(room.originY - 1), 0f, 1f));
			}
			if (floor.grid[tileX, room.originY + room.sizeY] == 4)
			{
				tiles.Push(new Vector4((float)tileX, (float)(room.originY + room.sizeY), 0f, -1f));
			}
			tileX += 2;
		}
		tileY = room.originY;
		while (tileY < room.originY + room.sizeY)
		{
			if (floor.grid[room.originX - 1, tileY] == 4)
			{
				tiles.Push(new Vector4((float)(room.originX - 1), (float)tileY, 1f, 0f));
			}
			if (floor.grid[room.originX + room.sizeX, tileY] == 4)
			{
				tiles.Push(new Vector4((float)(room.originX + room.sizeX), (float)tileY, -1f, 0f));
			}
			tileY += 2;
		}
		return tiles;
	}

	/// <summary>
	/// Returns (x, y, orientation, length) for a raised walkway that starts at (startX, startY) and
	/// ends beside a usable corridor exit. It returns all -1 when none is found. The orientation
	/// comes from `IncsToOrientation` and faces the exit, and length counts the tiles walked
	/// including the last one.
	/// </summary>
	public virtual Vector4 TryUpperPassage(Floor floor, int startX, int startY, int level, bool eWT, bool tWT, bool eWTtWTIrrelevant)
	{
		Vector4 result = new Vector4(-1f, -1f, -1f, -1f);
		// The grid width bounds the walk along both axes and also serves as the far limit in the
		// side-exit guard below.
		int length = floor.grid.GetLength(0);
		if (ancGrid[startX, startY])
		{
			return result;
		}
		UnityScript.Lang.Array directions = new UnityScript.Lang.Array();
		if (TileWorksForUpperPassage(floor, startX - 1, startY, level))
		{
			directions.Push(new Vector2(-1f, 0f));
		}
		if (TileWorksForUpperPassage(floor, startX, startY - 1, level))
		{
			directions.Push(new Vector2(0f, -1f));
		}
		if (TileWorksForUpperPassage(floor, startX + 1, startY, level))
		{
			directions.Push(new Vector2(1f, 0f));
		}
		if (TileWorksForUpperPassage(floor, startX, startY + 1, level))
		{
			directions.Push(new Vector2(0f, 1f));
		}
		Vector2 direction = default(Vector2);
		bool found = default(bool);
		Vector4 passage = default(Vector4);
		UnityScript.Lang.Array passages = new UnityScript.Lang.Array();
		// For each open direction, walks outward while tiles still pass
		// `TileWorksForUpperPassage`, stopping at the first exit found. At each step it tests one
		// side, then the other side, then the tile straight ahead.
		for (int i = 0; i < directions.length; i++)
		{
			direction = (Vector2)directions[i];
			found = false;
			passage = new Vector4(-1f, -1f, -1f, -1f);
			for (int j = 0; j < length && !found; j++)
			{
				// At j=0 this tests the start tile itself, so a start that fails the test yields
				// nothing in this direction.
				if (!TileWorksForUpperPassage(floor, (int)((float)startX + direction.x * (float)j), (int)((float)startY + direction.y * (float)j), level))
				{
					found = true;
					break;
				}
				if (!((float)startX + direction.x * (float)j + direction.y >= (float)length) && !((float)startY + direction.y * (float)j + direction.x >= (float)length))
				{
					if (UpperPassageWorkingExit(floor, (int)((float)startX + direction.x * (float)j + direction.y), (int)((float)startY + direction.y * (float)j + direction.x), level, eWT, tWT, eWTtWTIrrelevant))
					{
						// For direction (1,0), this side tile is at (x+j, y+1), and
						// IncsToOrientation(0,1) gives 0.
						passage = new Vector4((float)startX + direction.x * (float)j, (float)startY + direction.y * (float)j, (float)IncsToOrientation((int)direction.y, (int)direction.x), (float)(j + 1));
						found = true;
						break;
					}
				}
				if (!((float)startX + direction.x * (float)j - direction.y <= 0f) && !((float)startY + direction.y * (float)j - direction.x <= 0f))
				{
					if (UpperPassageWorkingExit(floor, (int)((float)startX + direction.x * (float)j - direction.y), (int)((float)startY + direction.y * (float)j - direction.x), level, eWT, tWT, eWTtWTIrrelevant))
					{
						// The opposite side is (x+j, y-1) for direction (1,0), and
						// IncsToOrientation(0,-1) gives 180.
						passage = new Vector4((float)startX + direction.x * (float)j, (float)startY + direction.y * (float)j, (float)IncsToOrientation((int)(0f - direction.y), (int)(0f - direction.x)), (float)(j + 1));
						found = true;
						break;
					}
				}
				if (!((float)startX + direction.x * (float)j + direction.x <= 0f) && !((float)startY + direction.y * (float)j + direction.y <= 0f))
				{
					if (UpperPassageWorkingExit(floor, (int)((float)startX + direction.x * (float)(j + 1)), (int)((float)startY + direction.y * (float)(j + 1)), level, eWT, tWT, eWTtWTIrrelevant))
					{
						// Straight ahead is the next tile along the walk. For direction (1,0),
						// IncsToOrientation(1,0) gives 90.
						passage = new Vector4((float)startX + direction.x * (float)j, (float)startY + direction.y * (float)j, (float)IncsToOrientation((int)direction.x, (int)direction.y), (float)(j + 1));
						found = true;
						break;
					}
				}
			}
			// Directions that reached no exit leave the -1 sentinel and are skipped.
			if (!(passage.x < 0f))
			{
				passages.Push(new Vector4(passage.x, passage.y, passage.z, passage.w));
			}
		}
		if (passages.length > 0)
		{
			int pick = UnityEngine.Random.Range(0, passages.length);
			// The chosen entry comes from an untyped Array, so each component is read through the
			// runtime property lookup and unboxed.
			result = new Vector4(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(passages[pick], "x")), RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(passages[pick], "y")), RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(passages[pick], "z")), RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(passages[pick], "w")));
		}
		return result;
	}

	/// <summary>
	/// Accepts only an in-bounds tile with value 6 whose corridor passes the flag test. A corridor
	/// already at `level` in `groundLevelGrid` is accepted directly. Otherwise the result of
	/// `CreateUpperCorridor` for that tile decides.
	/// </summary>
	public virtual bool UpperPassageWorkingExit(Floor floor, int x, int y, int level, bool eWT, bool tWT, bool eWTtWTIrrelevant)
	{
		Corridor corridor = null;
		if (x < 0 || y < 0 || x >= floor.grid.GetLength(0) || y >= floor.grid.GetLength(1))
		{
			return false;
		}
		if (floor.grid[x, y] == 6)
		{
			corridor = floor.corridors[floor.indexGrid[x, y]];
			if (corridor.exitWalkerThrough == eWT && corridor.targetWalkerThrough == tWT || eWTtWTIrrelevant)
			{
				if (groundLevelGrid[x, y] != level)
				{
					return CreateUpperCorridor(floor, x, y, -1);
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A walkway tile must be in bounds, hold value 4, carry no secret passage, not already be at
	/// this `level` in `upperGrid`, and not be marked in `ancGrid`.
	/// </summary>
	public virtual bool TileWorksForUpperPassage(Floor floor, int x, int y, int level)
	{
		if (x < 0 || x >= floor.grid.GetLength(0))
		{
			return false;
		}
		if (y < 0 || y >= floor.grid.GetLength(1))
		{
			return false;
		}
		if (floor.grid[x, y] != 4)
		{
			return false;
		}
		if (floor.secretPassageGrid[x, y] != 0)
		{
			return false;
		}
		if (upperGrid[x, y] == level)
		{
			return false;
		}
		if (ancGrid[x, y])
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// A non-zero x takes precedence: negative gives 270 and positive gives 90. Otherwise y below 1
	/// gives 180, so (0,0) also maps to 180, and a positive y gives 0.
	/// </summary>
	public virtual int IncsToOrientation(int incX, int incY)
	{
		if (incX != 0)
		{
			if (incX < 1)
			{
				return 270;
			}
			return 90;
		}
		if (incY < 1)
		{
			return 180;
		}
		return 0;
	}

	/// <summary>
	/// Maps 0 to 3 onto 0, 90, 180 and 270. Any other value gives 45.
	/// </summary>
	public virtual int DirectionToOrientation(int dir)
	{
		int direction = dir;
		if (direction == 0)
		{
			return 0;
		}
		if (direction == 1)
		{
			return 90;
		}
		if (direction == 2)
		{
			return 180;
		}
		if (direction == 3)
		{
			return 270;
		}
		return 45;
	}

	/// <summary>
	/// Scans every second tile along a ring two tiles outside the room: rows originY-2 and
	/// originY+sizeY+1, and columns originX-2 and originX+sizeX+1. It keeps corridor tiles (value
	/// 6) that are free in `ancGrid` and pass the flag test, with z and w pointing back toward the
	/// room.
	/// </summary>
	public virtual UnityScript.Lang.Array GetSurroundingCorridorTiles(Floor floor, Room room, bool exitWalkerThrough, bool targetWalkerThrough, bool eWTtWTIrrelevant)
	{
		UnityScript.Lang.Array tiles = new UnityScript.Lang.Array();
		int tileX = default(int);
		int tileY = default(int);
		Corridor corridor = null;
		tileX = room.originX;
		while (tileX < room.originX + room.sizeX)
		{
			tileY = room.originY - 2;
			// The guard is strictly greater than 0, so row 0 is never taken. The far-side guards
			// only keep the index below the grid size.
			if (tileY > 0 && floor.grid[tileX, tileY] == 6 && !ancGrid[tileX, tileY])
			{
				corridor = floor.corridors[floor.indexGrid[tileX, tileY]];
				if (corridor.targetWalkerThrough == targetWalkerThrough && corridor.exitWalkerThrough == exitWalkerThrough || eWTtWTIrrelevant)
				{
					tiles.Push(new Vector4((float)tileX, (float)tileY, 0f, 1f));
				}
			}
			tileY = room.originY + room.sizeY + 1;
			if (tileY < floor.grid.GetLength(1) && floor.grid[tileX, tileY] == 6 && !ancGrid[tileX, tileY])
			{
				corridor = floor.corridors[floor.indexGrid[tileX, tileY]];
				if (corridor.targetWalkerThrough == targetWalkerThrough && corridor.exitWalkerThrough == exitWalkerThrough || eWTtWTIrrelevant)
				{
					tiles.Push(new Vector4((float)tileX, (float)tileY, 0f, -1f));
				}
			}
			tileX += 2;
		}
		tileY = room.originY;
		while (tileY < room.originY + room.sizeY)
		{
			tileX = room.originX - 2;
			if (tileX > 0 && floor.grid[tileX, tileY] == 6 && !ancGrid[tileX, tileY])
			{
				corridor = floor.corridors[floor.indexGrid[tileX, tileY]];
				if (corridor.targetWalkerThrough == targetWalkerThrough && corridor.exitWalkerThrough == exitWalkerThrough || eWTtWTIrrelevant)
				{
					tiles.Push(new Vector4((float)tileX, (float)tileY, 1f, 0f));
				}
			}
			tileX = room.originX + room.sizeX + 1;
			if (tileX < floor.grid.GetLength(0) && floor.grid[tileX, tileY] == 6 && !ancGrid[tileX, tileY])
			{
				corridor = floor.corridors[floor.indexGrid[tileX, tileY]];
				if (corridor.targetWalkerThrough == targetWalkerThrough && corridor.exitWalkerThrough == exitWalkerThrough || eWTtWTIrrelevant)
				{
					tiles.Push(new Vector4((float)tileX, (float)tileY, -1f, 0f));
				}
			}
			tileY += 2;
		}
		return tiles;
	}

	/// <summary>
	/// Uses the same two-tile ring and stepping as the corridor scan. It keeps tiles of value 3
	/// owned by a MasterRoom whose `masterGrid` cell is exactly 2. Under `MasterRoomHasAccess`, 2
	/// grants access at level 1 (2 / 2 = 1).
	/// </summary>
	public virtual UnityScript.Lang.Array GetSurroundingRoomTilesWithUpperAccess(Floor floor, Room room, bool exitWalkerThrough, bool targetWalkerThrough, bool eWTtWTIrrelevant)
	{
		UnityScript.Lang.Array tiles = new UnityScript.Lang.Array();
		int tileX = default(int);
		int tileY = default(int);
		Room neighbour = null;
		tileX = room.originX;
		while (tileX < room.originX + room.sizeX)
		{
			tileY = room.originY - 2;
			if (tileY > 0 && floor.grid[tileX, tileY] == 3 && !ancGrid[tileX, tileY])
			{
				neighbour = floor.rooms[floor.indexGrid[tileX, tileY]];
				if (neighbour.detailType.architectureType == ArchitectureType.MasterRoom && neighbour.masterGrid != null && neighbour.masterGrid[tileX - neighbour.originX, tileY - neighbour.originY] == 2 && (neighbour.targetWalkerThrough == targetWalkerThrough && neighbour.exitWalkerThrough == exitWalkerThrough || eWTtWTIrrelevant))
				{
					tiles.Push(new Vector4((float)tileX, (float)tileY, 0f, 1f));
				}
			}
			tileY = room.originY + room.sizeY + 1;
			if (tileY < floor.grid.GetLength(1) && floor.grid[tileX, tileY] == 3 && !ancGrid[tileX, tileY])
			{
				neighbour = floor.rooms[floor.indexGrid[tileX, tileY]];
				if (neighbour.detailType.architectureType == ArchitectureType.MasterRoom && neighbour.masterGrid != null && neighbour.masterGrid[tileX - neighbour.originX, tileY - neighbour.originY] == 2 && (neighbour.targetWalkerThrough == targetWalkerThrough && neighbour.exitWalkerThrough == exitWalkerThrough || eWTtWTIrrelevant))
				{
					tiles.Push(new Vector4((float)tileX, (float)tileY, 0f, -1f));
				}
			}
			tileX += 2;
		}
		tileY = room.originY;
		while (tileY < room.originY + room.sizeY)
		{
			tileX = room.originX - 2;
			if (tileX > 0 && floor.grid[tileX, tileY] == 3 && !ancGrid[tileX, tileY])
			{
				neighbour = floor.rooms[floor.indexGrid[tileX, tileY]];
				if (neighbour.detailType.architectureType == ArchitectureType.MasterRoom && neighbour.masterGrid != null && neighbour.masterGrid[tileX - neighbour.originX, tileY - neighbour.originY] == 2 && (neighbour.targetWalkerThrough == targetWalkerThrough && neighbour.exitWalkerThrough == exitWalkerThrough || eWTtWTIrrelevant))
				{
					tiles.Push(new Vector4((float)tileX, (float)tileY, 1f, 0f));
				}
			}
			tileX = room.originX + room.sizeX + 1;
			if (tileX < floor.grid.GetLength(0) && floor.grid[tileX, tileY] == 3 && !ancGrid[tileX, tileY])
			{
				neighbour = floor.rooms[floor.indexGrid[tileX, tileY]];
				if (neighbour.detailType.architectureType == ArchitectureType.MasterRoom && neighbour.masterGrid != null && neighbour.masterGrid[tileX - neighbour.originX, tileY - neighbour.originY] == 2 && (neighbour.targetWalkerThrough == targetWalkerThrough && neighbour.exitWalkerThrough == exitWalkerThrough || eWTtWTIrrelevant))
				{
					tiles.Push(new Vector4((float)tileX, (float)tileY, -1f, 0f));
				}
			}
			tileY += 2;
		}
		return tiles;
	}

	/// <summary>
	/// Returns true when the room has no `masterGrid`. An odd cell value always returns false. A
	/// value of 0 returns true for level 0, and any other even value returns true when value / 2
	/// equals the level. For example, a value of 4 with level 2 returns true, and a value of 3
	/// returns false.
	/// </summary>
	public virtual bool MasterRoomHasAccess(Room room, int x, int y, int level)
	{
		return (room.masterGrid == null) ? true : (room.masterGrid[x - room.originX, y - room.originY] % 2 != 1 ? ((room.masterGrid[x - room.originX, y - room.originY] == 0 && level == 0) ? true : ((room.masterGrid[x - room.originX, y - room.originY] / 2 == level) ? true : false)) : false);
	}

	/// <summary>
	/// Builds four candidates at the middle of each wall, each shifted half of
	/// `globalGameControls.boxSize` along the wall, with yaw in w. It then removes random entries
	/// until `amount` remain.
	/// </summary>
	public virtual UnityScript.Lang.Array GetSpikesRoomFancyFuseboxPositions(Room room, int amount)
	{
		UnityScript.Lang.Array positions = new UnityScript.Lang.Array();
		Vector3 position = P(room.originX + Mathf.FloorToInt(room.sizeX / 2), room.originY, 1);
		// `globalGameControls` is read dynamically, so the shift is computed through runtime
		// operator calls and unboxed back to float.
		position.x = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", position.x, RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 0.5f)));
		positions.Push(new Vector4(position.x, position.y, position.z, 180f));
		position = P(room.originX + Mathf.FloorToInt(room.sizeX / 2), room.originY + room.sizeY - 1, 1);
		position.x = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", position.x, RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 0.5f)));
		positions.Push(new Vector4(position.x, position.y, position.z, 0f));
		position = P(room.originX, room.originY + Mathf.FloorToInt(room.sizeY / 2), 1);
		position.z = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", position.z, RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 0.5f)));
		positions.Push(new Vector4(position.x, position.y, position.z, 270f));
		position = P(room.originX + room.sizeX - 1, room.originY + Mathf.FloorToInt(room.sizeY / 2), 1);
		position.z = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", position.z, RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 0.5f)));
		positions.Push(new Vector4(position.x, position.y, position.z, 90f));
		int index = default(int);
		// With an amount of 4 or more, removeCount is 0 or less and all four stay. With an amount
		// of 2, two random entries go. With 0 or less, the list ends empty because of the length
		// guard.
		int removeCount = positions.length - amount;
		for (int i = 0; i < removeCount && positions.length > 0; i++)
		{
			index = UnityEngine.Random.Range(0, positions.length);
			positions.RemoveAt(index);
		}
		return positions;
	}
}
