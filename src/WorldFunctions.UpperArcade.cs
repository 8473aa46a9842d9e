/*
 * GetUpperArcade reads the room's two catwalk ends from its aux records. It then crawls from
 * random even-coordinate tiles in two-tile steps, writing tile types 1 and 2 with joiner 10
 * between them. TestCatwalkValidity decides whether the grid is kept, and the grid is redone up to
 * 20 times until enough tiles are reachable from the low end. The grid is room-local: x holds the
 * tile type and y marks the single start tile that GetUpperArcadePrimeRE finds. The reachability
 * search shares the cWVCounter and cWVMax fields between TestCatwalkValidity and its recursive
 * helper, so the helper is only started through TestCatwalkValidity. The remaining methods list or
 * randomly pick wall positions, either room-local with even or odd indices or, in GetAllWallTiles,
 * in world coordinates with a facing angle in z.
 */
using UnityEngine;
using System.Collections;
using System;


public partial class WorldFunctions : MonoBehaviour {

	//generate a catwalk auxArray for a room that has a specified upperArcade style.  Used both for making upperArcades at runtime and when editing rooms.
	// 1: 2 corners, 2: middle
	public virtual Vector2[,] GetUpperArcade( Room room)
	{
		// Each cell's x is its tile type (0 empty, 1 and 2 the two catwalk types, 10 a joiner
		// between them), and y is 1 only on the marked start tile.
		Vector2[,] catwalk = new Vector2[room.sizeX, room.sizeY];
		
		// needsHigh is set only when a second aux slot exists but is null; the randomly chosen
		// high end then gets type 2 instead of 1.
		bool needsHigh = false;
		//this is either a corner or middle type
		Vector2 lowSpot = new Vector2();
		// The record's first field picks the pair of fields that holds the position: 1 uses fields
		// 3 and 4, 2 uses 10 and 11, anything else uses 12 and 13; subtracting the room origin
		// makes it room-local.
		if(AuxValue(room.auxArray[0], 0) == 1)
			lowSpot = new Vector2(AuxValue(room.auxArray[0], 3) - room.originX, AuxValue(room.auxArray[0], 4) - room.originY);
		else if(AuxValue(room.auxArray[0], 0) == 2)
			lowSpot = new Vector2(AuxValue(room.auxArray[0], 10) - room.originX, AuxValue(room.auxArray[0], 11) - room.originY);
		else
			lowSpot = new Vector2(AuxValue(room.auxArray[0], 12) - room.originX, AuxValue(room.auxArray[0], 13) - room.originY);
			
		Vector2 highSpot = new Vector2(-1, -1);
		if(room.auxArray.length > 1)
			if(room.auxArray[1] != null) {
				if(AuxValue(room.auxArray[1], 0) == 1)
					highSpot = new Vector2(AuxValue(room.auxArray[1], 3) - room.originX, AuxValue(room.auxArray[1], 4) - room.originY);
				else if(AuxValue(room.auxArray[1], 0) == 2)
					highSpot = new Vector2(AuxValue(room.auxArray[1], 10) - room.originX, AuxValue(room.auxArray[1], 11) - room.originY);
				else
					highSpot = new Vector2(AuxValue(room.auxArray[1], 12) - room.originX, AuxValue(room.auxArray[1], 13) - room.originY);
				// Each attempt below allocates a new grid and sets the high end again.
				catwalk[(int)highSpot.x, (int)highSpot.y].x = 1;
			}
			else {
				// The random high end is an even-index wall tile away from the walls and lines of
				// lowSpot, as GetOddWallTiles filters them.
				highSpot = this.GetRandomOddWallTile(room, lowSpot);
				needsHigh = true;
			}
		else
			highSpot = this.GetRandomOddWallTile(room, lowSpot);
			
		// Indexed like GetCatwalkDirection's results: 0 is +y, 1 is +x, 2 is -y, 3 is -x.
		Vector2[] dirs = new Vector2[] { new Vector2(0, 1), new Vector2(1, 0), new Vector2(0, -1), new Vector2(-1, 0)};
		Vector2 head = new Vector2();
		int dir;
		Vector2 crawlDir = new Vector2(-12, -12);
		Vector2 topStart = new Vector2(-12, -12);
		bool foundTop = false;
		int currentTile;
		
		int attempts = 0;
		// tries never passes 1. A failed test sets it to -1 so the increment brings it back to 0
		// and the loop runs again, while success breaks out. attempts caps this at 20 passes and
		// reaches 20 only when every pass failed.
		for(int tries = 0; tries < 1 && attempts < 20; attempts++, tries++) {
			topStart = new Vector2(-12, -12);
			foundTop = false;
			
			// Every attempt starts from the full set of even-coordinate tiles and a blank grid, so
			// nothing from a failed attempt carries over.
			UnityScript.Lang.Array oddTiles = this.GetOddTiles(room.sizeX, room.sizeY);
			catwalk = new Vector2[room.sizeX, room.sizeY];
			//start our upper hall
			catwalk[(int)lowSpot.x, (int)lowSpot.y].x = 1;
			//ensure top and bottom are present
			if(needsHigh)
				catwalk[(int)highSpot.x, (int)highSpot.y].x = 2;
			else
				catwalk[(int)highSpot.x, (int)highSpot.y].x = 1;
			
			//cave through upper level until all odd tiles are raked or we reach 100 iterations
			for(int iter = 0; iter < 100 && oddTiles.length > 0; iter++) {
				// Drawing and removing a random tile uses each source at most once per attempt, in
				// random order.
				int outerDir = UnityEngine.Random.Range(0, oddTiles.length);
				Vector2 source = new Vector2((float)((Vector2)oddTiles[outerDir]).x, (float)((Vector2)oddTiles[outerDir]).y);
				oddTiles.RemoveAt(outerDir);
				
				//needs to mark it even if it hits a guide
				if(catwalk[(int)source.x, (int)source.y].x == 0)
					catwalk[(int)source.x, (int)source.y].x = 1;
				
				//look for eligible direction, skip if no available direction
				dir = this.GetCatwalkDirection(catwalk, (int)source.x, (int)source.y, room.sizeX, room.sizeY);
				//dir is -1 when no valid direction is available
				if(dir < 0)
					continue;
				
				
				// topStart holds the reverse of the current direction, so a later choice that
				// turns straight back can end the crawl.
				crawlDir = dirs[dir];
				topStart = new Vector2(-crawlDir.x, -crawlDir.y);
				//initialize our crawling head
				head = new Vector2(source.x, source.y);
				// currentTile is the type of the tile being left; it decides whether the half-step
				// tile before the next tile becomes a joiner.
				currentTile = (int)catwalk[(int)source.x, (int)source.y].x;
				int crazyProtection = 0;
				//while on the map
				while(!(head.x < 0 || head.y < 0 || head.x >= room.sizeX || head.y >= room.sizeY) && crazyProtection < 50) {
					// crazyProtection ends the crawl after 50 steps whatever the grid holds.
					crazyProtection++;
					//advance the crawler one space
					head += crawlDir * 2;
					//this _SHOULD_ only trip when we're on the first arm of an upper arcade, but its worth checking
					if (head.x < 0 || head.y < 0 || head.x >= room.sizeX || head.y >= room.sizeY)
						break;
					
					//stop if we hit a guide
					else if(catwalk[(int)head.x, (int)head.y].x != 0) {
						//if we are placing a new type, place a hyphen to join the catwalks
						if(currentTile != catwalk[(int)head.x, (int)head.y].x) {
							// Meeting a tile of another type turns the tile between them into 10;
							// for example, crawling +x from a 1 at (2,2) into a 2 at (4,2) sets
							// (3,2) to 10.
							catwalk[(int)(head.x - crawlDir.x), (int)(head.y - crawlDir.y)].x = 10;
						}
						//else, close the point half of the time.  Allows more randomness
						else {
							// Meeting the same type fills the gap only half the time, so some
							// loops stay open.
							if(UnityEngine.Random.value < .5f)
								catwalk[(int)(head.x - crawlDir.x), (int)(head.y - crawlDir.y)].x = currentTile;
						}
						break;
					}
					else {
						//randomly set the crawlTile to a different type of catwalk
						if(UnityEngine.Random.value < .5f) {
							//set new tile to a different type for sagging effect
							catwalk[(int)head.x, (int)head.y].x = 2;
							//mark the first raised tile only once
							if(!foundTop) {
								// Only the first type-2 tile of the attempt gets the y marker,
								// which GetUpperArcadePrimeRE later returns.
								catwalk[(int)head.x, (int)head.y].y = 1;
								foundTop = true;
							}
							//set halfway tile to either a joining piece or the matching version for more windy movement
							if(currentTile == 1)
								catwalk[(int)(head.x - crawlDir.x), (int)(head.y - crawlDir.y)].x = 10;
							else if(UnityEngine.Random.value < .5f)
								catwalk[(int)(head.x - crawlDir.x), (int)(head.y - crawlDir.y)].x = 2;
							
						}
						else {
							// The new tile is type 1 here; the half-step tile becomes 10 when
							// coming off a 2, otherwise it is filled with 1 half the time and left
							// empty the rest.
							catwalk[(int)head.x, (int)head.y].x = 1;
							//set the midway tile to a joining piece when the type changes
							if(currentTile == 2)
								catwalk[(int)(head.x - crawlDir.x), (int)(head.y - crawlDir.y)].x = 10;
							else if(UnityEngine.Random.value < .5f)
								catwalk[(int)(head.x - crawlDir.x), (int)(head.y - crawlDir.y)].x = 1;
						}
					}
					// The next step compares against the type just written.
					currentTile = (int)catwalk[(int)head.x, (int)head.y].x;
					
					//look for a new direction to go in, break if we don't find one
					dir = this.GetCatwalkDirection(catwalk, (int)head.x, (int)head.y, room.sizeX, room.sizeY);
					// -1 means no empty tile two steps from head remains, which ends this crawl.
					if(dir < 0)
						break;
					crawlDir = dirs[dir];
					//stop if the new direction is the direction we just came from
					if(crawlDir.x == topStart.x && crawlDir.y == topStart.y) {
						// Choosing the reverse of the last direction ends the crawl instead of
						// retracing it.
						break;
					}
					
					topStart = new Vector2(-crawlDir.x, -crawlDir.y);
				}
				
				
				
			}
			
			//catwalk testing
			if(!this.TestCatwalkValidity(catwalk, (int)lowSpot.x, (int)lowSpot.y)) {
				// Setting -1 makes the loop increment bring tries back to 0, forcing another pass;
				// cWVCounter still holds how many tiles the failed search reached.
				tries = -1;
				UnityEngine.MonoBehaviour.print("cWVCounter = " + cWVCounter);
			}
			else {
				// A valid grid leaves the loop at once, so attempts stays below 20.
				break;
			}
			
			
			
			if(tries == -1)
				UnityEngine.MonoBehaviour.print("unreachable upperArcade tiles detected, retrying upperArcade creation");
			
			
			
		}
		
		// After 20 failed passes, the grid from the last pass is still returned.
		if(attempts >= 20)
			UnityEngine.MonoBehaviour.print("ERROR MAKING UPPERARCADE");
		// With no type-2 tile placed, a random even-coordinate tile gets the y marker so
		// GetUpperArcadePrimeRE still finds a spot, and the room needs height 3 instead of 4.
		if(!foundTop) {
			//choose a random spot to be a 2 in catwalk in case we are sagging and the up exit is near the top
				UnityScript.Lang.Array tempOddTiles = this.GetOddTiles(room.sizeX, room.sizeY);
				// Random.Range with int bounds excludes the upper bound, so the index is valid for
				// a non-empty list.
				object tile = (object) tempOddTiles[UnityEngine.Random.Range(0, tempOddTiles.length)];
				catwalk[(int)((Vector2) tile).x, (int)((Vector2) tile).y].y = 1;
				room.height = (int)Mathf.Max(room.height, 3);
		}
		else
			room.height = (int)Mathf.Max(room.height, 4);
		return catwalk;
	}
	
