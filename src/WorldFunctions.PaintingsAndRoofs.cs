/*
 * Decides where wall paintings, a study bed and roof beams go, and records the results in shared
 * lists. The painting methods roll a chance for each wall tile and push clones into
 * currentPaintings. They use yaw 0 for the far y wall, 90 for the far x wall, 180 for the originY
 * wall and 270 for the originX wall. GetStudyBedPosition picks a bed tile from the room's
 * miniMaze. PossibleRoofs collects candidate beams through RoofEntryPossible, and SetRoof commits
 * one: it marks auxGrid with 2 along the beam, updates the target room's aux lists and queues the
 * span on roofBeamsToConstruct. RoofEntryPossible rejects tiles already marked 2, so each SetRoof
 * call narrows what later PossibleRoofs calls can return.
 */
using UnityEngine;
using UnityScript.Lang;

public partial class WorldFunctions : MonoBehaviour
{
    /// <summary>
    /// For each tile along each of the four walls, rolls a chance to queue a painting, skipping
    /// tiles blocked by a light, by the study's aux point or by a window. Each roll reads
    /// studyUpperPaintingRate from globalGameControls, so a rate of 0.25 on a 6-tile wall gives 1.5
    /// paintings on average.
    /// </summary>
    public virtual void AddStudyPaintings(Room room)
    {
        // Variants are drawn with Random.Range(0, 3), which for ints gives 0, 1 or 2.
        var nCases = 3;
        // blockSubs and blockMains are indexed by local y, for the originX and far x walls.
        // lowerBlocks and upperBlocks are indexed by local x, for the far y and originY walls.
        var blockSubs = new bool[room.sizeY];
        var blockMains = new bool[room.sizeY];
        var lowerBlocks = new bool[room.sizeX];
        var upperBlocks = new bool[room.sizeX];
        
        // Each light's yaw, truncated to an int, picks a wall, and only exact multiples of 90
        // match. The flag is true only when the light sits on that wall's edge row or column. A
        // later light in the same slot overwrites an earlier one.
        for (var lWOII = 0; lWOII < room.lightWOIs.length; lWOII++)
        {
            var lightWOI = (Transform)room.lightWOIs[lWOII];
            var o = UnityBuiltins.parseInt(lightWOI.rotation.eulerAngles.y);
            if (o == 0)
            {
                // Example: originX 10 and sizeY 4, with a yaw-0 light at x 12 and local y 3, sets
                // lowerBlocks[2] to true; the same light at local y 1 sets it false.
                lowerBlocks[(int)(lightWOI.position.x - room.originX)] = (lightWOI.position.y - room.originY) == (room.sizeY - 1);
            }
            else if (o == 90)
            {
                blockMains[(int)(lightWOI.position.y - room.originY)] = (lightWOI.position.x - room.originX) == (room.sizeX - 1);
            }
            else if (o == 180)
            {
                upperBlocks[(int)(lightWOI.position.x - room.originX)] = (lightWOI.position.y - room.originY) == 0;
            }
            else if (o == 270)
            {
                blockSubs[(int)(lightWOI.position.y - room.originY)] = (lightWOI.position.x - room.originX) == 0;
            }
        }

        // When entry 11 of auxArray[0] is 1, entries 0 and 1 give a grid point whose adjacent
        // walls are also blocked, so a corner point blocks two walls. The flags are ORed so they
        // keep any light block. The point must lie inside the room, because these array indices
        // are not range-checked.
        var studyAux = (Array)room.auxArray[0];
        if (System.Convert.ToInt32(studyAux[11]) == 1)
        {
            var auxX = System.Convert.ToInt32(studyAux[0]);
            var auxY = System.Convert.ToInt32(studyAux[1]);
            lowerBlocks[auxX - room.originX] = (auxY == (room.originY + room.sizeY - 1)) || lowerBlocks[auxX - room.originX];
            upperBlocks[auxX - room.originX] = (auxY == room.originY) || upperBlocks[auxX - room.originX];
            blockMains[auxY - room.originY] = (auxX == (room.originX + room.sizeX - 1)) || blockMains[auxY - room.originY];
            blockSubs[auxY - room.originY] = (auxX == room.originX) || blockSubs[auxY - room.originY];
        }

        PaintingData paintingData = null;
        // WindowHere is asked about the tile just outside the wall, here row originY + sizeY,
        // while the painting goes on the room's last row at level 0.
        for (var pX = 0; pX < room.sizeX; pX++)
            if (!lowerBlocks[pX] && WindowHere(room.originX + pX, room.originY + room.sizeY) == 0 && Random.value < System.Convert.ToSingle(UnityRuntimeServices.GetProperty(globalGameControls, "studyUpperPaintingRate")))
            {
                paintingData = new PaintingData();
                paintingData.worldPos = P(room.originX + pX, room.originY + room.sizeY - 1, 0);
                paintingData.orientation = 0;
                paintingData.index = Random.Range(0, nCases);

                currentPaintings.Push(paintingData.Clone());
            }
            
        // Far x wall: checks outside column originX + sizeX and places the painting on column
        // originX + sizeX - 1 with yaw 90.
        for (var pY = 0; pY < room.sizeY; pY++)
            if (!blockMains[pY] && WindowHere(room.originX + room.sizeX, room.originY + pY) == 0 && Random.value < System.Convert.ToSingle(UnityRuntimeServices.GetProperty(globalGameControls, "studyUpperPaintingRate")))
            {
                paintingData = new PaintingData();
                paintingData.worldPos = P(room.originX + room.sizeX - 1, room.originY + pY, 0);
                paintingData.orientation = 90;
                paintingData.index = Random.Range(0, nCases);

                currentPaintings.Push(paintingData.Clone());
            }
            
        // originY wall: checks outside row originY - 1 and places the painting on row originY with
        // yaw 180.
        for (var pX = 0; pX < room.sizeX; pX++)
            if (!upperBlocks[pX] && WindowHere(room.originX + pX, room.originY - 1) == 0 && Random.value < System.Convert.ToSingle(UnityRuntimeServices.GetProperty(globalGameControls, "studyUpperPaintingRate")))
            {
                paintingData = new PaintingData();
                paintingData.worldPos = P(room.originX + pX, room.originY, 0);
                paintingData.orientation = 180;
                paintingData.index = Random.Range(0, nCases);

                currentPaintings.Push(paintingData.Clone());
            }
            
        // originX wall: checks outside column originX - 1 and places the painting on column
        // originX with yaw 270.
        for (var pY = 0; pY < room.sizeY; pY++)
            if (!blockSubs[pY] && WindowHere(room.originX - 1, room.originY + pY) == 0 && Random.value < System.Convert.ToSingle(UnityRuntimeServices.GetProperty(globalGameControls, "studyUpperPaintingRate")))
            {
                paintingData = new PaintingData();
                paintingData.worldPos = P(room.originX, room.originY + pY, 0);
                paintingData.orientation = 270;
                paintingData.index = Random.Range(0, nCases);

                currentPaintings.Push(paintingData.Clone());
            }
    }

