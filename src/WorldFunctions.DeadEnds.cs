// The World Functions script contains functions that pertain to Dungeon::World.

using UnityEngine;
using UnityScript.Lang;

public partial class WorldFunctions : MonoBehaviour
{
	/// <summary>
	/// Depth-first walk from a room across its adjacent rooms and corridors that returns how many
	/// rooms with arrayIndex 1 can be reached. It calls ExitWalkerCorridor and is called back by
	/// it. exitWalkerThrough is the visited mark shared by both walkers, so it must be false on
	/// every room and corridor before a fresh count. exitWalkerThroughAmount only ever grows and
	/// counts how often a node was touched.
	/// </summary>
	virtual public int ExitWalkerRoom(Floor floor, WorldParameters worldParameters, Room startRoom)
	{
		int exitsFound = 0;
		// Marking the room before recursing stops cycles, because a neighbour that leads back here
		// sees the flag and is skipped.
		startRoom.exitWalkerThrough = true;
		startRoom.exitWalkerThroughAmount += 1;
		
		// we count the amount of walkable sides ("adjacents")
		for (int i = 0; i < startRoom.adjacentRoomIndices.length; i++)
		{
			// Visited rooms are skipped. Reaching a room with arrayIndex 1 adds one but does not
			// recurse into it, so the walk never goes on past such a room.
			if (!floor.rooms[(int)startRoom.adjacentRoomIndices[i]].exitWalkerThrough)
			{
				if (floor.rooms[(int)startRoom.adjacentRoomIndices[i]].arrayIndex == 1)
				{
					exitsFound += 1;
					floor.rooms[(int)startRoom.adjacentRoomIndices[i]].exitWalkerThroughAmount += 1;
					floor.rooms[(int)startRoom.adjacentRoomIndices[i]].exitWalkerThrough = true;
				}
				else
					exitsFound += ExitWalkerRoom(floor, worldParameters, floor.rooms[(int)startRoom.adjacentRoomIndices[i]]);
			}
			// exitsFound is this room's running total, so marking here happens only while no
			// earlier neighbour has produced a hit. Example: the first neighbour returns 0 and is
			// marked, and the second returns 1. From then on the total is 1, so later neighbours
			// are no longer marked here.
			if (exitsFound == 0)
			{
				floor.rooms[(int)startRoom.adjacentRoomIndices[i]].exitWalkerThroughAmount += 1;
				floor.rooms[(int)startRoom.adjacentRoomIndices[i]].exitWalkerThrough = true;
			}
		}
		// Each adjacent corridor is marked after the check even when the recursive call just
		// marked it, so a corridor that was walked into ends up with its amount raised twice.
		for (int i = 0; i < startRoom.adjacentCorridorIndices.length; i++)
		{
			if (!floor.corridors[(int)startRoom.adjacentCorridorIndices[i]].exitWalkerThrough)
				exitsFound += ExitWalkerCorridor(floor, worldParameters, floor.corridors[(int)startRoom.adjacentCorridorIndices[i]]);
			floor.corridors[(int)startRoom.adjacentCorridorIndices[i]].exitWalkerThroughAmount += 1;
			floor.corridors[(int)startRoom.adjacentCorridorIndices[i]].exitWalkerThrough = true;
		}
		return exitsFound;
	}
	
	
	/// <summary>
	/// Same walk as ExitWalkerRoom but starting from a corridor. The two methods recurse into each
	/// other, so the call depth grows with the length of a connected chain of rooms and corridors.
	/// </summary>
	virtual public int ExitWalkerCorridor(Floor floor, WorldParameters worldParameters, Corridor startRoom)
	{
		int exitsFound = 0;
		startRoom.exitWalkerThrough = true;
		startRoom.exitWalkerThroughAmount += 1;
		
		// we count the amount of walkable sides ("adjacents")
		for (int i = 0; i < startRoom.adjacentRoomIndices.length; i++)
		{
			if (!floor.rooms[(int)startRoom.adjacentRoomIndices[i]].exitWalkerThrough)
			{
				if (floor.rooms[(int)startRoom.adjacentRoomIndices[i]].arrayIndex == 1)
				{
					exitsFound += 1;
					floor.rooms[(int)startRoom.adjacentRoomIndices[i]].exitWalkerThroughAmount += 1;
					floor.rooms[(int)startRoom.adjacentRoomIndices[i]].exitWalkerThrough = true;
				}
				else
					exitsFound += ExitWalkerRoom(floor, worldParameters, floor.rooms[(int)startRoom.adjacentRoomIndices[i]]);
			}
			if (exitsFound == 0)
			{
				floor.rooms[(int)startRoom.adjacentRoomIndices[i]].exitWalkerThroughAmount += 1;
				floor.rooms[(int)startRoom.adjacentRoomIndices[i]].exitWalkerThrough = true;
			}
		}
		for (int i = 0; i < startRoom.adjacentCorridorIndices.length; i++)
		{
			if (!floor.corridors[(int)startRoom.adjacentCorridorIndices[i]].exitWalkerThrough)
				exitsFound += ExitWalkerCorridor(floor, worldParameters, floor.corridors[(int)startRoom.adjacentCorridorIndices[i]]);
			floor.corridors[(int)startRoom.adjacentCorridorIndices[i]].exitWalkerThroughAmount += 1;
			floor.corridors[(int)startRoom.adjacentCorridorIndices[i]].exitWalkerThrough = true;
		}
		return exitsFound;
	}


