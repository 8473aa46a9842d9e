/*
 * Builds the layout data for special rooms and passages on a level grid. It reads tile codes from
 * floor.grid, room indices from floor.indexGrid and the wall layers upperGrid, groundLevelGrid and
 * slopeGrid, and writes results back into Room fields (miniMaze, extraGrid, objectGrid),
 * floor.secretPassageGrid or caller-supplied Arrays. The Is…Here and IsRoom… checks return -1 or
 * false on a miss, so callers can probe coordinates freely. Random choices use Unity's Random, and
 * the rates come from globalGameControls through GetGameControlsValue.
 */
using UnityEngine;
using UnityScript.Lang;

public partial class WorldFunctions : MonoBehaviour {

/// <summary>
/// Looks up a tuning rate by property name on globalGameControls at runtime and converts it to
/// float. Each call repeats the lookup, so a rate can be read several times in one decision.
/// </summary>
private float GetGameControlsValue(string valueName) {
	return System.Convert.ToSingle(UnityRuntimeServices.GetProperty(globalGameControls, valueName));
}

/// <summary>
/// Fills array with the shaft's route and returns false only when every corner has an entrance.
/// Layout: [entrance direction, first step 0/1, one turn code per level 2..height, exit direction],
/// so height 3 gives 5 entries. Example: entrance 90, not compromised, pushes 0 and moves to 180;
/// turn rolls 1 then 3 give 270, then 450 wrapped to 90; result [90,0,1,3,90].
/// </summary>
public virtual bool CreateBoardShaft(Floor floor, Room room, int height, Array array, bool entrancesDontMatter) {
	
	int shaftEntranceDir = 0;
	int downwardsDir;

	bool shaftCompromised = false;
	int nextShaftDir;
	
	// Assumes a 3x3 footprint: offsets 0 and 2 are the four corners, tried in the order top-left
	// (0), top-right (90), bottom-right (180), bottom-left (270). The first corner with no
	// entrance or secret entrance nearby is taken. If the next corner in that order is also free,
	// shaftCompromised is set. When entrancesDontMatter is true, direction stays 0 and the shaft
	// is never compromised.
	if(!entrancesDontMatter) {
		if(!EntranceNear(room.originX, room.originY + 2, floor)
		&& !TileIsNearSecretEntrance(floor, room.originX, room.originY + 2)) {
			shaftEntranceDir = 0;
			if(!EntranceNear(room.originX + 2, room.originY + 2, floor)
			&& !TileIsNearSecretEntrance(floor, room.originX + 2, room.originY + 2)) {
				shaftCompromised = true;
			}
			
		} else if(!EntranceNear(room.originX + 2, room.originY + 2, floor)
			&& !TileIsNearSecretEntrance(floor, room.originX + 2, room.originY + 2)) {
				shaftEntranceDir = 90;
				if(!EntranceNear(room.originX + 2, room.originY, floor)
				&& !TileIsNearSecretEntrance(floor, room.originX + 2, room.originY)){
					shaftCompromised = true;
				}
			
		} else if(!EntranceNear(room.originX + 2, room.originY, floor)
			&& !TileIsNearSecretEntrance(floor, room.originX + 2, room.originY)) {
			shaftEntranceDir = 180;
			if(!EntranceNear(room.originX, room.originY, floor)
			&& !TileIsNearSecretEntrance(floor, room.originX, room.originY)){
					shaftCompromised = true;
			}
			
		} else if(!EntranceNear(room.originX, room.originY, floor)
			&& !TileIsNearSecretEntrance(floor, room.originX, room.originY)) {
			shaftEntranceDir = 270;
			if(!EntranceNear(room.originX, room.originY + 2, floor)
			&& !TileIsNearSecretEntrance(floor, room.originX, room.originY + 2)) {
				shaftCompromised = true;
			}

		} else {
			// No usable corner exists, so the whole floor is flagged for regeneration rather than
			// placing the shaft.
			rerollFloorGlobal = true;
			print("TRIED CREATING BOARD SHAFT BUT FOUND ENTRANCES IN ALL CORNERS! REROLLING ENTIRE FLOOR LOL");
			return false;
		}
		
	}
	
	nextShaftDir = shaftEntranceDir;
	
	array.Push(shaftEntranceDir);
	
	// A compromised shaft picks its first step at random. Code 0 rotates the heading 90 degrees,
	// code 1 rotates it 180. Otherwise the step is always 0.
	if(shaftCompromised) {
		if(Random.value < 0.5f) {
			//down first
			array.Push(0);
			downwardsDir = (int)Mathf.Repeat(nextShaftDir + 90, 360);
			nextShaftDir = downwardsDir;
		} else {
			
			array.Push(1);
			downwardsDir = (int)Mathf.Repeat(nextShaftDir + 180, 360);
			nextShaftDir = downwardsDir;
		}
		
	} else {
		array.Push(0);
		downwardsDir = (int)Mathf.Repeat(nextShaftDir + 90, 360);
		nextShaftDir = downwardsDir;
	}
	
	int shaftTurnTo;
	
	// Random.Range with ints excludes 4, so codes 0-2 (three in four) rotate the heading by 90 and
	// code 3 rotates it by 180. Mathf.Repeat keeps the heading within 0..359.
	for(int i = 2; i < height + 1; i ++) {
		shaftTurnTo = Random.Range(0, 4);
		
		if(shaftTurnTo != 3) {//right turn
			nextShaftDir = (int)Mathf.Repeat(nextShaftDir + 90, 360);
		} else {//go straight
			nextShaftDir = (int)Mathf.Repeat(nextShaftDir + 180, 360);
		}
		
		array.Push(shaftTurnTo);
	}
	
	// The last heading after all turns is stored as the exit direction.
	array.Push(nextShaftDir);
	
	return true;
}

/// <summary>
/// Requires x and y within 1..length-1 (column and row 0 are rejected) and the whole sizeX by sizeY
/// footprint inside the grid. Then every tile must be free of walls, nubs, slopes and chasms (code
/// 10). A room tile (code 3) passes only if its room is a Cave.
/// </summary>
public virtual bool IsRoomForSideShaft(Floor floor, int x, int y, int sizeX, int sizeY) {
	if(x >= floor.grid.GetLength(0) || x <= 0) {
		return false;
	} else if(y >= floor.grid.GetLength(1) || y <= 0) {
		return false;
	} else if(x + sizeX - 1 >= floor.grid.GetLength(0)) {
		return false;
	} else if(y + sizeY - 1 >= floor.grid.GetLength(1)) {
		return false;
	}
	
	Room roomCheck;
	for(int i = 0; i < sizeX; i ++) {
		for(int j = 0; j < sizeY; j ++) {
			
			//if there is any wall here then this tile can not be considered for a shaft entrance
			if(upperGrid[x + i, y + j] > 0) {
				return false;
			} else if(groundLevelGrid[x + i, y + j] > 0) {//no walls, not even nubs
				return false;
			} else if(slopeGrid[x + i, y + j] > 0) {//no slopes or high walls
				return false;
			} else if(floor.grid[x + i, y + j] == 10) {//no chasms
				return false;
			} else if(floor.grid[x + i, y + j] == 3) {
				roomCheck = floor.rooms[floor.indexGrid[x + i, y + j]];
				if(roomCheck.detailType.architectureType != ArchitectureType.Cave) {//no rooms, unless it's a gargoyle cave
					return false;	
				}
			}
		}
	}
	return true;
}

/// <summary>
/// Returns the room's arrayIndex only when (x,y) is exactly the origin of a TortureChamber or
/// MiniMaze room that is 3x5 (longNotWide) or 5x3, that is not one of the skull variants, and whose
/// origin has no upper wall. Every other case returns -1. The size-sum test of 8 rejects other
/// sizes before the exact shape is checked.
/// </summary>
public virtual int Is3x5GrateroomableHere(Floor floor, int x, int y, bool longNotWide) {
	if(x >= floor.grid.GetLength(0) || x <= 0) {
		return -1;
	} else if(y >= floor.grid.GetLength(1) || y <= 0) {
		return -1;
	} else if(upperGrid[x, y] > 0) {//no walls
		return -1;
	} else if(floor.grid[x, y] == 3) {
		Room roomCheck = floor.rooms[floor.indexGrid[x,y]];
		if(roomCheck.gameplayVariant == Variant.MageAndSkulls
		|| roomCheck.gameplayVariant == Variant.MeleeAndSkulls
		|| roomCheck.gameplayVariant == Variant.TurretsAndSkulls
		||roomCheck.gameplayVariant == Variant.SkullsOnly) {
			return -1;	
		} else if(roomCheck.originX != x
				  || roomCheck.originY != y
				  || (roomCheck.sizeX + roomCheck.sizeY) != 8) {
			return -1;
		} else {
			
			if(longNotWide) {
				if(roomCheck.sizeX != 3 || roomCheck.sizeY != 5) {//must be 3 x ,  5 y
					return -1;
				}
			} else {
				if(roomCheck.sizeX != 5 || roomCheck.sizeY != 3) {//must be 5 x , 3 y
					return -1;
				}
			}
			
			if(roomCheck.detailType.architectureType != ArchitectureType.TortureChamber
			&& roomCheck.detailType.architectureType != ArchitectureType.MiniMaze) {
				return -1;
			}
			
			return roomCheck.arrayIndex;
		}
		
	}
	
	return -1;
}

/// <summary>
/// Returns the arrayIndex of a SpikesRoom whose origin is (x,y) and whose sizes sum to 6, as a 3x3
/// room does. The room must also have an empty or null auxArray and targetWalkerThrough set.
/// Otherwise it returns -1.
/// </summary>
public virtual int Is3x3EnclaveSpikesRoomHere(Floor floor, int x, int y) {
	if(x >= floor.grid.GetLength(0) || x <= 0) {
		return -1;
	} else if(y >= floor.grid.GetLength(1) || y <= 0) {
		return -1;
	} else if(floor.grid[x, y] == 3) {
		Room roomCheck = floor.rooms[floor.indexGrid[x,y]];
		if(roomCheck.originX != x
		|| roomCheck.originY != y) {
			return -1;
		} else if(roomCheck.detailType.architectureType != ArchitectureType.SpikesRoom
				  || (roomCheck.sizeX + roomCheck.sizeY) != 6) {
			return -1;
		} else if(roomCheck.auxArray != null
					&& roomCheck.auxArray.length > 0){
			return -1;
		} else if(!roomCheck.targetWalkerThrough) {
			return -1;
		}
		
		return roomCheck.arrayIndex;
	}
	
	return -1;
	
}

/// <summary>
/// Writes the chamber's feature flags into room.miniMaze, using a layout that depends on the size
/// sum. Only the big layout returns (2,2); the other layouts return (-1,-1).
/// </summary>
public virtual Vector2 CreateCeremonialChamber(Floor floor, Room room, bool isTreasureRoom) {

	Vector2 altarRoomCoordinatesForTargetHelp = new Vector2(-1, -1);
	
	bool hasWater;
	
	// Size sum 8 (3x5 or 5x3). miniMaze[0,3] holds the water flag and miniMaze[0,0..2] hold one
	// lava-spout flag per lane. Each spout also writes 2 into objectGrid at the lane's interior
	// cell, running along y when sizeX is 3 and along x otherwise. For example, lane 2 of a 3-wide
	// room writes objectGrid[1,3].
	if(room.sizeX + room.sizeY == 8) {//switch room
		
		hasWater = Random.value < GetGameControlsValue("cCLaneIsWaterRate");
		room.miniMaze = new bool[1, 4];
		
		room.miniMaze[0, 3] = hasWater;
		
		for(int switchWaterLavaIndex = 0; switchWaterLavaIndex < 3; switchWaterLavaIndex ++) {
			if(Random.value < GetGameControlsValue("cCLaneLavaSpoutRate")) {
				
				room.miniMaze[0, switchWaterLavaIndex] = true;	
				if(room.sizeX == 3) {	
					room.objectGrid[1, 1 + switchWaterLavaIndex] = 2;
				} else {
					room.objectGrid[1 + switchWaterLavaIndex, 1] = 2;
				}
			} else {
				
				room.miniMaze[0, switchWaterLavaIndex] = false;
			}
		}
	} else if(room.sizeY + room.sizeX == 6) {//small room
		hasWater = Random.value < GetGameControlsValue("cCSmallIsWaterRate");
		room.miniMaze = new bool[1, 1];
		room.miniMaze[0, 0] = hasWater;
		
	} else {//big room
		hasWater = Random.value < GetGameControlsValue("cCBigIsWaterRate");
		// Big layout: miniMaze[0..1,0..1] are four bar gates, [0,2] is water and [1,2] is the
		// middle bar. Treasure rooms never roll gates, so their four gate flags stay false.
		room.miniMaze = new bool[2, 3];
		room.miniMaze[0, 2] = hasWater;
		
		int barAmount = 0;//no bars, maximum 4
		
		for(int gateX = 0; gateX < 2; gateX ++) {
			for(int gateY = 0; gateY < 2; gateY ++) {
				
				if(!isTreasureRoom) {
					room.miniMaze[gateX, gateY] = Random.value < GetGameControlsValue("cCScreenRate")
												  && barAmount < 4;
					
					if(room.miniMaze[gateX, gateY]) {
						barAmount ++;
					}
					
				}
			}
		}
		
		// [1,2] is only ever set here, so non-treasure big rooms always leave it false.
		if(isTreasureRoom) {//closed treasure room always has a bar in the middle that you need to open
			room.miniMaze[1,2] = true;
		}
		
		altarRoomCoordinatesForTargetHelp = new Vector2(2,2);
	}
	
	return altarRoomCoordinatesForTargetHelp;
}

/// <summary>
/// Digs a straight secret passage from a code-4 tile beside the exit tile to a tile that borders
/// another room. It records the result in floor.secretPassageGrid and returns false whenever no
/// valid run is found.
/// </summary>
public virtual bool CreateSecretPassageCellBlock(int exitX, int exitY, Floor floor) {

	int indexExit = floor.indexGrid[exitX, exitY];
	
	Vector3 actualEntrance;
	
	Array allPossibleEntrances = new Array();
	
	print("Attempting to create a secret passage (CellBlock)");
	
	// Candidate start tiles are the exit's code-4 neighbours. Their z codes record which side of
	// the exit they lie on: 9 above, 10 right, 7 below, 8 left.
	if(floor.grid[exitX, exitY + 1] == 4) {
		allPossibleEntrances.Push(new Vector3(exitX, exitY + 1, 9));
	}
	if(floor.grid[exitX + 1, exitY] == 4) {
		allPossibleEntrances.Push(new Vector3(exitX + 1, exitY, 10));
	}
	if(floor.grid[exitX, exitY - 1] == 4) {
		allPossibleEntrances.Push(new Vector3(exitX, exitY - 1, 7));
	}
	if(floor.grid[exitX - 1, exitY] == 4) {
		allPossibleEntrances.Push(new Vector3(exitX - 1, exitY, 8));
	}
	
	actualEntrance = (Vector3)allPossibleEntrances[Random.Range(0, allPossibleEntrances.length)];
	
	
	// Only directions perpendicular to the exit-to-start step are allowed. A start above or below
	// the exit (z 9 or 7) may run left or right, and one to the side may run up or down. This
	// leaves at most two directions, which matches the two-slot arrays below.
	Array allPossibleDirections = new Array();
	
	if(!(actualEntrance.y >= floor.grid.GetLength(1) - 1)) {
		if(floor.grid[(int)actualEntrance.x, (int)(actualEntrance.y + 1)] == 4
			&& actualEntrance.z != 9
			&& actualEntrance.z != 7) {
				allPossibleDirections.Push(new Vector2(0, 1));
		}
	}
	
	if(actualEntrance.x < floor.grid.GetLength(0) - 1) {
		if(floor.grid[(int)(actualEntrance.x + 1), (int)actualEntrance.y] == 4
			&& actualEntrance.z != 8
			&& actualEntrance.z != 10) {
				allPossibleDirections.Push(new Vector2(1, 0));
		}
	}
	
	if(actualEntrance.y > 0) {
		
		if(floor.grid[(int)actualEntrance.x, (int)(actualEntrance.y - 1)] == 4
			&& actualEntrance.z != 9
			&& actualEntrance.z != 7) {
				allPossibleDirections.Push(new Vector2(0, -1));
		}
	}

	if(actualEntrance.x > 0) {
		if(floor.grid[(int)(actualEntrance.x - 1), (int)actualEntrance.y] == 4
			&& actualEntrance.z != 8
			&& actualEntrance.z != 10) {
				allPossibleDirections.Push(new Vector2(-1, 0));
		}
	}
	if(allPossibleDirections.length == 0) {

		return false;
	}
	
	int maximumTry;
	int currentTry;
	int tryXCoord;
	int tryYCoord;
	Vector2 tryDirection;
	
	Array[] allValidEntranceStarts = new Array[2];
	allValidEntranceStarts[0] = new Array();
	allValidEntranceStarts[1] = new Array();
	
	Array[] actualStuffVectors = new Array[2];
	actualStuffVectors[0] = new Array();
	actualStuffVectors[1] = new Array();

	// Swapping the components gives the axis perpendicular to the run. Both allowed directions
	// share one axis, so the first one serves for both, and the sign does not matter because both
	// sides are tested. Example: run (1,0) gives (0,1), so tiles above and below each step are
	// checked.
	Vector2 actualDirectionBackup = new Vector2(((Vector2)allPossibleDirections[0]).y, ((Vector2)allPossibleDirections[0]).x);
	
	for(int directionIndex = 0; directionIndex < allPossibleDirections.length; directionIndex ++) {

		maximumTry = 100;
		
		tryDirection = (Vector2)allPossibleDirections[directionIndex];
		
		if(tryDirection.x == 0 && tryDirection.y == 0) {
			//should not happen
			print("Something went wrong when attempting to create a secret passage.");
			return false;
		}
		
		currentTry = 1;
		// Steps outward up to 99 tiles, staying strictly inside the border. It stops before a tile
		// whose next tile along the run is not code 4, or which has an upper wall of 1. Each step
		// records any side tile that is a room tile (code 3), belongs to a room other than the
		// exit's, and passes TileWorksForSPEntrance, as (step x, step y, room x, room y).
		while(currentTry < maximumTry) {
			
			tryXCoord = (int)(actualEntrance.x + (tryDirection.x * currentTry));
			tryYCoord = (int)(actualEntrance.y + (tryDirection.y * currentTry));
			
			if(tryXCoord > 0 && tryXCoord < floor.grid.GetLength(0) - 1) {
				if(tryYCoord > 0 && tryYCoord < floor.grid.GetLength(1) - 1) {

					
					if(floor.grid[(int)(tryXCoord + tryDirection.x), (int)(tryYCoord + tryDirection.y)] == 4
					   && upperGrid[tryXCoord, tryYCoord] != 1) {
						
						if(floor.grid[(int)(tryXCoord + actualDirectionBackup.x), (int)(tryYCoord + actualDirectionBackup.y)] == 3
						&& floor.indexGrid[(int)(tryXCoord + actualDirectionBackup.x), (int)(tryYCoord + actualDirectionBackup.y)] != indexExit
						&& TileWorksForSPEntrance(floor, (int)(tryXCoord + actualDirectionBackup.x), (int)(tryYCoord + actualDirectionBackup.y))) {
							allValidEntranceStarts[directionIndex].Push(new Vector4(tryXCoord, tryYCoord,
													tryXCoord + actualDirectionBackup.x,  tryYCoord + actualDirectionBackup.y));
						}
						
						
						if(floor.grid[(int)(tryXCoord - actualDirectionBackup.x), (int)(tryYCoord - actualDirectionBackup.y)] == 3
						&& floor.indexGrid[(int)(tryXCoord - actualDirectionBackup.x), (int)(tryYCoord - actualDirectionBackup.y)] != indexExit
						&& TileWorksForSPEntrance(floor, (int)(tryXCoord - actualDirectionBackup.x), (int)(tryYCoord - actualDirectionBackup.y))) {
							allValidEntranceStarts[directionIndex].Push(new Vector4(tryXCoord, tryYCoord,
													tryXCoord - actualDirectionBackup.x,  tryYCoord - actualDirectionBackup.y));
						}
						
						actualStuffVectors[directionIndex].Push(new Vector2(tryXCoord, tryYCoord));
					
					} else {
						break;
					}
				} else {
					break;
				}
			} else {
				break;
			}
			currentTry ++;
		}
	}
	
	bool finalEntrance;
	
	Vector4 finalEntranceVector = Vector4.zero; 				//x, y is ENTRANCE. z, w is from the real room
	
	// Index 0 and 1 are simply the first and second allowed direction. When both found targets,
	// one list is picked at random, then a random target within it.
	bool possibleEntrancesW = allValidEntranceStarts[0].length > 0;
	bool possibleEntrancesE = allValidEntranceStarts[1].length > 0;
	
	int entranceChosen;
	
	
	Vector2 dirActual = Vector2.zero;
						
	if(possibleEntrancesW && possibleEntrancesE) {
		entranceChosen = Random.Range(0, 2);
		
		finalEntrance = true;
		
		finalEntranceVector = (Vector4)allValidEntranceStarts[entranceChosen][Random.Range(0, allValidEntranceStarts[entranceChosen].length)];
		
	} else if(possibleEntrancesW) {
		
		finalEntrance = true;
		
		finalEntranceVector = (Vector4)allValidEntranceStarts[0][Random.Range(0, allValidEntranceStarts[0].length)];
		
	} else if(possibleEntrancesE) {
		
		finalEntrance = true;
		
		finalEntranceVector = (Vector4)allValidEntranceStarts[1][Random.Range(0, allValidEntranceStarts[1].length)];
		
	} else {
		finalEntrance = false;
	}
	
	
	if(!finalEntrance) {
		return false;
	}
	

	//direction
	if(finalEntranceVector.x != actualEntrance.x) {
		//x
		if(finalEntranceVector.x > actualEntrance.x) {
			dirActual = new Vector2(1, 0);
		} else {
			dirActual = new Vector2(-1, 0);
		}
		
	} else {
		//y
		if(finalEntranceVector.y > actualEntrance.y) {
			dirActual = new Vector2(0, 1);
		} else {
			dirActual = new Vector2(0, -1);
		}
	}
	
	if(dirActual.x == 0 && dirActual.y == 0) {
		print("no actual direction");
		return false;
	}
	
	// The start tile keeps its side code (7-10) so the passage knows where it joins the exit.
	floor.secretPassageGrid[(int)actualEntrance.x, (int)actualEntrance.y] = (int)actualEntrance.z;
	
	int xN = -1;
	int yN = -1;
	
	int maximumTryCote;
	
	int minusCounter = 0;
	
	if(dirActual.x != 0) {
		yN = (int)actualEntrance.y;
		
		xN = (int)(actualEntrance.x + dirActual.x);
		maximumTryCote = 100;
		// Marks every tile from just past the start up to, but not including, the target: 6 on
		// horizontal runs and 5 on vertical ones. The 210-step counter and the grid checks end the
		// attempt with false instead of looping on.
		while(Mathf.Abs(xN) < maximumTryCote
			  && (xN != finalEntranceVector.x || yN != finalEntranceVector.y)) {
		
			minusCounter += 1;
			if(minusCounter > 210) {
				print("CreateSecretPassageCellBlock almost did an infinite loop - xs: " + xN + " | ys: " + yN +  "  ,  exitActual: " + actualEntrance
					  + "  ,  actualEntrance: " + finalEntranceVector + "  ,  actualDirection: " + dirActual);
				return false;
			}
			if(xN < 0 || xN > floor.grid.GetLength(0)) {
				print("end of grid x");
				return false;
			}
			
			floor.secretPassageGrid[xN, yN] = 6;
			xN = (int)(xN + dirActual.x);
		}
	} else {
		xN = (int)actualEntrance.x;
		
		yN = (int)(actualEntrance.y + dirActual.y);
		maximumTryCote = 100;
		while(Mathf.Abs(yN) < maximumTryCote
			  && (xN != finalEntranceVector.x
			  || yN != finalEntranceVector.y)) {		
			minusCounter += 1;
			if(minusCounter > 210) {
				print("CreateSecretPassageCellBlock almost did an infinite loop - xs: " + xN + " | ys: " + yN +  "  ,  exitActual: " + actualEntrance
					  + "  ,  actualEntrance: " + finalEntranceVector + "  ,  actualDirection: " + dirActual);
				return false;
			}
			if(yN < 0 || yN > floor.grid.GetLength(1) ) {
				print("end of grid y");
				return false;
			}
			
			floor.secretPassageGrid[xN, yN] = 5;
			yN = (int)(yN + dirActual.y);
		}
	}
	
	print("xs: " + xN + " | ys: " + yN +  "  ,  exitActual: " + actualEntrance
					  + "  ,  actualEntrance: " + finalEntranceVector);
	
	// The target tile is coded by the side its room lies on: 2 for +x, 4 for -x, 1 for +y, 3 for
	// -y. Example: target (5,7) with room tile (6,7) gets 2.
	if(finalEntranceVector.z != finalEntranceVector.x) {
			if(finalEntranceVector.z > finalEntranceVector.x)  {
				floor.secretPassageGrid[(int)finalEntranceVector.x, (int)finalEntranceVector.y] = 2;
			} else {
				floor.secretPassageGrid[(int)finalEntranceVector.x, (int)finalEntranceVector.y] = 4;
			}
	} else {
		if(finalEntranceVector.w > finalEntranceVector.y)  {
			floor.secretPassageGrid[(int)finalEntranceVector.x, (int)finalEntranceVector.y] = 1;
		} else {
			floor.secretPassageGrid[(int)finalEntranceVector.x, (int)finalEntranceVector.y] = 3;
		}
	}
	
	Vector2 rkdir = new Vector2(finalEntranceVector.z, finalEntranceVector.w);
	
	// The room tile and the exit are queued for clearing later, and the exit is marked 11 in the
	// passage grid.
	tilesToClearInTheEnd.Push(new Vector3(rkdir.x, rkdir.y, 0));
	
	tilesToClearInTheEnd.Push(new Vector3(exitX, exitY, 0));
	
	floor.secretPassageGrid[exitX, exitY] = 11;
	
	hasSecretPassageAlready = true;
	
	print("Made secret passage.");
	
	return true;

}
/// <summary>
/// Decides whether a room tile may open onto a secret passage. Caves never qualify. Chasm rooms
/// qualify only where groundLevelGrid is 0. Altar rooms qualify only at tiles whose absolute x and
/// y are both odd. Master rooms exclude tiles set in masterGrid or masterStairsGrid, indexed
/// relative to the room origin. All other rooms qualify.
/// </summary>
public virtual bool TileWorksForSPEntrance(Floor floor, int x, int y) {
	
	Room room = floor.rooms[floor.indexGrid[x, y]];

	if(room.detailType.architectureType == ArchitectureType.Cave) {
		return false;
	}
	
	if(room.detailType.architectureType == ArchitectureType.Chasms) {
		return groundLevelGrid[x, y] == 0;
	}
	
	if(room.detailType.architectureType == ArchitectureType.AltarRoom) {
		return x % 2 == 1 && y % 2 == 1;
	}
	
	if(room.detailType.architectureType == ArchitectureType.MasterRoom) {//stairs of master room are too narrow
		
		if(room.masterGrid[x - room.originX, y - room.originY] != 0 
		|| room.masterStairsGrid[x - room.originX, y - room.originY] != 0) {
			return false;
		}
	}
	
	return true;
}

/// <summary>
/// Fills extraGrid with pairs of vertically adjacent side-wall cells. x is 1 on the first cell and
/// 2 on its partner, and y is the row offset from each cell to the other. Example: pairing row 3
/// downward stores (1,-1) at row 3 and (2,1) at row 2. It then returns one side-wall cell to lock.
/// </summary>
public virtual Vector2 CreateCellBlock(Floor floor, Room room, int[,] objectGrid) {
	
	room.extraGrid = new Vector2[room.sizeX, room.sizeY];
	room.miniMaze = new bool[room.sizeX, room.sizeY];
	
	int isThisSquarableWood = Random.Range(0, 
														Mathf.RoundToInt(room.sizeY * 0.666f));
	
	int n;
	
	int x;

	float barsPercentage;
	
	barsPercentage = 0.30f;
	
	//wood only in side walls!
	for(n = room.originY + 1; n < room.originY + room.sizeY - 1; n ++) {
		x = room.originX;
		if(!EntranceNear(x, n, floor)) {
			
			if(room.extraGrid[x - room.originX, n - room.originY].x <= 0) {
				
				if(!EntranceNear(x, n - 1, floor)
				&& room.extraGrid[x - room.originX, n -1 - room.originY].x <= 0) {//down
						
					if(Random.value < barsPercentage) {
					
						room.extraGrid[x - room.originX, n - room.originY] = new Vector2(1, -1);
						room.extraGrid[x - room.originX, n -1 - room.originY] = new Vector2(2, 1);
					}
				} else {
					if(!EntranceNear(x, n + 1, floor)) {//up
						if(room.extraGrid[x - room.originX, n +1 - room.originY].x <= 0) {
							if(Random.value < barsPercentage) {
								room.extraGrid[x - room.originX, n - room.originY] = new Vector2(1, 1);
								room.extraGrid[x - room.originX, n +1 - room.originY] = new Vector2(2, -1);
							}
						}
					}
				}
			}
		}
		
		x = room.originX + room.sizeX - 1;
		if(!EntranceNear(x, n, floor)) {
			
			if(room.extraGrid[x - room.originX, n - room.originY].x <= 0) {
				
				if(!EntranceNear(x, n - 1, floor)
				&& room.extraGrid[x - room.originX, n -1 - room.originY].x <= 0) {//down
						
					if(Random.value < barsPercentage) {
					
						room.extraGrid[x - room.originX, n - room.originY] = new Vector2(1, -1);
						room.extraGrid[x - room.originX, n -1 - room.originY] = new Vector2(2, 1);
					}
				} else {
					if(!EntranceNear(x, n + 1, floor)) {//up
						if(room.extraGrid[x - room.originX, n +1 - room.originY].x <= 0) {
							if(Random.value < barsPercentage) {
								room.extraGrid[x - room.originX, n - room.originY] = new Vector2(1, 1);
								room.extraGrid[x - room.originX, n +1 - room.originY] = new Vector2(2, -1);
							}
						}
					}
				}
			}
		}
	}
	
	Array prioritaryLockedDoors = new Array();
	
	// Every cell of both side columns that is not near an entrance gets object code 2 and becomes
	// a lock candidate.
	for(n = 0; n < room.sizeY; n ++) {
		if(!EntranceNear(room.originX, room.originY + n, floor)) {
			objectGrid[0, n] = 2;
			
			prioritaryLockedDoors.Push(new Vector2(0, n));
		}
		if(!EntranceNear(room.originX + room.sizeX - 1, room.originY + n, floor)) {
			objectGrid[room.sizeX - 1, n] = 2;
			
			prioritaryLockedDoors.Push(new Vector2(room.sizeX - 1, n));
		}
	}
	
	Array availableLockedDoors = new Array();
	
	//choose which door must be the locked one
	for(int posAvail = 0; posAvail < prioritaryLockedDoors.length; posAvail ++) {
		if(room.extraGrid[(int)((Vector2)prioritaryLockedDoors[posAvail]).x, (int)((Vector2)prioritaryLockedDoors[posAvail]).y].x == 2) {
			availableLockedDoors.Push(prioritaryLockedDoors[posAvail]);
		}
	}
	
	return availableLockedDoors.length != 0 ? (Vector2)availableLockedDoors[Random.Range(0, availableLockedDoors.length)]
				: (Vector2)prioritaryLockedDoors[Random.Range(0, prioritaryLockedDoors.length)];
}

/// <summary>
/// For a paired cell, returns its partner by following the stored offset: y of 1 goes one row up,
/// anything else one row down. Unpaired cells are returned unchanged. Example: (0,2) holding (2,1)
/// returns (0,3).
/// </summary>
public virtual Vector2 GetCellDoorToBeLocked(Room room, Vector2 pRE) {
	if(room.extraGrid[(int)pRE.x, (int)pRE.y].x > 0) {
		return room.extraGrid[(int)pRE.x, (int)pRE.y].y != 1 ? new Vector2(pRE.x, pRE.y - 1) : new Vector2(pRE.x, pRE.y + 1);
	}
	return pRE;
}

/// <summary>
/// Lists cobweb spots as (x, y, angle). Each interior grid corner appears twice, at 0 and 90. The
/// left edge adds x=0 at 0 and the bottom edge adds y=0 at 90. A 3x3 room gives 8+2+2 = 12 entries.
/// </summary>
public virtual Array GetCobwebLocations(Room room) {
	Array ret = new Array();
	
	for(int i = 1; i < room.sizeX; i ++) {
		for(int j = 1; j < room.sizeY; j ++) {
			ret.Push(new Vector3(i, j, 0));
			ret.Push(new Vector3(i, j, 90));
		}
	}
	for(int k = 1; k < room.sizeY; k ++) {
		ret.Push(new Vector3(0, k, 0));
	}
	
	for(int k2 = 1; k2 < room.sizeX; k2 ++) {
		ret.Push(new Vector3(k2, 0, 90));
	}
	
	return ret;
}

/// <summary>
/// Collects the yaw toward each neighbour that is tile code 3 or 5, then picks one at random. The
/// tile must have at least one such neighbour and must not lie on the grid border, since neighbours
/// are indexed without bounds checks.
/// </summary>
public virtual Quaternion GetAltarRotation(Floor floor, int x, int y) {

	Array availableDirs = new Array();
	
	if(floor.grid[x, y + 1] == 3
	|| floor.grid[x, y + 1] == 5) {
		availableDirs.Push(0);
	} 
	if(floor.grid[x + 1, y] == 3
	|| floor.grid[x + 1, y] == 5) {
		availableDirs.Push(90);
	} 
	if(floor.grid[x, y - 1] == 3
	|| floor.grid[x, y - 1] == 5) {
		availableDirs.Push(180);
	} 
	if(floor.grid[x - 1, y] == 3
	|| floor.grid[x - 1, y] == 5) {
		availableDirs.Push(270);
	}
	
	//The good:
	//x, y + 1, 0
	//x + 1, y, 90
	//x, y - 1, 180
	//x - 1, y, 270
	return Quaternion.Euler(0, (int)availableDirs[Random.Range(0, availableDirs.length)], 0);
}

/// <summary>
/// First rolls shrineRoomRate; on failure it returns -1. A second roll then picks 0 below
/// hpShrineRate, 1 below hpShrineRate + mpShrineRate, and 2 otherwise. Example: rates 0.4 and 0.3
/// with a roll of 0.55 return 1, and a roll of 0.8 returns 2.
/// </summary>
public virtual int GetShrineHere() {
	
	if(Random.value < GetGameControlsValue("shrineRoomRate")) {
	
		float raddah = Random.value;
		
		if(raddah < GetGameControlsValue("hpShrineRate")) {
			return 0;
		} else if(raddah < GetGameControlsValue("hpShrineRate") + GetGameControlsValue("mpShrineRate")) {
			return 1;
		} else {
			return 2;
		}
		
	}
	
	return -1;
}
}
