/*
 * Turns room records from a floor layout into instantiated prefabs, placing each one through P,
 * which maps a grid cell and level to a world position. Falling-ceiling rooms get a base object
 * with a movable ceiling child that carries the top tiles, wall tiles that leave ground-level
 * openings toward neighbouring rooms, and a FallingCeilingMotor whose speed scales with room
 * height. Cave rooms walk miniMaze and call GetCaveTilePrefab for each tile; it returns the prefab
 * and leaves the tile's rotation in the currentOrientation field, which the caller reads straight
 * afterwards. Mini mazes read miniMaze at double resolution to place walls and posts, and torture
 * chambers add a raised border and platform at room height.
 */
using UnityEngine;

public partial class WorldFunctions : MonoBehaviour {

	// The floor grid's codes that the wall builder below tells apart (entrance tiles 5 and 7 as EntranceNear reads them).
	enum OBJECTS { ROOM = 3, DOORWAY = 5, ARCHWAY = 7, STAIRS = 10, REWARD_ROOM = 10 }

	//----------------------------------------------------------------
	//----------------------------------------------------------------
	public virtual void ConstructFallingCeiling(Floor floor, Room room) {

		GameObject					obj = null;
		GameObject					tempObj = null;
		Vector3						vec;
		int							i;
		int 						x, y;
		
			
		//Base
		room.baseGO = (GameObject)Instantiate(room.detailType.basePrefab, room.middlePosition, Quaternion.identity);
		// Every piece placed below is parented either to this base or to its ceiling child, so the
		// room moves and is destroyed as one object.
		room.baseGO.transform.parent = this.roomArchitecture;

		
		// The base prefab must have a child named ceilingTransform, or p is null and the next line
		// throws. Zeroing its local x and z centres it over the base, which sits at
		// middlePosition. Setting its world y to level room.height puts the ceiling at the top of
		// the room before it starts to fall.
		Transform p = room.baseGO.transform.Find("ceilingTransform");
		Vector3 localPos = p.localPosition;
		localPos.x = 0;
		p.localPosition = localPos;
		localPos = p.localPosition;
		localPos.z = 0;
		p.localPosition = localPos;
		Vector3 worldPos = p.position;
		// Only y is taken from P here, so the ceiling's horizontal centring from the lines above
		// is kept.
		worldPos.y = P(room.originX, room.originY, room.height).y;
		p.position = worldPos;

		GlobalGameControls gameControls = (GlobalGameControls)this.globalGameControls;

		((BoxCollider)p.gameObject.GetComponent(typeof(BoxCollider))).size = new Vector3((gameControls.boxSize * room.sizeX) + 10, 250, (gameControls.boxSize * room.sizeY) + 10);
		((SuperLethalInfinite)p.gameObject.GetComponent(typeof(SuperLethalInfinite))).characterData = (CharacterData)characterData;

		// Top tiles sit at level height-1 over every floor cell and are parented to p rather than
		// the base, so they move down with the ceiling.
		for (x = room.originX; x <= room.originX+room.sizeX-1; x++) {
			for (y = room.originY; y <= room.originY+room.sizeY-1; y++) {
				vec = P(x, y, room.height-1);
				
				tempObj = (GameObject)Instantiate(room.detailType.columnPrefabTop, vec, Quaternion.identity);
				tempObj.transform.parent = p;
			}
		}	
		
		// Builds the four walls one level at a time. A side cell gets a wall tile unless the cell
		// just outside it is an archway, doorway or secret entrance, and then only at level 0; at
		// every higher level the wall is solid.
		for (i = 0; i < room.height; i++) {
			//SOUTH
			for (x = room.originX; x < room.originX+room.sizeX; x++) {
				// The grid is read one and two cells outside the room on every side, so the room
				// needs a margin of at least two cells inside floor.grid or an index error is
				// thrown.
				if ((floor.grid[x, room.originY-1] != (int)OBJECTS.ARCHWAY &&
					floor.grid[x, room.originY-1] != (int)OBJECTS.DOORWAY &&
					!IsSecretEntrance(floor, x, room.originY-1, i))
						|| i != 0) {
					vec = P(x, room.originY, i);
					tempObj = (GameObject)Instantiate(room.detailType.columnPrefabHTile, vec, Quaternion.Euler(0, 270, 0));
					tempObj.transform.parent = room.baseGO.transform;
					
				} else if (floor.grid[x, room.originY-2] == (int)OBJECTS.ROOM ||
					floor.grid[x, room.originY-2] == (int)OBJECTS.STAIRS ||
					floor.grid[x, room.originY-2] == (int)OBJECTS.REWARD_ROOM)
				{
					// This branch is reached only at level 0 beside an opening, and only when the
					// cell two steps out is a room, stairs or reward room. A locked door gets
					// ceilingBox and an open one gets columnPrefabBase. For any other cell beyond
					// the opening, nothing is placed.
					if (GetDoorTileIsLocked(floor, x, room.originY-1) > 0)
						obj = room.detailType.ceilingBox;
					else
						obj = room.detailType.columnPrefabBase;
					
					vec = P(x, room.originY, 0);
					tempObj = (GameObject)Instantiate(obj, vec, Quaternion.Euler(0, 270, 0));
					tempObj.transform.parent = room.baseGO.transform;

				}
				
				//NORTH
				if ((floor.grid[x, room.originY+room.sizeY] != (int)OBJECTS.ARCHWAY &&
					floor.grid[x, room.originY+room.sizeY] != (int)OBJECTS.DOORWAY &&
					!IsSecretEntrance(floor, x, room.originY+room.sizeY, i))
					|| i!= 0) {
					vec = P(x, room.originY+room.sizeY-1, i);
					tempObj = (GameObject)Instantiate(room.detailType.columnPrefabHTile, vec, Quaternion.Euler(0, 90, 0));
					tempObj.transform.parent = room.baseGO.transform;
					
				} else if (floor.grid[x, room.originY+room.sizeY+1] == (int)OBJECTS.ROOM ||
					floor.grid[x, room.originY+room.sizeY+1] == (int)OBJECTS.STAIRS ||
					floor.grid[x, room.originY+room.sizeY+1] == (int)OBJECTS.REWARD_ROOM )
				{
					if (GetDoorTileIsLocked(floor, x, room.originY+room.sizeY) > 0)
						obj = room.detailType.ceilingBox;
					else
						obj = room.detailType.columnPrefabBase;
					
					// Here i is always 0, because the else branch runs only when the wall test
					// fails at level 0, so this matches the explicit level 0 used on the south
					// side.
					vec = P(x, room.originY+room.sizeY-1, i);
					tempObj = (GameObject)Instantiate(obj, vec, Quaternion.Euler(0, 90, 0));
					tempObj.transform.parent = room.baseGO.transform;
				}
			}
			
			//VERY HACKY
			for (y = room.originY; y < room.originY+room.sizeY; y++) {
				//WEST
				if (
					(floor.grid[room.originX-1, y] != (int)OBJECTS.ARCHWAY &&
					floor.grid[room.originX-1, y] != (int)OBJECTS.DOORWAY &&
					!IsSecretEntrance(floor, room.originX-1, y, i))
					|| i != 0) {
					vec = P(room.originX, y, i);
					tempObj = (GameObject)Instantiate(room.detailType.columnPrefabHTile, vec, Quaternion.identity);
					tempObj.transform.parent = room.baseGO.transform;
				
				} else if (floor.grid[room.originX-2, y] == (int)OBJECTS.ROOM ||
					floor.grid[room.originX-2, y] == (int)OBJECTS.STAIRS ||
					floor.grid[room.originX-2, y] == (int)OBJECTS.REWARD_ROOM)
				{
					if (GetDoorTileIsLocked(floor, room.originX-1, y) > 0)
						obj = room.detailType.ceilingBox;
					else
						obj = room.detailType.columnPrefabBase;

					vec = P(room.originX, y, i);
					tempObj = (GameObject)Instantiate(obj, vec, Quaternion.identity);
					tempObj.transform.parent = room.baseGO.transform;
				}
				
				//EAST
				if ((floor.grid[room.originX+room.sizeX, y] != (int)OBJECTS.ARCHWAY &&
					floor.grid[room.originX+room.sizeX, y] != (int)OBJECTS.DOORWAY &&
					!IsSecretEntrance(floor, room.originX+room.sizeX, y, i))
					|| i != 0) {
					vec = P(room.originX+room.sizeX-1, y, i);
					tempObj = (GameObject)Instantiate(room.detailType.columnPrefabHTile, vec, Quaternion.Euler(0, 180, 0));
					tempObj.transform.parent = room.baseGO.transform;
				} else if (floor.grid[room.originX+room.sizeX+1, y] == (int)OBJECTS.ROOM ||
					floor.grid[room.originX+room.sizeX+1, y] == (int)OBJECTS.STAIRS ||
					floor.grid[room.originX+room.sizeX+1, y] == (int)OBJECTS.REWARD_ROOM)
				{
					
					if (GetDoorTileIsLocked(floor, room.originX+room.sizeX, y) > 0)
						obj = room.detailType.ceilingBox;
					else
						obj = room.detailType.columnPrefabBase;
					
					vec = P(room.originX+room.sizeX-1, y, i);
					tempObj = (GameObject)Instantiate(obj, vec, Quaternion.Euler(0, 180, 0));
					tempObj.transform.parent = room.baseGO.transform;
				}
				
			}
		}

		((BoxCollider)room.baseGO.GetComponent(typeof(BoxCollider))).size = new Vector3((gameControls.boxSize * room.sizeX) + 10, 1000, (gameControls.boxSize * room.sizeY) + 10);
	
		// The motor needs originalY to be read after p has been moved to the top of the room, so
		// this has to follow the positioning above.
		FallingCeilingMotor fallingCeilingMotor = (FallingCeilingMotor)room.baseGO.GetComponent(typeof(FallingCeilingMotor));
		fallingCeilingMotor.gGC = (GlobalGameControls)this.globalGameControls;
		fallingCeilingMotor.originalY = p.localPosition.y;
		// Speed scales with how tall the room is compared with its type's maxHeight. For example,
		// base speed 4, height 3 and maxHeight 6 give 4 × 0.5 = 2. Rooms taller than maxHeight get
		// a ratio above 1, and the result is always held between 0.1 and fallingCeilingMaxSpeed.
		fallingCeilingMotor.speed = Mathf.Clamp(gameControls.fallingCeilingBaseSpeed * ((float)room.height / (float)room.detailType.maxHeight), .1f, gameControls.fallingCeilingMaxSpeed);

	}
		
		
	//----------------------------------------------------------------
	//----------------------------------------------------------------
	//----------------------------------------------------------------
	//----------------------------------------------------------------
	public virtual void ConstructCave(Floor floor, Room room) {
		GameObject			obj = null;
		GameObject			tempObj = null;
		Vector3				vec;
		Quaternion			quat;
		
		// Every cell of miniMaze gets a ceilingBox at level 0. Only cells marked true also get a
		// shaped tile on top.
		for (int x = 0; x < room.miniMaze.GetLength(0); x++) {
			for (int y = 0; y < room.miniMaze.GetLength(1); y++) {
				obj = room.detailType.ceilingBox;
				vec = P(room.originX + x, room.originY + y, 0);
				tempObj = (GameObject)Instantiate(obj, vec, Quaternion.identity);
				tempObj.transform.parent = this.roomArchitecture;

				if (room.miniMaze[x,y]) {
					// GetCaveTilePrefab writes currentOrientation as a side effect, so quat must
					// be built after this call and before the next one. When the call returns
					// null, all four neighbours are true and no tile is placed.
					obj = GetCaveTilePrefab(room, x, y);
					
					if (obj != null) {
						quat = Quaternion.Euler(0, currentOrientation, 0);
						tempObj = (GameObject)Instantiate(obj, vec, quat);
						tempObj.transform.parent = this.roomArchitecture;
					}
				} 
			}
		}
	}
	
