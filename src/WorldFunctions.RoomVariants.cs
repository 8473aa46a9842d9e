/*
 * Places NME markers and shrine objects in one room according to its gameplay variant. It first
 * finds up to two raised spots, chosen by architecture type from masterGrid, aux values,
 * extraGrid, the mini-maze or the surrounding wall grid, with x == -1 marking a spot as unset.
 * Those spots host a mage or sentry and, for skull types 2 and 3, a shrine. Skull NMEs are then
 * spread over the room's top layer, and generic NMEs are drawn by weight onto floor and upper
 * positions. Loop counters and the random index variable are reused throughout.
 */
using UnityEngine;
using UnityScript.Lang;

public partial class WorldFunctions : MonoBehaviour {
	public virtual void PopulateRoomByVariant (Floor floor, Room room, int nMEAmount) {
		if (room.detailType.architectureType == ArchitectureType.AltarRoom) {
			return;
		}
		int variant = (int)room.gameplayVariant;
		// Arena-mage variants are 1 to 6, 8, 10, 13 and 14; the flag only gates spot search in
		// spike rooms and arcades.
		bool isArenaMageVariant = (variant > 0 && variant <= 5)||variant==13||variant==14||variant==6||variant==8||variant==10;
		// Slot 0 serves the mage or sentry and slot 1 the skull shrine. elevatedSpotPosXZ holds
		// their grid cells and elevatedYs their heights in boxes.
		Vector3[] elevatedSpotPos = {
			new Vector3(-1.0f,-1.0f,-1.0f),new Vector3(-1.0f,-1.0f,-1.0f)
		};
		Vector2[] elevatedSpotPosXZ = {
			new Vector2(-1.0f,-1.0f),new Vector2(-1.0f,-1.0f)
		};
		float[] elevatedYs = new float[2];
		int mageType = 0;
		int sentryType = 0;
		int type = 0;
		int i;

		Array eligiblePositions = new Array ();
		int primeRouteOrientation = -1;
		bool onTopOfABox = false;
		bool isAnyPlateau = false;
		int elevatedPosisInitialized = -1;
		// When set, auxPosi forces the skull type chosen later.
		int auxPosi = -1;
		// Picks among the cells that hold the highest masterGrid value and lifts each spot by half
		// that value in boxes. Example: a highest value of 3 lifts the spot 1.5 boxes and records
		// 1.5. A second, different cell fills slot 1; when only one cell qualifies, slot 0 is
		// copied into it.
		if (room.masterGrid != null) {
			int highestID = 0;
			for (mageType = 0; mageType < room.masterGrid.GetLength (0); mageType++) {
				for (sentryType = 0; sentryType < room.masterGrid.GetLength (1); sentryType++) {
					if (room.masterGrid[mageType,sentryType] > highestID) {
						highestID = room.masterGrid[mageType,sentryType];
					}
				}
			}
			for (mageType = 0; mageType < room.masterGrid.GetLength (0); mageType++) {
				for (sentryType = 0; sentryType < room.masterGrid.GetLength (1); sentryType++) {
					if (room.masterGrid[mageType,sentryType] == highestID) {
						eligiblePositions.Push (new Vector2 ((room.originX+mageType),(room.originY+sentryType)));
					}
				}
			}
			type = Random.Range (0,eligiblePositions.length);
			elevatedSpotPos[0] = P ((int)((Vector2)eligiblePositions[type]).x,(int)((Vector2)eligiblePositions[type]).y,0) + Vector3.up*(highestID/2.0f)*globalGameControls.boxSize;
			elevatedSpotPosXZ[0] = (Vector2)eligiblePositions[type];
			elevatedYs[0] = highestID/2.0f;
			if (eligiblePositions.length > 1) {
				eligiblePositions.RemoveAt (type);
				type = Random.Range (0,eligiblePositions.length);
				elevatedSpotPos[1] = P ((int)((Vector2)eligiblePositions[type]).x,(int)((Vector2)eligiblePositions[type]).y,0) + Vector3.up*(highestID/2.0f)*globalGameControls.boxSize;
				elevatedSpotPosXZ[1] = (Vector2)eligiblePositions[type];
				elevatedYs[1] = highestID/2.0f;
			} else {
				elevatedSpotPos[1] = elevatedSpotPos[0];
				elevatedSpotPosXZ[1] = elevatedSpotPosXZ[0];
				elevatedYs[1] = elevatedYs[0];
			}
		} else if (room.detailType.architectureType == ArchitectureType.Study) {
			// Pillar square: both slots come from aux 0 and 1 at level 1. Stairs: slot 0 comes
			// from aux 24 and 25, and slot 1 comes from aux 21 and 22 only when aux 3 is 0 or 3.
			if (RoomAuxValue (room,11) == 1) {//PillarSquare
				elevatedSpotPos[0] = P (RoomAuxValue (room,0),RoomAuxValue (room,1),1);
				elevatedSpotPos[1] = elevatedSpotPos[0];
			} else {//Pillars+Stairs
				elevatedSpotPos[0] = P (RoomAuxValue (room,24),RoomAuxValue (room,25),0);
				if (RoomAuxValue (room,3) == 3 || RoomAuxValue (room,3) == 0) {
					elevatedSpotPos[1] = P (RoomAuxValue (room,21),RoomAuxValue (room,22),1);
					elevatedYs[1] = 1;
				}
			}
		} else if (room.detailType.architectureType == ArchitectureType.SpikesRoom && room.sizeX+room.sizeY > 6) {
			// Larger spike rooms reuse auxPosis swapped, with its second entry as slot 0 and its
			// first as slot 1. Each carries its own height in y, and no grid cells are recorded.
			if (auxPosis != null) {
				if (isArenaMageVariant) {
					elevatedSpotPos[0] = auxPosis[1];
					elevatedYs[0] = auxPosis[1].y;
					elevatedSpotPos[1] = auxPosis[0];
					elevatedYs[1] = auxPosis[0].y;
				}
			}
		} else {
			if (room.detailType.architectureType == ArchitectureType.Arcade) {
				if (room.extraGrid != null) {
					if (isArenaMageVariant) {
						for (mageType = 0; mageType < room.sizeX; mageType++) {
							for (sentryType = 0; sentryType < room.sizeY; sentryType++) {
								// Arcade cells with extraGrid x of 1 or 2 and y of 0 qualify. The
								// chosen cell becomes slot 1, raised 0.232 boxes above its
								// extraGrid height in both world y and elevatedYs.
								if (room.extraGrid[mageType,sentryType].x == 1 || room.extraGrid[mageType,sentryType].x == 2) {
									if (room.extraGrid[mageType,sentryType].y == 0) {
										eligiblePositions.Push (new Vector2(mageType,sentryType));
									}
								}
							}
						}
						if (eligiblePositions.length > 0) {
							type = Random.Range (0,eligiblePositions.length);
							Vector2 arcadePos = (Vector2)eligiblePositions[type];
							elevatedYs[1] = room.extraGrid[(int)arcadePos.x,(int)arcadePos.y].x + 0.232f;
							elevatedSpotPos[1] = P ((int)(room.originX + arcadePos.x),(int)(room.originY + arcadePos.y),(int)room.extraGrid[(int)arcadePos.x,(int)arcadePos.y].x);
							elevatedSpotPos[1].y = elevatedSpotPos[1].y + (0.232f * globalGameControls.boxSize);
							elevatedSpotPosXZ[1] = new Vector2 (room.originX + arcadePos.x,room.originY + arcadePos.y);
						}
					}
				} else {
					// Forces skull type 0 or 1, because the integer Random.Range excludes its
					// upper bound.
					auxPosi = Random.Range (0,2);
				}
			}
			if (room.detailType.architectureType == ArchitectureType.MiniMaze) {
				eligiblePositions = EligiblePositions (floor,room.originX,room.originY,room.objectGrid,room);
				Array p1e = SortOutMiniMazePrimeRE (room,eligiblePositions,floor);
				if (p1e.length > 0) {
					type = Random.Range (0,p1e.length);
					Vector3 primePos = (Vector3)p1e[type];
					elevatedSpotPos[0] = P ((int)primePos.x,(int)primePos.y,0);
					elevatedSpotPosXZ[0] = new Vector2 (primePos.x,primePos.y);
					elevatedYs[0] = 0;
				}
				// Mini-maze rooms always force skull type 3, but shrine 9 is withheld from them
				// later.
				auxPosi = 3;
			}
			if (room.detailType.architectureType == ArchitectureType.Library && RoomAuxValue (room,0) == 0) {//still no mage and sentry spot
				if (RoomAuxValue (room,1) > 0 || RoomAuxValue (room,2) > 0) {//had at least one plateau
					eligiblePositions.Clear ();
					eligiblePositions = new Array ();
					// Open mini-maze cells, skipping the first and last column and the first row,
					// are candidates for slot 1 at level 1, with 100 subtracted from z.
					for (mageType = 1; mageType < room.miniMaze.GetLength (0)-1; mageType++) {
						for (sentryType = 1; sentryType < room.miniMaze.GetLength (1); sentryType++) {
							if (!room.miniMaze[mageType,sentryType]) {
								eligiblePositions.Push (new Vector2(mageType,sentryType));
							}
						}
					}
					if (eligiblePositions.length > 0) {
						type = Random.Range (0,eligiblePositions.length);
						Vector2 plateauPos = (Vector2)eligiblePositions[type];
						elevatedSpotPos[1] = P ((int)(plateauPos.x+room.originX),(int)(plateauPos.y+room.originY),1);
						elevatedSpotPos[1].z = elevatedSpotPos[1].z - 100;
						elevatedYs[1] = 1;
					} else{
						auxPosi = Random.Range (0,2);
					}
					eligiblePositions.Clear ();
					eligiblePositions = new Array ();
					// Edge cells qualify by the noUpperWallGrid value just outside the room's
					// border. Each candidate is (local x, local y, angle, orientation); only the
					// two row-0 corner checks give orientation 3 or 0, and all others give -1. The
					// chosen cell becomes slot 0 at level 1 and marks a plateau.
					if (noUpperWallGrid[room.originX-1,room.originY] == 2 || noUpperWallGrid[room.originX-1,room.originY] == 6) {
						eligiblePositions.Push (new Vector4(0,0,180,3));
					}
					if (noUpperWallGrid[room.originX+room.sizeX,room.originY] == 4 || noUpperWallGrid[room.originX+room.sizeX,room.originY] == 6) {
						eligiblePositions.Push (new Vector4(room.sizeX-1,0,90,0));
					}
					for (mageType = 0; mageType < room.sizeX; mageType++) {
						sentryType = 0;
						if (noUpperWallGrid[mageType+room.originX,room.originY-1] == 1 || noUpperWallGrid[mageType+room.originX,room.originY-1] == 5) {
							eligiblePositions.Push (new Vector4(mageType,sentryType,180,-1));
						}
						sentryType = room.sizeY-1;
						if (noUpperWallGrid[mageType+room.originX,room.originY+sentryType+1] == 3 || noUpperWallGrid[mageType+room.originX,room.originY+sentryType+1] == 5) {
							eligiblePositions.Push (new Vector4(mageType,sentryType,0,-1));
						}
					}
					for (sentryType = 1; sentryType < room.sizeY-1; sentryType++) {
						mageType = 0;
						if (noUpperWallGrid[mageType+room.originX-1,room.originY+sentryType] == 2 || noUpperWallGrid[mageType+room.originX-1,room.originY+sentryType] == 6) {
							eligiblePositions.Push (new Vector4(mageType,sentryType,270,-1));
						}
						mageType = room.sizeX-1;
						if (noUpperWallGrid[mageType+(room.originX+1),room.originY+sentryType] == 4 || noUpperWallGrid[mageType+(room.originX+1),room.originY+sentryType] == 6) {
							eligiblePositions.Push (new Vector4(mageType,sentryType,90,-1));
						}
					}
					if (eligiblePositions.length > 0) {
						type = Random.Range (0,eligiblePositions.length);
						Vector4 edgePos = (Vector4)eligiblePositions[type];
						elevatedSpotPos[0] = P ((int)(edgePos.x+room.originX),(int)(edgePos.y+room.originY),1);
						elevatedYs[0] = 1;
						elevatedSpotPosXZ[0] = new Vector2 ((edgePos.x+room.originX),(edgePos.y+room.originY));
						isAnyPlateau = true;
						primeRouteOrientation = (int)edgePos.w;
						elevatedPosisInitialized = (int)edgePos.z;
					}
				} else {
					auxPosi = Random.Range (0,2);
				}
			}
		}
		// Floor candidates are Vector4 with the height in w; upper candidates are Vector3.
		Array possibleThingAtFloor = MoreEligibleWorldPositions (floor,room,new Vector2 (-1,-1));
		Array extraPossibleThingAtFloor = EligibleUpperPositions (floor,room,true);
		Vector3 newPos;
		int finalNMEType = -1;
		// Sentry variants are 1, 2 and 6. Mage variants take slot 0 from an upper candidate when
		// one exists and remove it so generic NMEs cannot reuse it.
		bool isSentryVariant = variant == 2||variant==1||variant == 6;
		bool isMageVariant = (variant >= 3 && variant <= 5)||variant == 10||variant == 13||variant == 14;
		if (isMageVariant && extraPossibleThingAtFloor.length > 0) {
			type = Random.Range (0,extraPossibleThingAtFloor.length);
			elevatedSpotPos[0] = (Vector3)extraPossibleThingAtFloor[type];
			extraPossibleThingAtFloor.RemoveAt (type);
		}
		int chosenMageType = 0;
		int curSkullType = -1;

		int[] skullTypeMinFloors = globalGameControls.skullTypeMinFloors;
		int[] mageTypeMinFloors = globalGameControls.mageTypeMinFloors;
		Array skullTypeCandidates = new Array ();
		// && binds tighter than ||, so variant 10 qualifies only in challenge rooms. With no
		// forced auxPosi, every skull type whose minimum floor is reached is a candidate. If slot
		// 1 is unset, the scan stops at the first eligible type from 2 upward, which drops it and
		// all later types. Example: floor 6, minimums {1,1,4,8} and slot 1 unset give candidates 0
		// and 1.
		if (variant >= 5 && variant <= 8 || variant == 12 || variant == 10 && room.challengeRoomLevel > 0) {
			if (auxPosi == -1) {
				for (mageType = 0; mageType < skullTypeMinFloors.Length; mageType++) {
					if (floor.number >= skullTypeMinFloors[mageType]) {
						if (mageType >= 2 && elevatedSpotPos[1].x == -1) {
							break;
						}
						skullTypeCandidates.Push (mageType);
					}
				}
				if (skullTypeCandidates.length > 0) {
					curSkullType = (int)skullTypeCandidates[Random.Range (0,skullTypeCandidates.length)];
				}
			} else {
				curSkullType = auxPosi;
			}
		}

		// Study rooms take both plateau flags from aux 11, the orientation from aux 3 and the
		// direction from aux 2.
		if (room.detailType.architectureType == ArchitectureType.Study) {
			isAnyPlateau = RoomAuxValue (room,11) == 1;
			onTopOfABox = isAnyPlateau;
			primeRouteOrientation = RoomAuxValue (room,3);
			elevatedPosisInitialized = RoomAuxValue (room,2);
		}

		if (isMageVariant || isSentryVariant || curSkullType == 2 || curSkullType == 3) {
			// On a plateau, slot 0 moves off the edge cell by a table entry when an orientation is
			// known; otherwise it moves 19.39999 units along OrientationIncs of the stored
			// direction. Slot 1 moves only on top of a box, where the fallback rotates (-13.3,
			// 33.6) by the increments. Example: increments (1,0) add 33.6 to x and -13.3 to z.
			if (isAnyPlateau || onTopOfABox) {
				Vector2[] mempos = {
					new Vector2 (19.9f,-16.1f),
					new Vector2 (18.0f,16.4f),
					new Vector2 (-18.0f,16.4f),
					new Vector2 (-18.0f,16.4f)
				};
				float to = 19.39999f;
				int[] inc;
				if (primeRouteOrientation >= 0) {
					elevatedSpotPos[0].x = elevatedSpotPos[0].x + mempos[primeRouteOrientation].x;
					elevatedSpotPos[0].z = elevatedSpotPos[0].z + mempos[primeRouteOrientation].y;
				} else {
					inc = OrientationIncs (elevatedPosisInitialized);
					elevatedSpotPos[0].x = elevatedSpotPos[0].x + (float)inc[0]*to;
					elevatedSpotPos[0].z = elevatedSpotPos[0].z + (float)inc[1]*to;
				}
				elevatedYs[0] = 1;
				if (onTopOfABox) {
					mempos = new Vector2[] {
						new Vector2 (35.0f,35.0f),
						new Vector2 (-35.0f,-35.0f),
						new Vector2 (-35.0f,-35.0f),
						new Vector2 (-35.0f,35.0f),
						new Vector2 (-13.3f,33.6f)
					};
					if (primeRouteOrientation >= 0) {
						elevatedSpotPos[1].x = elevatedSpotPos[1].x + mempos[primeRouteOrientation].x;
						elevatedSpotPos[1].z = elevatedSpotPos[1].z + mempos[primeRouteOrientation].y;
					} else {
						inc = OrientationIncs (elevatedPosisInitialized);
						elevatedSpotPos[1].x = elevatedSpotPos[1].x + ((float)inc[0]*mempos[4].y + (float)inc[1]*mempos[4].x);
						elevatedSpotPos[1].z = elevatedSpotPos[1].z + ((float)inc[1]*mempos[4].y + (float)inc[0]*mempos[4].x);
					}
					elevatedYs[1] = 1;
				}
			} else if (room.detailType.architectureType == ArchitectureType.Study && RoomAuxValue (room,11) == 0) {
				elevatedSpotPos[0] = P (RoomAuxValue (room,24),RoomAuxValue (room,25),0);
			}
		}

		bool mageTypeFoundPos = false;
		// With no raised spot, a mage or sentry uses a random floor position. If there is none,
		// the method returns, so that room gets no skull or generic NMEs.
		if (elevatedSpotPos[0].x == -1) {
			if (isMageVariant || isSentryVariant) {
				if (possibleThingAtFloor.length > 0) {
					type = Random.Range (0,possibleThingAtFloor.length);
					Vector4 floorPos = (Vector4)possibleThingAtFloor[type];
					elevatedSpotPos[0] = new Vector3(floorPos.x, floorPos.y, floorPos.z);
					possibleThingAtFloor.RemoveAt (type);
					mageTypeFoundPos = true;
				} else {
					print ("Tried to improvise a mage spot but had no eligible Positions lol");
					return;
				}
			}
		}
		if (elevatedSpotPos[0].x != -1) {
			Array mageEligibleStrings;
			if (isMageVariant) {
				mageEligibleStrings = new Array ();
				int mageStringIndexer = 0;
				// A type qualifies when the floor reaches its minimum and the variant appears in
				// its mageTypeWorksWithVariants list; Study stairs drop index 5.
				int[] mageWithVariantsIndexes = {0,1,2,3,5};
				if (room.detailType.architectureType == ArchitectureType.Study && RoomAuxValue (room,11) == 0) {
					mageWithVariantsIndexes = new int[] {0,1,2,3};
				}
				for (mageType = 0; mageType < mageWithVariantsIndexes.Length; mageType++) {
					if (floor.number >= mageTypeMinFloors[mageWithVariantsIndexes[mageType]]) {
						for (mageStringIndexer = 0; mageStringIndexer < mageTypeWorksWithVariants[mageWithVariantsIndexes[mageType]].v.Length; mageStringIndexer++) {
							if (variant == (int)mageTypeWorksWithVariants[mageWithVariantsIndexes[mageType]].v[mageStringIndexer]) {
								mageEligibleStrings.Push (mageWithVariantsIndexes[mageType]);
								break;
							}
						}
					}
				}
				if (mageEligibleStrings.length > 0) {
					chosenMageType = (int)mageEligibleStrings[Random.Range (0,mageEligibleStrings.length)];
					newPos = elevatedSpotPos[0];
					if (room.detailType.architectureType != ArchitectureType.Study) {
						if (room.detailType.architectureType != ArchitectureType.SpikesRoom) {
							if (room.detailType.architectureType == ArchitectureType.MasterRoom) {
								invalidBomberTargetGrid[(int)elevatedSpotPosXZ[0].x,(int)elevatedSpotPosXZ[0].y] = true;
							}
							// Spots not taken from the floor fallback are nudged a quarter box
							// toward the room's middle on each axis. Example: originX 10, sizeX 5
							// and spot x 11 give an offset of 1, which is not above floor(5/2) =
							// 2, so x gains 0.25 boxes.
							if (!mageTypeFoundPos) {
								if (!(elevatedSpotPosXZ[0].x-room.originX > Mathf.FloorToInt((float)room.sizeX/2))) {
									newPos.x = newPos.x + (globalGameControls.boxSize*0.25f);
								} else {
									newPos.x = newPos.x - (globalGameControls.boxSize*0.25f);
								}
								if (!(elevatedSpotPosXZ[0].y-room.originY > Mathf.FloorToInt((float)room.sizeY/2))) {
									newPos.z = newPos.z + (globalGameControls.boxSize*0.25f);
								} else {
									newPos.z = newPos.z - (globalGameControls.boxSize*0.25f);
								}
							}
						}
						// About a third of the time, Random.value >= 0.66 gives type 15; otherwise
						// the type is 14.
						if (Random.value >= 0.66f) {
							finalNMEType = 15;
						} else {
							finalNMEType = 14;
						}
					} else if (RoomAuxValue (room,11) == 1) {
						finalNMEType = 14;
					} else {
						finalNMEType = 15;
					}
					AddNMEMarker (room,newPos,new Vector3(0,Random.Range(0,360),0),true,null,finalNMEType,elevatedYs[0]);
					// The mage type is set by reflection on the marker AddNMEMarker just appended,
					// so that marker must be the list's last entry.
					object lastMarker = room.worldNMEMarkers[room.worldNMEMarkers.length-1];
					lastMarker.GetType ().GetField ("mageType").SetValue (lastMarker,chosenMageType);
				} else {
					print ("room with variant " + room.gameplayVariant + " had no allowedMageTypes");
				}
			} else if (isSentryVariant) {
				newPos = elevatedSpotPos[0];
				if (room.detailType.architectureType != ArchitectureType.Study && room.detailType.architectureType != ArchitectureType.SpikesRoom) {
					if (room.detailType.architectureType == ArchitectureType.MasterRoom) {
						invalidBomberTargetGrid[(int)elevatedSpotPosXZ[0].x,(int)elevatedSpotPosXZ[0].y] = true;
					}
					if (!mageTypeFoundPos) {
						if (!(elevatedSpotPosXZ[0].x-room.originX > Mathf.FloorToInt((float)room.sizeX/2))) {
							newPos.x = newPos.x + (globalGameControls.boxSize*0.25f);
						} else {
							newPos.x = newPos.x - (globalGameControls.boxSize*0.25f);
						}
						if (!(elevatedSpotPosXZ[0].y-room.originY > Mathf.FloorToInt((float)room.sizeY/2))) {
							newPos.z = newPos.z + (globalGameControls.boxSize*0.25f);
						} else {
							newPos.z = newPos.z - (globalGameControls.boxSize*0.25f);
						}
					}
				}
				finalNMEType = 13;//is sentry type
				AddNMEMarker (room,newPos,new Vector3(0,Random.Range(0,360),0),true,null,finalNMEType,elevatedYs[0]);
			}
			print ("SKULLSTYPE == " + curSkullType);
			// Shrines go on slot 1, the last slot. In master rooms its cell is also marked in
			// invalidBomberTargetGrid.
			if (curSkullType == 2 || curSkullType == 3) {
				if (room.detailType.architectureType == ArchitectureType.MasterRoom) {
					invalidBomberTargetGrid[(int)elevatedSpotPosXZ[elevatedSpotPosXZ.Length-1].x,
								(int)elevatedSpotPosXZ[elevatedSpotPosXZ.Length-1].y] = true;
				}
				if (curSkullType == 2) {
					newPos = elevatedSpotPos[elevatedSpotPos.Length-1];
					WorldObject wObj = floor.type.shrines[8];
					AddWorldObjectInstance (room,newPos,Quaternion.identity, wObj, 8, true, elevatedSpotPosXZ[elevatedSpotPosXZ.Length-1],null);
				} else {
					if (curSkullType == 3 && room.detailType.architectureType != ArchitectureType.MiniMaze) {
						newPos = elevatedSpotPos[elevatedSpotPos.Length-1];
						WorldObject swObj = floor.type.shrines[9];
						AddWorldObjectInstance (room,newPos, Quaternion.identity, swObj, 9, true, elevatedSpotPosXZ[elevatedSpotPosXZ.Length-1],null);
					}
				}
			}
		} else {
			print ("Don't have elevatedSpot for mage or sentry");
		}

		// Skull NMEs of type 9 plus the skull type go on distinct random cells at level height -
		// 1. Counts per skull type are 3, 2, 2 and 1, or 4, 3, 3 and 2 when sizeX + sizeY is 10,
		// and challenge rooms add one for type 0. Example: skull type 1 in a 5 by 5 room places
		// three type-10 markers.
		if (curSkullType >= 0) {
			int yE = room.height-1;
			Array poses = new Array ();
			for (mageType = 0; mageType < room.sizeX; mageType++) {
				for (sentryType = 0; sentryType < room.sizeY; sentryType++) {
					poses.Push (new Vector3 (mageType,sentryType,yE));
				}
			}
			type = 9 + curSkullType;
			int skullCount = 0;
			int[] skullCountsNormal = {3,2,2,1};
			int[] skullCountsSizeSum10 = {4,3,3,2};
			int[] challengeExtraSkulls = {1,0,0,0};
			if (room.sizeX + room.sizeY == 10) {
				skullCount = skullCountsSizeSum10[curSkullType];
			} else {
				skullCount = skullCountsNormal[curSkullType];
			}
			if (room.challengeRoomLevel != 0) {
				skullCount = skullCount + challengeExtraSkulls[curSkullType];
			}
			for (mageType = 0; mageType < skullCount; mageType++) {
				i = Random.Range (0,poses.length);
				Vector3 posePos = (Vector3)poses[i];
				poses.RemoveAt (i);
				newPos = P ((int)(room.originX+posePos.x),(int)(room.originY+posePos.y),(int)posePos.z);
				AddNMEMarker (room, newPos, Vector3.zero, true,null,type,posePos.z);
			}
		}
		print ("eligiblePositions.length = " + possibleThingAtFloor.length + " , nMEAmount = " + nMEAmount);
		Vector4 pE;
		Vector3 pE3;
		int finalNMEAmount = nMEAmount;
		// The table is picked by size sum: x for 6, y for 8 and z for any other sum. nMEAmount
		// only caps it in spike rooms. Example: z of 5 halves to 2 when upper positions exist, and
		// a mage or sentry variant then leaves 1.
		if (room.sizeX + room.sizeY == 6) {
			finalNMEAmount = (int)genericNMEAmountByVariantBySizeBracket[variant].x;
		} else if (room.sizeX + room.sizeY == 8) {
			finalNMEAmount = (int)genericNMEAmountByVariantBySizeBracket[variant].y;
		} else {
			finalNMEAmount = (int)genericNMEAmountByVariantBySizeBracket[variant].z;
		}
		if (room.detailType.architectureType == ArchitectureType.SpikesRoom) {
			finalNMEAmount = Mathf.Min(nMEAmount,finalNMEAmount);
		}
		// This type-6 NME comes on top of the generic count.
		if (variant == 12 && possibleThingAtFloor.length > 0) {
			if (room.detailType.architectureType == ArchitectureType.Arcade || room.detailType.architectureType == ArchitectureType.Chasms) {
				i = Random.Range (0,possibleThingAtFloor.length);
				pE = (Vector4)possibleThingAtFloor[i];
				pE3 = new Vector3 (pE.x,pE.y,pE.z);
				possibleThingAtFloor.RemoveAt (i);
				AddNMEMarker (room, pE3, new Vector3(0,0,0),true,null,6,pE.w);
			}
		}
		if (extraPossibleThingAtFloor.length > 0) {
			finalNMEAmount = (int)(finalNMEAmount*0.5f);
		}
		if (isMageVariant || isSentryVariant) {
			finalNMEAmount --;
		}
		if (variant == 10) {//Turret Room
			finalNMEAmount = 0;
			print ("Variant TurrentsAndMage so no random NMEs");
		} else {
			Vector2[] aT = null;
			Array betterPoss = new Array ();
			// Variant 14 is both shooty and yumpy. Allowed types are kept by their premade shooter
			// flag, and their y weights are scaled to sum to 1. Example: kept weights 2 and 6
			// become 0.25 and 0.75.
			bool shooty = (variant == 2 || variant == 4 || variant == 14 || variant == 15);
			bool yumpy = (variant == 1 || variant == 3 || variant == 7 || variant == 9 || variant == 14);
			float aux = 0;
			for (i = 0; i < room.detailType.allowedNMETypes.Length; i++) {
				if (enemyArrays.enemyTypesPremade[(int)room.detailType.allowedNMETypes[i].x].shooter) {
					if (shooty) {
						betterPoss.Push (room.detailType.allowedNMETypes[i]);
						aux += room.detailType.allowedNMETypes[i].y;
					}
				} else {
					if (yumpy) {
						betterPoss.Push (room.detailType.allowedNMETypes[i]);
						aux += room.detailType.allowedNMETypes[i].y;
					}
				}
			}
			aT = new Vector2[betterPoss.length];
			for (i = 0; i < betterPoss.length; i++) {
				aT[i] = (Vector2)betterPoss[i];
				aT[i].y = aT[i].y/aux;
			}
			System.Array.Sort<Vector2> (aT,Vector2YCompare);
			// Floor positions are filled first, up to the count, and then upper positions at level
			// 1 can take up to that count again. Variant 11 enters with an empty weight table
			// because it is neither shooty nor yumpy.
			if (shooty || yumpy || variant == 11) {
				int vara = 0;
				int vara2 = 0;
				for (vara = 0; vara < finalNMEAmount && possibleThingAtFloor.length > 0; vara++) {
					finalNMEType = GetRandomNMETypeForRoom (room,aT);
					i = Random.Range (0,possibleThingAtFloor.length);
					pE = (Vector4)possibleThingAtFloor[i];
					pE3 = new Vector3 (pE.x,pE.y,pE.z);
					possibleThingAtFloor.RemoveAt (i);
					vara2 = Random.Range (0,360);
					AddNMEMarker (room, pE3, new Vector3(0,vara2,0),true,null,finalNMEType,pE.w);
				}
				for (vara = 0; vara < finalNMEAmount && extraPossibleThingAtFloor.length > 0; vara++) {
					finalNMEType = GetRandomNMETypeForRoom (room,aT);
					i = Random.Range (0,extraPossibleThingAtFloor.length);
					Vector3 upperPos = (Vector3)extraPossibleThingAtFloor[i];
					extraPossibleThingAtFloor.RemoveAt (i);
					pE3 = P ((int)(room.originX + upperPos.x),(int)(room.originY + upperPos.y),1);
					vara2 = Random.Range (0,360);
					AddNMEMarker (room, pE3, new Vector3(0,vara2,0),true,null,finalNMEType,(1.0f));
				}
			} else {
				print ("Tried to add NMEs to room of variant " + room.gameplayVariant + ", but didn't have any valid types");
			}
		}
	}

	private static int RoomAuxValue (Room room, int index) {
		// Reads entry index of the first element of room.auxArray as an int; callers above use
		// indices 0 to 3, 11, 21, 22, 24 and 25.
		return System.Convert.ToInt32 (((System.Collections.IList)room.auxArray[0])[index]);
	}
}