	/// <summary>
	/// Scans walkable Tile and Corridor cells and records those with exactly one open side in
	/// floor.deadEnds as Vector3(x, y, angle). GetTileDirectionFlags supplies the flags in the
	/// order up, down, right, left.
	/// </summary>
	virtual public void SetDeadEnds(Floor floor, WorldParameters worldParameters)
	{
		bool[] flags = null; 
		bool up = new bool();
		bool down = new bool();
		bool right = new bool();
		bool left = new bool();
		
		// Only odd coordinates one cell inside each edge are visited, stepping by 2, so border
		// cells are never tested.
		for (int x = 1; x < worldParameters.floorSizeX - 1; x += 2)
		{
			for (int y = 1; y < worldParameters.floorSizeX - 1; y += 2)
			{
				// look for walkable passage
				if (floor.grid[x, y] == (int)TileType.Tile || floor.grid[x, y] == (int)TileType.Corridor)
				{
					// get all directions of corridor
					flags = GetTileDirectionFlags(floor, x, y);
					up = flags[0];
					down = flags[1];
					right = flags[2];
					left = flags[3];
				
					// loop for easier syntax breaking
					for (int i = 0; i < 1; i++)
					{
						// check for junctions
						if (!up && !down && !right)
						{
							// The checks map a single opening to an angle: left only gives 90,
							// right only gives 0, up only gives 180, down only gives 270. A cell
							// with no opening or with two or more openings pushes nothing.
							if (left)
							{
								floor.deadEnds.Push(new Vector3(x, y, 90));
								break;
							}
						}
						if (!up && !down)
						{
							if (right && !left)
							{
								floor.deadEnds.Push(new Vector3(x, y, 0));
								break;
							}
						}
						if (up && !down && !left && !right)
						{
							floor.deadEnds.Push(new Vector3(x, y, 180));
							break;
						}
						if (!up)
						{
							if (down && !left && !right)
							{
								floor.deadEnds.Push(new Vector3(x, y, 270));
								break;
							}
						}
					}
				}
			}
		}
	}
	
	
	// next generation (z-depth) algorithms only work at the moment with deadends, they work great and clean up the grid nicely.
	// the Walls have a different look when applied on a groundLevelGrid made by an algorithm for villages, made specifically
	// for walls being built on the level '1' higher than normal groundLevel, we can design a cheap efficient algorithm to extend
	// the z at deadends which we place in the world model in a custom room. we don't need to take a module and a gridSpace, since we
	// know that deadends are centralized bricks that 'stick out'.
	virtual public void UpGroundLevelOnDeadEndWalls(Floor floor)
	{
		// For each stored dead end whose groundLevelGrid value is above 0, that height is copied
		// one step further along the stored orientation. This extends the wall top into the
		// neighbouring cell. Entries are read as Vector3, with z holding the angle.
		int[] orientationIncs = null;
		for (int i = 0; i < floor.deadEnds.length; i++)
		{
			// arcade generation places the deadEnds vector (with orientation) on top of existing arches instead of generic walls, so we check for wall presence as groundLevel (= 0) in advance.
			if (groundLevelGrid[(int)((Vector3)floor.deadEnds[i]).x, (int)((Vector3)floor.deadEnds[i]).y] > 0)
			{
				// The angle is cast to int, and OrientationIncs returns the x and y offsets in
				// elements 0 and 1, which are added to the dead end's position.
				orientationIncs = OrientationIncs((int)((Vector3)floor.deadEnds[i]).z);
				// we mark the top of the walls in groundLevelGrid for DefaultModulate to engage when handling the level above.
				groundLevelGrid[(int)(((Vector3)floor.deadEnds[i]).x + orientationIncs[0]), (int)(((Vector3)floor.deadEnds[i]).y + orientationIncs[1])] = 
					groundLevelGrid[(int)((Vector3)floor.deadEnds[i]).x, (int)((Vector3)floor.deadEnds[i]).y];
			}
		}
	}
	
	
	/// <summary>
	/// Runs deadEndShorteningCycles passes over the odd cells. A one-exit tile that StopDeadEnd
	/// does not protect is erased together with its connector with probability removeDeadEndiness,
	/// so each pass can shorten a dead end by two cells. A Corridor cell with no Corridor neighbour
	/// at all is erased unless protected.
	/// </summary>
	virtual public void RemoveDeadEnds(Floor floor, WorldParameters worldParameters)
	{
		Vector2[] incs = null;
		
		for (int c = 0; c < worldParameters.deadEndShorteningCycles; c ++)
		{
			for (int i = 1; i < worldParameters.floorSizeX - 1; i += 2)
			{
				for (int j = 1; j < worldParameters.floorSizeX - 1; j += 2)
				{
					// WalkerIncs gives a unit step for every neighbouring Corridor cell, and the
					// count of steps is the number of openings.
					incs = WalkerIncs(floor, i, j).ToBuiltin(typeof(Vector2)) as Vector2[];
					
					// we don't want to bother with a full passage
					if (floor.grid[i, j] == (int)TileType.Corridor && incs.Length > 1)
						continue;
					
					// remove deadend if there is a series of corridors/annexes
					// behind the current pivotal which all have one possible
					// exit/incoming passage left - the prime requirements for a dead end
					if (incs.Length == 1 && !StopDeadEnd(floor, i, j))
					{
						// Random.value is between 0 and 1, so removeDeadEndiness 0.3 removes
						// roughly 30% of the eligible dead ends each pass.
						if (Random.value >= worldParameters.removeDeadEndiness)
							continue;
						floor.grid[i, j] = (int)TileType.Emptyness;
						// The connector cell between pivots is cleared too. Example: a dead end at
						// (5,7) with step (0,1) empties (5,7) and (5,8), and (5,9) becomes the new
						// candidate in the next pass.
						floor.grid[(int)(i + incs[0].x), (int)(j + incs[0].y)] = (int)TileType.Emptyness;
					}
					// remove the deadend
					else if (!StopDeadEnd(floor, i, j) && floor.grid[i, j] == (int)TileType.Corridor)
						floor.grid[i, j] = (int)TileType.Emptyness;
				}
			}
		}
	}