	//test to see if everything in a catwalk can be touched from a certain position
	public virtual bool TestCatwalkValidity(Vector2[,] catwalk, int startX, int startY)
	{
		// aux records visited cells, including the half-step tiles between them.
		bool[,] aux = new bool[catwalk.GetLength(0), catwalk.GetLength(1)];
		aux[startX, startY] = true;
		// cWVCounter counts visited even-coordinate tiles and starts at 1 for the start tile.
		cWVCounter = 1;
		
		// cWVMax is the even-coordinate tile count for these totals; for example, a 5x5 room gives
		// tot 10, and GetOddTiles yields 3 by 3 = 9 tiles for it. Any other total leaves cWVMax at
		// the value it already had.
		int tot = catwalk.GetLength(0) + catwalk.GetLength(1);
		//4
		if(tot == 6)
			cWVMax = 4;
		//6
 		else if(tot == 8)
			cWVMax = 6;
		//9
		else if(tot == 10)
			cWVMax = 9;
		
		// The start passes -1 as prev, so no direction is skipped.
		return TestCatwalkRecursively(catwalk, aux, startX, startY, -1);
	}
	
	
	/// <summary>
	/// A depth-first search over even-coordinate tiles two steps apart. It returns true as soon as
	/// cWVCounter reaches cWVMax and false when every branch from this tile runs out first. prev is
	/// a genDirs index to skip, and each recursive call passes counterDirs[t] for the step it took.
	/// </summary>
	public virtual bool TestCatwalkRecursively(Vector2[,] catwalk, bool[,] aux, int startX, int startY, int prev)
	{
		for(int t = 0; t < 4; t ++) {
			if(t == prev)
				continue;
			
			//to protect against runtime errors, we treat it effectively as 0 if we're outside the array
			if(startX + genDirs[t].x < 0 || startX + genDirs[t].x >= catwalk.GetLength(0))
			{
			}
			else if(startY + genDirs[t].y < 0 || startY + genDirs[t].y >= catwalk.GetLength(1))
			{	
			}
			else if(!aux[(int)(startX + genDirs[t].x * 2), (int)(startY + genDirs[t].y * 2)] && 
			 (catwalk[(int)(startX + genDirs[t].x * 2), (int)(startY + genDirs[t].y * 2)].x <= catwalk[startX, startY].x
			 	|| catwalk[(int)(startX + genDirs[t].x), (int)(startY + genDirs[t].y)].x == 10))  {
				// A step is taken when the far tile is unvisited and either not above the current
				// type or reached through a 10. Going from a 1 to a 2 needs the joiner, going from
				// a 2 to a 1 always passes, and an empty far tile (0) always passes. Both the
				// half-step tile and the far tile are marked visited.
				aux[(int)(startX + genDirs[t].x), (int)(startY + genDirs[t].y)] = true;
					aux[(int)(startX + genDirs[t].x * 2), (int)(startY + genDirs[t].y * 2)] = true;
					
					cWVCounter ++;
					// Reaching cWVMax ends the whole search with true without visiting the rest.
					if(cWVCounter >= cWVMax)
						return true;
				if(TestCatwalkRecursively(catwalk, aux, (int)(startX + genDirs[t].x * 2), (int)(startY + genDirs[t].y * 2), counterDirs[t])) {
					
					return true;
				}
			}
		}
		// Returning false lets the caller try its remaining directions.
		return false;
	}
	
