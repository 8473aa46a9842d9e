/*
 * Builds the rooms of a floor on a tile grid where rooms start on odd coordinates and take odd
 * sizes. MakeDualGridFromRooms marks one corner region of the shared dualGrid true and pulls whole
 * rooms across its border. MakeGreenLineOrigins, MakeOuterOrigins and MakeRemainingOrigins then
 * collect Vector4 candidates (x, y, width, height): first near that border, then along the outer
 * edges, then everywhere else. Each candidate is claimed through CheckForObstructions, which
 * writes 3 into the shared scratch auxGrid. MakeGreenLineOrigins always rebuilds auxGrid from
 * floor.grid, MakeOuterOrigins does so only when asked, and MakeRemainingOrigins never does, so
 * calling them in that order lets each pass see the earlier claims. ExtractPrimeOrigins pairs
 * candidates across the border, GenerateNewRoom and GenerateNewRoomSpecific turn placements into
 * Room records, and MakeProperOrigin offers retried random placement.
 */
using UnityEngine;

public partial class WorldFunctions : MonoBehaviour
{
	//random tiling functions start here

	public virtual Room FindRoomByEntranceTile (Floor floor, int tileX, int tileY)
	{
		//checks the room arrays for entrance tile
		for (int i = 0; i < floor.rooms.Length; i++) {
			// Returns the first room in floor.rooms order that lists an entrance at (tileX,
			// tileY), so a tile shared by two rooms resolves to the lower index; entrances are
			// read dynamically and each needs x and y members.
			for (int ii = 0; ii < floor.rooms[i].entrances.length; ii++) {
				dynamic entrance = floor.rooms[i].entrances[ii];
				if((entrance.x == tileX) && (entrance.y == tileY)){
					return(floor.rooms[i]);
				}
			}
		}
		//we should never get here as entrances always lead to rooms
		return(null);
	}

	/// <summary>
	/// Links adjacentCorridor into targetCorridor only, so the reverse link needs a second call
	/// with the arguments swapped; both lists are pushed together so entry k of each names the same
	/// corridor.
	/// </summary>
	public virtual void SetAdjacentCorridorForCorridor (Corridor targetCorridor, Corridor adjacentCorridor)
	{
		//checks for existing link to the corridor
		bool alreadyLinked = false;
		// The scan compares references over the whole list, and a duplicate leaves both lists
		// unchanged.
		for (int i = 0; i < targetCorridor.adjacentCorridors.length; i++) {
			if(targetCorridor.adjacentCorridors[i] == adjacentCorridor){
				alreadyLinked = true;
			}
		}
		if(!alreadyLinked){
			targetCorridor.adjacentCorridors.Push(adjacentCorridor);

			targetCorridor.adjacentCorridorIndices.Push(adjacentCorridor.arrayIndex);
		}
	}

	/// <summary>
	/// Returns the first corridor in array order whose origin or end equals (tileX, tileY), testing
	/// origin before end; an empty array or no match gives null, and every element must be a
	/// Corridor or the cast throws.
	/// </summary>
	public virtual Corridor FindCorridorByStartOrEnd (UnityScript.Lang.Array corridorArray, int tileX, int tileY)
	{
		//checks the corridor arrays for entrance tile
		if(corridorArray.length > 0){
			for (int i = 0; i < corridorArray.length; i++) {
				if((((Corridor)corridorArray[i]).originX == tileX) && (((Corridor)corridorArray[i]).originY == tileY)){
					return(corridorArray[i] as Corridor);
				}
				if((((Corridor)corridorArray[i]).endX == tileX) && (((Corridor)corridorArray[i]).endY == tileY)){
					return(corridorArray[i] as Corridor);
				}
			}
		}
		return(null);
	}

	/// <summary>
	/// Picks a random odd tile where a room fits before the last row and column. Example with
	/// floorSizeX 21 and size 3: Random.Range(0.501, 16.499) rounds to 1..16, evens move up by one,
	/// giving odd 1..17, so the room spans at most tiles 17 to 19.
	/// </summary>
	public virtual int[] RandomOrigin (WorldParameters worldParameters, int fixedSizeX, int fixedSizeY)
	{

		int[] tileCoords = new int[2];

		int randomSizeX = fixedSizeX;
		int randomSizeY = fixedSizeY;

		// A negative fixedSizeX switches both axes to roomSizeMin and ignores fixedSizeY.
		if (fixedSizeX < 0){
			randomSizeX = worldParameters.roomSizeMin;
			randomSizeY = worldParameters.roomSizeMin;
		}

		tileCoords[0] = (Mathf.RoundToInt(Random.Range(0.501f, worldParameters.floorSizeX - randomSizeX - 1.501f)));
		if((tileCoords[0] % 2) != 1) {tileCoords[0]++;}
		tileCoords[1] = (Mathf.RoundToInt(Random.Range(0.501f, worldParameters.floorSizeY - randomSizeY - 1.501f)));
		if((tileCoords[1] % 2) != 1) {tileCoords[1]++;}
		return(tileCoords);
	}