    /// <summary>
    /// Only floors with typeIndex 2 get these; every MasterRoom on such a floor is passed to
    /// AddRoomPaintings.
    /// </summary>
    public virtual void MakeAdditionalPaintings(Floor floor)
    {
        if (floor.typeIndex != 2)
            return;
        for (var r = 0; r < floor.rooms.Length; r++)
            if (floor.rooms[r].detailType.architectureType == ArchitectureType.MasterRoom)
                AddRoomPaintings(floor.rooms[r]);
    }

    /// <summary>
    /// Uses the same wall rolls, light blocking and study rate property as AddStudyPaintings, but
    /// ignores the aux point and places paintings at a computed level.
    /// </summary>
    public virtual void AddRoomPaintings(Room room)
    {
        var nCases = 3;
        var blockSubs = new bool[room.sizeY];
        var blockMains = new bool[room.sizeY];
        var lowerBlocks = new bool[room.sizeX];
        var upperBlocks = new bool[room.sizeX];
        
        for (var lWOII = 0; lWOII < room.lightWOIs.length; lWOII++)
        {
            var lightWOI = (Transform)room.lightWOIs[lWOII];
            var o = UnityBuiltins.parseInt(lightWOI.rotation.eulerAngles.y);
            if (o == 0)
            {
                lowerBlocks[(int)(lightWOI.position.x - room.originX)] = (lightWOI.position.y - room.originY) == (room.sizeY - 1);
            }
            else if (o == 90)
            {
                blockMains[(int)(lightWOI.position.y - room.originY)] = (lightWOI.position.x - room.originX) == (room.sizeX - 1);
            }
            else if (o == 180)
            {
                upperBlocks[(int)(lightWOI.position.x - room.originX)] = (lightWOI.position.y - room.originY) == 0;
            }
            else if (o == 270)
            {
                blockSubs[(int)(lightWOI.position.y - room.originY)] = (lightWOI.position.x - room.originX) == 0;
            }
        }

        // MasterRoom paintings sit two levels below room.height, so height 5 gives level 3; other
        // rooms use level 0.
        var height = 0;
        if (room.detailType.architectureType == ArchitectureType.MasterRoom)
            height = room.height - 2;

        PaintingData paintingData = null;
        for (var pX = 0; pX < room.sizeX; pX++)
            if (!lowerBlocks[pX] && WindowHere(room.originX + pX, room.originY + room.sizeY) == 0 && Random.value < System.Convert.ToSingle(UnityRuntimeServices.GetProperty(globalGameControls, "studyUpperPaintingRate")))
            {
                paintingData = new PaintingData();
                paintingData.worldPos = P(room.originX + pX, room.originY + room.sizeY - 1, height);
                paintingData.orientation = 0;
                paintingData.index = Random.Range(0, nCases);

                currentPaintings.Push(paintingData.Clone());
            }
            
        for (var pY = 0; pY < room.sizeY; pY++)
            if (!blockMains[pY] && WindowHere(room.originX + room.sizeX, room.originY + pY) == 0 && Random.value < System.Convert.ToSingle(UnityRuntimeServices.GetProperty(globalGameControls, "studyUpperPaintingRate")))
            {
                paintingData = new PaintingData();
                paintingData.worldPos = P(room.originX + room.sizeX - 1, room.originY + pY, height);
                paintingData.orientation = 90;
                paintingData.index = Random.Range(0, nCases);

                currentPaintings.Push(paintingData.Clone());
            }
            
        for (var pX = 0; pX < room.sizeX; pX++)
            if (!upperBlocks[pX] && WindowHere(room.originX + pX, room.originY - 1) == 0 && Random.value < System.Convert.ToSingle(UnityRuntimeServices.GetProperty(globalGameControls, "studyUpperPaintingRate")))
            {
                paintingData = new PaintingData();
                paintingData.worldPos = P(room.originX + pX, room.originY, height);
                paintingData.orientation = 180;
                paintingData.index = Random.Range(0, nCases);

                currentPaintings.Push(paintingData.Clone());
            }
            
        for (var pY = 0; pY < room.sizeY; pY++)
            if (!blockSubs[pY] && WindowHere(room.originX - 1, room.originY + pY) == 0 && Random.value < System.Convert.ToSingle(UnityRuntimeServices.GetProperty(globalGameControls, "studyUpperPaintingRate")))
            {
                paintingData = new PaintingData();
                paintingData.worldPos = P(room.originX, room.originY + pY, height);
                paintingData.orientation = 270;
                paintingData.index = Random.Range(0, nCases);

                currentPaintings.Push(paintingData.Clone());
            }
    }

