/*
 * Turns the floor's integer tile grid into scene objects, and maps world positions back to rooms
 * and reload stations. ConstructPerimeters walks every interior tile once. It raises heightGrid
 * for wall and door tiles and instantiates wall boxes, secret entrances and passages, doors,
 * stairs, floor planes, corridor lights and debug squares, then the quest-face banner. Every
 * placement goes through P, which scales grid coordinates by boxSize from dungeonOrigin. Floor
 * planes go through MakeFloorPlane, which reads floorPlaneGrid and floorMaker's per-tile property
 * blocks. The shared grids (groundLevelGrid, heightGrid, slopeGrid, addEnvFeaturesGrid,
 * secretPassageGrid) must be filled before these methods run.
 */
using System;
using UnityEngine;

public partial class WorldFunctions : MonoBehaviour {

	/// <summary>
	/// Skips the outermost row and column, so the direct neighbour reads at xi+incX, yi+incY
	/// further down stay inside the array. Tile value 4 gets the wall handling; every other value
	/// falls through to the door, stairs and floor-plane code.
	/// </summary>
	public virtual void ConstructPerimeters (Floor floor, WorldParameters worldParameters) {
		GameObject prefab = null;
		
		Vector3 origin = dungeonOrigin.position;
		// Declared outside the loops so it still holds the last cave-facing yaw when the extra
		// opposite filler is placed after the neighbour loop.
		int orientation = 0;
	    
	  // Hard wall perimeters
		for (int xi = 1; xi < floor.grid.GetLength(0)-1; xi++) {
			for (int yi = 1; yi < floor.grid.GetLength(1)-1; yi++) {

				if (floor.grid[xi,yi] == 4) {
					// floor.secretEntrance carries grid x and y plus a yaw in degrees in z; that z
					// rotates the entrance, its passage pieces and the arch.
					if ((floor.secretEntrance.x == xi) && (floor.secretEntrance.y == yi)) {
						// This is the secret entrance -- make sure we put it together w/ the flat edge facing the correct direction
						mapTilesAux[xi,yi] = -5;
						
						// On raised ground, a specialFloorPlane[6] piece goes one box below the
						// tile's ground level, e.g. ground level 2 puts it at level 1.
						if (groundLevelGrid[xi,yi] > 0) {
							origin = P(xi, yi, groundLevelGrid[xi,yi] - 1);
							prefab = (GameObject)Instantiate (floor.type.specialFloorPlane[6], origin, Quaternion.identity);
							prefab.transform.parent = floorBoxes.transform;
						}
						MakeFloorPlane (floor, xi, yi, groundLevelGrid[xi,yi]);
						// currentSecretEntranceZ is both the placement level and the index into
						// the open or closed entrance prefab arrays; activeSecretEntrance keeps
						// the instance that was placed.
						origin = P(xi, yi, currentSecretEntranceZ);
						if (floor.secretEntranceOpen)
							prefab = (GameObject)Instantiate(floor.type.secretEntranceOpenPrefab[currentSecretEntranceZ], origin, Quaternion.Euler(0,floor.secretEntrance.z,0));
						else
							prefab = (GameObject)Instantiate(floor.type.secretEntrancePrefab[currentSecretEntranceZ], origin, Quaternion.Euler(0,floor.secretEntrance.z,0));
						prefab.transform.parent = floorBoxes.transform;
						activeSecretEntrance = prefab;
						
					    // For floor types above 0, a level-1 entrance gets two
					    // secretPassagePrefabs[11] pieces turned +90 and -90 degrees from the
					    // entrance yaw; any other level gets one [13] piece at the entrance yaw.
					    if (floor.typeIndex > 0) {
					      if (currentSecretEntranceZ == 1) {
					      	prefab = (GameObject)Instantiate(floor.type.secretPassagePrefabs[11], origin, Quaternion.Euler(0,floor.secretEntrance.z + 90,0));
					      	prefab.transform.parent = floorBoxes.transform;
					      	prefab = (GameObject)Instantiate(floor.type.secretPassagePrefabs[11], origin, Quaternion.Euler(0,floor.secretEntrance.z  - 90,0));
					      	prefab.transform.parent = floorBoxes.transform;
					      }
					      else {
					      	prefab = (GameObject)Instantiate(floor.type.secretPassagePrefabs[13], origin, Quaternion.Euler(0,floor.secretEntrance.z,0));
					      	prefab.transform.parent = floorBoxes.transform;
					      }
					    }
					
						// The arch faces the opposite way from the entrance and is parented to
						// roomArchitecture rather than floorBoxes.
						prefab = (GameObject)Instantiate(floor.type.simpleArchPrefab, origin, Quaternion.Euler(0, floor.secretEntrance.z + 180, 0));
						prefab.transform.parent = roomArchitecture;
					}
				
					// Wall tiles that IsSecretEntrance accepts with last argument 0 get no height
					// change, wall box or passage here.
					if (!IsSecretEntrance(floor, xi, yi, 0)) {
						// Height is only raised from below 1: first by one, then up to at least 2
						// on typeIndex 2, then one more on sloped or raised ground. Example: 0 on
						// typeIndex 2 with ground level 1 becomes 1, then 2, then 3.
						if (heightGrid[xi,yi] < 1) {
							heightGrid[xi,yi]++;
							if (floor.typeIndex == 2) {
								if (heightGrid[xi,yi] < 2)
									heightGrid[xi,yi]++;
							}
							if ((slopeGrid[xi,yi] > 0) || (groundLevelGrid[xi,yi] > 0))
								heightGrid[xi,yi]++;
						}

						origin = P(xi, yi, 0);
						// With no passage on the tile, addEnvFeaturesGrid decides the wall. Values
						// of 0 or less, or 20 to 23, get the full wall box. Values 20 to 23 also
						// get feature prefab 5 one level up, rotated by
						// DirectionToOrientation(value - 20), so 22 uses direction 2. Values 10 to
						// 13 put that feature at level 0 in place of the wall box. Any other value
						// places nothing.
						if (floor.secretPassageGrid[xi,yi] == 0) {
							if ((addEnvFeaturesGrid[xi,yi] <= 0) || ((addEnvFeaturesGrid[xi,yi] >= 20) && (addEnvFeaturesGrid[xi,yi] <= 23))) {
								if ((addEnvFeaturesGrid[xi,yi] >= 20) && (addEnvFeaturesGrid[xi,yi] <= 23)) {
									origin = P(xi, yi, 1);
									prefab = (GameObject)Instantiate (floor.type.addEnvFeaturePrefabs[5], origin, Quaternion.Euler(0, DirectionToOrientation(addEnvFeaturesGrid[xi,yi]-20), 0));
									prefab.transform.parent = perimeterBoxes.transform;
								}
								origin = P(xi, yi, 0);
								prefab = (GameObject)Instantiate (floor.type.wallBoxBottom, origin, Quaternion.identity);
								prefab.transform.parent = perimeterBoxes.transform;
							}
							else if ((addEnvFeaturesGrid[xi,yi] >= 10) && (addEnvFeaturesGrid[xi,yi] <= 13)) {
								origin = P(xi, yi, 0);
								prefab = (GameObject)Instantiate (floor.type.addEnvFeaturePrefabs[5], origin, Quaternion.Euler(0, DirectionToOrientation(addEnvFeaturesGrid[xi,yi]-10), 0));
								prefab.transform.parent = perimeterBoxes.transform;
							}
						}
						else {
							// Only passage values up to 10 are reparented to perimeterBoxes here.
							prefab = GetSecretPassageGO(floor, xi, yi);
							if (floor.secretPassageGrid[xi,yi] <= 10)
								prefab.transform.parent = perimeterBoxes.transform;
							
							// place the appropriate floor plane for the secret doors
							if (floor.secretPassageGrid[xi,yi] != 100) {
								if (floor.secretPassageGrid[xi,yi] != 110)
									MakeFloorPlane (floor, xi, yi, 0);
								else
									MakeFloorPlane(floor, xi, yi, groundLevelGrid[xi,yi]);
							}
						}
					}
				}
				else {
					// Door tiles get height 1 before ConstructDoor. Because the height was just
					// set to 1, the typeIndex 2 check always lifts it to 2.
					if (floor.grid[xi,yi] == 5) {
						heightGrid[xi,yi] = 1;
						if (floor.typeIndex == 2) {
							if (heightGrid[xi,yi] < 2)
								heightGrid[xi,yi]++;
						}
						ConstructDoor(floor, 0, xi, yi);
					}
					else if (floor.grid[xi,yi] == 7) {
						// At dontPutLockedDoorHere, tile 7 gets neither door nor height change,
						// but it still receives the floor-plane pass below.
						if (!((dontPutLockedDoorHere.x == xi) && (dontPutLockedDoorHere.y == yi))) {
							heightGrid[xi,yi] = 1;
							if (floor.typeIndex == 2) {
								if (heightGrid[xi,yi] < 2)
									heightGrid[xi,yi]++;
							}
							ConstructDoor(floor, 1, xi, yi);
						}
					}
					else if (floor.grid[xi,yi] == 6) {
						ConstructStairs(floor, xi, yi);
						ConstructCorridorCeiling(floor, xi, yi, worldParameters);
					}
					
					// Floor-plane pass for tile values 6, 5, 3, 10 and 7; stairs and doors get
					// floors here as well as their own geometry.
					if ((floor.grid[xi,yi] == 6) || (floor.grid[xi,yi] == 5) || (floor.grid[xi,yi] == 3) || (floor.grid[xi,yi] == 10) || (floor.grid[xi,yi] == 7)) {
						origin = P(xi, yi, 0);
						bool specialArchitectureHere = false;
						Quaternion rot;
						GameObject env;
						// Room tiles look up their room through indexGrid. Cave rooms get
						// specialFloorPlane[0], laid flat and lowered half a box, on floor types
						// above 0, and a normal plane otherwise. FallingCeiling rooms always get
						// [5] placed the same way. CeremonialChamber rooms get no floor plane
						// here, and every other room type gets MakeFloorPlane.
						if (floor.grid[xi,yi] == 3) {
							Room occupyingRoom = floor.rooms[floor.indexGrid[xi,yi]];
						    if (occupyingRoom.detailType.architectureType == ArchitectureType.Cave) {
								if (floor.typeIndex > 0) {
									prefab = floor.type.specialFloorPlane[0];
									rot = Quaternion.Euler(270,0,0);
									env = (GameObject)Instantiate(prefab, origin, rot);
									Vector3 envPosition = env.transform.position;
									// boxSize is read through a dynamic cast of
									// globalGameControls; lowering by half of it matches the
									// offset MakeFloorPlane applies to its rotated floorPlane.
									envPosition.y = (float)(envPosition.y - (((dynamic)globalGameControls).boxSize / 2));
									env.transform.position = envPosition;
									env.transform.parent = floorBoxes.transform;
								}
								else
									MakeFloorPlane (floor, xi, yi, groundLevelGrid[xi,yi]);
								specialArchitectureHere = true;
						    }
						    else if (occupyingRoom.detailType.architectureType == ArchitectureType.FallingCeiling) {
						      specialArchitectureHere = true;
							  prefab = floor.type.specialFloorPlane[5];
							  rot = Quaternion.Euler(270,0,0);
							  env = (GameObject)Instantiate(prefab, origin, rot);
							  Vector3 envPosition = env.transform.position;
							  envPosition.y = (float)(envPosition.y - (((dynamic)globalGameControls).boxSize / 2));
							  env.transform.position = envPosition;
							  env.transform.parent = floorBoxes.transform;
						    }
						    else if (occupyingRoom.detailType.architectureType == ArchitectureType.CeremonialChamber) {
						      specialArchitectureHere = true;
						    }
						    if (specialArchitectureHere == false)
						    	MakeFloorPlane (floor, xi, yi, groundLevelGrid[xi,yi]);
					    }
						else {
							if (floor.typeIndex > 0) {
							    
							    // Around doors on floor types above 0, each room neighbour
							    // belonging to a Cave room gets a specialFloorPlane[1] filler
							    // facing it. The loop treats around[k] as direction k: 0 is
							    // (0,+1), 1 is (+1,0), 2 is (0,-1), 3 is (-1,0).
							    if ((floor.grid[xi,yi] == 5) || (floor.grid[xi,yi] == 7) || ((floor.secretEntrance.x == xi) && (floor.secretEntrance.y == yi))) {
							      	int[] around = AdjacentTiles(floor, xi, yi);
							      	int smashingFillerTiles = 0;
							      	prefab = floor.type.specialFloorPlane[1];
							      	int k;
									for (k = 0; k < around.Length; k++) {
										if (around[k] == 3) {
											int direction = k;
											int incX = 0;
											int incY = 0;
											if (direction == 0) {
						                      incX = 0;
						                      incY = 1;
						                    }
						                    else if (direction == 1) {
						                      incX = 1;
						                      incY = 0;
						                    }
						                    else if (direction == 2) {
						                      incX = 0;
						                      incY = -1;
						                    }
						                    else if (direction == 3) {
						                      incX = -1;
						                      incY = 0;
						                    }
											Room occupyingRoom = floor.rooms[floor.indexGrid[xi+incX,yi+incY]];
											if (occupyingRoom.detailType.architectureType == ArchitectureType.Cave) {
												orientation = IncsToOrientation(incX, incY);
												rot = Quaternion.Euler(0,orientation, 0);
												smashingFillerTiles++;
												env = (GameObject)Instantiate(prefab, origin, rot);
												env.transform.parent = floorBoxes.transform;
						 					}
										}
									}
									// Two or more cave neighbours add one more filler turned 180
									// degrees from the last one; a last yaw of 270 gives
									// Mathf.Repeat(450, 360) = 90.
									if (smashingFillerTiles > 1) {
										rot = Quaternion.Euler(0, Mathf.Repeat(orientation + 180, 360), 0);
										env = (GameObject)Instantiate(prefab, origin, rot);
										env.transform.parent = floorBoxes.transform;
									}
							    }
							}
							// Non-room tiles on raised ground get the same under-fill piece one
							// level down before their normal plane at ground level.
							if (groundLevelGrid[xi,yi] > 0) {
								origin = P(xi, yi, groundLevelGrid[xi,yi] - 1);
								prefab = floor.type.specialFloorPlane[6];
								rot = Quaternion.identity;
								env = (GameObject)Instantiate(prefab, origin, rot);
								env.transform.parent = floorBoxes.transform;
							}
							MakeFloorPlane (floor, xi, yi, groundLevelGrid[xi,yi]);
						}
						
						// addEnvFeaturesGrid values 3 to 6 are corridor lights, rotated by
						// genOris[value - 3]. Tiles with both coordinates even use prefab 6 and
						// all others prefab 7; e.g. (4,6) with value 5 uses prefab 6 and
						// genOris[2].
						if ((addEnvFeaturesGrid[xi,yi] >= 3) && (addEnvFeaturesGrid[xi,yi] <= 6)) {
							origin = P(xi, yi, groundLevelGrid[xi,yi]);
							if ((xi % 2 == 0) && (yi % 2 == 0))
								prefab = (GameObject)Instantiate (floor.type.addEnvFeaturePrefabs[6], origin, Quaternion.Euler(0, genOris[addEnvFeaturesGrid[xi,yi] - 3], 0));
							else
								prefab = (GameObject)Instantiate (floor.type.addEnvFeaturePrefabs[7], origin, Quaternion.Euler(0, genOris[addEnvFeaturesGrid[xi,yi] - 3], 0));
							prefab.transform.parent = corridorLights;
						}
					}
					// Debug squares sit at level 7. Stairs tiles blend highlightColor1 toward
					// highlightColor2 by system / (currentSystemIndex - 1), so system 2 of 5 gives
					// 0.5. Room, door and value-10 tiles blend colours 3 and 4 against
					// currentRoomSystem instead.
					if (hightlightsOn == true) {
						if (corridorSystemGrid[xi,yi] > 0) {
							if (floor.grid[xi,yi] == 6) {
								origin = P(xi, yi, 7);
								prefab = (GameObject)Instantiate (testSquare, origin, Quaternion.identity);
								prefab.renderer.material.color = Color.Lerp(highlightColor1, highlightColor2, (float)corridorSystemGrid[xi,yi] / (float)(currentSystemIndex - 1));
								prefab.transform.parent = perimeterBoxes.transform;
							}
							else if ((floor.grid[xi,yi] == 3) || (floor.grid[xi,yi] == 5) || (floor.grid[xi,yi] == 10)) {
								origin = P(xi, yi, 7);
								prefab = (GameObject)Instantiate (testSquare, origin, Quaternion.identity);
								prefab.renderer.material.color = Color.Lerp(highlightColor3, highlightColor4, (float)corridorSystemGrid[xi,yi] / (float)(currentRoomSystem - 1));
								prefab.transform.parent = perimeterBoxes.transform;
							}
						}
						// Tiles whose value equals hightlight3 get a testSquare3 marker one level
						// higher, at level 8.
						if (floor.grid[xi,yi] == (int)hightlight3) {
							origin = P(xi, yi, 8);
							prefab = (GameObject)Instantiate (testSquare3, origin, Quaternion.identity);
							prefab.transform.parent = perimeterBoxes.transform;
						}
					}
				}
		    }
		}
	  
		// A negative x marks the quest-face position as unset. Its z is the yaw shared by the
		// banner and trap prefab 8 placed on the same spot.
		if ((currentIsQuestFaceFloor) && (currentQuestFacePosition.x >= 0)) {
		    prefab = GetQFBannerPrefab(floor);
		    origin = P((int)currentQuestFacePosition.x, (int)currentQuestFacePosition.y, groundLevelGrid[(int)currentQuestFacePosition.x, (int)currentQuestFacePosition.y]);
		    GameObject banner = (GameObject)Instantiate(prefab, origin, Quaternion.Euler(0,currentQuestFacePosition.z,0));
		    banner.transform.parent = roomArchitecture;
		    prefab = floor.type.traps[8].prefab;
		    GameObject questFaceTrap = (GameObject)Instantiate(prefab, origin, Quaternion.Euler(0,currentQuestFacePosition.z,0));
		    questFaceTrap.transform.parent = roomArchitecture;
		}
	}

