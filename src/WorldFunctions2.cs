/*
 * Builds arcade rooms: stacked columns over the room's grid, catwalks and their stairs from
 * extraGrid, then up to two openings described by the room's aux array entries. Each aux entry is
 * a loosely typed record read slot by slot through the Aux helpers. Slot 0 picks the kind: 0 stops
 * after the columns, 3 builds secret stairs, 2 an upper passage, and anything else a simple arch.
 * Later slots hold tile coordinates, orientations and a length. The builders parent prefabs under
 * roomArchitecture, or under additionalLightCullingColls for light-culling helpers, and write
 * noUpperWallGrid for tiles whose upper wall is open.
 */
using UnityEngine;
using Boo.Lang.Runtime;

public partial class WorldFunctions : MonoBehaviour {

	/// <summary>
	/// Reads element index of a dynamically typed entry through Boo's runtime slicing, so any
	/// runtime-indexable entry works; the typed helpers below unbox or compare this result.
	/// </summary>
	private static object AuxSlot(object entry, int index){
		return RuntimeServices.GetSlice(entry, string.Empty, new object[]{ index });
	}

	private static int AuxInt(object entry, int index){
		return RuntimeServices.UnboxInt32(AuxSlot(entry, index));
	}

	private static float AuxFloat(object entry, int index){
		return RuntimeServices.UnboxSingle(AuxSlot(entry, index));
	}

	/// <summary>
	/// Compares the slot with an int through Boo's runtime equality operator instead of unboxing it
	/// first.
	/// </summary>
	private static bool AuxIs(object entry, int index, int value){
		return RuntimeServices.EqualityOperator(AuxSlot(entry, index), value);
	}