	/// <summary>
	/// Sweeps every cell and clears each Corridor tile that has exactly one Corridor neighbour,
	/// both in floor.grid and in corridorSystemGrid. It returns CountTiles' starting corridor count
	/// minus the removed tiles.
	/// </summary>
	virtual public int RemoveAllDeadEnds(Floor floor)
	{
		int amountOfWalkers = CountTiles(floor.grid, RoomType.Corridor);
		int[] indices = null;
		int currentAmountOfWalkers = -1;
		int edges =  new int();
		// currentAmountOfWalkers starts at -1, so the first sweep runs. Each sweep records the
		// count it started with, so sweeping stops once a sweep removes nothing.
		for (int k = 0; k < 10000 && currentAmountOfWalkers != amountOfWalkers; k ++)
		{
			currentAmountOfWalkers = amountOfWalkers;
			int deadEndsFoundInCycle = 0;
			for (int i = 0; i < floor.grid.GetLength(0); i ++)
			{
				for (int j = 0; j < floor.grid.GetLength(1); j ++)
				{
					// Clearing happens in place during the sweep, so a chain running toward higher
					// i or j can lose several tiles in one sweep. Each removal leaves the next
					// tile with one neighbour before that tile is scanned.
					if (floor.grid[i, j] == (int)TileType.Corridor)
					{
						indices = AdjacentTilesOnGrid(floor.grid, i, j);
						edges = 0;
						for (int h = 0; h < 4; h ++)
						{
							// AdjacentTilesOnGrid is read as four neighbour values.
							if (indices[h] == (int)TileType.Corridor)
								edges += 1;
							// we dont count stairs as an exit so we avoid artificial tunnels in the real world
							else if (indices[h] == (int)TileType.Bridge)
								edges = 12;
						}
						if (edges == 1)
						{
							deadEndsFoundInCycle += 1;
							corridorSystemGrid[i, j] = (int)CorridorType.Empty;
							floor.grid[i, j] = (int)TileType.Emptyness;
						}
					}
				}
			}
			// Example: 40 corridor tiles with 6 removed in the sweep leaves 34, which is the value
			// returned.
			amountOfWalkers -= deadEndsFoundInCycle;
		}
		return amountOfWalkers;
	}