	/// <summary>
	/// Picks one of four banner variants from whether two neighbours of the quest-face tile are
	/// walls (value 4). Both tables list the four neighbours in the same order, but each rotSides
	/// entry is opposite the flatSides entry at the same index. The result is 0 when neither is a
	/// wall, 3 when only the rotSides tile is, 2 when only the flatSides tile is, and 1 when both
	/// are.
	/// </summary>
	public virtual GameObject GetQFBannerPrefab(Floor floor) {
	    Vector3 position = currentQuestFacePosition;
	    int invDirIndex = OrientationToIndex((int)position.z);
	    Vector2[] flatSides = new Vector2[] {new Vector2(position.x-1,position.y), new Vector2(position.x,position.y+1), new Vector2(position.x+1,position.y), new Vector2(position.x,position.y-1)};
	    Vector2[] rotSides = new Vector2[] {new Vector2(position.x+1,position.y), new Vector2(position.x,position.y-1), new Vector2(position.x-1,position.y), new Vector2(position.x,position.y+1)};
	    if ((floor.grid[(int)flatSides[invDirIndex].x,(int)flatSides[invDirIndex].y]) != 4) {
	      if (floor.grid[(int)rotSides[invDirIndex].x,(int)rotSides[invDirIndex].y] != 4)
	        return floor.type.questFaceBannerPrefabs[0];
	      else
	        return floor.type.questFaceBannerPrefabs[3];
	    }
	    else {
	      if (floor.grid[(int)rotSides[invDirIndex].x,(int)rotSides[invDirIndex].y] != 4)
	        return floor.type.questFaceBannerPrefabs[2];
	      else
	        return floor.type.questFaceBannerPrefabs[1];
	    }
	}