	public virtual void ConstructArcade(Floor floor, Room room){
		GameObject tempInstance = null;
		Vector3 tempPosition = new Vector3();
		
		// y walks the originX range and x the originY range, both inclusive, and P takes them in
		// that order, so a room with sizeX 3 gets 4 rows of stacks. Each stack has room.height
		// pieces with the top prefab last; a height of 0 places nothing.
		for(var y=room.originX; y<=room.originX + room.sizeX; y++){
			for(var x=room.originY; x<=room.originY + room.sizeY; x++){
				for(var z=0; z<room.height; z++){
					tempPosition = P(y,x,z);
					if(z == room.height - 1){
						tempInstance = Instantiate(room.detailType.columnPrefabTop, tempPosition, Quaternion.identity) as GameObject;
						tempInstance.transform.parent = roomArchitecture;
					}else{
						tempInstance = Instantiate(room.detailType.columnPrefabBase, tempPosition, Quaternion.identity) as GameObject;
						tempInstance.transform.parent = roomArchitecture;
					}
				}
			}
		}
		
		GameObject g = null;
		Quaternion q = new Quaternion();
		if(room.auxArray != null){
			// A first entry of kind 0 means columns only: the method returns before catwalks,
			// floor planes or openings.
			if(AuxIs(room.auxArray[0], 0, 0)){return;}
			for(var x=0; x<room.extraGrid.GetLength(0); x++){
				for(var y=0; y<room.extraGrid.GetLength(1); y++){
					// Cell value rules: 0 or less is empty; 1 to 9 is a catwalk at that level; 10
					// and up is a stair piece whose level is the value over 10, truncated, so 20
					// and 25 both give level 2.
					if(room.extraGrid[x, y].x > 0){
						if(room.extraGrid[x, y].x < 10){
							g = room.detailType.additionalPrefabs[0];
							tempPosition = P(room.originX + x, room.originY + y, (int)room.extraGrid[x, y].x);
							// The catwalk is turned 90 degrees when exactly one of x and y is odd:
							// (2,3) is turned, while (2,2) and (3,3) are not.
							if((x%2 == 0 && y%2 == 1) || (x%2 == 1 && y%2 == 0)){
								q = Quaternion.Euler(0, 90, 0);
							}else{
								q = Quaternion.identity;
							}
						}else{
							g = room.detailType.additionalPrefabs[1];
							tempPosition = P(room.originX + x, room.originY + y, (int)(room.extraGrid[x, y].x/10));
							q = GetCatwalkStairsRotation(room.extraGrid, x, y);
						}
						tempInstance = Instantiate(g, tempPosition, q) as GameObject;
						tempInstance.transform.parent = roomArchitecture;
					}
				}
			}
		
			// The first entry's tile (slots 1 and 2) at level 1 gets a floor plane raised 0.1.
			// tempPosition stays on this tile for the passage prefab placed below.
			tempPosition = P(AuxInt(room.auxArray[0], 1), AuxInt(room.auxArray[0], 2), 1);
			tempInstance = MakeFloorPlane(floor, AuxInt(room.auxArray[0], 1), AuxInt(room.auxArray[0], 2), 1);
			tempInstance.transform.parent = roomArchitecture;
			float yAdd = tempInstance.transform.position.y + 0.1F;
			Vector3 planePosition = tempInstance.transform.position;
			planePosition.y = yAdd;
			tempInstance.transform.position = planePosition;
			
			//now the secret passage here:
			g = floor.type.secretPassagePrefabs[7];
			// The rotation slot depends on the kind: kind 1 uses slot 5, kind 2 uses slot 9 plus
			// 180, and any other kind uses slot 11 plus 180. The second entry uses the same rule
			// twice more below.
			if(AuxIs(room.auxArray[0], 0, 1)){
				q = Quaternion.Euler(0, AuxFloat(room.auxArray[0], 5), 0);
			}else if(AuxIs(room.auxArray[0], 0, 2)){
				q = Quaternion.Euler(0, AuxFloat(room.auxArray[0], 9) + 180, 0);
			}else{
				q = Quaternion.Euler(0, AuxFloat(room.auxArray[0], 11) + 180, 0);
			}
			tempInstance = Instantiate(g, tempPosition, q) as GameObject;
			tempInstance.transform.parent = roomArchitecture;
				
			// The second entry is built before the first entry's own builder runs. It gets
			// doorPrefabs[2] at its tile in place of the first entry's floor-plane-first order.
			if(room.auxArray.length > 1){
				g = floor.type.doorPrefabs[2];
				tempPosition = P(AuxInt(room.auxArray[1], 1), AuxInt(room.auxArray[1], 2), 1);
				
				if(AuxIs(room.auxArray[1], 0, 1)){
					q = Quaternion.Euler(0, AuxFloat(room.auxArray[1], 5), 0);
				}else if(AuxIs(room.auxArray[1], 0, 2)){
					q = Quaternion.Euler(0, AuxFloat(room.auxArray[1], 9) + 180, 0);
				}else{
					q = Quaternion.Euler(0, AuxFloat(room.auxArray[1], 11) + 180, 0);
				}
				tempInstance = Instantiate(g, tempPosition, q) as GameObject;
				tempInstance.transform.parent = roomArchitecture;
				
				tempPosition = P(AuxInt(room.auxArray[1], 1), AuxInt(room.auxArray[1], 2), 1);
				tempInstance = MakeFloorPlane(floor, AuxInt(room.auxArray[1], 1), AuxInt(room.auxArray[1], 2), 1);
				tempInstance.transform.parent = roomArchitecture;
				yAdd = tempInstance.transform.position.y + 0.1F;
				planePosition = tempInstance.transform.position;
				planePosition.y = yAdd;
				tempInstance.transform.position = planePosition;
				
				// Slot map for secret stairs: the upper tile is in slots 1 and 2, the stairs tile
				// in 3 and 4 and the lower tile in 6 and 7; orientations are upper 11, stairs 5
				// and lower 8.
				if(AuxIs(room.auxArray[1], 0, 3)){
					ConstructSecretStairs(floor, 
						new Vector2(AuxFloat(room.auxArray[1], 1),AuxFloat(room.auxArray[1], 2)), 
						new Vector2(AuxFloat(room.auxArray[1], 3),AuxFloat(room.auxArray[1], 4)),
						new Vector2(AuxFloat(room.auxArray[1], 6),AuxFloat(room.auxArray[1], 7)),
						AuxFloat(room.auxArray[1], 11),AuxFloat(room.auxArray[1], 5),AuxFloat(room.auxArray[1], 8));
				}else if(AuxIs(room.auxArray[1], 0, 2)){
					// Slot map for an upper passage: the entrance is in slots 1 and 2 and the exit
					// in 3 and 4; entranceOrientation is slot 9, exitOrientation slot 5 and length
					// slot 6, always on level 1.
					ConstructUpperPassage(floor,
						new Vector2(AuxFloat(room.auxArray[1], 1),AuxFloat(room.auxArray[1], 2)), 
						new Vector2(AuxFloat(room.auxArray[1], 3),AuxFloat(room.auxArray[1], 4)),
						AuxInt(room.auxArray[1], 9),AuxInt(room.auxArray[1], 5),
						AuxInt(room.auxArray[1], 6),1);
				}else{
					// For this second entry, kind 0 also lands here, because only the first
					// entry's kind 0 returns early.
					tempPosition = P(AuxInt(room.auxArray[1], 1), AuxInt(room.auxArray[1], 2), 1);
					g = floor.type.simpleArchPrefab;
					tempInstance = Instantiate(g, tempPosition, Quaternion.Euler(0, AuxFloat(room.auxArray[1], 5), 0)) as GameObject;
					tempInstance.transform.parent = roomArchitecture;
				}
				
				g = floor.type.secretPassagePrefabs[7];
				if(AuxIs(room.auxArray[1], 0, 1)){
					q = Quaternion.Euler(0, AuxFloat(room.auxArray[1], 5), 0);
				}else if(AuxIs(room.auxArray[1], 0, 2)){
					q = Quaternion.Euler(0, AuxFloat(room.auxArray[1], 9) + 180, 0);
				}else{
					q = Quaternion.Euler(0, AuxFloat(room.auxArray[1], 11) + 180, 0);
				}
				// tempPosition is still the second entry's tile from 105 or 126, since the
				// builders above work on their own locals.
				tempInstance = Instantiate(g, tempPosition, q) as GameObject;
				tempInstance.transform.parent = roomArchitecture;
			}
			
			if(AuxIs(room.auxArray[0], 0, 3)){
				ConstructSecretStairs(floor, 
					new Vector2(AuxFloat(room.auxArray[0], 1),AuxFloat(room.auxArray[0], 2)), 
					new Vector2(AuxFloat(room.auxArray[0], 3),AuxFloat(room.auxArray[0], 4)),
					new Vector2(AuxFloat(room.auxArray[0], 6),AuxFloat(room.auxArray[0], 7)),
					AuxFloat(room.auxArray[0], 11),AuxFloat(room.auxArray[0], 5),AuxFloat(room.auxArray[0], 8));
			}else if(AuxIs(room.auxArray[0], 0, 2)){
				ConstructUpperPassage(floor,
					new Vector2(AuxFloat(room.auxArray[0], 1),AuxFloat(room.auxArray[0], 2)), 
					new Vector2(AuxFloat(room.auxArray[0], 3),AuxFloat(room.auxArray[0], 4)),
					AuxInt(room.auxArray[0], 9),AuxInt(room.auxArray[0], 5),
					AuxInt(room.auxArray[0], 6),1);
			}else{
				// Kind 1 and any value other than 2 or 3 end here with a simple arch rotated by
				// slot 5.
				tempPosition = P(AuxInt(room.auxArray[0], 1), AuxInt(room.auxArray[0], 2), 1);
				g = floor.type.simpleArchPrefab;
				tempInstance = Instantiate(g, tempPosition, Quaternion.Euler(0, AuxFloat(room.auxArray[0], 5), 0)) as GameObject;
				tempInstance.transform.parent = roomArchitecture;
			}
		}
	}
	