    /// <summary>
    /// Returns (grid x, grid y, yaw) for a wall position whose checked miniMaze neighbours all
    /// share its value, or (-1,-1,-1) when none qualifies.
    /// </summary>
    public virtual Vector3 GetStudyBedPosition(Floor floor, Room room)
    {
        var result = new Vector3(-1, -1, -1);
        // The positions are room-local, since they index miniMaze directly and are offset by the
        // room origin only when stored as candidates.
        var waArray = EligibleWallPositions(floor, room, room.sizeX, room.sizeY, true);
        var candidates = new Array();
        
        int x;
        int y;
        bool dark;

        // Without an active aux point, the sentinel (-1,-1) stays as the point to avoid.
        var safetyPoint = new Vector2(-1, -1);
        var studyAux = (Array)room.auxArray[0];
        if (System.Convert.ToInt32(studyAux[11]) == 1)
            safetyPoint = new Vector2(System.Convert.ToSingle(studyAux[0]), System.Convert.ToSingle(studyAux[1]));
        for (var wa = 0; wa < waArray.length; wa++)
        { 
            x = (int)System.Convert.ToSingle(UnityRuntimeServices.GetProperty(waArray[wa], "x"));
            y = (int)System.Convert.ToSingle(UnityRuntimeServices.GetProperty(waArray[wa], "y"));
            dark = room.miniMaze[x, y];
            
            // With both y neighbours in range, the tile must match them. Then x 0 checks x+1 and
            // yields yaw 270, while any other x checks only x-1 and yields 90. On the first or
            // last row, both x neighbours are read, so such positions must not sit at x 0 or on
            // the last column. Row 0 then checks y+1 for yaw 180, and the last row checks y-1 for
            // yaw 0.
            if (y + 1 < room.sizeY && y - 1 >= 0)
            {
                if (room.miniMaze[x, y + 1] == dark && room.miniMaze[x, y - 1] == dark)
                {
                    if (x - 1 < 0)
                    {
                        if (room.miniMaze[x + 1, y] == dark)
                            candidates.Push(new Vector3(room.originX + x, room.originY + y, 270));
                    }
                    else if (room.miniMaze[x - 1, y] == dark)
                        candidates.Push(new Vector3(room.originX + x, room.originY + y, 90));
                }
            }
            else if (room.miniMaze[x + 1, y] == dark && room.miniMaze[x - 1, y] == dark)
            {
                if (y - 1 < 0)
                {
                    if (room.miniMaze[x, y + 1] == dark)
                        candidates.Push(new Vector3(room.originX + x, room.originY + y, 180));
                }
                else if (room.miniMaze[x, y - 1] == dark)
                    candidates.Push(new Vector3(room.originX + x, room.originY + y, 0));
            }
        }

        // Up to 100 random draws try to avoid the aux point; if every draw lands on it, the last
        // draw is used anyway.
        if (candidates.length > 0)
        {
            var index = 0;
            for (var c = 0; c < 100; c++)
            {
                index = Random.Range(0, candidates.length);
                if ((((Vector3)candidates[index]).x != safetyPoint.x) || (((Vector3)candidates[index]).y != safetyPoint.y))
                    break;
            }
            result = (Vector3)candidates[index];
        }
        
        return result;
    }

