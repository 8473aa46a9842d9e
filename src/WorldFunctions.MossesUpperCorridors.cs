/*
 * Decorates and reshapes a generated floor, using the Floor grids and grids kept on this
 * component. Moss placement takes one wall spot per room edge through TestMossValidity, which
 * checks three cells with GroundWallPresent, UpperWallPresent, WindowHere and addEnvFeaturesGrid.
 * Entrance pruning groups a room's 5 cells by the corridor system or room beyond them, and passes
 * all but the first of each group to RemoveEntrance. Upper corridors raise groundLevelGrid and
 * stamp slopeGrid, and spike rows skip slope cells and write addEnvFeaturesGrid. So running
 * CreateUpperCorridor before CreateSpikeRows, and CreateSpikeRows before moss placement, keeps the
 * three features apart.
 */
using UnityEngine;
using System;

public partial class WorldFunctions : MonoBehaviour
{
	/// <summary>
	/// Scans the four lines just outside the room for runs of three cells that pass
	/// TestMossValidity, picks one random candidate per side, trims the picks and pushes a MossData
	/// for each onto currentMagicMosses. Each candidate packs (x, y, yaw in degrees, validity) into
	/// a Vector4.
	/// </summary>
	public virtual void MakeMagicMossesForRoom(Floor floor, Room room)
	{
		var topCandidates = new UnityScript.Lang.Array();
		var rightCandidates = new UnityScript.Lang.Array();
		var bottomCandidates = new UnityScript.Lang.Array();
		var leftCandidates = new UnityScript.Lang.Array();
		int tileX;
		int tileY;
		int validity;
		var rotationFactor = 1;
		var scaleRange = new Vector2(1.5f, 2.1f);
		// Floor type 2 gets no random tilt and a smaller scale range.
		if (floor.typeIndex == 2)
		{
			rotationFactor = 0;
			scaleRange = new Vector2(1.1f, 1.35f);
		}
		// Bottom edge: with incX -1 the test checks x, x-1 and x-2 in the row below, so x starts
		// at originX+2 to keep all three under the room. For originX 10 and sizeX 6, x runs from
		// 12 to 15.
		tileX = room.originX + 2;
		for (;tileX < room.originX + room.sizeX; tileX++)
		{
			tileY = room.originY;
			validity = TestMossValidity(floor, tileX, tileY, - 1, 0);
			if (validity >= 0)
			{
				bottomCandidates.Push(new Vector4(tileX, tileY, 180, validity));
			}
		}
		// Top edge steps +1 along the row above, so x stops at originX+sizeX-3 and the third
		// checked cell stays within the room's span.
		tileX = room.originX;
		for (;tileX < room.originX + room.sizeX - 2; tileX++)
		{
			tileY = room.originY + room.sizeY - 1;
			validity = TestMossValidity(floor, tileX, tileY, 1, 0);
			if (validity >= 0)
			{
				topCandidates.Push(new Vector4(tileX, tileY, 0, validity));
			}
		}
		// The left and right edges mirror this along the outside columns: the left edge steps +y
		// so y ends two short, and the right edge steps -y so y starts two in.
		tileY = room.originY;
		for (;tileY < room.originY + room.sizeY - 2; tileY++)
		{
			tileX = room.originX;
			validity = TestMossValidity(floor, tileX, tileY, 0, 1);
			if (validity >= 0)
			{
				leftCandidates.Push(new Vector4(tileX, tileY, 270, validity));
			}
		}
		tileY = room.originY + 2;
		for (;tileY < room.originY + room.sizeY; tileY++)
		{
			tileX = room.originX + room.sizeX - 1;
			validity = TestMossValidity(floor, tileX, tileY, 0, - 1);
			if (validity >= 0)
			{
				rightCandidates.Push(new Vector4(tileX, tileY, 90, validity));
			}
		}
		// Picks are pushed in top, right, bottom, left order, so the Pop calls below drop the left
		// pick first, then the bottom one.
		var chosen = new UnityScript.Lang.Array();
		if (topCandidates.length > 0)
		{
			chosen.Push(topCandidates[UnityEngine.Random.Range(0, topCandidates.length)]);
		}
		if (rightCandidates.length > 0)
		{
			chosen.Push(rightCandidates[UnityEngine.Random.Range(0, rightCandidates.length)]);
		}
		if (bottomCandidates.length > 0)
		{
			chosen.Push(bottomCandidates[UnityEngine.Random.Range(0, bottomCandidates.length)]);
		}
		if (leftCandidates.length > 0)
		{
			chosen.Push(leftCandidates[UnityEngine.Random.Range(0, leftCandidates.length)]);
		}
		if (chosen.length == 0)
		{
			return;
		}
		MossData moss = null;
		var roll = UnityEngine.Random.value;
		// When sizeX+sizeY is over 6, four picks always end as three, and three picks stay three
		// or drop to two with equal odds. Smaller rooms keep at most two, so a 3 by 3 room with
		// all sides valid keeps only its top and right picks.
		if (room.sizeX + room.sizeY > 6 && chosen.length > 2)
		{
			if (!(roll >= 0.5f))
			{
				chosen.Pop();
			}
			else
			{
				if (chosen.length > 3)
				{
					chosen.Pop();
				}
			}
		}
		else
		{
			while (chosen.length > 2)
			{
				chosen.Pop();
			}
		}
		for (var index = 0; index < chosen.length; index++)
		{
			moss = new MossData();
			// The validity score is passed to P as its third argument beside the tile coordinates;
			// the yaw comes from the packed z.
			moss.position = P((int)((Vector4)chosen[index]).x, (int)((Vector4)chosen[index]).y, (int)((Vector4)chosen[index]).w);
			moss.rotation = Quaternion.Euler(0, ((Vector4)chosen[index]).z, 0);
			// A rotationFactor of 0 removes this tilt on floor type 2.
			moss.subRotation = UnityEngine.Random.Range(- 8.5f, 8.5f) * rotationFactor;
			roll = UnityEngine.Random.Range(scaleRange.x, scaleRange.y);
			// Both scale components share one roll, so the moss scales evenly; z and w are
			// separate random values between 0 and 1.
			moss.uV = new Vector4(roll, roll, UnityEngine.Random.value, UnityEngine.Random.value);
			// Integer Random.Range excludes its upper bound, so the index always falls inside
			// magicMossSuperalphas.
			moss.superalphaIndex = UnityEngine.Random.Range(0, magicMossSuperalphas.Length);
			currentMagicMosses.Push(moss);
		}
	}
	/// <summary>
	/// Checks three cells in the line just outside a room edge, starting one offset out from (x, y)
	/// and stepping by (incX, incY). A window, a missing upper wall toward counterDir, or a nonzero
	/// addEnvFeaturesGrid entry on any of them rejects the spot with -1. A missing ground wall does
	/// not reject: it sets the result to 1, or 0 on floor type 2, and all ground walls present
	/// leave it 0.
	/// </summary>
	public virtual int TestMossValidity(Floor floor, int x, int y, int incX, int incY)
	{
		Vector2 checkPos = new Vector2();
		var result = 0;
		var counterDir = 0;
		Vector2 offset = new Vector2();
		// The offset points out from the room side that the step runs along, and counterDir is the
		// 1-based code passed to the wall tests. With incX 0, any incY other than 1 is treated as
		// -1, and any nonzero incX other than 1 is also treated as -1.
		if (incX == 0)
		{
			if (incY == 1)
			{
				offset = new Vector2(- 1, 0);
				counterDir = 2;
			}
			else
			{
				offset = new Vector2(1, 0);
				counterDir = 4;
			}
		}
		else
		{
			if (incX == 1)
			{
				offset = new Vector2(0, 1);
				counterDir = 3;
			}
			else
			{
				offset = new Vector2(0, - 1);
				counterDir = 1;
			}
		}
		var levelOffset = 0;
		if (floor.typeIndex == 2)
		{
			levelOffset = - 1;
		}
		// The same four checks repeat for each of the three cells, so a later cell can still
		// return -1 after an earlier one has set result.
		checkPos = new Vector2(x + offset.x, y + offset.y);
		if (!GroundWallPresent(floor, (int)checkPos.x, (int)checkPos.y, counterDir))
		{
			result = 1 + levelOffset;
		}
		if (WindowHere((int)checkPos.x, (int)checkPos.y) != 0)
		{
			return - 1;
		}
		else
		{
			if (!UpperWallPresent((int)checkPos.x, (int)checkPos.y, counterDir))
			{
				return - 1;
			}
			else
			{
				if (this.addEnvFeaturesGrid[(int)checkPos.x, (int)checkPos.y] != 0)
				{
					return - 1;
				}
				else
				{
					checkPos = new Vector2(x + offset.x + incX, y + offset.y + incY);
					if (!GroundWallPresent(floor, (int)checkPos.x, (int)checkPos.y, counterDir))
					{
						result = 1 + levelOffset;
					}
					if (WindowHere((int)checkPos.x, (int)checkPos.y) != 0)
					{
						return - 1;
					}
					else
					{
						if (!UpperWallPresent((int)checkPos.x, (int)checkPos.y, counterDir))
						{
							return - 1;
						}
						else
						{
							if (this.addEnvFeaturesGrid[(int)checkPos.x, (int)checkPos.y] != 0)
							{
								return - 1;
							}
							else
							{
								checkPos = new Vector2(x + offset.x + incX * 2, y + offset.y + incY * 2);
								if (!GroundWallPresent(floor, (int)checkPos.x, (int)checkPos.y, counterDir))
								{
									result = 1 + levelOffset;
								}
								if (WindowHere((int)checkPos.x, (int)checkPos.y) != 0)
								{
									return - 1;
								}
								else
								{
									if (!UpperWallPresent((int)checkPos.x, (int)checkPos.y, counterDir))
									{
										return - 1;
									}
									else
									{
										if (this.addEnvFeaturesGrid[(int)checkPos.x, (int)checkPos.y] != 0)
										{
											return - 1;
										}
										else
										{
											return result;
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Treats the wall as absent when the cell is 5 or 7, is the floor's secretEntrance, or has a
	/// secretPassageGrid value of counterDir or 6 + counterDir. For counterDir 3, both 3 and 9
	/// clear it; anything else counts as present.
	/// </summary>
	public virtual bool GroundWallPresent(Floor floor, int x, int y, int counterDir)
	{
		int present;
		if (floor.grid[x, y] == 5)
		{
			present = 0;
		}
		else
		{
			if (floor.grid[x, y] == 7)
			{
				present = 0;
			}
			else
			{
				if (x == floor.secretEntrance.x && y == floor.secretEntrance.y)
				{
					present = 0;
				}
				else
				{
					if (floor.secretPassageGrid[x, y] == counterDir)
					{
						present = 0;
					}
					else
					{
						if (floor.secretPassageGrid[x, y] == 6 + counterDir)
						{
							present = 0;
						}
						else
						{
							present = 1;
						}
					}
				}
			}
		}
		return present != 0;
	}
	/// <summary>
	/// Reads noUpperWallGrid: a value equal to counterDir clears only that side, 5 clears odd
	/// counterDirs (1 and 3) and 6 clears even ones (2 and 4). A window at the cell also counts as
	/// no wall.
	/// </summary>
	public virtual bool UpperWallPresent(int x, int y, int counterDir)
	{
		int present;
		if (this.noUpperWallGrid[x, y] == counterDir)
		{
			present = 0;
		}
		else
		{
			if (this.noUpperWallGrid[x, y] == 5 && counterDir % 2 == 1)
			{
				present = 0;
			}
			else
			{
				if (this.noUpperWallGrid[x, y] == 6 && counterDir % 2 == 0)
				{
					present = 0;
				}
				else
				{
					if (WindowHere(x, y) != 0)
					{
						present = 0;
					}
					else
					{
						present = 1;
					}
				}
			}
		}
		return present != 0;
	}
	/// <summary>
	/// For each room that is not Special, finds 5 cells one step outside its edges and groups them
	/// by what lies one step further out. A 6 cell groups them by that corridor's systemIndex, and
	/// a 3 cell by the room index in indexGrid. Any group with more than one entry keeps its first
	/// and passes the rest to RemoveEntrance.
	/// </summary>
	public virtual void RemoveRedundantEntrancesFromAllRooms(Floor floor)
	{
		Room room = null;
		Corridor corridor = null;
		int x;
		int y;
		UnityScript.Lang.Array systemEntrances = null;
		UnityScript.Lang.Array roomEntrances = null;
		for (var roomIndex = 0; roomIndex < floor.rooms.Length; roomIndex++)
		{
			// Both group lists are rebuilt for each room, so only entrances of the same room are
			// compared. systemEntrances has corridorSystemIndices.length + 1 slots indexed
			// directly by systemIndex, and roomEntrances has one slot per room.
			systemEntrances = new UnityScript.Lang.Array();
			for (var listIndex = 0; listIndex < corridorSystemIndices.length + 1; listIndex++)
			{
				systemEntrances.Push(new UnityScript.Lang.Array());
			}
			roomEntrances = new UnityScript.Lang.Array();
			for (var entryIndex = 0; entryIndex < floor.rooms.Length; entryIndex++)
			{
				roomEntrances.Push(new UnityScript.Lang.Array());
			}
			room = floor.rooms[roomIndex];
			if (room.type != RoomType.Special)
			{
				x = room.originX;
				// Only every second tile from the origin is examined, so a 5 cell at an odd offset
				// along an edge is never grouped. The stored z is a side code (0 above, 1 right, 2
				// below, 3 left), matching the direction numbering in DirectionsUpperCorridor.
				for (;x < room.originX + room.sizeX; x += 2)
				{
					y = room.originY - 1;
					if (floor.grid[x, y] == 5)
					{
						if (floor.grid[x, y - 1] == 6)
						{
							corridor = floor.corridors[floor.indexGrid[x, y - 1]];
							((UnityScript.Lang.Array)systemEntrances[corridor.systemIndex]).Push(new Vector3(x, y, 2));
						}
						else
						{
							if (floor.grid[x, y - 1] == 3)
							{
								((UnityScript.Lang.Array)roomEntrances[floor.indexGrid[x, y - 1]]).Push(new Vector3(x, y, 2));
							}
						}
					}
					y = room.originY + room.sizeY;
					if (floor.grid[x, y] == 5)
					{
						if (floor.grid[x, y + 1] == 6)
						{
							corridor = floor.corridors[floor.indexGrid[x, y + 1]];
							((UnityScript.Lang.Array)systemEntrances[corridor.systemIndex]).Push(new Vector3(x, y, 0));
						}
						else
						{
							if (floor.grid[x, y + 1] == 3)
							{
								((UnityScript.Lang.Array)roomEntrances[floor.indexGrid[x, y + 1]]).Push(new Vector3(x, y, 0));
							}
						}
					}
				}
				y = room.originY;
				for (;y < room.originY + room.sizeY; y += 2)
				{
					x = room.originX - 1;
					if (floor.grid[x, y] == 5)
					{
						if (floor.grid[x - 1, y] == 6)
						{
							corridor = floor.corridors[floor.indexGrid[x - 1, y]];
							((UnityScript.Lang.Array)systemEntrances[corridor.systemIndex]).Push(new Vector3(x, y, 3));
						}
						else
						{
							if (floor.grid[x - 1, y] == 3)
							{
								((UnityScript.Lang.Array)roomEntrances[floor.indexGrid[x - 1, y]]).Push(new Vector3(x, y, 3));
							}
						}
					}
					x = room.originX + room.sizeX;
					if (floor.grid[x, y] == 5)
					{
						if (floor.grid[x + 1, y] == 6)
						{
							corridor = floor.corridors[floor.indexGrid[x + 1, y]];
							((UnityScript.Lang.Array)systemEntrances[corridor.systemIndex]).Push(new Vector3(x, y, 1));
						}
						else
						{
							if (floor.grid[x + 1, y] == 3)
							{
								((UnityScript.Lang.Array)roomEntrances[floor.indexGrid[x + 1, y]]).Push(new Vector3(x, y, 1));
							}
						}
					}
				}
				// Scan order decides which entrance survives: bottom and top cells by rising x
				// come first, then left and right cells by rising y, and index 0 of each group is
				// kept. Corridor groups are removed against the room being scanned.
				for (var listIndex = 0; listIndex < systemEntrances.length; listIndex++)
				{
					if (((UnityScript.Lang.Array)systemEntrances[listIndex]).length > 1)
					{
						for (var entryIndex = 1; entryIndex < ((UnityScript.Lang.Array)systemEntrances[listIndex]).length; entryIndex++)
						{
							RemoveEntrance(floor, (int)((Vector3)((UnityScript.Lang.Array)systemEntrances[listIndex])[entryIndex]).x, (int)((Vector3)((UnityScript.Lang.Array)systemEntrances[listIndex])[entryIndex]).y, room);
						}
					}
				}
				// Room groups pass floor.rooms[listIndex], the room on the far side, to
				// RemoveEntrance instead of the scanned room.
				for (var listIndex = 0; listIndex < roomEntrances.length; listIndex++)
				{
					if (((UnityScript.Lang.Array)roomEntrances[listIndex]).length > 1)
					{
						for (var entryIndex = 1; entryIndex < ((UnityScript.Lang.Array)roomEntrances[listIndex]).length; entryIndex++)
						{
							RemoveEntrance(floor, (int)((Vector3)((UnityScript.Lang.Array)roomEntrances[listIndex])[entryIndex]).x, (int)((Vector3)((UnityScript.Lang.Array)roomEntrances[listIndex])[entryIndex]).y, floor.rooms[listIndex]);
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Tries every interior cell still at ground level 0 as an upper-corridor origin, with no
	/// direction skipped. A cell raised by an earlier success in the scan no longer reads 0 and is
	/// not tried again.
	/// </summary>
	public virtual void MakeRandomUpperCorridors(Floor floor)
	{
		for (var x = 1; x < floor.grid.GetLength(0) - 1; x++)
		{
			for (var y = 1; y < floor.grid.GetLength(1) - 1; y++)
			{
				if (this.groundLevelGrid[x, y] == 0)
				{
					CreateUpperCorridor(floor, x, y, - 1);
				}
			}
		}
	}
	/// <summary>
	/// Raises the corridor around a 6 cell by one level, but only if every branch walked from it in
	/// the four directions ends closed and at least one branch ended on a straight stretch usable
	/// for a ramp. Otherwise it returns false and changes nothing; on success it writes
	/// groundLevelGrid and slopeGrid. skipThisDirection marks one direction closed without walking
	/// it, and -1 skips none.
	/// </summary>
	public virtual bool CreateUpperCorridor(Floor floor, int originX, int originY, int skipThisDirection)
	{
		bool allWalls = default;
		int result;
		// An origin next to an entrance or already on a slope is refused at once.
		if (floor.grid[originX, originY] != 6 || EntranceNear(originX, originY, floor) || this.slopeGrid[originX, originY] != 0)
		{
			result = 0;
		}
		else
		{
			var level = this.groundLevelGrid[originX, originY];
			var limit = floor.grid.GetLength(0) - 1;
			var done = false;
			var maxSteps = 100;
			int posX;
			int posY;
			int[] incs = null;
			UnityScript.Lang.Array nextDirections = null;
			int direction;
			int previousDirection;
			int olderDirection;
			Vector2[] corridorEnds = new Vector2[4];
			var slopes = new UnityScript.Lang.Array();
			var closed = new bool[4];
			int[] adjacent = null;
			var dir = 0;
			for (;dir < 4; dir++)
			{
				if (dir == skipThisDirection)
				{
					closed[dir] = true;
				}
				else
				{
					incs = DirectionIncs(dir);
					// An x below 0 means no ramp spot has been found yet for this branch.
					Vector3 slopeCandidate = new Vector3(- 1, - 1, - 1);
					done = false;
					direction = dir;
					previousDirection = dir;
					olderDirection = dir;
					posX = originX;
					posY = originY;
					var step = 0;
					// Walk rules: the border or a 4 cell closes the branch, while a 5 or 7 cell,
					// an existing slope, a level change or an upper cell stops the walk without
					// closing it.
					for (;step < maxSteps && !done; step++)
					{
						posX += incs[0];
						posY += incs[1];
						if (posX == 0 || posX >= limit || posY == 0 || posY >= limit)
						{
							closed[dir] = true;
							done = true;
							break;
						}
						if (floor.grid[posX, posY] == 4)
						{
							closed[dir] = true;
							done = true;
							break;
						}
						if (floor.grid[posX, posY] == 5)
						{
							done = true;
							break;
						}
						if (floor.grid[posX, posY] == 7)
						{
							done = true;
							break;
						}
						if (this.slopeGrid[posX, posY] != 0)
						{
							done = true;
							break;
						}
						if (this.groundLevelGrid[posX, posY] != level)
						{
							done = true;
							break;
						}
						if (this.upperGrid[posX, posY] != 0)
						{
							done = true;
							break;
						}
						// Only same-level corridor cells without branches are followed, and
						// DirectionsUpperCorridor never offers the way back.
						nextDirections = DirectionsUpperCorridor(floor, posX, posY, level, direction);
						// From the third step on, while the last three moves were straight and the
						// cell is 6, the previous cell becomes the ramp candidate, facing back
						// toward the origin, and the cell before it becomes the end of the raised
						// stretch. Each further straight step moves both forward, so the last
						// straight run before the walk stops wins.
						if (direction == previousDirection && olderDirection == previousDirection && step > 1)
						{
							if (floor.grid[posX, posY] == 6)
							{
								slopeCandidate = new Vector3(posX - incs[0], posY - incs[1], InverseDirection(direction));
								corridorEnds[dir] = new Vector2(posX - incs[0] * 2, posY - incs[1] * 2);
							}
						}
						// A dead end closes the branch only if every side except the one walked in
						// from is a 4 cell.
						if (nextDirections.length == 0)
						{
							adjacent = AdjacentTiles(floor, posX, posY);
							allWalls = true;
							for (var side = 0; side < 4; side++)
							{
								if (side == InverseDirection(direction))
								{
									continue;
								}
								if (adjacent[side] != 4)
								{
									allWalls = false;
								}
							}
							if (allWalls)
							{
								closed[dir] = true;
							}
							done = true;
							break;
						}
						if (EntranceNear(posX, posY, floor))
						{
							done = true;
							break;
						}
						// A single way on is followed; a junction with two or more ways stops the
						// walk without closing the branch.
						if (nextDirections.length == 1)
						{
							incs = DirectionIncs((int)nextDirections[0]);
							olderDirection = previousDirection;
							previousDirection = direction;
							direction = (int)nextDirections[0];
						}
						else
						{
							done = true;
							break;
						}
					}
					// A found ramp spot also closes the branch. Otherwise the branch end is set to
					// (-1, -1), which no cell matches, so the raising walk below runs until it
					// leaves the corridor.
					if (!(slopeCandidate.x < 0))
					{
						closed[dir] = true;
						slopes.Push(slopeCandidate);
					}
					else
					{
						corridorEnds[dir] = new Vector2(- 1, - 1);
					}
				}
			}
			var allClosed = true;
			for (var check = 0; check < 4; check++)
			{
				if (!closed[check])
				{
					allClosed = false;
				}
			}
			// Any open branch, or no ramp at all, leaves the floor unchanged.
			if (!allClosed || slopes.length == 0)
			{
				result = 0;
			}
			else
			{
				// The origin and its neighbouring 4 cells go up one level.
				this.groundLevelGrid[originX, originY] = this.groundLevelGrid[originX, originY] + 1;
				if (floor.grid[originX, originY + 1] == 4)
				{
					this.groundLevelGrid[originX, originY + 1] = level + 1;
				}
				if (floor.grid[originX + 1, originY] == 4)
				{
					this.groundLevelGrid[originX + 1, originY] = level + 1;
				}
				if (floor.grid[originX, originY - 1] == 4)
				{
					this.groundLevelGrid[originX, originY - 1] = level + 1;
				}
				if (floor.grid[originX - 1, originY] == 4)
				{
					this.groundLevelGrid[originX - 1, originY] = level + 1;
				}
				dir = 0;
				// A second walk in each direction raises each 6 cell and its neighbouring 4 cells,
				// stopping before the branch end recorded above, so the end and the ramp cell stay
				// at the old level. At a junction it follows the first direction that
				// DirectionsUpperCorridor lists. Raised cells no longer match level, so they are
				// not walked twice.
				for (;dir < 4; dir++)
				{
					posX = originX;
					posY = originY;
					incs = DirectionIncs(dir);
					done = false;
					direction = dir;
					var step = 0;
					for (;step < maxSteps && !done; step++)
					{
						posX += incs[0];
						posY += incs[1];
						if (floor.grid[posX, posY] != 6)
						{
							done = true;
							break;
						}
						if (posX == corridorEnds[dir].x && posY == corridorEnds[dir].y)
						{
							done = true;
							break;
						}
						this.groundLevelGrid[posX, posY] = level + 1;
						if (floor.grid[posX, posY + 1] == 4)
						{
							this.groundLevelGrid[posX, posY + 1] = level + 1;
						}
						if (floor.grid[posX + 1, posY] == 4)
						{
							this.groundLevelGrid[posX + 1, posY] = level + 1;
						}
						if (floor.grid[posX, posY - 1] == 4)
						{
							this.groundLevelGrid[posX, posY - 1] = level + 1;
						}
						if (floor.grid[posX - 1, posY] == 4)
						{
							this.groundLevelGrid[posX - 1, posY] = level + 1;
						}
						nextDirections = DirectionsUpperCorridor(floor, posX, posY, level, direction);
						if (nextDirections.length == 0)
						{
							done = true;
							break;
						}
						incs = DirectionIncs((int)nextDirections[0]);
						direction = (int)nextDirections[0];
					}
				}
				dir = 0;
				// Each ramp stores its facing plus one in slopeGrid, so 0 still means no slope.
				// Let inc be the step DirectionIncs gives for that facing. The cell at +inc gets
				// 11, and the cell at -inc, both side cells, the cell at +2inc and the two
				// diagonals on the +inc side get 10. These nonzero marks stop later walks and
				// spike rows at the ramp.
				for (;dir < slopes.length; dir++)
				{
					var slope = (Vector3)slopes[dir];
					this.slopeGrid[(int)slope.x, (int)slope.y] = (int)(slope.z + 1);
					incs = DirectionIncs((int)slope.z);
					this.slopeGrid[(int)slope.x + incs[0], (int)slope.y + incs[1]] = 11;
					this.slopeGrid[(int)slope.x - incs[0], (int)slope.y - incs[1]] = 10;
					this.slopeGrid[(int)slope.x - incs[1], (int)slope.y - incs[0]] = 10;
					this.slopeGrid[(int)slope.x + incs[1], (int)slope.y + incs[0]] = 10;
					this.slopeGrid[(int)slope.x + incs[0] * 2, (int)slope.y + incs[1] * 2] = 10;
					if (incs[0] == 0)
					{
						this.slopeGrid[(int)slope.x - incs[1], (int)slope.y + incs[1]] = 10;
						this.slopeGrid[(int)slope.x + incs[1], (int)slope.y + incs[1]] = 10;
					}
					else
					{
						this.slopeGrid[(int)slope.x + incs[0], (int)slope.y - incs[0]] = 10;
						this.slopeGrid[(int)slope.x + incs[0], (int)slope.y + incs[0]] = 10;
					}
				}
				result = 1;
			}
		}
		return result != 0;
	}
	/// <summary>
	/// Lists, in the order 0 (+y), 1 (+x), 2 (-y), 3 (-x), the neighbours that are 6 cells at the
	/// given level with no slope and no upper cell. previous is the direction just moved in, and
	/// its opposite is left out, so a walk never turns back.
	/// </summary>
	public virtual UnityScript.Lang.Array DirectionsUpperCorridor(Floor floor, int originX, int originY, int level, int previous)
	{
		UnityScript.Lang.Array directions = new UnityScript.Lang.Array();
		if (previous != 2 && floor.grid[originX, originY + 1] == 6 && this.groundLevelGrid[originX, originY + 1] == level && this.slopeGrid[originX, originY + 1] == 0 && this.upperGrid[originX, originY + 1] == 0)
		{
			directions.Push(0);
		}
		if (previous != 3 && floor.grid[originX + 1, originY] == 6 && this.groundLevelGrid[originX + 1, originY] == level && this.slopeGrid[originX + 1, originY] == 0 && this.upperGrid[originX + 1, originY] == 0)
		{
			directions.Push(1);
		}
		if (previous != 0 && floor.grid[originX, originY - 1] == 6 && this.groundLevelGrid[originX, originY - 1] == level && this.slopeGrid[originX, originY - 1] == 0 && this.upperGrid[originX, originY - 1] == 0)
		{
			directions.Push(2);
		}
		if (previous != 1 && floor.grid[originX - 1, originY] == 6 && this.groundLevelGrid[originX - 1, originY] == level && this.slopeGrid[originX - 1, originY] == 0 && this.upperGrid[originX - 1, originY] == 0)
		{
			directions.Push(3);
		}
		return directions;
	}
	/// <summary>
	/// Maps 0 and 2 to each other and 1 and 3 to each other; any other value gives 0.
	/// </summary>
	public virtual int InverseDirection(int dir)
	{
		if (dir == 0)
		{
			return 2;
		}
		else
		{
			if (dir == 1)
			{
				return 3;
			}
			else
			{
				if (dir == 2)
				{
					return 0;
				}
				else
				{
					if (dir == 3)
					{
						return 1;
					}
					else
					{
						return 0;
					}
				}
			}
		}
	}
	/// <summary>
	/// For each interior 6 cell not already in a spike row or on a slope, counts in each direction
	/// how many consecutive qualifying cells run out from it, itself included, up to 20. Runs of at
	/// least 5 become options, and with probability spikeRowRate one option is laid as a row.
	/// </summary>
	public virtual void CreateSpikeRows(Floor floor)
	{
		var minLength = 5;
		var blocked = false;
		Vector4 chosen;
		UnityScript.Lang.Array options = new UnityScript.Lang.Array();
		for (var x = 1; x < floor.grid.GetLength(0) - 1; x++)
		{
			for (var y = 1; y < floor.grid.GetLength(1) - 1; y++)
			{
				if (floor.grid[x, y] == 6 && this.auxGrid[x, y] != 10 && this.slopeGrid[x, y] == 0)
				{
					options.Clear();
					blocked = false;
					var run = 0;
					// The count stops at the first failing cell without counting it, so six clear
					// cells in +y, the start included, give run 6 and the option (0, 1, 6, 0).
					for (;run < 20 && !blocked; run++)
					{
						if (floor.grid[x, y + run] != 6)
						{
							blocked = true;
							break;
						}
						if (this.auxGrid[x, y + run] == 10)
						{
							blocked = true;
							break;
						}
						if (this.slopeGrid[x, y + run] != 0)
						{
							blocked = true;
							break;
						}
					}
					if (run >= minLength)
					{
						// Options pack (step x, step y, length, direction code), with codes 0 to 3
						// for +y, +x, -y and -x.
						options.Push(new Vector4(0, 1, run, 0));
					}
					blocked = false;
					run = 0;
					for (;run < 20 && !blocked; run++)
					{
						if (floor.grid[x + run, y] != 6)
						{
							blocked = true;
							break;
						}
						if (this.auxGrid[x + run, y] == 10)
						{
							blocked = true;
							break;
						}
						if (this.slopeGrid[x + run, y] != 0)
						{
							blocked = true;
							break;
						}
					}
					if (run >= minLength)
					{
						options.Push(new Vector4(1, 0, run, 1));
					}
					blocked = false;
					run = 0;
					for (;run < 20 && !blocked; run++)
					{
						if (floor.grid[x, y - run] != 6)
						{
							blocked = true;
							break;
						}
						if (this.auxGrid[x, y - run] == 10)
						{
							blocked = true;
							break;
						}
						if (this.slopeGrid[x, y - run] != 0)
						{
							blocked = true;
							break;
						}
					}
					if (run >= minLength)
					{
						options.Push(new Vector4(0, - 1, run, 2));
					}
					blocked = false;
					run = 0;
					for (;run < 20 && !blocked; run++)
					{
						if (floor.grid[x - run, y] != 6)
						{
							blocked = true;
							break;
						}
						if (this.auxGrid[x - run, y] == 10)
						{
							blocked = true;
							break;
						}
						if (this.slopeGrid[x - run, y] != 0)
						{
							blocked = true;
							break;
						}
					}
					if (run >= minLength)
					{
						options.Push(new Vector4(- 1, 0, run, 3));
					}
					// spikeRowRate is read by name from globalGameControls at runtime and
					// converted to a float. With no options, the && skips the random draw.
					if (options.length > 0 && UnityEngine.Random.value < Convert.ToSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "spikeRowRate")))
					{
						chosen = (Vector4)options[UnityEngine.Random.Range(0, options.length)];
						run = 0;
						for (;run < chosen.z; run++)
						{
							// An auxGrid value of 10 makes later cells in the scan skip this row
							// and stop at it, so rows never overlap. The addEnvFeaturesGrid value
							// of -1 is nonzero, which TestMossValidity rejects.
							this.auxGrid[(int)(x + run * chosen.x), (int)(y + run * chosen.y)] = 10;
							this.addEnvFeaturesGrid[(int)(x + run * chosen.x), (int)(y + run * chosen.y)] = - 1;
						}
						// The row is recorded as start x, start y, direction code and length.
						this.spikesTileRows.Push(new Vector4(x, y, chosen.w, chosen.z));
					}
				}
			}
		}
	}
	/// <summary>
	/// Maps a side from 0 to 3 and an index i along it to a coordinate one in from the outer edge,
	/// where n is the first dimension of windowRows. Side 0 gives (1, i), 1 gives (i, n-2), 2 gives
	/// (n-2, i) and 3 gives (i, 1), and any other side returns (0, 0). For n 20, side 1 and i 4
	/// give (4, 18).
	/// </summary>
	public virtual Vector2 WindowRowsAdjacentToGrid(int row, int i)
	{
		var side = row;
		Vector2 fallback = default;
		if (side == 0)
		{
			return new Vector2(1, i);
		}
		else
		{
			if (side == 1)
			{
				return new Vector2(i, this.windowRows.GetLength(0) - 2);
			}
			else
			{
				if (side == 2)
				{
					return new Vector2(this.windowRows.GetLength(0) - 2, i);
				}
				else
				{
					if (side == 3)
					{
						return new Vector2(i, 1);
					}
					else
					{
						return fallback;
					}
				}
			}
		}
	}
}