	//pick a random direction from (x, y) towards an empty catwalk space two tiles away
	//returns -1 if no valid direction exists
	public virtual int GetCatwalkDirection(Vector2[,] catwalk, int x, int y, int sizeX, int sizeY)
	{
		UnityScript.Lang.Array eligibleDirs = new UnityScript.Lang.Array();
		// Each check keeps the index inside the grid before reading the tile two steps away; only
		// empty (0) targets qualify.
		if(y + 2 < sizeY && (int)catwalk[x , y + 2].x == 0)
			eligibleDirs.Push(0);
		if(x + 2 < sizeX && (int)catwalk[x + 2, y].x == 0)
			eligibleDirs.Push(1);
		if(y - 2 >= 0 && (int)catwalk[x, y - 2].x == 0)
			eligibleDirs.Push(2);
		if(x - 2 >= 0 && (int)catwalk[x - 2, y].x == 0)
			eligibleDirs.Push(3);
		
		
		// Every eligible direction is equally likely because the int Range excludes its upper
		// bound.
		if(eligibleDirs.length > 0)
			return (int)eligibleDirs[UnityEngine.Random.Range(0, eligibleDirs.length)];
		else
			return -1;
	}
		
	//return an array of half step tiles within sizeX and sizeY
	//used for cave/catwalk functions
	public virtual UnityScript.Lang.Array GetOddTiles(int sizeX, int sizeY)
	{
		UnityScript.Lang.Array oddTiles = new UnityScript.Lang.Array();
		// Both coordinates are even: a 5x3 room gives x 0, 2, 4 and y 0, 2, six tiles in x-major
		// order.
		for(int x = 0; x < sizeX; x += 2) {
			for(int y = 0; y < sizeY; y += 2) {
				oddTiles.Push(new Vector2((float)x, (float)y));
			}
		}
		
		return oddTiles;
	}
	