    /// <summary>
    /// roofEntry holds a unit direction in x and y, and in z the column or row the beam follows.
    /// The beam starts on the room's edge facing away from that direction, crosses the room and the
    /// gap, and runs through mainRoom, the room found two tiles past the far edge.
    /// </summary>
    public virtual void SetRoof(Vector3 roofEntry, Room room, Floor floor)
    {
        Vector2 entryPoint;
        entryPoint = default(Vector2);
        Vector2 exitPoint;
        exitPoint = default(Vector2);
        
        Room mainRoom = null;
        
        int roofLength;
        roofLength = 0;
        
        print("ROOFENTRY = " + roofEntry);
        if (roofEntry.x == 0)
        {
            if (roofEntry.y > 0)
            {
                entryPoint = new Vector2(roofEntry.z, room.originY);
                mainRoom = floor.rooms[floor.indexGrid[(int)(roofEntry.z), (room.originY + room.sizeY) + 1]];
            }
            else
            {
                entryPoint = new Vector2(roofEntry.z, room.originY + room.sizeY - 1);
                mainRoom = floor.rooms[floor.indexGrid[(int)(roofEntry.z), room.originY - 2]];
            }
            // Example: a room with sizeY 4 at originY 10, direction +y and a mainRoom of sizeY 6
            // gives entry y 10, length 11 and exit y 20.
            roofLength = (mainRoom.sizeY + room.sizeY) + 1;
        }
        else
        {
            if (roofEntry.x > 0)
            {
                entryPoint = new Vector2(room.originX, roofEntry.z);
                mainRoom = floor.rooms[floor.indexGrid[(room.originX + room.sizeX) + 1, (int)(roofEntry.z)]];
            }
            else
            {
                entryPoint = new Vector2(room.originX + room.sizeX - 1, roofEntry.z);
                mainRoom = floor.rooms[floor.indexGrid[room.originX - 2, (int)(roofEntry.z)]];
            }
            roofLength = (mainRoom.sizeX + room.sizeX) + 1;
        }

        exitPoint = new Vector2(entryPoint.x + (roofEntry.x * (roofLength - 1)), entryPoint.y + (roofEntry.y * (roofLength - 1)));
        // Each step writes 2 into auxGrid for a three-tile-wide strip: the beam tile and its two
        // neighbours across the direction. RoofEntryPossible rejects targets and paths that cross
        // these tiles, which keeps later beams apart.
        for (var mbl = 0; mbl < roofLength; mbl++)
        {
            auxGrid[(int)(entryPoint.x + (mbl * roofEntry.x)), (int)(entryPoint.y + (mbl * roofEntry.y))] = 2;
            auxGrid[(int)((entryPoint.x + (mbl * roofEntry.x)) + roofEntry.y), (int)((entryPoint.y + (mbl * roofEntry.y)) + roofEntry.x)] = 2;
            auxGrid[(int)((entryPoint.x + (mbl * roofEntry.x)) - roofEntry.y), (int)((entryPoint.y + (mbl * roofEntry.y)) - roofEntry.x)] = 2;
        }

        // A Library whose auxArray[0][0] is -1 after InitializeLibrary gets entries 17 and 2 set
        // to 1; any other room type goes through InitializeStudy.
        if (mainRoom.detailType.architectureType == ArchitectureType.Library)
        {
            InitializeLibrary(mainRoom);
            if (System.Convert.ToInt32(((Array)mainRoom.auxArray[0])[0]) == -1)
            {
                print("---------Told room with index " + mainRoom.arrayIndex + " to not be upperRound");
                ((Array)mainRoom.auxArray[0])[17] = 1;
                ((Array)mainRoom.auxArray[0])[2] = 1;
            }
        }        
        else
        {
            print("Initializing Study... Why tho?");
            InitializeStudy(mainRoom);
        }
            
        ((Array)mainRoom.auxArray[1]).Push(exitPoint.x);
        ((Array)mainRoom.auxArray[1]).Push(exitPoint.y);
        ((Array)mainRoom.auxArray[3]).Push(IncsToOrientation((int)(roofEntry.x), (int)(roofEntry.y)));
        // The exit point's x and y go into mainRoom.auxArray[1], and the orientation from the
        // direction goes into auxArray[3], before RepositionClimbingCabinets runs. The full
        // entry-to-exit span is queued on roofBeamsToConstruct.
        RepositionClimbingCabinets(floor, mainRoom);
        roofBeamsToConstruct.Push(new Vector4(entryPoint.x, entryPoint.y, exitPoint.x, exitPoint.y));
    }

