/*
 * Opens a secret entrance through a wall tile and finds wall tiles that could hold one.
 * SetSecretEntrance takes (x, y, yaw) and turns the yaw into a grid step, treating the tile one
 * step ahead and the tile one step behind as the two sides. It adjusts the quest face, stores
 * floor.secretEntrance, digs through cave rock on either side as needed, strips objects from both
 * tiles through ClearWOIsFromRoomTile or ClearWOIsFromCorridorTile, and adds a minimap icon.
 * AnnexEnclave scans rooms and then corridors for a suitable tile and returns it in the same (x,
 * y, yaw) form, or (-1, -1, -1). CaveTileAccessible tells open in-bounds cave tiles from rock.
 */
using UnityEngine;

public partial class WorldFunctions : MonoBehaviour {

	/// <summary>
	/// Returns false when the behind tile has a negative index, is a room tile whose index is past
	/// floor.rooms, or fails cave clearing; by then floor.secretEntrance is already overwritten.
	/// Returns true once both tiles are cleared, even if digging on the ahead side never reached
	/// open ground.
	/// </summary>
	public virtual bool SetSecretEntrance(Floor floor, Vector3 secretEntrance) {
		int[] headingVec = new int[2];
		// Yaw 0, 90, 180 and 270 map to steps (0, 1), (1, 0), (0, -1) and (-1, 0); any other value
		// leaves (0, 0), so both side tiles become the entrance tile itself.
		var orientation = secretEntrance.z;
		if (orientation == 0) {
			headingVec [0] = 0; 
			headingVec [1] = 1;
		} else if (orientation == 90) {
			headingVec [0] = 1; 
			headingVec [1] = 0;
		} else if (orientation == 180.0f) {
			headingVec [0] = 0; 
			headingVec [1] = -1;
		} else if (orientation == 270.0f) { //rotation == 270
			headingVec [0] = -1;
			headingVec [1] = 0;
		}

		// Where floor.grid is 3 these indices are used into floor.rooms, elsewhere into
		// floor.corridors.
		var ind = floor.indexGrid[(int)(secretEntrance.x + headingVec [0]), (int)(secretEntrance.y + headingVec [1])];
		var ind2 = floor.indexGrid [(int)(secretEntrance.x - headingVec [0]), (int)(secretEntrance.y - headingVec [1])];
		Vector2 doorSquare = new Vector2 (secretEntrance.x + headingVec[0],   secretEntrance.y + headingVec[1]);
		Vector2 doorSquare2 = new Vector2 (secretEntrance.x - headingVec [0], secretEntrance.y - headingVec [1]);

		// A quest face on the ahead tile with the entrance's yaw, or on the behind tile with the
		// opposite yaw, is handed to RotateQuestFaceIfNeedBe with the entrance's yaw. The test is
		// repeated after that call, so secretEntranceIsQuestFacePos is set only if the face still
		// matches; this method never clears it.
		if (currentQuestFacePosition.x == doorSquare.x && currentQuestFacePosition.y == doorSquare.y && currentQuestFacePosition.z == secretEntrance.z) {
			RotateQuestFaceIfNeedBe (floor, (int)currentQuestFacePosition.z);
		} else if (currentQuestFacePosition.x == doorSquare2.x && currentQuestFacePosition.y == doorSquare2.y && (currentQuestFacePosition.z + 180) % 360 == secretEntrance.z) {
			RotateQuestFaceIfNeedBe (floor, (int)((currentQuestFacePosition.z + 180) % 360));
		}

		if (currentQuestFacePosition.x == doorSquare.x && currentQuestFacePosition.y == doorSquare.y && currentQuestFacePosition.z == secretEntrance.z) {
			secretEntranceIsQuestFacePos = true;
		} else if (currentQuestFacePosition.x == doorSquare2.x && currentQuestFacePosition.y == doorSquare2.y && (currentQuestFacePosition.z + 180) % 360 == secretEntrance.z) {
			secretEntranceIsQuestFacePos = true;
		}

		floor.secretEntrance = secretEntrance;

		// The behind tile needs a non-negative index, and a room tile's index must also lie within
		// floor.rooms.
		if (ind2 >= 0 && (floor.grid [(int)doorSquare2.x, (int)doorSquare2.y] != 3 || ind2 < floor.rooms.Length)) {
			if (floor.grid [(int)doorSquare2.x, (int)doorSquare2.y] == 3 && floor.rooms[ind2].detailType.architectureType == ArchitectureType.Cave) {
				print ("secretEntrance opens into cave.");
				// The tile's local coordinates must fall inside the cave's miniMaze, or the
				// entrance is rejected.
				if (doorSquare2.x - floor.rooms [ind2].originX < floor.rooms [ind2].miniMaze.GetLength (0) &&
					doorSquare2.x - floor.rooms [ind2].originX >= 0 &&
					doorSquare2.y - floor.rooms [ind2].originY < floor.rooms [ind2].miniMaze.GetLength (1) &&
					doorSquare2.y - floor.rooms [ind2].originY >= 0) {
					// Here a true miniMaze entry is rock. The walk starts on the behind tile and
					// moves away from the entrance, clearing rock; it stops at the first open tile
					// or as soon as a side neighbour is open, since that neighbour already joins
					// the tunnel to the cave.
					if (floor.rooms[ind2].miniMaze[(int)(doorSquare2.x - floor.rooms[ind2].originX), (int)(doorSquare2.y - floor.rooms[ind2].originY)]) {
						print ("secretEntrance opens into solid rock, clearing...");
						var x = (int)(doorSquare2.x - floor.rooms [ind2].originX);
						var y = (int)(doorSquare2.y - floor.rooms [ind2].originY);
						var whileCounter = 0;

						if (headingVec [0] != 0) {
							x = (int)(doorSquare2.x - floor.rooms [ind2].originX);
							while (x < floor.rooms[ind2].sizeX && x >= 0 && whileCounter < 100) {
								if (floor.rooms [ind2].miniMaze [x, y])
									floor.rooms [ind2].miniMaze [x, y] = false;
								else
									break;
								if (y + 1 < floor.rooms [ind2].sizeY) {
									if (!floor.rooms [ind2].miniMaze [x, y + 1])
										break;
									// With a heading step of -1 the walk moves toward higher x, so
									// x == 0 is the column on the entrance side; with 1 it is the
									// last column. On that column both side neighbours are cleared
									// too, giving a three-tile mouth.
									if (headingVec [0] == -1 && x == 0)
										floor.rooms [ind2].miniMaze [x, y + 1] = false;
									if (headingVec [0] == 1 && x == floor.rooms [ind2].sizeX - 1)
										floor.rooms [ind2].miniMaze [x, y + 1] = false;
								}
								if (y - 1 >= 0) {
									if (!floor.rooms [ind2].miniMaze [x, y - 1])
										break;
									if (headingVec [0] == -1 && x == 0)
										floor.rooms [ind2].miniMaze [x, y - 1] = false;
									if (headingVec [0] == 1 && x == floor.rooms [ind2].sizeX - 1)
										floor.rooms [ind2].miniMaze [x, y - 1] = false;
								}
								whileCounter++;
								x -= headingVec [0];
							}
						} else {
							y = (int)(doorSquare2.y - floor.rooms [ind2].originY);
							// The vertical case mirrors the horizontal one with x and y swapped.
							while (y < floor.rooms[ind2].sizeY && y >= 0 && whileCounter < 100) {
								if (floor.rooms [ind2].miniMaze [x, y])
									floor.rooms [ind2].miniMaze [x, y] = false;
								else
									break;
								if (x + 1 < floor.rooms [ind2].sizeX) {
									if (!floor.rooms [ind2].miniMaze [x + 1, y])
										break;
									if (headingVec [1] == -1 && y == 0)
										floor.rooms [ind2].miniMaze [x + 1, y] = false;
									if (headingVec [1] == 1 && y == floor.rooms [ind2].sizeY - 1)
										floor.rooms [ind2].miniMaze [x + 1, y] = false;
								}
								if (x - 1 >= 0) {
									if (!floor.rooms [ind2].miniMaze [x - 1, y])
										break;
									if (headingVec [1] == -1 && y == 0)
										floor.rooms [ind2].miniMaze [x - 1, y] = false;
									if (headingVec [1] == 1 && y == floor.rooms [ind2].sizeY - 1)
										floor.rooms [ind2].miniMaze [x - 1, y] = false;
								}
								whileCounter++;
								y -= headingVec [1];
							}
						}

						// whileCounter caps the walk at 100 steps, and reaching the cap rejects
						// the entrance.
						if (whileCounter >= 100) {
							print ("ERROR CLEARING CAVE FOR SECRET ENTRANCE");	
							return false;
						}
					}
				} else {
					print ("There is something wrong with the secretEntrance opening into solid rock. Can't clear.");
					return false;
				}
			}
		} else {
			return false;
		}

		// A cave on the ahead side is dug from the ahead tile along the heading until
		// CaveTileAccessible finds open floor or the walk leaves the room; stop records reaching
		// open floor.
		var detectIfClearingNeedInCaveRoom = floor.grid [(int)(doorSquare.x), (int)(doorSquare.y)] == 3;
		if (detectIfClearingNeedInCaveRoom && floor.rooms[ind].detailType.architectureType == ArchitectureType.Cave) {
			print ("Secret Entrance room is Cave.");
			bool stop = false;
			var x2 = 0;
			var y2 = 0;
			if(headingVec[1] != 0) {
				x2 = (int)(secretEntrance.x + headingVec[0] - floor.rooms[ind].originX);
				y2 = (int)(secretEntrance.y + headingVec[1] - floor.rooms[ind].originY);
				while (y2 >= 0 && y2 < floor.rooms[ind].sizeY && !stop) {
					print ("X = " + x2 + " , Y = " + y2);
					if(!CaveTileAccessible(floor.rooms[ind], x2, y2)) floor.rooms[ind].miniMaze[x2, y2] = false;
					else stop = true;
					y2 += headingVec[1];
				}
			} else {
				y2 = (int)(secretEntrance.y + headingVec[1] - floor.rooms[ind].originY);
				x2 = (int)(secretEntrance.x + headingVec[0] - floor.rooms[ind].originX);
				while (x2 >= 0 && x2 < floor.rooms[ind].sizeX && !stop) {
					if(!CaveTileAccessible(floor.rooms[ind], x2, y2)) floor.rooms[ind].miniMaze[x2, y2] = false;
					else stop = true;
					x2 += headingVec[0];
				}
			}

			// If the straight dig left the room without meeting open floor, the walk steps back
			// onto the last row or column inside the room and sweeps sideways: first toward higher
			// coordinates up to the room edge, then from the start toward lower ones, so the
			// cleared tiles form a T. If that also fails, a message is printed and the method
			// carries on.
			if (!stop) {
				print ("Cleared a straight line of rock and still no access to secretEntrance. Clearing some more...");
				if (headingVec [1] != 0) {
					y2 -= headingVec [1];
					x2 = (int)(secretEntrance.x + headingVec [0] - floor.rooms [ind].originX);
					while (x2 < floor.rooms [ind].sizeX && !stop) {
						if (!CaveTileAccessible (floor.rooms [ind], x2, y2))
							floor.rooms [ind].miniMaze [x2, y2] = false;
						else
							stop = true;
						x2++;
					}
					if (!stop) {
						x2 = (int)(secretEntrance.x + headingVec [0] - floor.rooms [ind].originX);
						while (x2 >= 0 && !stop) {
							if (!CaveTileAccessible (floor.rooms [ind], x2, y2))
								floor.rooms [ind].miniMaze [x2, y2] = false;
							else
								stop = true;
							x2--;
						}
					}
				} else {
					x2 -= headingVec [0];
					y2 = (int)(secretEntrance.y + headingVec [1] - floor.rooms [ind].originY);
					while (y2 < floor.rooms [ind].sizeY && !stop) {
						if (!CaveTileAccessible (floor.rooms [ind], x2, y2))
							floor.rooms [ind].miniMaze [x2, y2] = false;
						else
							stop = true;
						y2++;
					}
					if (!stop) {
						y2 = (int)(secretEntrance.y + headingVec [1] - floor.rooms [ind].originY);
						while (y2 >= 0 && !stop) {
							if (!CaveTileAccessible (floor.rooms [ind], x2, y2))
								floor.rooms [ind].miniMaze [x2, y2] = false;
							else
								stop = true;
							y2--;
						}
					}
				}
			} else
				print ("Cleared a path through rock first try I think");
			
			if (!stop)
				print ("Cleared a whole T of rock and still no access to secretEntrance. I give up.");
		}

		// For a corridor tile the blocked yaw is the direction from that tile toward the entrance:
		// the opposite of the entrance's yaw on the ahead tile, and equal to it on the behind
		// tile.
		if (floor.grid [(int)doorSquare.x, (int)doorSquare.y] == 3) {
			ClearWOIsFromRoomTile (floor.rooms [ind], doorSquare, true);
		} else {
			print ("ENTRANCE Z = " + secretEntrance.z);
			ClearWOIsFromCorridorTile (floor, floor.corridors [ind], doorSquare, (secretEntrance.z + 180) % 360);
		}
			
		if (floor.grid [(int)doorSquare2.x, (int)doorSquare2.y] == 3) {
			ClearWOIsFromRoomTile (floor.rooms [ind2], doorSquare2, true);
		} else {
			ClearWOIsFromCorridorTile (floor, floor.corridors [ind2], doorSquare2, secretEntrance.z);
		}
			
		minimap.AddSecretEntranceIcon ((int)secretEntrance.x, (int)secretEntrance.y);
		return true;
	}