	/// <summary>
	/// Draws random origins until one fits, making at most maxOriginRetries + 1 attempts, and
	/// returns tileCoords with [0] set to -1 when none fits, so callers must test that first. Sizes
	/// arrive as objects and go through Convert, so they must be numeric; a negative fixedSizeX
	/// means a roomSizeMin square.
	/// </summary>
	public virtual int[] MakeProperOrigin (Floor floor, WorldParameters worldParameters, object fixedSizeX, object fixedSizeY, bool special)
	{
		bool safe = false;
		bool overlaps;
		int[] tileCoords = RandomOrigin(worldParameters, System.Convert.ToInt32(fixedSizeX), System.Convert.ToInt32(fixedSizeY));


		overlaps = false;

		int randomSizeX = System.Convert.ToInt32(fixedSizeX);
		int randomSizeY = System.Convert.ToInt32(fixedSizeY);

		if (System.Convert.ToDouble(fixedSizeX) < 0){
			randomSizeX = worldParameters.roomSizeMin;
			randomSizeY = worldParameters.roomSizeMin;
		}

		// Each attempt rejects the origin when its own tile is non-zero, when any tile from
		// origin to origin+size-1 on both axes is non-zero, or when that range reaches
		// floorSize-1 or beyond.
		for (int i = 0; i <= maxOriginRetries; i++){
			overlaps = false;
			if (floor.grid[tileCoords[0], tileCoords[1]] != 0){
				overlaps = true;
			}
			for (int x = tileCoords[0]; (x < tileCoords[0] + randomSizeX && !overlaps); x++){
				for (int y = tileCoords[1]; ( y < tileCoords[1] + randomSizeY && !overlaps); y++){
					if (x < worldParameters.floorSizeX - 1 && y < worldParameters.floorSizeY - 1){
						if (floor.grid[x, y] != 0){
							overlaps = true;
						}
					}
					else{
						overlaps = true;
					}
				}
			}
			// Special rooms also reject a code 4 or 5 in the row at originY-1 or the column at
			// originX-1 along the room; origins fewer than three tiles from either low edge skip
			// this test.
			if (special)
			{
				if ((tileCoords[0] - 3 >= 0) && (tileCoords[1] - 3 >= 0))
				{
					for (int xx = tileCoords[0]; xx < tileCoords[0] + randomSizeX; xx++)
					{
						if((floor.grid[xx, tileCoords[1] - 1] == 4) || (floor.grid[xx, tileCoords[1] - 1] == 5)) {overlaps = true;}
					}
					for (int yy = tileCoords[1]; yy < tileCoords[1] + randomSizeY; yy++)
					{
						if((floor.grid[tileCoords[0] - 1, yy] == 4) || (floor.grid[tileCoords[0] - 1, yy] == 5)) {overlaps = true;}
					}
				}
			}
			if (!overlaps){
				break;
			}
			else{
				// A fresh origin is drawn before the retry check, so after the last failure those
				// coordinates are overwritten by the -1 marker.
				tileCoords = RandomOrigin (worldParameters, System.Convert.ToInt32(fixedSizeX), System.Convert.ToInt32(fixedSizeY));
				if (i == maxOriginRetries){
					safe = true;
					break;
				}
			}
		}
		if (safe){
			tileCoords[0] = -1;
		}
		return(tileCoords);
	}


	/// <summary>
	/// Returns an odd width and height from roomSizeMin to roomSizeMax. Example with 3 and 7:
	/// Random.Range(2.501, 6.499) rounds to 3..6 and evens bump up, so 5 comes up about half the
	/// time and 3 and 7 about a quarter each.
	/// </summary>
	public virtual int[] RandomSize (WorldParameters worldParameters)
	{
		int[] tileCoords = new int[2];
		tileCoords[0] = (Mathf.RoundToInt(Random.Range(worldParameters.roomSizeMin - 0.499f, worldParameters.roomSizeMax - 0.501f)));
		if((tileCoords[0] % 2) != 1) {tileCoords[0]++;}
		tileCoords[1] = (Mathf.RoundToInt(Random.Range(worldParameters.roomSizeMin - 0.499f, worldParameters.roomSizeMax - 0.501f)));
		if((tileCoords[1] % 2) != 1) {tileCoords[1]++;}
		return(tileCoords);
	}

