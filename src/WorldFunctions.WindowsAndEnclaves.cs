/*
 * Decides where windows go on the four outer walls of the floor grid, lays out the fixed boss
 * floor and the spike-room floor, fills the dualGrid two-level mask, and cuts groups of rooms off
 * from their corridors. Window state lives in windowRows, indexed as [position along wall, wall
 * row]. GridToWindowRows and WindowRowsToGrid convert between that and floor cells, using one
 * length for both axes. MakeWindows drives PossiblyAddWindow over every third slot of each enabled
 * wall. The layout builders write the shared grids directly and fill floor.rooms by index, and
 * CreateEnclaveConditions calls Enclaver, which flood-marks reachable systems through
 * EnclaverMarkSystemRecursively before deleting entrances that lead outside the marked set.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

public partial class WorldFunctions : MonoBehaviour
{
	/// <summary>
	/// Turns a wall slot back into its floor cell. With len 21, row 2 and i 6 give (20, 6), and
	/// GridToWindowRows(20, 6) returns (6, 2) again. A row outside 0..3 falls through to the
	/// default (0, 0).
	/// </summary>
	public virtual Vector2 WindowRowsToGrid(int row, int i)
	{
		int num/* : int*/ = row;
		Vector2 retVal/* : Vector2*/ = default(Vector2);
		return ((num == 0) ? new Vector2(0, i) : (num == 1) ? new Vector2(i, (windowRows.GetLength(0) - 1)) : (num == 2) ? new Vector2((windowRows.GetLength(0) - 1), i) : (num == 3) ? new Vector2(i, 0) : retVal);
	}

	/// <summary>
	/// True when any of the four orthogonal neighbours of (x, y) has a window type above zero in
	/// its windowRows slot; each neighbour is looked up through GridToWindowRows.
	/// </summary>
	public virtual bool WindowNear(Floor floor/* : Floor*/, int x/* : int*/, int y/* : int*/)
	{
		return ((WindowHere((x - 1), y) > 0 || WindowHere(x, (y + 1)) > 0 || WindowHere((x + 1), y) > 0 || WindowHere(x, (y - 1)) > 0));
	}

	/// <summary>
	/// Zero means no window; 1 or 2 are the types written by PossiblyAddWindow.
	/// </summary>
	public virtual int WindowHere(int x/* : int*/, int y/* : int*/)
	{
		Vector2 windowPos/* : Vector2*/ = GridToWindowRows(x, y);
		return windowRows[(int) windowPos.x, (int) windowPos.y];
	}

	/// <summary>
	/// The result is (position, row), the order windowRows is indexed in. The x-edge tests run
	/// first, so the corners on x = 0 land in row 0 and those on x = len-1 in row 2. With len 21,
	/// (5, 0) gives (5, 3) and (5, 20) gives (5, 1).
	/// </summary>
	public virtual Vector2 GridToWindowRows(int x/* : int*/, int y/* : int*/)
	{
		int row/* : int*/ = 0;
		int pos/* : int*/ = 0;
		if (x == 0)
		{
			row = 0;
			pos = y;
		}
		else if (x == (windowRows.GetLength(0) - 1))
		{
			row = 2;
			pos = y;
		}
		else
		{
			pos = x;
			// Every cell not on an x edge and with y other than 0 goes to row 1, so (5, 7) also
			// gives (5, 1).
			if (y == 0)
			{
				row = 3;
			}
			else
			{
				row = 1;
			}
		}
		return new Vector2(pos, row);
	}

	/// <summary>
	/// Zeroes either the slots of all four orthogonal neighbours or only the one cell offset by
	/// incs; incs needs two entries when allDirections is false.
	/// </summary>
	public virtual void ClearNearestWindow(int x/* : int*/, int y/* : int*/, int[] incs/* : int[]*/, bool allDirections/* : boolean*/)
	{
		Vector2 gridPos/* : Vector2*/;
		gridPos = new Vector2();
		if (allDirections)
		{
			gridPos = GridToWindowRows((x - 1), y);
			windowRows[(int) gridPos.x, (int) gridPos.y] = 0;
			gridPos = GridToWindowRows(x, (y + 1));
			windowRows[(int) gridPos.x, (int) gridPos.y] = 0;
			gridPos = GridToWindowRows((x + 1), y);
			windowRows[(int) gridPos.x, (int) gridPos.y] = 0;
			gridPos = GridToWindowRows(x, (y - 1));
			windowRows[(int) gridPos.x, (int) gridPos.y] = 0;
		}
		else
		{
			gridPos = GridToWindowRows((x + incs[0]), (y + incs[1]));
			windowRows[(int) gridPos.x, (int) gridPos.y] = 0;
		}
	}

	public virtual void MakeWindows(Floor floor/* : Floor*/)
	{
		// Slots are tried at positions from start to len-2 that are multiples of skip, so with len
		// 21 the candidates are 3, 6, 9, 12, 15 and 18; the corner positions 0 and len-1 are never
		// tried.
		int len/* : int*/ = windowRows.GetLength(0);
		int skip/* : int*/ = 3;
		// A true entry disables that wall row, so floor 0 keeps all four disabled and gets no
		// windows.
		bool[] dontDoRows/* : boolean[]*/ = new bool[]
			{
				true,
				true,
				true,
				true
			};
		int start/* : int*/ = 1;
		// Each deeper threshold replaces the mask: floors 1-2 open row 1, floors 3-4 open rows 0
		// and 1, floors 5-7 open rows 0, 1 and 3, and floor 8 onward opens all four, since new
		// bool[4] is all false.
		if (floor.number > 0)
		{
			dontDoRows = new bool[]
				{
					true,
					false,
					true,
					true
				};
			if (floor.number >= 3)
			{
				dontDoRows = new bool[]
					{
						false,
						false,
						true,
						true
					};
				if (floor.number >= 5)
				{
					dontDoRows = new bool[]
						{
							false,
							false,
							true,
							false
						};
					if (floor.number >= 8)
					{
						dontDoRows = new bool[4];
					}
				}
			}
		}
		for (int row = 0; (row < 4); row++)
		{
			if (dontDoRows[row])
			{
				continue;
			}
			for (int i = start; (i < (len - 1)); i++)
			{
				if (((i % skip) == 0))
				{
					PossiblyAddWindow(floor, row, i);
				}
			}
		}
	}

	public virtual void PossiblyAddWindow(Floor floor/* : Floor*/, int row/* : int*/, int i/* : int*/)
	{
		int x/* : int*/ = 0;
		int y/* : int*/ = 0;
		int[] incs/* : int[]*/ = null;
		int len/* : int*/ = windowRows.GetLength(0);
		int faceDir = default(int);
		int num/* : int*/ = row;
		// For each row, (x, y) is the wall cell, incs is the step one cell into the floor, and
		// faceDir is the yaw compared with currentQuestFacePosition.z.
		if (num == 0)
		{
			x = 0;
			y = i;
			incs = new int[]
				{
					1,
					0
				};
			faceDir = 270;
		}
		else if (num == 1)
		{
			x = i;
			y = (len - 1);
			incs = new int[]
				{
					0,
					-1
				};
			faceDir = 0;
		}
		else if (num == 2)
		{
			x = (len - 1);
			y = i;
			incs = new int[]
				{
					-1,
					0
				};
			faceDir = 90;
		}
		else if (num == 3)
		{
			x = i;
			y = 0;
			incs = new int[]
				{
					0,
					1
				};
			faceDir = 180;
		}
		// A wall cell already taken on upperGrid never gets a window.
		if ((upperGrid[x, y] > 0))
		{
			return;
		}
		int windowType/* : int*/ = 1;
		Room room/* : Room*/ = null;
		bool foundPos/* : boolean*/;
		foundPos = default(bool);
		// Grid value 6 at the inward cell: a window is placed unless that cell and facing equal
		// currentQuestFacePosition.
		if ((floor.grid[(x + incs[0]), (y + incs[1])] == 6))
		{
			if (((currentQuestFacePosition.x != (x + incs[0])) || (currentQuestFacePosition.y != (y + incs[1])) || (currentQuestFacePosition.z != faceDir)))
			{
				// If the inward cell's cLightGrid entry is zero, the window goes at slot i.
				// Otherwise the cells one step along the wall on either side are tried, in that
				// order.
				if ((floor.cLightGrid[(x + incs[0]), (y + incs[1])] == 0))
				{
					windowRows[i, row] = 1;
				}
				else if ((floor.cLightGrid[Mathf.Clamp((x + incs[1]), 1, (len - 2)), Mathf.Clamp((y + incs[0]), 1, (len - 2))] == 0))
				{
					// Swapping incs gives the step along the wall, and clamping to 1..len-2 pulls
					// the wall coordinate onto the first interior line. For row 0 (incs 1, 0) and
					// len 21 this checks (1, i+1) and moves the window to slot i+1. If this cell's
					// light is zero but its grid value is not 6, nothing is written and the other
					// side is not tried.
					if ((floor.grid[Mathf.Clamp((x + incs[1]), 1, (len - 2)), Mathf.Clamp((y + incs[0]), 1, (len - 2))] == 6))
					{
						windowRows[((i + incs[1]) + incs[0]), row] = 1;
					}
				}
				else if (((floor.cLightGrid[Mathf.Clamp((x - incs[1]), 1, (len - 2)), Mathf.Clamp((y - incs[0]), 1, (len - 2))] == 0) && (floor.grid[Mathf.Clamp((x - incs[1]), 1, (len - 2)), Mathf.Clamp((y - incs[0]), 1, (len - 2))] == 6)))
				{
					// Mirror of the previous case: for row 0 the cell (1, i-1) is checked and the
					// window goes to slot i-1.
					windowRows[((i - incs[1]) - incs[0]), row] = 1;
				}
			}
		}
		else if ((floor.grid[(x + incs[0]), (y + incs[1])] == 3))
		{
			// Grid value 3 at the inward cell: indexGrid gives the owning room, and no window is
			// added when one of its lightWOIs already sits on that cell.
			room = floor.rooms[floor.indexGrid[(x + incs[0]), (y + incs[1])]];
			foundPos = false;
			for (int wOIIndex/* : int*/ = 0; (wOIIndex < room.lightWOIs.length); wOIIndex++)
			{
				// Positions are read by property name at runtime, so each lightWOIs entry must
				// expose a position with x and y members.
				object wOIPosition = UnityRuntimeServices.GetProperty(room.lightWOIs[wOIIndex], "position");
				if ((RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(wOIPosition, "x"), (x + incs[0])) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(wOIPosition, "y"), (y + incs[1]))))
				{
					foundPos = true;
				}
			}
			if ((foundPos == false))
			{
				// The room's architecture decides the type; a negative result leaves the slot
				// unchanged.
				windowType = GetWindowType(room.detailType.architectureType);
				if ((windowType > 0))
				{
					windowRows[i, row] = windowType;
				}
			}
		}
	}

	public virtual int GetWindowType(ArchitectureType archType/* : ArchitectureType*/)
	{
		// Arcade, TortureChamber and MiniMaze give type 2, Cellar gives type 1, and every other
		// architecture gives -1, which leaves no window.
		return ((archType == ArchitectureType.Arcade) ? 2 : ((archType == ArchitectureType.Cellar) ? 1 : ((archType == ArchitectureType.TortureChamber) ? 2 : ((archType == ArchitectureType.MiniMaze) ? 2 : -1))));
	}

	public virtual void CreateBossRoomConditions(Floor floor/* : Floor*/)
	{
		// Resets the shared collapse stage so each new boss floor starts from stage 0.
		WorldFunctions.bossroomCollapseStage = 0;
		// Exactly four rooms; each index below must match the indexGrid value written with it.
		floor.rooms = new Room[4];
		Vector2 spot/* : Vector2*/ = new Vector2(9, 1);
		floor.playerStartX = (int) spot.x;
		floor.playerStartY = (int) spot.y;
		// A random stairs-down variant is chosen; its fixed size and entrance offset place its
		// entrance cell relative to (9, 1).
		int stairsDownIndex/* : int*/ = Random.Range(0, floor.type.stairsDowns.Length);
		TypeAndPerimeterInGrid(floor, 0, 10, (int) spot.x, (int) spot.y, floor.type.stairsDowns[stairsDownIndex].fixedSizeX, floor.type.stairsDowns[stairsDownIndex].fixedSizeY);
		floor.grid[(int) (spot.x + floor.type.stairsDowns[stairsDownIndex].fixedEntranceX), (int) (spot.y + floor.type.stairsDowns[stairsDownIndex].fixedEntranceY)] = 5;
		floor.indexGrid[(int) (spot.x + floor.type.stairsDowns[stairsDownIndex].fixedEntranceX), (int) (spot.y + floor.type.stairsDowns[stairsDownIndex].fixedEntranceY)] = 0;
		floor.rooms[0] = GenerateNewSpecialRoom(floor, (int) spot.x, (int) spot.y, 3, 0);
		spot = new Vector2(9, 3);
		TypeAndPerimeterInGrid(floor, 1, 10, (int) spot.x, (int) spot.y, floor.type.smithy.fixedSizeX, floor.type.smithy.fixedSizeY);
		floor.grid[(int) (spot.x + floor.type.smithy.fixedEntranceX), (int) (spot.y + floor.type.smithy.fixedEntranceY)] = 5;
		floor.indexGrid[(int) (spot.x + floor.type.smithy.fixedEntranceX), (int) (spot.y + floor.type.smithy.fixedEntranceY)] = 1;
		floor.rooms[1] = GenerateNewSpecialRoom(floor, (int) spot.x, (int) spot.y, 4, 1);
		spot = new Vector2(9, 5);
		TypeAndPerimeterInGrid(floor, 2, 10, (int) spot.x, (int) spot.y, floor.type.shop.fixedSizeX, floor.type.shop.fixedSizeY);
		floor.grid[(int) (spot.x + floor.type.shop.fixedEntranceX), (int) (spot.y + floor.type.shop.fixedEntranceY)] = 5;
		floor.indexGrid[(int) (spot.x + floor.type.shop.fixedEntranceX), (int) (spot.y + floor.type.shop.fixedEntranceY)] = 2;
		floor.rooms[2] = GenerateNewSpecialRoom(floor, (int) spot.x, (int) spot.y, 5, 2);
		// Column x = 11: cells y 1..5 get 2 and y 6..12 get 1. Then (11, 6) is overwritten with 7
		// and recorded in dontPutLockedDoorHere, so that cell is not used for a locked door.
		int width/* : int*/ = 11;
		for (int y/* : int*/ = 1; (y < 6); y++)
		{
			floor.grid[width, y] = 2;
		}
		for (int y/* : int*/ = 6; (y < 13); y++)
		{
			floor.grid[width, y] = 1;
		}
		floor.grid[11, 6] = 7;
		dontPutLockedDoorHere = new Vector2(11, 6);
		noUpperWallGrid[11, 6] = 5;
		upperGrid[11, 12] = 3;
		groundLevelGrid[11, 12] = 3;
		// Fills the 7 by 8 block x 8..14, y 13..20 on floor.grid, indexGrid, upperGrid and
		// groundLevelGrid, all owned by room 3.
		for (int x/* : int*/ = 8; (x < 15); x++)
		{
			for (int y/* : int*/ = 13; (y < 21); y++)
			{
				groundLevelGrid[x, y] = 3;
				floor.grid[x, y] = 10;
				floor.indexGrid[x, y] = 3;
				upperGrid[x, y] = 3;
			}
		}
		// Room 3's origin is (11, 12), the end of the x = 11 column next to the block, marked 3 on
		// upperGrid and groundLevelGrid above.
		spot = new Vector2(11, 12);
		floor.rooms[3] = GenerateNewSpecialRoom(floor, (int) spot.x, (int) spot.y, 7, 3);
		floor.savePos.x = 11;
		floor.savePos.y = 4;
		floor.savePos.z = 90;
		currentItemHatchPos.x = 11;
		currentItemHatchPos.y = 2;
		currentItemHatchPos.z = 90;
		// One enemy marker three cells from room 3's origin in y, turned 180 degrees; its
		// keyHolder property is then set to 4 by name.
		Vector3 pos/* : Vector3*/ = P(floor.rooms[3].originX, (floor.rooms[3].originY + 3), 0);
		AddNMEMarker(floor.rooms[3], pos, new Vector3(0, 180, 0), true, null, 8, 3);
		RuntimeServices.SetProperty(floor.rooms[3].worldNMEMarkers[0], "keyHolder", 4);
		// mean is the world position of room 3's origin; each spawn entry adds an offset in x, y,
		// z and carries its yaw in w.
		Vector3 mean/* : Vector3*/ = P((int) spot.x, (int) spot.y, 3);
		// The ten offsets come in pairs mirrored across x = 0, with yaws summing to about 360,
		// e.g. (-173.5, 95.4) at 34 and (172.6, 95.5) at 326.
		Vector4[] spawnPoints/* : Vector4[]*/ = new Vector4[]
			{
				new Vector4(-173.5f, -35.2f, 95.4f, 34),
				new Vector4(-272.88f, -35.2f, 206.63f, 62),
				new Vector4(-309.8f, -35.2f, 351.36f, 90),
				new Vector4(-274, -35.2f, 496.2f, 118),
				new Vector4(-173.4f, -35.2f, 609, 146),
				new Vector4(173.2f, -35.2f, 607.8f, 214),
				new Vector4(272.8f, -35.2f, 497, 242),
				new Vector4(308.5f, -35.2f, 351.9f, 268),
				new Vector4(273.2f, -35.2f, 206.6f, 298),
				new Vector4(172.6f, -35.2f, 95.5f, 326)
			};
		for (int i/* : int*/ = 0; (i < 10); i++)
		{
			pos.x = spawnPoints[i].x;
			pos.y = spawnPoints[i].y;
			// z is shifted by -1.6 before mean is added, so the first entry lands at mean +
			// (-173.5, -35.2, 93.8).
			pos.z = (spawnPoints[i].z - 1.6f);
			pos += mean;
			// Every spawn point uses the first medium object of room 3's detail type.
			AddWorldObjectInstance(floor.rooms[3], pos, Quaternion.Euler(0, spawnPoints[i].w, 0), floor.rooms[3].detailType.objectsMedium[0], 0, false, Vector2.zero, null);
		}
	}

	/// <summary>
	/// Returns the next free room index, which is also the number of rooms placed: 6 with neither
	/// smithy nor shop, 8 with both.
	/// </summary>
	public virtual int CreateSpikeRoomSystemConditions(Floor floor/* : Floor*/, WorldParameters worldParameters/* : WorldParameters*/, int floorNumber/* : int*/, bool doShop/* : boolean*/, bool doSmithy/* : boolean*/, bool doStairsOut/* : boolean*/)
	{
		floor.exitLocked = true;
		Vector2 spot/* : Vector2*/ = new Vector2(1, 1);
		int stairsDownIndex/* : int*/;
		// Room 0 at (1, 1) is the player cell on floor 0 and a random stairs-down variant
		// otherwise; either way the player starts there.
		if ((floorNumber == 0))
		{
			floor.startFloor = true;
			TypeAndPerimeterInGrid(floor, 0, 10, (int) spot.x, (int) spot.y, worldArrays.playerCell.fixedSizeX, worldArrays.playerCell.fixedSizeY);
			floor.grid[(int) (spot.x + worldArrays.playerCell.fixedEntranceX), (int) (spot.y + worldArrays.playerCell.fixedEntranceY)] = 5;
			floor.indexGrid[(int) (spot.x + worldArrays.playerCell.fixedEntranceX), (int) (spot.y + worldArrays.playerCell.fixedEntranceY)] = 0;
			floor.rooms[0] = GenerateNewSpecialRoom(floor, (int) spot.x, (int) spot.y, 1, 0);
		}
		else
		{
			stairsDownIndex = Random.Range(0, floor.type.stairsDowns.Length);
			TypeAndPerimeterInGrid(floor, 0, 10, (int) spot.x, (int) spot.y, floor.type.stairsDowns[stairsDownIndex].fixedSizeX, floor.type.stairsDowns[stairsDownIndex].fixedSizeY);
			floor.grid[(int) (spot.x + floor.type.stairsDowns[stairsDownIndex].fixedEntranceX), (int) (spot.y + floor.type.stairsDowns[stairsDownIndex].fixedEntranceY)] = 5;
			floor.indexGrid[(int) (spot.x + floor.type.stairsDowns[stairsDownIndex].fixedEntranceX), (int) (spot.y + floor.type.stairsDowns[stairsDownIndex].fixedEntranceY)] = 0;
			floor.rooms[0] = GenerateNewSpecialRoom(floor, (int) spot.x, (int) spot.y, 3, 0);
		}
		floor.playerStartX = (int) spot.x;
		floor.playerStartY = (int) spot.y;
		spot = new Vector2(1, 15);
		// Room 1 at (1, 15) is the stairs out when doStairsOut is set, else a random stairs up.
		// Its entrance cell gets 7, and its origin becomes playerStartDown.
		if (doStairsOut)
		{
			floor.endFloor = true;
			TypeAndPerimeterInGrid(floor, 1, 10, (int) spot.x, (int) spot.y, floor.type.stairsOut.fixedSizeX, floor.type.stairsOut.fixedSizeY);
			floor.grid[(int) (spot.x + floor.type.stairsOut.fixedEntranceX), (int) (spot.y + floor.type.stairsOut.fixedEntranceY)] = 7;
			floor.indexGrid[(int) (spot.x + floor.type.stairsOut.fixedEntranceX), (int) (spot.y + floor.type.stairsOut.fixedEntranceY)] = 1;
			floor.rooms[1] = GenerateNewSpecialRoom(floor, (int) spot.x, (int) spot.y, 6, 1);
		}
		else
		{
			stairsDownIndex = Random.Range(0, floor.type.stairsUps.Length);
			TypeAndPerimeterInGrid(floor, 1, 10, (int) spot.x, (int) spot.y, floor.type.stairsUps[stairsDownIndex].fixedSizeX, floor.type.stairsUps[stairsDownIndex].fixedSizeY);
			floor.grid[(int) (spot.x + floor.type.stairsUps[stairsDownIndex].fixedEntranceX), (int) (spot.y + floor.type.stairsUps[stairsDownIndex].fixedEntranceY)] = 7;
			floor.indexGrid[(int) (spot.x + floor.type.stairsUps[stairsDownIndex].fixedEntranceX), (int) (spot.y + floor.type.stairsUps[stairsDownIndex].fixedEntranceY)] = 1;
			floor.rooms[1] = GenerateNewSpecialRoom(floor, (int) spot.x, (int) spot.y, 2, 1);
		}
		floor.playerStartDownX = (int) spot.x;
		floor.playerStartDownY = (int) spot.y;
		// The optional smithy and shop take the next indices in order, so the four spike-system
		// rooms always follow them without gaps.
		int i/* : int*/ = 2;
		if (doSmithy)
		{
			spot = new Vector2(1, 17);
			TypeAndPerimeterInGrid(floor, i, 10, (int) spot.x, (int) spot.y, floor.type.smithy.fixedSizeX, floor.type.smithy.fixedSizeY);
			floor.grid[(int) (spot.x + floor.type.smithy.fixedEntranceX), (int) (spot.y + floor.type.smithy.fixedEntranceY)] = 5;
			floor.indexGrid[(int) (spot.x + floor.type.smithy.fixedEntranceX), (int) (spot.y + floor.type.smithy.fixedEntranceY)] = i;
			floor.rooms[i] = GenerateNewSpecialRoom(floor, (int) spot.x, (int) spot.y, 4, i);
			i++;
		}
		if (doShop)
		{
			spot = new Vector2(17, 1);
			TypeAndPerimeterInGrid(floor, i, 10, (int) spot.x, (int) spot.y, floor.type.shop.fixedSizeX, floor.type.shop.fixedSizeY);
			floor.grid[(int) (spot.x + floor.type.shop.fixedEntranceX), (int) (spot.y + floor.type.shop.fixedEntranceY)] = 5;
			floor.indexGrid[(int) (spot.x + floor.type.shop.fixedEntranceX), (int) (spot.y + floor.type.shop.fixedEntranceY)] = i;
			floor.rooms[i] = GenerateNewSpecialRoom(floor, (int) spot.x, (int) spot.y, 5, i);
			i++;
		}
		// The spike-system rooms use grid value 3 instead of the 10 used for special rooms; the
		// first one's index is kept in spikesRoomMasterSystemIndex.
		spot = new Vector2(9, 7);
		TypeAndPerimeterInGrid(floor, i, 3, (int) spot.x, (int) spot.y, 3, 3);
		floor.rooms[i] = GenerateNewRoomSpecific(floor, (int) spot.x, (int) spot.y, 3, 3, i, worldParameters, 5);
		spikesRoomMasterSystemIndex = i;
		i++;
		spot = new Vector2(9, 11);
		TypeAndPerimeterInGrid(floor, i, 3, (int) spot.x, (int) spot.y, 3, 3);
		floor.rooms[i] = GenerateNewRoomSpecific(floor, (int) spot.x, (int) spot.y, 3, 3, i, worldParameters, 5);
		i++;
		spot = new Vector2(13, 7);
		TypeAndPerimeterInGrid(floor, i, 3, (int) spot.x, (int) spot.y, 5, 3);
		floor.rooms[i] = GenerateNewRoomSpecific(floor, (int) spot.x, (int) spot.y, 5, 3, i, worldParameters, 2);
		floor.rooms[i].isGrateRoom = true;
		i++;
		spot = new Vector2(13, 11);
		TypeAndPerimeterInGrid(floor, i, 3, (int) spot.x, (int) spot.y, 5, 5);
		floor.rooms[i] = GenerateNewRoomSpecific(floor, (int) spot.x, (int) spot.y, 5, 5, i, worldParameters, 6);
		i++;
		// Sets dualGrid over three rectangles: x 1..11 by y 1..9, x 1..5 by y 1..13, and x
		// 1..len-1 by y 1..5. The loops stop before 0, so row and column 0 keep their values, and
		// cells are only set true, never cleared.
		spot = new Vector2(11, 9);
		for (int x/* : int*/ = (int) spot.x; (x > 0); x -= 1)
		{
			for (int y/* : int*/ = (int) spot.y; (y > 0); y -= 1)
			{
				dualGrid[x, y] = true;
			}
		}
		spot = new Vector2(5, 13);
		for (int x/* : int*/ = (int) spot.x; (x > 0); x -= 1)
		{
			for (int y/* : int*/ = (int) spot.y; (y > 0); y -= 1)
			{
				dualGrid[x, y] = true;
			}
		}
		spot = new Vector2((dualGrid.GetLength(0) - 1), 5);
		for (int x/* : int*/ = (int) spot.x; (x > 0); x -= 1)
		{
			for (int y/* : int*/ = (int) spot.y; (y > 0); y -= 1)
			{
				dualGrid[x, y] = true;
			}
		}
		return i;
	}

	public virtual void CreateDualGrid()
	{
		// Picks one curve at random; columns are then filled in strips of 3 or 5, each from row 0
		// up to a height read from the curve at the strip's last column.
		int curveIndex/* : int*/ = Random.Range(0, dualGridCurves.Length);
		print((("curve index = " + curveIndex)));
		AnimationCurve curve/* : AnimationCurve*/ = dualGridCurves[curveIndex];
		int val/* : int*/ = 0;
		int dif/* : int*/ = 0;
		for (int x/* : int*/ = 1; (x < (dualGrid.GetLength(0) - 1)); x += dif)
		{
			dif = ((Random.value >= 0.5f) ? 5 : 3);
			// Example with a 21 by 21 grid, x 1 and dif 5: the curve is sampled at 5/20 = 0.25. A
			// value of 0.5 gives val 10, so j runs 1, 3, 5, 7, 9 and rows 0..9 are set in columns
			// 1..5. An odd val such as 9 fills only rows 0..7, because rows are set in pairs.
			val = (int) ((curve.Evaluate((((float) ((x + dif) - 1)) / ((float) (dualGrid.GetLength(0) - 1)))) * dualGrid.GetLength(1)));
			// The strip is cut at len-2, so a wide strip near the edge is shortened.
			for (int i/* : int*/ = x; ((i < (x + dif)) && (i < (dualGrid.GetLength(0) - 1))); i++)
			{
				for (int j/* : int*/ = 1; (j < val); j += 2)
				{
					dualGrid[i, j] = true;
					dualGrid[i, Mathf.Clamp((j - 1), 0, dualGrid.GetLength(1))] = true;
				}
			}
		}
		// The border columns copy their inner neighbours, because the strip loop never touches
		// columns 0 and len-1.
		for (int i/* : int*/ = 0; (i < dualGrid.GetLength(1)); i++)
		{
			dualGrid[0, i] = dualGrid[1, i];
			dualGrid[(dualGrid.GetLength(0) - 1), i] = dualGrid[(dualGrid.GetLength(0) - 2), i];
		}
	}

	public virtual void CreateEnclaveConditions(Floor floor/* : Floor*/)
	{
		// Tries the stairs-up room first, then each room, then each corridor when there is more
		// than one corridor system, and stops at the first enclave made.
		if ((Enclaver(floor, true, null, null) == false))
		{
			// Sized one past roomSystemsAmount, so systemIndex values from 0 up to
			// roomSystemsAmount are valid indices.
			bool[] visitedSystems/* : boolean[]*/ = new bool[(roomSystemsAmount + 1)];
			for (int r/* : int*/ = 0; (r < floor.rooms.Length); r++)
			{
				if ((visitedSystems[floor.rooms[r].systemIndex] == false))
				{
					if (Enclaver(floor, false, floor.rooms[r], null))
					{
						return;
					}
				}
			}
			if ((corridorSystemIndices.length > 1))
			{
				visitedSystems = new bool[(corridorSystemIndices.length + 1)];
				for (int r/* : int*/ = 0; (r < floor.corridors.Length); r++)
				{
					if ((visitedSystems[floor.corridors[r].systemIndex] == false))
					{
						if (Enclaver(floor, false, null, floor.corridors[r]))
						{
							return;
						}
					}
				}
			}
			print("Enclaver: Found no possible enclaves to cordon off.");
		}
	}

	public virtual bool Enclaver(Floor floor/* : Floor*/, bool startAtStairsUp/* : boolean*/, Room startRoomInit/* : Room*/, Corridor startCorridorInit/* : Corridor*/)
	{
		// Visited flags are rebuilt on every call, so each attempt marks from scratch.
		enclaverCorridorSystemsVisited = new bool[(corridorSystemIndices.length + 1)];
		enclaverRoomSystemsVisited = new bool[(roomSystemsAmount + 1)];
		int incsIndex/* : int*/;
		incsIndex = default(int);
		int[] incs/* : int[]*/ = null;
		Room startRoom/* : Room*/ = null;
		Corridor startCorridor/* : Corridor*/ = null;
		if (startAtStairsUp)
		{
			// On the layouts built above, rooms[1] is the stairs-up or stairs-out room.
			startRoom = floor.rooms[1];
			enclaverStartedAtStairsUp = true;
		}
		else
		{
			enclaverStartedAtStairsUp = false;
			if ((startRoomInit != null))
			{
				startRoom = startRoomInit;
			}
			else
			{
				startCorridor = startCorridorInit;
			}
		}
		enclaverWorkedFine = true;
		int depth/* : int*/ = 0;
		if (enclaverStartedAtStairsUp)
		{
			// The stairs' first entrance holds a direction in z, and the grid value of the cell
			// one step beyond it is cached in w. Starting depth is 1 when that cell is 3 and 0
			// otherwise; every other start uses 1.
			Vector4 stairsEntrance/* : Vector4*/ = (Vector4) startRoom.entrances[0];
			incs = DirectionIncs((int) stairsEntrance.z);
			stairsEntrance.w = floor.grid[(int) (stairsEntrance.x + incs[0]), (int) (stairsEntrance.y + incs[1])];
			startRoom.entrances[0] = stairsEntrance;
			incsIndex = (int) stairsEntrance.w;
			if ((incsIndex == 3))
			{
				depth = 1;
			}
		}
		else
		{
			depth = 1;
		}
		EnclaverMarkSystemRecursively(floor, startRoom, startCorridor, enclaverStartedAtStairsUp, depth);
		int roomsVisited/* : int*/ = 0;
		// Counts rooms, not systems, so each room in a marked system adds one.
		for (int r/* : int*/ = 0; (r < floor.rooms.Length); r++)
		{
			if ((enclaverRoomSystemsVisited[floor.rooms[r].systemIndex] == true))
			{
				roomsVisited++;
			}
		}
		bool enclaveCreated = default(bool);
		// Needs at least two marked rooms and at least two unmarked rooms: 3 marked of 7 leaves 4
		// and passes, while 6 of 7 leaves 1 and fails.
		if ((roomsVisited <= 1))
		{
			enclaveCreated = false;
		}
		else
		{
			print((("Enclaver: rooms visited = " + roomsVisited)));
			int roomsUnvisited/* : int*/ = 0;
			for (int r/* : int*/ = 0; (r < floor.rooms.Length); r++)
			{
				if ((enclaverRoomSystemsVisited[floor.rooms[r].systemIndex] == false))
				{
					roomsUnvisited++;
				}
			}
			if ((roomsUnvisited <= 1))
			{
				enclaveCreated = false;
			}
			else
			{
				print((("Enclaver: remaining rooms = " + roomsUnvisited)));
				print("Enclaver: Could create enclave...");
				// enclaverUsageRate is read by name from globalGameControls. With 0.3, any roll
				// above 0.3 declines, so about three in ten eligible attempts go ahead.
				if ((Random.value > System.Convert.ToSingle(UnityRuntimeServices.GetProperty(globalGameControls, "enclaverUsageRate"))))
				{
					print("Enclaver: ...but won't.");
					enclaveCreated = false;
				}
				else
				{
					print((("Enclaver: Cordoning off " + roomsVisited) + " rooms and associated CorridorSystems."));
					primeSecretEntrancePositions = new Array();
					// Covers the entrances of every marked room whose w is 2. The corridor index comes
					// from indexGrid one step out in the entrance's direction, and only corridors
					// whose system was not marked are cut off.
					for (int ri/* : int*/ = 0; (ri < floor.rooms.Length); ri++)
					{
						for (int ei/* : int*/ = 0; (ei < floor.rooms[ri].entrances.length); ei++)
						{
							Vector4 entrance/* : Vector4*/ = (Vector4) floor.rooms[ri].entrances[ei];
							incsIndex = (int) entrance.w;
							if (((incsIndex == 2) && enclaverRoomSystemsVisited[floor.rooms[ri].systemIndex]))
							{
								incs = DirectionIncs((int) entrance.z);
								int ci/* : int*/ = floor.indexGrid[(int) (entrance.x + incs[0]), (int) (entrance.y + incs[1])];
								if ((enclaverCorridorSystemsVisited[floor.corridors[ci].systemIndex] == false))
								{
									// Each removed entrance is saved in
									// primeSecretEntrancePositions before its cell is set to 4 and
									// its indexGrid and corridorSystemGrid entries are cleared.
									primeSecretEntrancePositions.Push(new Vector4(entrance.x, entrance.y, entrance.z, entrance.w));
									print(("Removing entrance : " + primeSecretEntrancePositions[(primeSecretEntrancePositions.length - 1)]));
									floor.grid[(int) entrance.x, (int) entrance.y] = 4;
									floor.indexGrid[(int) entrance.x, (int) entrance.y] = 0;
									corridorSystemGrid[(int) entrance.x, (int) entrance.y] = 0;
									floor.rooms[ri].entrances.RemoveAt(ei);
									RemoveAdjacentCorridorFromRoom(floor.rooms[ri], floor.corridors[ci]);
									// RemoveAt shifts the later entrances down, so ei steps back
									// to read the entrance now in this slot.
									ei--;
								}
							}
						}
					}
					enclaveCreated = true;
				}
			}
		}
		return enclaveCreated;
	}

	/// <summary>
	/// Depth-first marking. A room marks its system and descends into each corridor that
	/// EnclaverGetUnvisitedCorridorsForSystem returns for it. A corridor marks its system and
	/// descends into adjacent rooms whose systems are still unmarked.
	/// </summary>
	public virtual void EnclaverMarkSystemRecursively(Floor floor/* : Floor*/, Room room/* : Room*/, Corridor corridor/* : Corridor*/, bool startedAtStairsUp/* : boolean*/, int currentDepth/* : int*/)
	{
		int newDepth/* : int = 0*/;
		newDepth = default(int);
		int[] unvisited/* : int[]*/;
		int i/* : int*/;
		if ((room != null))
		{
			newDepth = (currentDepth + 1);
			// The limit is checked before marking, so a room at the limit stays unmarked and its
			// corridors are not explored.
			if ((newDepth >= enclaverMaxRecursionDepth))
			{
				return;
			}
			enclaverRoomSystemsVisited[room.systemIndex] = true;
			unvisited = EnclaverGetUnvisitedCorridorsForSystem(floor, room.systemIndex);
			for (i = 0; (i < unvisited.Length); i++)
			{
				EnclaverMarkSystemRecursively(floor, null, floor.corridors[unvisited[i]], startedAtStairsUp, newDepth);
			}
		}
		else if ((corridor != null))
		{
			bool containsStairs/* : boolean*/ = false;
			// From a stairs-up start, a corridor touching the room at array index 0 is neither
			// marked nor crossed, so the marking never reaches room 0 through that corridor.
			if (startedAtStairsUp)
			{
				for (i = 0; (i < corridor.adjacentRooms.length); i++)
				{
					if ((((Room) corridor.adjacentRooms[i]).arrayIndex == 0))
					{
						containsStairs = true;
					}
				}
			}
			if ((containsStairs == false))
			{
				enclaverCorridorSystemsVisited[corridor.systemIndex] = true;
				for (i = 0; (i < corridor.adjacentRooms.length); i++)
				{
					// Skipping rooms whose system is already marked keeps the walk from going back
					// into them.
					if ((enclaverRoomSystemsVisited[((Room) corridor.adjacentRooms[i]).systemIndex] == false))
					{
						EnclaverMarkSystemRecursively(floor, ((Room) corridor.adjacentRooms[i]), null, startedAtStairsUp, currentDepth);
					}
				}
			}
		}
	}
}