	/// <summary>
	/// Grid x maps to world x, grid y to world z and level z to world y, each scaled by boxSize
	/// from dungeonOrigin; with boxSize 4, (2,3,1) lands at origin + (8,4,12).
	/// </summary>
	public virtual Vector3 P (int x, int y, int z) {
	  return new Vector3((float)(dungeonOrigin.position.x + ((dynamic)globalGameControls).boxSize * x), 
	                     (float)(dungeonOrigin.position.y + ((dynamic)globalGameControls).boxSize * z), 
	                     (float)(dungeonOrigin.position.z + ((dynamic)globalGameControls).boxSize * y));
	}

	/// <summary>
	/// Returns null and places nothing when floorPlaneGrid already flags the tile or its ground
	/// level is -10; this method only reads floorPlaneGrid.
	/// </summary>
	public virtual GameObject MakeFloorPlane (Floor floor, int x, int y, int z) {
		if (floorPlaneGrid[x,y] == false) {
			if (groundLevelGrid[x,y] != -10) {
			    GameObject env = null;
			    GameObject prefab = null;
			    Vector3 origin;
			    Quaternion rot;
			    GameObject floorPlanePrefab;
			    origin = P(x, y, z);
			    // On floor types above 1, a tile with a property block gets specialFloorPlane[8]
			    // carrying that block. Otherwise it gets floor.type.floorPlane, rotated
			    // (270,180,0) and lowered half a box.
			    if (floor.typeIndex > 1) {
			    	if (floorMaker.HasMPBForTile(x,y)) {
				    	floorPlanePrefab = floor.type.specialFloorPlane[8];
				    	rot = Quaternion.identity;
				    	env = (GameObject)Instantiate(floorPlanePrefab, origin, rot);
				    	((Renderer)env.GetComponent(typeof(Renderer))).SetPropertyBlock( floorMaker.GetMPBForTile(x,y) );
				    } else {
				    	floorPlanePrefab = floor.type.floorPlane;
						env = (GameObject)Instantiate(floorPlanePrefab, origin, Quaternion.Euler(270,180,0));
						Vector3 envPosition = env.transform.position;
						envPosition.y = (float)(envPosition.y - (((dynamic)globalGameControls).boxSize / 2));
						env.transform.position = envPosition;
					}
			    }
			    else {
				    // Feature values 1 and 2 swap in specialFloorPlane[9] and add
				    // addEnvFeaturePrefabs[value - 1] on the tile. This branch applies
				    // GetMPBForTile without the HasMPBForTile check used above.
				    if ((addEnvFeaturesGrid[x,y] == 1) || (addEnvFeaturesGrid[x,y] == 2)) {
				      floorPlanePrefab = floor.type.specialFloorPlane[9];
				      prefab = (GameObject)Instantiate (floor.type.addEnvFeaturePrefabs[addEnvFeaturesGrid[x,y] - 1], origin, Quaternion.identity);
				      prefab.transform.parent = floorBoxes.transform;
				    }
				    else {
				      floorPlanePrefab = floor.type.specialFloorPlane[8];
				    }
				    rot = Quaternion.identity;
				    env = (GameObject)Instantiate(floorPlanePrefab, origin, rot);
				    ((Renderer)env.GetComponent(typeof(Renderer))).SetPropertyBlock( floorMaker.GetMPBForTile(x,y) );
			    }
		    	env.transform.parent = floorBoxes.transform;
				return env;
			}
		}
		return null;
	}  
		    
