/*
 * Lays out the interior of a library room and then tries to give it one route to an upper level.
 * The routes are tried in turn: an overpass into another room, a secret passage onto a nearby
 * corridor, and an upper passage. If none fits, the room records that no route was found.
 * CreateLibrary keeps its decisions in slots of the room's first auxiliary array (libraryData),
 * with slot 0 as the layout mode and slot 1 as the kind of access found. It also writes grids
 * shared by the whole floor, such as upperGrid, noUpperWallGrid and objectGrid, which later rooms
 * and later steps read. A local useUpperAccess grid reserves room cells beside which no route may
 * open; it is filled by the corner choice in mode 2 and by coordinate pairs from the second
 * auxiliary array. A found overpass marks its path and then calls CreateLibrary on the target
 * room, and shared fields such as connectedEnclaveToAnnex and secretSwitchInUse are cleared or set
 * by whichever room uses the annex link.
 */
using UnityEngine;

public partial class WorldFunctions : UnityEngine.MonoBehaviour
{
  /// <summary>
  /// Returns early for rooms already handled; otherwise lays out the interior and, where the mode
  /// needs it, links the room upward. It is re-entered for the target room of an overpass.
  /// </summary>
  public virtual void CreateLibrary(Floor floor, Room room)
  {
    // Compared with a corridor's exitWalkerThrough in the secret-passage scan; a corridor with
    // this value and targetWalkerThrough false becomes a waypoint candidate of kind 2.
    bool wantedExitWalkerThrough = true;
    // Called before auxArray[0] is read; the overpass branch also calls it on the target room
    // before setting that room's slot 2, and again when the recursive call enters here.
    this.InitializeLibrary(room);
    // Slots used here: 0 layout mode, 1 kind of upper access, 2 a flag set to 1 on overpass
    // targets, 3 and 4 the access cell, 5 and 6 step or orientation, 7 orientation in degrees, 11
    // secret-entrance value, 12 to 15 the upper passage result, 17 a flag that vetoes a random
    // mode 2, 18 the chosen corner.
    UnityScript.Lang.Array libraryData = (UnityScript.Lang.Array)room.auxArray[0];
    // A positive mode ends the call, so a negative mode is the only one that reaches the layout
    // block below.
    if (System.Convert.ToSingle(libraryData[0]) > 0)
      return;
    // With mode 0 the call goes on only when slot 1 is -1 and slot 2 is not negative, or when slot
    // 1 is not -1 and slot 2 is not positive; these two returns drop every other mode 0
    // combination.
    if (System.Convert.ToSingle(libraryData[0]) == 0 && System.Convert.ToSingle(libraryData[1]) == (-1) && System.Convert.ToSingle(libraryData[2]) < 0)
      return;
    if (System.Convert.ToSingle(libraryData[0]) == 0 && System.Convert.ToSingle(libraryData[1]) != (-1) && System.Convert.ToSingle(libraryData[2]) > 0)
      return;
    int itr3;
    int itr4;
    // Room-relative cells beside which no overpass, secret passage or upper passage may open;
    // every scan below tests the room cell next to its candidate before trying it.
    bool[,] useUpperAccess = (bool[,])System.Array.CreateInstance(typeof(bool), new int[2]
    {
      room.sizeX,
      room.sizeY
    });
    // Set when mode 2 finds all four corners blocked; the room then needs upper access, and if
    // none is found the floor is flagged for a reroll.
    bool hadToRepositionEnclave = false;
    // Set for a 3x3 room with exactly one entrance; such a room takes mode 2 and, if an overpass
    // is found, has that entrance turned into a locked door.
    bool forceUpperAccessForThis = false;
    // The single entrance; x and y are grid cells and z is used as an angle when rotating the
    // door.
    Vector3 externalEntrance = new Vector3();
    if (System.Convert.ToSingle(libraryData[0]) != 0)
    {
      // The enclave setup needs the annex link and the secret switch both free, no locked-door
      // cell reserved yet (x below zero), and slot 2 negative.
      if (room.sizeX == 3 && room.sizeY == 3 && (!this.connectedEnclaveToAnnex && !this.secretSwitchInUse) && (this.dontPutLockedDoorHere.x < 0 && System.Convert.ToSingle(libraryData[2]) < 0))
      {
        // GetEntrancesActual returns entrance positions as Vector3; exactly one is required,
        // because that entrance becomes the locked door.
        UnityScript.Lang.Array whereToPutLock = this.GetEntrancesActual(floor, room);
        if (whereToPutLock.length == 1)
        {
          forceUpperAccessForThis = true;
          externalEntrance = (UnityEngine.Vector3)whereToPutLock[0];
        }
      }
      // Mode choice: a forced room takes 2, a room with reserved cell pairs in auxArray[1] takes
      // 1, and otherwise a random pick weighted by room size decides.
      if (forceUpperAccessForThis)
        libraryData[0] = (object) 2;
      else if (((UnityScript.Lang.Array)room.auxArray[1]).length > 0)
        libraryData[0] = (object) 1;
      else if (room.sizeX + room.sizeY == 6)
      {
        // Two separate rolls. Mode 2 comes with chance 0.6 when slot 17 is not 1 and auxGrid at
        // the origin is not 2; otherwise mode 1 with chance 0.6, otherwise mode 0. With both
        // conditions met this gives 0.6, 0.24 and 0.16.
        if ((double)UnityEngine.Random.value < 0.600000023841858 && System.Convert.ToSingle(libraryData[17]) != 1 && this.auxGrid[room.originX, room.originY] != 2)
          libraryData[0] = (object) 2;
        else if ((double)UnityEngine.Random.value < 0.600000023841858)
          libraryData[0] = (object) 1;
        else
          libraryData[0] = (object) 0;
      }
      else if (room.sizeX + room.sizeY == 10)
      {
        // Rooms whose sizes sum to 10 lean to mode 0 (0.7); every other size leans to mode 1
        // (0.7).
        if ((double)UnityEngine.Random.value < 0.699999988079071)
          libraryData[0] = (object) 0;
        else
          libraryData[0] = (object) 1;
      }
      else if ((double)UnityEngine.Random.value < 0.699999988079071)
        libraryData[0] = (object) 1;
      else
        libraryData[0] = (object) 0;
      // Mode 2 tests four corners in this order: the origin, +x, the far corner, then +y. It
      // claims the first open one. Offsets of 2 and 3 from the origin address a 3x3 room's corner
      // cells and the cells just outside them.
      if (System.Convert.ToSingle(libraryData[0]) == 2)
      {
        // Drops by one for each blocked corner and reaches zero only when all four are blocked.
        int freeSpacesCount = 4;
        bool alreadyGotSomething = false;
        // A corner is blocked by a nearby entrance or by noUpperWallGrid marks outside it: 2 or 6
        // on the -x side, 1 or 5 on the -y side. Placement code below writes 2 for a -x side
        // opening, 1 for a -y side opening, 6 for an x-running path and 5 for a y-running path.
        if (this.EntranceNear(room.originX, room.originY, floor) || this.noUpperWallGrid[room.originX - 1, room.originY] == 2 || (this.noUpperWallGrid[room.originX - 1, room.originY] == 6 || this.noUpperWallGrid[room.originX, room.originY - 1] == 1) || this.noUpperWallGrid[room.originX, room.originY - 1] == 5)
        {
          --freeSpacesCount;
        }
        else
        {
          // Reserves the corner and its two neighbours so that no access opens beside the chosen
          // corner; slot 18 records this corner as 0.
          useUpperAccess[0, 0] = true;
          useUpperAccess[1, 0] = true;
          useUpperAccess[0, 1] = true;
          alreadyGotSomething = true;
          libraryData[18] = (object) 0;
        }
        // The +x corner looks for 4 or 6 on its +x side and 1 or 5 on its -y side; it is claimed
        // only if no earlier corner was, and is recorded as 3.
        if (this.EntranceNear(room.originX + 2, room.originY, floor) || this.noUpperWallGrid[room.originX + 3, room.originY] == 4 || (this.noUpperWallGrid[room.originX + 3, room.originY] == 6 || this.noUpperWallGrid[room.originX + 2, room.originY - 1] == 1) || this.noUpperWallGrid[room.originX + 2, room.originY - 1] == 5)
        {
          --freeSpacesCount;
        }
        else if (!alreadyGotSomething)
        {
          useUpperAccess[2, 0] = true;
          useUpperAccess[2, 1] = true;
          useUpperAccess[1, 0] = true;
          alreadyGotSomething = true;
          libraryData[18] = (object) 3;
        }
        // The far corner looks for 4 or 6 on its +x side and 3 or 5 on its +y side; it is recorded
        // as 2.
        if (this.EntranceNear(room.originX + 2, room.originY + 2, floor) || this.noUpperWallGrid[room.originX + 3, room.originY + 2] == 4 || (this.noUpperWallGrid[room.originX + 3, room.originY + 2] == 6 || this.noUpperWallGrid[room.originX + 2, room.originY + 3] == 3) || this.noUpperWallGrid[room.originX + 2, room.originY + 3] == 5)
        {
          --freeSpacesCount;
        }
        else if (!alreadyGotSomething)
        {
          useUpperAccess[2, 2] = true;
          useUpperAccess[1, 2] = true;
          useUpperAccess[2, 1] = true;
          alreadyGotSomething = true;
          libraryData[18] = (object) 2;
        }
        // The +y corner looks for 2 or 6 on its -x side and 3 or 5 on its +y side; it is recorded
        // as 1.
        if (this.EntranceNear(room.originX, room.originY + 2, floor) || this.noUpperWallGrid[room.originX - 1, room.originY + 2] == 2 || (this.noUpperWallGrid[room.originX - 1, room.originY + 2] == 6 || this.noUpperWallGrid[room.originX, room.originY + 3] == 3) || this.noUpperWallGrid[room.originX, room.originY + 3] == 5)
        {
          --freeSpacesCount;
        }
        else if (!alreadyGotSomething)
        {
          useUpperAccess[0, 2] = true;
          useUpperAccess[0, 1] = true;
          useUpperAccess[1, 2] = true;
          alreadyGotSomething = true;
          libraryData[18] = (object) 1;
        }
        // Example: if all four corners are blocked, the count goes 4, 3, 2, 1, 0 and no cell is
        // reserved. The room still needs access below, but a forced room loses its forcing here.
        if (freeSpacesCount <= 0)
        {
          hadToRepositionEnclave = true;
          forceUpperAccessForThis = false;
        }
      }
      // Runs after the corner reservation and before auxArray[1] is read, so the pairs below
      // reflect whatever state this call leaves.
      this.RepositionClimbingCabinets(floor, room);
      // auxArray[1] holds absolute x,y pairs, and each pair is reserved as a room-relative cell.
      // Example: origin (10,4) and pair (11,6) reserve cell (1,2).
      for (int i_0 = 0; i_0 < ((UnityScript.Lang.Array)room.auxArray[1]).length; i_0 += 2)
        useUpperAccess[System.Convert.ToInt32(((UnityScript.Lang.Array)room.auxArray[1])[i_0]) - room.originX, System.Convert.ToInt32(((UnityScript.Lang.Array)room.auxArray[1])[i_0 + 1]) - room.originY] = true;
      // Modes 0 and 1 fill the room with object cells, leaving random gaps in each row.
      if (System.Convert.ToSingle(libraryData[0]) == 1 || System.Convert.ToSingle(libraryData[0]) == 0)
      {
        int deltaX = 0;
        // maxX and maxY are inclusive upper bounds.
        int maxX = room.sizeX - 1;
        int deltaY = 0;
        int maxY = room.sizeY - 1;
        // Mode 1 narrows both ranges by one cell at each end. Example: sizeX 5 gives x 1..3
        // instead of 0..4.
        if (System.Convert.ToSingle(libraryData[0]) == 1)
        {
          deltaX = 1;
          --maxX;
          deltaY = 1;
          --maxY;
        }
        int x_1;
        int y_1;
        // A row in 0..sizeY-2 (Range's upper bound is exclusive); on this row the second gap is
        // found by shifting the first gap rather than by a fresh roll.
        int weirdLineYPos = UnityEngine.Random.Range(0, room.sizeY - 1);
        // A 3x5 mode 1 room has a single inner column (x = 1), so only cell (1,1) may get a gap,
        // with chance 0.25.
        if (room.sizeX == 3 && room.sizeY == 5 && System.Convert.ToSingle(libraryData[0]) == 1)
        {
          itr3 = 1;
          while (itr3 < room.sizeX - 1)
          {
            room.miniMaze[itr3, 1] = (double)UnityEngine.Random.value < 0.25;
            ++itr3;
          }
        }
        else
        {
          int itr5 = 0;
          // One pass for each row 0..sizeY-2, whatever deltaY is; each row gets one random gap in
          // deltaX..maxX.
          while (itr5 < room.sizeY - 1)
          {
            x_1 = UnityEngine.Random.Range(deltaX, maxX + 1);
            room.miniMaze[x_1, itr5] = true;
            // A second gap comes when the usable width exceeds 3, and otherwise with chance 0.3.
            // Example: width 5 in mode 0 gives 5 > 3, so every row rolls a second gap; in mode 1
            // the width is 3, so a second gap comes only 30% of the time.
            if (room.sizeX - deltaX * 2 > 3 || (double)UnityEngine.Random.value < 0.300000011920929)
            {
              if (itr5 == weirdLineYPos)
              {
                // Shifts the first gap by 1..maxX-deltaX-1 and wraps the result with Repeat.
                // Example: deltaX 0, maxX 4, first gap 3, shift 2: Repeat(5, 4) = 1, so the second
                // gap goes to x = 1.
                x_1 = (int)((float)deltaX + UnityEngine.Mathf.Repeat((float)(x_1 + UnityEngine.Random.Range(1, maxX - deltaX)), (float)maxX));
                room.miniMaze[x_1, itr5] = true;
              }
              else
              {
                // On other rows the second gap is an independent roll and may land on the first
                // gap.
                y_1 = UnityEngine.Random.Range(deltaX, maxX + 1);
                room.miniMaze[y_1, itr5] = true;
              }
            }
            ++itr5;
          }
        }
        // objectGrid is created only if it is absent, so any marks already in it are kept.
        if (room.objectGrid == null)
          room.objectGrid = (int[,])System.Array.CreateInstance(typeof(int), new int[2]
          {
            room.sizeX,
            room.sizeY
          });
        // Mode 1 rooms taller than 3 write their objects one row lower. Example: sizeY 5 in mode 1
        // maps miniMaze rows 1..3 to objectGrid rows 2..4.
        int extraY = 0;
        if (System.Convert.ToSingle(libraryData[0]) == 1 && room.sizeY > 3)
          extraY = 1;
        itr4 = deltaX;
        while (itr4 <= maxX)
        {
          for (y_1 = deltaY; y_1 <= maxY; ++y_1)
          {
            // A cell with no gap in miniMaze gets object code 2.
            if (!room.miniMaze[itr4, y_1])
              room.objectGrid[itr4, y_1 + extraY] = 2;
          }
          ++itr4;
        }
        // Mode 1 also writes addEnvFeaturesGrid code 6 at (originX, originY+1) and code 4 at the
        // room's last column, second-to-last row.
        if (System.Convert.ToSingle(libraryData[0]) == 1)
        {
          this.addEnvFeaturesGrid[room.originX, room.originY + 1] = 6;
          this.addEnvFeaturesGrid[room.originX + room.sizeX - 1, room.originY + room.sizeY - 2] = 4;
        }
      }
    }
    // Upper access is needed for a forced room, for every mode 1 room, for a mode 2 room with all
    // corners blocked, and for a mode 0 room whose slot 2 is positive, as set on overpass targets.
    // A mode 2 room that claimed a corner stops here.
    bool needsUpperAccess = forceUpperAccessForThis || System.Convert.ToSingle(libraryData[0]) == 1 || (System.Convert.ToSingle(libraryData[0]) == 2 && hadToRepositionEnclave) || (System.Convert.ToSingle(libraryData[0]) == 0 && System.Convert.ToSingle(libraryData[2]) > 0);
    // Overpass, secret passage and upper passage are tried in that order, and each runs only if
    // the earlier ones found nothing.
    if (needsUpperAccess)
    {
      Room overpassRoom = null;
      int[] auxInc = null;
      bool gotOverpass = false;
      UnityEngine.Vector4 overpass = new UnityEngine.Vector4();
      UnityEngine.Vector2 overpassEntrance = new UnityEngine.Vector2();
      // The overpass search runs with chance 0.5, or every time for a forced room, whose
      // locked-door setup below needs an overpass.
      if ((double)UnityEngine.Random.value < 0.5 || forceUpperAccessForThis)
      {
        // Candidates are split by TryOverpass's z: 0 goes to the same-level lists and anything
        // else to the annex lists. Each overpass list is paired by index with an entrance list.
        UnityScript.Lang.Array sameLevelOverpasses = new UnityScript.Lang.Array();
        UnityScript.Lang.Array sameLevelOverpassEntrances = new UnityScript.Lang.Array();
        UnityScript.Lang.Array annexOverpasses = new UnityScript.Lang.Array();
        UnityScript.Lang.Array annexOverpassEntrances = new UnityScript.Lang.Array();
        // The top and bottom edges are sampled at every second column from the origin, testing the
        // cell just outside the room.
        int overpassX = room.originX;
        while (overpassX < room.originX + room.sizeX)
        {
          int overpassY = room.originY + room.sizeY;
          // Skips the candidate when the room cell next to it is reserved.
          if (!useUpperAccess[overpassX - room.originX, overpassY - room.originY - 1])
          {
            // An x of zero or more means success; x is later used as the target room's index in
            // floor.rooms.
            overpass = this.TryOverpass(floor, room, room.arrayIndex, overpassX, overpassY, 0, 1, room.exitWalkerThrough, room.targetWalkerThrough);
            if ((double)overpass.x >= 0.0)
            {
              // w is overwritten with the orientation of this side: 0 for +y, 180 for -y, 90 for
              // +x and 270 for -x.
              overpass.w = 0.0f;
              if ((double)overpass.z == 0.0)
              {
                sameLevelOverpasses.Push((object)overpass);
                sameLevelOverpassEntrances.Push((object)new UnityEngine.Vector2((float)overpassX, (float)overpassY));
              }
              else
              {
                annexOverpasses.Push((object)overpass);
                annexOverpassEntrances.Push((object)new UnityEngine.Vector2((float)overpassX, (float)overpassY));
              }
            }
          }
          overpassY = room.originY - 1;
          if (!useUpperAccess[overpassX - room.originX, overpassY - room.originY + 1])
          {
            overpass = this.TryOverpass(floor, room, room.arrayIndex, overpassX, overpassY, 0, -1, room.exitWalkerThrough, room.targetWalkerThrough);
            if ((double)overpass.x >= 0.0)
            {
              overpass.w = 180f;
              if ((double)overpass.z == 0.0)
              {
                sameLevelOverpasses.Push((object)overpass);
                sameLevelOverpassEntrances.Push((object)new UnityEngine.Vector2((float)overpassX, (float)overpassY));
              }
              else
              {
                annexOverpasses.Push((object)overpass);
                annexOverpassEntrances.Push((object)new UnityEngine.Vector2((float)overpassX, (float)overpassY));
              }
            }
          }
          overpassX += 2;
        }
        // The left and right edges are sampled at every second row.
        int overpassRow = room.originY;
        while (overpassRow < room.originY + room.sizeY)
        {
          int overpassColumn = room.originX + room.sizeX;
          if (!useUpperAccess[overpassColumn - room.originX - 1, overpassRow - room.originY])
          {
            overpass = this.TryOverpass(floor, room, room.arrayIndex, overpassColumn, overpassRow, 1, 0, room.exitWalkerThrough, room.targetWalkerThrough);
            if ((double)overpass.x >= 0.0)
            {
              overpass.w = 90f;
              if ((double)overpass.z == 0.0)
              {
                sameLevelOverpasses.Push((object)overpass);
                sameLevelOverpassEntrances.Push((object)new UnityEngine.Vector2((float)overpassColumn, (float)overpassRow));
              }
              else
              {
                annexOverpasses.Push((object)overpass);
                annexOverpassEntrances.Push((object)new UnityEngine.Vector2((float)overpassColumn, (float)overpassRow));
              }
            }
          }
          overpassColumn = room.originX - 1;
          if (!useUpperAccess[overpassColumn - room.originX + 1, overpassRow - room.originY])
          {
            overpass = this.TryOverpass(floor, room, room.arrayIndex, overpassColumn, overpassRow, -1, 0, room.exitWalkerThrough, room.targetWalkerThrough);
            if ((double)overpass.x >= 0.0)
            {
              overpass.w = 270f;
              if ((double)overpass.z == 0.0)
              {
                sameLevelOverpasses.Push((object)overpass);
                sameLevelOverpassEntrances.Push((object)new UnityEngine.Vector2((float)overpassColumn, (float)overpassRow));
              }
              else
              {
                annexOverpasses.Push((object)overpass);
                annexOverpassEntrances.Push((object)new UnityEngine.Vector2((float)overpassColumn, (float)overpassRow));
              }
            }
          }
          overpassRow += 2;
        }
        // An annex overpass is preferred only while connectedEnclaveToAnnex is set; using it
        // clears that flag and sets secretSwitchInUse.
        if (this.connectedEnclaveToAnnex && annexOverpasses.length > 0)
        {
          // A uniform pick among the annex candidates; the paired entrance list gives the cell
          // outside the room.
          int pick = UnityEngine.Random.Range(0, annexOverpasses.length);
          overpass = (UnityEngine.Vector4)annexOverpasses[pick];
          overpassEntrance = (UnityEngine.Vector2)annexOverpassEntrances[pick];
          this.connectedEnclaveToAnnex = false;
          this.secretSwitchInUse = true;
          gotOverpass = true;
          // Slot 11 gets z - 1, and the floor's secret entrance is set to the entrance cell with
          // this side's orientation.
          libraryData[11] = (object) (overpass.z - 1f);
          floor.secretEntrance = new UnityEngine.Vector3(overpassEntrance.x, overpassEntrance.y, overpass.w);
          this.currentSecretEntranceZ = 1;
        }
        // Same-level overpasses are the fallback and need no shared flag.
        if (!gotOverpass && sameLevelOverpasses.length > 0)
        {
          int pick = UnityEngine.Random.Range(0, sameLevelOverpasses.length);
          overpass = (UnityEngine.Vector4)sameLevelOverpasses[pick];
          overpassEntrance = (UnityEngine.Vector2)sameLevelOverpassEntrances[pick];
          gotOverpass = true;
        }
        if (gotOverpass)
        {
          // Slot 1 becomes the overpass y plus 2. Example: y = 1 gives 3, the value the
          // forced-room branch below tests.
          libraryData[1] = (object) (overpass.y + 2f);
          // auxInc is the one-cell step for the orientation; a zero x step means the path runs
          // along y.
          auxInc = this.OrientationIncs((int)overpass.w);
          libraryData[3] = (object) overpassEntrance.x;
          libraryData[4] = (object) overpassEntrance.y;
          libraryData[5] = (object) auxInc[0];
          libraryData[6] = (object) auxInc[1];
          libraryData[7] = (object) overpass.w;
          ((UnityScript.Lang.Array)room.auxArray[2]).Push((object)overpass.x);
          // The entrance and the cell two steps out get wall code 5 for a y-running path or 6 for
          // an x-running one; the far cell on an x-running path is skipped when floor.grid there
          // is 3.
          if (auxInc[0] == 0)
          {
            this.noUpperWallGrid[(int)overpassEntrance.x, (int)overpassEntrance.y] = 5;
            this.noUpperWallGrid[(int)(overpassEntrance.x + auxInc[0] * 2), (int)(overpassEntrance.y + auxInc[1] * 2)] = 5;
          }
          else
          {
            this.noUpperWallGrid[(int)overpassEntrance.x, (int)overpassEntrance.y] = 6;
            if (floor.grid[(int)(overpassEntrance.x + auxInc[0] * 2), (int)(overpassEntrance.y + auxInc[1] * 2)] != 3)
              this.noUpperWallGrid[(int)(overpassEntrance.x + auxInc[0] * 2), (int)(overpassEntrance.y + auxInc[1] * 2)] = 6;
          }
          // Marks the three cells of the path, from the entrance to two steps out, in upperGrid.
          this.upperGrid[(int)overpassEntrance.x, (int)overpassEntrance.y] = 1;
          this.upperGrid[(int)(overpassEntrance.x + auxInc[0]), (int)(overpassEntrance.y + auxInc[1])] = 1;
          this.upperGrid[(int)(overpassEntrance.x + auxInc[0] * 2), (int)(overpassEntrance.y + auxInc[1] * 2)] = 1;
          // The target is initialized and flagged in its slot 2 before recursing. This room's grid
          // marks are already written at that point, so the recursive call sees them.
          overpassRoom = floor.rooms[(int)overpass.x];
          this.InitializeLibrary(overpassRoom);
          ((UnityScript.Lang.Array)overpassRoom.auxArray[0])[2] = (object) 1;
          this.CreateLibrary(floor, overpassRoom);
        }
      }
      UnityEngine.Vector3 pos_2;
      UnityEngine.Quaternion rot_2;
      // A forced room that got an overpass becomes an enclave: its ground entrance becomes a
      // locked door and the overpass becomes the way in.
      if (forceUpperAccessForThis)
      {
        if (gotOverpass)
        {
          // Slot 11 is set to 1 here even if the annex branch above wrote z - 1.
          libraryData[11] = (object) 1;
          print((object)"Creating artificial enclave [LIBRARY]");
          // The walker flags are flipped to exitWalkerThrough false and targetWalkerThrough true,
          // and the first recorded entrance is removed.
          room.exitWalkerThrough = false;
          room.targetWalkerThrough = true;
          room.entrances.RemoveAt(0);
          // Slot 1 is 3 when the overpass y was 1; a secret entrance is then queued at the
          // overpass entrance facing the opposite way, with w set to -1.
          if (System.Convert.ToSingle(libraryData[1]) == 3)
          {
            this.setSecretEntranceLater = new UnityEngine.Vector4(overpassEntrance.x, overpassEntrance.y, (overpass.w + 180f) % 360f, -1f);
            this.currentSecretEntranceZ = 1;
          }
          // Storing this cell makes dontPutLockedDoorHere.x non-negative, which stops later rooms
          // from passing the enclave test above.
          this.dontPutLockedDoorHere = new UnityEngine.Vector2((float)externalEntrance.x, (float)externalEntrance.y);
          // The entrance cell gets grid code 7 and the object at traps index 13, turned to face
          // opposite the entrance's z angle; the room's treasureLevel rises by one.
          floor.grid[(int)externalEntrance.x, (int)externalEntrance.y] = 7;
          WorldObject lockedDoor = (WorldObject)floor.type.traps[13];
          pos_2 = this.P((int)externalEntrance.x, (int)externalEntrance.y, 0);
          rot_2 = UnityEngine.Quaternion.Euler(0.0f, (float)((double)externalEntrance.z + 180.0), 0.0f);
          this.AddWorldObjectInstance(room, pos_2, rot_2, lockedDoor, 13, true, new UnityEngine.Vector2(externalEntrance.x, externalEntrance.y), (Vector3[])null);
          room.treasureLevel = room.treasureLevel + 1;
        }
        else
          forceUpperAccessForThis = false;
      }
      // Set when a corridor near the room can host the secret passage.
      bool gotSomethingToTriggerSecretPassage = false;
      if (!gotOverpass)
      {
        // Candidates are corridor cells two cells beyond the room edge. Each Vector4 holds x, y,
        // side (0 +y, 1 +x, 2 -y, 3 -x) and kind. Kind 0 is a corridor with the room's own walker
        // flags, kind 2 has exitWalkerThrough true and targetWalkerThrough false, and kind 1 is
        // anything else.
        UnityScript.Lang.Array potentialSecretPassagesConnected = new UnityScript.Lang.Array();
        UnityScript.Lang.Array potentialSecretPassesWaypoints = new UnityScript.Lang.Array();
        Corridor currentCorridorAdjacent = (Corridor)null;
        int deltaXforCheckingNeighbors = 1;
        // Mode 2 rooms sample every second cell along each edge; other modes sample every cell.
        if (System.Convert.ToSingle(libraryData[0]) == 2)
          deltaXforCheckingNeighbors = 2;
        int i_1 = room.originX;
        while (i_1 < room.originX + room.sizeX)
        {
          int j_0 = room.originY + room.sizeY + 1;
          // Cells with grid code 6 are looked up in floor.corridors through indexGrid; the bound
          // check keeps j inside the grid.
          if (j_0 < floor.grid.GetLength(1) && floor.grid[i_1, j_0] == 6)
          {
            currentCorridorAdjacent = floor.corridors[floor.indexGrid[i_1, j_0]];
            // A corridor that matches the room's flags counts as connected, even if it would also
            // pass the waypoint test.
            if (currentCorridorAdjacent.exitWalkerThrough == room.exitWalkerThrough && currentCorridorAdjacent.targetWalkerThrough == room.targetWalkerThrough)
              potentialSecretPassagesConnected.Push((object)new UnityEngine.Vector4((float)i_1, (float)j_0, 0.0f, 0.0f));
            else if (currentCorridorAdjacent.exitWalkerThrough == wantedExitWalkerThrough && !currentCorridorAdjacent.targetWalkerThrough)
              potentialSecretPassesWaypoints.Push((object)new UnityEngine.Vector4((float)i_1, (float)j_0, 0.0f, 2f));
            else
              potentialSecretPassesWaypoints.Push((object)new UnityEngine.Vector4((float)i_1, (float)j_0, 0.0f, 1f));
          }
          int j_1 = room.originY - 2;
          // j must be above 0, so row 0 is never tested; the left side below has the same rule for
          // column 0.
          if (j_1 > 0 && floor.grid[i_1, j_1] == 6)
          {
            currentCorridorAdjacent = floor.corridors[floor.indexGrid[i_1, j_1]];
            if (currentCorridorAdjacent.exitWalkerThrough == room.exitWalkerThrough && currentCorridorAdjacent.targetWalkerThrough == room.targetWalkerThrough)
              potentialSecretPassagesConnected.Push((object)new UnityEngine.Vector4((float)i_1, (float)j_1, 2f, 0.0f));
            else if (currentCorridorAdjacent.exitWalkerThrough == wantedExitWalkerThrough && !currentCorridorAdjacent.targetWalkerThrough)
              potentialSecretPassesWaypoints.Push((object)new UnityEngine.Vector4((float)i_1, (float)j_1, 2f, 2f));
            else
              potentialSecretPassesWaypoints.Push((object)new UnityEngine.Vector4((float)i_1, (float)j_1, 2f, 1f));
          }
          i_1 += deltaXforCheckingNeighbors;
        }
        int j_2 = room.originY;
        while (j_2 < room.originY + room.sizeY)
        {
          int i_2 = room.originX + room.sizeX + 1;
          if (i_2 < floor.grid.GetLength(0) && floor.grid[i_2, j_2] == 6)
          {
            currentCorridorAdjacent = floor.corridors[floor.indexGrid[i_2, j_2]];
            if (currentCorridorAdjacent.exitWalkerThrough == room.exitWalkerThrough && currentCorridorAdjacent.targetWalkerThrough == room.targetWalkerThrough)
              potentialSecretPassagesConnected.Push((object)new UnityEngine.Vector4((float)i_2, (float)j_2, 1f, 0.0f));
            else if (currentCorridorAdjacent.exitWalkerThrough == wantedExitWalkerThrough && !currentCorridorAdjacent.targetWalkerThrough)
              potentialSecretPassesWaypoints.Push((object)new UnityEngine.Vector4((float)i_2, (float)j_2, 1f, 2f));
            else
              potentialSecretPassesWaypoints.Push((object)new UnityEngine.Vector4((float)i_2, (float)j_2, 1f, 1f));
          }
          int i_3 = room.originX - 2;
          if (i_3 > 0 && floor.grid[i_3, j_2] == 6)
          {
            currentCorridorAdjacent = floor.corridors[floor.indexGrid[i_3, j_2]];
            if (currentCorridorAdjacent.exitWalkerThrough == room.exitWalkerThrough && currentCorridorAdjacent.targetWalkerThrough == room.targetWalkerThrough)
              potentialSecretPassagesConnected.Push((object)new UnityEngine.Vector4((float)i_3, (float)j_2, 3f, 0.0f));
            else if (currentCorridorAdjacent.exitWalkerThrough == wantedExitWalkerThrough && !currentCorridorAdjacent.targetWalkerThrough)
              potentialSecretPassesWaypoints.Push((object)new UnityEngine.Vector4((float)i_3, (float)j_2, 3f, 2f));
            else
              potentialSecretPassesWaypoints.Push((object)new UnityEngine.Vector4((float)i_3, (float)j_2, 3f, 1f));
          }
          j_2 += deltaXforCheckingNeighbors;
        }
        UnityEngine.Vector4 pass = new UnityEngine.Vector4();
        // Waypoint corridors are tried only while the annex link is free, and a success uses up
        // the link.
        if (this.connectedEnclaveToAnnex)
        {
          while (potentialSecretPassesWaypoints.length > 0 && !gotSomethingToTriggerSecretPassage)
          {
            // Picks at random without replacement; a failed candidate is removed, so the loop ends
            // when the list is empty.
            int posPass = UnityEngine.Random.Range(0, potentialSecretPassesWaypoints.length);
            pass = (UnityEngine.Vector4)potentialSecretPassesWaypoints[posPass];
            auxInc = this.DirectionIncs(UnityScript.Lang.UnityBuiltins.parseInt(pass.z));
            // The room cell tested lies two steps back from the corridor. Example: for side 0 with
            // a step of (0,1), pass.y = originY + sizeY + 1 gives room row sizeY - 1.
            if (!useUpperAccess[((int)pass.x) - auxInc[0] * 2 - room.originX, ((int)pass.y) - auxInc[1] * 2 - room.originY])
            {
              // A cell with groundLevelGrid 1 is accepted as is; otherwise CreateUpperCorridor
              // must succeed from that cell in the opposite direction, (side + 2) % 4.
              if (this.groundLevelGrid[(int)pass.x, (int)pass.y] == 1)
              {
                gotSomethingToTriggerSecretPassage = true;
                this.connectedEnclaveToAnnex = false;
                this.secretSwitchInUse = true;
                break;
              }
              else if (this.CreateUpperCorridor(floor, (int)pass.x, (int)pass.y, (UnityScript.Lang.UnityBuiltins.parseInt(pass.z) + 2) % 4))
              {
                gotSomethingToTriggerSecretPassage = true;
                this.connectedEnclaveToAnnex = false;
                this.secretSwitchInUse = true;
                break;
              }
              else
                potentialSecretPassesWaypoints.RemoveAt(posPass);
            }
            else
              potentialSecretPassesWaypoints.RemoveAt(posPass);
          }
        }
        // Connected corridors are the fallback and touch no shared flag.
        if (!gotSomethingToTriggerSecretPassage)
        {
          while (potentialSecretPassagesConnected.length > 0 && !gotSomethingToTriggerSecretPassage)
          {
            int posPass = UnityEngine.Random.Range(0, potentialSecretPassagesConnected.length);
            pass = (UnityEngine.Vector4)potentialSecretPassagesConnected[posPass];
            auxInc = this.DirectionIncs(UnityScript.Lang.UnityBuiltins.parseInt(pass.z));
            if (!useUpperAccess[((int)pass.x) - auxInc[0] * 2 - room.originX, ((int)pass.y) - auxInc[1] * 2 - room.originY])
            {
              if (this.groundLevelGrid[(int)pass.x, (int)pass.y] == 1)
              {
                gotSomethingToTriggerSecretPassage = true;
                break;
              }
              else if (this.CreateUpperCorridor(floor, (int)pass.x, (int)pass.y, (UnityScript.Lang.UnityBuiltins.parseInt(pass.z) + 2) % 4))
              {
                gotSomethingToTriggerSecretPassage = true;
                break;
              }
              else
                potentialSecretPassagesConnected.RemoveAt(posPass);
            }
            else
              potentialSecretPassagesConnected.RemoveAt(posPass);
          }
        }
        // The passage opens on the cell one step back from the corridor, between it and the room;
        // slot 1 is 0 for this kind.
        if (gotSomethingToTriggerSecretPassage)
        {
          libraryData[1] = (object) 0;
          auxInc = this.DirectionIncs(UnityScript.Lang.UnityBuiltins.parseInt(pass.z));
          libraryData[3] = (object) (pass.x - (float)auxInc[0]);
          libraryData[4] = (object) (pass.y - (float)auxInc[1]);
          libraryData[7] = (object) this.DirectionToOrientation(UnityScript.Lang.UnityBuiltins.parseInt(pass.z));
          this.upperGrid[(int)(pass.x - (float)auxInc[0]), (int)(pass.y - (float)auxInc[1])] = 1;
          // Wall code 5 for a y-running step and 6 for an x-running one, as with overpasses.
          if (auxInc[0] == 0)
            this.noUpperWallGrid[(int)(pass.x - (float)auxInc[0]), (int)(pass.y - (float)auxInc[1])] = 5;
          else
            this.noUpperWallGrid[(int)(pass.x - (float)auxInc[0]), (int)(pass.y - (float)auxInc[1])] = 6;
          // Waypoint kinds (w of 1 or 2) also set the floor's secret entrance, and slot 11 becomes
          // w - 1. For kind 2, where slot 11 is 1, the entrance angle is turned by 180.
          if ((double)pass.w != 0.0)
          {
            libraryData[11] = (object) (pass.w - 1f);
            this.currentSecretEntranceZ = 1;
            if (System.Convert.ToSingle(libraryData[11]) == 1)
              floor.secretEntrance = new UnityEngine.Vector3(pass.x - (float)auxInc[0], pass.y - (float)auxInc[1], UnityEngine.Mathf.Repeat(System.Convert.ToSingle(libraryData[7]) + 180f, 360f));
            else
              floor.secretEntrance = new UnityEngine.Vector3(pass.x - (float)auxInc[0], pass.y - (float)auxInc[1], System.Convert.ToSingle(libraryData[7]));
          }
          // If the quest face sits on the chosen corridor cell, it is rotated to the passage
          // orientation plus 180.
          if ((double)this.currentQuestFacePosition.x == (double)pass.x && (double)this.currentQuestFacePosition.y == (double)pass.y)
            this.RotateQuestFaceIfNeedBe(floor, (System.Convert.ToInt32(libraryData[7]) + 180) % 360);
        }
      }
      bool gotSomethingToOpenDoor = false;
      // The upper passage is the last method and runs only when both earlier ones failed.
      if (!gotOverpass && !gotSomethingToTriggerSecretPassage)
      {
        // ancGrid is recreated empty at floor size before any TryUpperPassage call.
        this.ancGrid = (bool[,])System.Array.CreateInstance(typeof(bool), new int[2]
        {
          floor.grid.GetLength(0),
          floor.grid.GetLength(1)
        });
        // Each passage found is stored with the cell it starts from, whose z is that side's
        // orientation (0, 180, 90 or 270, as for overpasses); the lists are paired by index.
        UnityScript.Lang.Array upperPassagesExit = new UnityScript.Lang.Array();
        UnityScript.Lang.Array potentialTriggerUpper = new UnityScript.Lang.Array();
        UnityScript.Lang.Array potentialTriggerPositions = new UnityScript.Lang.Array();
        UnityScript.Lang.Array potentialTriggerUpperPositions = new UnityScript.Lang.Array();
        UnityEngine.Vector4 test = new UnityEngine.Vector4();
        UnityEngine.Vector3 exitTrigger = new UnityEngine.Vector3();
        int i_4 = room.originX;
        // Unlike the overpass scan, every cell along each side is tested, one cell outside the
        // room.
        while (i_4 < room.originX + room.sizeX)
        {
          int j_3 = room.originY + room.sizeY;
          if (j_3 < floor.grid.GetLength(1) && !useUpperAccess[i_4 - room.originX, j_3 - 1 - room.originY])
          {
            test = this.TryUpperPassage(floor, i_4, j_3, 1, room.exitWalkerThrough, room.targetWalkerThrough, false);
            if ((double)test.x >= 0.0)
            {
              upperPassagesExit.Push((object)test);
              potentialTriggerPositions.Push((object)new Vector3((float)i_4, (float)j_3, 0.0f));
            }
          }
          int j_4 = room.originY - 1;
          if (j_4 > 0 && !useUpperAccess[i_4 - room.originX, j_4 + 1 - room.originY])
          {
            test = this.TryUpperPassage(floor, i_4, j_4, 1, room.exitWalkerThrough, room.targetWalkerThrough, false);
            if ((double)test.x >= 0.0)
            {
              upperPassagesExit.Push((object)test);
              potentialTriggerPositions.Push((object)new Vector3((float)i_4, (float)j_4, 180f));
            }
          }
          ++i_4;
        }
        int j_5 = room.originY;
        while (j_5 < room.originY + room.sizeY)
        {
          int i_5 = room.originX + room.sizeX;
          if (i_5 < floor.grid.GetLength(0) && !useUpperAccess[i_5 - 1 - room.originX, j_5 - room.originY])
          {
            test = this.TryUpperPassage(floor, i_5, j_5, 1, room.exitWalkerThrough, room.targetWalkerThrough, false);
            if ((double)test.x >= 0.0)
            {
              upperPassagesExit.Push((object)test);
              potentialTriggerPositions.Push((object)new Vector3((float)i_5, (float)j_5, 90f));
            }
          }
          int i_6 = room.originX - 1;
          if (i_6 > 0 && !useUpperAccess[i_6 + 1 - room.originX, j_5 - room.originY])
          {
            test = this.TryUpperPassage(floor, i_6, j_5, 1, room.exitWalkerThrough, room.targetWalkerThrough, false);
            if ((double)test.x >= 0.0)
            {
              upperPassagesExit.Push((object)test);
              potentialTriggerPositions.Push((object)new Vector3((float)i_6, (float)j_5, 270f));
            }
          }
          ++j_5;
        }
        // For a room with exitWalkerThrough true and targetWalkerThrough false, and while the
        // annex link is free, a second scan asks TryUpperPassage for the opposite flags. A hit
        // uses the link and sets the floor's secret entrance.
        if (this.connectedEnclaveToAnnex && room.exitWalkerThrough && !room.targetWalkerThrough)
        {
          int i_7 = room.originX;
          while (i_7 < room.originX + room.sizeX)
          {
            int j_6 = room.originY + room.sizeY;
            // The useUpperAccess indices here are written directly as the edge row or column; they
            // match the relative indices of the first scan.
            if (j_6 < floor.grid.GetLength(1) && !useUpperAccess[i_7 - room.originX, room.sizeY - 1])
            {
              test = this.TryUpperPassage(floor, i_7, j_6, 1, false, true, false);
              if ((double)test.x >= 0.0)
              {
                potentialTriggerUpper.Push((object)test);
                potentialTriggerUpperPositions.Push((object)new Vector3((float)i_7, (float)j_6, 0.0f));
              }
            }
            int j_7 = room.originY - 1;
            if (j_7 > 0 && !useUpperAccess[i_7 - room.originX, 0])
            {
              test = this.TryUpperPassage(floor, i_7, j_7, 1, false, true, false);
              if ((double)test.x >= 0.0)
              {
                potentialTriggerUpper.Push((object)test);
                potentialTriggerUpperPositions.Push((object)new Vector3((float)i_7, (float)j_7, 180f));
              }
            }
            ++i_7;
          }
          int j_8 = room.originY;
          while (j_8 < room.originY + room.sizeY)
          {
            int i_8 = room.originX + room.sizeX;
            if (i_8 < floor.grid.GetLength(0) && !useUpperAccess[room.sizeX - 1, j_8 - room.originY])
            {
              test = this.TryUpperPassage(floor, i_8, j_8, 1, false, true, false);
              if ((double)test.x >= 0.0)
              {
                potentialTriggerUpper.Push((object)test);
                potentialTriggerUpperPositions.Push((object)new Vector3((float)i_8, (float)j_8, 90f));
              }
            }
            int i_9 = room.originX - 1;
            if (i_9 > 0 && !useUpperAccess[0, j_8 - room.originY])
            {
              test = this.TryUpperPassage(floor, i_9, j_8, 1, false, true, false);
              if ((double)test.x >= 0.0)
              {
                potentialTriggerUpper.Push((object)test);
                potentialTriggerUpperPositions.Push((object)new Vector3((float)i_9, (float)j_8, 270f));
              }
            }
            ++j_8;
          }
          if (potentialTriggerUpper.length > 0)
          {
            int itr5 = UnityEngine.Random.Range(0, potentialTriggerUpper.length);
            test = (UnityEngine.Vector4)potentialTriggerUpper[itr5];
            this.connectedEnclaveToAnnex = false;
            this.secretSwitchInUse = true;
            gotSomethingToOpenDoor = true;
            this.currentSecretEntranceZ = 1;
            exitTrigger = (Vector3)potentialTriggerUpperPositions[itr5];
            floor.secretEntrance = new UnityEngine.Vector3(test.x, test.y, exitTrigger.z);
          }
        }
        // Otherwise a random ordinary passage is taken.
        if (!gotSomethingToOpenDoor && upperPassagesExit.length > 0)
        {
          int itr5 = UnityEngine.Random.Range(0, upperPassagesExit.length);
          test = (UnityEngine.Vector4)upperPassagesExit[itr5];
          gotSomethingToOpenDoor = true;
          exitTrigger = (Vector3)potentialTriggerPositions[itr5];
        }
        if (gotSomethingToOpenDoor)
        {
          // Slots 12 to 15 hold the passage result, slot 1 becomes 1, slots 3 and 4 hold the start
          // cell, and slots 5 and 7 both hold the orientation.
          libraryData[12] = (object) test.x;
          libraryData[13] = (object) test.y;
          libraryData[14] = (object) test.z;
          libraryData[15] = (object) test.w;
          libraryData[1] = (object) 1;
          libraryData[3] = (object) exitTrigger.x;
          libraryData[4] = (object) exitTrigger.y;
          libraryData[5] = (object) exitTrigger.z;
          libraryData[7] = (object) exitTrigger.z;
          this.upperGrid[((int)exitTrigger.x), ((int)exitTrigger.y)] = 1;
          int valueInCondition = UnityScript.Lang.UnityBuiltins.parseInt(exitTrigger.z);
          // The start cell gets the side code that the mode 2 corner checks look for: 0 gives 3,
          // 90 gives 4, 180 gives 1 and 270 gives 2.
          if (valueInCondition == 0)
            this.noUpperWallGrid[((int)exitTrigger.x), ((int)exitTrigger.y)] = 3;
          else if (valueInCondition == 90)
            this.noUpperWallGrid[((int)exitTrigger.x), ((int)exitTrigger.y)] = 4;
          else if (valueInCondition == 180)
            this.noUpperWallGrid[((int)exitTrigger.x), ((int)exitTrigger.y)] = 1;
          else if (valueInCondition == 270)
            this.noUpperWallGrid[((int)exitTrigger.x), ((int)exitTrigger.y)] = 2;
          // Queues cell (test.x, test.y) with the reversed angle on tilesToClearInTheEnd, then
          // draws a line of 1s in the upper grid from the start cell to that cell.
          this.tilesToClearInTheEnd.Push((object)new Vector3(System.Convert.ToSingle(libraryData[12]), System.Convert.ToSingle(libraryData[13]), UnityEngine.Mathf.Repeat(System.Convert.ToSingle(libraryData[14]) + 180f, 360f)));
          this.SetUpperGridLine(System.Convert.ToInt32(libraryData[3]), System.Convert.ToInt32(libraryData[4]), System.Convert.ToInt32(libraryData[12]), System.Convert.ToInt32(libraryData[13]), 1);
          // Logs the room origin, the start cell and the chosen passage to the console.
          print((object)("MELLEDOR Room with origin [" + room.originX + "," + room.originY + "] has upperPassage"));
          print((object)("entrance is " + exitTrigger + " , upperPassage is " + test));
        }
      }
      // When no method worked, slot 1 becomes 4.
      if (!gotSomethingToOpenDoor && !gotOverpass && !gotSomethingToTriggerSecretPassage)
      {
        libraryData[1] = (object) 4;
        // A mode 2 room with all corners blocked that still found no access flags the whole floor
        // for a reroll through rerollFloorGlobal.
        if (hadToRepositionEnclave && System.Convert.ToSingle(libraryData[0]) == 2)
        {
          this.rerollFloorGlobal = true;
          print((object)"[Fringe Case] Round library needed upperAccess and couldn't get it. Rerolling...");
        }
      }
      // Slot 1 is 4 either after the fallback above or after an overpass with y 2; a mode 1 room
      // in that state gets object code 2 at relative cell (1,1).
      if (System.Convert.ToSingle(libraryData[0]) == 1 && System.Convert.ToSingle(libraryData[1]) == 4)
        room.objectGrid[1, 1] = 2;
    }
  }
}
