public partial class WorldFunctions : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Works only from currentQuestFacePosition: x and y pick the tile and z is an angle in
    /// degrees. It acts only when x is positive, the tile has no cLightGrid light, its
    /// addEnvFeaturesGrid value is below 3, and all four neighbours have grid value 4 or 5. In that
    /// case it writes 3 plus a chosen direction index (0 for +y, 1 for +x, 2 for -y, 3 for -x) into
    /// addEnvFeaturesGrid, which is the same 3-plus-direction code that MakeAlcoveStatues writes
    /// for corridor candles.
    /// </summary>
    public virtual void PutLightOnQuestFaceTileIfAlone(Floor floor) {
        if (!(currentQuestFacePosition.x > 0)) return;
        if (floor.cLightGrid[((int)(currentQuestFacePosition.x)), ((int)(currentQuestFacePosition.y))] != 0) return;
        // Any value of 3 or more already at the tile blocks this method, so an existing candle or
        // alcove code is never replaced. Gutter values 1 and 2 from CreateGutters can be replaced.
        if (addEnvFeaturesGrid[((int)(currentQuestFacePosition.x)), ((int)(currentQuestFacePosition.y))] >= 3) return;
        int num = 0;
        // Entry d is true when the neighbour in direction d (0 = +y, 1 = +x, 2 = -y, 3 = -x) has
        // grid value 5. Such a direction is later barred from the light.
        var flagArray = new bool[4];
        flagArray[0] = floor.grid[((int)(currentQuestFacePosition.x)), ((int)(currentQuestFacePosition.y + 1))] == 5;
        flagArray[1] = floor.grid[((int)(currentQuestFacePosition.x + 1)), ((int)(currentQuestFacePosition.y))] == 5;
        flagArray[2] = floor.grid[((int)(currentQuestFacePosition.x)), ((int)(currentQuestFacePosition.y - 1))] == 5;
        flagArray[3] = floor.grid[((int)(currentQuestFacePosition.x - 1)), ((int)(currentQuestFacePosition.y))] == 5;
        // The "== 4 ||" check together with the flag counts a neighbour whose value is either 4 or
        // 5. num therefore counts the enclosed sides, from 0 to 4.
        if (floor.grid[((int)(currentQuestFacePosition.x)), ((int)(currentQuestFacePosition.y + 1))] == 4 || flagArray[0]) num = num + 1;
        if (floor.grid[((int)(currentQuestFacePosition.x + 1)), ((int)(currentQuestFacePosition.y))] == 4 || flagArray[1]) num = num + 1;
        if (floor.grid[((int)(currentQuestFacePosition.x)), ((int)(currentQuestFacePosition.y - 1))] == 4 || flagArray[2]) num = num + 1;
        if (floor.grid[((int)(currentQuestFacePosition.x - 1)), ((int)(currentQuestFacePosition.y))] == 4 || flagArray[3]) num = num + 1;
        // Only a tile closed on all four sides goes on. One open neighbour is enough to leave the
        // tile without a light.
        if (num < 4) return;
        UnityScript.Lang.Array array = new UnityScript.Lang.Array();
        // Each direction is excluded by two z angles and by a value-5 neighbour. For example, z =
        // 0 removes directions 0 and 1. With no value-5 neighbours, the candidates are then [2,
        // 3].
        if (currentQuestFacePosition.z != 0 && !flagArray[0] && currentQuestFacePosition.z != 270) array.Push(0);
        if (currentQuestFacePosition.z != 90 && !flagArray[1] && currentQuestFacePosition.z != 0) array.Push(1);
        if (currentQuestFacePosition.z != 180 && !flagArray[2] && currentQuestFacePosition.z != 90) array.Push(2);
        if (currentQuestFacePosition.z != 270 && !flagArray[3] && currentQuestFacePosition.z != 180) array.Push(3);
        // If the angle and the value-5 neighbours rule out every direction, nothing is written.
        if (array.length == 0) return;
// The boxed first candidate is added to 3 through the Boo runtime and unboxed to an int. The
// lowest eligible direction wins, so in the z = 0 example the tile gets 5.
addEnvFeaturesGrid[((int)(currentQuestFacePosition.x)), ((int)(currentQuestFacePosition.y))] = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(((Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", 3, array[0]))));
    }
    /// <summary>
    /// Joins pairs of neighbouring rooms that are separated by a one-tile wall. For each valid room
    /// it scans the tiles just past that wall on all four sides, then randomly picks one candidate.
    /// The wall strip is turned into secret-passage tiles owned by the first room, and each room
    /// records the other in comboPartners. Nothing happens while makeSpikesRoomSystemConditions or
    /// doingBossRoom is set.
    /// </summary>
    public virtual void SetComboRooms(Floor floor) {
        if (makeSpikesRoomSystemConditions) return;
        if (doingBossRoom) return;
        Room room = null;
        Room room2 = null;
        int num;
        num = default(int);
        int i;
        i = default(int);
        int j;
        j = default(int);
        int num2;
        num2 = default(int);
        // Entry s becomes true once side s has been settled. The sides are 0 = beyond the top row
        // (+y), 1 = beyond the right column, 2 = below the bottom row, 3 = beyond the left column.
        // After that, later columns or rows no longer re-test that side.
        var flagArray = new bool[4];
        UnityScript.Lang.Array array = null;
        UnityEngine.Vector4 vector;
        vector = default(UnityEngine.Vector4);
        bool flag3 = false;
        // num3 is the minimum shared run, and is recomputed per candidate. A run must reach num2
        // >= num3 - 1 before a candidate is stored.
        int num3 = 3;
        for (int k = 0; k < UnityScript.Lang.Extensions.get_length((System.Array)(floor.rooms)); k++) {
            room = floor.rooms[k];
            // flag3 stays false, so RoomIsValidForCombo accepts only MasterRoom and Chasms rooms.
            // Both rooms must also share the first room's dualGrid state at its origin.
            if (!RoomIsValidForCombo(room, dualGrid[room.originX, room.originY], flag3)) {
                continue;
            }
            // Candidates are gathered per room as Vector4 values. x and y give the wall tile, z
            // gives the genDirs index used for carving (1 for top and bottom sides, 0 for left and
            // right), and w gives the partner room's index.
            array = new UnityScript.Lang.Array();
            flagArray = new bool[4];
            i = room.originX;
            while (i < (room.originX + room.sizeX)) {
                // originY + sizeY is the wall row above the room, so +1 reaches the row where a
                // neighbouring room's tiles (grid value 3) would start. The bounds test keeps that
                // row inside floor.grid.
                if ((room.originY + room.sizeY + 1) < floor.grid.GetLength(1) && !flagArray[0]) {
                    j = room.originY + room.sizeY + 1;
                    if (floor.grid[i, j] == 3) {
                        num = floor.indexGrid[i, j];
                        room2 = floor.rooms[num];
                        if (RoomIsValidForCombo(room2, dualGrid[room.originX, room.originY], flag3)) {
                            // Two small rooms relax the overlap rule. For example, two 3×3 rooms
                            // give 3 + 3 + 3 + 3 = 12, so num3 = 2 and a run of one tile suffices.
                            // Any other sum needs a run of at least two.
                            if ((room.sizeX + room.sizeY) + room2.sizeX + room2.sizeY == 12) num3 = 2; else num3 = 3;
                            // The run is counted from column i to the room's right edge. The side
                            // is settled only when a non-3 tile is met inside that range. If every
                            // tile is 3, no candidate is pushed and the next column tries again.
                            for (num2 = 0; num2 < (room.sizeX + room.originX - i); ++num2) {
                                if (floor.grid[i + num2, j] != 3) {
                                    // The pushed position is j - 1, the wall row between the two
                                    // rooms, not the neighbour's own row.
                                    if (num2 >= (num3 - 1)) array.Push(new UnityEngine.Vector4(i, j - 1, 1, num));
                                    flagArray[0] = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                // originY - 1 is the wall row below the room, so -2 is where a room beneath would
                // begin. The candidate is stored at j + 1, back on that wall row.
                if ((room.originY - 2) > 0 && !flagArray[2]) {
                    j = room.originY - 2;
                    if (floor.grid[i, j] == 3) {
                        num = floor.indexGrid[i, j];
                        room2 = floor.rooms[num];
                        if (RoomIsValidForCombo(room2, dualGrid[room.originX, room.originY], flag3)) {
                            if ((room.sizeX + room.sizeY) + room2.sizeX + room2.sizeY == 12) num3 = 2; else num3 = 3;
                            for (num2 = 0; num2 < (room.sizeX + room.originX - i); ++num2) {
                                if (floor.grid[i + num2, j] != 3) {
                                    if (num2 >= (num3 - 1)) array.Push(new UnityEngine.Vector4(i, j + 1, 1, num));
                                    flagArray[2] = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                    ++i;
            }
            // The same probe repeats for the right and left sides, walking down the room's height.
            // Here the run is counted along y, and the candidate uses genDirs index 0.
            j = room.originY;
            while (j < (room.originY + room.sizeY)) {
                // originX + sizeX + 1 skips the right-hand wall column. The candidate is stored at
                // i - 1, on that wall column.
                if ((room.originX + room.sizeX + 1) < floor.grid.GetLength(0) && !flagArray[1]) {
                    i = room.originX + room.sizeX + 1;
                    if (floor.grid[i, j] == 3) {
                        num = floor.indexGrid[i, j];
                        room2 = floor.rooms[num];
                        if (RoomIsValidForCombo(room2, dualGrid[room.originX, room.originY], flag3)) {
                            if ((room.sizeX + room.sizeY) + room2.sizeX + room2.sizeY == 12) num3 = 2; else num3 = 3;
                            for (num2 = 0; num2 < (room.sizeY + room.originY - j); ++num2) {
                                if (floor.grid[i, j + num2] != 3) {
                                    if (num2 >= (num3 - 1)) array.Push(new UnityEngine.Vector4(i - 1, j, 0, num));
                                    flagArray[1] = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                // The left side probes originX - 2 and stores the candidate at i + 1, the wall
                // column.
                if ((room.originX - 2) > 0 && !flagArray[3]) {
                    i = room.originX - 2;
                    if (floor.grid[i, j] == 3) {
                        num = floor.indexGrid[i, j];
                        room2 = floor.rooms[num];
                        if (RoomIsValidForCombo(room2, dualGrid[room.originX, room.originY], flag3)) {
                            if ((room.sizeX + room.sizeY) + room2.sizeX + room2.sizeY == 12) num3 = 2; else num3 = 3;
                            for (num2 = 0; num2 < (room.sizeY + room.originY - j); ++num2) {
                                if (floor.grid[i, j + num2] != 3) {
                                    if (num2 >= (num3 - 1)) array.Push(new UnityEngine.Vector4(i + 1, j, 0, num));
                                    flagArray[3] = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                    ++j;
            }
            // At most one combination per room is made, and only when a random value falls below
            // globalGameControls.comboRoomRate. That property is read by name at runtime.
            if ((array.length > 0) && (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "comboRoomRate"))))) {
vector = (UnityEngine.Vector4)array[UnityEngine.Random.Range(0, array.length)];
                room2 = floor.rooms[((int)(vector.w))];
                // Recording the partner on both rooms makes RoomIsValidForCombo reject both of
                // them later in the same loop. Each room therefore ends up with at most one
                // partner.
                room2.comboPartners.Push(room.arrayIndex);
                room.comboPartners.Push(UnityScript.Lang.UnityBuiltins.parseInt(vector.w));
                // Carving starts on the chosen wall tile and steps up to five tiles along
                // genDirs[z]. It stops as soon as either tile offset by the swapped step
                // components is not room floor (grid value 3).
                for (num2 = 0; num2 < 5; ++num2) {
                    i = ((int)(vector.x + num2 * genDirs[((int)(vector.z))].x));
                    j = ((int)(vector.y + num2 * genDirs[((int)(vector.z))].y));
                    if (floor.grid[i + ((int)(genDirs[((int)(vector.z))].y)), j + ((int)(genDirs[((int)(vector.z))].x))] != 3 || floor.grid[i - ((int)(genDirs[((int)(vector.z))].y)), j - ((int)(genDirs[((int)(vector.z))].x))] != 3) {
                        break;
                    }
                    // An entrance (grid value 5) on the carved strip is removed through
                    // RemoveEntrance before the tile is overwritten. The entrance's owning room is
                    // looked up through indexGrid first.
                    if (floor.grid[i, j] == 5) RemoveEntrance(floor, i, j, floor.rooms[floor.indexGrid[i, j]]);
                    // The carved tile is marked 123 in secretPassageGrid and reassigned to the
                    // first room in indexGrid. Setting addEnvFeaturesGrid to -1 makes it non-zero,
                    // so later passes that need a zero there skip it.
                    floor.secretPassageGrid[i, j] = 123;
                    floor.indexGrid[i, j] = room.arrayIndex;
                    addEnvFeaturesGrid[i, j] = -1;
                }
            }
        }
    }
    /// <summary>
    /// Returns false for Special rooms, for rooms that already have a combo partner, and for rooms
    /// whose dualGrid value at their origin differs from dualGridState. Unless archiTypeFlexible is
    /// set, it also returns false for any architecture other than MasterRoom or Chasms. All other
    /// rooms are accepted.
    /// </summary>
    public virtual bool RoomIsValidForCombo(Room room, bool dualGridState, bool archiTypeFlexible) {
        int num;
        if (room.type == RoomType.Special) num = 0;
        else if (room.comboPartners.length >= 1) num = 0;
        else if (dualGrid[((int)(room.originX)), ((int)(room.originY))] != dualGridState) num = 0;
        else if (!archiTypeFlexible && room.detailType.architectureType != ArchitectureType.MasterRoom && room.detailType.architectureType != ArchitectureType.Chasms) num = 0;
        else num = 1;
        return num != 0;
    }
    /// <summary>
    /// Marks some tiles with grid value 2 or 6 as gutters by writing 1 or 2 into
    /// addEnvFeaturesGrid. A tile qualifies only if no feature is there yet and its groundLevelGrid
    /// value is not negative. Floors of typeIndex 2 get none.
    /// </summary>
    public virtual void CreateGutters(Floor floor) {
        if (floor.typeIndex == 2) return;
        int num;
        num = default(int);
        int j;
        j = default(int);
        // Row and column 0 are never visited because both loops start at 1.
        for (num = 1; num < floor.grid.GetLength(0); ++num) {
            for (j = 1; j < floor.grid.GetLength(1); ++j) {
                if (floor.grid[num, j] != 2 && floor.grid[num, j] != 6) {
                    continue;
                }
                if (addEnvFeaturesGrid[num, j] != 0) {
                    continue;
                }
                if (groundLevelGrid[num, j] < 0) {
                    continue;
                }
                // The negated ">= 0.12" means a 12% chance. Random.Range with int arguments
                // excludes the upper bound, so the value written is 1 or 2.
                if (!(UnityEngine.Random.value >= 0.12f)) addEnvFeaturesGrid[num, j] = UnityEngine.Random.Range(1, 3);
            }
        }
    }
    /// <summary>
    /// On floors of typeIndex 2, and only when a roll does not exceed
    /// globalGameControls.stillApparatusFloorRate, places one shrine object with index 15. Its spot
    /// is a random wall-facing edge tile from a Study or Library room, chosen through
    /// CleanWallPositions.
    /// </summary>
    public virtual void MaybeSetStillApparatus(Floor floor) {
        if (floor.typeIndex != 2) return;
        // The roll returns early when Random.value exceeds the rate, so a rate of 1 always passes
        // and a rate of 0 almost never does.
        if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityEngine.Random.value, UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "stillApparatusFloorRate")))) return;
        Room room = null;
        UnityScript.Lang.Array array = new UnityScript.Lang.Array();
        UnityScript.Lang.Array array2 = new UnityScript.Lang.Array();
        UnityScript.Lang.Array array3 = null;
        UnityScript.Lang.Array array6 = null;
        for (int i = 0; i < UnityScript.Lang.Extensions.get_length((System.Array)(floor.rooms)); i++) {
            room = floor.rooms[i];
            if (room.detailType.architectureType == ArchitectureType.Study || room.detailType.architectureType == ArchitectureType.Library) {
                // Libraries whose auxArray[0] slice at 0 equals 2 are left out. The element is
                // read through the Boo runtime.
                if (room.detailType.architectureType == ArchitectureType.Library && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(Boo.Lang.Runtime.RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 0 }), 2)) {
                    continue;
                }
                // Rooms whose sizes sum to 6, such as 3×3, feed array2, and all other rooms feed
                // array. The pick below prefers array2 whenever it has any entry.
                if (room.sizeX + room.sizeY == 6) array3 = array2; else array3 = array;
                array6 = CleanWallPositions(floor, room);
                // Entries are copied into the chosen list before the returned array is cleared.
                for (int j = 0; j < array6.length; j++) array3.Push(array6[j]);
                ((System.Collections.CollectionBase)(array6)).Clear();
            }
        }
        if ((array2.length + array.length) > 0) {
            if (array2.length > 0) array3 = array2; else array3 = array;
            // Each entry holds the tile x and y, a yaw in degrees in z, and the room's arrayIndex
            // in w. The room and rotation are both rebuilt from these values.
            UnityEngine.Vector4 vector = (UnityEngine.Vector4)array3[UnityEngine.Random.Range(0, array3.length)];
            room = floor.rooms[((int)(vector.w))];
// P is given ground level 0, which matches CleanWallPositions accepting only tiles whose
// groundLevelGrid value is 0.
AddWorldObjectInstance(room, P(((int)(vector.x)), ((int)(vector.y)), 0), UnityEngine.Quaternion.Euler(0, vector.z, 0), floor.type.shrines[15], 15, true, new UnityEngine.Vector2(-1, -1), null);
        }
    }
    /// <summary>
    /// Lists the room's edge tiles that sit against a wall (grid value 4) as Vector4 entries. Each
    /// entry holds the tile position, a yaw of 0, 180, 90 or 270 for the top, bottom, right and
    /// left edge, and room.arrayIndex. A tile is listed only if the wall tile is not marked 100 in
    /// secretPassageGrid and is not floor.secretEntrance. The tile itself must also have no object
    /// in objectGrid, have ground level 0, and not be the quest-face tile.
    /// </summary>
    public virtual UnityScript.Lang.Array CleanWallPositions(Floor floor, Room room) {
        UnityScript.Lang.Array array = new UnityScript.Lang.Array();
        int i;
        i = default(int);
        int j;
        j = default(int);
        // Each column tests its top tile against the wall above and its bottom tile against the
        // wall below. A corner tile can therefore be listed once per wall it touches.
        for (i = 0; i < room.sizeX; ++i) {
            j = room.sizeY - 1;
            // The stored position is the room tile, not the wall tile. The secretEntrance test
            // compares against the wall tile at y + 1, while the quest-face test compares against
            // the room tile.
            if (floor.grid[((room.originX + i)), ((room.originY + j) + 1)] == 4 && floor.secretPassageGrid[((room.originX + i)), ((room.originY + j) + 1)] != 100 && room.objectGrid[i, j] == 0 && groundLevelGrid[((room.originX + i)), ((room.originY + j))] == 0) if (floor.secretEntrance.x != room.originX + i || floor.secretEntrance.y != room.originY + j + 1) if (currentQuestFacePosition.x != room.originX + i || currentQuestFacePosition.y != room.originY + j) array.Push(new UnityEngine.Vector4(((room.originX + i)), ((room.originY + j)), 0, room.arrayIndex));
            j = 0;
            if (floor.grid[((room.originX + i)), ((room.originY + j) - 1)] == 4 && floor.secretPassageGrid[((room.originX + i)), ((room.originY + j) - 1)] != 100 && room.objectGrid[i, j] == 0 && groundLevelGrid[((room.originX + i)), ((room.originY + j))] == 0) if (floor.secretEntrance.x != room.originX + i || floor.secretEntrance.y != room.originY + j - 1) if (currentQuestFacePosition.x != room.originX + i || currentQuestFacePosition.y != room.originY + j) array.Push(new UnityEngine.Vector4(((room.originX + i)), ((room.originY + j)), 180, room.arrayIndex));
        }
        // Each row tests its rightmost tile against the wall at x + 1 (yaw 90) and its leftmost
        // tile against the wall at x - 1 (yaw 270).
        j = 0;
        while (j < room.sizeY) {
            i = room.sizeX - 1;
            if (floor.grid[((room.originX + i) + 1), ((room.originY + j))] == 4 && floor.secretPassageGrid[((room.originX + i) + 1), ((room.originY + j))] != 100 && room.objectGrid[i, j] == 0 && groundLevelGrid[((room.originX + i)), ((room.originY + j))] == 0) if (floor.secretEntrance.x != room.originX + i + 1 || floor.secretEntrance.y != room.originY + j) if (currentQuestFacePosition.x != room.originX + i || currentQuestFacePosition.y != room.originY + j) array.Push(new UnityEngine.Vector4(((room.originX + i)), ((room.originY + j)), 90, room.arrayIndex));
            i = 0;
            if (floor.grid[((room.originX + i) - 1), ((room.originY + j))] == 4 && floor.secretPassageGrid[((room.originX + i) - 1), ((room.originY + j))] != 100 && room.objectGrid[i, j] == 0 && groundLevelGrid[((room.originX + i)), ((room.originY + j))] == 0) if (floor.secretEntrance.x != room.originX + i - 1 || floor.secretEntrance.y != room.originY + j) if (currentQuestFacePosition.x != room.originX + i || currentQuestFacePosition.y != room.originY + j) array.Push(new UnityEngine.Vector4(((room.originX + i)), ((room.originY + j)), 270, room.arrayIndex));
            ++j;
        }
        return array;
    }
    /// <summary>
    /// Runs only on floors of typeIndex 0 or 2. It carves alcoves into the walls around about half
    /// of the MasterRoom and Chasms rooms, then on typeIndex 0 adds alcoves or candles beside
    /// corridor tiles. Codes go into addEnvFeaturesGrid as base plus side: 10–13 for plain alcoves
    /// and 20–23 for MasterRoom alcoves, which also set upperGrid and noUpperWallGrid.
    /// </summary>
    public virtual void MakeAlcoveStatues(Floor floor) {
        int num;
        int num2;
        int num3;
        bool[,] arrayArray = null;
        bool flag;
        if (floor.typeIndex == 0 || floor.typeIndex == 2) {
            num = default(int);
            num2 = default(int);
            num3 = default(int);
            arrayArray = null;
            flag = default(bool);
            int[] numArray;
            int num4 = 0;
            Room[] rooms3 = (Room[])floor.rooms;
            for (int num5 = rooms3.Length; num4 < num5; num4++) if (rooms3[num4].detailType.architectureType == ArchitectureType.MasterRoom || rooms3[num4].detailType.architectureType == ArchitectureType.Chasms) {
                // The negated ">= 0.5" skips the room when Random.value is below one half.
                if (!(UnityEngine.Random.value >= 0.5f)) {
                    continue;
                }
                if (rooms3[num4].detailType.architectureType == ArchitectureType.MasterRoom) flag = true; else flag = false;
                // The mask has the room's size in local coordinates, and a true cell forbids an
                // alcove in the wall next to it. Cells are set for tiles holding a light object,
                // tiles with masterGrid above 2, and edge tiles whose outer neighbour already has
                // upperGrid 1 or a non-zero noUpperWallGrid.
                arrayArray = ((bool[,])(System.Array.CreateInstance(typeof(bool), new int[]{rooms3[num4].sizeX, rooms3[num4].sizeY})));
                num3 = 0;
                // Each light's position is read by name through the runtime and shifted by the
                // room origin to index the mask.
                for (; num3 < rooms3[num4].lightWOIs.length; ++num3) arrayArray[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(rooms3[num4].lightWOIs[num3], "position"), "x"), rooms3[num4].originX)), Boo.Lang.Runtime.RuntimeServices.UnboxInt32(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(rooms3[num4].lightWOIs[num3], "position"), "y"), rooms3[num4].originY))] = true;
                num = 0;
                while (num < rooms3[num4].sizeX) {
                    num2 = 0;
                    while (num2 < rooms3[num4].sizeY) {
                        if (rooms3[num4].masterGrid[num, num2] > 2) arrayArray[num, num2] = true;
                    ++num2;
                    }
                    // Each column tests both the row below the room (originY - 1) and the row
                    // above it (originY + sizeY) against its edge tile.
                    arrayArray[num, 0] = (arrayArray[num, 0] || upperGrid[rooms3[num4].originX + num, rooms3[num4].originY - 1] == 1 || noUpperWallGrid[rooms3[num4].originX + num, rooms3[num4].originY - 1] != 0);
                    arrayArray[num, rooms3[num4].sizeY - 1] = (arrayArray[num, rooms3[num4].sizeY - 1] || upperGrid[rooms3[num4].originX + num, rooms3[num4].originY + rooms3[num4].sizeY] == 1 || noUpperWallGrid[rooms3[num4].originX + num, rooms3[num4].originY + rooms3[num4].sizeY] != 0);
                    ++num;
                }
                num2 = 0;
                while (num2 < rooms3[num4].sizeY) {
                    arrayArray[0, num2] = (arrayArray[0, num2] || upperGrid[rooms3[num4].originX - 1, rooms3[num4].originY + num2] == 1 || noUpperWallGrid[rooms3[num4].originX - 1, rooms3[num4].originY + num2] != 0);
                    arrayArray[rooms3[num4].sizeX - 1, num2] = (arrayArray[rooms3[num4].sizeX - 1, num2] || upperGrid[rooms3[num4].originX + rooms3[num4].sizeX, rooms3[num4].originY + num2] == 1 || noUpperWallGrid[rooms3[num4].originX + rooms3[num4].sizeX, rooms3[num4].originY + num2] != 0);
                    ++num2;
                }
                // Alcoves go on every second column, from originX + 1 up to but not including
                // originX + sizeX - 1. For example, a room at x = 5 of width 6 tries columns 6 and
                // 8, which keeps the corner columns free.
                num = rooms3[num4].originX + 1;
                while (num < rooms3[num4].originX + rooms3[num4].sizeX - 1) {
                    num2 = rooms3[num4].originY - 1;
                    // The mask is read at the bottom row (local y 0), next to the wall tile.
                    // MasterRoom alcoves get side 0 (code 20) and noUpperWallGrid 1, while other
                    // rooms get code 10.
                    if (num2 > 0 && addEnvFeaturesGrid[num, num2] == 0 && noUpperWallGrid[num, num2] == 0 && !arrayArray[num - rooms3[num4].originX, num2 - rooms3[num4].originY + 1]) if (flag) {
                        addEnvFeaturesGrid[num, num2] = 20;
                        upperGrid[num, num2] = 1;
                        noUpperWallGrid[num, num2] = 1;
                    } else addEnvFeaturesGrid[num, num2] = 10;
                    num2 = rooms3[num4].originY + rooms3[num4].sizeY;
                    // The wall row above uses side 2 (code 22 or 12) and noUpperWallGrid 3. It is
                    // checked against the mask's top row, local y sizeY - 1.
                    if (num2 < floor.grid.GetLength(1) - 1 && addEnvFeaturesGrid[num, num2] == 0 && noUpperWallGrid[num, num2] == 0 && !arrayArray[num - rooms3[num4].originX, num2 - rooms3[num4].originY - 1]) if (flag) {
                        addEnvFeaturesGrid[num, num2] = 22;
                        upperGrid[num, num2] = 1;
                        noUpperWallGrid[num, num2] = 3;
                    } else addEnvFeaturesGrid[num, num2] = 12;
                    num += 2;
                }
                // The rows are tried in steps of 2 in the same way, from originY + 1 up to but not
                // including originY + sizeY - 1. The left wall uses side 1 (21 or 11,
                // noUpperWallGrid 2) and the right wall uses side 3 (23 or 13, noUpperWallGrid 4).
                num2 = rooms3[num4].originY + 1;
                while (num2 < rooms3[num4].originY + rooms3[num4].sizeY - 1) {
                    num = rooms3[num4].originX - 1;
                    if (num > 0 && addEnvFeaturesGrid[num, num2] == 0 && noUpperWallGrid[num, num2] == 0 && !arrayArray[num - rooms3[num4].originX + 1, num2 - rooms3[num4].originY]) if (flag) {
                        addEnvFeaturesGrid[num, num2] = 21;
                        upperGrid[num, num2] = 1;
                        noUpperWallGrid[num, num2] = 2;
                    } else addEnvFeaturesGrid[num, num2] = 11;
                    num = rooms3[num4].originX + rooms3[num4].sizeX;
                    if (num < floor.grid.GetLength(0) - 1 && addEnvFeaturesGrid[num, num2] == 0 && noUpperWallGrid[num, num2] == 0 && !arrayArray[num - rooms3[num4].originX - 1, num2 - rooms3[num4].originY]) if (flag) {
                        addEnvFeaturesGrid[num, num2] = 23;
                        upperGrid[num, num2] = 1;
                        noUpperWallGrid[num, num2] = 4;
                    } else addEnvFeaturesGrid[num, num2] = 13;
                    num2 += 2;
                }
            }
            // Maps a dirIncs index to the side offset 0–3 added to base 10 or 20 below.
            numArray = new int[]{2, 3, 0, 1};
            if (floor.typeIndex == 0) {
                num = 1;
                for (; num < floor.grid.GetLength(0) - 1; ++num) {
                    num2 = 1;
                    // The corridor pass visits tiles with grid value 2 or 6 away from the outer
                    // border. It skips sloped tiles, and also skips the quest-face tile when the
                    // current floor is a quest-face floor.
                    for (; num2 < floor.grid.GetLength(1) - 1; ++num2) if (floor.grid[num, num2] == 2 || floor.grid[num, num2] == 6) {
                        if (slopeGrid[num, num2] != 0) {
                            continue;
                        }
                        if (currentIsQuestFaceFloor && num == currentQuestFacePosition.x && num2 == currentQuestFacePosition.y) {
                            continue;
                        }
                        num3 = 0;
                        for (; num3 < 4; ++num3) {
                            // For each direction, the neighbour must satisfy several tests. It
                            // must not lie on the tested border lines, must carry no feature and
                            // no secret passage, must not be the secret entrance, and must be a
                            // wall tile (grid value 4).
                            if (num + dirIncs[num3].x == 0 || num + dirIncs[num3].x == floor.grid.GetLength(0) - 1) {
                                continue;
                            }
                            if (num2 + dirIncs[num3].y == 0 || num2 + dirIncs[num3].y == floor.grid.GetLength(0) - 1) {
                                continue;
                            }
                            if (addEnvFeaturesGrid[((int)(num + dirIncs[num3].x)), ((int)(num2 + dirIncs[num3].y))] != 0) {
                                continue;
                            }
                            if (floor.secretPassageGrid[((int)(num + dirIncs[num3].x)), ((int)(num2 + dirIncs[num3].y))] != 0) {
                                continue;
                            }
                            if (floor.secretEntrance.x == num + dirIncs[num3].x && floor.secretEntrance.y == num2 + dirIncs[num3].y) {
                                continue;
                            }
                            if (floor.grid[((int)(num + dirIncs[num3].x)), ((int)(num2 + dirIncs[num3].y))] != 4) {
                                continue;
                            }
                            // For a tile at ground level 1, only a raised alcove (20 + side, with
                            // upperGrid set) is tried, and only if the wall has no noUpperWallGrid
                            // mark. No candle is tried in this case.
                            if (groundLevelGrid[num, num2] == 1) {
                                // corridorAlcoveRate is read from globalGameControls by name. Each
                                // direction draws its own roll.
                                if (noUpperWallGrid[((int)(num + dirIncs[num3].x)), ((int)(num2 + dirIncs[num3].y))] == 0 && Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "corridorAlcoveRate")))) {
                                    addEnvFeaturesGrid[((int)(num + dirIncs[num3].x)), ((int)(num2 + dirIncs[num3].y))] = 20 + numArray[num3];
                                    upperGrid[((int)(num + dirIncs[num3].x)), ((int)(num2 + dirIncs[num3].y))] = 1;
                                }
                            } else if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "corridorAlcoveRate")))) addEnvFeaturesGrid[((int)(num + dirIncs[num3].x)), ((int)(num2 + dirIncs[num3].y))] = 10 + numArray[num3]; else if (floor.cLightGrid[num, num2] == 0) {
                                // When the alcove roll fails, a candle is considered instead. This
                                // needs the tile and its four axis neighbours to have no
                                // cLightGrid light, and any lit one skips only this direction.
                                if (floor.cLightGrid[num + 1, num2] != 0) {
                                    continue;
                                }
                                if (floor.cLightGrid[num - 1, num2] != 0) {
                                    continue;
                                }
                                if (floor.cLightGrid[num, num2 + 1] != 0) {
                                    continue;
                                }
                                if (floor.cLightGrid[num, num2 - 1] != 0) {
                                    continue;
                                }
                                // The candle code 3 + direction is written on the corridor tile
                                // itself, not on the wall. Its value is therefore between 3 and 6.
                                if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "corridorCandleRate")))) addEnvFeaturesGrid[num, num2] = 3 + num3;
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Places magic moss records. Rooms of the listed architectures go through
    /// MakeMagicMossesForRoom. Tiles with grid value 2 or 6 then get small wall moss on typeIndex 0
    /// floors, or the three-tile run check on typeIndex 2 floors. Floors of typeIndex 1 get no moss
    /// at all.
    /// </summary>
    public virtual void MakeMagicMosses(Floor floor) {
        if (floor.typeIndex == 1) return;
        Room room = null;
        int i;
        for (i = 0; i < UnityScript.Lang.Extensions.get_length((System.Array)(floor.rooms)); ++i) {
            room = floor.rooms[i];
            if (room.type == RoomType.Special) {
                continue;
            }
            // Only MasterRoom, Arcade, Library, Study and Chasms rooms are passed on. Special
            // rooms were already skipped.
            if (room.detailType.architectureType != ArchitectureType.MasterRoom && room.detailType.architectureType != ArchitectureType.Arcade && room.detailType.architectureType != ArchitectureType.Library && room.detailType.architectureType != ArchitectureType.Study && room.detailType.architectureType != ArchitectureType.Chasms) {
                continue;
            }
            MakeMagicMossesForRoom(floor, room);
        }
        int num;
        num = default(int);
        int j;
        j = default(int);
        if (floor.typeIndex == 0) {
            for (num = 1; num < floor.grid.GetLength(0); ++num) {
                for (j = 1; j < floor.grid.GetLength(1); ++j) if (floor.grid[num, j] == 6 || floor.grid[num, j] == 2) MakeMagicMossSmallForCorridorTile(floor, num, j);
            }
        }
        if (floor.typeIndex != 2) return;
        // On typeIndex 2 the tile grid is sampled every third column and row, starting at 1,
        // before the three-tile runs are tested.
        for (num = 1; num < floor.grid.GetLength(0); num += 3) {
            for (j = 1; j < floor.grid.GetLength(1); j += 3) if (floor.grid[num, j] == 2 || floor.grid[num, j] == 6) MakeMagicMossesForCorridorTile(floor, num, j);
        }
    }
    /// <summary>
    /// Adds a small moss on the tile for each adjacent wall that passes the filters, with a 20%
    /// chance per wall. The record is pushed into currentMagicMosses with a random texture cutoff,
    /// UV scale and offset, and superalpha index.
    /// </summary>
    public virtual void MakeMagicMossSmallForCorridorTile(Floor floor, int x, int y) {
        // Sloped tiles and tiles with a negative groundLevelGrid value are skipped entirely.
        if (slopeGrid[x, y] != 0) return;
        if (groundLevelGrid[x, y] < 0) return;
        // For each genDirs index, these are the two noUpperWallGrid codes that rule a wall out
        // when the tile is at ground level 1.
        int[] numArray = new int[]{3, 4, 1, 2};
        int[] numArray2 = new int[]{5, 6, 5, 6};
        int num;
        num = default(int);
        MossData data = null;
        float single;
        single = default(float);
        for (num = 0; num < 4; ++num) {
            if (floor.grid[((int)(x + genDirs[num].x)), ((int)(y + genDirs[num].y))] != 4) {
                continue;
            }
            if (WindowHere(((int)(x + genDirs[num].x)), ((int)(y + genDirs[num].y))) != 0) {
                continue;
            }
            if (floor.secretEntrance.x == x + genDirs[num].x && floor.secretEntrance.y == y + genDirs[num].y) {
                continue;
            }
            // At ground level 1 the wall must also have no upperGrid entry and neither of the two
            // noUpperWallGrid codes for this direction.
            if (groundLevelGrid[x, y] == 1) {
                if (upperGrid[((int)(x + genDirs[num].x)), ((int)(y + genDirs[num].y))] != 0) {
                    continue;
                }
                if (noUpperWallGrid[((int)(x + genDirs[num].x)), ((int)(y + genDirs[num].y))] == numArray[num]) {
                    continue;
                }
                if (noUpperWallGrid[((int)(x + genDirs[num].x)), ((int)(y + genDirs[num].y))] == numArray2[num]) {
                    continue;
                }
            }
            if (addEnvFeaturesGrid[((int)(x + genDirs[num].x)), ((int)(y + genDirs[num].y))] != 0) {
                continue;
            }
            // The negated ">= 0.2" gives a 20% chance for each qualifying wall.
            if (!(UnityEngine.Random.value >= 0.2f)) {
                data = new MossData();
                data.isSmall = true;
                data.structTexCutoff = UnityEngine.Random.Range(smallMossCOMinMax.x, smallMossCOMinMax.y);
                data.position = P(x, y, groundLevelGrid[x, y]);
                data.rotation = UnityEngine.Quaternion.Euler(0, genOris[num], 0);
                data.subRotation = 0;
                // The same random factor in the 1.1–1.35 range is used for both UV scale
                // components, so the texture is scaled evenly. The last two components are random
                // offsets from 0 to 1.
                single = UnityEngine.Random.Range(1.1f, 1.35f);
                data.uV = new UnityEngine.Vector4(single, single, UnityEngine.Random.value, UnityEngine.Random.value);
                // Random.Range with int arguments excludes the upper bound, so the index always
                // falls within magicMossSuperalphas.
                data.superalphaIndex = UnityEngine.Random.Range(0, UnityScript.Lang.Extensions.get_length((System.Array)(magicMossSuperalphas)));
                currentMagicMosses.Push(data);
            }
        }
    }
    /// <summary>
    /// Adds one moss record at the start tile for each of the four directions whose three-tile run
    /// passes every test. A run passes when each of its tiles has grid value 2 or 6 and is bordered
    /// on the same side by a wall tile with no window and no blocking noUpperWallGrid code. Unlike
    /// the small variant, it sets neither isSmall nor structTexCutoff.
    /// </summary>
    public virtual void MakeMagicMossesForCorridorTile(Floor floor, int startX, int startY) {
        // vectorArray gives the run direction, vectorArray2 the side on which the wall must lie,
        // and numArray the yaw for that pairing. For example, i = 0 walks +y from the start and
        // checks walls at x - 1, using yaw 270.
        var vectorArray = new UnityEngine.Vector2[]{new UnityEngine.Vector2(0, 1),new UnityEngine.Vector2(1, 0),new UnityEngine.Vector2(0, -1),new UnityEngine.Vector2(-1, 0)};
        UnityEngine.Vector2[] vectorArray2 = new UnityEngine.Vector2[]{new UnityEngine.Vector2(-1, 0),new UnityEngine.Vector2(0, 1),new UnityEngine.Vector2(1, 0),new UnityEngine.Vector2(0, -1)};
        int[] numArray = new int[]{270, 0, 90, 180};
        int num;
        num = default(int);
        int num2;
        num2 = default(int);
        int num3;
        num3 = default(int);
        bool flag;
        flag = default(bool);
        int num4;
        num4 = default(int);
        int num5;
        num5 = default(int);
        // For direction i, these are the noUpperWallGrid codes that disqualify a wall tile along
        // the run.
        int[] numArray2 = new int[]{3, 4, 1, 2};
        int[] numArray3 = new int[]{5, 6, 5, 6};
        UnityScript.Lang.Array array = new UnityScript.Lang.Array();
        int i;
        for (i = 0; i < 4; ++i) {
            flag = false;
            // A run starting at (x, y) covers the start tile and the next two tiles in direction
            // i. Any failing tile sets flag and abandons that direction only.
            for (num = 0; num < 3; ++num) {
                num2 = ((int)(startX + num * vectorArray[i].x));
                num3 = ((int)(startY + num * vectorArray[i].y));
                num4 = ((int)(num2 + vectorArray2[i].x));
                num5 = ((int)(num3 + vectorArray2[i].y));
                if (floor.grid[num2, num3] != 6 && floor.grid[num2, num3] != 2) {
                    flag = true;
                    break;
                }
                if (floor.grid[num4, num5] != 4) {
                    flag = true;
                    break;
                }
                if (noUpperWallGrid[num4, num5] == numArray2[i] || noUpperWallGrid[num4, num5] == numArray3[i]) {
                    flag = true;
                    break;
                }
                if (WindowHere(num4, num5) != 0) {
                    flag = true;
                    break;
                }
            }
            // The candidate stores the start tile, the yaw in z, and the start tile's ground level
            // in w. These values are read back below when building the record.
            if (!flag) array.Push(new UnityEngine.Vector4(startX, startY, numArray[i], groundLevelGrid[startX, startY]));
        }
        MossData data = null;
        for (int j = 0; j < array.length; ++j) {
            data = new MossData();
            // The Vector4 fields are read by name through the runtime and unboxed. w supplies the
            // height passed to P.
            data.position = P(Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(array[j], "x")), Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(array[j], "y")), Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(array[j], "w")));
            data.rotation = UnityEngine.Quaternion.Euler(0, Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(array[j], "z")), 0);
            data.subRotation = 0;
            float single = UnityEngine.Random.Range(1.1f, 1.35f);
            data.uV = new UnityEngine.Vector4(single, single, UnityEngine.Random.value, UnityEngine.Random.value);
            data.superalphaIndex = UnityEngine.Random.Range(0, UnityScript.Lang.Extensions.get_length((System.Array)(magicMossSuperalphas)));
            currentMagicMosses.Push(data);
        }
    }
}