	/// <summary>
	/// Bounds-checked test: true only for tile value 2 or 6 with no slope and exactly the given
	/// ground level.
	/// </summary>
	public virtual bool CorridorTileStillWorksForCarpet(Floor floor, int x, int y, int groundLevel) {
	    if (x < 0)
	        return false;
	    else if (x >= floor.grid.GetLength(0))
	        return false;
	    else if (y >= floor.grid.GetLength(1))
	        return false;
	    else if (y < 0)
	        return false;
	    else if ((floor.grid[x,y] != 2) && (floor.grid[x,y] != 6))
	        return false;
	    else if (groundLevelGrid[x,y] != groundLevel)
	        return false;
	    else if (slopeGrid[x,y] != 0)
	        return false;
	    else
	    	return true;
	}

	/// <summary>
	/// Unchecked variant that returns the tile's ground level, or -1000 for other tiles or sloped
	/// ones; -1000 cannot be mistaken for the -10 level MakeFloorPlane skips.
	/// </summary>
	public virtual int CorridorTileWorksForCarpet(Floor floor, int x, int y) {
	    if ((floor.grid[x,y] == 2) || (floor.grid[x,y] == 6)) {
	        if (slopeGrid[x, y] == 0)
	            return groundLevelGrid[x,y];
	        else
	          return -1000;
	      }
	      else
	          return -1000;
	}