	/// <summary>
	/// Out-of-range coordinates count as inaccessible instead of throwing; in-range tiles are
	/// accessible when their miniMaze entry is false.
	/// </summary>
	public virtual bool CaveTileAccessible(Room room, int x, int y) {
		if (x >= 0 && y >= 0 && x < room.sizeX && y < room.sizeY && !room.miniMaze [x, y])
			return true;
		else
			return false;
	}

	/// <summary>
	/// Clears a room tile beside an opening, matching objects on pos.x and pos.y, and uses pos.z
	/// only as the yaw of the wall object to drop.
	/// </summary>
	public virtual void ClearWOIsFromRoomTile(Room room, Vector3 pos, bool lightToo) {
		if (lightToo && room.detailType.architectureType != ArchitectureType.Cellar) {
			// Only the first light found at the tile is removed, and cellar rooms keep their
			// lights.
			for (var i = 0; i < room.lightWOIs.length; i++) {
				if (((dynamic)room.lightWOIs[i]).position.x == pos.x && ((dynamic)room.lightWOIs[i]).position.y == pos.y) {
					room.lightWOIs.RemoveAt (i);
					break;
				}
			}
		}

		// Only the first sizeBracket 2 instance on the tile is examined, and the loop breaks
		// whether or not it was removed. It stays in a cell block when its world object is usable,
		// or when that world object's sizeBracket is 5.
		for (var i = 0; i < room.worldObjectInstances.length; i++) {
			if (((dynamic)room.worldObjectInstances[i]).gridPos.x == pos.x && ((dynamic)room.worldObjectInstances[i]).gridPos.y == pos.y && ((dynamic)room.worldObjectInstances[i]).sizeBracket == 2) {
				if (room.detailType.architectureType == ArchitectureType.CellBlock && ((dynamic)room.worldObjectInstances[i]).worldObject.usable) {
					//must be a usable door...so don't delete it!
				} else if (((dynamic)room.worldObjectInstances[i]).worldObject.sizeBracket != 5) {
					room.worldObjectInstances.RemoveAt (i);
				}
				break;
			}
		}
		for (var i = 0; i < room.worldObjectInstances.length; i++) {
			// The first sizeBracket 3 instance on the tile is removed only when its yaw equals
			// pos.z.
			if (((dynamic)room.worldObjectInstances[i]).gridPos.x == pos.x && ((dynamic)room.worldObjectInstances[i]).gridPos.y == pos.y && ((dynamic)room.worldObjectInstances[i]).sizeBracket == 3) {
				//deal with stupid floor piece on top of room door
				if (((dynamic)room.worldObjectInstances[i]).rotation.eulerAngles.y == pos.z) {
					print ("Clearing wall object from room tile " + pos);
					room.worldObjectInstances.RemoveAt (i);
				}
				break;
			}	
		}
	}