	/// <summary>
	/// Scans in x-major order and returns the first cell with a y marker as (x, y, tile type); with
	/// no marked cell it returns the zero vector.
	/// </summary>
	public virtual Vector3 GetUpperArcadePrimeRE(Vector2[,] catwalk)
	{
		//just a trivial fill position
		Vector3 final = new Vector3();
		for(int x = 0; x < catwalk.GetLength(0); x++) {
			for(int y = 0; y < catwalk.GetLength(1); y++) {
				if(((int) catwalk[x, y].y) > 0) {
					//use the weird catwalk piece info with the normal vec3
					final = new Vector3(x, y, catwalk[x, y].x);
					//should only be one per catwalk
					return final;
				}
					
			}
		}
		return final;
	}
	
	//get one of the walltiles that isn't an 'exceptThis'
	public virtual Vector2 GetRandomOddWallTile(Room room, Vector2 exceptThis)
	{
		// GetOddWallTiles must return at least one tile for this pick to work.
		UnityScript.Lang.Array ot = this.GetOddWallTiles(room, exceptThis);
		return (Vector2)ot[UnityEngine.Random.Range(0, ot.length)];
	}
	
	//notes that ignoring the corners doesn't work, all a thousand async bugs were created where we were expecting a value but didn't
	public virtual UnityScript.Lang.Array GetOddWallTiles(Room room, Vector2 exceptThis)
	{
		UnityScript.Lang.Array wallTiles = new UnityScript.Lang.Array();
		//hoizontals
		for(int x = 0; x < room.sizeX; x += 2) {
			// A wall row is skipped whole when exceptThis lies on it, and a column matching
			// exceptThis.x is skipped on both rows. In a 5x5 room with exceptThis (0,2), only
			// (2,4), (2,0), (4,4) and (4,0) remain, because the verticals skip y 2 and the left
			// wall is x 0.
			if(x != exceptThis.x && room.sizeY - 1 != exceptThis.y)
				wallTiles.Push(new Vector2(x, room.sizeY - 1));
			if(x != exceptThis.x && exceptThis.y != 0)
				wallTiles.Push(new Vector2(x, 0));
		}
		//verticals
		for(int y = 2; y < room.sizeY - 2; y += 2) {
			// Side walls start at y 2 and stop before sizeY - 2, so the corner tiles already
			// listed by the rows are not added again.
			if(room.sizeX - 1 != exceptThis.x && y != exceptThis.y)
				wallTiles.Push(new Vector2(room.sizeX - 1, y));
			if(exceptThis.x != 0 && y != exceptThis.y)
				wallTiles.Push(new Vector2(0, y));
		}
		
		return wallTiles;
	}
	