	//----------------------------------------------------------------
	//----------------------------------------------------------------
	//----------------------------------------------------------------
	//----------------------------------------------------------------
	public virtual GameObject GetCaveTilePrefab(Room room, int x, int y) {
		int					orientation = 0;
		GameObject			obj = null;
		int					numOfEmpties = 0;
		// A neighbour counts as empty when its miniMaze cell is true or when it lies beyond the
		// edge of the array. For example, cell (0,0) always has its south and west sides counted
		// as empty.
		bool				eEmpty = false, nEmpty = false, wEmpty = false, sEmpty = false;
		
		if (y+1 == room.miniMaze.GetLength(1)) {
			nEmpty = true;
			numOfEmpties++;
		} else {
			if (room.miniMaze[x, y+1]) {
				nEmpty = true;
				numOfEmpties++;
			}
		}
		
		if (x+1 == room.miniMaze.GetLength(0)) {
			eEmpty = true;
			numOfEmpties++;
		} else {
			if (room.miniMaze[x+1, y]) {
				eEmpty = true;
				numOfEmpties++;
			}
		}
		
		if (y == 0) {
			sEmpty = true;
			numOfEmpties++;
		} else {
			if (room.miniMaze[x, y-1]) {
				sEmpty = true;
				numOfEmpties++;
			}
		}
		
		if (x == 0) {
			wEmpty = true;
			numOfEmpties++;
		} else {
			if (room.miniMaze[x-1, y]) {
				wEmpty = true;
				numOfEmpties++;
			}
		}
		
		// The switch only seeds obj. The checks below set the same prefab for each count and add
		// the orientation, or the specific prefab in the two-empty case.
		switch (numOfEmpties) {
			case 0:
				obj = room.detailType.columnPrefabBase;
				break;
			case 1:
				obj = room.detailType.columnPrefabTile;
				break;
			case 2:
				obj = room.detailType.basePrefab;
				break;
			case 3:
				obj = room.detailType.columnPrefabTop;
				break;
			case 4:
				obj = null;
				break;
		}
		
		if (numOfEmpties == 0)
			obj = room.detailType.columnPrefabBase;
		
		// With one empty side, rotation follows that side: south keeps 0, east gives 270, north
		// gives 180 and west gives 90.
		if (numOfEmpties == 1) {
			obj = room.detailType.columnPrefabTile;
			
			if (eEmpty)
				orientation = 270;
			
			if (nEmpty)
				orientation = 180;
			
			if (wEmpty)
				orientation = 90;
		}
		
		
		// With two empty sides, opposite pairs use basePrefab (north with south at 90, east with
		// west at 0), and adjacent pairs use columnPrefabHTile (north-east 180, north-west 90,
		// east-south 270, south-west 0). The west-with-south pair is the final else-if.
		if (numOfEmpties == 2) {
			if (nEmpty) {
				if (eEmpty) {
					obj = room.detailType.columnPrefabHTile;
					orientation = 180;
				} else if (sEmpty) {
					obj = room.detailType.basePrefab;
					orientation = 90;
				} else {
					obj = room.detailType.columnPrefabHTile;
					orientation = 90;
				}
			} else if (eEmpty) {
				if (sEmpty) {
					obj = room.detailType.columnPrefabHTile;
					orientation = 270;	
				} else {
					obj = room.detailType.basePrefab;
					orientation = 0;
				}
			} else if (sEmpty) {
				obj = room.detailType.columnPrefabHTile;
				orientation = 0;
			}
		}
		
		// With three empty sides, rotation follows the one closed side: north keeps 0, east gives
		// 90, south gives 180 and west gives 270.
		if (numOfEmpties == 3) {
			obj = room.detailType.columnPrefabTop;
			
			if (!eEmpty)
				orientation = 90;
			else if (!sEmpty)
				orientation = 180;
			else if (!wEmpty)
				orientation = 270;
		}
		
		if (numOfEmpties == 4)
			obj = null;
		
		
		// The rotation is passed back through this field instead of the return value, so a second
		// call overwrites the first one's orientation.
		currentOrientation = orientation;
		return obj;
	}
	