	/// <summary>
	/// Finds the first pair of candidates on opposite sides of the dualGrid border that are one
	/// tile apart, pushes the match then its partner, and removes both from origins, which is the
	/// caller's array. The result holds two entries or none.
	/// </summary>
	public virtual UnityScript.Lang.Array ExtractPrimeOrigins (Floor floor, UnityScript.Lang.Array origins)
	{
		UnityScript.Lang.Array primeOrigins = new UnityScript.Lang.Array();
		Vector4 matchOrigin;
		bool hasMatch;
		Vector4 extractedOrigin;
		int originCountTemp = origins.length;
		for (int i = 0; i < origins.length && i < originCountTemp; i++) {
			matchOrigin = (Vector4)origins[i];
			hasMatch = false;
			for (int x = 0; x < origins.length; x++) {
				Vector4 otherOrigin = (Vector4)origins[x];
				if (dualGrid[(int)otherOrigin.x, (int)otherOrigin.y] != dualGrid[(int)matchOrigin.x, (int)matchOrigin.y]){
					// Vertical pairing needs both column inequalities and one rectangle ending
					// exactly one row before the other starts. Example: match (5,1,3,3) and other
					// (7,5,3,3) give 5 <= 9, 7 <= 7 and 1+3+1 = 5, so they pair across row 4.
					if ((matchOrigin.x <= otherOrigin.x + otherOrigin.z - 1) && (otherOrigin.x <= matchOrigin.x + matchOrigin.z - 1)) {
						if (matchOrigin.y == otherOrigin.y + otherOrigin.w + 1 || matchOrigin.y + matchOrigin.w + 1 == otherOrigin.y) {
							hasMatch = true;
						}
					}
					// The same test with the axes swapped pairs candidates separated by one
					// column.
					if ((matchOrigin.y <= otherOrigin.y + otherOrigin.w - 1) && (otherOrigin.y <= matchOrigin.y + matchOrigin.w - 1)) {
						if (matchOrigin.x == otherOrigin.x + otherOrigin.z + 1 || matchOrigin.x + matchOrigin.z + 1 == otherOrigin.x) {
							hasMatch = true;
						}
					}
					if (hasMatch){
						extractedOrigin = otherOrigin;
						primeOrigins.Push(matchOrigin);
						// RemoveAt(i) can shift the partner's position, so it is found again by
						// its x and y instead of by index x.
						origins.RemoveAt(i);
						--i;
						primeOrigins.Push(extractedOrigin);
						for (int y = 0; y < origins.length; y++) {
							if((((Vector4)origins[y]).x == extractedOrigin.x) && (((Vector4)origins[y]).y == extractedOrigin.y)){
								origins.RemoveAt(y);
								break;
							}
						}
						break;
					}
				}
			}
			if (hasMatch){
				break;
			}
		}
		print("primeOrigins.length = " + primeOrigins.length);
		return(primeOrigins);
	}

