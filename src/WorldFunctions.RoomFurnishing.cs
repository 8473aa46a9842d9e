/*
 * Decides how one room is furnished according to its architecture type. Study, Library,
 * SpikesRoom, Cellar, TortureChamber and MasterRoom each get their own branch, and every other
 * type returns false with nothing added. Each branch builds a list of candidate spots, either by
 * scanning the room's grids (maze, miniMaze, objectGrid, masterGrid) or by calling the Eligible*
 * helpers. It then repeatedly picks a random entry, places an object through
 * AddWorldObjectInstance and removes that entry, so a listed spot is never used twice. Small
 * objects are attached to their host by reading the last entry of room.worldObjectInstances right
 * after the host is added, so that call must come first. objectGrid marks written here keep later
 * searches off tiles that are already taken.
 */
using UnityEngine;
using System;

public partial class WorldFunctions : MonoBehaviour {
	
	/// <summary>
	/// largeAmount and mediumAmount are not used the same way by every branch. Study and
	/// Cellar/TortureChamber use both. Library uses largeAmount but computes its own medium count,
	/// SpikesRoom uses neither, and MasterRoom derives every count from the room's area.
	/// isTreasureRoom only decides whether a standardChest is placed.
	/// </summary>
	public virtual bool AddLargeAndMediumObjectsToRoom(Floor floor, Room room, int largeAmount, int mediumAmount, bool isTreasureRoom) {
		
		//Returns true if the room can have objects added to it,
		//thus, returns false if it doesn't fit a prescribed layout
		
		if (room.detailType.architectureType != ArchitectureType.Cellar 
			&& room.detailType.architectureType != ArchitectureType.MasterRoom 
			&& room.detailType.architectureType != ArchitectureType.TortureChamber 
			&& room.detailType.architectureType != ArchitectureType.SpikesRoom 
			&& room.detailType.architectureType != ArchitectureType.Library
			&& room.detailType.architectureType != ArchitectureType.Study)
				return false;
		
		else
			if (room.detailType.architectureType == ArchitectureType.SpikesRoom && room.sizeX + room.sizeY == 6)
				return false;
			else
				if (room.detailType.architectureType == ArchitectureType.Library && AuxValue(room, 0, 0) == 2) //hidden library should have normal amount of stuff
					return false;
			
			else {
		
		// i and l serve as loop counters in several branches, and some code reads them after a
		// loop has ended, so their values carry over between steps.
		UnityScript.Lang.Array eligiblePositions = null; int l = 0, i;
		
		// The variant is cast to int so the switch statements can list numeric cases. elevatedSpot
		// is only read by the SpikesRoom branch.
		int variant = (int)room.gameplayVariant;
		bool elevatedSpot = NeedsElevatedSpot(variant);
		Quaternion rotation = new Quaternion();
		// p, q, r and s are scratch values whose meaning changes by branch. In
		// Cellar/TortureChamber, p, q and r first hold the counts for three groups of large
		// objects, and r is later reused as a random list index.
		int p = 0, q = 0, r = 0, s = 0;
		int largeAmt = largeAmount, mediumAmt = mediumAmount;
		int intAux = 0; bool boolAux = false;
		// noTreasureRoom is set to true once a chest has been placed in the Cellar/TortureChamber
		// or MasterRoom branch.
		bool noTreasureRoom = !isTreasureRoom;
		int tileIndex;
		
		Vector3 posAux, position; int positionYLifter;
		
		WorldObject chosenOne = null, chosenOne2 = null;
		
		posAux = new Vector3(0,0,0);
		position = new Vector3(0,0,0);
		
		// The lifter depends only on sizeX + sizeY: a sum of 6 gives 0, 8 gives 1 and anything
		// else gives 2. Its only use is extraAmount in the Cellar/TortureChamber branch.
		if (room.sizeX + room.sizeY == 6)
			positionYLifter = 0;
		else
			if (room.sizeX + room.sizeY == 8)
				positionYLifter = 1;
			else
				positionYLifter = 2;
		
		
		//END OF INITIALIZATION OF BASIC VARIABLES
		
		
		bool [,] availableTiles = null;
		
		// In a Study, a rectangle of tiles marked 1 in a local maze grid splits the floor. Desks
		// go on 2x2 blocks that lie wholly inside or wholly outside that rectangle. Loot can go
		// inside it.
		if (room.detailType.architectureType == ArchitectureType.Study) {
			
			availableTiles = new bool[room.sizeX,room.sizeY];
			
			// Each listed pair in auxArray[0] holds an absolute tile x and y. A value above zero
			// in the x slot counts as present, and subtracting the room origin turns the pair into
			// a local index.
			if (AuxValue(room, 0, 21) > 0)
				availableTiles[AuxValue(room, 0, 21) - room.originX, AuxValue(room, 0, 22) - room.originY] = true;
			
			if (AuxValue(room, 0, 7) > 0)
				availableTiles[AuxValue(room, 0, 7) - room.originX, AuxValue(room, 0, 8) - room.originY] = true;
			
			if (AuxValue(room, 0, 12) > 0)
				availableTiles[AuxValue(room, 0, 12) - room.originX, AuxValue(room, 0, 13) - room.originY] = true;
			
			if (AuxValue(room, 0, 15) > 0)
				availableTiles[AuxValue(room, 0, 15) - room.originX, AuxValue(room, 0, 16) - room.originY] = true;
			
			if (AuxValue(room, 0, 4) > 0)
				availableTiles[AuxValue(room, 0, 4) - room.originX, AuxValue(room, 0, 5) - room.originY] = true;
			
			
			
			
			// maze starts at all zeros and is only marked when auxArray[0][11] is 0. Otherwise
			// every tile keeps value 0 and the whole floor forms one region.
			int[,] maze = new int[room.sizeX,room.sizeY];
			
			if (AuxValue(room, 0, 11) == 0) {
				
				// auxArray[0][0] selects one of five starting points: the four corners, or one
				// tile in from the origin. It uses the same index in vectors2 for the step
				// direction, which always points back into the room.
				Vector2[] vectors1 = new Vector2[]{new Vector2(room.originX, room.originY), new Vector2(room.originX, room.originY + room.sizeY - 1), new Vector2(room.originX + room.sizeX - 1, room.originY + room.sizeY - 1), new Vector2(room.originX + room.sizeX - 1, room.originY), new Vector2(room.originX + 1, room.originY + 1)};
				Vector2[] vectors2 = new Vector2[]{new Vector2(1, 1), new Vector2(1, -1), new Vector2(-1, -1), new Vector2(-1, 1), new Vector2(1, 1)};
			
				// s and r are the x and y step signs, each +1 or -1.
				s = (int)vectors2[AuxValue(room, 0, 0)].x;
				r = (int)vectors2[AuxValue(room, 0, 0)].y;
			
				p = (int)vectors1[AuxValue(room, 0, 0)].x;
				
				// Each loop stops when the coordinate equals start + step * length, using
				// auxArray[0][1] as the x length and auxArray[0][2] as the y length. For example,
				// start index 2 with lengths 2 and 3 marks x from originX+sizeX-1 down to
				// originX+sizeX-2, and y from originY+sizeY-1 down to originY+sizeY-3. A length of
				// 0 marks nothing.
				while (p != vectors1[AuxValue(room, 0, 0)].x + vectors2[AuxValue(room, 0, 0)].x*AuxValue(room, 0, 1)) {
					q = (int)vectors1[AuxValue(room, 0, 0)].y;
					while (q != vectors1[AuxValue(room, 0, 0)].y + vectors2[AuxValue(room, 0, 0)].y*AuxValue(room, 0, 2)) {
						maze[p-room.originX, q-room.originY] = 1;
						q += r;
					}
					p += s;
				}
				
			}
			
			
			
			int chosenOneIndex = 0;
			UnityScript.Lang.Array tilesForDesks = new UnityScript.Lang.Array();
			
			// The scan starts at 1 because each tile is compared with its neighbours at x-1, y-1
			// and both. A tile qualifies only when all four cells of that 2x2 block share one maze
			// value.
			for (int mazeX = 1 ; mazeX < room.sizeX ; mazeX++)			
				for (int mazeY = 1 ; mazeY < room.sizeY ; mazeY++) {
				
					chosenOneIndex = maze[mazeX,mazeY];
				
					if (maze[mazeX - 1, mazeY] != chosenOneIndex)
						continue;
				
					if (maze[mazeX - 1, mazeY - 1] != chosenOneIndex)
						continue;
				
					if (maze[mazeX, mazeY - 1] != chosenOneIndex)
						continue;
					
					// A block is skipped when the tile stored at auxArray[0][21], auxArray[0][22]
					// lies at (mazeX-1, mazeY), (mazeX-1, mazeY-1) or (mazeX, mazeY).
					if ((mazeX-1) == AuxValue(room, 0, 21)-room.originX && (mazeY)==AuxValue(room, 0, 22)-room.originY)
						continue;
					
					if ((mazeX-1) == AuxValue(room, 0, 21)-room.originX && (mazeY-1)==AuxValue(room, 0, 22)-room.originY)
						continue;
					
					if ((mazeX) == AuxValue(room, 0, 21)-room.originX && (mazeY)==AuxValue(room, 0, 22)-room.originY)
						continue;
				
					tilesForDesks.Push(new Vector2(mazeX,mazeY));
				}
			
			
			// 65% of the large budget, truncated, becomes this first group. For example, largeAmt
			// 5 gives 3.25, so 3 here and 2 later. largeAmt 1 gives 0 here and puts everything in
			// the second group.
			int desksNumber = (int)(largeAmt*0.65f);
			
			for(l = 0 ; l < desksNumber && (tilesForDesks.length > 0) ; l++) {
				
				// Each placement rolls once. On a hit it takes traps entry 9; otherwise it takes
				// objectsLarge entry 1.
				if(UnityEngine.Random.value < globalGameControls.explosiveBarrelsInRoomRate) {
							
					intAux = 9;
			
					chosenOne = floor.type.traps[intAux];
					boolAux = true; //treat as small
				}
				
				else {	
					intAux = 1;
			
					chosenOne = room.detailType.objectsLarge[intAux];
					boolAux = false; //false - treat as large
				}
				
				// A random remaining block is chosen and removed afterwards, so the loop ends
				// early if the blocks run out before desksNumber.
				tileIndex = UnityEngine.Random.Range(0, tilesForDesks.length);
				
				position = P((int)(room.originX + ((Vector2)tilesForDesks[tileIndex]).x), (int)(room.originY + ((Vector2)tilesForDesks[tileIndex]).y), 0);
				// Every 2x2 block spot in this method gets the same shift of 50 on x and z.
				position -= new Vector3(50, 0, 50);
				
				AddWorldObjectInstance(room, position, Quaternion.Euler(0, UnityEngine.Random.Range(0,360), 0), chosenOne, intAux, false, new Vector2(-1,-1));
				
				tilesForDesks.RemoveAt(tileIndex);
			}
			
			
			// The rest of the large budget uses objectsLarge entry 0, and each of these can carry
			// small objects.
			int remainingLarge = largeAmt - desksNumber;
			
			for(i = 0 ; (tilesForDesks.length > 0) && (i < remainingLarge) ; i++) { 
				
				intAux = 0;
			
				chosenOne = room.detailType.objectsLarge[intAux];
				boolAux = false; //false - treat as large
				
				var tileIndex2 = UnityEngine.Random.Range(0, tilesForDesks.length);
				
				var position2 = P((int)(room.originX + ((Vector2)tilesForDesks[tileIndex2]).x), (int)(room.originY + ((Vector2)tilesForDesks[tileIndex2]).y), 0);
				position2 -= new Vector3(50f, 0, 50f);
				
				AddWorldObjectInstance(room, position2, Quaternion.Euler(0, UnityEngine.Random.Range(0,360), 0), chosenOne, intAux, boolAux, new Vector2(-1,-1));
				
				
				//adding extra stuff on desks
				for(int cl2 = 0 ; cl2 < chosenOne.sOMarkerAmount ; cl2++)
					if(UnityEngine.Random.value < room.detailType.wOsSmallProbability) {
						
						// When the room type has its own small objects, universalSmallProb decides
						// between the floor's universal list and the room's list. With no room
						// small objects, the universal list is always used.
						if(room.detailType.objectsSmall.Length > 0)
						if(UnityEngine.Random.value < room.detailType.universalSmallProb) {
							intAux = UnityEngine.Random.Range(0, floor.type.smallWOsUniversal.Length);
				
							chosenOne2 = floor.type.smallWOsUniversal[intAux];
						}
						else {
							intAux = UnityEngine.Random.Range(0, room.detailType.objectsSmall.Length);
				
							chosenOne2 = room.detailType.objectsSmall[intAux];
						}
						
						else {
							intAux = UnityEngine.Random.Range(0, floor.type.smallWOsUniversal.Length);
				
							chosenOne2 = floor.type.smallWOsUniversal[intAux];
						}
						
						// Each small object becomes a sub-object of its host. Its position x
						// stores the marker index cl2, not a world coordinate.
						WorldObjectInstance negan = new WorldObjectInstance();
						
						negan.sizeBracket = 0;
						
						if(chosenOne2.layOnSidePlease)
							negan.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0,360), 90);
						else
							negan.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0,360), 0);
						
						negan.position = new Vector3(cl2, 0, 0);
						negan.worldObject = chosenOne2;
						negan.worldObjectIndex = intAux;
						
						((WorldObjectInstance)room.worldObjectInstances[room.worldObjectInstances.length - 1]).subObjects.Push(negan);
						
					}
				