	//return a random wall tile not in the corners
	public virtual Vector3 GetRandomEvenWallTile(Room room, Vector2 exceptThis)
	{
		// z of the result is a facing angle from GetEvenWallTiles, and that list must not be
		// empty.
		UnityScript.Lang.Array et = this.GetEvenWallTiles(room, exceptThis);
		return (Vector3)et[UnityEngine.Random.Range(0, et.length)];
	}
	
	/// <summary>
	/// Uses the same exclusion rule as GetOddWallTiles but over odd indices, with z as a facing
	/// angle: 0 for the row at sizeY - 1, 180 for row 0, 90 for the wall at sizeX - 1 and 270 for
	/// the wall at 0.
	/// </summary>
	public virtual UnityScript.Lang.Array GetEvenWallTiles(Room room, Vector2 exceptThis)
	{
		UnityScript.Lang.Array wallTiles = new UnityScript.Lang.Array();
		//hoizontals
		for(int x = 1; x < room.sizeX; x += 2) {
			if(x != exceptThis.x && room.sizeY - 1 != exceptThis.y)
				wallTiles.Push(new Vector3(x, room.sizeY - 1, 0));
			if(x != exceptThis.x && exceptThis.y != 0)
				wallTiles.Push(new Vector3(x, 0, 180));
		}
		//verticals
		for(int y = 1; y < room.sizeY - 1; y += 2) {
			// Side walls cover odd y below sizeY - 1.
			if(room.sizeX - 1 != exceptThis.x && y != exceptThis.y)
				wallTiles.Push(new Vector3(room.sizeX - 1, y, 90));
			if(exceptThis.x != 0 && y != exceptThis.y)
				wallTiles.Push(new Vector3(0, y, 270));
		}
		
		return wallTiles;
	}
	