	//we can make do with the already existing ConstructSecretPassage code the majority of the time, but we'll rewrite
	//it here, just to be safe (it's just the direction)
	public virtual void ConstructUpperPassage(Floor floor,
												Vector2 entranceTile,
												Vector2 exitTile,
												int entranceOrientation,
												int exitOrientation,
												int length,
												int level){
		// Lays a straight walkway on one level from entranceTile to exitTile. It places interior
		// pieces, guard rails with light-culling walls at both ends, end pieces and floor planes,
		// marks both ends in noUpperWallGrid, and puts a door at the exit.
		GameObject tempInstance = null;
		Vector3 tempPosition = new Vector3();
		Quaternion tempRotation = new Quaternion();
		GameObject g = null;
		Vector2 direction = new Vector2();
		
		// Each axis is clamped to -1..1, so only the sign survives: entrance (3,5) and exit (7,5)
		// give direction (1,0). A diagonal difference gives a diagonal step.
		direction.x = Mathf.Clamp(exitTile.x - entranceTile.x, -1, 1);
		direction.y = Mathf.Clamp(exitTile.y - entranceTile.y, -1, 1);
		int o = IncsToOrientation((int)direction.x, (int)direction.y);
		tempRotation = Quaternion.Euler(0, o, 0);
		
		GameObject tempLightCullingCollider = null;
		float yAdd;
		Vector3 planePosition;
		// Only interior tiles are stepped, i from 1 to length - 2. With length 5 from (3,5) and
		// direction (1,0), these are (4,5), (5,5) and (6,5). A length of 2 or less places no
		// interior tiles.
		for(var i=1; i<length - 1; i++){
			tempPosition = P((int)(entranceTile.x + direction.x * i), (int)(entranceTile.y + direction.y * i), level);
			
			g = floor.type.secretPassagePrefabs[5];
			tempInstance = Instantiate(g, tempPosition, tempRotation) as GameObject;
			tempInstance.transform.parent = roomArchitecture;
			// Floors with typeIndex 2 skip secretPassagePrefabs[4] on interior tiles; the end
			// tiles still get it below.
			if(floor.typeIndex != 2){
				g = floor.type.secretPassagePrefabs[4];
				tempInstance = Instantiate(g, tempPosition, tempRotation) as GameObject;
				tempInstance.transform.parent = roomArchitecture;
			}
			
			tempInstance = MakeFloorPlane(floor, (int)(entranceTile.x + direction.x * i), (int)(entranceTile.y + direction.y * i), level);
			tempInstance.transform.parent = roomArchitecture;
			yAdd = tempInstance.transform.position.y + 0.1F;
			planePosition = tempInstance.transform.position;
			planePosition.y = yAdd;
			tempInstance.transform.position = planePosition;
			
			tempLightCullingCollider = Instantiate(lightCullingBoxGenericPrefab, tempPosition, Quaternion.identity) as GameObject;
			tempLightCullingCollider.transform.parent = additionalLightCullingColls;
		}
		
		tempPosition = P((int)entranceTile.x, (int)entranceTile.y, level);
		//Guard rails for upper level
		g = floor.type.secretPassagePrefabs[12];
		// The two sides are compared after wrapping to 0..360. For example, entranceOrientation
		// 270 with o 90 gives 450, which wraps to 90, and they match. A match puts rails on both
		// sides (o + 90 and o - 90). Otherwise one rail goes behind the walk (o + 180) and one
		// faces entranceOrientation + 180. Each rail gets a light-culling wall with the same
		// rotation.
		if(Mathf.Repeat(entranceOrientation + 180, 360) == Mathf.Repeat(o, 360)){
			tempRotation = Quaternion.Euler(0, o + 90, 0);
			tempInstance = Instantiate(g, tempPosition, tempRotation) as GameObject;
			tempInstance.transform.parent = roomArchitecture;
			
			tempLightCullingCollider = Instantiate(lightCullingWallNPrefab, tempPosition, tempRotation) as GameObject;
			tempLightCullingCollider.transform.parent = additionalLightCullingColls;
			
			tempRotation = Quaternion.Euler(0, o - 90, 0);
			tempInstance = Instantiate(g, tempPosition, tempRotation) as GameObject;
			tempInstance.transform.parent = roomArchitecture;
			
			tempLightCullingCollider = Instantiate(lightCullingWallNPrefab, tempPosition, tempRotation) as GameObject;
			tempLightCullingCollider.transform.parent = additionalLightCullingColls;
		}else{
			tempRotation = Quaternion.Euler(0, o + 180, 0);
			tempInstance = Instantiate(g, tempPosition, tempRotation) as GameObject;
			tempInstance.transform.parent = roomArchitecture;
			
			tempLightCullingCollider = Instantiate(lightCullingWallNPrefab, tempPosition, tempRotation) as GameObject;
			tempLightCullingCollider.transform.parent = additionalLightCullingColls;
			
			tempRotation = Quaternion.Euler(0, entranceOrientation + 180, 0);
			tempInstance = Instantiate(g, tempPosition, tempRotation) as GameObject;
			tempInstance.transform.parent = roomArchitecture;
			
			tempLightCullingCollider = Instantiate(lightCullingWallNPrefab, tempPosition, tempRotation) as GameObject;
			tempLightCullingCollider.transform.parent = additionalLightCullingColls;
		}
		
		tempPosition = P((int)exitTile.x, (int)exitTile.y, level);
		// At the exit the orientations are compared as plain ints with no wrapping. A match gives
		// side rails at o ± 90; otherwise rails face o and exitOrientation + 180. g is still the
		// rail prefab from 213.
		if(exitOrientation == o){
			tempRotation = Quaternion.Euler(0, o + 90, 0);
			tempInstance = Instantiate(g, tempPosition, tempRotation) as GameObject;
			tempInstance.transform.parent = roomArchitecture;
			
			tempLightCullingCollider = Instantiate(lightCullingWallNPrefab, tempPosition, tempRotation) as GameObject;
			tempLightCullingCollider.transform.parent = additionalLightCullingColls;
			
			tempRotation = Quaternion.Euler(0, o - 90, 0);
			tempInstance = Instantiate(g, tempPosition, tempRotation) as GameObject;
			tempInstance.transform.parent = roomArchitecture;
			
			tempLightCullingCollider = Instantiate(lightCullingWallNPrefab, tempPosition, tempRotation) as GameObject;
			tempLightCullingCollider.transform.parent = additionalLightCullingColls;
		}else{
			tempRotation = Quaternion.Euler(0, o, 0);
			tempInstance = Instantiate(g, tempPosition, tempRotation) as GameObject;
			tempInstance.transform.parent = roomArchitecture;
			
			tempLightCullingCollider = Instantiate(lightCullingWallNPrefab, tempPosition, tempRotation) as GameObject;
			tempLightCullingCollider.transform.parent = additionalLightCullingColls;
			
			tempRotation = Quaternion.Euler(0, exitOrientation + 180, 0);
			tempInstance = Instantiate(g, tempPosition, tempRotation) as GameObject;
			tempInstance.transform.parent = roomArchitecture;
			
			tempLightCullingCollider = Instantiate(lightCullingWallNPrefab, tempPosition, tempRotation) as GameObject;
			tempLightCullingCollider.transform.parent = additionalLightCullingColls;
		}
		
		tempInstance = MakeFloorPlane(floor, (int)exitTile.x, (int)exitTile.y, level);
		tempInstance.transform.parent = roomArchitecture;
		yAdd = tempInstance.transform.position.y + 0.1F;
		planePosition = tempInstance.transform.position;
		planePosition.y = yAdd;
		tempInstance.transform.position = planePosition;
		// g switches to prefab 4 here. It is placed at the exit first, because tempPosition is
		// still the exit tile from 244, then at the entrance, both rotated to o.
		g = floor.type.secretPassagePrefabs[4];
		tempRotation = Quaternion.Euler(0, o, 0);
		tempInstance = Instantiate(g, tempPosition, tempRotation) as GameObject;
		tempInstance.transform.parent = roomArchitecture;
		
		tempPosition = P((int)entranceTile.x, (int)entranceTile.y, level);
		tempInstance = Instantiate(g, tempPosition, tempRotation) as GameObject;
		tempInstance.transform.parent = roomArchitecture;
		
		//Don't construct a wall for the upper level!
		noUpperWallGrid[(int)exitTile.x, (int)exitTile.y] = OrientationToIndex(exitOrientation) + 1;
		// Stored values are OrientationToIndex plus 1, so indices 0..3 become 1..4. The exit is
		// written first, so when exit and entrance share a tile, the entrance value is the one
		// kept.
		noUpperWallGrid[(int)entranceTile.x, (int)entranceTile.y] = OrientationToIndex(entranceOrientation) + 1;
		
		//Bottom door at exit position so it can't be approached from the main room
		g = floor.type.doorPrefabs[4];
		// The door sits on the exit tile at the passage's level, turned to exitOrientation + 180.
		tempPosition = P((int)exitTile.x, (int)exitTile.y, level);
		tempRotation = Quaternion.Euler(0, exitOrientation + 180, 0);
		tempInstance = Instantiate(g, tempPosition, tempRotation) as GameObject;
		tempInstance.transform.parent = roomArchitecture;
	}
	