	/// <summary>
	/// Converts to room-local indices with originX and originY without a bounds check, so x and y
	/// must lie inside the room. It returns the masterGrid level, or -1000 for non-room tiles and
	/// tiles with master stairs.
	/// </summary>
	public virtual int MasterRoomTileWorksForCarpet(Floor floor, Room room, int x, int y) {
	    if (floor.grid[x,y] == 3) {
	      if (room.masterStairsGrid[x - room.originX,y - room.originY] == 0) {
	        return room.masterGrid[x - room.originX,y - room.originY];
	      }
	      else
	      	return -1000;
	    }
	    else
	    	return -1000;
	    }

	/// <summary>
	/// Bounds-checked against the room rectangle: true only for an in-room tile without master
	/// stairs whose masterGrid level equals mRGLevel.
	/// </summary>
	public virtual bool MasterRoomTileStillWorksForCarpet(Floor floor, Room room, int x, int y, int mRGLevel) {
		if (x >= room.originX)
	      if (y >= room.originY)
	        if (x < room.originX + room.sizeX)
	          if (y < room.originY + room.sizeY) 
	            if (room.masterStairsGrid[x - room.originX,y - room.originY] == 0)
	              if (room.masterGrid[x - room.originX,y - room.originY] == mRGLevel)
	                return true;
	    return false;
	}