	/// <summary>
	/// Marks every dualGrid cell at or beyond a random odd column and row as true, then widens that
	/// region so no room is cut by its border. Nothing here sets a cell false.
	/// </summary>
	public virtual void MakeDualGridFromRooms (Floor floor)
	{
		Room myRoom = null;

		//random separator lines;
		int randomIHorSeparator = Random.Range(11, 16);
		// Integer Random.Range excludes its maximum, so the row draw is 11..15 and the column draw
		// 1..11; bumping evens gives row 11 a one-in-five chance and 13 and 15 two-in-five each.
		if(randomIHorSeparator % 2 == 0) {randomIHorSeparator++;}
		int randomIVertSeparator = Random.Range(1, 12);
		if(randomIVertSeparator % 2 == 0) {randomIVertSeparator++;}

		for (int x = randomIVertSeparator; x < dualGrid.GetLength(0); x++){
			for (int y = randomIHorSeparator; y < dualGrid.GetLength(1); y++){
				dualGrid[x, y] = true;
				// A code 3 tile pulls its whole room in; a code 10 tile pulls in sizeX + 2 by
				// sizeY + 2 from its origin. floor.indexGrid must hold the room's index at these
				// tiles.
				if (floor.grid[x,y] == 3){
					myRoom = floor.rooms[floor.indexGrid[x,y]];
					DualGridMakeTrue(myRoom.originX, myRoom.originY, myRoom.sizeX, myRoom.sizeY);
				}
				else if (floor.grid[x,y] == 10){
					myRoom = floor.rooms[floor.indexGrid[x,y]];
					DualGridMakeTrue(myRoom.originX, myRoom.originY, myRoom.sizeX + 2, myRoom.sizeY + 2);
				}
				else if (floor.grid[x,y] == 0){
					if(floor.grid[Mathf.Clamp(x-2, 1, floor.grid.GetLength(0) - 2), y] == 10){
						myRoom = floor.rooms[floor.indexGrid[Mathf.Clamp(x-2, 1, floor.grid.GetLength(0) - 2),y]];
						DualGridMakeTrue(myRoom.originX, myRoom.originY, myRoom.sizeX + 2, myRoom.sizeY + 2);
					}
					else if(floor.grid[x, Mathf.Clamp(y-2, 1, floor.grid.GetLength(1) - 2)] == 10){
						myRoom = floor.rooms[floor.indexGrid[x,Mathf.Clamp(y-2, 1, floor.grid.GetLength(1) - 2)]];
						DualGridMakeTrue(myRoom.originX, myRoom.originY, myRoom.sizeX + 2, myRoom.sizeY + 2);
					}
					else if(floor.grid[Mathf.Clamp(x-2, 1, floor.grid.GetLength(0) - 2), Mathf.Clamp(y-2, 1, floor.grid.GetLength(1) - 2)] == 10){
						myRoom = floor.rooms[floor.indexGrid[Mathf.Clamp(x-2, 1, floor.grid.GetLength(0) - 2), 
										Mathf.Clamp(y-2, 1, floor.grid.GetLength(1) - 2)]];
						DualGridMakeTrue(myRoom.originX, myRoom.originY, myRoom.sizeX + 2, myRoom.sizeY + 2);
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies the same tile test MakeDualGridFromRooms uses: true for code 3 or 10, or for an
	/// empty tile whose clamped look-back two steps on x, y or both hits a code 10.
	/// </summary>
	public virtual bool RoomOrProtectedSpecial (Floor floor, int x, int y)
	{
		if (floor.grid[x, y] == 3){
			return (true);
		}
		else if (floor.grid[x, y] == 10){
			return (true);
		}
		else if (floor.grid[x, y] == 0){
			if(floor.grid[Mathf.Clamp(x-2, 1, floor.grid.GetLength(0) - 2), y] == 10){
				return (true);
			}
			else if(floor.grid[x, Mathf.Clamp(y-2, 1, floor.grid.GetLength(1) - 2)] == 10){
				return (true);
			}
			else if(floor.grid[Mathf.Clamp(x-2, 1, floor.grid.GetLength(0) - 2), Mathf.Clamp(y-2, 1, floor.grid.GetLength(1) - 2)] == 10){
				return (true);
			}
		}
		return(false);
	}

	/// <summary>
	/// Sets a sizeX by sizeY rectangle true from (x, y), returning at once when (x, y) is already
	/// true. Indices are clamped, so overhang rewrites edge cells, and writing stops after 300
	/// cells with a log line; a 7 by 7 widened room needs only 49.
	/// </summary>
	public virtual void DualGridMakeTrue (int x, int y, int sizeX, int sizeY)
	{
		if (dualGrid[x, y]){
			return;
		}
		int counter = 0;
		for (int i = x; i < x + sizeX; i++){
			for (int ii = y; ii < y + sizeY; ii++){
				counter++;
				if (counter > 300){
					print ("DualGridMakeTrue infinite loop");
					return;
				}
				dualGrid[Mathf.Clamp(i, 0,dualGrid.GetLength(0) -1) , Mathf.Clamp(ii, 0, dualGrid.GetLength(1) - 1)] = true;
			}
		}
	}

	/// <summary>
	/// Sets columns x to x+breadth-1 true from row y down to row 0, with the same clamping and
	/// 300-cell cap. Example: y = 20 needs 21 cells per column, so breadth 14 fills 294 cells while
	/// breadth 15 stops partway through its last column.
	/// </summary>
	public virtual void SetDualGrid (int x, int y, int breadth)
	{
		int counter = 0;
		for (int i = x; i < x + breadth; i++){
			for (int ii = y; ii >= 0; ii--){
				counter++;
				if (counter > 300){
					print ("SetDualGrid infinite loop");
					return;
				}
				dualGrid[Mathf.Clamp(i, 0,dualGrid.GetLength(0) -1) , Mathf.Clamp(ii, 0, dualGrid.GetLength(1) - 1)] = true;
			}
		}
	}

	/// <summary>
	/// Collects candidates at odd tiles within two tiles of the dualGrid border, each stored by its
	/// lowest corner plus width and height. Because claimed tiles become 3, later candidates cannot
	/// overlap earlier ones.
	/// </summary>
	public virtual UnityScript.Lang.Array MakeGreenLineOrigins (Floor floor, WorldParameters worldParameters)
	{
		UnityScript.Lang.Array greenLineOrigins = new UnityScript.Lang.Array();

		int x;
		int y;

		// Rebuilding auxGrid from floor.grid drops claims from any earlier pass.
		for (int i = 0; i < auxGrid.GetLength(0); i++){
			for (int ii = 0; ii < auxGrid.GetLength(1); ii++){
				auxGrid[i, ii] = floor.grid[i,ii];
			}
		}
		int gridMax = auxGrid.GetLength(0) - 1;
		Vector2 tempVectorTwo = new Vector2();
		for (x = 1; x < gridMax; x = x + 2){
			for (y = 1; y < gridMax; y = y + 2){
				// Directions are tried as (+x,+y), (+x,-y), (-x,-y), then (-x,+y), and the first
				// that fits is kept.
				if (GreenLineNear(x, y, gridMax-1)){
					tempVectorTwo = CheckForObstructions(floor, x, y, worldParameters.roomSizeMin, new int[] {1,1});
					if (tempVectorTwo.x > 0){
						greenLineOrigins.Push(new Vector4(x, y, tempVectorTwo.x, tempVectorTwo.y));
					}
					else{
						tempVectorTwo = CheckForObstructions(floor, x, y, worldParameters.roomSizeMin, new int[] {1,-1});
						if (tempVectorTwo.x > 0){
							// A negative direction moves the stored corner back by size - 1.
							// Example: y = 9 growing toward -y with height 5 stores y = 5,
							// covering rows 5 to 9.
							greenLineOrigins.Push(new Vector4(x, y - tempVectorTwo.y + 1, tempVectorTwo.x, tempVectorTwo.y));
						}
						else{
							tempVectorTwo = CheckForObstructions(floor, x, y, worldParameters.roomSizeMin, new int[] {-1,-1});
							if (tempVectorTwo.x > 0){
								greenLineOrigins.Push(new Vector4(x - tempVectorTwo.x + 1, y - tempVectorTwo.y + 1, tempVectorTwo.x, tempVectorTwo.y));
							}
							else{
								tempVectorTwo = CheckForObstructions(floor, x, y, worldParameters.roomSizeMin, new int[] {-1,1});
								if (tempVectorTwo.x > 0){
									greenLineOrigins.Push(new Vector4(x - tempVectorTwo.x + 1, y, tempVectorTwo.x, tempVectorTwo.y));
								}
							}
						}
					}
				}
			}
		}
		return(greenLineOrigins);
	}

	/// <summary>
	/// True when any tile one or two steps along x or y differs in dualGrid from (x, y). Indices
	/// are clamped to 1..gridLength, so past an edge a tile is compared with itself or a nearer
	/// one.
	/// </summary>
	public virtual bool GreenLineNear (int x, int y, int gridLength)
	{
		return (dualGrid[x, Mathf.Clamp(y + 1, 1, gridLength)] != dualGrid[x, y] ||
				dualGrid[x, Mathf.Clamp(y + 2, 1, gridLength)] != dualGrid[x, y] ||
				dualGrid[x, Mathf.Clamp(y - 1, 1, gridLength)] != dualGrid[x, y] ||
				dualGrid[x, Mathf.Clamp(y - 2, 1, gridLength)] != dualGrid[x, y] ||
				dualGrid[Mathf.Clamp(x + 1, 1, gridLength), y] != dualGrid[x, y] ||
				dualGrid[Mathf.Clamp(x + 2, 1, gridLength), y] != dualGrid[x, y] ||
				dualGrid[Mathf.Clamp(x - 1, 1, gridLength), y] != dualGrid[x, y] ||
				dualGrid[Mathf.Clamp(x - 2, 1, gridLength), y] != dualGrid[x, y] );
	}

	/// <summary>
	/// Collects candidates along column 1, the last inner column, row 1 and the last inner row,
	/// each growing inward. Each odd position is tried only when Random.value exceeds 0.2, about
	/// four times in five.
	/// </summary>
	public virtual UnityScript.Lang.Array MakeOuterOrigins (Floor floor, WorldParameters worldParameters, bool clearAuxGrid)
	{
		UnityScript.Lang.Array outerOrigins = new UnityScript.Lang.Array();
		int x;
		int y;
		if (clearAuxGrid){
			for (int i = 0; i < auxGrid.GetLength(0); i++){
				for (int ii = 0; ii < auxGrid.GetLength(1); ii++){
					auxGrid[i, ii] = floor.grid[i,ii];
				}
			}
		}

		float tempChance = 0.2f;
		Vector2 tempVectorTwo = new Vector2();

		x = 1;
		// Positions stop below length - roomSizeMin - 1; with length 21 and roomSizeMin 3 that is
		// odd y from 1 to 15.
		for (y = 1; y < auxGrid.GetLength(1) - worldParameters.roomSizeMin - 1; y = y + 2){
			if (Random.value > tempChance){
				tempVectorTwo = CheckForObstructions(floor, x, y, worldParameters.roomSizeMin, new int[] {1,1});
				if (tempVectorTwo.x > 0){
					outerOrigins.Push(new Vector4(x, y, tempVectorTwo.x, tempVectorTwo.y));
				}
			}
		}
		// The far column grows toward -x, so its corner moves back by width - 1.
		x = auxGrid.GetLength(0) - 2;

		for (y = 1; y < auxGrid.GetLength(1) - worldParameters.roomSizeMin - 1; y = y + 2){
			if (Random.value > tempChance){
				tempVectorTwo = CheckForObstructions(floor, x, y, worldParameters.roomSizeMin, new int[] {-1,1});
				if (tempVectorTwo.x > 0){
					outerOrigins.Push(new Vector4(x - tempVectorTwo.x + 1, y, tempVectorTwo.x, tempVectorTwo.y));
				}
			}
		}

		y = 1;
		for (x = 1; x < auxGrid.GetLength(0) - worldParameters.roomSizeMin - 1; x = x + 2){
			if (Random.value > tempChance){
				tempVectorTwo = CheckForObstructions(floor, x, y, worldParameters.roomSizeMin, new int[] {1,1});
				if (tempVectorTwo.x > 0){
					outerOrigins.Push(new Vector4(x, y, tempVectorTwo.x, tempVectorTwo.y));
				}
			}
		}
		// The far row grows toward -y, so its corner moves back by height - 1.
		y = auxGrid.GetLength(1) - 2;

		for (x = 1; x < auxGrid.GetLength(0) - worldParameters.roomSizeMin - 1; x = x + 2){
			if (Random.value > tempChance){
				tempVectorTwo = CheckForObstructions(floor, x, y, worldParameters.roomSizeMin, new int[] {1,-1});
				if (tempVectorTwo.x > 0){
					outerOrigins.Push(new Vector4(x, y - tempVectorTwo.y + 1, tempVectorTwo.x, tempVectorTwo.y));
				}
			}
		}

		return(outerOrigins);
	}

	/// <summary>
	/// Tries every odd position growing toward +x and +y without resetting auxGrid, so tiles
	/// claimed by earlier passes stay blocked.
	/// </summary>
	public virtual UnityScript.Lang.Array MakeRemainingOrigins (Floor floor, WorldParameters worldParameters)
	{
		UnityScript.Lang.Array remainingOrigins = new UnityScript.Lang.Array();
		int x;
		int y;
		Vector2 tempVectorTwo = new Vector2();

		for (x = 1; x < auxGrid.GetLength(0) - worldParameters.roomSizeMin - 1; x = x + 2){
			for (y = 1; y < auxGrid.GetLength(1) - worldParameters.roomSizeMin - 1; y = y + 2){
				tempVectorTwo = CheckForObstructions(floor, x, y, worldParameters.roomSizeMin, new int[] {1,1});
				if (tempVectorTwo.x > 0){
					remainingOrigins.Push(new Vector4(x, y, tempVectorTwo.x, tempVectorTwo.y));
				}
			}
		}
		return(remainingOrigins);
	}

	/// <summary>
	/// Chooses a size that fits at (x, y) growing along incs, claims its tiles as 3 in auxGrid, and
	/// returns its width and height, or (-1, -1) when the start tile is taken or nothing fits.
	/// Options 0 to 3 are 3x3, 3x5, 5x3 and 5x5; sizes come back positive, so callers shift corners
	/// for negative directions.
	/// </summary>
	public virtual Vector2 CheckForObstructions (Floor floor, int x, int y, int sizeMin, int[] incs)
	{

		if(auxGrid[x, y] != 0){
			return (new Vector2(-1, -1));
		}
		bool dualGridVal = dualGrid[x, y];
		bool[] empty = new bool[] {true, true, true , true};
		int[] xMax = new int[] {3, 3, 5, 5};
		int[] yMax = new int[] {3, 5, 3, 5};
		UnityScript.Lang.Array validSizes = new UnityScript.Lang.Array();
		int x1;
		int y1;
		// Only offsets 0, 2 and 4 are sampled, the odd tiles from an odd start. A size fails when
		// a sample leaves 1..length-1, is non-zero, or lies across the dualGrid border; larger
		// sizes contain the 3x3 samples, so if 3x3 fails all fail.
		for (int i = 0; i < 4; i++){
			for (int ii = 0; ii < xMax[i] && empty[i]; ii = ii + 2){
				for (int iii = 0; iii < yMax[i]; iii = iii + 2){
					if (x + ii * incs[0] > auxGrid.GetLength(0) - 1){
						empty[i] = false;
						break;
					}
					else if (y + iii * incs[1] > auxGrid.GetLength(1) - 1){
						empty[i] = false;
						break;
					}
					else if (x + ii * incs[0] <= 0){
						empty[i] = false;
						break;
					}
					else if (y + iii * incs[1] <= 0){
						empty[i] = false;
						break;
					}
					else if (auxGrid[x + ii * incs[0], y + iii * incs[1]] != 0){
						empty[i] = false;
						break;
					}
					else if (auxGrid[x + ii * incs[0], y + iii * incs[1]] == 3){
						empty[i] = false;
						break;
					}
					else if (auxGrid[x + ii * incs[0], y + iii * incs[1]] == 10){
						empty[i] = false;
						break;
					}
					else if (dualGrid[x + ii * incs[0], y + iii * incs[1]] != dualGridVal){
						empty[i] = false;
						break;
					}
				}
				if (!empty[i]){
					break;
				}
			}
			if (empty[i]){
				validSizes.Push(i);
			}
		}


		if (validSizes.length == 0){
			return(new Vector2(-1,-1));
		}

		UnityScript.Lang.Array possibilities = new UnityScript.Lang.Array();
		float sizeRate = 0;
		// Weights come from roomSizeRatesBySizeBracket: bracket 0 for 3x3, half of bracket 1 each
		// for 3x5 and 5x3, and bracket 2 for 5x5.
		for (y1 = 0; y1 < validSizes.length; y1++){
			if ((int)validSizes[y1] == 0){
				sizeRate = floor.type.roomSizeRatesBySizeBracket[0];
			}
			else if ((int)validSizes[y1] == 1 || (int)validSizes[y1] == 2){
				sizeRate = floor.type.roomSizeRatesBySizeBracket[1] / 2;
			}
			else if ((int)validSizes[y1] == 3){
				sizeRate = floor.type.roomSizeRatesBySizeBracket[2];
			}
			possibilities.Push(new Vector2((int)validSizes[y1], sizeRate));
		}

		Vector2[] decisionArray =  new Vector2[possibilities.length];

		for (y1 = 0; y1 < possibilities.length; y1++){
			decisionArray [y1] = (Vector2)possibilities[y1];
		}

		// After sorting with Vector2YCompare, weights are summed from the last entry back until
		// the sum passes Random.value. If the sum never passes, option 0 stays chosen, which is
		// valid whenever any option is.
		System.Array.Sort(decisionArray, Vector2YCompare);

		float currRate = 0;
		float randomVal = Random.value;

		int roomSizeIndex = 0;
		for (y1 = decisionArray.Length - 1; y1 >= 0; y1--){
			currRate += decisionArray[y1].y;
			if (randomVal < currRate){
				roomSizeIndex = (int)decisionArray[y1].x;
				break;
			}
		}

		//Set tiles taken to 3

		for (x1 = 0; x1 < xMax[roomSizeIndex]; x1++){
			// Every tile of the rectangle becomes 3, walls between sampled tiles included; a tile
			// already 3 is only logged.
			for (y1 = 0; y1 < yMax[roomSizeIndex]; y1++){
				if (auxGrid[x + x1 * incs[0], y + y1 * incs[1]] == 3){
					print ("startet at: x = " + x + " , y = " + y);
					print("Is already Room: " + (x + x1 * incs[0]) + "," + (y + y1 * incs[1]));
				}
				auxGrid[x + x1 * incs[0], y + y1 * incs[1]] = 3;
			}
		}



		return(new Vector2(xMax[roomSizeIndex], yMax[roomSizeIndex]));
	}

	/// <summary>
	/// Builds a Room at the given origin and size with empty lists, choosing its detail type as the
	/// floor's altar room or at random by size bracket.
	/// </summary>
	public virtual Room GenerateNewRoom (Floor floor, int originX, int originY, int sizeX, int sizeY, int index, WorldParameters worldParameters)
	{
		Room myRoom = new Room();

		myRoom.originX = originX;
		myRoom.originY = originY;

		myRoom.sizeX = sizeX;
		myRoom.sizeY = sizeY;

		bool roomSet = false;

		// The first 3x3 room on an altar floor of type index 0 becomes the altar with
		// detailTypeIndex -1; altarSet prevents a second, and floorPlaneGrid must contain originX
		// + 2 and originY + 2.
		if (floor.isAltarFloor && floor.typeIndex == 0 && !floor.altarSet && sizeX == 3 && sizeY == 3){
			print("setting altar room, origin = " + originX + "," + originY);
			myRoom.detailTypeIndex = -1;
			myRoom.detailType = floor.type.altarRoomDetailType;
			roomSet = true;
			floor.altarSet = true;

			for (int x1 = 0; x1 < 3; x1++){
				for (int x2 = 0; x2 < 3; x2++){
					floorPlaneGrid[originX + x1, originY + x2] = true;
				}
			}
		}
		if (!roomSet){
			int sizeBracket = 0;
			int sizeTemp;
			// The bracket follows sizeX + sizeY: 6 gives 0, 8 gives 1, 10 gives 2, and any other
			// sum falls back to 0.
			sizeTemp = sizeX + sizeY;
			if (sizeTemp == 6){
				sizeBracket = 0;
			}
			else if(sizeTemp == 8){
				sizeBracket = 1;
			}
			else if(sizeTemp == 10){
				sizeBracket = 2;
			}

			myRoom.detailTypeIndex = GetRandomRoomDetailTypeIndex(floor.typeIndex, sizeBracket);
			myRoom.detailType = floor.type.roomDetailTypes[myRoom.detailTypeIndex];
		}

		myRoom.type = RoomType.Room;
		// Rounding gives each height from minHeight to maxHeight a near-equal share; 2 and 4 use
		// Range(1.501, 4.499), covering 2, 3 and 4.
		myRoom.height = Mathf.RoundToInt(Random.Range(myRoom.detailType.minHeight - 0.499f, myRoom.detailType.maxHeight + 0.499f));

		myRoom.charted = false;

		// Each room gets its own new empty Array for every list instead of null.
		myRoom.worldObjectInstances = new UnityScript.Lang.Array();
		myRoom.lightWOIs = new UnityScript.Lang.Array();
		myRoom.adjacentCorridors = new UnityScript.Lang.Array();
		myRoom.adjacentCorridorIndices = new UnityScript.Lang.Array();
		myRoom.adjacentRooms = new UnityScript.Lang.Array();
		myRoom.adjacentRoomIndices = new UnityScript.Lang.Array();

		myRoom.arrayIndex = index;

		myRoom.worldNMEMarkers = new UnityScript.Lang.Array();

		myRoom.comboPartners = new UnityScript.Lang.Array();

		return(myRoom);

	}

	/// <summary>
	/// Builds a Room like GenerateNewRoom but with the caller's detailTypeIndex, skipping the altar
	/// and bracket logic; the index must be valid for floor.type.roomDetailTypes.
	/// </summary>
	public virtual Room GenerateNewRoomSpecific (Floor floor, int originX, int originY, int sizeX, int sizeY, int index, WorldParameters worldParameters, int detailTypeIndex)
	{
		Room myRoom = new Room();

		myRoom.originX = originX;
		myRoom.originY = originY;

		myRoom.sizeX = sizeX;
		myRoom.sizeY = sizeY;

		myRoom.detailTypeIndex = detailTypeIndex;
		myRoom.detailType = floor.type.roomDetailTypes[detailTypeIndex];

		myRoom.type = RoomType.Room;
		myRoom.height = Mathf.RoundToInt(Random.Range(myRoom.detailType.minHeight - 0.499f, myRoom.detailType.maxHeight + 0.499f));

		myRoom.charted = false;

		myRoom.worldObjectInstances = new UnityScript.Lang.Array();
		myRoom.lightWOIs = new UnityScript.Lang.Array();
		myRoom.adjacentCorridors = new UnityScript.Lang.Array();
		myRoom.adjacentCorridorIndices = new UnityScript.Lang.Array();
		myRoom.adjacentRooms = new UnityScript.Lang.Array();
		myRoom.adjacentRoomIndices = new UnityScript.Lang.Array();

		myRoom.arrayIndex = index;

		myRoom.worldNMEMarkers = new UnityScript.Lang.Array();

		myRoom.comboPartners = new UnityScript.Lang.Array();

		return(myRoom);

	}
}
