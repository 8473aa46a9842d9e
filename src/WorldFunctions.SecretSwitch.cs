/*
 * Places one or more secret-switch objects on a floor, with the rules chosen by floor.typeIndex.
 * On type 1 floors it places several switches, stored in floor.brazierAmount. It takes queued
 * master and power positions first and falls back to random tiles in randomly chosen rooms. On
 * other floors it places one switch on a wall-adjacent tile of a single room and faces it outward.
 * The helpers filter candidate tiles: they drop tiles beside grid value 5, keep mini-maze dead
 * ends, and choose a fallback facing. Placement consumes entries from the shared
 * currentMasterWOIPos and currentPowerWOIPos lists.
 */
using UnityEngine;
using UnityScript.Lang;

public partial class WorldFunctions : MonoBehaviour {
	
	public virtual bool SetSecretSwitch(Floor floor, Vector3 secretEntrance) {
		// On type 0 floors, a switch that secretSwitchInUse says is already in use counts as
		// success, and nothing new is placed.
		if (secretSwitchInUse && floor.typeIndex == 0) {return true;}
		if(floor.typeIndex == 2) {
			SetSecretBookPosition(floor);
			// A negative x means no book position was found, so control falls through to the
			// single-switch branch below, because typeIndex 2 is not 1.
			if(secretBookPosition.x >= 0) {
				return true;
			}
		}
		
		Room room = null;
		int x;
		int y;
		int i;
		Array points = new Array();
		bool[,] door = null;
		int index;
		Vector3 pos;
		Vector3 gridPos;
		bool doorPosFound = false;
		// points2 gathers preferred tiles and points gathers fallback tiles; each Vector3 holds
		// the grid x, the grid y and the yaw in degrees as z.
		Array points2 = new Array();
		Array arrIndex = new Array();
		Vector3 arrPos;
		Array eligibleTiles;
		Vector4 trapPos;
		WorldObject wo;
		bool skip;
		
		
		if (floor.typeIndex == 1) {
		
			for (x = 0; x < floor.rooms.Length; x++) {
				if (floor.rooms[x].type == RoomType.Room && floor.rooms[x].exitWalkerThrough) {
				
					// A room flagged dontPlaceWOIs is skipped, except for a spikes room whose
					// sizes do not add up to 6. A flagged 3x3 spikes room stays out, but a 4x3 one
					// is kept.
					skip = floor.rooms[x].detailType.dontPlaceWOIs;
					
					if (floor.rooms[x].detailType.architectureType == ArchitectureType.SpikesRoom && (floor.rooms[x].sizeX + floor.rooms[x].sizeY) != 6) {
						skip = false;
					}
					
					if(!skip) {
						arrIndex.Push(floor.rooms[x]);
					}
				}
			}
			
			Array masterPos = new Array(); 									// This is a copy of the tiles with master woi's on them so that Randomisation can be performed
			Array powerNeededPos = new Array();								// This is a copy of the tiles with power woi's on them so that Randomisation can be performed
			Array powerOptionalPos = new Array(); 							// This is a copy of the tiles with power woi's on them so that Randomisation can be performed
			Array masterIndex = new Array(); 									// This is a copy of the index array that corresponds to masterPos
			Array powerIndexNeeded = new Array(); 							// This is a copy of the index array that corresponds to powerNeededPos
			Array powerIndexOptional = new Array(); 							// This is a copy of the index array that corresponds to powerOptionalPos
			
			// Each queued Vector4 holds the world position in xyz and the room index in w. Only
			// entries in exitWalkerThrough rooms are copied, together with their index in the
			// source list, so that the consumed source entry can be removed later.
			for (x = 0; x < currentMasterWOIPos.length; x++) {
				if (floor.rooms[(int)((Vector4)currentMasterWOIPos[x]).w].exitWalkerThrough) {
					masterPos.Push(currentMasterWOIPos[x]);	
					masterIndex.Push(x);
				}
			}
			
			for(x = 0; x < currentPowerWOIPosNeeded.length; x++) {
				if (floor.rooms[(int)((Vector4)currentPowerWOIPosNeeded[x]).w].exitWalkerThrough) {
					powerNeededPos.Push(currentPowerWOIPosNeeded[x]);
					powerIndexNeeded.Push(x);
				}
			}
			
			for(x = 0; x < currentPowerWOIPosOptional.length; x++) {
				if (floor.rooms[(int)((Vector4)currentPowerWOIPosOptional[x]).w].exitWalkerThrough) {
					powerOptionalPos.Push(currentPowerWOIPosOptional[x]);
					powerIndexOptional.Push(x);
				}
			}
			
			// Check that somewhere can be found. If not, no point carrying on and therefore return false.
			
			if(arrIndex.length < 3) {
				// A single master position on a floor with a locked exit counts as no master
				// position. The method gives up only when there are under three candidate rooms
				// and no usable master or power position.
				if(masterPos.length == 0 || (masterPos.length == 1 && floor.exitLocked)) {
					if (powerNeededPos.length == 0 && powerOptionalPos.length == 0) {
						return false;
					}
				}
			}
			
			// Random.Range with ints returns 3, 4 or 5, which is capped by the spare rooms plus
			// the power positions; master positions are not counted. With 2 rooms, 1 needed and 0
			// optional power positions, the cap is 2, so 2 switches are placed.
			floor.brazierAmount = Mathf.RoundToInt(Mathf.Clamp(Random.Range(3, 6), 0, arrIndex.length - 1 + powerNeededPos.length + powerOptionalPos.length));
			
			for(i = 0; i < floor.brazierAmount; i++) {
			
				// The room fallback is used only when every queued source is exhausted. Otherwise
				// the queued branch below runs.
				if(masterPos.length == 0 || (masterPos.length == 1 && floor.exitLocked)) {
					if (powerNeededPos.length == 0 && powerOptionalPos.length == 0) {
					
					// No master room woi, then assume we are placing in a room somewhere.
				
						room = null;
						if(arrIndex.length > 0) {
							// Each room is removed after use, so no two switches from this
							// fallback share a room. If the rooms run out mid-loop, the method
							// returns false after earlier switches were already placed.
							index = Random.Range(0, arrIndex.length);
							room = (Room)arrIndex[index];
							arrIndex.RemoveAt(index);
							door = GetOccupiedRoomTiles(room);
						} else {
							print("Could not find secret switch room.");
							return false;
						}
						
						points = new Array();
						doorPosFound = false;
						points2 = new Array();
						
						for(x = room.originX; x < room.originX + room.sizeX; x++) {
							for(y = room.originY; y < room.originY + room.sizeY; y++) {
								// Cells where GetOccupiedRoomTiles reports false become preferred
								// candidates. The other cells are fallbacks, except in caves,
								// where miniMaze cells that are true are dropped too.
								if(!door[x - room.originX, y - room.originY]) {
									points2.Push(new Vector3(x, y, Random.Range(0, 360)));
									doorPosFound = true;
								} else {
									if (room.detailType.architectureType == ArchitectureType.Cave) {
										if(!room.miniMaze[x - room.originX, y - room.originY]) {
											points.Push(new Vector3(x, y, Random.Range(0, 360)));
										}
									} else {
										points.Push(new Vector3(x, y, Random.Range(0, 360)));
									}
								}
							}
						}
						
						points2 = RemoveEntranceTiles(floor, points2);
						points = RemoveEntranceTiles(floor, points);
						
						// When there is no preferred tile, a fallback tile is used, and whatever
						// already sits on it is cleared first.
						if(!doorPosFound || points2.length == 0) {
							pos = (Vector3)points[Random.Range(0, points.length)];
							ClearWOIsFromRoomTile(room, pos, false);
						} else {
							if(room.detailType.architectureType == ArchitectureType.MiniMaze) {
								// In mini-maze rooms the preferred tiles are narrowed to maze dead
								// ends. If that leaves none, any preferred tile is used.
								eligibleTiles = SortOutMiniMazePrimeRE(room, points2, floor);
								if (eligibleTiles.length > 0) {
									pos = (Vector3)eligibleTiles[Random.Range(0, eligibleTiles.length)];
								} else {
									pos = (Vector3)points2[Random.Range(0, points2.length)];
								}
							} else {
								pos = (Vector3)points2[Random.Range(0, points2.length)];
							}
						}
						
						arrPos = P((int)pos.x, (int)pos.y, 0);
						
						wo = floor.type.traps[3];
						
						// The height is half the masterGrid value times boxSize. A masterGrid
						// value of 2 with a boxSize of 4 lifts the switch by 4 units.
						if (room.masterGrid != null) {arrPos = arrPos + Vector3.up * (UnityBuiltins.parseFloat(room.masterGrid[(int)(pos.x - room.originX), (int)(pos.y - room.originY)]) / 2f) * System.Convert.ToSingle(UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"));}
						
						AddWorldObjectInstance(room, arrPos, Quaternion.Euler(0, pos.z, 0), wo, 3, true, new Vector2(pos.x, pos.y), null);
						
						// Records the room index and the last entry in that room's instances. Each
						// room placement overwrites this, so only the most recent one is kept.
						floor.secretSwitch = new Vector2(room.arrayIndex, room.worldObjectInstances.length - 1);
						
						continue;
					}
				}
				
				wo = floor.type.traps[3];
				
				if (masterPos.length == 0 || (masterPos.length == 1 && floor.exitLocked)) {
					if(powerNeededPos.length > 0) {
						// Needed power positions are used before optional ones, and master
						// positions only when neither rule above applies. Each takes the last
						// entry of its copy.
						trapPos = (Vector4)powerNeededPos[powerNeededPos.length - 1];
						arrPos = new Vector3(trapPos.x, trapPos.y, trapPos.z);
						room = floor.rooms[(int)trapPos.w];
						AddWorldObjectInstance(room, arrPos, Quaternion.Euler(0, Random.Range(0, 360), 0), wo, 3, true, new Vector2(-1, -1), null);
						gridPos = WorldToGrid(arrPos);
						// arrPos is a world position, so it is turned back into grid coordinates
						// for the minimap icon.
						UnityRuntimeServices.Invoke(minimap, "AddSecretSwitchIcon", new object[] {gridPos.x, gridPos.y}, typeof(MonoBehaviour));
						powerNeededPos.Pop();
						// The index arrays were filled in ascending order, so popping removes the
						// largest source index first. This keeps the lower indices still queued
						// valid after RemoveAt shifts the list.
						currentPowerWOIPosNeeded.RemoveAt((int)powerIndexNeeded.Pop());
					} else if (powerOptionalPos.length > 0) {
						trapPos = (Vector4)powerOptionalPos[powerOptionalPos.length - 1];
						arrPos = new Vector3(trapPos.x, trapPos.y, trapPos.z);
						room = floor.rooms[(int)trapPos.w];
						AddWorldObjectInstance(room, arrPos, Quaternion.Euler(0, Random.Range(0, 360), 0), wo, 3, true, new Vector2(-1, -1), null);
						gridPos = WorldToGrid(arrPos);
						UnityRuntimeServices.Invoke(minimap, "AddSecretSwitchIcon", new object[] {gridPos.x, gridPos.y}, typeof(MonoBehaviour));
						powerOptionalPos.Pop();
						currentPowerWOIPosOptional.RemoveAt((int)powerIndexOptional.Pop());
					}
				
				} else {
					trapPos = (Vector4)masterPos[masterPos.length - 1];
					arrPos = new Vector3(trapPos.x, trapPos.y, trapPos.z);
					room = floor.rooms[(int)trapPos.w];
					AddWorldObjectInstance(room, arrPos, Quaternion.Euler(0, Random.Range(0, 360), 0), wo, 3, true, new Vector2(-1, -1), null);
					gridPos = WorldToGrid(arrPos);
					UnityRuntimeServices.Invoke(minimap, "AddSecretSwitchIcon", new object[] {gridPos.x, gridPos.y}, typeof(MonoBehaviour));
					masterPos.Pop();
					currentMasterWOIPos.RemoveAt((int)masterIndex.Pop());
				}
			}
			return true;
		} else {
			// The loop keeps overwriting room, so the last qualifying room in floor.rooms is
			// chosen.
			for(x = 0; x < floor.rooms.Length; x++) {
				if (floor.rooms[x].type == RoomType.Room && floor.rooms[x].exitWalkerThrough && floor.rooms[x].detailType.architectureType != ArchitectureType.AltarRoom) {
					room = floor.rooms[x];
				}
			}
			
			if(room != null) {
				door = GetOccupiedRoomTiles(room);
			} else {
				print("Could not find secret switch room.");
				return false;	
			}
			
			points = new Array();
			doorPosFound = false;
			points2 = new Array();
			
			// Only perimeter tiles are considered, each facing the cell just outside its wall. For
			// a room at origin (10,5) sized 4x3, the top row (10..13,5) looks at y=4 with yaw 180
			// and the bottom row (10..13,7) looks at y=8 with yaw 0.
			for(x = room.originX; x < room.originX + room.sizeX; x++) {
				if(secretEntrance.x != x && secretEntrance.y != (room.originY - 1)) {
					if(!door[x - room.originX, 0]) {
						// A tile becomes a preferred candidate only if the outside cell has none
						// of the listed secretPassageGrid values for that side and WindowHere
						// returns 0 there.
						if(floor.secretPassageGrid[x, room.originY - 1] != 1 && floor.secretPassageGrid[x, room.originY - 1] != 7 && floor.secretPassageGrid[x, room.originY - 1] != 110 && WindowHere(x, room.originY - 1) == 0) {
							points2.Push(new Vector3(x, room.originY, 180));
							doorPosFound = true;
						}
					} else {
						if (room.detailType.architectureType == ArchitectureType.Cave) {
							if(!room.miniMaze[x - room.originX, 0]) {
								points.Push(new Vector3(x, room.originY, 180));
							}
						} else {
							points.Push(new Vector3(x, room.originY, 180));
						}
					}
				}
				
				if(secretEntrance.x != x && secretEntrance.y != (room.originY + room.sizeY)) {
					if(!door[x - room.originX, room.sizeY - 1]) {
						if(floor.secretPassageGrid[x, room.originY + room.sizeY] != 3 && floor.secretPassageGrid[x, room.originY + room.sizeY] != 9 && floor.secretPassageGrid[x, room.originY + room.sizeY] != 110 && WindowHere(x, room.originY + room.sizeY) == 0) {
							points2.Push(new Vector3(x, room.originY + room.sizeY - 1, 0));
							doorPosFound = true;
						}
					} else {
						if (room.detailType.architectureType == ArchitectureType.Cave) {
							if(!room.miniMaze[x - room.originX, room.sizeY - 1]) {
								points.Push(new Vector3(x, room.originY + room.sizeY - 1, 0));
							}
						} else {
							points.Push(new Vector3(x, room.originY + room.sizeY - 1, 0));
						}
					}
				}
			}
			
			// The side columns skip the first and last rows, because the corner tiles were already
			// handled by the row loop. In the 4x3 example, only y=6 is checked, at x=10 facing 270
			// and at x=13 facing 90.
			for(y = room.originY + 1; y < (room.originY + room.sizeY) - 1; y++) {
				if(secretEntrance.x != (room.originX - 1) && secretEntrance.y != y) {
					if(!door[0, y - room.originY]) {
						if(floor.secretPassageGrid[room.originX - 1, y] != 2 && floor.secretPassageGrid[room.originX - 1, y] != 8 && floor.secretPassageGrid[room.originX - 1, y] != 110 && WindowHere(room.originX - 1, y) == 0) {
							points2.Push(new Vector3(room.originX, y, 270));
							doorPosFound = true;
						}
					} else {
						if (room.detailType.architectureType == ArchitectureType.Cave) {
							if(!room.miniMaze[0, y - room.originY]) {
								points.Push(new Vector3(room.originX, y, 270));
							}
						} else {
							points.Push(new Vector3(room.originX, y, 270));
						}
					}
				}
				
				if(secretEntrance.x != (room.originX + room.sizeX) && secretEntrance.y != y) {
					if(!door[room.sizeX - 1, y - room.originY]) {
						if(floor.secretPassageGrid[room.originX + room.sizeX, y] != 4 && floor.secretPassageGrid[room.originX + room.sizeX, y] != 10 && floor.secretPassageGrid[room.originX + room.sizeX, y] != 110 && WindowHere(room.originX + room.sizeX, y) == 0) {
							points2.Push(new Vector3(room.originX + room.sizeX - 1, y, 90));
							doorPosFound = true;
						}
					} else {
						if (room.detailType.architectureType == ArchitectureType.Cave) {
							if(!room.miniMaze[room.sizeX - 1, y - room.originY]) {
								points.Push(new Vector3(room.originX + room.sizeX - 1, y, 90));
							}
						} else {
							points.Push(new Vector3(room.originX + room.sizeX - 1, y, 90));
						}
					}
				}
			}
			
			points2 = RemoveEntranceTiles(floor, points2);
			points = RemoveEntranceTiles(floor, points);
			
			// As in the room fallback above, a tile is taken from the fallback list only when
			// there is no preferred tile, and its existing contents are cleared.
			if(!doorPosFound || points2.length == 0) {
				pos = (Vector3)points[Random.Range(0, points.length)];
				ClearWOIsFromRoomTile(room, pos, false);
			} else {
				pos = (Vector3)points2[Random.Range(0, points2.length)];
			}
			
			arrPos = P((int)pos.x, (int)pos.y, 0);
			if(room.masterGrid != null) {arrPos = arrPos + Vector3.up * (UnityBuiltins.parseFloat(room.masterGrid[(int)(pos.x - room.originX), (int)(pos.y - room.originY)]) / 2f) * System.Convert.ToSingle(UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"));}
			
			wo = floor.type.traps[3];
			
			if(Mathf.Approximately(pos.z, secretEntrance.z)) {
				if (secretEntrance.x == pos.x && secretEntrance.y == pos.y + 1) {
					pos.z = GetOtherOrientation(floor, (int)pos.x, (int)pos.y, 0);
				} else if (secretEntrance.x == pos.x + 1 && secretEntrance.y == pos.y) {
					pos.z = GetOtherOrientation(floor, (int)pos.x, (int)pos.y, 1);
				} else if (secretEntrance.x == pos.x && secretEntrance.y == pos.y - 1) {
					pos.z = GetOtherOrientation(floor, (int)pos.x, (int)pos.y, 2);
				} else if (secretEntrance.x == pos.x - 1 && secretEntrance.y == pos.y) {
					pos.z = GetOtherOrientation(floor, (int)pos.x, (int)pos.y, 3);
				}
			}
			
			AddWorldObjectInstance(room, arrPos, Quaternion.Euler(0, pos.z, 0), wo, 3, true, new Vector2(pos.x, pos.y), null);
			floor.secretSwitch = new Vector2(room.arrayIndex, room.worldObjectInstances.length - 1);
			
			// pos is already in grid coordinates here, so it goes straight to the minimap without
			// WorldToGrid.
			UnityRuntimeServices.Invoke(minimap, "AddSecretSwitchIcon", new object[] {pos.x, pos.y}, typeof(MonoBehaviour));
			
			// For each of the four neighbours whose grid value is 4, the addEnvFeaturesGrid entry
			// is set to -1.
			if(floor.grid[(int)pos.x, (int)(pos.y + 1)] == 4) {addEnvFeaturesGrid[(int)pos.x, (int)(pos.y + 1)] = -1;}
			if(floor.grid[(int)(pos.x + 1), (int)pos.y] == 4) {addEnvFeaturesGrid[(int)(pos.x + 1), (int)pos.y] = -1;}
			if(floor.grid[(int)pos.x, (int)(pos.y - 1)] == 4) {addEnvFeaturesGrid[(int)pos.x, (int)(pos.y - 1)] = -1;}
			if(floor.grid[(int)(pos.x - 1), (int)pos.y] == 4) {addEnvFeaturesGrid[(int)(pos.x - 1), (int)pos.y] = -1;}
			return true;
		}
	}
	
	/// <summary>
	/// Checks the neighbours in a fixed order: +y gives 0, +x gives 90, -y gives 180 and -x gives
	/// 270. The first one with grid value 4 whose direction number differs from notThisDirection
	/// wins. With notThisDirection 0 and value 4 at +y and at -y, the result is 180. If no
	/// neighbour qualifies, it returns 45.
	/// </summary>
	public virtual float GetOtherOrientation(Floor floor, int x, int y, int notThisDirection) {
		if(floor.grid[x, y + 1] == 4 && notThisDirection != 0) {return 0;}
		if(floor.grid[x + 1, y] == 4 && notThisDirection != 1) {return 90;}
		if(floor.grid[x, y - 1] == 4 && notThisDirection != 2) {return 180;}
		if(floor.grid[x - 1, y] == 4 && notThisDirection != 3) {return 270;}
		return 45;
	}
	
	public virtual Array GetMiniMazePrimeRE(Room room, Floor floor) {
		Array tiles = new Array();
		
		// Only even indices are visited as maze cells, and the odd indices between them are read
		// as their links. A cell counts as a dead end when exactly one of its in-bounds neighbours
		// is true.
		for(int x = 0; x < room.miniMaze.GetLength(0); x += 2) {
			for(int y = 0; y < room.miniMaze.GetLength(1); y += 2) {
				
				int noNeighbours = 0;
				if(y < room.miniMaze.GetLength(1) - 1 && room.miniMaze[x, y + 1]) {
					noNeighbours++;
				}
				if(x < room.miniMaze.GetLength(0) - 1 && room.miniMaze[x + 1, y]) {
					noNeighbours++;
				}
				if(x > 0 && room.miniMaze[x - 1, y]) {
					noNeighbours++;
				}
				if (y > 0 && room.miniMaze[x, y - 1]) {
					noNeighbours++;
				}
				
				if(noNeighbours == 1) {
					// Halving turns a maze index into a room-local tile. Maze cell (4,2) becomes
					// tile (2,1), which is then offset by the room origin for the EntranceNear
					// check.
					Vector3 gridPoint = new Vector3(Mathf.FloorToInt(x / 2), Mathf.FloorToInt(y / 2), 0);
					if(!EntranceNear((int)(gridPoint.x + room.originX), (int)(gridPoint.y +  room.originY), floor)) {
						tiles.Push(gridPoint);	
					}	
				}
			}
		}
		
		return tiles; // Return an array of tiles that can accept a secret switch.
	}
	
	/// <summary>
	/// Returns the tiles of eligibleTiles that match a dead end once the room origin is added,
	/// keeping each tile's own yaw in z. The nested loop yields one copy per matching pair, so
	/// duplicates in eligibleTiles stay duplicated.
	/// </summary>
	public virtual Array SortOutMiniMazePrimeRE(Room room, Array eligibleTiles, Floor floor) {
		Array newTiles = new Array();
		
		Array points = GetMiniMazePrimeRE(room, floor);
		
		for(int i = 0; i < points.length; i++) {
			for(int j = 0; j < eligibleTiles.length; j++) {
				Vector3 point = (Vector3)points[i];
				Vector3 tile = (Vector3)eligibleTiles[j];
				if(point.x + room.originX == tile.x && point.y + room.originY == tile.y) {
					newTiles.Push(new Vector3(tile.x, tile.y, tile.z));
				}
			}
		}
		return newTiles;
	}
	
	/// <summary>
	/// Builds a new array of tiles that have no 4-neighbour with grid value 5. The bounds checks
	/// keep the lookups inside floor.grid, and empty input gives an empty array.
	/// </summary>
	public virtual Array RemoveEntranceTiles(Floor floor, Array array) {
		Array newArray = new Array();
		bool next;
		
		if(array.length > 0) {
			for(int i = 0; i < array.length; i++) {
				Vector3 tile = (Vector3)array[i];
				next = false;
				if(tile.y + 1 < floor.grid.GetLength(1) && floor.grid[(int)tile.x, (int)(tile.y + 1)] == 5) {next = true;}
				if(tile.x + 1 < floor.grid.GetLength(0) && floor.grid[(int)(tile.x + 1), (int)tile.y] == 5) {next = true;}
				if(tile.y - 1 > 0 && floor.grid[(int)tile.x, (int)(tile.y - 1)] == 5) {next = true;}
				if(tile.x - 1 > 0 && floor.grid[(int)(tile.x - 1), (int)tile.y] == 5) {next = true;}
				if(!next) {
					newArray.Push(array[i]);
				}
			}
		}
		return newArray;
	}
}