	/// <summary>
	/// Creates a named parent object at the corridor origin under corridors, then spawns each
	/// stored instance beneath it. Unused instances spawn their prefab; used ones spawn emptyPrefab
	/// if set, otherwise the plain emptyGO. Each spawned object is stored back on its instance and
	/// named with its index.
	/// </summary>
	public virtual void ConstructCorridor (Floor floor, Corridor corridor) {
	    corridor.baseGO = (GameObject)Instantiate(emptyGO, P(corridor.originX,corridor.originY,0), Quaternion.identity);
	    corridor.baseGO.name = "Corridor - length: " + corridor.length + "_at_[" + corridor.originX + "," + corridor.originY + "]";
	    corridor.baseGO.transform.parent = corridors;
	    GameObject emptyCorridorGO = null;
	    for (int i = 0; i < corridor.worldObjectInstances.length; i++) {
	      dynamic instance = corridor.worldObjectInstances[i];
	      Vector3 origin = instance.position;
	      Quaternion rot = instance.rotation;
	      if (!(bool)instance.used)
	        emptyCorridorGO = (GameObject)Instantiate((UnityEngine.Object)instance.worldObject.prefab, origin, rot);
	      else if ((UnityEngine.Object)instance.worldObject.emptyPrefab != null)
	        emptyCorridorGO = (GameObject)Instantiate((UnityEngine.Object)instance.worldObject.emptyPrefab, origin, rot);
	      else
	      	emptyCorridorGO = (GameObject)Instantiate(emptyGO, origin, rot);
	      instance.gameObject = emptyCorridorGO;
	      emptyCorridorGO.transform.parent = corridor.baseGO.transform;
	      emptyCorridorGO.name = (string)(instance.worldObject.name + "_" + i);
	      // Only one-time-use objects not yet used get back-references: a Cobweb gets its index
	      // and the corridor's arrayIndex, otherwise a WOIHolder gets the instance itself.
	      if (((bool)instance.worldObject.oneTimeUse) && (!(bool)instance.used))
	        if (emptyCorridorGO.GetComponent(typeof(Cobweb)) != null) {
	          (emptyCorridorGO.GetComponent(typeof(Cobweb)) as Cobweb).wOIIndex = i;
	          (emptyCorridorGO.GetComponent(typeof(Cobweb)) as Cobweb).corridorIndex = corridor.arrayIndex;
	        }
	        else if (emptyCorridorGO.GetComponent(typeof(WOIHolder)) != null) {
	      	  (emptyCorridorGO.GetComponent(typeof(WOIHolder)) as WOIHolder).wOI = (WorldObjectInstance)instance;
	      	}
	      // Chests get their index whether used or not, with the corridor's arrayIndex stored in
	      // their roomIndex field.
	      if (emptyCorridorGO.GetComponent(typeof(ChestBaseScript)) != null) {
	      	(emptyCorridorGO.GetComponent(typeof(ChestBaseScript)) as ChestBaseScript).wOIIndex = i;
	      	(emptyCorridorGO.GetComponent(typeof(ChestBaseScript)) as ChestBaseScript).roomIndex = corridor.arrayIndex;
	      }
		}  
	    // Enemy markers are only queued onto unspawnedMarkers here; nothing is spawned for them in
	    // this method.
	    for (int i = 0; i < corridor.worldNMEMarkers.length; i++)
	        unspawnedMarkers.Push(corridor.worldNMEMarkers[i]);
	}

