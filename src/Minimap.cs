using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Minimap : MonoBehaviour {

	//the prefabs of the tiles
	public GameObject mapGO;
	
	//you should have this guy as an empty game object
	
	//the parent of all the tiles in the parent child hierarchy -- it too should be an empty game object
	//the structure in the build should look like this: Map > Tiles > Individual Map Tiles
	public GameObject mapActual;
	public Vector3[] scalings;
	public Vector3[] positions;
	public Transform tilesParent;
	public GameObject playerIndicator;
	public GameObject tpfI;
	public GameObject tpfII;
	public GameObject tpfL;
	public GameObject tpfO;
	public GameObject tpfU;
	public GameObject tpfStairsUp;
	public GameObject tpfStairsDown;
	public GameObject tpfDoorLocked;
	public GameObject tpfDoor;
	public GameObject tpfSmithy;
	public GameObject tpfSmithyAnvil;
	public GameObject tpfShop;
	public GameObject tpfSave;
	public GameObject tpfSilverKey;
	public GameObject secretIconsParent;
	public GameObject secretSwitchIconPrefab;
	public GameObject secretEntranceIconPrefab;
	
	private WorldFunctions worldFunctions;
	private GlobalGameControls gGC;
	
	private bool[] roomsCharted;
	
	private Vector2[] smithyFromHereByFloorType = {
		new Vector2(1, -2), 
		new Vector2(-2, -1), 
		new Vector2(-1, 0) 
	};
	
	//GameObject[,] is a two dimensional array of GameObjects - in other words, an n x m grid. We're solidifying all the map tiles that should be created into this grid
	private GameObject[,] gOGrid;
    private Vector2 currentSecretEntrancePos;
    private List<Vector2> currentSecretSwitchPosis;

	private Vector2 currentStairsUpPos;
	
	private Vector2 currentShopPos;
	private Vector2 currentSmithyPos;
	
	private int currentOrientation;
	
	public ParticleSystem mapSecretParticles;
	
	private Vector2 currentSilverKeyPosition = new Vector2(-1, -1);
	private GameObject currentSilverKeyIcon;
	
	private Room room;
	
	private int currentSize = 1;
	
	public void Start () {
		worldFunctions = GetComponent<WorldFunctions>();
		gGC = GetComponent<GlobalGameControls>();
	}

	public void ClearMap () {
		foreach (Transform childTransform in tilesParent) {
			Destroy(childTransform.gameObject);
		}
		
		foreach (Transform childTransform in secretIconsParent.transform) {
			Destroy(childTransform.gameObject);
		}
	}

	//here we build the map based on the floor data
	public void BuildMap (Floor floor) {
		//first, we clear the map
		ClearMap();
		
		//for tracking charted rooms
		roomsCharted = new bool[floor.rooms.Length];
		
		print("BUILDING MAP");
		
		//placeholder for the map tile Game Object we're placing
		GameObject prefabToPlace = null;
		
		//then we instantiate a new grid of Game Objects - it' the size of the grid, and will eventually be our map
		gOGrid = new GameObject[floor.mapGrid.GetLength(0), floor.mapGrid.GetLength(1)];
		
		if (worldFunctions.doingBossRoom){
			prefabToPlace = WorldFunctions.activeFloor.type.bossMapPrefab;
			gOGrid[0, 0] = (GameObject)Instantiate(prefabToPlace, Vector3.zero, Quaternion.identity);
			gOGrid[0, 0].transform.parent = tilesParent;
			gOGrid[0, 0].transform.localPosition = Vector3.zero;
			gOGrid[0, 0].transform.localScale = Vector3.one;
			gOGrid[0, 0].SetActive(true);
		}else{
			
			
			var currentOffset = smithyFromHereByFloorType[floor.typeIndex];
			
			currentShopPos = new Vector2(-1, -1);
			currentSmithyPos = new Vector2(-1, -1);
	
			currentSilverKeyPosition = new Vector2(-1, -1);
			
			//loop through the map (by tile, not by room)
			for (var x = 0; x < gOGrid.GetLength(0); x++) {
				for (var y = 0; y < gOGrid.GetLength(1); y++) {
//				IMPORTANT
					//if that tile isn't covered, then the player can't walk on it. Fetch the appropriate cap sprite
					if (floor.grid[x, y] == 4 || IsCaveWall(x, y)){
						prefabToPlace = GetTilePrefab(x, y);
						
						//instantiate the tile (into the gOGrid)
						if (prefabToPlace != null){
							gOGrid[x, y] = (GameObject)Instantiate(prefabToPlace, Vector3.zero, Quaternion.Euler(0, 180, currentOrientation));
							gOGrid[x, y].transform.parent = tilesParent;
							gOGrid[x, y].transform.localPosition = new Vector3(x, y, 0);
							gOGrid[x, y].transform.localScale = Vector3.one;
							gOGrid[x, y].SetActive(floor.mapGrid[x, y]);
						}
						
					//NOTE: HERE IS DOORS
					}else if (worldFunctions.GetMapTilesAux(x, y) == -3){
						
						prefabToPlace = tpfDoorLocked;
						
						//instantiate the tile (into the gOGrid)

						gOGrid[x, y] = (GameObject)Instantiate(prefabToPlace, Vector3.zero, Quaternion.Euler(0, 180, 0));
						gOGrid[x, y].transform.parent = tilesParent;
						gOGrid[x, y].transform.localPosition = new Vector3(x, y, 0);
						gOGrid[x, y].transform.localScale = Vector3.one;
						gOGrid[x, y].SetActive(floor.mapGrid[x, y]);
						
					}else if (worldFunctions.GetMapTilesAux(x, y) == -1){
						
						prefabToPlace = tpfDoor;
						
						//instantiate the tile (into the gOGrid)

						gOGrid[x, y] = (GameObject)Instantiate(prefabToPlace, Vector3.zero, Quaternion.Euler(0, 180, 0));
						gOGrid[x, y].transform.parent = tilesParent;
						gOGrid[x, y].transform.localPosition = new Vector3(x, y, 0);
						gOGrid[x, y].transform.localScale = Vector3.one;
						gOGrid[x, y].SetActive(floor.mapGrid[x, y]);
						
						if (floor.rooms[floor.indexGrid[x, y]].detailType.specialRoomType == SpecialRoomType.Smithy){
							prefabToPlace = tpfSmithyAnvil;
							
						
							gOGrid[(int)(x + currentOffset.x), (int)(y + currentOffset.y)] = (GameObject)Instantiate(prefabToPlace, Vector3.zero, Quaternion.Euler(0, 180, 0));
							gOGrid[(int)(x + currentOffset.x), (int)(y + currentOffset.y)].transform.parent = tilesParent;
							gOGrid[(int)(x + currentOffset.x), (int)(y + currentOffset.y)].transform.localPosition = new Vector3(x + currentOffset.x, y + currentOffset.y, 0);
							gOGrid[(int)(x + currentOffset.x), (int)(y + currentOffset.y)].transform.localScale = Vector3.one;
							gOGrid[(int)(x + currentOffset.x), (int)(y + currentOffset.y)].SetActive(floor.mapGrid[(int)(x + currentOffset.x), (int)(y + currentOffset.y)]);
							
							currentSmithyPos = new Vector2(x + currentOffset.x, y + currentOffset.y);
							
						}else if (floor.rooms[floor.indexGrid[x, y]].detailType.specialRoomType == SpecialRoomType.Shop){
							
							prefabToPlace = tpfShop;
							
							//instantiate the tile (into the gOGrid)

							gOGrid[x - 1, y] = (GameObject)Instantiate(prefabToPlace, Vector3.zero, Quaternion.Euler(0, 180, 0));
							gOGrid[x- 1, y].transform.parent = tilesParent;
							gOGrid[x -1, y].transform.localPosition = new Vector3(x - 1, y, 0);
							gOGrid[x -1, y].transform.localScale = Vector3.one;
							gOGrid[x -1, y].SetActive(floor.mapGrid[x -1, y]);
							
							currentShopPos = new Vector2(x - 1, y);
						}
						
					}else if (floor.grid[x, y] == 10){
						if (floor.rooms[floor.indexGrid[x,y]].detailType.specialRoomType == SpecialRoomType.StairsUp){
							prefabToPlace = tpfStairsUp;
							
							//instantiate the tile (into the gOGrid)
							gOGrid[x, y] = (GameObject)Instantiate(prefabToPlace, Vector3.zero, Quaternion.Euler(0, 180, 0));
							gOGrid[x, y].transform.parent = tilesParent;
							gOGrid[x, y].transform.localPosition = new Vector3(x, y, 0);
							gOGrid[x, y].transform.localScale = Vector3.one;
							gOGrid[x, y].SetActive(floor.mapGrid[x, y]);
							
							currentStairsUpPos = new Vector2(x, y);
						}else if (floor.rooms[floor.indexGrid[x,y]].detailType.specialRoomType == SpecialRoomType.StairsDown){
							prefabToPlace = tpfStairsDown;
							
							//instantiate the tile (into the gOGrid)
							gOGrid[x, y] = (GameObject)Instantiate(prefabToPlace, Vector3.zero, Quaternion.Euler(0, 180, 0));
							gOGrid[x, y].transform.parent = tilesParent;
							gOGrid[x, y].transform.localPosition = new Vector3(x, y, 0);
							gOGrid[x, y].transform.localScale = Vector3.one;
							gOGrid[x, y].SetActive(floor.mapGrid[x, y]);
						}
					}
					
				}
			}
			
			if (floor.savePos.x != 0) {
				prefabToPlace = tpfSave;
				
				//instantiate the tile (into the gOGrid)
				gOGrid[(int)floor.savePos.x, (int)floor.savePos.y] = (GameObject)Instantiate(prefabToPlace, Vector3.zero, Quaternion.Euler(0, 180, 0));
				gOGrid[(int)floor.savePos.x, (int)floor.savePos.y].transform.parent = tilesParent;
				gOGrid[(int)floor.savePos.x, (int)floor.savePos.y].transform.localPosition = new Vector3(floor.savePos.x, floor.savePos.y, 0);
				gOGrid[(int)floor.savePos.x, (int)floor.savePos.y].transform.localScale = Vector3.one;
				gOGrid[(int)floor.savePos.x, (int)floor.savePos.y].SetActive(floor.mapGrid[(int)floor.savePos.x, (int)floor.savePos.y]);
			}

			GameObject secretIcon = null;
			
			if(currentSecretEntrancePos.x > 0){
				prefabToPlace = secretEntranceIconPrefab;
				
				secretIcon = (GameObject)Instantiate(prefabToPlace, Vector3.zero, Quaternion.Euler(0, 180, 0));
				secretIcon.transform.parent = secretIconsParent.transform;
				secretIcon.transform.localPosition = new Vector3(currentSecretEntrancePos.x, currentSecretEntrancePos.y, 0);
				secretIcon.transform.localScale = Vector3.one;
			}
			
			if (currentSecretSwitchPosis != null){
				prefabToPlace = secretSwitchIconPrefab;
				for(var i = 0; i < currentSecretSwitchPosis.Count; i++){
					secretIcon = (GameObject)Instantiate(prefabToPlace, Vector3.zero, Quaternion.Euler(0, 180, 0));
					secretIcon.transform.parent = secretIconsParent.transform;
					secretIcon.transform.localPosition = new Vector3(currentSecretSwitchPosis[i].x, currentSecretSwitchPosis[i].y, 0);
					secretIcon.transform.localScale = Vector3.one;
					
				}
				currentSecretSwitchPosis.Clear();
			}
			
			currentSecretEntrancePos.x = -1;
			
			secretIconsParent.SetActive(false);
		}
	}
	public bool IsCaveWall(int x, int y){
		var floor = WorldFunctions.activeFloor;
		if (floor.grid[x, y] == 3 && floor.rooms[floor.indexGrid[x, y]].detailType.architectureType == ArchitectureType.Cave && floor.rooms[floor.indexGrid[x, y]].miniMaze[x - floor.rooms[floor.indexGrid[x, y]].originX, y - floor.rooms[floor.indexGrid[x, y]].originY]){
			return true;
		}
		return false;
	}
	//returns which tile should go in a given location, based on an algorithm
	public GameObject GetTilePrefab (int x, int y) {
		var orientation = 0;
		
		//the prefab we get back, which we'll end up returning
		GameObject prefab = null;
		
		//number of adjacent tiles we have - used for determining which tile prefab to pull
		var wallsFound = 0;
		
		var wallAbove = false;
		var wallRight = false;
		var wallBelow = false;
		var wallLeft = false;
		
		
		//WALKABLE returns true if that tile is a floor tile
		//using the floor tile in question's coordinates, figure out how many adjacent cap tiles there are
		if(!Walkable(x, y + 1)){
			wallAbove = true;
			wallsFound ++;
		}
		if(!Walkable(x + 1, y)){
			wallRight = true;
			wallsFound ++;
		}
		if(!Walkable(x, y - 1)){
			wallBelow = true;
			wallsFound ++;
		}
		if(!Walkable(x - 1, y)){
			wallLeft = true; 
			wallsFound ++;
		}
		
		//based on the number of adjacent cap tiles, fetch the appropriate tile prefab
		switch (wallsFound) {
			case 0:
				prefab = tpfO;
				break;
			case 1:
				prefab = tpfU;
				break;
			case 2:
				prefab = tpfII;
				break;
			case 3:
				prefab = tpfI;
				break;
			case 4:
				prefab = null;
				break;
		}
		
		
		
		//TILE VARIATIONS
		
		//if zero cap tiles were adjacent, use an empty room tile with NO caps (magic numbers!)
		if (wallsFound == 0){
			prefab = tpfO;
		}
		
		//one adjacent cap tile
		if (wallsFound == 1){
			prefab = tpfU;
			if(wallRight) orientation = 270;
			if(wallAbove) orientation = 180;
			if(wallLeft)  orientation = 90;
		}

		//two adjacent cap tiles
		if (wallsFound == 2) {
			//if one above other
			if(wallAbove){
				//if two are above and right
				if(wallRight){
					//the L block prefab
					prefab = tpfL;
					orientation = 270;
				}else if (wallBelow){
					//the | block prefab
					prefab = tpfII;

				}else{
					//the L block prefab, and rotating it left
					prefab = tpfL;
					orientation = 180;
				}
			}else if(wallRight){
				if(wallBelow){
					prefab = tpfL;
				}else{
					prefab = tpfII;
					orientation = 90;
				}
			}else if(wallBelow){
				prefab = tpfL;
				orientation = 90;
			}
				
	
		}
		//three adjacent cap tiles
		if (wallsFound == 3){
			prefab = tpfI;
			if(!wallRight) orientation = 90;
			if(!wallBelow) orientation = 180;
			if(!wallLeft) orientation = 270;	
		}
		//four adjacent cap tiles - this shouldn't happen
		if (wallsFound == 4){
			prefab = null;
		}
		
		currentOrientation = orientation;
		return prefab;
	
	}
	
	//returns an integer value corresponding to which tile(s) around this tile should be covered
	public int GetFlags(int x, int y){
		var walkableFlags = 0;
		var bit7 = 0;
		if(Walkable(x - 1, y + 1)) bit7 = 128;
		var bit6 = 0;
		if(Walkable(x, y + 1)) bit6 = 64;
		var bit5 = 0;
		if(Walkable(x + 1, y + 1)) bit5 = 32;
		var bit4 = 0;
		if(Walkable(x + 1, y)) bit4 = 16;
		var bit3 = 0;
		if(Walkable(x + 1, y - 1)) bit3 = 8;
		var bit2 = 0;
		if(Walkable(x, y - 1)) bit2 = 4;
		var bit1 = 0;
		if(Walkable(x - 1, y - 1)) bit1 = 2;
		var bit0 = 0;
		if(Walkable(x - 1, y)) bit0 = 1;
		
		walkableFlags = bit7 + bit6 + bit5+ bit4 + bit3 + bit2 + bit1 + bit0;
		return walkableFlags;
	}
	
	//checks a grid position to see if its a floor object
	public bool Walkable(int x, int y){
		var floor = WorldFunctions.activeFloor;
		if (x >= floor.grid.GetLength(0) || x < 0){
			return false;
		}else if (y >= floor.grid.GetLength(1) || y < 0){
			return false;
		}else if (floor.grid[x, y] == 6 || floor.grid[x, y] == 5 || floor.grid[x, y] == 3 || floor.grid[x, y] == 10 || floor.grid[x, y] == 7){
			if (floor.grid[x, y] == 3 && floor.rooms[floor.indexGrid[x, y]].detailType.architectureType == ArchitectureType.Cave && floor.rooms[floor.indexGrid[x, y]].miniMaze[x - floor.rooms[floor.indexGrid[x, y]].originX, y - floor.rooms[floor.indexGrid[x, y]].originY]){
				return false;
			}else{
				return true;
			}
		}else{
			return false;
		}
	}

	public void AddSecretSwitchIcon(int x, int y){
		if((currentSecretSwitchPosis) == null){
			currentSecretSwitchPosis = new List<Vector2>();
		}
		currentSecretSwitchPosis.Add(new Vector2(x, y));
	}
	
	public void AddSecretEntranceIcon(int x, int y){
		currentSecretEntrancePos = new Vector2(x, y);
	}
	
	public void ActivateSecretIcons(){
		secretIconsParent.SetActive(true);
		gOGrid[(int)currentStairsUpPos.x, (int)currentStairsUpPos.y].SetActive(true);
		
		if(currentSmithyPos.x >= 0){
			gOGrid[(int)currentSmithyPos.x, (int)currentSmithyPos.y].SetActive(true);	
		}
		if(currentShopPos.x >=0){
			gOGrid[(int)currentShopPos.x, (int)currentShopPos.y].SetActive(true);	
		}
		if(currentSilverKeyPosition.x >= 0){
			gOGrid[(int)currentSilverKeyPosition.x, (int)currentSilverKeyPosition.y].SetActive(true);	
		}
		
		GlobalGameControls.messageText.SpawnNoticeText("YOUR MAP HAS BEEN UPDATED.", 100);
		mapSecretParticles.Play();
	}
	
	public void MakeSilverKeyIcon(Vector3 worldPos){
		// silently cancel for other call
		if(currentSilverKeyIcon) return;
		
		//Wait to see mini map before placing silver key icon all inside funtion MakeSilverKeyIconActual
		StartCoroutine(MakeSilverKeyIconActual(worldPos));
	}
	
	public IEnumerator MakeSilverKeyIconActual(Vector3 worldPos){
		if(currentSilverKeyIcon) yield break;
		
		//Wait until after the minimap is built
		while(gOGrid == null){ yield return new WaitForEndOfFrame(); }
		if(currentSilverKeyIcon) yield break;
		
		Vector3 p = worldFunctions.WorldToGrid(worldPos);
		p.z = 0;
		
		// not on the grid, silently fail
		if(p.x < 0 || p.x >= gOGrid.GetLength(0) || p.y < 0 || p.y >= gOGrid.GetLength(1)){
			yield break;
		}
		
		GameObject prefab = tpfSilverKey;
		
		//Make new icon
		currentSilverKeyIcon = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.Euler(0, 180, 270 ));
		gOGrid[(int)p.x, (int)p.y] = currentSilverKeyIcon;
		gOGrid[(int)p.x, (int)p.y].transform.parent = tilesParent;
		gOGrid[(int)p.x, (int)p.y].transform.localPosition = p;
		gOGrid[(int)p.x, (int)p.y].transform.localScale = Vector3.one;
		
		currentSilverKeyPosition = new Vector2(p.x, p.y);
		
		var floor = WorldFunctions.activeFloor;
		gOGrid[(int)p.x, (int)p.y].SetActive(floor.mapGrid[(int)p.x, (int)p.y]);

	}
	
	public void DestroySilverKeyIcon(){
		if(!currentSilverKeyIcon) return;
		if(currentSilverKeyPosition.x < 0) return;
		
		currentSilverKeyPosition = new Vector2(-1, -1);
	
		Destroy(currentSilverKeyIcon);
	}

	public void ChartMapTile (int xInit, int yInit, Floor floor, bool roomCharting){
		var x = Mathf.Clamp(xInit, 1, floor.mapGrid.GetLength(0) - 2);
		var y = Mathf.Clamp(yInit, 1, floor.mapGrid.GetLength(1) - 2);
		if (!floor.mapGrid[x, y]){
			
			floor.mapGrid[x, y] = true;
			floor.mapGrid[x-1, y+1] = true;
			floor.mapGrid[x, y+1] = true;
			floor.mapGrid[x+1, y+1] = true;
			floor.mapGrid[x+1, y] = true;
			floor.mapGrid[x+1, y-1] = true;
			floor.mapGrid[x, y-1] = true;
			floor.mapGrid[x-1, y-1] = true;
			floor.mapGrid[x-1, y] = true;
			
			if (gOGrid[x, y]) gOGrid[x, y].SetActive(true);
			if (gOGrid[x-1, y+1]) gOGrid[x-1, y+1].SetActive(true);
			if (gOGrid[x, y+1]) gOGrid[x, y+1].SetActive(true);
			if (gOGrid[x+1, y+1]) gOGrid[x+1, y+1].SetActive(true);
			if (gOGrid[x+1, y]) gOGrid[x+1, y].SetActive(true);
			if (gOGrid[x+1, y-1]) gOGrid[x+1, y-1].SetActive(true);
			if (gOGrid[x, y-1]) gOGrid[x, y-1].SetActive(true);
			if (gOGrid[x-1, y-1]) gOGrid[x-1, y-1].SetActive(true);
			if (gOGrid[x-1, y]) gOGrid[x-1, y].SetActive(true);
			
			if (!roomCharting){
				if(floor.grid[x, y] == 3 || floor.grid[x, y] == 10){
					room = floor.rooms[floor.indexGrid[x, y]];
					
					if(!roomsCharted[floor.indexGrid[x, y]]){
						for(var xAdjust = 0; xAdjust < room.sizeX; xAdjust++){
							for(var yAdjust = 0; yAdjust < room.sizeY; yAdjust++){
								ChartMapTile(room.originX + xAdjust, room.originY + yAdjust, floor, true);
							}
						}
						roomsCharted[floor.indexGrid[x, y]] = true;
					}
					
					if (room.challengeRoomLevel == 1)
						worldFunctions.StartChallengeRoom(floor.indexGrid[x, y]);
				}
			}
		}else if (floor.grid[x, y] == 5){
			room = floor.rooms[floor.indexGrid[x, y]];
					
			if(!roomsCharted[floor.indexGrid[x, y]]){
				for(var xAdjust = 0; xAdjust < room.sizeX; xAdjust++){
					for(var yAdjust = 0; yAdjust < room.sizeY; yAdjust++){
						ChartMapTile(room.originX + xAdjust, room.originY + yAdjust, floor, true);
					}
				}
				roomsCharted[floor.indexGrid[x, y]] = true;
			}
		} else if (floor.grid[x,y] == 3 && !roomCharting && floor.rooms[floor.indexGrid[x, y]].challengeRoomLevel == 1){
			worldFunctions.StartChallengeRoom(floor.indexGrid[x, y]);
		}
	}
	
	public void UpdateIndicator(Vector3 pos, float angle){
		Vector3 indicatorPosition = playerIndicator.transform.localPosition;
		indicatorPosition.x = pos.x;
		playerIndicator.transform.localPosition = indicatorPosition;
		indicatorPosition = playerIndicator.transform.localPosition;
		indicatorPosition.y = pos.z;
		playerIndicator.transform.localPosition = indicatorPosition;
		Vector3 indicatorAngles = playerIndicator.transform.localEulerAngles;
		indicatorAngles.z = angle;
		playerIndicator.transform.localEulerAngles = indicatorAngles;
	}
	
	public void SetMapSize(int size){
		mapActual.transform.localScale = scalings[size];
		mapActual.transform.localPosition = positions[size];
	}
	public void IncreaseMapSize(){
		currentSize = Mathf.Clamp(currentSize + 1, 0, 2);
		SetMapSize(currentSize);
	}
	
	public void DecreaseMapSize(){
		currentSize = Mathf.Clamp(currentSize - 1, 0, 2);
		SetMapSize(currentSize);
	}
}