	//returns every unique position of a wall in a room, including corners
	public virtual UnityScript.Lang.Array GetAllWallTiles(Room room)
	{
		UnityScript.Lang.Array wallTiles = new UnityScript.Lang.Array();
		//hoizontals
		int x;
		int y;
		// Positions here are in world coordinates with the origin added, unlike the room-local
		// lists above; z uses the same facing angles.
		if(room.detailType.architectureType == ArchitectureType.Cave) {
			// A cave room without a miniMaze yields an empty list.
			if(room.miniMaze == null)
				return wallTiles;
			for(x = room.originX; x < room.originX + room.sizeX; x ++) {
				y = room.originY;
				// Only cells whose miniMaze entry is false are listed; the index subtracts the
				// origin to read the room-local maze.
				if(!room.miniMaze[x - room.originX, y - room.originY])
					wallTiles.Push(new Vector3(x, y, 180));
				y = room.originY + room.sizeY - 1;
				if(!room.miniMaze[x - room.originX, y - room.originY])
					wallTiles.Push(new Vector3(x, y, 0));
			}
			//verticals
			for(y = room.originY; y < room.originY + room.sizeY; y ++) {
				x = room.originX;
				if(!room.miniMaze[x - room.originX, y - room.originY])
					wallTiles.Push(new Vector3(x, y, 270));
				x = room.originX + room.sizeX - 1;
				if(!room.miniMaze[x - room.originX, y - room.originY])
					wallTiles.Push(new Vector3(x, y, 90));
			}
			
		}
		else {
			// Every corner is pushed twice, once by each loop with a different angle; for example,
			// the cell at the origin appears with both 180 and 270.
			for(x = room.originX; x < room.originX + room.sizeX; x ++) {
				y = room.originY;
				wallTiles.Push(new Vector3(x, y, 180));
				y = room.originY + room.sizeY - 1;
				wallTiles.Push(new Vector3(x, y, 0));
			}
			//verticals
			for(y = room.originY; y < room.originY + room.sizeY; y ++) {
				x = room.originX;
				wallTiles.Push(new Vector3(x, y, 270));
				x = room.originX + room.sizeX - 1;
				wallTiles.Push(new Vector3(x, y, 90));
			}
		}
		
		return wallTiles;
	}
}