	/// <summary>
	/// Indexes skullReloadStationsByRoom with indexGrid at the position without checking the tile
	/// value, unlike GetMyRoom.
	/// </summary>
	public virtual GameObject GetMyReloadStation(Vector3 worldPos) {
		Vector3 gridPos = WorldToGrid(worldPos);
	    return skullReloadStationsByRoom[activeFloor.indexGrid[(int)gridPos.x,(int)gridPos.y]];
	}

	public virtual Room GetMyRoom(Vector3 worldPos) {
		Vector3 gridPos = WorldToGrid(worldPos);
	    // Only room tiles (value 3) resolve to a Room; any other tile returns null.
	    if (activeFloor.grid[(int)gridPos.x,(int)gridPos.y] == 3)
	    	return activeFloor.rooms[activeFloor.indexGrid[(int)gridPos.x,(int)gridPos.y]];
	    else
	    	return null;
	}

	/// <summary>
	/// Tests the tile just outside the room edge in noUpperWallGrid. On the originX edge it matches
	/// secretEntrance or doorway, on the far x edge southStairSec or doorway. On the originY edge
	/// it matches secretEntranceCollapsed or unsecretedStairsDown, on the far y edge
	/// cutawayCorridor or unsecretedStairsDown. The x and y tests are independent, so a corner tile
	/// checks two sides. A room one tile wide only checks its originX side.
	/// </summary>
	public virtual bool UpperOpeningNear(Floor floor, Room room, int x, int y) {
	    if (x == 15)
	        print(noUpperWallGrid[x, y + 1]);
	    if (x == room.originX) {
	        if (noUpperWallGrid[x - 1,y] == (int)DT.secretEntrance)
	            return true;
	        else if (noUpperWallGrid[x - 1,y] == (int)DT.doorway)
	            return true;
	    }
	    else if (x == room.originX + room.sizeX - 1) {
	        if (noUpperWallGrid[x + 1,y] == (int)DT.southStairSec)
	            return true;
	        else if (noUpperWallGrid[x + 1,y] == (int)DT.doorway)
	            return true;
	    }
	    if (y == room.originY) {
	        if (noUpperWallGrid[x,y - 1] == (int)DT.secretEntranceCollapsed)
	            return true;
	        else if (noUpperWallGrid[x,y - 1] == (int)DT.unsecretedStairsDown)
	            return true;
	    }
	    else if (y == room.originY + room.sizeY - 1) {
	        if (noUpperWallGrid[x,y + 1] == (int)DT.cutawayCorridor)
	            return true;
	        else if (noUpperWallGrid[x,y + 1] == (int)DT.unsecretedStairsDown)
	            return true;
	    }
	    return false;
	}
}