	public virtual int OrientationToIndex(int orientation){
		// Repeat wraps into the 0..360 range: -90 becomes 270 and gives 3, and 450 becomes 90 and
		// gives 1. Any angle that is not a right angle, such as 45, falls through to 0, the same
		// as 0 degrees.
		var o = Mathf.Repeat(orientation, 360);
		return o == 0 || o == 360 ? 0 :
				o == 90 ? 1 :
				o == 180 ? 2 :
				o == 270 ? 3 : 0;
	}
	
	/// <summary>
	/// Places the upper landing on level 1, then the lower landing and door on level 0 unless the
	/// lower grid cell holds 5, then one stairs prefab on the stairs tile.
	/// </summary>
	public virtual void ConstructSecretStairs(Floor floor, Vector2 upperTile, Vector2 stairsTile, Vector2 lowerTile, float upperOrientation, float stairsOrientation, float lowerOrientation){
		GameObject tempInstance = null;
		Vector3 tempPosition = new Vector3();
		Quaternion tempRotation = new Quaternion();
		GameObject g = null;
		
		// The same landing prefab is placed twice on the upper tile, once facing upperOrientation
		// + 180 and once facing stairsOrientation.
		g = floor.type.secretPassagePrefabs[6];
		tempPosition = P((int)upperTile.x, (int)upperTile.y, 1);
		
		tempRotation = Quaternion.Euler(0, upperOrientation + 180, 0);
		tempInstance = Instantiate(g, tempPosition, tempRotation) as GameObject;
		tempInstance.transform.parent = roomArchitecture;
		
		tempRotation = Quaternion.Euler(0, stairsOrientation, 0);
		tempInstance = Instantiate(g, tempPosition, tempRotation) as GameObject;
		tempInstance.transform.parent = roomArchitecture;
		
		// Like the passage ends, the upper tile stores its orientation index plus 1.
		noUpperWallGrid[(int)upperTile.x, (int)upperTile.y] = OrientationToIndex((int)upperOrientation) + 1;
		
		// When the lower tile's grid value is 5, all lower-level pieces and the door are skipped,
		// and only the stairs flight below is placed.
		if(floor.grid[(int)lowerTile.x, (int)lowerTile.y] != 5){
			g = floor.type.secretPassagePrefabs[8];
			tempPosition = P((int)lowerTile.x, (int)lowerTile.y, 0);
		
			tempRotation = Quaternion.Euler(0, lowerOrientation + 180, 0);
			tempInstance = Instantiate(g, tempPosition, tempRotation) as GameObject;
			tempInstance.transform.parent = roomArchitecture;
			
			tempRotation = Quaternion.Euler(0, stairsOrientation + 180, 0);
			tempInstance = Instantiate(g, tempPosition, tempRotation) as GameObject;
			tempInstance.transform.parent = roomArchitecture;
			
			g = floor.type.secretPassagePrefabs[4];
			tempInstance = Instantiate(g, tempPosition, tempRotation) as GameObject;
			tempInstance.transform.parent = roomArchitecture;
			
			g = floor.type.doorPrefabs[0];
			tempRotation = Quaternion.Euler(0, lowerOrientation + 180, 0);
			tempInstance = Instantiate(g, tempPosition, tempRotation) as GameObject;
			tempInstance.transform.parent = roomArchitecture;
			
			// The door script is reached through the PointToChild component's thing. dontSaveState
			// is set on it.
			DoorInteractionStandard tempDoorScript = (tempInstance.GetComponent(typeof(PointToChild)) as PointToChild).thing.GetComponent(typeof(DoorInteractionStandard)) as DoorInteractionStandard;
			tempDoorScript.dontSaveState = true;
		}
		//now the line of stairs!
		g = floor.type.secretPassagePrefabs[3];
		// The stairs flight is always placed, at level 0 on stairsTile, facing stairsOrientation.
		tempPosition = P((int)stairsTile.x, (int)stairsTile.y, 0);
		
		tempRotation = Quaternion.Euler(0, stairsOrientation, 0);
		tempInstance = Instantiate(g, tempPosition, tempRotation) as GameObject;
		tempInstance.transform.parent = roomArchitecture;
	}
}