				tilesForDesks.RemoveAt(tileIndex2);
				
			}
			
			// The list is rebuilt from every maze tile marked 1, the rectangle's interior, as the
			// only candidates for the single loot crate.
			tilesForDesks.Clear();
			
			tilesForDesks = new UnityScript.Lang.Array();
			
			for(int x = 0 ; x < room.sizeX ; x++) 
				for(int y = 0 ; y < room.sizeY ; y++)
					if(maze[x,y] == 1)
						tilesForDesks.Push(new Vector2(x,y));
			
			
			if(tilesForDesks.length > 0 && UnityEngine.Random.value < globalGameControls.lootCrateFromWOMRate) {
				
					tileIndex = UnityEngine.Random.Range(0, tilesForDesks.length);
					
					//Loot crate
					intAux = 14;
					
					// Shrine entry 14 is the loot crate. Unlike the desks, it passes its absolute
					// tile as the final argument.
					chosenOne = floor.type.shrines[intAux];
					
					position = P((int)(room.originX + ((Vector2)tilesForDesks[tileIndex]).x), (int)(room.originY + ((Vector2)tilesForDesks[tileIndex]).y), 1);
					
					rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0,360), 0);
					
					AddWorldObjectInstance(room, position, rotation, chosenOne, intAux, true, new Vector2(room.originX + ((Vector2)tilesForDesks[tileIndex]).x, room.originY + ((Vector2)tilesForDesks[tileIndex]).y));
					
					tilesForDesks.RemoveAt(tileIndex);
					
			}
			
			// The chest goes on the absolute tile stored at auxArray[0][15] and [0][16]. Those
			// values are passed to P directly, without adding the room origin.
			if(isTreasureRoom && AuxValue(room, 0, 15) >= 0) {
				
				intAux = 0;
				
				chosenOne = floor.type.standardChest;
				
				position = P(AuxValue(room, 0, 15), AuxValue(room, 0, 16), 0);
				
				rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0,360), 0);
				
				AddWorldObjectInstance(room, position, rotation, chosenOne, intAux, true, new Vector2(AuxValue(room, 0, 15), AuxValue(room, 0, 16)));
				

			}
			
			
			tilesForDesks.Clear();
			
			// Medium objects fill wall spots, and the caller's mediumAmount sets the count.
			tilesForDesks = EligibleMediumPositionsAtWalls(false, floor, room, false, false, true);
			
			
			
			AddMediumWOIsAtPositions(floor, room, tilesForDesks, mediumAmt);
			
			return true;
			
		}
		
		else
			
		if (room.detailType.architectureType == ArchitectureType.Library) {
				
				// availableTiles is true wherever miniMaze is false. A desk tile must be blocked
				// in miniMaze together with its three lower-index neighbours.
				availableTiles = new bool[room.miniMaze.GetLength(0),room.miniMaze.GetLength(1)];
				
				// When auxArray[0][0] is positive, the scan skips two columns at each x edge and
				// two rows at the low y edge.
				int cristinaYang = 0;
				
				UnityScript.Lang.Array tilesForDesks = new UnityScript.Lang.Array();
				
				if (AuxValue(room, 0, 0) > 0) {
					
					cristinaYang = 2;
					
				}
				
				for (int marineBlue = cristinaYang ; marineBlue < room.miniMaze.GetLength(0) - cristinaYang ; marineBlue++)
					for (int doctorBlue = cristinaYang ; doctorBlue < room.miniMaze.GetLength(1) ; doctorBlue++) {
						availableTiles[marineBlue,doctorBlue] = !room.miniMaze[marineBlue,doctorBlue];
						if (!availableTiles[marineBlue,doctorBlue]) {
							// Tiles at x 0 or y 0 have no lower neighbours, so they are never
							// listed.
							if (marineBlue > 0)
								if (doctorBlue > 0)
							if (!availableTiles[marineBlue-1,doctorBlue] && !availableTiles[marineBlue-1,doctorBlue-1] && !availableTiles[marineBlue,doctorBlue-1] )
										tilesForDesks.Push(new Vector2(marineBlue,doctorBlue));
						}
					}
				
				// Only these variant numbers get large objects in a Library. Every other variant
				// goes straight to the podium and medium steps.
				switch (variant) {
					case 1: case 3: case 4:
					case 7: case 11: case 13:
					case 14: 
						
						if (tilesForDesks.length > 0)
						for (i = 0 ; tilesForDesks.length > 0 && i < largeAmt ; i++) {
							// The first coin flip splits the large objects. If the barrel rate is
							// 0.2, the result is traps entry 9 at 10%, objectsLarge entry 0 at 40%
							// and objectsLarge entry 1 at 50%.
							if(UnityEngine.Random.value < 0.5f) {
						
								if(UnityEngine.Random.value < globalGameControls.explosiveBarrelsInRoomRate) {
											
									intAux = 9;
							
									chosenOne = floor.type.traps[intAux];
									boolAux = true; //treat as small
								}
								
								else {	
									intAux = 0;
							
									chosenOne = room.detailType.objectsLarge[intAux];
									boolAux = false; //false - treat as large
								}
							}
							else {
								intAux = 1;
								
								chosenOne = room.detailType.objectsLarge[intAux];
								boolAux = false;
							}
							
								tileIndex = UnityEngine.Random.Range(0, tilesForDesks.length);
				
								// Library desk spots share the Study's shift of 50 on x and z.
								position = P((int)(room.originX + ((Vector2)tilesForDesks[tileIndex]).x), (int)(room.originY + ((Vector2)tilesForDesks[tileIndex]).y), 0);
								position -= new Vector3(50, 0, 50);
								
								AddWorldObjectInstance(room, position, Quaternion.Euler(0, UnityEngine.Random.Range(0,360), 0), chosenOne, intAux, boolAux, new Vector2(-1,-1));
								
								
								
								// The same small-object attachment as in the Study, hung on the
								// large object just placed.
								for(int cl5 = 0 ; cl5 < chosenOne.sOMarkerAmount ; cl5++)
									if(UnityEngine.Random.value < room.detailType.wOsSmallProbability) {
										
										if(room.detailType.objectsSmall.Length > 0)
										if(UnityEngine.Random.value < room.detailType.universalSmallProb) {
											intAux = UnityEngine.Random.Range(0, floor.type.smallWOsUniversal.Length);
								
											chosenOne2 = floor.type.smallWOsUniversal[intAux];
										}
										else {
											intAux = UnityEngine.Random.Range(0, room.detailType.objectsSmall.Length);
								
											chosenOne2 = room.detailType.objectsSmall[intAux];
										}
										
										else {
											intAux = UnityEngine.Random.Range(0, floor.type.smallWOsUniversal.Length);
								
											chosenOne2 = floor.type.smallWOsUniversal[intAux];
										}
										
										WorldObjectInstance subObject = new WorldObjectInstance();
										
										subObject.sizeBracket = 0;
										
										if(chosenOne2.layOnSidePlease)
											subObject.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0,360), 90);
										else
											subObject.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0,360), 0);
										
										subObject.position = new Vector3(cl5, 0, 0);
										subObject.worldObject = chosenOne2;
										subObject.worldObjectIndex = intAux;
										
										((WorldObjectInstance)room.worldObjectInstances[room.worldObjectInstances.length - 1]).subObjects.Push(subObject);
										
									}
								
								tilesForDesks.RemoveAt(tileIndex);
							
						}
					
					break;
				}
				
				// Podiums are only added when auxArray[0][0] is 1. Their count is the room area
				// times libraryPodiumsPerSquare, rounded; for example, a 4x4 room at 0.25 gives 4.
				if(AuxValue(room, 0, 0) == 1) {
					
					int podiumCount = Mathf.RoundToInt((room.sizeX*room.sizeY) * globalGameControls.libraryPodiumsPerSquare);
					
					tilesForDesks.Clear();
				
					// These entries are Vector3 values with the local tile in x and y and a facing
					// angle in z.
					tilesForDesks = EligibleUpperPositions(floor, room, false);
					
					for (i = 0 ; i < podiumCount && tilesForDesks.length > 0 ; i++) {
						tileIndex = UnityEngine.Random.Range(0, tilesForDesks.length);
				
						// Only the first podium can hold the chest, and only in a treasure room.
						// Later podiums get a loot crate on the loot-crate roll, otherwise traps
						// entry 4 or 5 at even odds.
						if (i == 0 && !noTreasureRoom) {
							p = 0;
							chosenOne = floor.type.standardChest;
						}
						else
							if(UnityEngine.Random.value < globalGameControls.lootCrateFromWOMRate) {
								p = 14;
								chosenOne = floor.type.shrines[p];
							}
							else
							if(UnityEngine.Random.value < 0.5f) {
								p = 4;
								chosenOne = floor.type.traps[p];
							}
							else {
								p = 5;
								chosenOne = floor.type.traps[p];
							}
							
							position = P((int)(room.originX + ((Vector3)tilesForDesks[tileIndex]).x), (int)(room.originY + ((Vector3)tilesForDesks[tileIndex]).y), 1);
						
							// The spot's angle has the object's own orientation subtracted, so
							// objects with different model facings end up pointing the same way.
							rotation = Quaternion.Euler(0, ((Vector3)tilesForDesks[tileIndex]).z - chosenOne.orientation, 0);
						
							AddWorldObjectInstance(room, position, rotation, chosenOne, p, true, new Vector2(room.originX + ((Vector3)tilesForDesks[tileIndex]).x, room.originY + ((Vector3)tilesForDesks[tileIndex]).y));
						
							tilesForDesks.RemoveAt(tileIndex);
							
							// p is reused here as the index of the small object, so the object
							// index passed above must already be spent before this loop runs.
							for(int cl7 = 0 ; cl7 < chosenOne.sOMarkerAmount ; cl7++)
									if(UnityEngine.Random.value < room.detailType.wOsSmallProbability) {
										
										if(room.detailType.objectsSmall.Length > 0)
										if(UnityEngine.Random.value < room.detailType.universalSmallProb) {
											p = UnityEngine.Random.Range(0, floor.type.smallWOsUniversal.Length);
								
											chosenOne2 = floor.type.smallWOsUniversal[p];
										}
										else {
											p = UnityEngine.Random.Range(0, room.detailType.objectsSmall.Length);
								
											chosenOne2 = room.detailType.objectsSmall[p];
										}
										
										else {
											p = UnityEngine.Random.Range(0, floor.type.smallWOsUniversal.Length);
								
											chosenOne2 = floor.type.smallWOsUniversal[p];
										}
										
										WorldObjectInstance subObject = new WorldObjectInstance();
										
										subObject.sizeBracket = 0;
										
										if(chosenOne2.layOnSidePlease)
											subObject.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0,360), 90);
										else
											subObject.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0,360), 0);
										
										subObject.position = new Vector3(cl7, 0, 0);
										subObject.worldObject = chosenOne2;
										subObject.worldObjectIndex = p;
										
										((WorldObjectInstance)room.worldObjectInstances[room.worldObjectInstances.length - 1]).subObjects.Push(subObject);
										
									}
					}
					
				}
					
					if(tilesForDesks != null)
						tilesForDesks.Clear();
					
					tilesForDesks = EligibleMediumPositionsAtWalls(false,floor, room, false, false, true);
					
					// The medium count comes from the area, not from mediumAmount. For example, a
					// 4x5 room gives round(20 * 0.15) = 3.
					int mediumCount = Mathf.RoundToInt((float)(room.sizeX * room.sizeY) * 0.15f);
					
					AddMediumWOIsAtPositions(floor, room, tilesForDesks, mediumCount);
					
					return true;
					
				}

		
		else {
			
		// A SpikesRoom only gets furniture when its variant needs an elevated spot. The branch
		// returns true either way, except when no free interior tile exists.
		if(room.detailType.architectureType == ArchitectureType.SpikesRoom) {
			
			if(elevatedSpot) {
				
				// auxArray[2][3] equal to 4 selects fixed points instead of a random tile.
				q = AuxValue(room, 2, 3);
				
				auxPosis = new Vector3[2];
				
				if(q != 4) {
				
				eligiblePositions = new UnityScript.Lang.Array();
				
				
				// Border rows and columns are excluded, and only tiles with objectGrid 0 qualify.
				for (i = 1 ; i < (int)(room.sizeX - 1) ; i++)
					for (l = 1 ; l < (int)(room.sizeY - 1) ; l++) {
						if (room.objectGrid[i, l] != 0) 
							continue;
						
						eligiblePositions.Push(new Vector2(i, l));
					}
				
				if(eligiblePositions.length == 0){
					return false;
				}
				
				float yValue = 0.2974f; 
				
				r = UnityEngine.Random.Range(0, eligiblePositions.length);
				
					auxPosis[0] = P((int)(room.originX + ((Vector2)eligiblePositions[r]).x), (int)(room.originY + ((Vector2)eligiblePositions[r]).y), 0);
					
					
					// The object is placed at the unmodified point saved in posAux. The y override
					// below only affects the stored auxPosis.
					posAux = auxPosis[0];
					auxPosis[0].y = dungeonOrigin.position.y + yValue;
					
					auxPosis[1] = auxPosis[0];
					
					
					if(i < UnityScript.Lang.UnityBuiltins.parseFloat(room.sizeX) / 2)
						auxPosis[1].x += 30; else auxPosis[1].x -= 20;
					
					if(l < UnityScript.Lang.UnityBuiltins.parseFloat(room.sizeY) / 2)
						auxPosis[1].z += 30; else auxPosis[1].z -= 20;
					
					
					s = 0;
					
					chosenOne = room.detailType.objectsLarge[s];
				
					AddWorldObjectInstance(room, posAux, Quaternion.identity, chosenOne, s, false, new Vector2(((Vector2)eligiblePositions[r]).x+room.originX, ((Vector2)eligiblePositions[r]).y+room.originY));
				
					// Marking the tile as 2 excludes it from later objectGrid checks, such as the
					// 2x2 test in the MasterRoom branch.
					room.objectGrid[(int)((Vector2)eligiblePositions[r]).x, (int)((Vector2)eligiblePositions[r]).y] = 2;
				
					
					
				}
				
				
				else {
					// For case 4 the two points are fixed at local tiles (1,1) and (3,1), and no
					// object is placed.
					auxPosis[0] = P(room.originX + 1, room.originY + 1, 1);
					auxPosis[1] = P(room.originX + 3, room.originY + 1, 1);
				}
				
				
				
			}
			
			
			return true;
		}
		
		else
			
		if(room.detailType.architectureType == ArchitectureType.Cellar || room.detailType.architectureType == ArchitectureType.TortureChamber) {
			
			// This runs before any position list is built, so every list below reflects the
			// objectGrid as changed by it.
			InvalidateObjectGridAroundPlatform(room);
			
			// p is the number of wall tables, 0 or 1, and is always 0 in a TortureChamber.
			p = UnityEngine.Random.Range(0, 2);
			
			if(room.detailType.architectureType == ArchitectureType.TortureChamber)
				p = 0;
			
			// q is the number of interior objects, drawn from 0 up to clamp(largeAmt + 1 - p, 0,
			// largeAmt). A TortureChamber with the Chargers variant gets none.
			q = UnityEngine.Random.Range(0, 1 + Mathf.Clamp(((int)(largeAmt) + 1) - p, 0, largeAmt));
			
			if(room.detailType.architectureType == ArchitectureType.TortureChamber && room.gameplayVariant == Variant.Chargers)
				q = 0;
			
			// r takes what remains of largeAmt + 1 after p and q. For example, largeAmt 3, p 1 and
			// q 1 give r = 2. A TortureChamber always sets r to 0.
			r = Mathf.Clamp(((int)(largeAmt) + 1) - p - q, 0, largeAmt);
			
			
			if(room.detailType.architectureType == ArchitectureType.TortureChamber)
				r = 0;

			// Rooms with sizes summing to 6 get one extra object; all larger rooms get two.
			int extraAmount = Mathf.Clamp(positionYLifter + 1, 1, 2);
			
			UnityScript.Lang.Array eligiblePositionsA;
			
			
			// Wall spots carry the local tile in x and y and a facing angle in z, which is used as
			// the Y rotation.
			eligiblePositionsA = EligibleWallPositions(floor, room, room.sizeX, room.sizeY, true);
			
			
			
			
			UnityScript.Lang.Array eligiblePositionsB = EligiblePositions(floor, room.originX, room.originY, room.objectGrid, room);
			
			
			UnityScript.Lang.Array eligiblePositionsC = new UnityScript.Lang.Array();
			
			// Interior candidates are the general positions minus every tile on the room's outer
			// ring.
			for(i = 0 ; i < eligiblePositionsB.length ; i++) {
				
					if(((Vector3)eligiblePositionsB[i]).x == 0 || ((Vector3)eligiblePositionsB[i]).y == 0)
						continue;
					
					if(((Vector3)eligiblePositionsB[i]).x == room.sizeX - 1 || ((Vector3)eligiblePositionsB[i]).y == room.sizeY - 1)
						continue;
					
					eligiblePositionsC.Push(eligiblePositionsB[i]);
				}
				
				
				// The chest prefers an interior tile and falls back to a wall tile.
				// eligiblePositions refers to the same list object, so RemoveAt also removes the
				// spot from C or A.
				if (!noTreasureRoom && (eligiblePositionsC.length + eligiblePositionsA.length > 0)) {
					
					intAux = 0;
					
					chosenOne = floor.type.standardChest;
					
					if (eligiblePositionsC.length > 0)
							eligiblePositions = eligiblePositionsC;
						else
							eligiblePositions = eligiblePositionsA;
					
					
					if(eligiblePositions.length > 0) {
						r = UnityEngine.Random.Range(0, eligiblePositions.length);
						
						posAux = (Vector3)eligiblePositions[r];
						
						position = P((int) (room.originX + posAux.x), (int) (room.originY + posAux.y), 0);
						
						AddWorldObjectInstance(room, position, Quaternion.Euler(0, UnityEngine.Random.Range(0,360), 0), chosenOne, intAux, false, new Vector2(room.originX + posAux.x, room.originY + posAux.y));
						
						room.objectGrid[(int)posAux.x, (int)posAux.y] = 2;
						
						noTreasureRoom = true;
						
						
						eligiblePositions.RemoveAt(r);
					}
					
				}
				
				
				
				
				if(room.detailType.architectureType == ArchitectureType.Cellar) { //tables
					
					intAux = 1;
					
					chosenOne = room.detailType.objectsLarge[intAux];
					
					
					
					// Tables take objectsLarge entry 1 on wall spots and face the angle stored
					// with each spot.
					for(l = 0 ; l < p && eligiblePositionsA.length > 0 ; l++) {
						
						int wallIndex = UnityEngine.Random.Range(0, eligiblePositionsA.length);
						
						posAux = (Vector3)eligiblePositionsA[wallIndex];
						
						position = P((int) (room.originX + posAux.x), (int) (room.originY + posAux.y), 0);
						
						AddWorldObjectInstance(room, position, Quaternion.Euler(0, posAux.z, 0), chosenOne, intAux, false, new Vector2(room.originX + posAux.x, room.originY + posAux.y));
						
						room.objectGrid[(int)posAux.x, (int)posAux.y] = 2;
						
						
						eligiblePositionsA.RemoveAt(wallIndex);
						
					}
				}
				
				var bobPosOffset = new Vector3(0, 12.7f, -74);
				
				// Only slots 0 and 2 are read. Slot 0 places q objects from objectsLarge entry 0
				// on interior tiles with no rotation; slot 2 places r objects from objectsLarge
				// entry 2 on wall tiles at the wall angle.
				var cheyenne = new int[] {q, 0, r};
				
				for(i = 0 ; i <= 2 ; i += 2) {
						
					if(i == 0) {
						eligiblePositions = eligiblePositionsC;
						rotation = Quaternion.identity;
					}
					
					else eligiblePositions = eligiblePositionsA;
					
					
					for(l = 0 ; l < cheyenne[i] && eligiblePositions.length > 0 ; l++) {
					
					// s equals i, so the slot number also serves as the objectsLarge index.
					s = i;
						
						
						chosenOne = room.detailType.objectsLarge[s];
						
						r = UnityEngine.Random.Range(0, eligiblePositions.length);
						posAux = (Vector3)eligiblePositions[r];
						
						position = P((int) (room.originX + posAux.x), (int) (room.originY + posAux.y), 0);
						
						if(i == 2)
							rotation = Quaternion.Euler(0, posAux.z, 0);
						
						AddWorldObjectInstance(room, position, rotation, chosenOne, s, false, new Vector2(room.originX + posAux.x, room.originY + posAux.y));
						
						room.objectGrid[(int)posAux.x, (int)posAux.y] = 2;
						
						// Interior objects in a Cellar are set up by SetTable. With 30% chance, if
						// the tile at y-1 is marked 0 or 3, a medium object is added there, offset
						// by bobPosOffset and turned within about 22 degrees either way.
						if(i == 0 && room.detailType.architectureType == ArchitectureType.Cellar) {
							SetTable(floor, room, (WorldObjectInstance)room.worldObjectInstances[room.worldObjectInstances.length - 1]);
							
							if(posAux.y > 0 && UnityEngine.Random.value < 0.3f)
								if(room.objectGrid[(int)posAux.x, (int)(posAux.y - 1)] == 0 || room.objectGrid[(int)posAux.x, (int)(posAux.y - 1)] == 3) {
									
									chosenOne = room.detailType.objectsMedium[1];
									
									position = P((int) (room.originX + posAux.x), (int) (room.originY + posAux.y), 0);
									position += bobPosOffset;
									
									AddWorldObjectInstance(room, position, Quaternion.Euler(0, UnityEngine.Random.Range(-22,22), 0), chosenOne, 1, false, new Vector2(room.originX + posAux.x, room.originY + posAux.y - 1));
									
									room.objectGrid[(int)posAux.x, (int)(posAux.y - 1)] = 1;
								}
						}
                        else {

							// Every object not handled by the Cellar case above gets small objects
							// on its markers.
							for (int cl8 = 0; cl8 < chosenOne.sOMarkerAmount; cl8++)
								if (UnityEngine.Random.value < room.detailType.wOsSmallProbability)
								{

									if (room.detailType.objectsSmall.Length > 0)
										if (UnityEngine.Random.value < room.detailType.universalSmallProb)
										{
											s = UnityEngine.Random.Range(0, floor.type.smallWOsUniversal.Length);

											chosenOne2 = floor.type.smallWOsUniversal[s];
										}
										else
										{
											s = UnityEngine.Random.Range(0, room.detailType.objectsSmall.Length);

											chosenOne2 = room.detailType.objectsSmall[s];
										}

									else
									{
										s = UnityEngine.Random.Range(0, floor.type.smallWOsUniversal.Length);

										chosenOne2 = floor.type.smallWOsUniversal[s];
									}

									var subObject = new WorldObjectInstance();

									subObject.sizeBracket = 0;

									if (chosenOne2.layOnSidePlease)
										subObject.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 90);
									else
										subObject.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0);

									subObject.position = new Vector3(cl8, 0, 0);
									subObject.worldObject = chosenOne2;
									subObject.worldObjectIndex = s;

									((WorldObjectInstance)room.worldObjectInstances[room.worldObjectInstances.length - 1]).subObjects.Push(subObject);

								}
						}
						
						eligiblePositions.RemoveAt(r);
					}
				}
					
					// The same variant list as in the Library decides whether the extra objects
					// are added. One object type is chosen before the loop, so every extra object
					// in the room is the same kind.
					switch (variant) {
					case 1: case 3: case 4:
					case 7: case 11: case 13:
					case 14: 
						
						if(UnityEngine.Random.value < globalGameControls.explosiveBarrelsInRoomRate) {
									
									intAux = 9;
									
									chosenOne = floor.type.traps[intAux];
									boolAux = true; //true - treat as small
								}
								
								else {
									// The fallback is objectsLarge entry 3, or entry 1 in a
									// TortureChamber.
									intAux = 3; if(room.detailType.architectureType == ArchitectureType.TortureChamber) intAux = 1;
									
									chosenOne = room.detailType.objectsLarge[intAux];
									boolAux = false; //false - treat as large  
								}
								
					
					if(eligiblePositionsC.length > 0)
							eligiblePositions = eligiblePositionsC;
						else
							eligiblePositions = eligiblePositionsA;
					
					if(eligiblePositions.length > 0)
					for(l = 0 ; l < extraAmount && eligiblePositions.length > 0 ; l++) {
						
						r = UnityEngine.Random.Range(0, eligiblePositions.length);
						
						posAux = (Vector3)eligiblePositions[r];
						
						position = P((int) (room.originX + posAux.x), (int) (room.originY + posAux.y), 0);
						
						AddWorldObjectInstance(room, position, Quaternion.Euler(0, UnityEngine.Random.Range(0,360), 0), chosenOne, intAux, boolAux, new Vector2(room.originX + posAux.x, room.originY + posAux.y));
						
						// Extra objects mark their tile as 1 instead of the 2 used for large
						// furniture.
						room.objectGrid[(int)posAux.x, (int)posAux.y] = 1;
					
						
						eligiblePositions.RemoveAt(r);
					}
						break;
					}
				
				eligiblePositionsB.Clear();
				
				// Each wall entry is a Vector4: x, y and z give the world position and w gives the
				// Y rotation angle.
				eligiblePositions = EligibleMediumPositionsAtWalls(false, floor, room, false, false, false);
				
				for(l = 0 ; l < mediumAmt && eligiblePositions.length > 0 ; l++) {
					
					r = UnityEngine.Random.Range(0, eligiblePositions.length);
					
					// boolAux is true only for picks from the floor's universal medium list. A
					// room with no medium objects of its own always uses that list.
					if(room.detailType.objectsMedium.Length > 0)
					if(UnityEngine.Random.value < room.detailType.universalMediumProb) {
						intAux = UnityEngine.Random.Range(0, floor.type.mediumWOsUniversal.Length);
						chosenOne = floor.type.mediumWOsUniversal[intAux];
						boolAux = true;
					} else {
						intAux = UnityEngine.Random.Range(0, room.detailType.objectsMedium.Length);
						
						chosenOne = room.detailType.objectsMedium[intAux];
						boolAux = false;
					}
					
					else {
						intAux = UnityEngine.Random.Range(0, floor.type.mediumWOsUniversal.Length);
						chosenOne = floor.type.mediumWOsUniversal[intAux];
						boolAux = true;
					}
					
					
					
					position = new Vector3(((Vector4)eligiblePositions[r]).x, ((Vector4)eligiblePositions[r]).y, ((Vector4)eligiblePositions[r]).z);
				
					rotation = Quaternion.Euler(0, ((Vector4)eligiblePositions[r]).w, 0);
					
					AddWorldObjectInstance(room, position, rotation, chosenOne, intAux, boolAux, new Vector2(-1,-1));
					
					eligiblePositions.RemoveAt(r);
				}
				
				return true;
			}
			
			else if (room.detailType.architectureType == ArchitectureType.MasterRoom) {
				
				//first, get potential master spots
										
					var primeREs = GetMasterRoomPrimeREs(room);
						
						var masterLevel = 0;
						
						var mp = 0;
						
						// mp = 12 turns off the turret and fusebox setup. A floor below
						// turretMinFloor always disables it; otherwise any variant other than
						// SkullsOnly disables it with 75% chance.
						if (floor.number < globalGameControls.turretMinFloor)
							mp = 12;
						else
							if (room.gameplayVariant != Variant.SkullsOnly && UnityEngine.Random.value > 0.25f)
				mp = 12;
						
						UnityScript.Lang.Array remainingFuseboxes = null;
						
						if (mp == 0) {
							
							remainingFuseboxes = EligibleFuseboxPositionsMR(floor, room);
							
							// A floor with typeIndex 1 places two fuseboxes, so it needs at least
							// two positions. Any other floor needs one.
							if (remainingFuseboxes.length == 0 || floor.typeIndex == 1 && remainingFuseboxes.length <= 1)
				mp = 12;
						}
						
						eligiblePositions = new UnityScript.Lang.Array();
						
						// A spot is a 2x2 block starting at (i, l) whose four masterGrid values
						// are equal and where no cell has objectGrid 2. The position is raised by
						// that level times 50 and shifted 50 on x and z.
						for (i = 0 ; i < (int)(room.sizeX-1) ; i++)
							for (l = 0 ; l < (int)(room.sizeY-1) ; l++) {
								masterLevel = room.masterGrid[i,l];
								
								if (room.masterGrid[i,l + 1] != masterLevel)
									continue;
								
								if (room.masterGrid[i + 1,l + 1] != masterLevel)
									continue;
								
								if (room.masterGrid[i + 1,l] != masterLevel)
									continue;
								
								//OBJECT GRID!
								
								if (room.objectGrid[i,l] == 2) continue;
								if (room.objectGrid[i, l+1] == 2) continue;
								if (room.objectGrid[i + 1, l+1] == 2) continue;
								if (room.objectGrid[i + 1, l] == 2) continue;
								
								position = P(room.originX + i, room.originY + l, 0);
								
								position += new Vector3(50, masterLevel*50, 50);
								
								eligiblePositions.Push(position);
							}
							
						if (eligiblePositions.length > 0) 
						{
							
							// One turret from traps entry 6 is placed, or two when sizeX + sizeY
							// exceeds 6 and a second spot remains.
							if (mp == 0) {
								
								chosenOne = floor.type.traps[6];
								
								
									r = UnityEngine.Random.Range(0, eligiblePositions.length);
									
									position = (Vector3)eligiblePositions[r];
									
									AddWorldObjectInstance(room, position, Quaternion.identity, chosenOne, 6, true, new Vector2(-1,-1));
									
									mp++;
									
									eligiblePositions.RemoveAt(r);
									
									Vector3[] trapLinks = null;
									
									if(room.sizeX + room.sizeY > 6 && eligiblePositions.length > 0) {
										
									r = UnityEngine.Random.Range(0, eligiblePositions.length);
									
									position = (Vector3)eligiblePositions[r];
									
									AddWorldObjectInstance(room, position, Quaternion.identity, chosenOne, 6, true, new Vector2(-1,-1));
									
									mp++;
									
									eligiblePositions.RemoveAt(r);
									
									trapLinks = new Vector3[2];
									// Each link holds the room's arrayIndex and the index of a
									// turret just added to worldObjectInstances. Because the two
									// turrets were appended last, they sit at length - 2 and
									// length - 1.
									trapLinks[0] = new Vector3(room.arrayIndex, -1, room.worldObjectInstances.length - 2);
									trapLinks[1] = new Vector3(room.arrayIndex, -1, room.worldObjectInstances.length - 1);
									
									}
									else {
										
										trapLinks = new Vector3[1];
										
										trapLinks[0] = new Vector3(room.arrayIndex, -1, room.worldObjectInstances.length - 1);
									}
									
									// The fusebox, traps entry 10, takes the trapLinks so that it
									// refers to the turrets. Its height is raised by the
									// masterGrid level of its tile times 50.
									chosenOne = floor.type.traps[10];
									
									r = UnityEngine.Random.Range(0, remainingFuseboxes.length);
									
									p = (int)((Vector4)remainingFuseboxes[r]).x;
									
									l = (int)((Vector4)remainingFuseboxes[r]).y;
									
									position = P(room.originX+p, room.originY+l, 0);
									
									position.y += room.masterGrid[p,l] * 50;
									
									AddWorldObjectInstance(room, position, Quaternion.Euler(0, ((Vector4)remainingFuseboxes[r]).z, 0), chosenOne, 10, true, new Vector2(room.originX+p, room.originY+l), trapLinks);
									
									remainingFuseboxes.RemoveAt(r);
									
									// The second fusebox shares the same trapLinks. The length
									// check above guarantees a position is still left for it.
									if (floor.typeIndex == 1) {
									
										r = UnityEngine.Random.Range(0, remainingFuseboxes.length);
									
										p = (int)((Vector4)remainingFuseboxes[r]).x;
										
										l = (int)((Vector4)remainingFuseboxes[r]).y;
									
										position = P(room.originX+p, room.originY+l, 0);
										
										position.y += room.masterGrid[p,l] * 50;
										
										AddWorldObjectInstance(room, position, Quaternion.Euler(0, ((Vector4)remainingFuseboxes[r]).z, 0), chosenOne, 10, true, new Vector2(room.originX+p, room.originY+l), trapLinks);
										
									}
									
								}
								
								
								// Every remaining block gets a 60% roll, and none is removed. Per
								// block that gives 18% for traps entry 9, 42% for objectsLarge
								// entry 0 and 40% for nothing.
								for(i = 0 ; i < eligiblePositions.length ; i++)
									if (UnityEngine.Random.value < 0.6f) {
										if (UnityEngine.Random.value < 0.3f) {
											intAux = 9;
											
											chosenOne = floor.type.traps[intAux];
											boolAux = true; //small
										} else {
											intAux = 0;
												
											chosenOne = room.detailType.objectsLarge[intAux];
											boolAux = false; //large
										}
									
										position = (Vector3)eligiblePositions[i];
											
										AddWorldObjectInstance(room, position, Quaternion.identity, chosenOne, intAux, boolAux, new Vector2(-1,-1));
									}
						}
								 
								 // This wall list is shared by the chest fallback and by the
								 // medium objects below, so a spot taken by the chest is not
								 // reused.
								 eligiblePositions = EligibleMediumPositionsAtWalls(false, floor, room, true, false, false);
								 
								 //better spot amount check
								 if(!noTreasureRoom)
									if(eligiblePositions.length > 0 || primeREs.length > 0) {
										
										
										intAux = 0;
										
										chosenOne = floor.type.standardChest;
										
										// A chest on a primeREs position is turned 45 degrees. On a
										// wall spot it faces the spot's stored angle.
										if(primeREs.length > 0) {
											
											r = UnityEngine.Random.Range(0, primeREs.length);
											position = (Vector3)primeREs[r];
											
											AddWorldObjectInstance(room, position, Quaternion.Euler(0, 45, 0), chosenOne, intAux, false, new Vector2(-1,-1));
											
											primeREs.RemoveAt(r);
											
										}
										else {
										
											r = UnityEngine.Random.Range(0, eligiblePositions.length);
											position = new Vector3(((Vector4)eligiblePositions[r]).x, ((Vector4)eligiblePositions[r]).y, ((Vector4)eligiblePositions[r]).z);
											
											AddWorldObjectInstance(room, position, Quaternion.Euler(0, ((Vector4)eligiblePositions[r]).w, 0), chosenOne, intAux, false, new Vector2(-1,-1));
											
											eligiblePositions.RemoveAt(r);
										}
										
										
										noTreasureRoom = true;
									}
								
							// A loot crate takes one primeREs position if any are left after the chest.
							if(primeREs.length > 0) {
								
								intAux = 14;
								
								chosenOne = floor.type.shrines[intAux];
								
								r = UnityEngine.Random.Range(0, primeREs.length);
								
								position = (Vector3)primeREs[r];
								
								AddWorldObjectInstance(room, position, Quaternion.identity, chosenOne, intAux, true, new Vector2(-1,-1));
								
								primeREs.RemoveAt(r);
							}
							
							intAux = 1;
							
							chosenOne = floor.type.mediumWOsUniversal[intAux];
							
							
							// The count is the area divided by 9 and rounded: 5x5 gives 3 and 3x3
							// gives 1.
							int objectCount = Mathf.RoundToInt((room.sizeX*room.sizeY)*(1f/9));
							
							for(l = 0 ; (l < objectCount) && (eligiblePositions.length > 0) ; l++) {
								
								r = UnityEngine.Random.Range(0, eligiblePositions.length);
								
								position = new Vector3(((Vector4)eligiblePositions[r]).x, ((Vector4)eligiblePositions[r]).y, ((Vector4)eligiblePositions[r]).z);
				
								rotation = Quaternion.Euler(0, ((Vector4)eligiblePositions[r]).w, 0);
								
								AddWorldObjectInstance(room, position, rotation, chosenOne, intAux, true, new Vector2(-1,-1));
								
								eligiblePositions.RemoveAt(r);
							}
							
						
							p = 15;
							chosenOne = floor.type.traps[p];
							
							eligiblePositions = EligibleMediumPositionsAtWalls(true, floor, room, false, true, false);
							
							// traps entry 15 is placed 3 to 5 times when the sizes sum to 10,
							// since Range(-1, 2) returns -1, 0 or 1. It is placed 3 times for a
							// sum of 8 and once otherwise.
							if(room.sizeX + room.sizeY == 10)
								objectCount = 4 + UnityEngine.Random.Range(-1, 2);
							else if(room.sizeX + room.sizeY == 8)
								objectCount = 3;
							else objectCount = 1;
							
							for(i = 0 ; (i < objectCount) && (eligiblePositions.length > 0) ; i++) {
								r = UnityEngine.Random.Range(0, eligiblePositions.length);
								
								
								
								position = new Vector3(((Vector4)eligiblePositions[r]).x, ((Vector4)eligiblePositions[r]).y, ((Vector4)eligiblePositions[r]).z);
					
								rotation = Quaternion.Euler(0, ((Vector4)eligiblePositions[r]).w, 0);
								
								AddWorldObjectInstance(room, position, rotation, chosenOne, p, true, new Vector2(-1,-1));
								
								eligiblePositions.RemoveAt(r);
							}
					
							eligiblePositions = EligibleMediumPositionsAtWalls(false, floor, room, false, false, true);
							
							// The final medium fill uses about two ninths of the area: a 4x4 room
							// gives round(3.56) = 4.
							int ij = Mathf.RoundToInt((float)(room.sizeX * room.sizeY) * 0.22222f);
							
							AddMediumWOIsAtPositions(floor, room, eligiblePositions, ij);
								
							return true;
		}
		
		
		else return false;
							
		}
	}
	}

}
