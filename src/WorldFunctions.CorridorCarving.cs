/*
 * Carves a maze of corridors into floor.grid, walls in every empty cell that touches it, and then
 * walks the carved cells into Corridor objects with a random detail type, a height and wall
 * lights. Last, it links each room to the rooms and corridors beside its entrances. Tile codes
 * change in a fixed order: 0 is untouched, GenerateCorridor writes 2, PerimeterCheckGrid writes 4
 * around the 2s, and a corridor walk turns 2 into 6 and stores the corridor's index in
 * floor.indexGrid. Direction codes are 0 for +y, 1 for +x, 2 for -y and 3 for -x throughout.
 * AdjacentTiles uses the same order, so a side index can go straight to DirectionIncs.
 * SetAdjacentRoomsForRooms reads the 6 tiles and the indexGrid entries that the walks leave.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using Boo.Lang.Runtime.DynamicDispatching;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

public partial class WorldFunctions : MonoBehaviour
{
    /// <summary>
    /// Builds adjacency lists from each room's combo partners and from the four tiles beside each
    /// of its entrances. Each entrance is read dynamically through its x and y properties. For side
    /// s, DirectionIncs(s) gives the step, so the tile looked up is the entrance plus that step.
    /// Room-to-room links found through a same-type tile are pushed both ways without a duplicate
    /// check. Corridor links are pushed only when the arrayIndex is not already listed.
    /// </summary>
    public virtual void SetAdjacentRoomsForRooms(Floor floor)
    {
        int[] tiles = null;
        int[] incs = null;
        Room room = null;
        Corridor corridor = null;
        bool found = false;
        for (int roomIndex = 0; roomIndex < floor.rooms.Length; roomIndex++)
        {
            // Each partner room gets this room added to its own lists. The reverse link comes only
            // from that partner's own pass, if this room is in the partner's comboPartners.
            if (floor.rooms[roomIndex].comboPartners != null)
            {
                for (int partner = 0; partner < floor.rooms[roomIndex].comboPartners.length; partner++)
                {
                    // The comboPartners entries are boxed indices into floor.rooms.
                    room = floor.rooms[RuntimeServices.UnboxInt32(floor.rooms[roomIndex].comboPartners[partner])];
                    room.adjacentRooms.Push(floor.rooms[roomIndex]);
                    room.adjacentRoomIndices.Push(roomIndex);
                }
            }
            for (int entranceIndex = 0; entranceIndex < floor.rooms[roomIndex].entrances.length; entranceIndex++)
            {
                object entrance = floor.rooms[roomIndex].entrances[entranceIndex];
                tiles = AdjacentTiles(floor, RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(entrance, "x")), RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(entrance, "y")));
                for (int side = 0; side < tiles.Length; side++)
                {
                    // A neighbour tile whose code equals this room's type, cast to int, is
                    // resolved with FindRoomByTile. The equality test below drops the case where
                    // that tile belongs to this same room.
                    if (tiles[side] == (int)floor.rooms[roomIndex].type)
                    {
                        incs = DirectionIncs(side);
                        room = FindRoomByTile(floor, RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(entrance, "x"), incs[0])), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(entrance, "y"), incs[1])));
                        if (!RuntimeServices.EqualityOperator(room, floor.rooms[roomIndex]))
                        {
                            floor.rooms[roomIndex].adjacentRooms.Push(room);
                            floor.rooms[roomIndex].adjacentRoomIndices.Push(room.arrayIndex);
                            room.adjacentRooms.Push(floor.rooms[roomIndex]);
                            room.adjacentRoomIndices.Push(roomIndex);
                        }
                    }
                    else if (tiles[side] == 10 || tiles[side] == 3)
                    {
                        // For codes 10 and 3, the room at the stepped tile is always added to this
                        // room's adjacentRooms. The reverse link is added only if that room does
                        // not already list roomIndex, which is checked by reading arrayIndex from
                        // each entry.
                        incs = DirectionIncs(side);
                        room = FindRoomByTile(floor, RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(entrance, "x"), incs[0])), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(entrance, "y"), incs[1])));
                        floor.rooms[roomIndex].adjacentRooms.Push(room);
                        found = false;
                        // The scan does not stop early, because found only needs to become true
                        // once.
                        for (int k = 0; k < room.adjacentRooms.length; k++)
                        {
                            if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(room.adjacentRooms[k], "arrayIndex"), roomIndex))
                            {
                                found = true;
                            }
                        }
                        if (!found)
                        {
                            room.adjacentRooms.Push(floor.rooms[roomIndex]);
                            room.adjacentRoomIndices.Push(roomIndex);
                        }
                    }
                    else if (tiles[side] == 6)
                    {
                        incs = DirectionIncs(side);
                        // Code 6 marks a tile claimed by a corridor walk, so indexGrid at the
                        // stepped tile gives the index into floor.corridors.
                        corridor = floor.corridors[floor.indexGrid[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(entrance, "x"), incs[0])), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(entrance, "y"), incs[1]))]];
                        // Several entrances and sides of one room can touch the same corridor, so
                        // both directions of the link are checked by arrayIndex before pushing.
                        found = false;
                        for (int k = 0; k < floor.rooms[roomIndex].adjacentCorridors.length; k++)
                        {
                            if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(floor.rooms[roomIndex].adjacentCorridors[k], "arrayIndex"), corridor.arrayIndex))
                            {
                                found = true;
                            }
                        }
                        if (!found)
                        {
                            floor.rooms[roomIndex].adjacentCorridors.Push(corridor);
                            floor.rooms[roomIndex].adjacentCorridorIndices.Push(corridor.arrayIndex);
                        }
                        found = false;
                        for (int k = 0; k < corridor.adjacentRooms.length; k++)
                        {
                            if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(corridor.adjacentRooms[k], "arrayIndex"), roomIndex))
                            {
                                found = true;
                            }
                        }
                        if (!found)
                        {
                            corridor.adjacentRooms.Push(floor.rooms[roomIndex]);
                            corridor.adjacentRoomIndices.Push(roomIndex);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the first room, in floor.rooms order, whose rectangle contains the tile. The bounds
    /// are inclusive: a room with originX 4 and sizeX 3 covers x = 4, 5 and 6. Returns null when no
    /// room covers the tile.
    /// </summary>
    public virtual Room FindRoomByTile(Floor floor, int tileX, int tileY)
    {
        for (int i = 0; i < floor.rooms.Length; i++)
        {
            if (tileX <= floor.rooms[i].originX + floor.rooms[i].sizeX - 1 && tileX >= floor.rooms[i].originX && tileY <= floor.rooms[i].originY + floor.rooms[i].sizeY - 1 && tileY >= floor.rooms[i].originY)
            {
                return floor.rooms[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Carves a maze depth-first on a lattice of every second cell. From the origin it picks an
    /// open direction, carves three cells with DelveTunnel and recurses from the cell two steps
    /// away. When that call returns, it tries each listed direction again. lastDirection is the
    /// direction used to reach this cell; a value outside 0 to 3 matches no option, so no direction
    /// is kept on purpose. Carving only enters target cells whose dualGrid entry equals
    /// dualGridState. Recursion depth grows with each nested carve.
    /// </summary>
    public virtual void GenerateCorridor(Floor floor, WorldParameters worldParameters, int originX, int originY, int lastDirection, bool dualGridState)
    {
        global::UnityScript.Lang.Array directions = Directions(floor, worldParameters, originX, originY, dualGridState);
        if (directions.length > 0)
        {
            floor.grid[originX, originY] = 2;
            bool keepDirection = false;
            // If the previous direction is still open, then with probability corridorBendiness its
            // slot is overwritten with directions[0]. Otherwise the corridor keeps going straight.
            // Example: options [0,1,3], lastDirection 1 and bendiness 0.3. In 30% of runs the list
            // becomes [0,0,3], and the pick is then up with 2/3 chance or left with 1/3. If the
            // straight option already sat at index 0, the overwrite changes nothing.
            for (int i = 0; i < directions.length; i++)
            {
                if (RuntimeServices.EqualityOperator(directions[i], lastDirection))
                {
                    if (Random.value <= worldParameters.corridorBendiness)
                    {
                        directions[i] = directions[0];
                    }
                    else
                    {
                        keepDirection = true;
                    }
                }
            }
            int direction = lastDirection;
            if (!keepDirection)
            {
                // Random.Range from -0.499 to length-0.501, rounded, yields an index from 0 to
                // length-1, each with close to equal chance. Length 3 gives the range -0.499 to
                // 2.499, which rounds to 0, 1 or 2.
                direction = RuntimeServices.UnboxInt32(directions[Mathf.RoundToInt(Random.Range(-0.499f, directions.length - 0.501f))]);
            }
            int[] incs = null;
            incs = DelveTunnel(floor, originX, originY, direction);
            // The next call starts two cells on, at the far end of the three cells just carved.
            // Branch points therefore stay on the lattice of even offsets from the start cell.
            GenerateCorridor(floor, worldParameters, originX + incs[0] * 2, originY + incs[1] * 2, direction, dualGridState);
            // Every listed direction is retried after the first branch returns. StillSoundTunnel
            // rejects those the deeper calls already filled. A duplicate left by the bendiness
            // overwrite fails the second time because its target is no longer 0.
            for (int j = 0; j < directions.length; j++)
            {
                if (StillSoundTunnel(floor, originX, originY, RuntimeServices.UnboxInt32(directions[j]), dualGridState))
                {
                    incs = DelveTunnel(floor, originX, originY, RuntimeServices.UnboxInt32(directions[j]));
                    GenerateCorridor(floor, worldParameters, originX + incs[0] * 2, originY + incs[1] * 2, RuntimeServices.UnboxInt32(directions[j]), dualGridState);
                }
            }
        }
        else
        {
            // With no open direction, the cell is still marked carved if it was untouched. A start
            // cell with no room to grow therefore becomes a single carved tile.
            if (floor.grid[originX, originY] == 0)
            {
                floor.grid[originX, originY] = 2;
            }
        }
    }

    /// <summary>
    /// Turns a direction code into a unit step: codes 2 and 3 are negative, and codes 0 and 2 run
    /// along y. It writes 2 into the origin and the next two cells, then returns the step as {incX,
    /// incY}, which callers double to get the new origin. Example: direction 3 from (5,5) carves
    /// (5,5), (4,5) and (3,5) and returns {-1,0}. Any code other than 0 to 3 falls through to a +x
    /// step.
    /// </summary>
    public virtual int[] DelveTunnel(Floor floor, int originX, int originY, int direction)
    {
        int sign = 1;
        if (direction == 2 || direction == 3)
        {
            sign = -1;
        }
        int incX = 0;
        int incY = 0;
        if (direction == 0 || direction == 2)
        {
            incY = sign;
        }
        else
        {
            incX = sign;
        }
        for (int i = 0; i < 3; i++)
        {
            floor.grid[originX + incX * i, originY + incY * i] = 2;
        }
        int[] incs = new int[2];
        incs[0] = incX;
        incs[1] = incY;
        return incs;
    }

    /// <summary>
    /// Repeats the open-direction test from Directions for one direction, after deeper recursion
    /// may have changed the grid. The middle cell must not be 4, the target two cells away must
    /// still be 0, and the target's dualGrid entry must equal dualGridState. Edge checks are not
    /// repeated, so it is only called with directions that Directions accepted from the same
    /// origin.
    /// </summary>
    public virtual bool StillSoundTunnel(Floor floor, int originX, int originY, int direction, bool dualGridState)
    {
        int sign = 1;
        if (direction == 2 || direction == 3)
        {
            sign = -1;
        }
        int incX = 0;
        int incY = 0;
        if (direction == 0 || direction == 2)
        {
            incY = sign;
        }
        else
        {
            incX = sign;
        }
        return floor.grid[originX + incX, originY + incY] != 4
            && floor.grid[originX + incX * 2, originY + incY * 2] == 0
            && dualGrid[originX + incX * 2, originY + incY * 2] == dualGridState;
    }

    /// <summary>
    /// Lists direction codes, in the order 0, 1, 2, 3, that pass four tests. The in-between cell
    /// must not be 4, the cell two away must be 0, that cell's dualGrid entry must match, and it
    /// must lie strictly inside a one-cell margin. Example: with floorSizeY 20, +y from originY 16
    /// needs 18 &lt; 19 and is allowed, while from 17 it needs 19 &lt; 19 and is refused. The
    /// margin keeps carved cells off the outer rows, so the eight-neighbour reads in
    /// SingleCellPerimeter stay on the grid.
    /// </summary>
    public virtual global::UnityScript.Lang.Array Directions(Floor floor, WorldParameters worldParameters, int originX, int originY, bool dualGridState)
    {
        global::UnityScript.Lang.Array result = new global::UnityScript.Lang.Array();
        if (floor.grid[originX, originY + 1] != 4 && originY + 1 < worldParameters.floorSizeY - 1 && floor.grid[originX, originY + 2] == 0 && dualGrid[originX, originY + 2] == dualGridState && originY + 2 < worldParameters.floorSizeY - 1)
        {
            result.Push(0);
        }
        if (floor.grid[originX + 1, originY] != 4 && originX + 1 < worldParameters.floorSizeX - 1 && floor.grid[originX + 2, originY] == 0 && dualGrid[originX + 2, originY] == dualGridState && originX + 2 < worldParameters.floorSizeX - 1)
        {
            result.Push(1);
        }
        if (floor.grid[originX, originY - 1] != 4 && originY - 1 > 0 && floor.grid[originX, originY - 2] == 0 && dualGrid[originX, originY - 2] == dualGridState && originY - 2 > 0)
        {
            result.Push(2);
        }
        if (floor.grid[originX - 1, originY] != 4 && originX - 1 > 0 && floor.grid[originX - 2, originY] == 0 && dualGrid[originX - 2, originY] == dualGridState && originX - 2 > 0)
        {
            result.Push(3);
        }
        return result;
    }

    /// <summary>
    /// Walls in the carved network: every cell equal to 2 gets its empty eight neighbours set to 4.
    /// It has to run before the corridor walks. Those walks turn 2 into 6, which this pass ignores,
    /// and they place lights only against tiles that are already 4.
    /// </summary>
    public virtual void PerimeterCheckGrid(Floor floor, WorldParameters worldParameters)
    {
        for (int i = 0; i < worldParameters.floorSizeX; i++)
        {
            for (int j = 0; j < worldParameters.floorSizeY; j++)
            {
                if (floor.grid[i, j] == 2)
                {
                    SingleCellPerimeter(floor, i, j);
                }
            }
        }
    }

    /// <summary>
    /// Sets each of the eight neighbours of (x, y) to 4 if it is 0. Carved, room and wall cells are
    /// left as they are, so the order of the checks and repeated calls on overlapping cells make no
    /// difference. x and y arrive boxed and are combined through the runtime's dynamic operators,
    /// so they must hold integers.
    /// </summary>
    public virtual void SingleCellPerimeter(Floor floor, object x, object y)
    {
        if (floor.grid[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", x, 1)), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", y, 1))] == 0)
        {
            floor.grid[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", x, 1)), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", y, 1))] = 4;
        }
        if (floor.grid[RuntimeServices.UnboxInt32(x), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", y, 1))] == 0)
        {
            floor.grid[RuntimeServices.UnboxInt32(x), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", y, 1))] = 4;
        }
        if (floor.grid[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", x, 1)), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", y, 1))] == 0)
        {
            floor.grid[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", x, 1)), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", y, 1))] = 4;
        }
        if (floor.grid[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", x, 1)), RuntimeServices.UnboxInt32(y)] == 0)
        {
            floor.grid[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", x, 1)), RuntimeServices.UnboxInt32(y)] = 4;
        }
        if (floor.grid[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", x, 1)), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", y, 1))] == 0)
        {
            floor.grid[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", x, 1)), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", y, 1))] = 4;
        }
        if (floor.grid[RuntimeServices.UnboxInt32(x), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", y, 1))] == 0)
        {
            floor.grid[RuntimeServices.UnboxInt32(x), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", y, 1))] = 4;
        }
        if (floor.grid[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", x, 1)), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", y, 1))] == 0)
        {
            floor.grid[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", x, 1)), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", y, 1))] = 4;
        }
        if (floor.grid[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", x, 1)), RuntimeServices.UnboxInt32(y)] == 0)
        {
            floor.grid[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", x, 1)), RuntimeServices.UnboxInt32(y)] = 4;
        }
    }

    /// <summary>
    /// Makes one Corridor per entry of corridorSystemIndices. Its tiles are every carved cell whose
    /// corridorSystemGrid value equals that system. Each corridor gets a random detail type, a
    /// height within that type's range, and indexGrid entries set to its array index. Its cells are
    /// then walked piece by piece to turn them into 6 and to hang wall lights. stepCounter is never
    /// reset, so light spacing carries on from one system into the next.
    /// </summary>
    public virtual Corridor[] SetCorridorsBySystems(Floor floor)
    {
        UnityEngine.Vector2 featureInc = default(UnityEngine.Vector2);
        Corridor[] result = new Corridor[corridorSystemIndices.length];
        int systemIndex = 0;
        int tileCount = 0;
        int x = 0;
        int y = 0;
        int[] walk = null;
        int incX = 0;
        int incY = 0;
        UnityEngine.Vector3 position = default(UnityEngine.Vector3);
        UnityEngine.Quaternion rotation = default(UnityEngine.Quaternion);
        int wallOrientation = 0;
        int lightOrientation = 0;
        int lightSpacing = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(globalGameControls, "corridorLightSpacing"));
        int stepCounter = 0;
        int[] adjacent = null;
        int firstIncX = 0;
        int firstIncY = 0;
        float angle = 0f;
        int walked = 0;
        for (int i = 0; i < result.Length; i++)
        {
            systemIndex = RuntimeServices.UnboxInt32(corridorSystemIndices[i]);
            result[i] = new Corridor();
            result[i].systemIndex = systemIndex;
            result[i].arrayIndex = i;
            // Random.Range with int bounds excludes the maximum, so the index runs from 0 to
            // Length-1. The height below adds 1 to include maxHeight: minHeight 2 and maxHeight 4
            // give 2, 3 or 4.
            result[i].detailTypeIndex = Random.Range(0, floor.type.corridorDetailTypes.Length);
            result[i].detailType = floor.type.corridorDetailTypes[result[i].detailTypeIndex];
            result[i].height = Random.Range(result[i].detailType.minHeight, result[i].detailType.maxHeight + 1);
            result[i].charted = false;
            result[i].worldObjectInstances = new global::UnityScript.Lang.Array();
            result[i].lightWOIs = new global::UnityScript.Lang.Array();
            result[i].lights = new global::UnityScript.Lang.Array();
            result[i].adjacentCorridors = new global::UnityScript.Lang.Array();
            result[i].adjacentCorridorIndices = new global::UnityScript.Lang.Array();
            result[i].adjacentRooms = new global::UnityScript.Lang.Array();
            result[i].adjacentRoomIndices = new global::UnityScript.Lang.Array();
            result[i].worldNMEMarkers = new global::UnityScript.Lang.Array();
            result[i].colliderPositions = new UnityEngine.Vector2[0];
            result[i].directions = new UnityEngine.Vector2[0];
            // Tiles are counted and indexGrid is claimed before any tile becomes 6, because the
            // walk below converts them and the scan looks only for 2.
            tileCount = 0;
            for (x = 1; x < floor.grid.GetLength(0) - 1; x++)
            {
                for (y = 1; y < floor.grid.GetLength(1) - 1; y++)
                {
                    if (floor.grid[x, y] == 2 && corridorSystemGrid[x, y] == systemIndex)
                    {
                        if (tileCount == 0)
                        {
                            result[i].originX = x;
                            result[i].originY = y;
                        }
                        result[i].endX = x;
                        result[i].endY = y;
                        floor.indexGrid[x, y] = i;
                        tileCount++;
                    }
                }
            }
            result[i].length = tileCount;
            walked = 0;
            // Each attempt rescans for this system's last cell still equal to 2, which is the
            // highest x and then the highest y. It walks from there until a dead end. Walked cells
            // are already 6, so a branched system is covered branch by branch. The loop ends once
            // walked reaches the tile count or after 100 attempts.
            for (int attempt = 0; attempt < 100 && walked < tileCount; attempt++)
            {
                for (int scanX = 1; scanX < floor.grid.GetLength(0) - 1; scanX++)
                {
                    for (int scanY = 1; scanY < floor.grid.GetLength(1) - 1; scanY++)
                    {
                        if (floor.grid[scanX, scanY] == 2 && corridorSystemGrid[scanX, scanY] == systemIndex)
                        {
                            x = scanX;
                            y = scanY;
                        }
                    }
                }
                // A last step of 0,0 excludes no direction, because DirectionIncs never returns a
                // zero step. The first open neighbour in up, right, down, left order is taken.
                walk = WalkerDirections(floor, x, y, 0, 0);
                if (walk.Length > 0)
                {
                    incX = walk[0];
                    incY = walk[1];
                }
                firstIncX = incX;
                firstIncY = incY;
                while (walk.Length > 0 && walked < tileCount)
                {
                    walked++;
                    // The tile is marked 6 before stepping off it, so the next WalkerDirections
                    // call, which looks only for 2, cannot lead back onto it.
                    floor.grid[x, y] = 6;
                    x += incX;
                    y += incY;
                    adjacent = AdjacentTiles(floor, x, y);
                    // Lights go on every lightSpacing-th step. The stepCounter != 1 test only
                    // matters when lightSpacing is 1, where it skips the second step.
                    if (stepCounter % lightSpacing == 0 && stepCounter != 1)
                    {
                        position.x = x;
                        position.y = y;
                        position.z = 0f;
                        // The first wall found among up, right, down and left sets the facing in
                        // degrees. With no wall beside the tile, no light is placed.
                        if (adjacent[0] == 4)
                        {
                            wallOrientation = 0;
                        }
                        else if (adjacent[1] == 4)
                        {
                            wallOrientation = 90;
                        }
                        else if (adjacent[2] == 4)
                        {
                            wallOrientation = 180;
                        }
                        else if (adjacent[3] == 4)
                        {
                            wallOrientation = 270;
                        }
                        else
                        {
                            wallOrientation = -1;
                        }
                        if (wallOrientation != -1)
                        {
                            lightOrientation = (int)floor.type.lightWorldObjects[result[i].detailType.lightType].orientation;
                            // The angle is the wall angle minus the light object's orientation: a
                            // wall at 90 and an orientation of 0 give 90.
                            angle = wallOrientation - lightOrientation;
                            // When the light would sit on the tile and angle stored in
                            // currentQuestFacePosition (x, y, and angle in z), it is turned a
                            // further 90 degrees.
                            if (angle == currentQuestFacePosition.z && x == currentQuestFacePosition.x && y == currentQuestFacePosition.y)
                            {
                                angle += 90f;
                            }
                            rotation = Quaternion.Euler(new UnityEngine.Vector3(0f, angle, 0f));
                            AddWorldObjectInstanceToCLights(floor, position, rotation, floor.type.lightWorldObjects[0], result[i].detailType.lightType);
                            // cLightGrid stores corridorLights.length - 1, the last index of that
                            // list after the call above.
                            floor.cLightGrid[x, y] = floor.corridorLights.length - 1;
                            // featureInc steps from the light's tile along its angle, and that
                            // tile is set to -1 in addEnvFeaturesGrid. A wall at 90 with
                            // orientation 0 marks (x+1, y), which is the wall tile. A negative
                            // angle such as -90 stays negative under %, matches no case and gives
                            // a zero step, so the light's own tile is marked instead.
                            featureInc = OrientationIncsVector2((int)(angle % 360f));
                            addEnvFeaturesGrid[(int)(x + featureInc.x), (int)(y + featureInc.y)] = -1;
                        }
                    }
                    // Passing the first step as the last step only blocks going back against the
                    // opening direction. Stepping back onto the previous tile is already blocked
                    // because that tile is 6.
                    walk = WalkerDirections(floor, x, y, firstIncX, firstIncY);
                    if (walk.Length > 0)
                    {
                        incX = walk[0];
                        incY = walk[1];
                    }
                    stepCounter++;
                }
                // The tile where the walk stops is claimed as well, even though the loop did not
                // step off it.
                floor.grid[x, y] = 6;
            }
        }
        return result;
    }

    /// <summary>
    /// Scans interior cells in x-then-y order. Each cell still equal to 2 starts a new corridor
    /// walk, which turns the corridor's tiles into 6 so later scan positions skip them. The index
    /// passed in equals the number of corridors found so far, so arrayIndex matches the corridor's
    /// slot in the returned array.
    /// </summary>
    public virtual Corridor[] SetCorridors(Floor floor, WorldParameters worldParameters)
    {
        global::UnityScript.Lang.Array found = new global::UnityScript.Lang.Array();
        Corridor corridor = null;
        for (int x = 1; x < worldParameters.floorSizeX - 1; x++)
        {
            for (int y = 1; y < worldParameters.floorSizeY - 1; y++)
            {
                if (floor.grid[x, y] == 2)
                {
                    corridor = WalkThroughCorridor(floor, worldParameters, x, y, found, found.length - 1 + 1);
                    found.Push(corridor);
                }
            }
        }
        // Copies the dynamic list into a typed array. Entries that are not already Corridor go
        // through the runtime's coercion.
        Corridor[] result = new Corridor[found.length];
        for (int i = 0; i < found.length; i++)
        {
            object item = found[i];
            if (!(item is Corridor))
            {
                item = RuntimeServices.Coerce(item, typeof(Corridor));
            }
            result[i] = (Corridor)item;
        }
        return result;
    }

    /// <summary>
    /// Follows carved cells from the origin and claims each one as 6, with indexGrid set to
    /// arrayIndex. It records every step in directions and every second tile reached as a collider
    /// position. It places wall lights by the same rule as SetCorridorsBySystems, counted from this
    /// corridor's start. The walk stops at a dead end or after maxCorridorLength + 1 steps. Cells
    /// past that point stay 2 and start further corridors in SetCorridors.
    /// </summary>
    public virtual Corridor WalkThroughCorridor(Floor floor, WorldParameters worldParameters, int originX, int originY, global::UnityScript.Lang.Array corridorArray, int arrayIndex)
    {
        Corridor corridor = new Corridor();
        corridor.arrayIndex = arrayIndex;
        corridor.originX = originX;
        corridor.originY = originY;
        // Rounding over -0.499 to Length-0.501 gives an index from 0 to Length-1. The height range
        // is widened by 0.499 at each end so rounding lands from minHeight to maxHeight inclusive:
        // 2 and 4 give 1.501 to 4.499, so 2, 3 or 4.
        corridor.detailTypeIndex = Mathf.RoundToInt(Random.Range(-0.499f, floor.type.corridorDetailTypes.Length - 0.501f));
        corridor.detailType = floor.type.corridorDetailTypes[corridor.detailTypeIndex];
        corridor.height = Mathf.RoundToInt(Random.Range(corridor.detailType.minHeight - 0.499f, corridor.detailType.maxHeight + 0.499f));
        corridor.charted = false;
        corridor.worldObjectInstances = new global::UnityScript.Lang.Array();
        corridor.lightWOIs = new global::UnityScript.Lang.Array();
        corridor.lights = new global::UnityScript.Lang.Array();
        corridor.adjacentCorridors = new global::UnityScript.Lang.Array();
        corridor.adjacentCorridorIndices = new global::UnityScript.Lang.Array();
        corridor.worldNMEMarkers = new global::UnityScript.Lang.Array();
        global::UnityScript.Lang.Array directions = new global::UnityScript.Lang.Array();
        int[] walk = null;
        int incX = 0;
        int incY = 0;
        int x = originX;
        int y = originY;
        UnityEngine.Vector3 position = default(UnityEngine.Vector3);
        global::UnityEngine.Quaternion rotation = default(global::UnityEngine.Quaternion);
        int wallOrientation = 0;
        int lightOrientation = 0;
        int lightSpacing = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(globalGameControls, "corridorLightSpacing"));
        walk = WalkerDirections(floor, x, y, 0, 0);
        if (walk.Length > 0)
        {
            incX = walk[0];
            incY = walk[1];
        }
        int steps = 0;
        int[] adjacent = null;
        int firstIncX = incX;
        int firstIncY = incY;
        float angle = 0f;
        global::UnityScript.Lang.Array colliders = new global::UnityScript.Lang.Array();
        UnityEngine.Vector2 featureInc = default(UnityEngine.Vector2);
        // steps <= maxCorridorLength allows steps 0 through maxCorridorLength, so a limit of 10
        // permits 11 steps.
        for (; walk.Length > 0 && steps <= worldParameters.maxCorridorLength; steps++)
        {
            // The tile is claimed before moving, so the next WalkerDirections call, which looks
            // for 2, cannot step back onto it.
            floor.grid[x, y] = 6;
            floor.indexGrid[x, y] = arrayIndex;
            directions.Push(new UnityEngine.Vector2(incX, incY));
            x += incX;
            y += incY;
            adjacent = AdjacentTiles(floor, x, y);
            // Only odd steps are recorded, so a collider sits at every second tile reached: the
            // tiles after steps 1, 3, 5 and so on.
            if (steps % 2 == 1)
            {
                colliders.Push(new UnityEngine.Vector2(x, y));
            }
            if (steps % lightSpacing == 0 && steps != 1)
            {
                position.x = x;
                position.y = y;
                position.z = 0f;
                if (adjacent[0] == 4)
                {
                    wallOrientation = 0;
                }
                else if (adjacent[1] == 4)
                {
                    wallOrientation = 90;
                }
                else if (adjacent[2] == 4)
                {
                    wallOrientation = 180;
                }
                else if (adjacent[3] == 4)
                {
                    wallOrientation = 270;
                }
                else
                {
                    wallOrientation = -1;
                }
                if (wallOrientation != -1)
                {
                    lightOrientation = (int)floor.type.lightWorldObjects[corridor.detailType.lightType].orientation;
                    angle = wallOrientation - lightOrientation;
                    if (angle == currentQuestFacePosition.z && x == currentQuestFacePosition.x && y == currentQuestFacePosition.y)
                    {
                        angle += 90f;
                    }
                    rotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0f, angle, 0f));
                    AddWorldObjectInstanceToCLights(floor, position, rotation, floor.type.lightWorldObjects[0], corridor.detailType.lightType);
                    floor.cLightGrid[x, y] = floor.corridorLights.length - 1;
                    featureInc = OrientationIncsVector2((int)(angle % 360f));
                    addEnvFeaturesGrid[(int)(x + featureInc.x), (int)(y + featureInc.y)] = -1;
                }
            }
            walk = WalkerDirections(floor, x, y, firstIncX, firstIncY);
            if (walk.Length > 0)
            {
                incX = walk[0];
                incY = walk[1];
            }
        }
        // The final tile is claimed too. The length is the number of loop steps taken.
        floor.grid[x, y] = 6;
        floor.indexGrid[x, y] = arrayIndex;
        corridor.endX = x;
        corridor.endY = y;
        corridor.length = steps;
        corridor.colliderPositions = new UnityEngine.Vector2[colliders.length];
        for (int i = 0; i < colliders.length; i++)
        {
            corridor.colliderPositions[i] = (UnityEngine.Vector2)colliders[i];
        }
        corridor.directions = new UnityEngine.Vector2[directions.length];
        for (int j = 0; j < directions.length; j++)
        {
            corridor.directions[j] = (UnityEngine.Vector2)directions[j];
        }
        // The room links start empty here, and SetAdjacentRoomsForRooms fills them later from
        // entrance tiles.
        corridor.adjacentRooms = new global::UnityScript.Lang.Array();
        corridor.adjacentRoomIndices = new global::UnityScript.Lang.Array();
        return corridor;
    }

    /// <summary>
    /// Collects the neighbours still equal to 2 in up, right, down, left order and drops the one
    /// opposite (lastIncX, lastIncY). It returns the step of the first one left, or an empty array,
    /// so the result has length 2 or 0. Example: up and left are carved and the last step was
    /// {1,0}. Left is the reverse and is removed, so {0,1} is returned.
    /// </summary>
    public virtual int[] WalkerDirections(Floor floor, int originX, int originY, int lastIncX, int lastIncY)
    {
        global::UnityScript.Lang.Array array = new global::UnityScript.Lang.Array();
        if (floor.grid[originX, originY + 1] == 2)
        {
            array.Push(0);
        }
        if (floor.grid[originX + 1, originY] == 2)
        {
            array.Push(1);
        }
        if (floor.grid[originX, originY - 1] == 2)
        {
            array.Push(2);
        }
        if (floor.grid[originX - 1, originY] == 2)
        {
            array.Push(3);
        }
        int[] result = null;
        if (array.length > 0)
        {
            for (int i = 0; i < array.length; i++)
            {
                result = DirectionIncs(RuntimeServices.UnboxInt32(array[i]));
                if (result[0] == -lastIncX && result[1] == -lastIncY)
                {
                    // At most one entry can be the reverse of the last step, so removing it inside
                    // the forward loop is enough even though the entry after it is then not
                    // tested.
                    array.RemoveAt(i);
                }
            }
            if (array.length > 0)
            {
                result = DirectionIncs(RuntimeServices.UnboxInt32(array[0]));
            }
            else
            {
                result = new int[0];
            }
        }
        else
        {
            result = new int[0];
        }
        return result;
    }

    /// <summary>
    /// Filters like WalkerDirections, but for neighbours equal to 6 or 5. It returns the remaining
    /// direction codes themselves rather than one step, so the caller sees every branch.
    /// </summary>
    public virtual global::UnityScript.Lang.Array WalkerDirectionsMapped(Floor floor, WorldParameters worldParameters, int originX, int originY, int lastIncX, int lastIncY)
    {
        global::UnityScript.Lang.Array array = new global::UnityScript.Lang.Array();
        if (floor.grid[originX, originY + 1] == 6 || floor.grid[originX, originY + 1] == 5)
        {
            array.Push(0);
        }
        if (floor.grid[originX + 1, originY] == 6 || floor.grid[originX + 1, originY] == 5)
        {
            array.Push(1);
        }
        if (floor.grid[originX, originY - 1] == 6 || floor.grid[originX, originY - 1] == 5)
        {
            array.Push(2);
        }
        if (floor.grid[originX - 1, originY] == 6 || floor.grid[originX - 1, originY] == 5)
        {
            array.Push(3);
        }
        int[] result = null;
        if (array.length > 0)
        {
            for (int i = 0; i < array.length; i++)
            {
                result = DirectionIncs(RuntimeServices.UnboxInt32(array[i]));
                if (result[0] == -lastIncX && result[1] == -lastIncY)
                {
                    array.RemoveAt(i);
                }
            }
        }
        return array;
    }

    /// <summary>
    /// Returns the neighbour codes in the order up, right, down, left, so index s lines up with
    /// DirectionIncs(s). There are no bounds checks: x and y must be at least one cell in from
    /// every edge.
    /// </summary>
    public virtual int[] AdjacentTiles(Floor floor, int x, int y)
    {
        int[] array = new int[4];
        array[0] = floor.grid[x, y + 1];
        array[1] = floor.grid[x + 1, y];
        array[2] = floor.grid[x, y - 1];
        array[3] = floor.grid[x - 1, y];
        return array;
    }

    /// <summary>
    /// Same neighbour order as AdjacentTiles, read from any grid passed in.
    /// </summary>
    public virtual int[] AdjacentTilesOnGrid(int[,] grid, int x, int y)
    {
        int[] array = new int[4];
        array[0] = grid[x, y + 1];
        array[1] = grid[x + 1, y];
        array[2] = grid[x, y - 1];
        array[3] = grid[x - 1, y];
        return array;
    }

    /// <summary>
    /// Maps direction codes 0 to 3 to unit steps as {x, y}; any other code gives null.
    /// </summary>
    public virtual int[] DirectionIncs(int direction)
    {
        switch (direction)
        {
            case 0:
                return new int[2]
                {
                    0,
                    1
                };
            case 1:
                return new int[2]
                {
                    1,
                    0
                };
            case 2:
                return new int[2]
                {
                    0,
                    -1
                };
            case 3:
                return new int[2]
                {
                    -1,
                    0
                };
            default:
                return null;
        }
    }

    /// <summary>
    /// Maps degrees to unit steps, with 0 and 360 both giving up. Any other angle, including
    /// negative ones, gives null.
    /// </summary>
    public virtual int[] OrientationIncs(int orientation)
    {
        switch (orientation)
        {
            case 0:
            case 360:
                return new int[2]
                {
                    0,
                    1
                };
            case 90:
                return new int[2]
                {
                    1,
                    0
                };
            case 180:
                return new int[2]
                {
                    0,
                    -1
                };
            case 270:
                return new int[2]
                {
                    -1,
                    0
                };
            default:
                return null;
        }
    }

    /// <summary>
    /// Same mapping as OrientationIncs, returned as a Vector2. An unmatched angle gives (0,0)
    /// instead of null.
    /// </summary>
    public virtual UnityEngine.Vector2 OrientationIncsVector2(int or)
    {
        switch (or)
        {
            case 360:
            case 0:
                return new UnityEngine.Vector2(0f, 1f);
            case 90:
                return new UnityEngine.Vector2(1f, 0f);
            case 180:
                return new UnityEngine.Vector2(0f, -1f);
            case 270:
                return new UnityEngine.Vector2(-1f, 0f);
        }
        return default(UnityEngine.Vector2);
    }
}
