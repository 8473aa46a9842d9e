/*
 * Builds one dungeon floor into a fresh Floor object and publishes it through the shared field
 * generatedFloor instead of returning it. Each attempt seeds UnityEngine.Random, resets the many
 * grids and lists shared with the other WorldFunctions methods, places the fixed rooms (start or
 * down stairs, up or out stairs, smithy, shop), fills the remaining room slots, and carves
 * corridors from every free odd cell. It then checks reachability, annexes or creates enclaves and
 * secret entrances, places keys, objects, enemies and fixtures, and raises the loop bound to try
 * again whenever a step reports failure. The boss-room case skips all of this and returns after
 * the first attempt.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

public partial class WorldFunctions : MonoBehaviour
{
    /// <summary>
    /// Generates floor number `number` and stores it in generatedFloor. A seed of 0 asks for a
    /// clock-based seed; any other value is used as given. The method shares state with its helpers
    /// through instance fields, so the helpers rely on the fields being reset at the top of each
    /// attempt before they run.
    /// </summary>
    public virtual void GenerateNewFloor(WorldParameters worldParameters, int number, int seed)
    {
        Floor floor = null;
        int floorType=default(int), roomsLeftExtraTypes=default(int), entrancesToMove=default(int);
        int roomBegin=default(int), stairsIndex=default(int), numberOfRooms=default(int), specialRooms=default(int);

        Vector4 origin=default(Vector4);
        int[] properOrigin = null;

        int primeOriginIndex=default(int);
        Array primeOrigins= null	;

        int[] newValue=default(int[]), roomSize=default(int[]);

        int x=default(int), y=default(int);
        int i;

        bool is2ndGen=default(bool);

        Array outerOrigins=default(Array), remainingOrigins=default(Array);

        bool retryBecauseExitNotReachable=default(bool), retryBecauseUncreachables=default(bool), exitNotInEnclave=default(bool);
        int copperKeyHolderIndex=default(int), n1=default(int), unreachableCount=default(int);
        Vector3 secretEntrancePos = default(Vector3);
        bool secretSwitchSet = false;
        bool retryFloors = false;
        bool bigRoom = false;
        bool makeStairsOut = false;

        // genRtr is the loop bound, not a fixed count: it starts at 1, so there is one attempt
        // unless a failure at the end of an attempt raises it. maxGenRtr caps how far it can grow.
        genRtr = 1;

        // Every attempt builds a brand-new Floor and fresh grids, so nothing from a failed attempt
        // carries into the next one except fields this loop does not reset.
        for(int attempt = 0; attempt < genRtr; attempt++)
        {
            retryFloors = false;
            rerollFloorGlobal = false;
            doingBossRoom = false;
            floor = new Floor();
            // Counts the enemy markers added during this attempt; it is printed at the end of the
            // attempt.
            nMEMarkersAdded = 0;
            if(seed==0)
                floor.seed = (int)System.DateTime.Now.Ticks;
            else
                floor.seed = seed + attempt;
            UnityEngine.Random.seed = floor.seed;
            print("Random.seed before generating = "+UnityEngine.Random.seed);
            // Precedence of the floor type: the depth-based FloorTypeIndex result, replaced by
            // fixedFloorType when that is 0 or more, replaced in turn by the cheat flags. The
            // fancy flag is checked first, so it wins when both cheat flags are set.
            floorType = FloorTypeIndex(number, worldParameters.height, worldParameters.depthBracket);
            if(globalGameControls.fixedFloorType >= 0)
            {
                floorType = (int)globalGameControls.fixedFloorType;
            }
            if(GlobalGameControls.cheatFloorTypeFancyDungeon)
            {
                floorType = 1;
            }
            else if(GlobalGameControls.cheatFloorTypeManagementDungeon)
            {
                floorType = 2;
            }

            // All per-floor grids are sized floorSizeX by floorSizeY and reallocated on each
            // attempt, so every cell starts at 0 or false.
            tilesToClearInTheEnd = new Array();
            hasSecretPassageAlready = false;
            floor.typeIndex = floorType;
            floor.type = worldArrays.floorTypes[floorType];
            floor.grid = new int[ worldParameters.floorSizeX, worldParameters.floorSizeY ];
            floor.indexGrid = new int[ worldParameters.floorSizeX, worldParameters.floorSizeY ];
            floor.cLightGrid = new int[ worldParameters.floorSizeX, worldParameters.floorSizeY ];
            floor.mapGrid = new bool[ worldParameters.floorSizeX, worldParameters.floorSizeY ];
            floor.doorOpenGrid = new bool[ worldParameters.floorSizeX, worldParameters.floorSizeY ];
            floor.secretPassageGrid = new int[ worldParameters.floorSizeX, worldParameters.floorSizeY ];
            floorPlaneGrid = new bool[ worldParameters.floorSizeX, worldParameters.floorSizeY ];
            addEnvFeaturesGrid = new int[ worldParameters.floorSizeX, worldParameters.floorSizeY ];
            noUpperWallGrid = new int[worldParameters.floorSizeX, worldParameters.floorSizeY];
            noRailGrid = new UInt16[ worldParameters.floorSizeX, worldParameters.floorSizeY ];
            mapTilesAux = new int[ worldParameters.floorSizeX, worldParameters.floorSizeY ];
            corridorSystemGrid = new int[ worldParameters.floorSizeX, worldParameters.floorSizeY ];
            floor.number = number;
            upperGrid = new int[worldParameters.floorSizeX, worldParameters.floorSizeY];
            groundLevelGrid = new int[ floor.grid.GetLength(0), floor.grid.GetLength(1) ];
            slopeGrid = new int[ floor.grid.GetLength(0), floor.grid.GetLength(1) ];
            invalidBomberTargetGrid = new bool[ floor.grid.GetLength(0), floor.grid.GetLength(1) ];
            // windowRows is indexed by x and one of four slots, not by y.
            windowRows = new int[ floor.grid.GetLength(0), 4 ];
            auxGrid = new int[ floor.grid.GetLength(0), floor.grid.GetLength(1) ];
            dualGrid = new bool[ floor.grid.GetLength(0), floor.grid.GetLength(1) ];
            spikesTileRows = new Array();
            // The old Array is emptied before it is replaced, so any other reference still holding
            // the previous attempt's list also sees it empty.
            if(currentMagicMosses!=null)
                currentMagicMosses.Clear();
            currentMagicMosses = new Array();
            if(currentCockroaches != null)
                currentCockroaches.Clear();
            currentCockroaches = new Array();
            if(currentExtraCobwebs != null)
                currentExtraCobwebs.Clear();
            currentExtraCobwebs = new Array();

            floor.corridorLights = new Array();
            // A null is pushed first, so index 0 of corridorLights is always taken and real
            // entries start at index 1.
            floor.corridorLights.Push(null);
            floor.worldItems = new Array();
            floor.worldEnemies = new Array();
            floor.lockedDoors = new Array();
            // There is one spawn-rate entry per premade enemy type. The entries are filled only
            // when tiered spawning is on and otherwise keep their default values.
            floor.nMESpawnRates = new Vector2[(int)enemyArrays.enemyTypesPremade.Length];
            if(globalGameControls.tieredNMESpawn)
                SetNMESpawnRates(floor, worldParameters, number);
            currentPowerWOIPosNeeded = new Array();
            currentPowerWOIPosOptional = new Array();
            currentMasterWOIPos = new Array();
            currentSecretSwitchPowerPos = new Array();
            roofBeamsToConstruct = new Array();
            currentPaintings = new Array();
            connectedEnclaveToAnnex = false;
            annexedRoomIndex = -1;
            secretSwitchInUse = false;
            currentSecretEntranceZ = 0;
            dontPutLockedDoorHere = new Vector2(-1, -1);
            setSecretEntranceLater = new Vector4(-1, -1, -1, -1);
            currentSecretBookPositions = new Array();
            secretBookPosition = new Vector4(-1, -1, -1, -1);
            currentCodeScrollPosition = new Vector4(-1, -1, -1, -1);
            currentQuestFacePosition = new Vector3(-1, -1, -1);
            // A boss floor needs floor type 2 and either the force flag or the last floor of a
            // fixed-height world. It builds its own layout and returns from the whole method, so
            // no retry is possible on that path.
            doingBossRoom = floor.typeIndex == 2 && (globalGameControls.forceBossRoom || (number==worldParameters.height-1 && worldParameters.fixedHeight));
            if(doingBossRoom)
            {
                CreateBossRoomConditions(floor);
                PaintCorridorSystems(floor);
                PerimeterCheckGrid(floor, worldParameters);
                floor.corridors = SetCorridorsBySystems(floor);
                generatedFloor = floor;
                // The clock-based reseed is repeated here because the return skips the reseed at
                // the end of the loop.
                UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;
                return;
            }
            // The altar chance applies only on floors at or above altarMinFloor; below that the
            // conditional yields false even when the roll succeeds.
            floor.isAltarFloor = UnityEngine.Random.value<globalGameControls.altarFloorRate ? floor.number>=globalGameControls.altarMinFloor :false;
            floor.altarSet = false;
            currentIsQuestFaceFloor = UnityEngine.Random.value<globalGameControls.questFaceFloorRate;
            // The room count is the mean floor side divided by the mean room side. Example: a 40
            // by 40 floor with room sizes 3 to 7 gives 80/2 = 40 and 10/2 = 5, so 40/5 = 8. With
            // roomNumberMultiplier 1.5 the count becomes 12, and the +1 makes 13.
            numberOfRooms = UnityEngine.Mathf.RoundToInt( ( worldParameters.floorSizeX + worldParameters.floorSizeY ) / 2 / ( ( worldParameters.roomSizeMin + worldParameters.roomSizeMax ) / 2 ) );
            numberOfRooms = UnityEngine.Mathf.RoundToInt(numberOfRooms*worldParameters.roomNumberMultiplier);
            numberOfRooms += 1;
            spikesRoomMasterSystemIndex = -1;
            // Spike-room conditions are set up on a type 1 floor whose next floor would be type 2.
            makeSpikesRoomSystemConditions = floor.typeIndex == 1 && FloorTypeIndex(number+1, worldParameters.height, worldParameters.depthBracket)==2;
            // The dual grid is never used together with the spike-room conditions.
            usingDualGrid = UnityEngine.Random.value < globalGameControls.dualGridRate && !makeSpikesRoomSystemConditions;
            if(usingDualGrid)
            {
                print("Using DualGrid");
                CreateDualGrid();
            }
            entrancesToMove = 0;
            // A smithy appears on floors where (number - 2) is a multiple of smithyInterval. With
            // an interval of 3 that is floors 2, 5, 8 and so on. The number > 0 guard matters for
            // intervals of 1 or 2, where floor 0 would also give a remainder of 0.
            if((number-2)%worldParameters.smithyInterval==0 && number>0)
            {
                entrancesToMove = 1;
            }
            roomsLeftExtraTypes = 0;
            is2ndGen = false;
            // A shop appears where (number - 1) is a multiple of shopInterval, for example floors
            // 1, 5, 9 with an interval of 4. It takes one extra room slot and sets is2ndGen.
            if((number-1)%worldParameters.shopInterval==0)
            {
                roomsLeftExtraTypes = 1;
                is2ndGen = true;
            }

            currentCopperKeyAmount = 0;

            print("Number of Rooms = "+numberOfRooms);
            // Widening the range by 0.499 at both ends gives each whole number from min to max
            // about the same chance after rounding. Example: min 1 and max 3 gives 0.501 to 3.499,
            // which rounds to 1, 2 or 3.
            specialRooms = UnityEngine.Mathf.RoundToInt( UnityEngine.Random.Range( worldParameters.specialRoomsMin-0.499f, worldParameters.specialRoomsMax+0.499f ) );
            // The room array holds the ordinary rooms, two stair slots, one slot each when a shop
            // or smithy is due, and specialRooms further slots. roomBegin then walks past the
            // fixed rooms as they are placed.
            floor.rooms = new Room[numberOfRooms + 2 + roomsLeftExtraTypes + entrancesToMove + specialRooms];
            roomBegin = 0;
            stairsIndex = 0;
            // This only counts as the last floor when the world has a fixed height; otherwise the
            // top index is not treated as final.
            bool isLastFloor = number == worldParameters.height - 1;
            if(isLastFloor)
            {
                isLastFloor = worldParameters.fixedHeight;
            }
            // The out-stairs are used only when the floor type actually provides a stairsOut
            // layout.
            makeStairsOut = isLastFloor && floor.type.stairsOut != null;
			if(makeSpikesRoomSystemConditions)
            {
                print("Making SpikesRoomSystem conditions.");
                floor.exitLocked = true;
                // The spike setup places its own fixed rooms and returns the next free room index.
                // This branch then generates four fewer ordinary rooms, and no big room is rolled.
                roomBegin = CreateSpikeRoomSystemConditions(floor, worldParameters, number, is2ndGen, entrancesToMove>0, makeStairsOut);
                numberOfRooms -= 4;
            }
            else
            {
                // A random locked exit is never chosen on the final floor of a fixed-height world.
                // That floor instead gets the out-stairs branch, which locks the exit itself when
                // it is used.
                floor.exitLocked = UnityEngine.Random.value < globalGameControls.exitLockedRate && !(number==worldParameters.height-1 && worldParameters.fixedHeight);
                if(number==0)
                {
                    floor.startFloor = true;
                    // Each fixed room asks MakeProperOrigin for a slot two cells larger in each
                    // dimension than the area TypeAndPerimeterInGrid then writes. A result of -1
                    // is only logged, and placement continues with it.
                    properOrigin = MakeProperOrigin(floor, worldParameters, worldArrays.playerCell.fixedSizeX+2, worldArrays.playerCell.fixedSizeY+2, true);
                    if(properOrigin[0] == -1)
                        Debug.Log("Can't find room slot for player Cell");
                    // The pattern for each fixed room: mark its area with value 10 under its room
                    // index, write 5 (or 7 for locked or out exits) on its entrance cell, point
                    // that cell's indexGrid at the room, then build the Room object.
                    TypeAndPerimeterInGrid(floor, roomBegin, 10, properOrigin[0], properOrigin[1], worldArrays.playerCell.fixedSizeX, worldArrays.playerCell.fixedSizeY);
                    floor.grid[ properOrigin[0] + worldArrays.playerCell.fixedEntranceX, properOrigin[1] + worldArrays.playerCell.fixedEntranceY ] = 5;
                    floor.indexGrid[ properOrigin[0] + worldArrays.playerCell.fixedEntranceX, properOrigin[1] + worldArrays.playerCell.fixedEntranceY ] = roomBegin;
                    floor.rooms[roomBegin] = GenerateNewSpecialRoom(floor, properOrigin[0], properOrigin[1], 1, 0);				// Arg3: 1=Start, 2=StairsUp, 3=StairsDown, 4=Annexed SmithyRoom, 5=Annexed ShopRoom, 6=Out
                }
                else
                {
                    stairsIndex = UnityEngine.Random.Range(0, floor.type.stairsDowns.Length);
                    properOrigin = MakeProperOrigin(floor, worldParameters, floor.type.stairsDowns[stairsIndex].fixedSizeX+2, floor.type.stairsDowns[stairsIndex].fixedSizeY+2, true);
                    if(properOrigin[0] == -1)
                        Debug.Log("Can't find room slot for stairsDown");
                    TypeAndPerimeterInGrid(floor, roomBegin, 10, properOrigin[0], properOrigin[1], floor.type.stairsDowns[stairsIndex].fixedSizeX, floor.type.stairsDowns[stairsIndex].fixedSizeY);
                    floor.grid[ properOrigin[0] + floor.type.stairsDowns[stairsIndex].fixedEntranceX, properOrigin[1] + floor.type.stairsDowns[stairsIndex].fixedEntranceY ] = 5;
                    floor.indexGrid[ properOrigin[0] + floor.type.stairsDowns[stairsIndex].fixedEntranceX, properOrigin[1] + floor.type.stairsDowns[stairsIndex].fixedEntranceY ] = roomBegin;
                    floor.rooms[roomBegin] = GenerateNewSpecialRoom(floor, properOrigin[0], properOrigin[1], 3, 0);
                }
                // The start position is the origin of the first placed room: the player cell on
                // floor 0, otherwise the down stairs.
                floor.playerStartX = properOrigin[0];
                floor.playerStartY = properOrigin[1];
                roomBegin++;
                // The out-stairs end the dungeon: the floor is flagged as the end floor, its exit
                // is locked, and its entrance cell gets 7 instead of 5.
                if(makeStairsOut)
                {
                    floor.endFloor = true;
                    floor.exitLocked = true;
                    properOrigin = MakeProperOrigin(floor, worldParameters, floor.type.stairsOut.fixedSizeX+2, floor.type.stairsOut.fixedSizeY+2, true);
                    if(properOrigin[0] == -1)
                        Debug.Log("Can't find room slot for stairsOut");
                    TypeAndPerimeterInGrid(floor, roomBegin, 10, properOrigin[0], properOrigin[1], floor.type.stairsOut.fixedSizeX, floor.type.stairsOut.fixedSizeY);
                    floor.grid[ properOrigin[0] + floor.type.stairsOut.fixedEntranceX, properOrigin[1] + floor.type.stairsOut.fixedEntranceY ] = 7;
                    floor.indexGrid[ properOrigin[0] + floor.type.stairsOut.fixedEntranceX, properOrigin[1] + floor.type.stairsOut.fixedEntranceY ] = roomBegin;
                    floor.rooms[roomBegin] = GenerateNewSpecialRoom(floor, properOrigin[0], properOrigin[1], 6, 1);
                }
                else
                {
                    stairsIndex = UnityEngine.Random.Range(0, floor.type.stairsUps.Length);
                    properOrigin = MakeProperOrigin(floor, worldParameters, floor.type.stairsUps[stairsIndex].fixedSizeX+2, floor.type.stairsUps[stairsIndex].fixedSizeY+2, true);
                    if(properOrigin[0] == -1)
                        Debug.Log("Can't find room slot for stairsUp");
                    TypeAndPerimeterInGrid(floor, roomBegin, 10, properOrigin[0], properOrigin[1], floor.type.stairsUps[stairsIndex].fixedSizeX, floor.type.stairsUps[stairsIndex].fixedSizeY);
                    // A locked exit is told apart only by the entrance cell value, 7 instead of 5;
                    // the room itself is built the same way.
                    if(floor.exitLocked)
                        floor.grid[ properOrigin[0] + floor.type.stairsUps[stairsIndex].fixedEntranceX, properOrigin[1] + floor.type.stairsUps[stairsIndex].fixedEntranceY ] = 7;
                    else
                        floor.grid[ properOrigin[0] + floor.type.stairsUps[stairsIndex].fixedEntranceX, properOrigin[1] + floor.type.stairsUps[stairsIndex].fixedEntranceY ] = 5;
                    floor.indexGrid[ properOrigin[0] + floor.type.stairsUps[stairsIndex].fixedEntranceX, properOrigin[1] + floor.type.stairsUps[stairsIndex].fixedEntranceY ] = roomBegin;
                    floor.rooms[roomBegin] = GenerateNewSpecialRoom(floor, properOrigin[0], properOrigin[1], 2, 1);
                }
                // playerStartDown holds the origin of the up or out stairs room, whichever was
                // placed.
                floor.playerStartDownX = properOrigin[0];
                floor.playerStartDownY = properOrigin[1];
                roomBegin++;
                if(entrancesToMove==1)
                {
                    properOrigin = MakeProperOrigin(floor, worldParameters, floor.type.smithy.fixedSizeX+2, floor.type.smithy.fixedSizeY+2, true);
                    if(properOrigin[0] ==-1)
                        Debug.Log("Can't find room slot for smithy.");
                    TypeAndPerimeterInGrid(floor, roomBegin, 10, properOrigin[0], properOrigin[1], floor.type.smithy.fixedSizeX, floor.type.smithy.fixedSizeY);
                    floor.grid[ properOrigin[0] + floor.type.smithy.fixedEntranceX, properOrigin[1] + floor.type.smithy.fixedEntranceY ] = 5;
                    floor.indexGrid[ properOrigin[0] + floor.type.smithy.fixedEntranceX, properOrigin[1] + floor.type.smithy.fixedEntranceY ] = roomBegin;
                    // Unlike the stairs rooms, the smithy and shop pass their own room index as
                    // the last argument.
                    floor.rooms[roomBegin] = GenerateNewSpecialRoom(floor, properOrigin[0], properOrigin[1], 4, roomBegin);
                    roomBegin++;
                }
                if(is2ndGen)
                {
                    properOrigin = MakeProperOrigin(floor, worldParameters, floor.type.shop.fixedSizeX+2, floor.type.shop.fixedSizeY+2, true);
                    if(properOrigin[0] ==-1)
                        Debug.Log("Can't find room slot for shop.");
                    TypeAndPerimeterInGrid(floor, roomBegin, 10, properOrigin[0], properOrigin[1], floor.type.shop.fixedSizeX, floor.type.shop.fixedSizeY);
                    floor.grid[ properOrigin[0] + floor.type.shop.fixedEntranceX, properOrigin[1] + floor.type.shop.fixedEntranceY ] = 5;
                    floor.indexGrid[ properOrigin[0] + floor.type.shop.fixedEntranceX, properOrigin[1] + floor.type.shop.fixedEntranceY ] = roomBegin;
                    floor.rooms[roomBegin] = GenerateNewSpecialRoom(floor, properOrigin[0], properOrigin[1], 5, roomBegin);
                    roomBegin++;
                }
                bigRoom = UnityEngine.Random.value < globalGameControls.forceABigRoomRate[floor.typeIndex];
            }
            if(usingDualGrid && !makeSpikesRoomSystemConditions)
            {
                outerOrigins = MakeGreenLineOrigins(floor, worldParameters);
                remainingOrigins = MakeOuterOrigins(floor, worldParameters, false);
                primeOrigins = ExtractPrimeOrigins(floor, outerOrigins);
            }
            else
            {
                outerOrigins = MakeOuterOrigins(floor, worldParameters, true);
                remainingOrigins = MakeRemainingOrigins(floor, worldParameters);
                primeOrigins = new Array();
            }

            // Rooms are placed in order of source: prime origins until none are left, then outer
            // or remaining origins, and only when all three lists are empty a freshly searched
            // slot. Each origin that is used is removed from its list, so no origin is used twice.
            for(i=roomBegin; i<roomBegin+numberOfRooms; i++)
            {
                if(primeOrigins.length+outerOrigins.length+remainingOrigins.length > 0)
                {
                    if(primeOrigins.length>0)
                    {
                        primeOriginIndex = UnityEngine.Random.Range(0,primeOrigins.length);
                        origin = (Vector4)primeOrigins[primeOriginIndex];
                        TypeAndPerimeterInGrid(floor, i, 3, (int)origin.x, (int)origin.y, (int)origin.z, (int)origin.w);
                        floor.rooms[i] = GenerateNewRoom(floor, (int)origin.x, (int)origin.y, (int)origin.z, (int)origin.w, i, worldParameters);
                        primeOrigins.RemoveAt(primeOriginIndex);
                    }
                    else
                    {
                        // && binds tighter than ||, so outer origins are chosen when (the curve
                        // roll or dual grid) holds and outer origins exist, or whenever no
                        // remaining origins are left. Because the lists are not all empty, the
                        // chosen list is never empty. Example curve input: with roomBegin 2 and 13
                        // rooms, t runs from 0/12 up to 12/12.
                        if((UnityEngine.Random.value < outerRoomPriorityCurve.Evaluate(( i - roomBegin ) / (float)( numberOfRooms-roomBegin+1 )) || usingDualGrid) && outerOrigins.length > 0 || remainingOrigins.length == 0)
                        {
                            primeOriginIndex = UnityEngine.Random.Range(0,outerOrigins.length);
                            origin = (Vector4)outerOrigins[primeOriginIndex];
                            TypeAndPerimeterInGrid(floor, i, 3, (int)origin.x, (int)origin.y, (int)origin.z, (int)origin.w);
                            floor.rooms[i] = GenerateNewRoom(floor, (int)origin.x, (int)origin.y, (int)origin.z, (int)origin.w, i, worldParameters);
                            outerOrigins.RemoveAt(primeOriginIndex);
                        }
                        else
                        {
                            primeOriginIndex = UnityEngine.Random.Range(0,remainingOrigins.length);
                            origin = (Vector4)remainingOrigins[primeOriginIndex];
                            TypeAndPerimeterInGrid(floor, i, 3, (int)origin.x, (int)origin.y, (int)origin.z, (int)origin.w);
                            floor.rooms[i] = GenerateNewRoom(floor, (int)origin.x, (int)origin.y, (int)origin.z, (int)origin.w, i, worldParameters);
                            remainingOrigins.RemoveAt(primeOriginIndex);
                        }
                    }
                }
                else
                {
                    // The big room asks for a 5 by 5 slot; other rooms pass -1,-1 rather than a
                    // required size.
                    if(bigRoom)
                    {
                        properOrigin = MakeProperOrigin(floor, worldParameters, 5,5,false);
                        print("Forced big room at ["+properOrigin[0]+","+properOrigin[1]+"]");
                    }
                    else
                    {
                        properOrigin = MakeProperOrigin(floor, worldParameters, -1,-1,false);
                    }

                    // When no slot is found, the room count is cut to the rooms tried so far and
                    // placement stops. The slots left in floor.rooms stay unfilled.
                    if(properOrigin[0] == -1)
                    {
                        print("Can't find room slot");
                        numberOfRooms = i - roomBegin + 1;
                        break;
                    }

                    if(bigRoom)
                    {
                        roomSize = new int[2];
                        roomSize[0] = 5;
                        roomSize[1] = 5;
                    }
                    else
                    {
                        roomSize = RandomSize(worldParameters);
                    }
                    newValue = new int[2];
                    newValue[0] = roomSize[0];
                    newValue[1] = roomSize[1];
                    // The random size is trimmed by checking the rectangle every second cell from
                    // the origin. A hit in the first row clips the width to x - origin - 1; a hit
                    // in a later row clips the height to y - origin - 1.
                    for(x=properOrigin[0]; x<properOrigin[0]+roomSize[0]; x+=2)
                    {
                        for(y=properOrigin[1]; y<properOrigin[1]+roomSize[1]; y+=2)
                        {
                            if(x<=worldParameters.floorSizeX-2 && y<=worldParameters.floorSizeY-2)
                            {
                                // A cell counts as occupied when it or its diagonal neighbour at
                                // (x-1, y-1) is non-zero.
                                if(floor.grid[x, y]!=0 || floor.grid[x-1, y-1]!=0)
                                {
                                    if(y==properOrigin[1])
                                    {
                                        if(newValue[0] > x-2-properOrigin[0]+1)
                                        {
                                            newValue[0] = x-2-properOrigin[0]+1;
                                        }
                                    }
                                    else
                                    {
                                        if(newValue[1] > y-2-properOrigin[1]+1)
                                        {
                                            newValue[1] = y-2-properOrigin[1]+1;
                                            // If a clipped height would be 1, the room is kept 3
                                            // high and narrowed instead. Example: origin (5,5),
                                            // size 7 by 7, occupied cell (9,7): height would be
                                            // 7-5-1 = 1, so it becomes 3, width becomes 9-5-1 = 3,
                                            // roomSize[0] = 3 ends the x loop, and the result is 3
                                            // by 3.
                                            if(newValue[1]==1)
                                            {
                                                newValue[1] = 3;
                                                if(newValue[0] > x-2-properOrigin[0]+1)
                                                {
                                                    newValue[0] = x-2-properOrigin[0]+1;
                                                }
                                                roomSize[0] = x-2-properOrigin[0]+1;
                                                x-=2;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Past the last usable cell, floorSize - 2, the same clipping
                                // applies. Example: floorSizeX 41 and origin x 35 with width 7: at
                                // x = 41 the width becomes 41-35-1 = 5, covering cells 35 to 39.
                                if(x>worldParameters.floorSizeX-2)
                                {
                                    if(newValue[0] > x-2-properOrigin[0]+1)
                                    {
                                        newValue[0] = x-2-properOrigin[0]+1;
                                    }
                                }
                                else
                                {
                                    if(y>worldParameters.floorSizeY-2)
                                    {
                                        if(newValue[1] > y-2-properOrigin[1]+1)
                                        {
                                            newValue[1] = y-2-properOrigin[1]+1;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // If either side ends up at 1 or less, both sides are reset to 3, which also
                    // undoes a forced 5 by 5 big room.
                    if(newValue[0]<=1 || newValue[1]<=1)
                    {
                        newValue[0] = 3;
                        newValue[1] = 3;
                        if(bigRoom)
                            print("Forced big room size set to 3 because reasons.");
                    }
                    roomSize[0] = newValue[0];
                    roomSize[1] = newValue[1];
                    TypeAndPerimeterInGrid(floor, i, 3, properOrigin[0], properOrigin[1], roomSize[0], roomSize[1]);
                    floor.rooms[i] = GenerateNewRoom(floor, properOrigin[0], properOrigin[1], roomSize[0], roomSize[1], i, worldParameters);
                    // Only one room per attempt can be the forced big room.
                    bigRoom = false;
                }
            }
            // Corridors are grown from every odd cell that is not inside an ordinary room (3) or a
            // fixed room (10). The dual grid flag for that cell is passed on.
            for(x=1; x<worldParameters.floorSizeX-1; x+=2)
            {
                for(y=1; y<worldParameters.floorSizeY-1; y+=2)
                {
                    if(floor.grid[x, y] != 3 && floor.grid[x, y] != 10)
                        GenerateCorridor(floor, worldParameters, x, y, -123, dualGrid[x, y]);
                }
            }
            globalGameControls.IncLoadingDots();
            auxGrid = new int[floor.grid.GetLength(0), floor.grid.GetLength(1)];	//Reset aux grid;
            GenerateEntrances(floor, worldParameters);
            RemoveDeadEnds(floor, worldParameters);
            PaintCorridorSystems(floor);
            PerimeterCheckGrid(floor, worldParameters);
            GenerateAllRoomLights(floor, worldParameters.lightsPerSquare);
            globalGameControls.IncLoadingDots();
            // The list is created empty on every attempt and filled by SetDeadEnds, so the quest
            // face choice below sees only this layout's dead ends. Entries are Vector3 with the
            // orientation in z.
            floor.deadEnds = new Array();
            SetDeadEnds(floor, worldParameters);
            if(currentIsQuestFaceFloor)
            {
                floor.questAndState = new Vector2(0, 1);
                if(floor.deadEnds.length>0)
                {
                    primeOriginIndex = UnityEngine.Random.Range(0, floor.deadEnds.length);
                    currentQuestFacePosition = (Vector3)floor.deadEnds[primeOriginIndex];
                    Vector2 ovQuestFace = OrientationIncsVector2((int)currentQuestFacePosition.z);
                    // If the cell one step in the dead end's orientation is an entrance, the next
                    // dead end in the list is used, wrapping around: 3 of 4 moves to (3+1)%4 = 0.
                    // With a single dead end, the quest face is rotated instead.
                    if(EntranceHere((int)(currentQuestFacePosition.x+ovQuestFace.x), (int)(currentQuestFacePosition.y+ovQuestFace.y), floor))
                    {
                        if(floor.deadEnds.length>1)
                        {
                            currentQuestFacePosition = (Vector3)floor.deadEnds[(primeOriginIndex + 1) % floor.deadEnds.length];
                        }
                        else
                        {
                            RotateQuestFaceIfNeedBe(floor, (int)currentQuestFacePosition.z);
                        }
                    }
                }
                else
                {
                    // Without dead ends, the -1 position and a null questFaceWOI mean no quest
                    // face is placed.
                    currentQuestFacePosition = new Vector3(-1, -1, -1);
                    questFaceWOI = null;
                }

            }
            floor.corridors = SetCorridorsBySystems(floor);
            SetAdjacentRoomsForRooms(floor);
            PaintRoomSystems(floor);
            MakeWindows(floor);
            floor.secretEntrance = new Vector3( -1, -1, -1 );
            retryBecauseExitNotReachable = false;
            exitNotInEnclave = false;
            retryBecauseUncreachables = false;
            secretEntranceIsQuestFacePos = false;
            if( !floor.exitVerified )
            {
                if( !ExitReachable( floor, worldParameters ) )
                {
                    print("Exit may be in Enclave, checking...");
                    retryBecauseExitNotReachable = true;
                }
                unreachableCount = Unreachables(floor);
                if (unreachableCount > 0) {
                    connectedEnclaveToAnnex = ConnectedEnclave(floor, worldParameters);
                    if(!connectedEnclaveToAnnex)
                    {
                        print("Unreachable rooms and/or corridors, retrying.");
                        retryFloors = true;
                    }
                    else if(exitNotInEnclave)
                    {
                        print("Exit not reachable, retrying.");
                        retryFloors = true;
                    }
                }
                else
                {
                    floor.exitVerified = true;
                }
            }
            if(!retryFloors)
            {
                RemoveRedundantEntrancesFromAllRooms(floor);
                AddObjectsAndEnemiesToAllRooms(floor, worldParameters);
                SetNoRailGrid(floor);
                if(floor.typeIndex==2)
                {
                    if(!CheckLibraryRoundCornersStillWork(floor))
                    {
                        rerollFloorGlobal = true;
                    }
                }
                MakeRandomUpperCorridors(floor);
                if(floor.typeIndex==1)
                {
                    CreateSpikeRows(floor);
                }
                AddObjectsAndEnemiesToAllCorridors(floor, worldParameters);
                // A pending secret entrance stored by earlier steps is applied now. A w of 0 also
                // writes 4 into that grid cell.
                if(setSecretEntranceLater.w >= 0)
                {
                    SetSecretEntrance( floor, new Vector3( setSecretEntranceLater.x, setSecretEntranceLater.y, setSecretEntranceLater.z ) );
                    if(setSecretEntranceLater.w==0)
                    {
                        floor.grid[ (int)setSecretEntranceLater.x, (int)setSecretEntranceLater.y ] = 4;
                    }
                }
                // The spike setup always needs a secret switch. SetSecretSwitch is given a -1
                // position here rather than an annexed entrance position.
                if(makeSpikesRoomSystemConditions)
                {
                    secretSwitchInUse = true;
                }
                if(secretSwitchInUse)
                {
                    if(!SetSecretSwitch(floor, new Vector3(-1, -1, -1)))
                    {
                        retryFloors = true;
                        print("Could not set secretSwitch for extraordinary annexation. Retrying.");
                    }
                    else
                    {
                        print("SET SS _____________________________________________");
                    }
                }
            }
            else
            {
                print("Not adding objects and enemies because retrying.");
            }
            print("newFloor.exitLocked = "+floor.exitLocked);
            if(!retryFloors)
            {
                // An annexable enclave gets a secret entrance from AnnexEnclave (x of -1 means it
                // failed), then a secret switch and an extra chest. Any failure along the way, or
                // an entrance on the quest face tile, triggers a retry.
                if(connectedEnclaveToAnnex && !makeSpikesRoomSystemConditions)
                {
                    print("Connected enclave detected. Hasn't yet been annexed. Annexxing via secretEntrance.");
                    secretEntrancePos = AnnexEnclave(floor);
                    if(secretEntrancePos.x != -1)
                    {
                        if(retryBecauseExitNotReachable)
                            exitNotInEnclave = ExitNotInEnclave(floor);
                        if(retryBecauseExitNotReachable)
                            print("Exit in enclave, take heed!");
                        if(SetSecretEntrance(floor, secretEntrancePos))
                        {
                            secretSwitchSet = SetSecretSwitch(floor, secretEntrancePos);
                            SetExtraChest(floor);
                            if(secretSwitchSet)
                            {
                                if(!secretEntranceIsQuestFacePos)
                                {
                                    floor.exitVerified = true;
                                    retryBecauseUncreachables = true;
                                }
                                else
                                {
                                    print("secretEntrancePos == questFacePos, retrying.");
                                    retryFloors = true;
                                }
                            }
                            else
                            {
                                print("Could not set secret switch, retrying.");
                                retryFloors = true;
                            }
                        }
                        else
                        {
                            print("There was a problem setting SecretEntrance, retrying.");
                            retryFloors = true;
                        }
                    }
                    else
                    {
                        print("Enclave not annexable, retrying.");
                        retryFloors = true;
                    }
                }
                else
                    floor.exitVerified = true;
            }
            bool madeArtificialEnclave = false;
            // A floor with no enclave, switch or secret entrance yet gets an artificial enclave,
            // or failing that a secret room. If neither can be made, the attempt is retried.
            if (!retryBecauseUncreachables && floor.exitVerified && !secretSwitchInUse && !retryFloors && floor.secretEntrance.x < 0)
            {
                madeArtificialEnclave = PossiblyCreateEnclave(floor);
                if (!madeArtificialEnclave)
                {
                    if (!PossiblyCreateSecretRoom(floor))
                    {
                        print("Could not set secret switch or couldn't find room for artificial enclave, retrying.");
                        retryFloors = true;
                    }
                }
            }
            copperKeyHolderIndex = -1;
            // A locked exit needs a key holder. A result of -1 means no room with enemies was
            // found, and the attempt is retried.
            if (floor.exitLocked)
            {
                if (!retryFloors)
                {
                    copperKeyHolderIndex = FindAndSetKeyHolder(floor);
                    if (copperKeyHolderIndex == -1)
                    {
                        print("No rooms with any enemies in them, retrying.");
                        retryFloors = true;
                    }
                }
                else
                    print("Not setting keyholder because retrying.");
            }
            if (!retryFloors)
            {
                n1 = 0;
                Vector3 ttcPos;
                // Entries are Vector3 positions with an extra value in z, which is passed on for
                // corridor tiles. Tiles holding 6 are cleared through the corridor list via
                // indexGrid; any other tile through the room list. Out-of-range positions are only
                // logged.
                while (n1 < tilesToClearInTheEnd.length)
                {
                    ttcPos = (Vector3)tilesToClearInTheEnd[n1];
                    print("tilesToClearInTheEnd[ttc].x,tilesToClearInTheEnd[ttc].y -> " + ttcPos.x + "," + ttcPos.y);
                    if(ttcPos.x >= 0 && ttcPos.x < floor.grid.GetLength(0) && ttcPos.y >= 0 && ttcPos.y < floor.grid.GetLength(1))
                    {
                        if(floor.grid[(int)ttcPos.x, (int)ttcPos.y] == 6)
                        {
                            ClearWOIsFromCorridorTile(floor, floor.corridors[floor.indexGrid[(int)ttcPos.x, (int)ttcPos.y]], ttcPos, ttcPos.z);
                        }
                        else
                        {
                            ClearWOIsFromRoomTile(floor.rooms[floor.indexGrid[(int)ttcPos.x, (int)ttcPos.y]], ttcPos, true);
                        }
                    }
                    else
                    {
                        print("TILE TO CLEAR OUT OF BOUNDS");
                    }
                    n1++;
                }
                print("currentCopperKeyAmount = " + currentCopperKeyAmount);
                // Each copper key gets its own holder. The first failure forces a retry and stops
                // the loop, but the decorating calls that follow still run.
                for (n1 = 1; n1 <= currentCopperKeyAmount; n1++)
                {
                    copperKeyHolderIndex = FindAndSetCopperKeyHolder(floor, n1);
                    if (copperKeyHolderIndex < 0)
                    {
                        print("Could not find proper room for CopperKeyHolder, retrying.");
                        retryFloors = true;
                        break;
                    }
                }
                FillNeededPowerWOIPos(floor);
                FillOptionalPowerWOIPos(floor);
                CreateGutters(floor);
                PutLightOnQuestFaceTileIfAlone(floor);
                MakeAlcoveStatues(floor);
                MakeMagicMosses(floor);
                MakeAdditionalPaintings(floor);

            }
            // The save console and item hatch are each placed and checked on their own, so both
            // failures get logged. The still apparatus is optional and never causes a retry.
            if (floor.exitVerified)
            {
                print("SETTING SAVE CONSOLE");
                if (!SetSaveConsolePos(floor))
                {
                    print("Could not set SaveConsole, lol, retrying...");
                    retryFloors = true;
                }
                if (!SetItemHatchPos(floor))
                {
                    print("Could not set ItemHatch, retrying...");
                    retryFloors = true;
                }
                MaybeSetStillApparatus(floor);
            }
            // Retrying just extends the loop by one attempt, up to maxGenRtr. When the cap is
            // reached, the loop ends with the failed floor.
            if (retryFloors || rerollFloorGlobal)
                if (attempt < maxGenRtr)
                    genRtr++;
            // This is assigned on every attempt, so after the loop it holds the floor from the
            // last attempt run.
            generatedFloor = floor;
            UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;
            print("Enemy markers added = " + nMEMarkersAdded + " --------------------------------------------------------------");
        }
    }
}