	// deadendwalking has two variations: DeadEndWalker and DeadEndBackTracker, both work well.
	virtual public void DeadEndWalker(Floor floor, WorldParameters worldParameters, int x, int y, Vector2 lastIncs)
	{
		// we check for possible further walking (walls may exist where there is mapSpace but not grid space)
		Array incs = WalkerIncs(floor, x, y);
		
		// remove the incrementation we arrived from (we don't want to walk back)
		if (incs.length > 0)
		{
			// A step equal to the negation of lastIncs points back to the tile just left, so it is
			// dropped to keep the walk moving forward.
			for (int i = 0; i < incs.length; i ++)
			{
				if (((Vector2)incs[i]).x == -lastIncs.x && ((Vector2)incs[i]).y == -lastIncs.y)
					incs.RemoveAt(i);
			}
		}
		
		// walk possible further areas
		if (incs.length > 0)
		{
			for (int i = 0; i < incs.length; i ++)
			{
				// Steps are doubled to jump over the connector onto the next odd pivot. The step
				// is passed as lastIncs so the next call can drop the way back.
				DeadEndWalker(floor, worldParameters, (int)(x + ((Vector2)incs[i]).x * 2), (int)(y + ((Vector2)incs[i]).y * 2), (Vector2)incs[i]);
			}
		}
		// reached the dead end (we store its location in floor, where their usage is determined by other algorithms)
		else
		{
			// With no forward step left the tile is a dead end. With probability
			// removeDeadEndiness it is erased by backtracking. Otherwise its position is stored as
			// a Vector2 in floor.deadEnds.
			if (Random.value < worldParameters.removeDeadEndiness)
				DeadEndBackTracker(floor, x, y, Vector2.zero);
			else
				floor.deadEnds.Push(new Vector2(x, y));
		}
	}
	
	
	/// <summary>
	/// Erases a corridor backwards from a dead end. It clears the connector and the pivot behind
	/// the current tile, and it keeps going while exactly one forward step remains and StopDeadEnd
	/// allows it. It stops at a junction, at a tile with no corridor left, or at a protected tile.
	/// </summary>
	virtual public void DeadEndBackTracker(Floor floor, int x, int y, Vector2 lastIncs)
	{
		// we check for possible further walking (walls may exist where there is mapSpace but not grid space)
		Array incs = WalkerIncs(floor, x, y);
		// mark current pivotal not as a dead end
		floor.grid[(int)(x-lastIncs.x), (int)(y-lastIncs.y)] = (int)TileType.Emptyness;
		// Example: arriving at (9,5) with lastIncs (2 cells back is 7,5) of (1,0) clears (8,5) and
		// (7,5). Called with Vector2.zero, both writes clear (x,y) itself. Neighbours were read
		// before clearing, and no step equals (0,0), so all of them stay available.
		floor.grid[(int)(x-lastIncs.x*2), (int)(y-lastIncs.y*2)] = (int)TileType.Emptyness;
		
		// remove the incrementation we arrived from (we don't want to walk back)
		if (incs.length > 0)
		{
			for (int i = 0; i < incs.length; i ++)
			{
				if (((Vector2)incs[i]).x == -lastIncs.x && ((Vector2)incs[i]).y == -lastIncs.y)
					incs.RemoveAt(i);
			}
		}

		// walk the new currentPivotal/marker
		if (incs.length == 1 && !StopDeadEnd(floor, x, y))
		{
			// The current tile is cleared before recursing two cells ahead along its only
			// remaining corridor.
			floor.grid[x, y] = (int)TileType.Emptyness;
			DeadEndBackTracker(floor, (int)(x + ((Vector2)incs[0]).x*2), (int)(y + ((Vector2)incs[0]).y*2), (Vector2)incs[0]);
		}
	}
	
	
	/// <summary>
	/// Returns true when a tile must be kept. On floors with typeIndex 0, an Arcade room two cells
	/// away in any of the four directions protects it. On every floor, a Bridge directly beside it
	/// protects it, as does a dualGrid value different from the tile's own one or two cells away.
	/// </summary>
	virtual public bool StopDeadEnd(Floor floor, int x, int y)
	{
		bool ret = false;
		if (floor.typeIndex == 0)
		{
			Vector2 position = new Vector2(x, Mathf.Clamp(y+2, 1, floor.grid.GetLength(1)-2));
			Room room = null;
			if (floor.grid[(int)position.x, (int)position.y] == (int)TileType.Room)
			{
				room = floor.rooms[floor.indexGrid[(int)position.x, (int)position.y]] as Room;
				if (room.detailType.architectureType == ArchitectureType.Arcade)
					return true;
			}
			// Each probe is clamped into 1 to length-2. Example: at y = 1, y-2 = -1 clamps to 1,
			// so this probe tests the tile's own row.
			position = new Vector2(x, Mathf.Clamp(y-2, 1, floor.grid.GetLength(1)-2));
			if (floor.grid[(int)position.x, (int)position.y] == (int)TileType.Room)
			{
				room = floor.rooms[floor.indexGrid[(int)position.x, (int)position.y]] as Room;
				if (room.detailType.architectureType == ArchitectureType.Arcade)
					return true;
			}
			position = new Vector2(Mathf.Clamp(x+2, 1, floor.grid.GetLength(1)-2), y);
			if (floor.grid[(int)position.x, (int)position.y] == (int)TileType.Room)
			{
				room = floor.rooms[floor.indexGrid[(int)position.x, (int)position.y]] as Room;
				if (room.detailType.architectureType == ArchitectureType.Arcade)
					return true;
			}
			position = new Vector2(Mathf.Clamp(x-2, 1, floor.grid.GetLength(1)-2), y);
			if (floor.grid[(int)position.x, (int)position.y] == (int)TileType.Room)
			{
				room = floor.rooms[floor.indexGrid[(int)position.x, (int)position.y]] as Room;
				if (room.detailType.architectureType == ArchitectureType.Arcade)
					return true;
			}
		}
		// The direct neighbours are read without clamping, so x and y must lie at least one cell
		// inside the grid. Only the two-cell dualGrid probe is clamped to the bounds.
		if (floor.grid[x, y+1] == (int)TileType.Bridge || dualGrid[x, y+1] != dualGrid[x, y] || 
			dualGrid[x, Mathf.Clamp(y+2, 0, floor.grid.GetLength(1)-1)] != dualGrid[x, y])
			ret = true;
		if (floor.grid[x+1, y] == (int)TileType.Bridge || dualGrid[x+1, y] != dualGrid[x, y] || 
			dualGrid[Mathf.Clamp(x+2, 0, floor.grid.GetLength(0)-1), y] != dualGrid[x, y])
			ret = true;
		if (floor.grid[x, y-1] == (int)TileType.Bridge || dualGrid[x, y-1] != dualGrid[x, y] || 
			dualGrid[x, Mathf.Clamp(y-2, 0, floor.grid.GetLength(1)-1)] != dualGrid[x, y])
			ret = true;
		if (floor.grid[x-1, y] == (int)TileType.Bridge || dualGrid[x-1, y] != dualGrid[x, y] || 
			dualGrid[Mathf.Clamp(x-2, 0, floor.grid.GetLength(0)-1), y] != dualGrid[x, y])
			ret = true;
		return ret;
	}
	
	
	/// <summary>
	/// Returns unit steps (0,1), (1,0), (0,-1), (-1,0), in that order, for each neighbour that is
	/// Corridor. The Array is empty when there are none. There is no bounds check, so (x, y) must
	/// not lie on the grid edge.
	/// </summary>
	virtual public Array WalkerIncs(Floor floor, int x, int y) // xIncs/yIncs
	{
		Array ret = new Array(); // vector2<x, y>
		if (floor.grid[x, y+1] == (int)TileType.Corridor)
			ret.Push(new Vector2(0, 1));
		if (floor.grid[x+1, y] == (int)TileType.Corridor)
			ret.Push(new Vector2(1, 0));
		if (floor.grid[x, y-1] == (int)TileType.Corridor)
			ret.Push(new Vector2(0, -1));
		if (floor.grid[x-1, y] == (int)TileType.Corridor)
			ret.Push(new Vector2(-1, 0));
		return ret;
	}
	
	
	/// <summary>
	/// Fills the rectangle from origin, sizeX by sizeY, with roomType in grid and arrayIndex in
	/// indexGrid. It then rings the room with WorldSurface one cell outside, leaving Bridge,
	/// OuterDoorWorthy and DoorWorthy cells untouched so existing openings survive. Example: origin
	/// (3,5) with size 4×2 fills x 3–6, y 5–6, and the ring covers x 2–7 at y 4 and 7, plus y 4–7
	/// at x 2 and 7.
	/// </summary>
	virtual public void TypeAndPerimeterInGrid(Floor floor, int arrayIndex, int roomType, int originX, int originY, int sizeX, int sizeY)
	{
		for (int i = originX; i < originX + sizeX; i ++)
		{
			for (int j = originY; j < originY + sizeY; j ++)
			{
				floor.grid[i, j] = roomType;
				floor.indexGrid[i, j] = arrayIndex;
			}
		}
		for (int i = originX - 1; i <= originX + sizeX; i ++)  // top and bottom of room
		{
			if (floor.grid[i, originY - 1] != (int)TileType.Bridge && floor.grid[i, originY - 1] != (int)TileType.OuterDoorWorthy && floor.grid[i, originY - 1] != (int)TileType.DoorWorthy)
			
				floor.grid[i, originY - 1] = (int)TileType.WorldSurface;
			
			if (floor.grid[i, originY+sizeY] != (int)TileType.Bridge && floor.grid[i, originY+sizeY] != (int)TileType.OuterDoorWorthy && floor.grid[i, originY+sizeY] != (int)TileType.DoorWorthy)
			
				floor.grid[i, originY+sizeY] = (int)TileType.WorldSurface;
		}
		for (int j = originY - 1; j <= originY + sizeY; j ++) // sides of room
		{
			if (floor.grid[originX - 1, j] != (int)TileType.Bridge && floor.grid[originX - 1, j] != (int)TileType.OuterDoorWorthy && floor.grid[originX - 1, j] != (int)TileType.DoorWorthy)
				
				floor.grid[originX - 1, j] = (int)TileType.WorldSurface;
			
			if (floor.grid[originX+sizeX, j] != (int)TileType.Bridge && floor.grid[originX+sizeX, j] != (int)TileType.OuterDoorWorthy && floor.grid[originX+sizeX, j] != (int)TileType.DoorWorthy)
				
				floor.grid[originX+sizeX, j] = (int)TileType.WorldSurface;
		}
	}
	
	
	/// <summary>
	/// For each RoomType.Room, draws entrances at random from PossibleEntrances. It stores each one
	/// as a Vector4 in the room's entrances, marks the cell as Bridge, and writes the room index
	/// into indexGrid.
	/// </summary>
	virtual public void GenerateEntrances(Floor floor, WorldParameters worldParameters)
	{
		int[] mapSize = new int[2];
		int entrancesAmount = new int();
	
		Vector4 entrance = new Vector4();
		Vector4 testEntrance = new Vector4(-1, -1, -1, -1);
		for (int h = 0; h < floor.rooms.Length; h ++)
		{
			if (floor.rooms[h].type == RoomType.Room)
			{
				Array possibleEntrances = PossibleEntrances(floor, floor.rooms[h] as Room);
				
				mapSize[0] = floor.rooms[h].sizeX / 1;
				mapSize[1] = floor.rooms[h].sizeY / 1;
				
				// Example: a 6×4 room with entrancesPerSquare 0.05 gives 24 × 0.05 = 1.2, which
				// rounds to 1. A result of 0 is raised to 1.
				entrancesAmount = Mathf.RoundToInt(mapSize[0] * mapSize[1] * worldParameters.entrancesPerSquare);
				
				if (entrancesAmount == 0) 
					entrancesAmount = 1;
				floor.rooms[h].entrances = new Array();
				
				var entranceIndex = new int();
				for (int i = 0; i < entrancesAmount && possibleEntrances.length > 0; i ++)
				{
					// Rounding a float drawn from just above -0.5 to just below length-0.5 gives
					// each index about equal odds. Example: with length 3 the result is 0, 1 or 2.
					entranceIndex = Mathf.RoundToInt(Random.Range(-0.499f, possibleEntrances.length - 0.501f));
					entrance = (Vector4)possibleEntrances[entranceIndex];
					// The last candidate is never removed, so further picks can reuse it.
					if (possibleEntrances.length > 1)
						possibleEntrances.RemoveAt(entranceIndex);
					// testEntrance keeps the previous pick, and it is not reset between rooms. A
					// pick facing the same orientation as that one and leading to a corridor gets
					// one redraw.
					if (entrance.z == testEntrance.z && entrance.w == (int)TileType.Corridor)
					{
						entranceIndex = Mathf.RoundToInt(Random.Range(-0.499f, possibleEntrances.length - 0.501f));
						entrance = (Vector4)possibleEntrances[entranceIndex];
						if (possibleEntrances.length > 1)
							possibleEntrances.RemoveAt(entranceIndex);
					}
					
					floor.rooms[h].entrances.Push(entrance);
					
					floor.grid[(int)entrance.x, (int)entrance.y] = (int)TileType.Bridge;
					floor.indexGrid[(int)entrance.x, (int)entrance.y] = h;
					testEntrance = entrance;
					
					// A single entrance that leads to a neighbouring room raises the target to 2,
					// so the room also gets a second entrance. Once the target is 2 this cannot
					// repeat.
					if (entrancesAmount == 1 && entrance.w == (int)TileType.Room)
					{
						entrancesAmount += 1;
					}
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// Steps along each side of the room two cells at a time. A candidate is the WorldSurface wall
	/// cell just outside, where the cell beyond is a Room or Corridor with the room's dualGrid
	/// value. Each candidate is Vector4(wallX, wallY, direction index, tile beyond). Sides at
	/// originY-1, originY+sizeY, originX-1 and originX+sizeX are tagged South, North, West and
	/// East, as the indices of DirectionIncs (orientation / 90).
	/// </summary>
	virtual public Array PossibleEntrances(Floor floor, Room room) // entranceSides[entranceXpoint, entranceYpoint, arrivalOrientation]
	{
		Array entrancePutAwayGrids = new Array();
		Array entranceSidedIncluded = new Array();
		// The room's dualGrid value is read at its last cell, (originX+sizeX-1, originY+sizeY-1).
		var dualIndex = dualGrid[(int)(room.originX + room.sizeX - 1), (int)(room.originY + room.sizeY - 1)];
		
		for (int i = room.originX; i < room.originX + room.sizeX; i += 2)
		{
			// originY - 2 > 0 keeps the probe beyond the wall at index 1 or more.
			if (floor.grid[i, room.originY - 1] == (int)TileType.WorldSurface && room.originY - 2 > 0) // test on surroundings
			{
				if (floor.grid[i, room.originY - 2] == (int)TileType.Room)
				{
					var inOrF = false;
					// entranceSidedIncluded holds the indexGrid values of neighbouring rooms
					// already offered, across all four sides. Each neighbouring room therefore
					// yields one candidate, while corridors yield one at every probed cell.
					for (int h = 0; h < entranceSidedIncluded.length; h ++)
					{
						if (floor.indexGrid[i, room.originY - 2] == (int)entranceSidedIncluded[h])
							inOrF = true;
					}
					if (!inOrF && dualGrid[i, room.originY - 2] == dualIndex)
					{
						entranceSidedIncluded.Push(floor.indexGrid[i, room.originY - 2]);
						entrancePutAwayGrids.Push(new Vector4(i, room.originY - 1, (int)Orientation.South / 90, floor.grid[i, room.originY - 2]));
					}
				}
				else if (dualGrid[i, room.originY - 2] == dualIndex && floor.grid[i, room.originY - 2] == (int)TileType.Corridor)
					entrancePutAwayGrids.Push(new Vector4(i, room.originY - 1, (int)Orientation.South / 90, floor.grid[i, room.originY - 2]));
			}
			// The probe two cells beyond the far side must stay below the grid length.
			if (floor.grid[i, room.originY + room.sizeY] == (int)TileType.WorldSurface && room.originY + room.sizeY + 1 < floor.grid.GetLength(1))
			{
				if (floor.grid[i, room.originY + room.sizeY + 1] == (int)TileType.Room)
				{
					var inOrF = false;
					for (int h = 0; h < entranceSidedIncluded.length; h ++)
					{
						if (floor.indexGrid[i, room.originY + room.sizeY + 1] == (int)entranceSidedIncluded[h])
							inOrF = true;
					}
					if (!inOrF && dualGrid[i, room.originY + room.sizeY + 1] == dualIndex)
					{
						entranceSidedIncluded.Push(floor.indexGrid[i, room.originY + room.sizeY + 1]);
						entrancePutAwayGrids.Push(new Vector4(i, room.originY + room.sizeY, (int)Orientation.North / 90, floor.grid[i, room.originY + room.sizeY + 1]));
					}
				}
				else if (dualGrid[i, room.originY + room.sizeY + 1] == dualIndex && floor.grid[i, room.originY + room.sizeY + 1] == (int)TileType.Corridor)
					entrancePutAwayGrids.Push(new Vector4(i, room.originY + room.sizeY, (int)Orientation.North / 90, floor.grid[i, room.originY + room.sizeY + 1]));
			}
		}
		// Same tests for the west and east sides, stepping along y.
		for (int i = room.originY; i < room.originY + room.sizeY; i += 2)
		{
			if (floor.grid[room.originX - 1, i] == (int)TileType.WorldSurface && room.originX - 2 > 0)
			{
				if (floor.grid[room.originX - 2, i] == (int)TileType.Room)
				{
					var inOrF = false;
					for (int h = 0; h < entranceSidedIncluded.length; h ++)
					{
						if (floor.indexGrid[room.originX - 2, i] == (int)entranceSidedIncluded[h])
							inOrF = true;
					}
					if (!inOrF && dualGrid[room.originX - 2, i] == dualIndex)
					{
						entranceSidedIncluded.Push(floor.indexGrid[room.originX - 2, i]);
						entrancePutAwayGrids.Push(new Vector4(room.originX - 1, i, (int)Orientation.West / 90, floor.grid[room.originX - 2, i]));
					}
				}
				else if (dualGrid[room.originX - 2, i] == dualIndex && floor.grid[room.originX - 2, i] == (int)TileType.Corridor)
					entrancePutAwayGrids.Push(new Vector4(room.originX - 1, i, (int)Orientation.West / 90, floor.grid[room.originX - 2, i]));
			}
			if (floor.grid[room.originX + room.sizeX, i] == (int)TileType.WorldSurface && room.originX + room.sizeX + 1 < floor.grid.GetLength(0))
			{
				if (floor.grid[room.originX + room.sizeX + 1, i] == (int)TileType.Room)
				{
					var inOrF = false;
					for (int h = 0; h < entranceSidedIncluded.length; h ++)
					{
						if (floor.indexGrid[room.originX + room.sizeX + 1, i] == (int)entranceSidedIncluded[h])
							inOrF = true;
					}
					if (!inOrF && dualGrid[room.originX + room.sizeX + 1, i] == dualIndex)
					{
						entranceSidedIncluded.Push(floor.indexGrid[room.originX + room.sizeX + 1, i]);
						entrancePutAwayGrids.Push(new Vector4(room.originX + room.sizeX, i, (int)Orientation.East / 90, floor.grid[room.originX + room.sizeX + 1, i]));
					}
				}
				else if (dualGrid[room.originX + room.sizeX + 1, i] == dualIndex && floor.grid[room.originX + room.sizeX + 1, i] == (int)TileType.Corridor)
					entrancePutAwayGrids.Push(new Vector4(room.originX + room.sizeX, i, (int)Orientation.East / 90, floor.grid[room.originX + room.sizeX + 1, i]));
			}
		}
		// Can be empty, in which case GenerateEntrances adds no entrance for the room.
		return entrancePutAwayGrids;
	}
}
