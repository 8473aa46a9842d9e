/*
 * Populates one room of a floor with world-object instances (traps, shrines, chests and the detail
 * type's own objects) and with enemy markers. Counts start from the room's area times per-square
 * densities of its detail type. Special architectures and upper arcade connections are laid out
 * first, and each either keeps a chest spot or pushes a power position onto a shared queue.
 * Placement then runs in a fixed order (turrets and fuseboxes, quest face, tar, cobwebs or barrel
 * stands, cockroaches, altars, then wall, large and medium objects, explosive barrels, and enemies
 * last), with most steps marking the room's objectGrid before later eligibility queries read it.
 * The two helpers read numbered cells of the room's auxArray as int or float.
 */
using UnityEngine;
using UnityScript.Lang;

public partial class WorldFunctions : MonoBehaviour {

	/// <summary>
	/// Later steps depend on earlier ones: layout builders fill auxArray and masterGrid before
	/// anything reads them, wall objects are placed before large ones, and enemies come last, after
	/// objectGrid holds the placements. Besides the room, it writes to the floor (lockedDoors,
	/// secretPassageGrid, altarSet) and to class-level state such as tilesToClearInTheEnd,
	/// upperGrid, currentPowerWOIPosNeeded, currentCockroaches and currentCopperKeyAmount.
	/// Room-local cells become floor cells by adding originX and originY.
	/// </summary>
	public virtual void AddObjectsAndEnemiesToRoom(Floor floor, Room room, WorldParameters worldParameters) {
		// Created on demand because this same method, run for a neighbouring room, can create it
		// to reserve a door cell. Indices are room-local, 0 to sizeX-1 by 0 to sizeY-1.
		if(room.objectGrid == null)
			room.objectGrid = new int[room.sizeX,room.sizeY];
		int[,] objectGrid = room.objectGrid;
		Vector3 newPos = new Vector3();
		
		int newInt5 = 0;
		
		// Each count is area times a per-square density, rounded to nearest; a 4x3 room with a
		// large density of 0.2 gives 12 × 0.2 = 2.4, so 2 large objects.
		int amountOfLarge = Mathf.RoundToInt(room.sizeX*room.sizeY*room.detailType.wOsLargePerSquare);
		int amountOfMedium = Mathf.RoundToInt(room.sizeX*room.sizeY*room.detailType.wOsMediumPerSquare);
		// This count drives the wall-object loop further down, which draws from wall object lists.
		int amountOfSmall = Mathf.RoundToInt(room.sizeX*room.sizeY*room.detailType.wOsWallPerSquare);
		int amountOfEnemies = Mathf.RoundToInt(room.sizeX*room.sizeY*room.detailType.nMEsPerSquare);
		// A lone enemy is doubled 65% of the time; a 2x2 room at 0.3 per square gives round(1.2) =
		// 1, which then often becomes 2.
		if(amountOfEnemies == 1 && Random.value < 0.65f)
			amountOfEnemies ++;
		
		float markerLevel = 0;
		bool guaranteedChest = false;
		int newInt;
		bool[] newBool;
		Vector2 newV2;
		// The chest roll is replaced for cell blocks (half of them) and for 5x5 ceremonial
		// chambers, which use their own rate. A positive roll also raises treasureLevel, which the
		// library branch reads back.
		bool wantsCommonChest = (Random.value < worldParameters.chestRoomRate);
		
		if(room.detailType.architectureType == ArchitectureType.CellBlock)
			wantsCommonChest = (Random.value < 0.5f); // half the rooms will have at least one cell
		if(room.detailType.architectureType == ArchitectureType.CeremonialChamber && room.sizeX == 5 && room.sizeY == 5)
			wantsCommonChest = (Random.value < globalGameControls.chestRoomRateCCBig);
		
		if(wantsCommonChest)
			room.treasureLevel ++;
		
		WorldObject thisWO = null;
		WorldObject newWO = null;
		WorldObjectInstance cheapInstance = null;
		
		int newIndex = 0;
		Quaternion newRot = new Quaternion();
		bool thisIsEnclosure = false; 
		Array upperPositions = null;
		Array eligiblePositions = null;
		Array eligibleWallPositions = null;
		
		int newInt1 = 0, newInt2 = 0, newInt3 = 0, newInt4 = 0;
		int newI0 = 0, newI1 = 0;
		int[] newI;
		Vector3 newV3 = new Vector3();
		Vector3 newJ;
		
		Vector2 usedPowerSOUPos = new Vector2();
		int usedPowerSOUOrientation = 0;
		
		Room modifyingRoom = null;
		
		Vector2 roomLightPos = Vector2.zero;
		
		
		bool anyUpperArcade = false;
		
		// Upper-arcade connections are only tried on floors of type index 0 and never in altar,
		// master or chasm rooms. The returned Vector2 drives the block: auxArray row 0 holds the
		// record read for the x type and row 1 the record read for the y (ENT) type, accessed
		// column by column through AuxArrayInt and AuxArrayFloat.
		if(floor.typeIndex == 0 && !  (room.detailType.architectureType == ArchitectureType.AltarRoom ||
			room.detailType.architectureType == ArchitectureType.MasterRoom ||
			room.detailType.architectureType == ArchitectureType.Chasms)) {
			
		// UPPER ARCADE CONNECTION CODE
		roomLightPos = CreateUpperEntranceAndExit(floor, room, true, true); // x is its type and y is ENT type
		
		
		
		// A zero x skips the whole block. A non-zero y switches the room to detail type 1 of floor
		// type 0 before its upper arcade is built, so every later check on room.detailType sees
		// the new type; it also sets the class flags connectedEnclaveToAnnex and
		// secretSwitchInUse.
		if(roomLightPos.x != 0) {
			if(roomLightPos.y != 0) {
			room.detailTypeIndex = 1;
			room.detailType = worldArrays.floorTypes[0].roomDetailTypes[1];
			room.extraGrid = GetUpperArcade(room);
			anyUpperArcade = true;
			connectedEnclaveToAnnex = false;
			secretSwitchInUse = true;
			
			// Type 3 entrance: if the floor cell at columns 9/10 has grid value 3, the room that
			// owns that cell gets it marked 2 in its objectGrid (creating the grid if needed);
			// otherwise the tile is queued for clearing, facing column 8 turned around, e.g. 270 +
			// 180 = 450 wraps to 90.
			if(roomLightPos.y == 3) { // the upper part will need a door
				if(floor.grid[AuxArrayInt(room, 1, 9), AuxArrayInt(room, 1, 10)] == 3) {
					modifyingRoom = floor.rooms[floor.indexGrid[AuxArrayInt(room, 1, 9), AuxArrayInt(room, 1, 10)]];
					if(modifyingRoom.objectGrid == null)
						modifyingRoom.objectGrid = new int[modifyingRoom.sizeX, modifyingRoom.sizeY];
					modifyingRoom.objectGrid[AuxArrayInt(room, 1, 9) - modifyingRoom.originX, AuxArrayInt(room, 1, 10) - modifyingRoom.originY] = 2;
				}
				else tilesToClearInTheEnd.Push( new Vector3(AuxArrayFloat(room, 1, 9), AuxArrayFloat(room, 1, 10), Mathf.Repeat( (AuxArrayFloat(room, 1, 8) + 180), 360) ));
				// The start cell (columns 1/2) and end cell (columns 3/4) of the upper path are
				// set in upperGrid, and the secret passage grid gets 100 at the end cell and 110
				// at the cell in columns 6/7.
				upperGrid[AuxArrayInt(room, 1, 1), AuxArrayInt(room, 1, 2)] = 1;
				upperGrid[AuxArrayInt(room, 1, 3), AuxArrayInt(room, 1, 4)] = 1;
				
				floor.secretPassageGrid[AuxArrayInt(room, 1, 3), AuxArrayInt(room, 1, 4)] = 100;
				floor.secretPassageGrid[AuxArrayInt(room, 1, 6), AuxArrayInt(room, 1, 7)] = 110;
				
				// When column 0 of this record is also 3, the tile at columns 9/10 is queued
				// again, its orientation taken by IncsToOrientation from the step between the cell
				// at columns 6/7 and the cell at columns 9/10.
				if(AuxArrayFloat(room, 1, 0) == 3)
					tilesToClearInTheEnd.Push(new Vector3(	AuxArrayFloat(room, 1, 9),
															AuxArrayFloat(room, 1, 10),
															IncsToOrientation(AuxArrayInt(room, 1, 6) - AuxArrayInt(room, 1, 9), AuxArrayInt(room, 1, 7) - AuxArrayInt(room, 1, 10))	));
				}
			else if(roomLightPos.y == 2) {
				// Type 2 entrance: the record's layout differs, with the tile at columns 7/8 and
				// the angle in column 5, and the upper path is drawn as a whole line of upperGrid
				// cells from columns 1/2 to columns 3/4 rather than two end cells.
				tilesToClearInTheEnd.Push( new Vector3(AuxArrayFloat(room, 1, 7), AuxArrayFloat(room, 1, 8), Mathf.Repeat( (AuxArrayFloat(room, 1, 5) + 180), 360) ));
				SetUpperGridLine(AuxArrayInt(room, 1, 1), AuxArrayInt(room, 1, 2), AuxArrayInt(room, 1, 3), AuxArrayInt(room, 1, 4), 1);	
			}
			else tilesToClearInTheEnd.Push( new Vector3(AuxArrayFloat(room, 1, 6), AuxArrayFloat(room, 1, 7), Mathf.Repeat( (AuxArrayFloat(room, 1, 5) + 180), 360) ));
			}
		else if(room.detailType.architectureType == ArchitectureType.Arcade) {
		// Reached only when a connection exists without an entrance type. A failed roll zeroes
		// column 0 of row 0, which the arcade check on large objects later reads as no upper
		// arcade.
		if(Random.value < globalGameControls.upperArcadeRate) {
			room.extraGrid = GetUpperArcade(room);
	
			anyUpperArcade = true;
		}
		else ((Array)room.auxArray[0])[0] = 0;
		}
		
		
		
		// connect?
				
		if(anyUpperArcade) {
			// Mirrors the entrance handling for row 0, the room's own connection: type 3 reserves
			// or queues the door tile and marks the secret passage, type 2 queues the tile at
			// columns 7/8 and draws an upperGrid line, and any other type queues the tile at
			// columns 6/7.
			if(roomLightPos.x == 3) {
				if(floor.grid[AuxArrayInt(room, 0, 9), AuxArrayInt(room, 0, 10)] == 3) {
					modifyingRoom = floor.rooms[floor.indexGrid[AuxArrayInt(room, 0, 9), AuxArrayInt(room, 0, 10)]];
					if(modifyingRoom.objectGrid == null)
						modifyingRoom.objectGrid = new int[modifyingRoom.sizeX, modifyingRoom.sizeY];
					modifyingRoom.objectGrid[AuxArrayInt(room, 0, 9) - modifyingRoom.originX, AuxArrayInt(room, 0, 10) - modifyingRoom.originY] = 2;
				}
				else tilesToClearInTheEnd.Push( new Vector3(AuxArrayFloat(room, 0, 9), AuxArrayFloat(room, 0, 10), Mathf.Repeat( (AuxArrayFloat(room, 0, 8) + 180), 360) ));
				upperGrid[AuxArrayInt(room, 0, 3), AuxArrayInt(room, 0, 4)] = 1;
				floor.secretPassageGrid[AuxArrayInt(room, 0, 3), AuxArrayInt(room, 0, 4)] = 100;
				floor.secretPassageGrid[AuxArrayInt(room, 0, 6), AuxArrayInt(room, 0, 7)] = 110;
				if(AuxArrayFloat(room, 0, 0) == 3)
					tilesToClearInTheEnd.Push(new Vector3(	AuxArrayFloat(room, 0, 9),
															AuxArrayFloat(room, 0, 10),
															IncsToOrientation(AuxArrayInt(room, 0, 6) - AuxArrayInt(room, 0, 9), AuxArrayInt(room, 0, 7) - AuxArrayInt(room, 0, 10))	));
				}
			else if(roomLightPos.x == 2) {
				tilesToClearInTheEnd.Push( new Vector3(AuxArrayFloat(room, 0, 7), AuxArrayFloat(room, 0, 8), Mathf.Repeat( (AuxArrayFloat(room, 0, 5) + 180), 360) ));
				SetUpperGridLine(AuxArrayInt(room, 0, 1), AuxArrayInt(room, 0, 2), AuxArrayInt(room, 0, 3), AuxArrayInt(room, 0, 4), 1);
			}
			else tilesToClearInTheEnd.Push( new Vector3(AuxArrayFloat(room, 0, 6), AuxArrayFloat(room, 0, 7), Mathf.Repeat( (AuxArrayFloat(room, 0, 5) + 180), 360) ));
			// The start cell of row 0 is set in every case, and the start cell of row 1 too when
			// the room has an entrance record, so both upper endpoints end up as 1 in upperGrid.
			upperGrid[AuxArrayInt(room, 0, 1), AuxArrayInt(room, 0, 2)] = 1;
			if(room.auxArray.length > 1)
				upperGrid[AuxArrayInt(room, 1, 1), AuxArrayInt(room, 1, 2)] = 1;
		    
		    // The prime spot comes back room-local with orientation in z. With a chest wanted it
		    // becomes the chest spot used by the large-object loop; otherwise it is offset by the
		    // room origin, passed through P, and pushed to currentPowerWOIPosNeeded raised by 23.2
		    // in y and tagged with the room's array index.
		    newV3 = GetUpperArcadePrimeRE(room.extraGrid);
			if(wantsCommonChest) {
				usedPowerSOUPos.x = newV3.x;
				usedPowerSOUPos.y = newV3.y;
				usedPowerSOUOrientation = (int)newV3.z;
				}
			else {
	    		newV3 = P((int)(newV3.x + room.originX), (int)(newV3.y + room.originY), (int)newV3.z);
				currentPowerWOIPosNeeded.Push(new Vector4(newV3.x, newV3.y + 23.2f, newV3.z, room.arrayIndex));
			}
			
			// power arrow!
			newI = null;
			// Power arrow (trap 12) at the start cell of row 0, on level 1. Its facing depends on
			// the record type: type 1 uses column 5, type 2 column 9 plus 180, others column 11
			// plus 180. newI is always the step opposite to the facing; type 1 with column 5 at 90
			// takes the increments for 270.
			newWO = floor.type.traps[12];
			newPos = P(	AuxArrayInt(room, 0, 1),
						AuxArrayInt(room, 0, 2),
						1);
			if(AuxArrayFloat(room, 0, 0) == 1) {
				newRot = Quaternion.Euler(0, AuxArrayFloat(room, 0, 5), 0);
				newI = OrientationIncs( (int)Mathf.Repeat( (AuxArrayFloat(room, 0, 5) + 180), 360) );
				}
			else if(AuxArrayFloat(room, 0, 0) == 2) {
				newRot = Quaternion.Euler(0, AuxArrayFloat(room, 0, 9) + 180, 0);
				newI = OrientationIncs(AuxArrayInt(room, 0, 9));
				}
			else  {
				newRot = Quaternion.Euler(0, AuxArrayFloat(room, 0, 11) + 180, 0);
				newI = OrientationIncs(AuxArrayInt(room, 0, 11));
				}
			AddWorldObjectInstance(room, newPos, newRot, newWO, 12, true, new Vector2(AuxArrayFloat(room, 0, 1), AuxArrayFloat(room, 0, 2)), null);
			
			// and why not a cheat sheet too
			eligiblePositions = EligibleWallPositionsMedium(room, room.sizeX, room.sizeY, objectGrid);
			newInt1 = Random.Range(0, eligiblePositions.length);
			newI0 = (int)((Vector3)eligiblePositions[newInt1]).x;
			newI1 = (int)((Vector3)eligiblePositions[newInt1]).y;
			newPos = P(room.originX + newI0, room.originY + newI1, 0);
			newRot = Quaternion.Euler(0, ((Vector3)eligiblePositions[newInt1]).z, 0);
			newWO = floor.type.traps[11];
			AddWorldObjectInstance(	room,
									newPos,
									newRot,
									newWO,
									11,
									true,
									new Vector2(room.originX + newI0, room.originY + newI1),
									new Vector3[] {new Vector3(room.arrayIndex,-1,room.worldObjectInstances.length-1)}
							);
			// Marked 2 like a large object; these marks are reset to 0 after the large-object loop
			// outside chasm rooms.
			objectGrid[newI0, newI1] = 2;
			eligiblePositions.Clear();
			
			// pre=loaded powerwoi
			newPos = P(AuxArrayInt(room, 0, 1) + newI[0], AuxArrayInt(room, 0, 2) + newI[1], 1);
			AddWorldObjectInstance(room, newPos, Quaternion.identity, floor.type.shrines[10], 10, true, new Vector2(-1,-1), null);
			}
		}
		}
		
		// Must run before the turret step and the enemy step, which both branch on
		// room.gameplayVariant.
		SetRoomVariant(floor, room);
		
		// check if we can't put swo/solo wos on it
		bool canPlaceOnlyLargeWOs = room.detailType.dontPlaceWOIs;
		
		if(room.detailType.architectureType == ArchitectureType.AltarRoom)
			amountOfEnemies = 0;
		if(room.detailType.architectureType == ArchitectureType.SpikesRoom && room.sizeX + room.sizeY != 6)
			canPlaceOnlyLargeWOs = false;
			
		bool needsLocksToPutKey = false;
		
		// Rooms whose sides sum to more than 6 may become challenge rooms, adding two enemies on
		// top of the density count.
		if(room.sizeX + room.sizeY > 6 && Random.value < globalGameControls.challengeRoomRate && CanBeChallengeRoom(room)) {
			room.challengeRoomLevel = 1;
			amountOfEnemies = amountOfEnemies + 2;
		}
		
		// Each architecture gets its own layout builder. The large spikes room, study and library
		// (and the cell block further down) also yield a chest spot: with a chest wanted it is
		// kept room-local in usedPowerSOUPos and guaranteedChest is set, otherwise it goes to a
		// power-position queue in floor coordinates.
		if(room.detailType.architectureType == ArchitectureType.MiniMaze) {
			CreateMiniMaze(room);
		}
		else if(room.detailType.architectureType == ArchitectureType.Cave) {
			CreateCave(floor, room, objectGrid);
			RearrangeRoomLightsForCave(floor, room);
		}
		else if(room.detailType.architectureType == ArchitectureType.CeremonialChamber) {
			usedPowerSOUPos = CreateCeremonialChamber(floor, room, wantsCommonChest);
			// A returned x above 0 means the chamber has a chest spot; guaranteedChest is set even
			// without a chest roll, and with one the spot's floor cell becomes a copper-locked
			// door (type 1) and one more copper key is counted.
			if(usedPowerSOUPos.x > 0) {
				guaranteedChest = true;
				if(wantsCommonChest) {
					currentCopperKeyAmount++;
					floor.lockedDoors.Push(new Vector3(room.originX + usedPowerSOUPos.x, room.originY + usedPowerSOUPos.y, 1));
				}
			}
		}
		else if(room.detailType.architectureType == ArchitectureType.SpikesRoom) {
			// A spikes room whose sides sum to 6 gets the small layout and no large objects;
			// larger ones return a floor-coordinate spot and orientation, and mark the room as
			// needing locks, which later selects the fusebox positions and a specific enemy type.
			if(room.sizeX + room.sizeY == 6) {
				CreateSpikesRoom3x3(floor, room);
				amountOfLarge = 0;
			}
			else {
				newV3 = CreateSpikesRoomLarge(floor, room);
				usedPowerSOUPos = new Vector2(newV3.x, newV3.y);
				usedPowerSOUOrientation = (int)newV3.z;
				if(!wantsCommonChest) {
					newJ = P((int)usedPowerSOUPos.x, (int)usedPowerSOUPos.y, usedPowerSOUOrientation);
					currentPowerWOIPosNeeded.Push(new Vector4(newJ.x, newJ.y, newJ.z, room.arrayIndex));
				}
				else {
					guaranteedChest = true;
					// Converting back to room-local is needed because the chest placement adds the
					// room origin again.
					usedPowerSOUPos.x = usedPowerSOUPos.x - room.originX;
					usedPowerSOUPos.y = usedPowerSOUPos.y - room.originY;
				}
				needsLocksToPutKey = true;
			}
		}
		else if(room.detailType.architectureType == ArchitectureType.Study) {
		    CreateStudy(floor, room);
		    
		    // power arrow
		    if(AuxArrayFloat(room, 0, 11) == 0) {
				newWO = floor.type.traps[12];
				newPos = P(	AuxArrayInt(room, 0, 12),
							AuxArrayInt(room, 0, 13),
							0);
				newRot = Quaternion.Euler(0, AuxArrayFloat(room, 0, 14), 0);
				AddWorldObjectInstance(room, newPos, newRot, newWO, 6, true, new Vector2(AuxArrayFloat(room, 0, 12), AuxArrayFloat(room, 0, 13)), null);
				usedPowerSOUOrientation = 0;
				usedPowerSOUPos = new Vector2(AuxArrayFloat(room, 0, 15), AuxArrayFloat(room, 0, 16));
				if(!wantsCommonChest) {
					newJ = P((int)usedPowerSOUPos.x, (int)usedPowerSOUPos.y, usedPowerSOUOrientation);
					currentPowerWOIPosNeeded.Push(new Vector4(newJ.x, newJ.y, newJ.z, room.arrayIndex));
				}
				else {
					guaranteedChest = true;
					usedPowerSOUPos.x = usedPowerSOUPos.x - room.originX;
					usedPowerSOUPos.y = usedPowerSOUPos.y - room.originY;
				}
			}
			}
		else if(room.detailType.architectureType == ArchitectureType.Library) {
		    // A treasureLevel above 0 forces a chest. Layout 1 (column 0) picks a random upper
		    // position and removes it from the list; layout 2 uses the cell in columns 3/4 clamped
		    // into the room, e.g. originX 10, sizeX 4 and a stored 15 give 13, while a negative
		    // column 3 hands off to PushPowerWOIPosOptionalUpperRound.
		    CreateLibrary(floor, room);
		    RearrangeRoomLightsForLibrary(floor, room);
		    
		    if(room.treasureLevel > 0)
		    	wantsCommonChest = true;
		    
		    if(AuxArrayFloat(room, 0, 0) == 1) {
		    	upperPositions = EligibleUpperPositions(floor, room, true);
		    	usedPowerSOUOrientation = 1;
		    	newInt1 = Random.Range(0, upperPositions.length);
		    	usedPowerSOUPos.x = ((Vector3)upperPositions[newInt1]).x + room.originX;
		    	usedPowerSOUPos.y = ((Vector3)upperPositions[newInt1]).y + room.originY;
		    	upperPositions.RemoveAt(newInt1);
		    	}
		    else if(AuxArrayFloat(room, 0, 0) == 2) {
		    	usedPowerSOUOrientation = 1;
		    	if(AuxArrayFloat(room, 0, 3) >= 0) {
		    		usedPowerSOUPos.x = Mathf.Clamp(AuxArrayInt(room, 0, 3), room.originX, room.originX + room.sizeX - 1);
		    		usedPowerSOUPos.y = Mathf.Clamp(AuxArrayInt(room, 0, 4), room.originY, room.originY + room.sizeY - 1);
		    		}
		    	else 
		    		PushPowerWOIPosOptionalUpperRound(room);
		    	}
		    // Unlike the other builders, a library's spot goes to the optional power queue, always
		    // at level 1, when no chest is wanted.
		    if(AuxArrayFloat(room, 0, 0) == 1 || (AuxArrayFloat(room, 0, 0) == 2 && AuxArrayFloat(room, 0, 3) >= 0)) {
		    if(!wantsCommonChest) {
		    	newJ = P((int)usedPowerSOUPos.x, (int)usedPowerSOUPos.y, 1);
		    	currentPowerWOIPosOptional.Push(new Vector4(newJ.x, newJ.y, newJ.z, room.arrayIndex));
		    	}
		    else {
		    	guaranteedChest = true;
				usedPowerSOUPos.x = usedPowerSOUPos.x - room.originX;
				usedPowerSOUPos.y = usedPowerSOUPos.y - room.originY;
		    	}
		    	}
			}
		
		// cinder cannon!
		Vector2 newV2NonSense = new Vector2();
		int numberOfDescriptors = 1;
		
		Vector3[] ccannonMarkerDesc = null;
		
		// Turret variants get one cinder cannon (trap 6) or, on a doubleTurretRate roll, two; the
		// fuseboxes placed after them are linked to the cannons through ccannonMarkerDesc.
		if(room.gameplayVariant == Variant.TurretsAndSkulls || room.gameplayVariant == Variant.TurretsAndMelee || room.gameplayVariant == Variant.TurretsAndMage) {
			
		if(Random.value < worldParameters.doubleTurretRate)
			numberOfDescriptors = 2;
		
		
		ccannonMarkerDesc = null;
		
		bool ceremonialChamberIsDominant = false;
				
		newWO = floor.type.traps[6];
		if(numberOfDescriptors == 1) {
		// Integer division runs before flooring, so a 5x4 room gives the centre (2, 2). A non-zero
		// masterGrid there sets ceremonialChamberIsDominant, and then neither the cannon nor any
		// fusebox is placed.
		newI0 = Mathf.FloorToInt(room.sizeX/2);
		newI1 = Mathf.FloorToInt(room.sizeY/2);
		if(room.masterGrid != null && room.masterGrid[newI0,newI1] != 0)
			ceremonialChamberIsDominant = true;
		if(!ceremonialChamberIsDominant) {
			newPos = P(	room.originX + newI0,
						room.originY + newI1,
						0);
			AddWorldObjectInstance(	room,
									newPos,
									Quaternion.identity,
									newWO,
									6,
									true,
									new Vector2(room.originX + newI0, room.originY + newI1),
									null
							);
			objectGrid[newI0, newI1] = 2;
			ccannonMarkerDesc = new Vector3[] {new Vector3(room.arrayIndex,-1,room.worldObjectInstances.length-1)};
		}
		}
		else {
			// it's a "line room" far more often than not, so:
			if(room.sizeX > room.sizeY) {
			newI0 = Mathf.RoundToInt(room.sizeX/4);
			newInt3 = 3*Mathf.RoundToInt(room.sizeX/4);
			newI1 = Mathf.FloorToInt(room.sizeY/2);
			newInt =  newI1;
			}
			else if(room.sizeY > room.sizeX) {
			newI1 = Mathf.RoundToInt(room.sizeY/4);
			newInt = 3*Mathf.RoundToInt(room.sizeY/4);
			newI0 = Mathf.FloorToInt(room.sizeX/2);
			newInt3 = newI1;
			}
			else {
			newI0 = Mathf.RoundToInt(room.sizeX/4) * Random.Range(1,3);
			newInt3 = Mathf.RoundToInt(room.sizeX/4) * Random.Range(1,3);
			newI1 = Mathf.RoundToInt(room.sizeY/4);
			newInt =  3*Mathf.RoundToInt(room.sizeY/4);
			}
			newBool = new bool[2];
			
			// A cannon cell on non-zero masterGrid is moved to the first zero neighbour, trying
			// +x, -x, +y, -y; clamping keeps indices in range, so at an edge the neighbour is the
			// cell itself and that try fails. With no zero neighbour the matching newBool flag
			// skips that cannon.
			if(room.masterGrid != null) {
				if(room.masterGrid[newI0, newI1] != 0) 
					if(room.masterGrid[Mathf.Clamp(newI0 + 1, 0, room.sizeX - 1), newI1] == 0)
						newI0++;
					else if(room.masterGrid[Mathf.Clamp(newI0 - 1, 0, room.sizeX - 1), newI1] == 0)
						newI0--;
					else if(room.masterGrid[newI0, Mathf.Clamp(newI1 + 1, 0, room.sizeY - 1)] == 0)
						newI1++;
					else if(room.masterGrid[newI0, Mathf.Clamp(newI1 - 1, 0, room.sizeY - 1)] == 0)
						newI1--;
					else
						newBool[0] = true;
				if(room.masterGrid[newInt3, newInt] != 0) 
					if(room.masterGrid[Mathf.Clamp(newInt3 + 1, 0, room.sizeX - 1), newInt] == 0)
						newInt3++;
					else if(room.masterGrid[Mathf.Clamp(newInt3 - 1, 0, room.sizeX - 1), newInt] == 0)
						newInt3--;
					else if(room.masterGrid[newInt3, Mathf.Clamp(newInt + 1, 0, room.sizeY - 1)] == 0)
						newInt++;	
					else if(room.masterGrid[newInt3, Mathf.Clamp(newInt - 1, 0, room.sizeY - 1)] == 0)
						newInt--;	
					else
						newBool[1] = true;
				}
			
			// Both cells are marked even when a cannon is skipped.
			objectGrid[newI0, newI1] = 2;
			objectGrid[newInt3, newInt] = 2;
			
			if(!newBool[0]) {
			newPos = P(	room.originX + newI0,
						room.originY + newI1,
						0);
			AddWorldObjectInstance(	room,
									newPos,
									Quaternion.identity,
									newWO,
									6,
									true,
									new Vector2(room.originX + newI0, room.originY + newI1),
									null
							);
			}
			if(!newBool[1]) {
			newPos = P(	room.originX + newInt3,
						room.originY + newInt,
						0);
			AddWorldObjectInstance(	room,
									newPos,
									Quaternion.identity,
									newWO,
									6,
									true,
									new Vector2(room.originX + newInt3, room.originY + newInt),
									null
							);
			}	
			// When either cannon was skipped the descriptor lists only the last instance; when
			// both were placed it lists the last two, so each fusebox refers to the cannons just
			// added.
			if(newBool[0] || newBool[1]) {
			ccannonMarkerDesc = new Vector3[] {new Vector3(room.arrayIndex,-1,room.worldObjectInstances.length-1)};
			}
			else {
			ccannonMarkerDesc = new Vector3[] {new Vector3(room.arrayIndex,-1,room.worldObjectInstances.length-2), new Vector3(room.arrayIndex,-1,room.worldObjectInstances.length-1)};
			}
		}
		
		if(!ceremonialChamberIsDominant) {
		if(eligibleWallPositions == null)
			eligibleWallPositions = EligibleWallPositions(floor, room, room.sizeX, room.sizeY, false);
		
		// Fuseboxes (trap 10): one, or two on floors of type index 1. For a large spikes room on
		// such a floor the positions come from GetSpikesRoomFancyFuseboxPositions as Vector4s
		// (position in x, y, z, yaw in w) and are popped; otherwise each takes a random wall spot,
		// marks it 100, and sets the cell it faces to -1 in addEnvFeaturesGrid.
		newInt = 1;
		Array fuseboxPositions = new Array();
		
		if(floor.typeIndex == 1) {
			newInt = 2;
			if(needsLocksToPutKey)
				fuseboxPositions = GetSpikesRoomFancyFuseboxPositions(room, newInt);
			}
		
		Vector4 newV4;
			
		// The loop also stops once the wall spots run out.
		for(newInt2 = 0; newInt2 < newInt && eligibleWallPositions.length > 0; newInt2++) { 
			if(fuseboxPositions.length == 0) {
			newInt1 = Mathf.RoundToInt(Random.Range(0, eligibleWallPositions.length));
			newI0 = (int)((Vector3)eligibleWallPositions[newInt1]).x;
			newI1 = (int)((Vector3)eligibleWallPositions[newInt1]).y;
			newPos = P(room.originX + newI0, room.originY + newI1, 0);	
			newRot = Quaternion.Euler(0, ((Vector3)eligibleWallPositions[newInt1]).z, 0);
			newV2NonSense = OrientationIncsVector2( (int)(((Vector3)eligibleWallPositions[newInt1]).z) % 360);	
			addEnvFeaturesGrid[(int)(room.originX + newI0 + newV2NonSense.x), (int)(room.originY + newI1 + newV2NonSense.y)] = -1;
			objectGrid[newI0, newI1] = 100;
			eligibleWallPositions.RemoveAt(newInt1);
			}
			else {
				newV4 = (Vector4)fuseboxPositions.Pop();
				newPos = new Vector3(newV4.x, newV4.y, newV4.z);
				newRot = Quaternion.Euler(0, newV4.w, 0);
			}
			newWO = floor.type.traps[10];		
			AddWorldObjectInstance(	room,
									newPos,
									newRot,
									newWO,
									10,
									true,
									new Vector2(room.originX + newI0, room.originY + newI1),
									ccannonMarkerDesc
							);
		}
		}
		}
		
		
		// On a quest-face floor with no face yet (x below 0), the first qualifying room reserves a
		// medium wall cell, marks it 88 and stores its floor cell and yaw in
		// currentQuestFacePosition, so later rooms skip this step and this room's wall-object loop
		// passes over the cell.
		if(currentIsQuestFaceFloor && currentQuestFacePosition.x < 0 && ! canPlaceOnlyLargeWOs && ValidArchitectureTypeForQuestFace(room.detailType.architectureType)) {
			// find a place along a wall for it to go
			eligiblePositions = EligibleWallPositionsMedium(room, room.sizeX, room.sizeY, objectGrid);
			newInt1 = Random.Range(0, eligiblePositions.length);
			newI0 = (int)((Vector3)eligiblePositions[newInt1]).x;
			newI1 = (int)((Vector3)eligiblePositions[newInt1]).y;
			newPos = P(	room.originX + newI0,
						room.originY + newI1,
						0);
			// masterGrid raises y by 100 × value / 2: a value of 1 lifts 50 units and 2 lifts 100.
			// The same lift is used for the later placements.
			if(room.masterGrid != null)
				newPos.y = newPos.y + 100f*(room.masterGrid[newI0,newI1]/2f);
			newRot = Quaternion.Euler(0, ((Vector3)eligiblePositions[newInt1]).z, 0);
			objectGrid[newI0, newI1] = 88;
			currentQuestFacePosition = new Vector3(	room.originX + newI0,
													room.originY + newI1,
													((Vector3)eligiblePositions[newInt1]).z);
			eligiblePositions.Clear();
		}
		
	    // Tar puddles (trap 2) start at tarPuddleMinFloor; every cell rolls tarPuddleRate on its
	    // own and needs a non-negative groundLevelGrid value, so a 4x4 room at 0.1 expects about
	    // 1.6. They leave objectGrid unchanged.
	    if(floor.number >= globalGameControls.tarPuddleMinFloor && ! room.detailType.dontPlaceWOIs && room.detailType.architectureType != ArchitectureType.MasterRoom) {
			for(newInt = 0; newInt < room.sizeX; newInt++) {
				for(newInt2 = 0; newInt2 < room.sizeY; newInt2++) {
					if((Random.value < worldParameters.tarPuddleRate) && groundLevelGrid[room.originX + newInt, room.originY + newInt2] >= 0) {
						if(room.masterGrid != null)
							newPos = P(room.originX + newInt, room.originY + newInt2, (int)((room.masterGrid[newInt, newInt2] % 2) * 0.5f));
						else
							newPos = P(room.originX + newInt, room.originY + newInt2, 0);
						newWO = floor.type.traps[2];						
						AddWorldObjectInstance(	room,
												newPos,
												Quaternion.Euler(0, Random.Range(0,360), 0),
												newWO,
												2,
												true,
												new Vector2(room.originX + newInt, room.originY + newInt2),
												null
										);
					}
				}
			}
		}
		
		
		
		// Arcade cobwebs (trap 5): area × cobwebsPerArcadeSquare rounded, e.g. 6x4 at 0.1 gives 2,
		// each drawn without replacement from GetCobwebLocations with its stored yaw.
		if(room.detailType.architectureType == ArchitectureType.Arcade) {
	    	Array cobwebLocations = GetCobwebLocations(room);
			int numberCobwebs = Mathf.RoundToInt(room.sizeX * room.sizeY * globalGameControls.cobwebsPerArcadeSquare);
			int questionableIndex = 0;
			for(newInt = 0; newInt < numberCobwebs; newInt ++) {
				questionableIndex = Random.Range(0, cobwebLocations.length);
				newPos = P(room.originX + (int)((Vector3)cobwebLocations[questionableIndex]).x, room.originY + (int)((Vector3)cobwebLocations[questionableIndex]).y, 0);
				newWO = floor.type.traps[5];
				AddWorldObjectInstance(	room,
										newPos,
										Quaternion.Euler(0, ((Vector3)cobwebLocations[questionableIndex]).z, 0),
										newWO,
										5,
										true,
										new Vector2(room.originX + ((Vector3)cobwebLocations[questionableIndex]).x, room.originY + ((Vector3)cobwebLocations[questionableIndex]).y),
										null
								);
				cobwebLocations.RemoveAt(questionableIndex);
			}
		}
		else if(room.detailType.architectureType == ArchitectureType.CellBlock) {
			// Cell blocks always get a chest spot from CreateCellBlock. With a chest wanted, one
			// cell door is locked: a secret passage is only attempted when the floor has none and
			// the rate roll passes, and only if it is built does the door get type 12 and auxArray
			// become [[12]]; otherwise a copper-locked door (type 1) and one more key. A preloaded
			// power shrine (index 10) goes on the chest cell.
			usedPowerSOUPos = CreateCellBlock(floor, room, objectGrid);
			RearrangeRoomLightsForCellBlock(floor, room);
			guaranteedChest = true;
			if(wantsCommonChest) {
				newV2 = GetCellDoorToBeLocked(room, usedPowerSOUPos);
				if(	!hasSecretPassageAlready &&
					Random.value < worldParameters.cellBlockSecretPassageRate &&
					CreateSecretPassageCellBlock((int)(room.originX + usedPowerSOUPos.x), (int)(room.originY + usedPowerSOUPos.y), floor)) {
				floor.lockedDoors.Push(new Vector3(room.originX + newV2.x, room.originY + newV2.y, 12));
				room.auxArray = new Array();
				room.auxArray.Push(new Array());
				((Array)room.auxArray[0]).Push(12);
				}
				else {
				currentCopperKeyAmount++;
				floor.lockedDoors.Push(new Vector3(room.originX + newV2.x, room.originY + newV2.y, 1));
				}
				newPos = P((int)(room.originX + usedPowerSOUPos.x), (int)(room.originY + usedPowerSOUPos.y), 0);
				AddWorldObjectInstance(	room,
										newPos,
										Quaternion.identity,
										floor.type.shrines[10],
										10,
										true,
										new Vector2(-1,-1),
										null
								);
			}
		}
				
		// Barrel stands: trap 13 in cellars, trap 7 in arcades taller than 1 without an upper
		// arcade.
		if(room.detailType.architectureType == ArchitectureType.Cellar ||
			(room.detailType.architectureType == ArchitectureType.Arcade && room.height > 1 && !anyUpperArcade) ) {
		
		if(room.detailType.architectureType == ArchitectureType.Cellar) {
			newWO = floor.type.traps[13];
			eligiblePositions = EligibleWallPositionsSelective(false, floor, room, true, false, true, false);
		}
		else { 
			newWO = floor.type.traps[7];
			eligiblePositions = EligibleWallPositions(floor, room, room.sizeX, room.sizeY, false);
		}
		
		// Attempts number Random.Range(1, round(1 + area/9)), top excluded, e.g. 6x6 gives 1 to 4;
		// each then has to pass barrelStandRate.
		newInt = Random.Range(1, Mathf.RoundToInt(1 + room.sizeX * room.sizeY * 0.11111f));
		for (newInt2 = 0; newInt2 < newInt; newInt2++) {
			if(Random.value < globalGameControls.barrelStandRate) {
				// Up to 100 draws look for a wall spot where MasterGridHereZero holds, discarding
				// failures; if none is found the attempt is skipped. The rotation subtracts the
				// object's own orientation from the wall yaw.
				for(newInt3 = 0; newInt3 < 100 && eligiblePositions.length > 0; newInt3++) {
					newInt1 = Random.Range(0, eligiblePositions.length);
					newI0 = (int)((Vector3)eligiblePositions[newInt1]).x;
					newI1 = (int)((Vector3)eligiblePositions[newInt1]).y;
					if(MasterGridHereZero(room, newI0, newI1))
						break;
					else
						eligiblePositions.RemoveAt(newInt1);
				}
				if(newInt3 >= 100 || eligiblePositions.length == 0)
					continue;
				newPos = P(	room.originX + newI0,
						 	room.originY + newI1,
						 	0);
				newIndex = (int)(((Vector3)eligiblePositions[newInt1]).z - newWO.orientation);
				AddWorldObjectInstance(	room,
										newPos,
										Quaternion.Euler(0, newIndex, 0),
										newWO,
										7,
										true,
										new Vector2(room.originX + newI0, room.originY + newI1),
										null
								);
				objectGrid[newI0, newI1] = 4;
				eligiblePositions.RemoveAt(newInt1);
			}
		}
		}
		
		if(room.detailType.architectureType != ArchitectureType.AltarRoom && room.detailType.architectureType != ArchitectureType.MasterRoom) {
			// Random.Range(0, max × area) excludes the top, e.g. a max of 0.5 in a 4x4 room gives
			// 0 to 7 cockroaches. Each push carries the room origin and its size times boxSize,
			// less 8.
			newInt = (int)(globalGameControls.cockroachesPerRoomTileMax * room.sizeX * room.sizeY);
			// don't put them in every room
			newInt = Random.Range(0, newInt);
			for(newInt2 = 0; newInt2 < newInt; newInt2 ++) {
				currentCockroaches.Push(new Vector4(room.originX, room.originY, room.sizeX*globalGameControls.boxSize - 8, room.sizeY*globalGameControls.boxSize - 8));
			}
		}

		
		// Altar rooms get shrine 3, or the blood altar 13 from bloodAltarMinFloor on a
		// bloodAltarRate roll, at local cell (1,1) raised by 11.42. The index is stored as
		// auxArray [[index]], and the first light is moved to local (1,2) with no rotation, so
		// lightWOIs must already hold a light.
		if(room.detailType.architectureType == ArchitectureType.AltarRoom) {
			newPos = P(room.originX + 1, room.originY + 1, 0);
			newPos.y = newPos.y + 11.42f;
			newInt = 3;
			if(floor.number >= globalGameControls.bloodAltarMinFloor && Random.value < globalGameControls.bloodAltarRate)
				newInt = 13;
			newWO = floor.type.shrines[newInt];
			room.auxArray = new Array();
			room.auxArray.Push(new Array());
			((Array)room.auxArray[0]).Push(newInt);
			AddWorldObjectInstance(	room,
									newPos,
									Quaternion.Euler(0, Random.Range(0,360), 0),
									newWO,
									newInt,
									true,
									new Vector2(room.originX + 1, room.originY + 1),
									null
							);
			objectGrid[1, 1] = 4;
			
			((WorldObjectInstance)room.lightWOIs[0]).position.x = 1 + room.originX;
			((WorldObjectInstance)room.lightWOIs[0]).position.y = 2 + room.originY;
			((WorldObjectInstance)room.lightWOIs[0]).rotation = Quaternion.identity;
		}
				
		int objectForbiddenIndex = -1;

		if(!canPlaceOnlyLargeWOs) {
			
		// A shrine index from GetShrineHere goes on a random cell of the room. Otherwise, the
		// first room of a type-2 altar floor that has an eligible cell gets the altar, and
		// altarSet keeps later rooms from adding another.
		objectForbiddenIndex = GetShrineHere();
		if(objectForbiddenIndex >= 0) {
			newI0 = Random.Range(0, room.sizeX);
			newI1 = Random.Range(0, room.sizeY);
			newPos = P(room.originX + newI0, room.originY + newI1, 0);
			if(room.masterGrid != null)
				newPos.y = newPos.y + 100f*(room.masterGrid[newI0, newI1]/2f);
			newWO = floor.type.shrines[objectForbiddenIndex];
			AddWorldObjectInstance(	room,
									newPos,
									Quaternion.identity,
									newWO,
									objectForbiddenIndex,
									true,
									new Vector2(room.originX + newI0, room.originY + newI1),
									null
							);
			objectGrid[newI0, newI1] = 4;
		}
		else if(floor.typeIndex == 2 && floor.isAltarFloor && !floor.altarSet) {
			eligiblePositions = EligiblePositions(floor, room.originX, room.originY, objectGrid, room);
			if(eligiblePositions.length > 0) {
				floor.altarSet = true;				
				newInt1 = Mathf.RoundToInt(Random.Range(0, eligiblePositions.length));
				newI0 = (int)((Vector3)eligiblePositions[newInt1]).x;
				newI1 = (int)((Vector3)eligiblePositions[newInt1]).y;
				// A non-negative z is a wall yaw and the altar is turned to z − 180; a negative z
				// means no wall, and GetAltarRotation decides.
				if(((Vector3)eligiblePositions[newInt1]).z >= 0)
					newRot = Quaternion.Euler(0, ((Vector3)eligiblePositions[newInt1]).z - 180, 0);
				else newRot = GetAltarRotation(floor, room.originX + newI0, room.originY + newI1);
				newPos = P(room.originX + newI0, room.originY + newI1, 0);
				if(room.masterGrid != null)
						newPos.y = newPos.y + 100f*(room.masterGrid[newI0, newI1]/2f);
				newInt = 3;
				if(floor.number >= globalGameControls.bloodAltarMinFloor && Random.value < globalGameControls.bloodAltarRate)
					newInt = 13;
				newWO = floor.type.shrines[newInt];
				AddWorldObjectInstance(	room,
										newPos,
										newRot,
										newWO,
										newInt,
										true,
										new Vector2(room.originX + newI0, room.originY + newI1),
										null
								);
				objectGrid[newI0, newI1] = 4;
			}
		}
		
		// The fusebox step may already have fetched this list and removed the spots it used; it is
		// only fetched here when it has not.
		if(eligibleWallPositions == null)
			eligibleWallPositions = EligibleWallPositions(floor, room, room.sizeX, room.sizeY, false);
		
		// small objects
		for (newInt = 0; newInt < amountOfSmall && eligibleWallPositions.length > 0; newInt++) {
			newInt1 = Random.Range(0, eligibleWallPositions.length);
			
			if(currentIsQuestFaceFloor && currentQuestFacePosition.x ==  room.originX + ((Vector3)eligibleWallPositions[newInt1]).x && currentQuestFacePosition.y ==  room.originY + ((Vector3)eligibleWallPositions[newInt1]).y)
				newInt--;
			else {
			
			// A detail type without its own wall list always uses the universal list;
			// thisIsEnclosure is true exactly when the universal list was used.
			if(room.detailType.objectsWall.Length > 0) {
				if(Random.value < globalGameControls.universalWOProbability) {
					newInt2 = Random.Range(0, floor.type.wallWOsUniversal.Length);
					newWO = floor.type.wallWOsUniversal[newInt2];
					thisIsEnclosure = true;
					}
				else {
					newInt2 = Random.Range(0, room.detailType.objectsWall.Length);
					newWO = room.detailType.objectsWall[newInt2];
					thisIsEnclosure = false;
					}
				}
			else {
				newInt2 = Random.Range(0, floor.type.wallWOsUniversal.Length);
				newWO = floor.type.wallWOsUniversal[newInt2];
				thisIsEnclosure = true;
				}
			
			// The draw is widened by 0.499 each way and rounded so each whole level from minHeight
			// to maxHeight is about equally likely; for 1 to 3 it spans 0.501 to 3.499 and rounds
			// to 1, 2 or 3.
			newInt3 = Mathf.RoundToInt(Random.Range(newWO.minHeight-0.499f, newWO.maxHeight+0.499f));
			newPos = P(	room.originX + (int)((Vector3)eligibleWallPositions[newInt1]).x,
						room.originY + (int)((Vector3)eligibleWallPositions[newInt1]).y,
						newInt3);
			if(room.masterGrid != null)
				newPos.y = newPos.y + 100f*(room.masterGrid[(int)((Vector3)eligibleWallPositions[newInt1]).x, (int)((Vector3)eligibleWallPositions[newInt1]).y]/2f);
			newIndex = (int)(((Vector3)eligibleWallPositions[newInt1]).z - newWO.orientation);
			AddWorldObjectInstance(	room,
									newPos,
									Quaternion.Euler(0, newIndex, 0),
									newWO,
									newInt2,
									thisIsEnclosure,
									new Vector2(room.originX + ((Vector3)eligibleWallPositions[newInt1]).x, room.originY + ((Vector3)eligibleWallPositions[newInt1]).y),
									null
							);
			// Marked 3, and the cell the object faces is set to -1 in addEnvFeaturesGrid, as for
			// fuseboxes.
			objectGrid[(int)((Vector3)eligibleWallPositions[newInt1]).x, (int)((Vector3)eligibleWallPositions[newInt1]).y] = 3;
			newV2NonSense = OrientationIncsVector2(newIndex%360);
			addEnvFeaturesGrid[(int)(room.originX + ((Vector3)eligibleWallPositions[newInt1]).x + newV2NonSense.x), (int)(room.originY + ((Vector3)eligibleWallPositions[newInt1]).y + newV2NonSense.y)] = -1;
			}
			
			eligibleWallPositions.RemoveAt(newInt1);
		}
		if(eligiblePositions != null)
			eligiblePositions.Clear();
		
		
		
		 // large WO
		 eligiblePositions = EligiblePositions(floor, room.originX, room.originY, objectGrid, room);
		 
		// Libraries with layout 0 keep half the large objects, floored (5 becomes 2), and a wanted
		// chest forces at least one.
		if(room.detailType.architectureType == ArchitectureType.Library && AuxArrayFloat(room, 0, 0) == 0)
			amountOfLarge = Mathf.FloorToInt(amountOfLarge*0.5f);
		
		if(wantsCommonChest && amountOfLarge == 0)
			amountOfLarge = 1;
		
		// When AddLargeAndMediumObjectsToRoom returns true, every step below up to the enemies is
		// skipped, including explosive barrels and medium objects.
		if(!AddLargeAndMediumObjectsToRoom(floor, room, amountOfLarge, amountOfMedium, wantsCommonChest)) {
			
		for (newInt = 0; newInt < amountOfLarge && eligiblePositions.length > 0; newInt++) {
			newInt1 = Random.Range(0, eligiblePositions.length);
			
			// The first large object is the standard chest when one is wanted, recorded with index
			// 0.
			if(wantsCommonChest && newInt == 0) {
				newInt2 = 0;
				newWO = floor.type.standardChest;
				}
			else if(room.detailType.objectsLarge.Length > 0) {
				if(Random.value < room.detailType.universalLargeProb) {
					newInt2 = Random.Range(0, floor.type.largeWOsUniversal.Length);
					newWO = floor.type.largeWOsUniversal[newInt2];
					thisIsEnclosure = true;
					}
				else {
					newInt2 = Random.Range(0, room.detailType.objectsLarge.Length);
					newWO = room.detailType.objectsLarge[newInt2];
					thisIsEnclosure = false;
					}
				}
			else {
				newInt2 = Mathf.RoundToInt(Random.Range(0, floor.type.largeWOsUniversal.Length));
				newWO = floor.type.largeWOsUniversal[newInt2];
				thisIsEnclosure = true;
				}
			
			// With guaranteedChest the chest goes on the room-local spot kept by a layout builder,
			// passing usedPowerSOUOrientation as P's third argument; otherwise on the random
			// eligible cell.
			if(wantsCommonChest && newInt == 0 && guaranteedChest != false) 
				newPos = P((int)(room.originX + usedPowerSOUPos.x), (int)(room.originY + usedPowerSOUPos.y), usedPowerSOUOrientation);
			else {
				newPos = P(	room.originX + (int)((Vector3)eligiblePositions[newInt1]).x,
							room.originY + (int)((Vector3)eligiblePositions[newInt1]).y,
							0);
				if(room.masterGrid != null)
					newPos.y = newPos.y + 100f*(room.masterGrid[(int)((Vector3)eligiblePositions[newInt1]).x, (int)((Vector3)eligiblePositions[newInt1]).y]/2f);
				}

			// Non-fixed objects get a random yaw; fixed ones take the eligible cell's wall yaw
			// minus their own orientation, or a random yaw when the cell has no wall (negative z).
			if(newWO.@fixed == false) {
				newInt3 = Random.Range(0, 360);
				newRot = Quaternion.Euler(0, newInt3, 0);
				}
			else if(((Vector3)eligiblePositions[newInt1]).z >= 0) {
				newRot = Quaternion.Euler(0, ((Vector3)eligiblePositions[newInt1]).z - newWO.orientation, 0);
				}
			else {
				newInt3 = Random.Range(0, 360);
				newRot = Quaternion.Euler(0, newInt3, 0);
				}
			
			if(newWO.moveToSurface)
				newPos = MoveObjectToSurface(newWO.prefab, newPos, null);
				
			AddWorldObjectInstance(	room,
									newPos,
									newRot,
									newWO,
									newInt2,
									thisIsEnclosure,
									new Vector2(room.originX + ((Vector3)eligiblePositions[newInt1]).x, room.originY + ((Vector3)eligiblePositions[newInt1]).y),
									null
							);
			
			// In an arcade whose record has a non-zero column 0, the room's own large object index
			// 1 is flagged used as soon as it is added.
			if(room.detailType.architectureType == ArchitectureType.Arcade && room.auxArray != null)
				if (!thisIsEnclosure && newInt2 == 1 && AuxArrayFloat(room, 0, 0) != 0)
					((WorldObjectInstance)room.worldObjectInstances[room.worldObjectInstances.length - 1]).used = true;
			
		
			// Marked 2 and removed from the list, so each large object takes its own cell.
			objectGrid[(int)((Vector3)eligiblePositions[newInt1]).x, (int)((Vector3)eligiblePositions[newInt1]).y] = 2;
			eligiblePositions.RemoveAt(newInt1);
			
			// Carriers get up to sOMarkerAmount small sub-objects, each on a wOsSmallProbability
			// roll and picked from the small lists like the other categories. position.x holds the
			// marker slot, the yaw is random, roll 90 lays it on its side when layOnSidePlease is
			// set, and it is pushed onto the large object just added.
			if(newWO.carrier) {
				for(newInt5 = 0; newInt5 < newWO.sOMarkerAmount; newInt5++) {
					if(Random.value < room.detailType.wOsSmallProbability) {
						if(room.detailType.objectsSmall.Length > 0){
							if(Random.value < room.detailType.universalSmallProb) {
								newInt2 = Random.Range(0, floor.type.smallWOsUniversal.Length);
								thisWO = floor.type.smallWOsUniversal[newInt2];
								}
							else {
								newInt2 = Random.Range(0, room.detailType.objectsSmall.Length);
								thisWO = room.detailType.objectsSmall[newInt2];
								}
							}
						else {
								newInt2 = Random.Range(0, floor.type.smallWOsUniversal.Length);
								thisWO = floor.type.smallWOsUniversal[newInt2];
							}
						newInt1 = Random.Range(0, 360);
						if(newWO.layOnSidePlease)
							newRot = Quaternion.Euler(0, newInt1, 90);
						else
							newRot = Quaternion.Euler(0, newInt1, 0);
					
						cheapInstance = new WorldObjectInstance();
						cheapInstance.sizeBracket = 0;
						cheapInstance.rotation = newRot;
						cheapInstance.position = new Vector3(newInt5, 0, 0);
						cheapInstance.worldObject = thisWO;
						cheapInstance.worldObjectIndex = newInt2;
						((WorldObjectInstance)room.worldObjectInstances[room.worldObjectInstances.length - 1]).subObjects.Push(cheapInstance);
					}
				}
			}
			
			
			}
		
		// Outside chasm rooms every 2 (large objects, cannons, the cheat sheet) goes back to 0
		// before the next eligibility queries; in chasms those marks stay.
		if(room.detailType.architectureType != ArchitectureType.Chasms) {		
		for(newInt2 = 0; newInt2 < room.sizeX; newInt2++) {
			for(newInt3 = 0; newInt3 < room.sizeY; newInt3++) {
				if(objectGrid[newInt2,newInt3] == 2)
					objectGrid[newInt2,newInt3] = 0;
			}
		}
		}
		
		
		// Explosive barrels (trap 9) on an explosiveBarrelsInRoomRate roll: area ×
		// explosiveBarrelsPerSquare rounded, e.g. 5x4 at 0.15 gives 3. Each barrel lowers the
		// medium count by one, clamped to 0 to 100.
		if(Random.value < globalGameControls.explosiveBarrelsInRoomRate) {
			// put a few barrels down
			newInt2 = Mathf.RoundToInt(room.sizeX*room.sizeY*globalGameControls.explosiveBarrelsPerSquare); 
			eligiblePositions.Clear();
			eligiblePositions = EligiblePositions(floor, room.originX, room.originY, objectGrid, room);
			if(eligiblePositions.length > 0) {		
				for(newInt = 0; newInt < newInt2; newInt++) {
					newInt1 = Mathf.RoundToInt(Random.Range(0, eligiblePositions.length));
					newI0 = (int)((Vector3)eligiblePositions[newInt1]).x;
					newI1 = (int)((Vector3)eligiblePositions[newInt1]).y;
					newWO = floor.type.traps[9];
					newPos = P(	room.originX + newI0,
							 	room.originY + newI1,
							 	0);
					if(room.masterGrid != null)
						newPos.y = newPos.y + (100f*(room.masterGrid[newI0, newI1]/2f));
					AddWorldObjectInstance(	room,
											newPos,
											Quaternion.Euler(0, Random.Range(0F,360F), 0),
											newWO,
											9,
											true,
											new Vector2(room.originX + newI0, room.originY + newI1),
											null
									);
					if(room.detailType.architectureType != ArchitectureType.Chasms)
						objectGrid[newI0, newI1] = 2;
					amountOfMedium = Mathf.Clamp(amountOfMedium - 1, 0, 100);
				}
			}
		}
		
		
		bool lootCrateHere = false;
		
		eligiblePositions.Clear();
		// Medium objects take medium wall spots. With an upper arcade, loot crates may go on
		// positions from UpperArcadePositions instead, which are used as the position directly.
		eligiblePositions = EligibleWallPositionsMedium(room, room.sizeX, room.sizeY, objectGrid);
		
		Array upperArcadeGrid = null;
		
		if(anyUpperArcade)
			upperArcadeGrid = UpperArcadePositions(room, usedPowerSOUPos);
		else                                   
			upperArcadeGrid = new Array();
		
		if(eligiblePositions.length > 0) {
		// Library layout 1 raises the medium count by 75%, truncated (4 becomes 7); layout 2 drops
		// it to 0.
		if(room.detailType.architectureType == ArchitectureType.Library) {
			if(AuxArrayFloat(room, 0, 0) == 1) 
				amountOfMedium = (int)(amountOfMedium*1.75f);
			else if(AuxArrayFloat(room, 0, 0) == 2)
				amountOfMedium = 0;
		}
			
		for (newInt = 0; newInt < amountOfMedium && eligiblePositions.length > 0; newInt++) {
			newInt1 = Random.Range(0, eligiblePositions.length);
			lootCrateHere = false;
			
			// A lootCrateFromWOMRate roll swaps the object for the loot crate (shrine 14). A crate
			// placed upstairs doesn't use up the wall spot, so a later pass can still fill it.
			if(Random.value < globalGameControls.lootCrateFromWOMRate) {
				lootCrateHere = true;
				newInt2 = 14;
				newWO = floor.type.shrines[newInt2];
				thisIsEnclosure = true;			
			}
			else if(room.detailType.objectsMedium.Length > 0){
				if(Random.value < room.detailType.universalMediumProb) {
					newInt2 = Random.Range(0, floor.type.mediumWOsUniversal.Length);
					newWO = floor.type.mediumWOsUniversal[newInt2];
					thisIsEnclosure = true;
					}
				else {
					newInt2 = Random.Range(0, room.detailType.objectsMedium.Length);
					newWO = room.detailType.objectsMedium[newInt2];
					thisIsEnclosure = false;
					}
				}
			else {
				newInt2 = Random.Range(0, floor.type.mediumWOsUniversal.Length);
				newWO = floor.type.mediumWOsUniversal[newInt2];
				thisIsEnclosure = true;
			}
			
			if(lootCrateHere && upperArcadeGrid.length > 0) {
				// place loot crate
				newInt1 = Random.Range(0, upperArcadeGrid.length);
				newPos = (Vector3)upperArcadeGrid[newInt1];
				// no worry about wall orientation or masterGrid there
				AddWorldObjectInstance(	room,
										newPos,
										Quaternion.Euler(0, Random.Range(0,360), 0),
										newWO,
										newInt2,
										thisIsEnclosure,
										new Vector2(-1, -1),
										null
								);
				upperArcadeGrid.RemoveAt(newInt1);
			}
			else {
			// Ground objects start at the groundLevelGrid level; on a masterGrid y is set directly
			// to the dungeon origin height plus 100 × value / 2, never below that origin. The cell
			// is marked 1.
			newPos = P(	room.originX + (int)((Vector3)eligiblePositions[newInt1]).x,
						room.originY + (int)((Vector3)eligiblePositions[newInt1]).y,
						groundLevelGrid[room.originX + (int)((Vector3)eligiblePositions[newInt1]).x, room.originY + (int)((Vector3)eligiblePositions[newInt1]).y]);
			if(room.masterGrid != null)
				newPos.y = dungeonOrigin.transform.position.y + Mathf.Max(0, 100f*(room.masterGrid[(int)((Vector3)eligiblePositions[newInt1]).x, (int)((Vector3)eligiblePositions[newInt1]).y] / 2f));
			newInt3 = Random.Range(0, 360);
			newRot = Quaternion.Euler(0, newInt3, 0);
			AddWorldObjectInstance(	room,
									newPos,
									newRot,
									newWO,
									newInt2,
									thisIsEnclosure,
									new Vector2(room.originX + ((Vector3)eligiblePositions[newInt1]).x, room.originY + ((Vector3)eligiblePositions[newInt1]).y),
									null
							);
			objectGrid[(int)((Vector3)eligiblePositions[newInt1]).x, (int)((Vector3)eligiblePositions[newInt1]).y] = 1;
			
			eligiblePositions.RemoveAt(newInt1);
			}
		}
		}
		}
		}
		
		// Large spikes rooms ask GetRandomSpecificNMEType for one type; otherwise a 5x5 open room
		// may become ranged-only on a rangedOnlyBigRoomRate roll, logging its origin. Every marker
		// from the default loop below then uses that type.
		int askingOutsiders = -1;
		if(needsLocksToPutKey) askingOutsiders = GetRandomSpecificNMEType(floor, true, false);
		else if(Random.value < globalGameControls.rangedOnlyBigRoomRate && room.sizeX == 5 && room.sizeY == 5 && ArchitectureTypeIsOpenSpace(room.detailType.architectureType)) {
			askingOutsiders = GetRandomSpecificNMEType(floor, false, true);
			print("BIG ROOM AT [" + room.originX + "," + room.originY + "] IS RANGED ONLY");
		}
		
		bool pleaseLazy = false;
		// Charger rooms on type-1 floors keep two thirds of the enemies rounded up, e.g. 5 becomes
		// ceil(3.33) = 4, and the first marker is type 7 unless askingOutsiders is set, which
		// takes precedence.
		if(ArchitectureTypeIsOpenSpace(room.detailType.architectureType) && floor.typeIndex == 1 && Random.value < globalGameControls.chargerRoomRate) {
			// Charger Room!
			pleaseLazy = true;
			amountOfEnemies = Mathf.CeilToInt(amountOfEnemies * 0.666f);
		}
		
		// Small spikes rooms get no enemies from the default loop.
		if(room.detailType.architectureType == ArchitectureType.SpikesRoom && room.sizeX + room.sizeY == 6)
			amountOfEnemies = 0;
		// Variant rooms hand enemy placement to PopulateRoomByVariant with at least one enemy,
		// even when the count fell to 0.
		if(room.gameplayVariant != Variant.Default) {
			PopulateRoomByVariant(floor, room, Mathf.Max(amountOfEnemies, 1));
		}
		else {
		if(eligiblePositions != null)
			eligiblePositions.Clear();
		eligiblePositions = EligiblePositions(floor, room.originX, room.originY, objectGrid, room);
		
		if(upperPositions != null)
			upperPositions.Clear();
		upperPositions = EligibleUpperPositions(floor, room, true);
		
		// The count grows by the share of upper spots: 4 enemies with 3 upper and 12 ground spots
		// become (int)(4 × 1.25) = 5.
		if(upperPositions.length > 0 && eligiblePositions.length > 0)
			amountOfEnemies = (int)(amountOfEnemies * (float)(1 + (float)upperPositions.length/eligiblePositions.length));
		
		newV3 = new Vector3();
		
		// Each marker picks an upper or a ground spot with even odds, taking upper when ground is
		// empty and ground when upper is empty. A spot is only removed while spots outnumber
		// enemies, so with 2 spots for 5 enemies the spots are reused and markers share cells.
		for (newInt = 0; newInt < amountOfEnemies && (eligiblePositions.length > 0 || upperPositions.length > 0); newInt++) {
			if(upperPositions.length > 0) {
			if(Random.value < 0.5f || eligiblePositions.length == 0) { // UPPER ARCADE
				newInt1 = Random.Range(0, upperPositions.length);
				newV3 = (Vector3)upperPositions[newInt1];
				markerLevel = 1;
				if(upperPositions.length + eligiblePositions.length > amountOfEnemies)
					upperPositions.RemoveAt(newInt1);
				}
			else {
				newInt1 = Random.Range(0, eligiblePositions.length);
				newV3 = (Vector3)eligiblePositions[newInt1];
				markerLevel = 0;
				if(eligiblePositions.length + upperPositions.length > amountOfEnemies)
					eligiblePositions.RemoveAt(newInt1);
				}
			}
			else {
				newInt1 = Random.Range(0, eligiblePositions.length);
				newV3 = (Vector3)eligiblePositions[newInt1];
				markerLevel = 0;
				if(eligiblePositions.length > amountOfEnemies)
					eligiblePositions.RemoveAt(newInt1);
				}
			newPos = P((int)(room.originX + newV3.x), (int)(room.originY + newV3.y), 0);
			// With a masterGrid the marker level becomes max(0, value / 2), replacing the
			// upper-arcade level of 1.
			if(room.masterGrid != null) {
				newPos.y = newPos.y + 100f*(room.masterGrid[(int)newV3.x, (int)newV3.y]/2f);
				markerLevel = Mathf.Max(0, room.masterGrid[(int)newV3.x, (int)newV3.y]/2f);
				}
			newInt4 = Random.Range(0, 360);
			// Each marker is shifted up to 0.4 of a cell in x and z.
			newPos.x = newPos.x + Random.Range(globalGameControls.boxSize*-0.4f, globalGameControls.boxSize*0.4f);
			newPos.z = newPos.z + Random.Range(globalGameControls.boxSize*-0.4f, globalGameControls.boxSize*0.4f);
			if(askingOutsiders >= 0) newInt2 = askingOutsiders;
			else if(pleaseLazy) {
				newInt2 = 7;
				pleaseLazy = false;
			}
			else newInt2 = GetRandomNMETypeForRoom(room, null);
			AddNMEMarker(	room,
						 	newPos,
						 	new Vector3(0, newInt4, 0), 
							true,
							null,
							newInt2,
							markerLevel
							);
		}
		}
	}
	
	/// <summary>
	/// Reads one cell of auxArray, an Array of Arrays holding boxed numbers; Convert.ToInt32 rounds
	/// a fractional value to the nearest whole number, halves going to the even one (2.5 gives 2).
	/// </summary>
	private static int AuxArrayInt(Room room, int row, int column) {
		return System.Convert.ToInt32(((Array)room.auxArray[row])[column]);
	}
	
	/// <summary>
	/// Float counterpart, used where the value feeds an angle, a position or a comparison against a
	/// type code.
	/// </summary>
	private static float AuxArrayFloat(Room room, int row, int column) {
		return System.Convert.ToSingle(((Array)room.auxArray[row])[column]);
	}
}
