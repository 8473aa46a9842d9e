/*
 * Groups a floor's rooms and corridors into numbered connected systems and uses those numbers to
 * prune doorways. PaintRoomSystems flood-fills rooms over their adjacency links, and
 * PaintCorridorSystems flood-fills corridor cells; both write into the shared corridorSystemGrid.
 * The corridor pass leaves currentSystemIndex one past its last number, and
 * RemoveRedundantDoorsAndCorridors sizes its buckets with it, so the corridor pass must run first.
 * TestEntranceRemoval then simulates closing entrances on scratch grids and prunes dead ends to
 * see how many tiles each choice leaves. The last methods place power WOI objects from queued
 * positions.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

public partial class WorldFunctions : MonoBehaviour
{
	/// <summary>
	/// Collects corridor indices reached from the entrances of every room in one room system. An
	/// entrance counts only when its w is 2 or 6; its z is a direction that DirectionIncs turns
	/// into a step, and the cell one step past x,y is looked up in floor.indexGrid. Corridors whose
	/// system is already flagged in enclaverCorridorSystemsVisited are skipped. Nothing is
	/// deduplicated, so two entrances onto one corridor add its index twice.
	/// </summary>
	public virtual int[] EnclaverGetUnvisitedCorridorsForSystem(Floor floor, int roomSystemIndex)
	{
		Array corridorSystemsToCheck = new Array();
		int[] TempFormula2345 = null;
		int corridorIndex;
		int adjacentCellState;
		
		for(int i = 0; i < floor.rooms.Length; i++)
		{
			
			if(floor.rooms[i].systemIndex == roomSystemIndex)
			{
				for(int j = 0; j < floor.rooms[i].entrances.length; j++)
				{
					adjacentCellState = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(floor.rooms[i].entrances[j], "w"));
					
					if(adjacentCellState == 2 || adjacentCellState == 6)
					{
						TempFormula2345 = DirectionIncs(Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(floor.rooms[i].entrances[j], "z")));
						// Example: an entrance at (4,7) whose direction increments are (1,0) reads
						// indexGrid[5,7].
						corridorIndex = floor.indexGrid[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(floor.rooms[i].entrances[j], "x"), TempFormula2345[0])), Boo.Lang.Runtime.RuntimeServices.UnboxInt32(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(floor.rooms[i].entrances[j], "y"), TempFormula2345[1]))];
						
						if(!enclaverCorridorSystemsVisited[floor.corridors[corridorIndex].systemIndex])
							corridorSystemsToCheck.Push(corridorIndex);
					}
				}
			}
		}
		return corridorSystemsToCheck.ToBuiltin(typeof(int)) as int[];
	}
	
	
	
	
	
	//	------------------------
	//	ENCLAVER HELPER FUNCTIONS
	//	------------------------
	
	public virtual void RemoveAdjacentCorridorFromRoom(Room room, Corridor corridor)
	{
		// Each side holds parallel object and index lists, so the same position i is removed from
		// both to keep them aligned. Only the first match on each side is removed, and a pair that
		// was never linked is left unchanged.
		for(int i = 0; i < corridor.adjacentRoomIndices.length; i++)
		{
			if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(corridor.adjacentRoomIndices[i], room.arrayIndex))
			{
				((System.Collections.CollectionBase)corridor.adjacentRooms).RemoveAt(i);
				((System.Collections.CollectionBase)corridor.adjacentRoomIndices).RemoveAt(i);
				break;
			}
		}
		for(int i = 0; i < room.adjacentCorridorIndices.length; i++)
		{
			if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(room.adjacentCorridorIndices[i], corridor.arrayIndex))
			{
				((System.Collections.CollectionBase)room.adjacentCorridors).RemoveAt(i);
				((System.Collections.CollectionBase)room.adjacentCorridorIndices).RemoveAt(i);
				break;
			}
		}
	}
	
	/// <summary>
	/// Numbers rooms by connectivity. Each room still below 1 starts a new system, and the fill
	/// gives that number to every room reachable through adjacentRooms, so the outer loop skips
	/// those rooms later. Example: rooms 0 and 1 linked and room 2 alone, all at 0, become systems
	/// 1, 1 and 2, with roomSystemsAmount 2.
	/// </summary>
	public virtual void PaintRoomSystems(Floor floor)
	{
		currentRoomSystem = 1;
		// Flags are indexed by arrayIndex, which must lie within 0..rooms.Length-1.
		beenToRooms = new bool[floor.rooms.Length];
		
		for(int i = 0; i < floor.rooms.Length; i++)
		{
			if(floor.rooms[i].systemIndex < 1)
			{
				PaintAdjacentRoomsRecursively(floor, floor.rooms[i], currentRoomSystem);
				currentRoomSystem++;
			}
		}
		roomSystemsAmount = currentRoomSystem - 1;
		print("Number of RoomSystems: " + (currentRoomSystem - 1));
	}
	
	public virtual void PaintAdjacentRoomsRecursively(Floor floor, Room room, int systemIndex)
	{
		// Marking the room before visiting its neighbours makes cycles in the adjacency graph end
		// instead of recursing forever.
		beenToRooms[room.arrayIndex] = true;
		PaintRoom(floor, room, systemIndex);
		
		for(int i = 0; i < room.adjacentRooms.length; i++)
		{
			if(!beenToRooms[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(room.adjacentRooms[i], "arrayIndex"))])
				PaintAdjacentRoomsRecursively(floor, ((Room)room.adjacentRooms[i]), systemIndex);
		}
	}
	
	public virtual void PaintRoom(Floor floor, Room room, int systemIndex)
	{
		int i;
		int j;
		
		room.systemIndex = systemIndex;
		
		// The rectangle runs from the origin inclusive to origin plus size exclusive; entrance
		// cells get the same number, in the grid the corridor systems also use.
		for(i = room.originX; i < room.originX + room.sizeX; i++)
		{
			for(j = room.originY; j < room.originY + room.sizeY; j++)
			{
				corridorSystemGrid[i, j] = room.systemIndex;
			}
		}
		
		for(int p = 0; p < room.entrances.length; p++)
		{	corridorSystemGrid[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(room.entrances[p], "x")), Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(room.entrances[p], "y"))] = room.systemIndex; }
		
	}
	
	public virtual void RemoveRedundantDoorsAndCorridors(Floor floor)
	{
		Room TempFormula2346 = null;
		Array adjacentCorridorMulti = null;
		int adjacentIndex = 0;
		Array[] entranceWChecks = null;
		Array multicheckedEWC = null;
		int corridorCellState = 2;
		
		for(int i = 0; i < floor.rooms.Length; i++)
		{
			TempFormula2346 = floor.rooms[i];
			if(TempFormula2346.entrances.length > 1)
			{
				adjacentCorridorMulti = new Array();
				for(int j = 0; j < TempFormula2346.entrances.length; j++)
				{
					// Only entrances with w equal to 2 take part. z picks the cell beyond the
					// doorway: 0 is y+1, 1 is x+1, 2 is y-1 and 3 is x-1. For any other z,
					// adjacentIndex keeps the previous entrance's value.
					if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(TempFormula2346.entrances[j], "w"), corridorCellState))
					{
						object dirValue = UnityScript.Lang.UnityRuntimeServices.GetProperty(TempFormula2346.entrances[j], "z");
						
						if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(dirValue, 0))
							adjacentIndex = corridorSystemGrid[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(TempFormula2346.entrances[j], "x")), Boo.Lang.Runtime.RuntimeServices.UnboxInt32(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(TempFormula2346.entrances[j], "y"), 1))];
						else if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(dirValue, 1))
							adjacentIndex = corridorSystemGrid[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(TempFormula2346.entrances[j], "x"), 1)), Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(TempFormula2346.entrances[j], "y"))];
						else if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(dirValue, 2))
							adjacentIndex = corridorSystemGrid[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(TempFormula2346.entrances[j], "x")), Boo.Lang.Runtime.RuntimeServices.UnboxInt32(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(TempFormula2346.entrances[j], "y"), 1))];
						else if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(dirValue, 3))
							adjacentIndex = corridorSystemGrid[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(TempFormula2346.entrances[j], "x"), 1)), Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(TempFormula2346.entrances[j], "y"))];
						adjacentCorridorMulti.Push(new Vector3(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(TempFormula2346.entrances[j], "x")), Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(TempFormula2346.entrances[j], "y")), ((float)adjacentIndex)));
					}
				}
						
				// One bucket per corridor system number; three doorways onto system 4 all land in
				// entranceWChecks[4] as their cells.
				entranceWChecks = new Array[currentSystemIndex];
					
				for(int j = 0; j < adjacentCorridorMulti.length; j++)
				{
					if(entranceWChecks[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(adjacentCorridorMulti[j], "z"))] == null)
						entranceWChecks[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(adjacentCorridorMulti[j], "z"))] = new Array();
					
					entranceWChecks[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(adjacentCorridorMulti[j], "z"))].Push(new Vector2(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(adjacentCorridorMulti[j], "x")), Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(adjacentCorridorMulti[j], "y"))));
				}	
					
				multicheckedEWC = TestEntranceRemoval(floor, entranceWChecks, TempFormula2346);
				
				
			}
		}
	}
	
	/// <summary>
	/// For each corridor system this room reaches through more than one entrance, tries keeping
	/// each entrance alone. The other entrances are set to 4, and TestRemoveDeadEnds reports how
	/// many cells of the system survive. Each result is stored as (bucket position, surviving
	/// cells).
	/// </summary>
	public virtual Array TestEntranceRemoval(Floor floor, Array[] entranceStacks, Room room)
	{
		int systemIndexTestedTileCount;
		Vector2[] tileCount = null;
		testGrid = (int[,]) System.Array.CreateInstance(typeof(int), new int[2]{floor.grid.GetLength(0), floor.grid.GetLength(1)});
		testSystemGrid = (int[,]) System.Array.CreateInstance(typeof(int), new int[2]{floor.grid.GetLength(0), floor.grid.GetLength(1)});
		
		for(int i = 0; i < entranceStacks.Length; i++)
		{
			if(entranceStacks[i] != null && entranceStacks[i].length > 1)
			{
				tileCount = new Vector2[entranceStacks[i].length];
				systemIndexTestedTileCount = CountCorridorSystemTiles(corridorSystemGrid, i);
				
				for(int j = 0; j < entranceStacks[i].length; j++)
				{
					// The copy is redone for every trial so pruning from the last trial does not
					// carry over.
					for(int p = 0; p < testGrid.GetLength(0); p++)
					{
						for(int q = 0; q < testGrid.GetLength(1); q++)
						{
							this.testGrid[p, q] = floor.grid[p, q];
							this.testSystemGrid[p, q] = corridorSystemGrid[p, q];
						}
					}
					
					for(int p = 0; p < entranceStacks[i].length; p++) if(p != j) testGrid[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(entranceStacks[i][p], "x")), Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(entranceStacks[i][p], "y"))] = 4;
					tileCount[j].x = ((float)j);
					tileCount[j].y = ((float)TestRemoveDeadEnds(i));
					for(int p = 0; p < entranceStacks[i].length; p++) if(p != j) testGrid[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(entranceStacks[i][p], "x")), Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(entranceStacks[i][p], "y"))] = 5;
				}
				
				System.Array.Sort(tileCount, new System.Comparison<Vector2>(Vector2YCompare));
				int highest = 1;
				
				print("--tileCount before removal : " + systemIndexTestedTileCount);
				print("tileCount[" + 0 + "].y = " + tileCount[0].y + "<- best entrance");
				
				// Proceeds only if keeping entry 0 alone frees at least
				// minRedundantCTilesForExitRemoval cells. Example: 40 before, threshold 5, entry 0
				// leaves 30; 30 <= 35, so removal goes ahead.
				if(Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", tileCount[0].y, Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", systemIndexTestedTileCount, UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "minRedundantCTilesForExitRemoval")))))

				{

					for(int j = 1; j < tileCount.Length; j++)
					{
						print("tileCount[" + j + "].y = " + tileCount[j].y);
						
						// highest counts the entries kept along with entry 0: ties with it, or,
						// except for the last entry, results within the threshold above it.
						// Continuing the example, sorted results 30, 32 and 38 give highest 2,
						// because 32 <= 35 and the last entry counts only on a tie.
						if((tileCount[j].y == tileCount[0].y) || (tileCount.Length > j + 1 && Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", tileCount[j].y, Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", tileCount[0].y, UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "minRedundantCTilesForExitRemoval"))))))
							highest++;
						else
							print("removing entrance associated with about "+ (systemIndexTestedTileCount - tileCount[0].y) + " redundant corridor tiles.");
					}
					
					for(int j = highest; j < tileCount.Length; j++)
					{
						// The bucket position stored in x finds the entrance cell to close.
						RemoveEntrance(floor, Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(entranceStacks[i][((int)Mathf.Floor(tileCount[j].x))], "x")), Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(entranceStacks[i][((int)Mathf.Floor(tileCount[j].x))], "y")), room);
					}
				}
				else
					print("Not removing entrances for Room " + room.arrayIndex + " (" + room.detailType.architectureType + "), because there are not enough redundant tiles.");
				
			}
		}
		return null;
	}
	/// <summary>
	/// The index steps back after each RemoveAt because the list shifts down, so every entrance at
	/// (x,y) is removed. Setting corridorSystemGrid to 0 makes the cell read as unassigned.
	/// </summary>
	public virtual void RemoveEntrance(Floor floor, int x, int y, Room room)
	{
		for(int i = 0; i < room.entrances.length; i++)
		{
			if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(room.entrances[i], "x"), x) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(room.entrances[i], "y"), y))
			{
				((System.Collections.CollectionBase)room.entrances).RemoveAt(i);
				i--;
			}
		}
		floor.grid[x, y] = 4;
		corridorSystemGrid[x, y] = 0;
	}
	
	/// <summary>
	/// Repeatedly strips corridor cells (2 in testGrid) of system cSI that touch exactly one other
	/// corridor cell, then returns how many cells of that system remain. A neighbour of value 5
	/// pins a cell by pushing its count past 1. A cell with no corridor neighbours is also kept.
	/// </summary>
	public virtual int TestRemoveDeadEnds(int cSI)
	{	
		int previousCountedCTiles = CountCorridorSystemTiles(testSystemGrid, cSI);
		int [] aTiles = null;
		int previousRecursion = -1;
		int surroundingCorridors;
		int hit = 0;
		// The loop ends after a pass that removes nothing, or after 1000 passes. Example: a
		// 10-cell system whose only dead end is a 3-cell spur returns 7.
		for(int recursion = 0; recursion < 1000 && previousRecursion != previousCountedCTiles; recursion++)
		{
			previousRecursion = previousCountedCTiles;
			hit = 0;
			for(int x = 0; x < testGrid.GetLength(0); x++)
			{
				
				for(int y = 0; y < testGrid.GetLength(1); y++)
				{
					if(testSystemGrid[x,y] == cSI)
					{
						if(testGrid[x, y] == 2)
						{
							aTiles = AdjacentTilesOnGrid(testGrid, x, y);
							surroundingCorridors = 0;
							
							for(int n = 0; n < 4; n++) 
							{
								if(aTiles[n] == 2) surroundingCorridors++;
								else if(aTiles[n] == 5) surroundingCorridors = 12;
							}
							
							if(surroundingCorridors == 1)
							{
								hit++;
								testSystemGrid[x, y] = 0;
								testGrid[x, y] = 0;
							}						
						}
					}
				}
			}
			previousCountedCTiles = previousCountedCTiles - hit;
		}
		return previousCountedCTiles;
	}
	
	
	public virtual int CountCorridorSystemTiles(int[,] grid, int cSI)
	{
		int count = 0;
		for(int x = 0; x < grid.GetLength(0); x++)
		{
			for(int y = 0; y < grid.GetLength(1); y++)
			{
				if(grid[x,y] == cSI) count++;
			}
		}
		return count;
	}
	
	public virtual int CountTiles(int[,] grid, RoomType type)
	{
		int count = 0;
		for(int x = 0; x < grid.GetLength(0); x++)
		{
			for(int y = 0; y < grid.GetLength(1); y++)
			{
				if(grid[x,y] == (int)type) count++;
			}
		}
		return count;
	}
	
	/// <summary>
	/// Seeds are tried only at odd coordinates inside the border. The first pass takes seeds that
	/// EntranceNear accepts, so systems beside entrances get the lowest numbers; the second takes
	/// any corridor cell still unassigned. Cells already at 1 or more are never reseeded or
	/// crossed.
	/// </summary>
	public virtual void  PaintCorridorSystems(Floor floor)
	{
		currentSystemIndex = 1;
		if(corridorSystemIndices != null) ((System.Collections.CollectionBase)corridorSystemIndices).Clear();
		corridorSystemIndices = new Array();
		int x;
		int y;
		
		for(x = 1; x < corridorSystemGrid.GetLength(0) - 1; x = x + 2)
		{
			for(y = 1; y < corridorSystemGrid.GetLength(1) - 1; y = y + 2)
			{
				if(floor.grid[x,y] == 2 && corridorSystemGrid[x,y] < 1 && EntranceNear(x,y,floor))
				{
					// Reset per seed, so after the fill it holds that system's cell count.
					cSystemTileCount = 0;
					PaintCorridorSystemTile(floor, x, y, currentSystemIndex, 0);
					corridorSystemIndices.Push(currentSystemIndex);
					currentSystemIndex++;	
				}
			}
		}
		
		for(x = 1; x < corridorSystemGrid.GetLength(0) - 1; x = x + 2)
		{
			for(y = 1; y < corridorSystemGrid.GetLength(1) - 1; y = y + 2)
			{
				if(floor.grid[x,y] == 2 && corridorSystemGrid[x,y] < 1)
				{
					cSystemTileCount = 0;
					PaintCorridorSystemTile(floor, x, y, currentSystemIndex, 0);
					corridorSystemIndices.Push(currentSystemIndex);
					currentSystemIndex++;	
				}
			}
		}
		print("Number of CorridorSystems : " + (currentSystemIndex - 1).ToString());
	}
	
	/// <summary>
	/// Recursive four-way flood fill over unassigned corridor cells. Once depth reaches
	/// corridorSystemRecursionLimit it stops spreading, and the rest of a long corridor is numbered
	/// by a later seed. The up and right checks stop at the grid edge, but the down and left checks
	/// use &gt; 0, so row and column 0 are never entered. It returns depth plus one, not a cell
	/// count.
	/// </summary>
	public virtual int PaintCorridorSystemTile(Floor floor, int x, int y, int currentIndex, int currentDepth)
	{
		corridorSystemGrid[x,y] = currentIndex; 
		cSystemTileCount++;
		int nextRecursion = currentDepth + 1;
		
		if(nextRecursion >= corridorSystemRecursionLimit) return nextRecursion;
		
		if(y + 1 < floor.grid.GetLength(1) && corridorSystemGrid[x, y + 1] < 1 && floor.grid[x, y + 1] == 2) PaintCorridorSystemTile(floor, x, y + 1, currentIndex, nextRecursion);	
		if(x + 1 < floor.grid.GetLength(0) && corridorSystemGrid[x + 1, y] < 1 && floor.grid[x + 1, y] == 2) PaintCorridorSystemTile(floor, x + 1, y, currentIndex, nextRecursion);
		if(y - 1 > 0 && corridorSystemGrid[x, y - 1] < 1 && floor.grid[x, y - 1] == 2) PaintCorridorSystemTile(floor, x, y - 1, currentIndex, nextRecursion);
		if(x - 1 > 0 && corridorSystemGrid[x - 1, y] < 1 && floor.grid[x - 1, y] == 2) PaintCorridorSystemTile(floor, x - 1, y, currentIndex, nextRecursion);
		return nextRecursion;
	}
	
	public virtual void FillNeededPowerWOIPos(Floor floor)
	{
		Vector4 TempFormula2347;
		int loopCounter = 0;
		
		// Entries are taken from the end of the list. The loop stops after 100 rounds and prints a
		// message at that point.
		while(currentPowerWOIPosNeeded.length > 0 && loopCounter < 100)
		{
			TempFormula2347 = ((Vector4)currentPowerWOIPosNeeded[currentPowerWOIPosNeeded.length - 1]);
			FillPowerWOIPos(floor, TempFormula2347);
			currentPowerWOIPosNeeded.Pop();
			loopCounter++;
		}
		
		if(loopCounter >= 100) print("Problem filling neededPowerWOIPos.");
	}
	
	public virtual void FillOptionalPowerWOIPos(Floor floor)
	{
		int optionalPos = currentPowerWOIPosOptional.length;
		Vector4 TempFormula2348;
		
		// The number of rolls equals the entry count at the start. A failed roll consumes nothing,
		// so the same last entry is rolled again. Example: four entries at rate 0.5 fill two on
		// average.
		for(int i = 0; i < optionalPos && currentPowerWOIPosOptional.length > 0; i++)
		{
			if(Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "optionalPowerWOIRate"))))
			{
				TempFormula2348 = ((Vector4)currentPowerWOIPosOptional[currentPowerWOIPosOptional.length - 1]);
				FillPowerWOIPos(floor, TempFormula2348);
				currentPowerWOIPosOptional.Pop();
			}
		}
	}
	
	/// <summary>
	/// x, y and z carry the position and w the room index. The integer Random.Range(0, 3) gives 0,
	/// 1 or 2 with equal chance, choosing shrines[4], the standard chest or shrines[5], each with a
	/// whole-degree yaw from 0 to 359.
	/// </summary>
	public virtual void FillPowerWOIPos(Floor floor, Vector4 powerWOIPos)
	{
		Vector3 vPos = new Vector3(powerWOIPos.x, powerWOIPos.y, powerWOIPos.z);
		Room room = floor.rooms[((int)powerWOIPos.w)];
		WorldObject obj = null;
		int rand = UnityEngine.Random.Range(0, 3);
		int TempFormula2349 = rand;
		
		
		if(TempFormula2349 == 0)
		{
			obj = floor.type.shrines[4];
			AddWorldObjectInstance(room, vPos, Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0), obj, 4, true, new Vector2(-1, -1), null); 
		}
		else if(TempFormula2349 == 1)
			AddWorldObjectInstance(room, vPos, Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0), floor.type.standardChest, 0, true, new Vector2(-1, -1), null);
		else if(TempFormula2349 == 2)
		{
			obj = floor.type.shrines[5];
			AddWorldObjectInstance(room, vPos, Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0), obj, 5, true, new Vector2(-1, -1), null);
		}
	}
}