	//----------------------------------------------------------------
	//----------------------------------------------------------------
	//----------------------------------------------------------------
	//----------------------------------------------------------------
	public virtual void ConstructMiniMaze(Room room) {
		GameObject			obj = null;
		Vector3				vec = new Vector3();
		Quaternion			quat = new Quaternion();
		
		quat = Quaternion.Euler(0, 90, 0);
		
		// miniMaze holds walls at double resolution: odd x indices are walls between columns, read
		// on even y rows. A false entry places a wall rotated 90 degrees. For example, x = 3 and y
		// = 2 read miniMaze[3,4] and place the wall at cell (originX+1, originY+2), since integer
		// division already floors x/2.
		for (int x = 1; x < room.miniMaze.GetLength(0); x+= 2) {
			for (int y = 0; y < room.sizeY; y++) {
				if (!room.miniMaze[x,y*2]) {
					vec = P(room.originX + Mathf.FloorToInt(x/2), room.originY + y, 0);
					obj = (GameObject)Instantiate(room.detailType.ceilingBox, vec, quat);
					obj.transform.parent = 	this.roomArchitecture;
				}
			}
		}
		
		quat = Quaternion.identity;
		
		// Odd y indices are walls between rows, read on even x columns, and placed unrotated.
		// miniMaze must be at least 2*sizeX-1 by 2*sizeY-1 for these reads to stay in range.
		for (int y = 1; y < room.miniMaze.GetLength(1); y+= 2) {
			for (int x = 0; x < room.sizeX; x++) {
				if (!room.miniMaze[x*2,y]) {
					vec = P(room.originX + x, room.originY + Mathf.FloorToInt(y/2), 0);
					obj = (GameObject)Instantiate(room.detailType.ceilingBox, vec, quat);
					obj.transform.parent = this.roomArchitecture;
					
				}
			}
		}
		
		
		// Posts go on a (sizeX+1) by (sizeY+1) lattice starting one cell before the origin. They
		// reuse the identity rotation still held in quat from the previous loop.
		for (int x = -1; x < room.sizeX; x++) {
			for (int y = -1; y < room.sizeY; y++) {			
				vec = P(room.originX+x, room.originY+y, 0);
				obj = (GameObject)Instantiate(room.detailType.columnPrefabHTile, vec, quat);
				obj.transform.parent = this.roomArchitecture;
			}
		}
	}
		