    /// <summary>
    /// Lists candidate beams as Vector4(dirX, dirY, column or row, target room index). Every second
    /// tile along each side is tested at the second tile beyond the edge, so originX 4 and sizeX 7
    /// test columns 5, 7 and 9.
    /// </summary>
    public virtual Array PossibleRoofs(Floor floor, Room room, bool eWT, bool tWT)
    {
        var array = new Array();

        int x;
        int y;

        for (x = room.originX + 1; x < room.originX + room.sizeX - 1; x += 2)
        {
            y = room.originY + room.sizeY + 1;
            if (y < floor.grid.GetLength(1) && RoofEntryPossible(floor, x, y, 0, 1, eWT, tWT))
                array.Push(new Vector4(0, 1, x, floor.indexGrid[x, y]));

            // The near side is skipped when its row would be negative; the far side is checked
            // against the grid height before RoofEntryPossible is called.
            y = room.originY - 2;
            if (y < 0)
                continue;
            if (RoofEntryPossible(floor, x, y, 0, -1, eWT, tWT))
                array.Push(new Vector4(0, -1, x, floor.indexGrid[x, y]));
        }
        
        for (y = room.originY + 1; y < room.originY + room.sizeY - 1; y += 2)
        {
            x = room.originX + room.sizeX + 1;
            if (x < floor.grid.GetLength(0) && RoofEntryPossible(floor, x, y, 1, 0, eWT, tWT))
                array.Push(new Vector4(1, 0, y, floor.indexGrid[x, y]));

            x = room.originX - 2;
            if (x < 0)
                continue;
            if (RoofEntryPossible(floor, x, y, -1, 0, eWT, tWT))
                array.Push(new Vector4(-1, 0, y, floor.indexGrid[x, y]));
        }
        
        return array;
    }