	/// <summary>
	/// blockedOrientation is the yaw that faces the new opening from this tile.
	/// </summary>
	public virtual void ClearWOIsFromCorridorTile(Floor floor, Corridor corridor, Vector3 pos, float blockedOrientation) {
		int[] adjacents = null;
		// Matching lights are at this tile with position.z 0 and face the blocked yaw. Each one
		// turns to the first of 0, 90, 180, 270 whose AdjacentTiles entry (indices 0..3 in that
		// order) is 4 and that is not the blocked yaw. A light with no such yaw is removed and the
		// scan ends.
		for (var i = 1; i < floor.corridorLights.length; i++) {
			if (((dynamic)floor.corridorLights[i]).position.x == pos.x && ((dynamic)floor.corridorLights[i]).position.y == pos.y 
				&& ((dynamic)floor.corridorLights[i]).position.z == 0 && Mathf.Approximately((float)((dynamic)floor.corridorLights[i]).rotation.eulerAngles.y, (float)blockedOrientation)) {
				adjacents = AdjacentTiles (floor, (int)pos.x, (int)pos.y);
				if (adjacents [0] == 4 && !Mathf.Approximately (blockedOrientation, 0.0f)) ((dynamic)floor.corridorLights [i]).rotation = Quaternion.identity;
				else if (adjacents [1] == 4 && !Mathf.Approximately (blockedOrientation, 90.0f)) ((dynamic)floor.corridorLights [i]).rotation = Quaternion.Euler (0, 90, 0);
				else if (adjacents [2] == 4 && !Mathf.Approximately (blockedOrientation, 180.0f)) ((dynamic)floor.corridorLights [i]).rotation = Quaternion.Euler (0, 180, 0);
				else if (adjacents [3] == 4 && !Mathf.Approximately (blockedOrientation, 270.0f)) ((dynamic)floor.corridorLights [i]).rotation = Quaternion.Euler (0, 270, 0); //heading west
				else {
					floor.corridorLights.RemoveAt(i);
					break;
				}
			}
		}

		// Only the first sizeBracket 2 instance on the tile is removed.
		for (var i = 0; i < corridor.worldObjectInstances.length; i++) {
			if (((dynamic)corridor.worldObjectInstances[i]).gridPos.x == pos.x && ((dynamic)corridor.worldObjectInstances[i]).gridPos.y == pos.y && ((dynamic)corridor.worldObjectInstances[i]).sizeBracket == 2) {
				corridor.worldObjectInstances.RemoveAt (i);
				break;
			}
		}

		// Every sizeBracket 3 instance on the tile is removed; walking backward keeps RemoveAt
		// from shifting an unvisited entry into the current index.
		var tempInt = corridor.worldObjectInstances.length;
		for (var i = tempInt - 1; i >= 0; i--) {
			if (((dynamic)corridor.worldObjectInstances[i]).gridPos.x == pos.x && ((dynamic)corridor.worldObjectInstances[i]).gridPos.y == pos.y && ((dynamic)corridor.worldObjectInstances[i]).sizeBracket == 3) {
				corridor.worldObjectInstances.RemoveAt (i);
			}
		}
			
		// A quest face here that faces the blocked yaw is turned by the same rule as the lights.
		// One facing elsewhere is left alone. Only when the face is not on this tile is the first
		// sizeBracket 5 instance removed.
		if (currentQuestFacePosition.x == pos.x && currentQuestFacePosition.y == pos.y) {
			if (blockedOrientation == currentQuestFacePosition.z) {
				print ("Rotating quest face.");
				adjacents = AdjacentTiles (floor, (int)pos.x, (int)pos.y);
				if (adjacents [0] == 4 && !Mathf.Approximately (blockedOrientation, 0.0f)) currentQuestFacePosition.z = 0;
				else if (adjacents [1] == 4 && !Mathf.Approximately (blockedOrientation, 90.0f)) currentQuestFacePosition.z = 90;
				else if (adjacents [2] == 4 && !Mathf.Approximately (blockedOrientation, 180.0f)) currentQuestFacePosition.z = 180;
				else if (adjacents [3] == 4 && !Mathf.Approximately (blockedOrientation, 270.0f)) currentQuestFacePosition.z = 270; //heading west
			}
		} else {
			for (var i = 0; i < corridor.worldObjectInstances.length; i++) {
				if (((dynamic)corridor.worldObjectInstances[i]).gridPos.x == pos.x && ((dynamic)corridor.worldObjectInstances[i]).gridPos.y == pos.y && ((dynamic)corridor.worldObjectInstances[i]).sizeBracket == 5) {
					corridor.worldObjectInstances.RemoveAt (i);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Looks for a wall tile between a targetWalkerThrough area and an exitWalkerThrough one and
	/// returns (x, y, yaw), with the yaw pointing from the target side toward the reachable side,
	/// or (-1, -1, -1) when nothing fits.
	/// </summary>
	public virtual Vector3 AnnexEnclave(Floor floor) {
		Vector3 annexDoor = new Vector3 ();
		bool breakOut = false;
		var ioObsScvs = 0;
		Room room = null;
		bool isCaveRoom = false;
		bool isClearCave = false;
		bool breakOutOfCaveCheck = false;
		for (var i = 0; i < floor.rooms.Length && !breakOut; i++) {
			room = floor.rooms [i];
			// Layout 2 libraries are never annexed; neither are special or falling-ceiling rooms,
			// and a candidate must have targetWalkerThrough set.
			if (room.detailType.architectureType == ArchitectureType.Library && ((dynamic)room.auxArray[0])[0] == 2) {
				// do not annex IO, Obs or Scv rooms.
			} else if (room.targetWalkerThrough && room.type != RoomType.Special && room.detailType.architectureType != ArchitectureType.FallingCeiling) {
				isCaveRoom = false;
				isClearCave = false;
				if (room.detailType.architectureType == ArchitectureType.Cave) isCaveRoom = true;

				// Each side is sampled at every second tile from the origin. A tile is usable only
				// where secretPassageGrid on the wall tile is at most 0, and for a room with a
				// masterGrid only where the edge cell there is 0.
				for (var x = room.originX; x < room.originX + room.sizeX; x += 2) {
					if (floor.secretPassageGrid [x, room.originY - 1] <= 0) {
						// For caves isClearCave is true when the edge tile is rock, which blocks
						// joining another room there but not a corridor.
						if (isCaveRoom) {
							isClearCave = true;
							if (!room.miniMaze [x - room.originX, 0]) isClearCave = false;
						}

						/* Search north */
						if (room.originY - 2 > 0) {
							breakOutOfCaveCheck = false;
							if (room.masterGrid != null) {
								breakOutOfCaveCheck = true;
								if (room.masterGrid [x - room.originX, 0] == 0) breakOutOfCaveCheck = false;
							}
							if (!breakOutOfCaveCheck) {
								// Two tiles out, a room neighbour (grid 3) must be
								// exitWalkerThrough, not a layout 2 library, and accepted by
								// MasterRoomHasAccess. A corridor neighbour (grid 6) must be
								// exitWalkerThrough, and RoomHasAccessToLevel must accept the edge
								// tile at the corridor's ground level. The door is the wall tile
								// between them, facing 180 toward the north neighbour.
								if (floor.grid [x, room.originY - 2] == 3) {
									ioObsScvs = floor.indexGrid [x, room.originY - 2];
									if (floor.rooms [ioObsScvs].exitWalkerThrough && !isClearCave) {
										if (floor.rooms [ioObsScvs].detailType.architectureType != ArchitectureType.Library || ((dynamic)floor.rooms [ioObsScvs].auxArray [0]) [0] != 2) {
											if (MasterRoomHasAccess (floor.rooms [ioObsScvs], x, room.originY - 2, 0)) {
												breakOut = true;
												annexDoor = new Vector3 (x, room.originY - 1, 180);
												break;
											}
										}
									}
								} else if (floor.grid [x, room.originY - 2] == 6) {
									ioObsScvs = floor.indexGrid [x, room.originY - 2];
									if (floor.corridors [ioObsScvs].exitWalkerThrough && RoomHasAccessToLevel (room, x, room.originY, groundLevelGrid [x, room.originY - 2], x, room.originY - 2)) {
										breakOut = true;
										annexDoor = new Vector3 (x, room.originY - 1, 180);
										break;
									}
								}
							}
						}
					}

					// The south, west and east sides repeat the test with yaws 0, 270 and 90. A
					// break ends only the surrounding x or y loop, and breakOut stops the room
					// loop after this room.
					if (floor.secretPassageGrid [x, room.originY + room.sizeY] <= 0) {
						if (isCaveRoom) {
							isClearCave = true;
							if (!room.miniMaze [x - room.originX, room.sizeY - 1]) isClearCave = false;
						}

						/* Search South */
						if (room.originY + room.sizeY + 1 < floor.grid.GetLength (1)) {
							breakOutOfCaveCheck = false;
							if (room.masterGrid != null) {
								breakOutOfCaveCheck = true;
								if (room.masterGrid [x - room.originX, room.sizeY - 1] == 0) breakOutOfCaveCheck = false;
							}
							if (!breakOutOfCaveCheck) {
								if (floor.grid [x, room.originY + room.sizeY + 1] == 3) {
									ioObsScvs = floor.indexGrid [x, room.originY + room.sizeY + 1];
									if (floor.rooms [ioObsScvs].exitWalkerThrough && !isClearCave) {
										if (floor.rooms [ioObsScvs].detailType.architectureType != ArchitectureType.Library || ((dynamic)floor.rooms [ioObsScvs].auxArray [0]) [0] != 2) {
											if (MasterRoomHasAccess (floor.rooms [ioObsScvs], x, room.originY + room.sizeY + 1, 0)) {
												breakOut = true;
												annexDoor = new Vector3 (x, room.originY + room.sizeY, 0);
												break;
											}
										}
									}
								} else if (floor.grid [x, room.originY + room.sizeY + 1] == 6) {
									ioObsScvs = floor.indexGrid [x, room.originY + room.sizeY + 1];
									if (floor.corridors [ioObsScvs].exitWalkerThrough && RoomHasAccessToLevel (room, x, room.originY + room.sizeY - 1, groundLevelGrid [x, room.originY + room.sizeY + 1], x, room.originY + room.sizeY + 1)) {
										breakOut = true;
										annexDoor = new Vector3 (x, room.originY + room.sizeY, 0);
										break;
									}
								}
							}
						}
					}
				}

				for (var y = room.originY; y < room.originY + room.sizeY; y += 2) {
					if (floor.secretPassageGrid [room.originX - 1, y] <= 0) {
						if (isCaveRoom) {
							isClearCave = true;
							if (!room.miniMaze [0, y - room.originY]) isClearCave = false;
						}

						/* Search West */
						if (room.originX - 2 > 0) {
							breakOutOfCaveCheck = false;
							if (room.masterGrid != null) {
								breakOutOfCaveCheck = true;
								if (room.masterGrid [0, y - room.originY] == 0) breakOutOfCaveCheck = false;
							}
							if (!breakOutOfCaveCheck) {
								if (floor.grid [room.originX - 2, y] == 3) {
									ioObsScvs = floor.indexGrid [room.originX - 2, y];
									if (floor.rooms [ioObsScvs].exitWalkerThrough && !isClearCave) {
										if (floor.rooms [ioObsScvs].detailType.architectureType != ArchitectureType.Library || ((dynamic)floor.rooms [ioObsScvs].auxArray [0]) [0] != 2) {
											if (MasterRoomHasAccess (floor.rooms [ioObsScvs], room.originX - 2, y, 0)) {
												breakOut = true;
												annexDoor = new Vector3 (room.originX - 1, y, 270);
												break;
											}
										}
									}
								} else if (floor.grid [room.originX - 2, y] == 6) {
									ioObsScvs = floor.indexGrid [room.originX - 2, y];
									if (floor.corridors [ioObsScvs].exitWalkerThrough && RoomHasAccessToLevel (room, room.originX, y, groundLevelGrid [room.originX - 2, y], room.originX - 2, y)) {
										breakOut = true;
										annexDoor = new Vector3 (room.originX - 1, y, 270);
										break;
									}
								}
							}
						}
					}

					if (floor.secretPassageGrid [room.originX + room.sizeX, y] <= 0) {
						if (isCaveRoom) {
							isClearCave = true;
							if (!room.miniMaze [room.sizeX - 1, y - room.originY]) isClearCave = false;
						}

						/* Search East */
						if (room.originX + room.sizeX + 1 < floor.grid.GetLength (0)) {
							breakOutOfCaveCheck = false;
							if (room.masterGrid != null) {
								breakOutOfCaveCheck = true;
								if (room.masterGrid [room.sizeX - 1, y - room.originY] == 0) breakOutOfCaveCheck = false;
							}
							if (!breakOutOfCaveCheck) {
								if (floor.grid [room.originX + room.sizeX + 1, y] == 3) {
									ioObsScvs = floor.indexGrid [room.originX + room.sizeX + 1, y];
									if (floor.rooms [ioObsScvs].exitWalkerThrough && !isClearCave) {
										if (floor.rooms [ioObsScvs].detailType.architectureType != ArchitectureType.Library || ((dynamic)floor.rooms [ioObsScvs].auxArray [0]) [0] != 2) {
											if (MasterRoomHasAccess (floor.rooms [ioObsScvs], room.originX + room.sizeX + 1, y, 0)) {
												breakOut = true;
												annexDoor = new Vector3 (room.originX + room.sizeX, y, 90);
												break;
											}
										}
									}
								} else if (floor.grid [room.originX + room.sizeX + 1, y] == 6) {
									ioObsScvs = floor.indexGrid [room.originX + room.sizeX + 1, y];
									if (floor.corridors [ioObsScvs].exitWalkerThrough && RoomHasAccessToLevel (room, room.originX + room.sizeX - 1, y, groundLevelGrid [room.originX + room.sizeX + 1, y], room.originX + room.sizeX + 1, y)) {
										breakOut = true;
										annexDoor = new Vector3 (room.originX + room.sizeX, y, 90);
										break;
									}
								}
							}
						}
					}
				}
			}
		}

		// Fallback scan over tiles at odd coordinates with grid value 6 or 2, used as
		// floor.corridors indices, whose corridor has targetWalkerThrough set. In each direction
		// it needs a gap tile of value 4 that is free in secretPassageGrid, with an
		// exitWalkerThrough room tile beyond that RoomHasAccessToLevel accepts at the corridor's
		// ground level. Directions are tested in order +y, +x, -y, -x, so a later match on the
		// same tile replaces an earlier one.
		var ind = 0;
		for (int x = 1; x < floor.grid.GetLength (0) && !breakOut; x += 2) {
			for (int y = 1; y < floor.grid.GetLength (1) && !breakOut; y += 2) {
				if (floor.grid [x, y] == 6 || floor.grid [x, y] == 2) {
					ind = groundLevelGrid [x, y];
					ioObsScvs = floor.indexGrid [x, y];
					if (floor.corridors [ioObsScvs].targetWalkerThrough) {
						if (y + 2 < floor.grid.GetLength (1) && floor.secretPassageGrid [x, y + 1] <= 0 && floor.grid [x, y + 1] == 4 && floor.grid [x, y + 2] == 3 && floor.rooms [floor.indexGrid [x, y + 2]].exitWalkerThrough && RoomHasAccessToLevel (floor.rooms [floor.indexGrid [x, y + 2]], x, y + 2, ind, x, y)) {
							breakOut = true;
							annexDoor = new Vector3 (x, y + 1, 0);
						}
						if (x + 2 < floor.grid.GetLength (0) && floor.secretPassageGrid [x + 1, y] <= 0 && floor.grid [x + 1, y] == 4 && floor.grid [x + 2, y] == 3 && floor.rooms [floor.indexGrid [x + 2, y]].exitWalkerThrough && RoomHasAccessToLevel (floor.rooms [floor.indexGrid [x + 2, y]], x + 2, y, ind, x, y)) {
							breakOut = true;
							annexDoor = new Vector3 (x + 1, y, 90);
						}
						if (y - 2 > 0 && floor.secretPassageGrid [x, y - 1] <= 0 && floor.grid [x, y - 1] == 4 && floor.grid [x, y - 2] == 3 && floor.rooms [floor.indexGrid [x, y - 2]].exitWalkerThrough && RoomHasAccessToLevel (floor.rooms [floor.indexGrid [x, y - 2]], x, y - 2, ind, x, y)) {
							breakOut = true;
							annexDoor = new Vector3 (x, y - 1, 180);
						}
						if (x - 2 > 0 && floor.secretPassageGrid [x - 1, y] <= 0 && floor.grid [x - 1, y] == 4 && floor.grid [x - 2, y] == 3 && floor.rooms [floor.indexGrid [x - 2, y]].exitWalkerThrough && RoomHasAccessToLevel (floor.rooms [floor.indexGrid [x - 2, y]], x - 2, y, ind, x, y)) {
							breakOut = true;
							annexDoor = new Vector3 (x - 1, y, 270);
						}
					}
				}
			}
		}

		return breakOut ? annexDoor : new Vector3(-1, -1, -1);
	}



}