	//----------------------------------------------------------------
	//----------------------------------------------------------------
	//----------------------------------------------------------------
	//----------------------------------------------------------------
	public virtual void ConstructTortureChamber(Room room) {
		// Nothing is built when the upperGrid entry at the room's origin is 1 or more.
		if (this.upperGrid[room.originX, room.originY] < 1) {
			GameObject					obj = null;
			Vector3						vec = new Vector3();
			Quaternion					quat = new Quaternion();
			
			if (room.detailType.architectureType == ArchitectureType.TortureChamber && room.height >= 2 && this.upperGrid[room.originX, room.originY] < 1) {
				// A room at least as wide as it is deep gets wall tiles along its south row,
				// rotated 180, and along its north row, shifted one cell west. The loop covers
				// sizeX-1 cells on each row.
				if (room.sizeX >= room.sizeY) {
					for (int x = room.originX + 1; x < room.originX + room.sizeX; x++) {
						quat = Quaternion.Euler(0, 180, 0);
						vec = P(x, room.originY, 0);
						obj = (GameObject)Instantiate(room.detailType.columnPrefabHTile, vec, quat);
						obj.transform.parent = this.roomArchitecture;
						
						quat = Quaternion.identity;
						vec = P(x-1, room.originY + room.sizeY - 1, 0);
						obj = (GameObject)Instantiate(room.detailType.columnPrefabHTile, vec, quat);
						obj.transform.parent = this.roomArchitecture;
					}
				}

				// Deeper rooms, and any room whose sizes add up to 10, get the matching west and
				// east columns. For example, a 6 by 4 room passes both tests and gets all four
				// rows of tiles.
				if (room.sizeX < room.sizeY || (room.sizeX+room.sizeY == 10)) {
					for (int y = room.originY + 1; y < room.originY + room.sizeY; y++) {
						quat = Quaternion.Euler(0, 270, 0);
						vec = P(room.originX, y-1, 0);
						obj = (GameObject)Instantiate(room.detailType.columnPrefabHTile, vec, quat);
						obj.transform.parent = this.roomArchitecture;
						
						quat = Quaternion.Euler(0, 90, 0);
						vec = P(room.originX + room.sizeX-1, y, 0);
						obj = (GameObject)Instantiate(room.detailType.columnPrefabHTile, vec, quat);
						obj.transform.parent = this.roomArchitecture;
					}
				}
			}
			
	
			//CORNERS
			vec = P(room.originX, room.originY, room.height);
			quat = Quaternion.Euler(0, 90, 0);
			obj = (GameObject)Instantiate(room.detailType.columnPrefabBase, vec, quat);
			obj.transform.parent = this.roomArchitecture;
			
			vec = P(room.originX, room.originY + room.sizeY-1, room.height);
			quat = Quaternion.Euler(0, 180, 0);
			obj = (GameObject)Instantiate(room.detailType.columnPrefabBase, vec, quat);
			obj.transform.parent = this.roomArchitecture;
			
			vec = P(room.originX + room.sizeX-1, room.originY + room.sizeY-1, room.height);
			quat = Quaternion.Euler(0, 270, 0);
			obj = (GameObject)Instantiate(room.detailType.columnPrefabBase, vec, quat);
			obj.transform.parent = this.roomArchitecture;
			
			vec = P(room.originX + room.sizeX-1, room.originY, room.height);
			quat = Quaternion.identity;
			obj = (GameObject)Instantiate(room.detailType.columnPrefabBase, vec, quat);
			obj.transform.parent = this.roomArchitecture;
	
	
			//SIDES
			for (int x = room.originX + 1; x < room.originX + room.sizeX - 1; x++) {
				vec = P(x, room.originY, room.height);
				quat = Quaternion.Euler(0, 0, 0);
				obj = (GameObject)Instantiate(room.detailType.columnPrefabTile, vec, quat);
				obj.transform.parent = this.roomArchitecture;
				
				vec = P(x, room.originY + room.sizeY - 1, room.height);
				quat = Quaternion.Euler(0, 180, 0);
				obj = (GameObject)Instantiate(room.detailType.columnPrefabTile, vec, quat);
				obj.transform.parent = this.roomArchitecture;
			}
			
			for (int y = room.originY + 1; y < room.originY + room.sizeY - 1; y++) {
				vec = P(room.originX, y, room.height);
				quat = Quaternion.Euler(0, 90, 0);
				obj = (GameObject)Instantiate(room.detailType.columnPrefabTile, vec, quat);
				obj.transform.parent = this.roomArchitecture;
				
				vec = P(room.originX + room.sizeX - 1, y, room.height);
				quat = Quaternion.Euler(0, 270, 0);
				obj = (GameObject)Instantiate(room.detailType.columnPrefabTile, vec, quat);
				obj.transform.parent = this.roomArchitecture;
			}

			//FLOOR
			for (int x = room.originX + 1; x <= room.originX + room.sizeX - 2; x++) {
				for (int y = room.originY + 1; y <= room.originY + room.sizeY - 2; y++) {
					vec = P(x, y, room.height + 1);
					obj = (GameObject)Instantiate(room.detailType.columnPrefabTop, vec, Quaternion.identity);
					obj.transform.parent = this.roomArchitecture;
				}
			}
		}
	}
}