    /// <summary>
    /// True only when all of these hold: the target tile and both tiles across the direction are
    /// room tiles not already in a roof strip, and the room there is a Library whose auxArray[0][0]
    /// is neither 0 nor 2. No tile over that room's length may be claimed, and both walker-through
    /// flags must equal eWT and tWT. A null or empty auxArray skips the 0-or-2 test.
    /// </summary>
    public virtual bool RoofEntryPossible(Floor floor, int xO, int yO, int dirX, int dirY, bool eWT, bool tWT)
    {
        Room adjacentRoom = null;
        var siblingsInPath = false;

        var x = xO;
        var y = yO;

        if (floor.grid[x, y] == 3)
        {
            var cond01 = auxGrid[x, y] != 2;
            
            var factor = 1;
            // Swapping dirY and dirX reads the neighbours across the direction; for (0,1) these
            // are x+1 and x-1.
            var cond02 = cond01 && floor.grid[x + (factor * dirY), y + (factor * dirX)] == 3;
            var cond03 = cond02 && floor.grid[x - (factor * dirY), y - (factor * dirX)] == 3;

            if ((cond01) && (cond02) && (cond03))
            {
                adjacentRoom = floor.rooms[floor.indexGrid[x, y]];

                if (adjacentRoom.detailType.architectureType == ArchitectureType.Library)
                {

                    if (adjacentRoom.auxArray != null && adjacentRoom.auxArray.length > 0)
                    {
                        if (System.Convert.ToInt32(((Array)adjacentRoom.auxArray[0])[0]) == 0)
                            return false;
                        else if (System.Convert.ToInt32(((Array)adjacentRoom.auxArray[0])[0]) == 2)
                            return false;
                    }

                    // The scanned length is the room's size along the direction: sizeY when moving
                    // in y, sizeX otherwise.
                    var wallLength = adjacentRoom.sizeX;
                    if (dirY != 0)
                        wallLength = adjacentRoom.sizeY;

                    for (var auxFactor = 0; auxFactor < wallLength; auxFactor++)
                        if (auxGrid[x + (auxFactor * dirX), y + (auxFactor * dirY)] == 2)
                        {
                            siblingsInPath = true;
                            break;
                        }

                    if (siblingsInPath)
                        return false;

                    if ((adjacentRoom.exitWalkerThrough == eWT && adjacentRoom.targetWalkerThrough == tWT))
                        return true;
                }
            }
        }
        return false;
    }

    public virtual bool ValidArchitectureTypeForQuestFace(ArchitectureType t) => (((t == ArchitectureType.Arcade) || (t == ArchitectureType.Cellar)) || (t == ArchitectureType.TortureChamber)) || ((t == ArchitectureType.CeremonialChamber) || (t == ArchitectureType.Study));

    /// <summary>
    /// Cellar, TortureChamber and Study are in both sets. FallingCeiling is only open space, while
    /// Arcade and CeremonialChamber are only valid for a quest face.
    /// </summary>
    public virtual bool ArchitectureTypeIsOpenSpace(ArchitectureType t) => ((t == ArchitectureType.Cellar) || (t == ArchitectureType.TortureChamber)) || ((t == ArchitectureType.Study) || (t == ArchitectureType.FallingCeiling));
}
