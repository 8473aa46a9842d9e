/*
 * Keeps the lights near the player switched on, maps between world positions and the floor grid,
 * and moves the game between floors. Corridor lights and room lights follow one rule based on
 * squared distance to the player. Inside an inner radius a light is on. Inside the culling
 * distance it is on only if a ray toward the player first hits layer 9. Beyond that it is off.
 * Grid conversion subtracts dungeonOrigin, divides by boxSize and swaps axes, so grid x/y map to
 * world x/z and grid z maps to height. Floor changes are coroutines that delete the floor, load
 * another, respawn enemies, precompute line of sight and autosave.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

public partial class WorldFunctions : MonoBehaviour
{
  /// <summary>
  /// Typed dynamic, so every member read through gameControls is bound at runtime and a misspelt
  /// name fails only when that line executes.
  /// </summary>
  private dynamic gameControls
  {
    get { return globalGameControls; }
  }
  /// <summary>
  /// Deactivates every direct child of worldLights and their descendants; the selective methods
  /// below are what switch individual lights back on.
  /// </summary>
  public virtual void DisableAllLights()
  {
    foreach (Transform child in worldLights.transform)
    {
      child.gameObject.SetActiveRecursively(false);
    }
  }
  public virtual void SelectivelyDoCLights()
  {
    cLInvisDistMulti = 1f;
    foreach (Transform child in corridorLights)
    {
      // Squared distances avoid a square root, so each threshold is squared to match: a
      // lightCullingDistance of 20 is compared against 400.
      sqrLightDistance = (child.position-playerTransform.position).sqrMagnitude;
      if (sqrLightDistance < Mathf.Pow(gameControls.lightCullingInvisDistanceCorr, 2))
      {
        child.gameObject.SetActive(true);
      }
      else if (sqrLightDistance < Mathf.Pow(gameControls.lightCullingDistance, 2))
      {
        // The ray starts at the light, runs toward the player for at most lightCullingDistance,
        // and tests only layers in lightRayLayerMask; a miss counts as not visible.
        if (Physics.Raycast(child.position, (playerTransform.position-child.position).normalized, out lightRayHit, (float)gameControls.lightCullingDistance, lightRayLayerMask))
        {
          if (lightRayHit.transform.gameObject.layer == 9) 
          {child.gameObject.SetActive(true);}
          else {child.gameObject.SetActive(false);}
        }
        else {child.gameObject.SetActive(false);}
      }
      else {child.gameObject.SetActive(false);}
    }
  }
  public virtual void SelectivelyDoRoomLights()
  {
    int[] fourSidesRayTest = new int[4];
    int ForSRTInd;
    int[] fourSidesTilesGroundAndBoundary = null;
    for (int iRL = 0; iRL<activeFloor.rooms.Length; iRL++)
    {
      // When pGP's cell holds 3 or 10, the room whose arrayIndex equals playerRCIndex is lit
      // outright and skips the distance test.
      if (activeFloor.grid[(int)pGP.x, (int)pGP.y] == 3 || activeFloor.grid[(int)pGP.x, (int)pGP.y] == 10)
      {
        if (activeFloor.rooms[iRL].arrayIndex == playerRCIndex) 
        {
          EnableRoomLights(activeFloor.rooms[iRL], true);
          continue;
        }
      }
      // Marks which sides of the room pGP lies beyond: 0 past the top y edge, 1 past the right x
      // edge, 2 below originY, 3 left of originX. For originX 10 and sizeX 5, the room spans x
      // 10..14, so pGP.x 15 sets index 1.
      fourSidesRayTest = new int[4];
      if (pGP.y > activeFloor.rooms[iRL].originY + activeFloor.rooms[iRL].sizeY -1) {fourSidesRayTest[0] = 1;}
      if (pGP.x > activeFloor.rooms[iRL].originX + activeFloor.rooms[iRL].sizeX -1) {fourSidesRayTest[1] = 1;}
      if (pGP.y < activeFloor.rooms[iRL].originY) {fourSidesRayTest[2] = 1;}
      if (pGP.x < activeFloor.rooms[iRL].originX) {fourSidesRayTest[3] = 1;}
      // Beyond two sides means a diagonal position; the multiplier becomes 0, which shrinks the
      // inner radius to nothing and leaves only the raycast test.
      if (fourSidesRayTest[0]+fourSidesRayTest[1]+fourSidesRayTest[2]+fourSidesRayTest[3]>1) {cLInvisDistMulti = 0;}
      else
      {
        // Reads mapTilesAux one cell outside each room edge, along the player's row or column;
        // origin-1 and origin+size must stay inside the array.
        fourSidesTilesGroundAndBoundary = new int[] {mapTilesAux[(int)pGP.x, activeFloor.rooms[iRL].originY + activeFloor.rooms[iRL].sizeY], 
                                                      mapTilesAux[activeFloor.rooms[iRL].originX + activeFloor.rooms[iRL].sizeX, (int)pGP.y],  
                                                      mapTilesAux[(int)pGP.x, activeFloor.rooms[iRL].originY -1],
                                                      mapTilesAux[activeFloor.rooms[iRL].originX -1, (int)pGP.y]};
        cLInvisDistMulti = 0;
        for (ForSRTInd = 0; ForSRTInd <4; ForSRTInd++)
        {
          // The inner radius is kept (multiplier 1) only if the player is beyond a side whose
          // outside tile is negative; otherwise it stays 0.
          if (fourSidesRayTest[ForSRTInd]>0 && fourSidesTilesGroundAndBoundary[ForSRTInd] < 0) 
          {
            cLInvisDistMulti = 1;
            break;
          }
        }
      }
      sqrLightDistance = ((activeFloor.rooms[iRL].middlePosition)-playerTransform.position).sqrMagnitude;
      // With multiplier 0 the threshold is 0, and a squared distance is never below 0, so this
      // branch cannot be taken.
      if (sqrLightDistance < Mathf.Pow(gameControls.lightCullingInvisDistance*cLInvisDistMulti, 2))
      {
        EnableRoomLights(activeFloor.rooms[iRL], true);
      }
      else if (sqrLightDistance < Mathf.Pow(gameControls.lightCullingDistance, 2))
      {
        // Uses the same visibility rule as corridor lights, but casts from the room's
        // middlePosition.
        if (Physics.Raycast(activeFloor.rooms[iRL].middlePosition, (playerTransform.position-activeFloor.rooms[iRL].middlePosition).normalized, out lightRayHit, (float)gameControls.lightCullingDistance, lightRayLayerMask))
        {
          if (lightRayHit.transform.gameObject.layer == 9) 
          {EnableRoomLights(activeFloor.rooms[iRL], true);}
          else {DisableRoomLights(activeFloor.rooms[iRL], true);}
        }
        else {DisableRoomLights(activeFloor.rooms[iRL], true);}
      }
      else {DisableRoomLights(activeFloor.rooms[iRL], true);}
    }
  }
  /// <summary>
  /// Returns the nearest entrance's x and y, with z holding its squared distance to the player
  /// rather than a coordinate. Because of the &lt;= comparison, a tie goes to the later entrance.
  /// </summary>
  public virtual Vector3 FindClosestEntrance(Room room)
  {
    int iFCE = 0;
    Vector3 rVect = Vector3.zero;
    // z is seeded with entrance 0's distance. The first loop pass compares entrance 0 with itself,
    // which is equal, so x and y are always filled.
    rVect.z = (P((int)((dynamic)room.entrances[0]).x, (int)((dynamic)room.entrances[0]).y, 0)-playerTransform.position).sqrMagnitude;
    float sqrNewVal;
    Vector3 iterEntranceWorld;
    for (int entrc = 0; entrc < room.entrances.length; entrc++)
    {
      iterEntranceWorld = P((int)((dynamic)room.entrances[entrc]).x, (int)((dynamic)room.entrances[entrc]).y, 0);
      sqrNewVal = (iterEntranceWorld-playerTransform.position).sqrMagnitude;
      // Recomputes the current best entrance's distance on each pass rather than reusing rVect.z.
      if (sqrNewVal <= ((P((int)((dynamic)room.entrances[iFCE]).x, (int)((dynamic)room.entrances[iFCE]).y, 0)-playerTransform.position).sqrMagnitude))
      {
        iFCE = entrc;
        rVect.x = iterEntranceWorld.x;
        rVect.y = iterEntranceWorld.y;
        rVect.z = sqrNewVal;
      }
    }
    return rVect;
  }
  public virtual Vector4[] ClosestEntrances()
  {
    // One entry per room, in the same order as activeFloor.rooms; w stores the room's index there.
    Vector4[] rVect = new Vector4[activeFloor.rooms.Length];
    Vector3 tempPos = new Vector3(0,0,0);
    for (int rIter = 0; rIter<activeFloor.rooms.Length; rIter++)
    {
      tempPos = FindClosestEntrance(activeFloor.rooms[rIter]);
      rVect[rIter].x = tempPos.x;
      rVect[rIter].y = tempPos.y;
      rVect[rIter].z = tempPos.z;
      rVect[rIter].w = rIter;
    }
    return rVect;
  }
  public virtual void EnableActiveLights(Vector2 position, bool isCorridor, int index)
  {
    // Only rooms are handled: it lights the room at index and all of its adjacent rooms; a
    // corridor does nothing.
    if (!isCorridor) 
    {
      EnableRoomLights(activeFloor.rooms[index], true);
      EnableAdjacentLights(activeFloor.rooms[index]);
    }
  }
  /// <summary>
  /// Activates every light in lightWOIs and marks the room active. Partner calls pass false, so
  /// recursion goes only one level deep.
  /// </summary>
  public virtual void EnableRoomLights(Room room, bool comboPartnersToo)
  {
    int iERL = 0;
    for (; iERL<room.lightWOIs.length; iERL++) {((dynamic)room.lightWOIs[iERL]).gameObject.SetActive(true);}
    room.active = true;
    if (comboPartnersToo)
    {
      if (room.comboPartners!=null)
      {
        iERL = 0;
        for (; iERL<room.comboPartners.length; iERL++)
        {
          EnableRoomLights(activeFloor.rooms[(int)room.comboPartners[iERL]], false);
        }
      }
    }
  }
  /// <summary>
  /// Mirrors EnableRoomLights: it deactivates the lights, clears active, and recurses once with
  /// false.
  /// </summary>
  public virtual void DisableRoomLights(Room room, bool comboPartnersToo)
  {
    int iERL = 0;
    for (; iERL<room.lightWOIs.length; iERL++) {((dynamic)room.lightWOIs[iERL]).gameObject.SetActive(false);}
    room.active = false;
    if (comboPartnersToo)
    {
      if (room.comboPartners!=null)
      {
        iERL = 0;
        for (; iERL<room.comboPartners.length; iERL++)
        {
          DisableRoomLights(activeFloor.rooms[(int)room.comboPartners[iERL]], false);
        }
      }
    }
  }
  /// <summary>
  /// Each adjacent room is lit together with its combo partners.
  /// </summary>
  public virtual void EnableAdjacentLights(Room room)
  {
    for (int iEAL = 0; iEAL<room.adjacentRooms.length; iEAL++)
    {
        EnableRoomLights((Room)room.adjacentRooms[iEAL], true);
    }
  }
  /// <summary>
  /// Only activates corridor lights; unlike rooms, no active flag is set.
  /// </summary>
  public virtual void EnableCorridorLights(Corridor corridor)
  {
    for (int iECL = 0; iECL<corridor.lightWOIs.length; iECL++)
    {
      ((dynamic)corridor.lightWOIs[iECL]).gameObject.SetActive(true);
    }
  }
  public virtual Vector3 PlayerGridPos()
  {
    // Rounds to the nearest cell. With boxSize 4 and origin 0, world x 9 gives 2.25, which rounds
    // to grid x 2; world z becomes grid y and height becomes z.
    return new Vector3(Mathf.RoundToInt((float)((playerTransform.position.x - dungeonOrigin.position.x)/gameControls.boxSize)), 
                       Mathf.RoundToInt((float)((playerTransform.position.z - dungeonOrigin.position.z)/gameControls.boxSize)), 
                 (float)Mathf.RoundToInt((float)((playerTransform.position.y - dungeonOrigin.position.y)/gameControls.boxSize)));
  }
  public virtual Vector3 WorldToGrid(Vector3 pos)
  {
    // No clamping, so positions outside the dungeon give indices outside the grid.
    return new Vector3(Mathf.RoundToInt((float)((pos.x - dungeonOrigin.position.x)/gameControls.boxSize)), 
                       Mathf.RoundToInt((float)((pos.z - dungeonOrigin.position.z)/gameControls.boxSize)), 
            (float)Mathf.RoundToInt((float)((pos.y - dungeonOrigin.position.y)/gameControls.boxSize)));
  }
  public virtual float GetWorldGroundY(Vector3 pos)
  {
    Vector3 gridPos = WorldToGrid(pos);
    // Clamping keeps the indexing below in range even for positions off the map.
    gridPos.x = Mathf.Clamp(gridPos.x,0,activeFloor.grid.GetLength(0)-1);
    gridPos.y = Mathf.Clamp(gridPos.y,0,activeFloor.grid.GetLength(1)-1);
    float returnFloat;
    if (activeFloor.grid[(int)gridPos.x, (int)gridPos.y] == 3)
    {
      // For cells holding 3, indexGrid gives the room's index; masterGrid is indexed relative to
      // that room's origin.
      Room containingRoom = activeFloor.rooms[activeFloor.indexGrid[(int)gridPos.x, (int)gridPos.y]];
      if (containingRoom.masterGrid!=null)
      {
        // The masterGrid height is halved. With "4", boxSize 2 and origin y 0, the
        // result is (4/2)*2 - 1 = 3.
        returnFloat = (float)(((((float)containingRoom.masterGrid[(int)gridPos.x-containingRoom.originX, (int)gridPos.y-containingRoom.originY]/2)*gameControls.boxSize)+dungeonOrigin.position.y)-(gameControls.boxSize*0.5f));
      }
      else
      {
        // With groundLevelGrid 1, boxSize 2 and origin y 0, the result is 2 - 1 = 1: one half box
        // below the level's top.
        returnFloat = (float)((((groundLevelGrid[(int)gridPos.x, (int)gridPos.y]*gameControls.boxSize)+dungeonOrigin.position.y))-(gameControls.boxSize*0.5f));
      }
    }
    else
    {
      returnFloat = (float)((((groundLevelGrid[(int)gridPos.x, (int)gridPos.y]*gameControls.boxSize)+dungeonOrigin.position.y))-(gameControls.boxSize*0.5f));
    }
    return returnFloat;
  }
  public virtual Vector3 GetSnappedToGrid(Vector3 pos)
  {
    Vector3 gridPos = WorldToGrid(pos);
    // Swaps grid axes back to world order and scales them, giving the centre of the nearest cell;
    // there is no clamping.
    return (Vector3)((new Vector3(gridPos.x, gridPos.z, gridPos.y) * gameControls.boxSize) + dungeonOrigin.position);
  }
  public virtual Vector3 GetSnappedToGridGroundRoom(Vector3 pos, Vector3 dir)
  {
    Vector3 gridPos = WorldToGrid(pos);
    gridPos.x = Mathf.Clamp(gridPos.x,0,activeFloor.grid.GetLength(0)-1);
    gridPos.y = Mathf.Clamp(gridPos.y,0,activeFloor.grid.GetLength(1)-1);
    // If the clamped cell does not hold 3, it retries from pos stepped back 50 units along dir;
    // that retry is neither clamped nor rechecked.
    if (activeFloor.grid[(int)gridPos.x, (int)gridPos.y] != 3) {gridPos = WorldToGrid(pos - dir*50);}
    gridPos = (Vector3)(new Vector3(gridPos.x, gridPos.z, gridPos.y)*gameControls.boxSize + dungeonOrigin.position);
    // Lifts the result half a box above the ground height, which cancels the half box that
    // GetWorldGroundY subtracts.
    gridPos.y = (float)(GetWorldGroundY(gridPos) + (gameControls.boxSize*0.5f));
    return gridPos;
  }
  public virtual Vector3 GetBomberTarget(Room room)
  {
    UnityScript.Lang.Array tarray = new UnityScript.Lang.Array();
    int iRoomX;
    int iRoomY;
    // Gathers every room cell not flagged in invalidBomberTargetGrid, as positions from P.
    for (iRoomX = room.originX; iRoomX<(room.sizeX+room.originX); iRoomX++)
    {
      for (iRoomY = room.originY; iRoomY<(room.sizeY+room.originY); iRoomY++)
      {
        if (!invalidBomberTargetGrid[iRoomX, iRoomY]) {tarray.Push(P(iRoomX, iRoomY, 0));}
      }
    }
    if (tarray.length>0)
    {
      // The integer Random.Range excludes its maximum, so every collected cell can be picked.
      return (Vector3)tarray[UnityEngine.Random.Range(0, tarray.length)];
    }
    else
    {
      // When every cell is flagged, the result is Vector3.zero.
      return new Vector3();
    }
  }
  public virtual void CreateAggroCollider(Vector3 pos, EnemyGeneralBehaviour eGB)
  {
    Vector3 tileLoc = WorldToGrid(pos);
    // Only cells holding 3 carry a room index in indexGrid; any other cell makes no trigger.
    if (activeFloor.grid[(int)tileLoc.x, (int)tileLoc.y] != 3) {return;}
    Room ccRoomPos = null;
    ccRoomPos = activeFloor.rooms[activeFloor.indexGrid[(int)tileLoc.x, (int)tileLoc.y]];
    Vector3 aCRoomPos = new Vector3(0,0,0);
    // Uses the centre cell, rounded down: originX 10 with sizeX 5 gives 10 + 2 = 12.
    aCRoomPos.x=ccRoomPos.originX + Mathf.FloorToInt((float)ccRoomPos.sizeX/2f);
    aCRoomPos.y=ccRoomPos.originY + Mathf.FloorToInt((float)ccRoomPos.sizeY/2f);
    aCRoomPos = P((int)aCRoomPos.x, (int)aCRoomPos.y, 0);
    aCRoomPos.y+=(float)(gameControls.boxSize/2f);
    GameObject thatTriggeringCollider = (GameObject)Instantiate((UnityEngine.Object)gameControls.aggroColliderPrefab, aCRoomPos, Quaternion.identity);
    thatTriggeringCollider.transform.parent = roomArchitecture;
    ((AggroColliderScript)thatTriggeringCollider.GetComponent(typeof(AggroColliderScript))).eGBToAggro = eGB;
    ((BoxCollider)thatTriggeringCollider.GetComponent(typeof(BoxCollider))).size = new Vector3((float)(ccRoomPos.sizeX*gameControls.boxSize), (float)(2*gameControls.boxSize), (float)(ccRoomPos.sizeY*gameControls.boxSize));
  }
  public virtual void RevertToEmpty()
  {
    // Runs before activeFloor is cleared, because ClearOutWorldEnemies does nothing once
    // activeFloor is null.
    ClearOutGOs();
    ClearOutWorldEnemies();
    activeFloor = null;
    activeWorld = null;
    floorGenerated = false;
    floorLoaded = false;
  }
  public virtual IEnumerator FloorUp()
  {
    floorLoaded = false;
    int nFloorNo = GetActiveCharacterFloor()+1;
    // Past the stored floors it generates a new one: with 3 stored floors and floor 2, index 3 is
    // generated and pushed.
    if (nFloorNo>activeWorld.floors.length-1)
    {
      AddNewFloor();
    }
    // The loader clears the old floor's objects and enemies, builds this one and drops the floor
    // left behind (only the last floor is kept in full); enemies come from their markers as the
    // player nears them.
    int left = GetActiveCharacterFloor();
    if (left >= 0)
    {
      if (left >= activeWorld.floorSeeds.Length) System.Array.Resize(ref activeWorld.floorSeeds, left + 1);
      activeWorld.floorSeeds[left] = ((Floor)activeWorld.floors[left]).seed;
    }
    characterData.activeCharacter.floor++;
    yield return StartCoroutine(LoadActiveFloor(true));
    // Each new floor is saved as soon as it has loaded.
    StartCoroutine(gameControls.saveLoad.SaveConsole());
  }
  public virtual IEnumerator FloorDown()
  {
    int nFloorNo = GetActiveCharacterFloor()-1;
    // Below floor 0 the coroutine ends without loading anything or changing the floor number.
    if (nFloorNo<0) {yield break;}
    floorLoaded = false;
    // The floor above was dropped when the player left it, so it is built again from its seed.
    if (activeWorld.floors[nFloorNo] == null)
    {
      GenerateNewFloor(activeWorld.parameters, nFloorNo, nFloorNo < activeWorld.floorSeeds.Length ? activeWorld.floorSeeds[nFloorNo] : 0);
      activeWorld.floors[nFloorNo] = generatedFloor;
    }
    characterData.activeCharacter.floor--;
    yield return StartCoroutine(LoadActiveFloor(false));
    StartCoroutine(gameControls.saveLoad.SaveConsole());
  }
  public virtual IEnumerator LoadSavedWorld(World world, Vector3 playerPos)
  {
    gameControls.loadingScreen.SetActive(true);
    gameControls.StartCoroutine("timedLoadingScreenRuntime");
    // While the load runs, floorGenerated is true and floorLoaded is false; floorLoaded turns true
    // only at the end.
    floorGenerated = true;
    floorLoaded = false;
    yield return (StartCoroutine(LoadWorld(world)));
    // An old savegame that needs a new floor clears the flag and skips restoring playerPos.
    if (GlobalGameControls.mustMakeNewFloorForOldSavegame) {GlobalGameControls.mustMakeNewFloorForOldSavegame = false;}
    else        {SetPlayerPosition(playerPos);}
    floorLoaded = true;
  }
  public virtual void LoadWorldItems()
  {
    // The items are spawned by sending a message by name, so the receiver needs a method with
    // exactly that name.
    itemFunctions.SendMessage("SpawnAllWorldItems");
    GlobalGameControls.inventory.PopulateShop();
  }
  public virtual void ClearOutWorldEnemies()
  {
    if (activeFloor!=null)
    {
      // Destroys each enemy's GameObject but leaves the worldEnemies list itself unchanged.
      for (int c = 0; c < activeFloor.worldEnemies.length; c++)
      {
        Destroy((UnityEngine.Object)((dynamic)activeFloor.worldEnemies[c]).gameObject);
      }
    }
  }
}
