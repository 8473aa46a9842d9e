/*
 * Connects a study room to the rest of the floor and records that link in the room's auxiliary
 * arrays. CreateStudyPulpit tries three strategies in order, and each runs only when the earlier
 * ones found nothing. The first is an overpass found by TryOverpass, whose far room then gets a
 * library built in it. The second is a link to a nearby corridor whose walker fields match the
 * room's. The third is an upper passage found by TryUpperPassage. The chosen link is stamped into
 * the class-level upperGrid and noUpperWallGrid, its entrance and orientation go into
 * room.auxArray[1], and a room-side tile goes into room.auxArray[0]. On success the method also
 * records which room corner that tile sits in, may place a bed and adds paintings.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using UnityScript.Lang;

public partial class WorldFunctions : MonoBehaviour
{
    /// <summary>
    /// Returns true when any of the three strategies placed a link and false when all failed. A
    /// false result leaves room.auxArray[1] holding its -1 defaults, and nothing is written to the
    /// grids.
    /// </summary>
    public virtual bool CreateStudyPulpit(Floor floor, Room room)
    {
        // Later lines reach this new array as room.auxArray[1], so room.auxArray must hold exactly
        // one entry (index 0) before this call. With more entries, the pushes below would land in
        // whatever array already sits at index 1.
        room.auxArray.Push(new UnityScript.Lang.Array());
        // Nineteen pushes give slots 0 to 18, each starting at -1, so any slot the chosen strategy
        // does not write keeps -1.
        UnityRuntimeServices.Invoke(room.auxArray[1], "Push", new object[] {
            - 1
        }, typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(room.auxArray[1], "Push", new object[] {
            - 1
        }, typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(room.auxArray[1], "Push", new object[] {
            - 1
        }, typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(room.auxArray[1], "Push", new object[] {
            - 1
        }, typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(room.auxArray[1], "Push", new object[] {
            - 1
        }, typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(room.auxArray[1], "Push", new object[] {
            - 1
        }, typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(room.auxArray[1], "Push", new object[] {
            - 1
        }, typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(room.auxArray[1], "Push", new object[] {
            - 1
        }, typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(room.auxArray[1], "Push", new object[] {
            - 1
        }, typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(room.auxArray[1], "Push", new object[] {
            - 1
        }, typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(room.auxArray[1], "Push", new object[] {
            - 1
        }, typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(room.auxArray[1], "Push", new object[] {
            - 1
        }, typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(room.auxArray[1], "Push", new object[] {
            - 1
        }, typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(room.auxArray[1], "Push", new object[] {
            - 1
        }, typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(room.auxArray[1], "Push", new object[] {
            - 1
        }, typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(room.auxArray[1], "Push", new object[] {
            - 1
        }, typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(room.auxArray[1], "Push", new object[] {
            - 1
        }, typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(room.auxArray[1], "Push", new object[] {
            - 1
        }, typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(room.auxArray[1], "Push", new object[] {
            - 1
        }, typeof(UnityEngine.MonoBehaviour));
    
        int j;
        int tileX;
        int tileY;
        // Room-local grid, indexed by tile minus origin, that the edge probes consult at the room
        // tile just inside each edge. It is freshly allocated here, so every cell starts false.
        bool[,] hmap = new bool[room.sizeX, room.sizeY];
        Room room2;
        int[] dincs;
        // Set only by the overpass phase; while false it lets the corridor phase and then the
        // passage phase run.
        bool foundStructure = false;
        Vector4 corner = new Vector4();
        Vector2 offsetvec = new Vector2();
        UnityScript.Lang.Array foundCorners = new UnityScript.Lang.Array();
        UnityScript.Lang.Array foundOffsetvecs = new UnityScript.Lang.Array();
        tileX = room.originX;

        // Steps two tiles at a time along the low-y and high-y edges, so a room with originX 10
        // and sizeX 5 is probed at x = 10, 12 and 14.
        for (; tileX < (room.originX + room.sizeX); tileX += 2) {
            // The probe tile lies one row past the high-y edge, and the hmap index tileY - originY
            // - 1 equals sizeY - 1, the room's last row.
            tileY = room.originY + room.sizeY;
            
            if (!hmap[tileX - room.originX, tileY - room.originY - 1]) {
                // The (0, 1) arguments give the outward step. A negative x in the result means no
                // overpass from this tile, while a valid x is later used as an index into
                // floor.rooms.
                corner = TryOverpass(floor, room, room.arrayIndex, tileX, tileY, 0, 1, room.exitWalkerThrough, room.targetWalkerThrough);
                
                if (!(corner.x < 0)) {
                    // The returned w is overwritten with the orientation of the probed edge: 0 for
                    // +y, 180 for -y, 90 for +x and 270 for -x.
                    corner.w = 0;
                    
                    // Only results whose z is 0 become candidates; the probe tile goes into the
                    // parallel list at the same index.
                    if (corner.z == 0) {
                        ((UnityScript.Lang.Array)foundCorners).Push(corner);
                        ((UnityScript.Lang.Array)foundOffsetvecs).Push(new Vector2(tileX, tileY));
                    }
                }
            }
            
            // The probe tile is one row below originY, and the hmap index works out to row 0 of
            // the room.
            tileY = room.originY - 1;
            
            if (!hmap[tileX - room.originX, tileY - room.originY + 1]) {
                corner = TryOverpass(floor, room, room.arrayIndex, tileX, tileY, 0, -1, room.exitWalkerThrough, room.targetWalkerThrough);
                
                if (!(corner.x < 0)) {
                    corner.w = 180;
                    
                    if (corner.z == 0) {
                        ((UnityScript.Lang.Array)foundCorners).Push(corner);
                        ((UnityScript.Lang.Array)foundOffsetvecs).Push(new Vector2(tileX, tileY));
                    }
                }
            }
        }
        
        tileY = room.originY;

        // Same two-tile stepping down the high-x and low-x edges, with outward steps (1, 0) and
        // (-1, 0).
        for (; tileY < (room.originY + room.sizeY); tileY += 2) {
            tileX = room.originX + room.sizeX;
            
            if (!hmap[tileX - room.originX - 1, tileY - room.originY]) {
                corner = TryOverpass(floor, room, room.arrayIndex, tileX, tileY, 1, 0, room.exitWalkerThrough, room.targetWalkerThrough);
                               
               if (!(corner.x < 0)) {
                       corner.w = 90;
                                        
                       if (corner.z == 0) {
                           ((UnityScript.Lang.Array)foundCorners).Push(corner);
                           ((UnityScript.Lang.Array)foundOffsetvecs).Push(new Vector2(tileX, tileY));
                       }
                   }
            }
            
            tileX = room.originX - 1;
            
            if (!hmap[tileX - room.originX + 1, tileY - room.originY]) {
                corner = TryOverpass(floor, room, room.arrayIndex, tileX, tileY, -1, 0, room.exitWalkerThrough, room.targetWalkerThrough);
                
                if (!(corner.x < 0)) {
                    corner.w = 270;
                    
                    if (corner.z == 0) {
                        ((UnityScript.Lang.Array)foundCorners).Push(corner);
                        ((UnityScript.Lang.Array)foundOffsetvecs).Push(new Vector2(tileX, tileY));
                    }
                }
            }
        }
        
        // One random index j selects from both lists, which keeps each candidate paired with its
        // probe tile. Random.Range with int bounds excludes the upper bound, so j stays within the
        // lists.
        if (!foundStructure && ((int)((UnityScript.Lang.Array) foundCorners).length) > 0) {
            j = UnityEngine.Random.Range(0, ((UnityScript.Lang.Array)foundCorners).length);
            corner = (Vector4)((UnityScript.Lang.Array)foundCorners)[j];
            offsetvec = (Vector2)((UnityScript.Lang.Array)foundOffsetvecs)[j];
            foundStructure = true;
        }
        
        if (foundStructure) {
            // Slot 1 records corner.y plus 2 here, whereas the corridor phase writes 0 and the
            // passage phase writes 1.
            RuntimeServices.SetSlice((room.auxArray[1]),  string.Empty, new object[] {
                1, 
                corner.y + 2});
            // dincs is the per-axis step for the chosen orientation; slots 5 and 6 keep it, and
            // the grid stamping below walks along it.
            dincs = OrientationIncs((int)corner.w);
            
            RuntimeServices.SetSlice((room.auxArray[1]),  string.Empty, new object[] {
                3, 
                offsetvec.x});
            
            RuntimeServices.SetSlice((room.auxArray[1]),  string.Empty, new object[] {
                4, 
                offsetvec.y});
            
            RuntimeServices.SetSlice((room.auxArray[1]),  string.Empty, new object[] {
                5, ((int[]) dincs)[0]});
            
            RuntimeServices.SetSlice((room.auxArray[1]),  string.Empty, new object[] {
                6, ((int[]) dincs)[1]});
            
            RuntimeServices.SetSlice((room.auxArray[1]),  string.Empty, new object[] {
                7, 
                corner.w});
            // The room-side tile is the probe tile minus one step. For a room at origin (10, 10)
            // of size 4x4, a top probe at (12, 14) gives (12, 13) if OrientationIncs(0) returns
            // (0, 1), which is the room's top row.
            RuntimeServices.SetSlice((room.auxArray[0]),  string.Empty, new object[] {
                0, 
                offsetvec.x - ((int[]) dincs)[0]});
            
            RuntimeServices.SetSlice((room.auxArray[0]),  string.Empty, new object[] {
                1, 
                offsetvec.y - ((int[]) dincs)[1]});
            
            RuntimeServices.SetSlice((room.auxArray[0]),  string.Empty, new object[] {
                2, 
                corner.w});

            // Code 5 marks links stepping along y (dincs[0] is 0) and code 6 marks links along x,
            // on the probe tile and on the tile two steps out. The three tiles out from the edge
            // are then set to 1 in upperGrid.
            if (((int[]) dincs)[0] == 0) {
                (noUpperWallGrid)[(int)offsetvec.x, (int)offsetvec.y] = 5;
                
                (noUpperWallGrid)[(int)(offsetvec.x + (((int[]) dincs)[0] * 2)), (int)(offsetvec.y + (((int[]) dincs)[1] * 2))] = 5;
            }
            else {
                (noUpperWallGrid)[(int)offsetvec.x, (int)offsetvec.y] = 6;
            
                // On the x axis the far tile keeps its noUpperWallGrid value whenever floor.grid
                // holds 3 there.
                if ((int)(floor.grid)[(int)(offsetvec.x + (((int[]) dincs)[0] * 2)), (int)(offsetvec.y + (((int[]) dincs)[1] * 2))] != 3) {
                    (noUpperWallGrid)[(int)(offsetvec.x + (((int[]) dincs)[0] * 2)), (int)(offsetvec.y + (((int[]) dincs)[1] * 2))] = 6;
                }
            }
            
            (upperGrid)[(int)offsetvec.x, (int)offsetvec.y] = 1;
            (upperGrid)[(int)(offsetvec.x + ((int[]) dincs)[0]), (int)(offsetvec.y + ((int[]) dincs)[1])] = 1;
            (upperGrid)[(int)(offsetvec.x + (((int[]) dincs)[0] * 2)), (int)(offsetvec.y + (((int[]) dincs)[1] * 2))] = 1;
            // corner.x from TryOverpass indexes the room at the far end of the overpass.
            room2 = (Room)floor.rooms[(int)corner.x];
            InitializeLibrary(room2);
            
            // Slot 2 of the far room's auxArray[0] is written after InitializeLibrary and before
            // CreateLibrary, so CreateLibrary runs with the value 1 in place.
            RuntimeServices.SetSlice((room2.auxArray[0]),  string.Empty, new object[] {
                2, 
                1});
            CreateLibrary(floor, room2);
        }
        
        // The corridor phase that follows runs only when no overpass candidate was taken.
        bool foundExit = false;
        UnityScript.Lang.Array corridorsWithMatchingWalkers;
        Corridor corridor;
        int stepsize;

        if (!foundStructure) {
            corridorsWithMatchingWalkers = new UnityScript.Lang.Array();
            corridor = null;
            stepsize = 1;
            // Unlike the overpass scan, this one checks every tile along each edge.
            tileX = room.originX;
            
            for (; tileX < (room.originX + room.sizeX); tileX += stepsize) {
                // Corridor tiles are sought two rows past the edge, bounds-checked against the
                // grid height. Grid code 6 is treated as a corridor whose index comes from
                // indexGrid.
                tileY = room.originY + room.sizeY + 1;
                
                if ((tileY < (floor.grid).GetLength(1))) {
                    if ((int)(floor.grid)[tileX, tileY] == 6) {
                        
                        corridor = (Corridor)floor.corridors[((int) (floor.indexGrid)[tileX, tileY])];
                        
                        // A corridor qualifies only when both its exitWalkerThrough and its
                        // targetWalkerThrough equal the room's. The Vector4 stores the tile, a
                        // direction code (0 for +y, 2 for -y, 1 for +x, 3 for -x) and a w of 0.
                        if ((corridor.exitWalkerThrough == room.exitWalkerThrough && corridor.targetWalkerThrough == room.targetWalkerThrough)) {
                            ((UnityScript.Lang.Array)corridorsWithMatchingWalkers).Push(new Vector4(tileX, tileY, 0, 0));
                        }
                    }
                }
                
                // Requiring tileY > 0 keeps the index non-negative and also leaves row 0 unprobed.
                tileY = room.originY - 2;
                
                if (tileY > 0) {
                    if ((int)(floor.grid)[tileX, tileY] == 6) {
                        
                        corridor = (Corridor)floor.corridors[((int) (floor.indexGrid)[tileX, tileY])];
                        
                        if ((corridor.exitWalkerThrough == room.exitWalkerThrough && corridor.targetWalkerThrough == room.targetWalkerThrough)) {
                            ((UnityScript.Lang.Array)corridorsWithMatchingWalkers).Push(new Vector4(tileX, tileY, 2, 0));
                        }
                    }
                }
            }
            
            tileY = room.originY;

            // Same corridor search two columns past the high-x and low-x edges, using direction
            // codes 1 and 3.
            for (; tileY < (room.originY + room.sizeY); tileY += stepsize) {
                tileX = room.originX + room.sizeX + 1;
                
                if ((tileX < (floor.grid).GetLength(0))) {
                    if ((int)(floor.grid)[tileX, tileY] == 6) {
                        
                        corridor = (Corridor)floor.corridors[((int) (floor.indexGrid)[tileX, tileY])];
                        
                        if ((corridor.exitWalkerThrough == room.exitWalkerThrough && corridor.targetWalkerThrough == room.targetWalkerThrough)) {
                            ((UnityScript.Lang.Array)corridorsWithMatchingWalkers).Push(new Vector4(tileX, tileY, 1, 0));
                        }
                    }
                }
                
                // As with rows, tileX > 0 excludes column 0.
                tileX = room.originX - 2;
                
                if (tileX > 0) {
                    if ((int)(floor.grid)[tileX, tileY] == 6) {
                        
                        corridor = (Corridor)floor.corridors[((int) (floor.indexGrid)[tileX, tileY])];
                        
                        if ((corridor.exitWalkerThrough == room.exitWalkerThrough && corridor.targetWalkerThrough == room.targetWalkerThrough)) {
                            ((UnityScript.Lang.Array)corridorsWithMatchingWalkers).Push(new Vector4(tileX, tileY, 3, 0));
                        }
                    }
                }
            }
            
            Vector4 target = new Vector4();
            
            if (!foundExit) {
                // Each pass either breaks on success or removes the tried candidate, so the loop
                // ends after at most one pass per candidate.
                while (((int)((UnityScript.Lang.Array) corridorsWithMatchingWalkers).length) > 0 && !foundExit) {
                    j = UnityEngine.Random.Range(0, ((UnityScript.Lang.Array)corridorsWithMatchingWalkers).length);
                    target = (Vector4)((UnityScript.Lang.Array)corridorsWithMatchingWalkers)[j];
                    // DirectionIncs turns the stored direction code into a step; parseInt
                    // truncates the float z back to an int.
                    dincs = DirectionIncs(UnityBuiltins.parseInt(target.z));

                    // The corridor tile minus two steps is the room's edge tile, converted to
                    // room-local indices for hmap.
                    if (!hmap[(int)(target.x - (((int[]) dincs)[0] * 2) - room.originX), (int)(target.y - (((int[]) dincs)[1] * 2) - room.originY)]) {
                        
                        // A corridor tile already marked 1 in groundLevelGrid is accepted without
                        // building anything.
                        if ((int)(groundLevelGrid)[(int)target.x, (int)target.y] == 1) {
                            foundExit = true;
                            break;
                        }
                        
                        else {
                            // Otherwise an upper corridor is attempted facing back toward the
                            // room, with direction (dir + 2) % 4; for example, code 3 becomes 1. A
                            // failed build drops the candidate.
                            if (CreateUpperCorridor(floor, (int)target.x, (int)target.y, ((UnityBuiltins.parseInt(target.z) + 2) % 4))) {
                                foundExit = true;
                                break;
                            }
                            else {
                                ((UnityScript.Lang.Array)corridorsWithMatchingWalkers).RemoveAt(j);
                            }
                        }
                    } else {
                        ((UnityScript.Lang.Array)corridorsWithMatchingWalkers).RemoveAt(j);
                    }
                }
            }
            
            if (foundExit) {

                // Slot 1 is 0 for a corridor link.
                RuntimeServices.SetSlice((room.auxArray[1]),  string.Empty, new object[] {
                    1, 
                    0});
                
                dincs = DirectionIncs(UnityBuiltins.parseInt(target.z));

                // Slots 3 and 4 hold the tile between corridor and room. For a corridor at (12,
                // 15) with code 0, this is (12, 14) if DirectionIncs(0) returns (0, 1).
                RuntimeServices.SetSlice((room.auxArray[1]),  string.Empty, new object[] {
                    3, 
                    target.x - ((int[]) dincs)[0]});
                
                RuntimeServices.SetSlice((room.auxArray[1]),  string.Empty, new object[] {
                    4, 
                    target.y - ((int[]) dincs)[1]});
                
                // DirectionToOrientation maps the direction code onto the same degree scale as the
                // other phases.
                RuntimeServices.SetSlice((room.auxArray[1]),  string.Empty, new object[] {
                    7, 
					DirectionToOrientation(UnityBuiltins.parseInt(target.z))});
                (upperGrid)[(int)(target.x - ((int[]) dincs)[0]), (int)(target.y - ((int[]) dincs)[1])] = 1;
                
                // Slots 0 and 1 of auxArray[0] are two steps back from the corridor, which is the
                // room's edge tile.
                RuntimeServices.SetSlice((room.auxArray[0]),  string.Empty, new object[] {
                    0, 
                    target.x - (((int[]) dincs)[0] * 2)});
                
                RuntimeServices.SetSlice((room.auxArray[0]),  string.Empty, new object[] {
                    1, 
                    target.y - (((int[]) dincs)[1] * 2)});
                
                // The orientation is copied from auxArray[1] slot 7, so both arrays agree.
                RuntimeServices.SetSlice((room.auxArray[0]),  string.Empty, new object[] {
                    2, 
					RuntimeServices.GetSlice((room.auxArray[1]),  string.Empty, new object[] {
						7})});
                
				// The in-between tile gets wall code 5 for a link along y and 6 for a link along
				// x, as in the overpass phase.
				if (((int[]) dincs)[0] == 0) {
                    (noUpperWallGrid)[(int)(target.x - ((int[]) dincs)[0]), (int)(target.y - ((int[]) dincs)[1])] = 5;
                }
                
                else {
                    (noUpperWallGrid)[(int)(target.x - ((int[]) dincs)[0]), (int)(target.y - ((int[]) dincs)[1])] = 6;
                }
                
                // A nonzero w stores w minus 1 in slot 11, sets currentSecretEntranceZ and records
                // a secret entrance on the floor.
                if (target.w != 0) {
                                        
                    RuntimeServices.SetSlice((room.auxArray[1]),  string.Empty, new object[] {
                        11, 
                        target.w - 1});
                    
                    currentSecretEntranceZ = 1;

                    if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice((room.auxArray[1]),  string.Empty, new object[] {
                        11}), 1)) {
                        // Mathf.Repeat wraps the turned orientation into [0, 360), so 270 plus 180
                        // gives 450, which becomes 90.
                        floor.secretEntrance = new Vector3(offsetvec.x, offsetvec.y, Mathf.Repeat(corner.w + 180, (float)360));
                    }
                    
                    else {
                        floor.secretEntrance = new Vector3(offsetvec.x, offsetvec.y, corner.w);
                    }
                    
                }
                
                // Positions are compared after parseInt truncation. A quest face on the corridor
                // tile is turned to face the opposite way from slot 7, for example 90 becomes (90
                // + 180) % 360 = 270.
                if (UnityBuiltins.parseInt(currentQuestFacePosition.x) == UnityBuiltins.parseInt(target.x) && UnityBuiltins.parseInt(currentQuestFacePosition.y) == UnityBuiltins.parseInt(target.y)) {
					RotateQuestFaceIfNeedBe(floor, RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Modulus", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice((room.auxArray[1]),  string.Empty, new object[] {
                        7}), 180), 360)));
                }

            }
        }
        
        // The passage phase that follows runs only when neither of the first two phases succeeded.
        bool foundPulpit = false;
        if (!foundStructure) {
            if (!foundExit) {
                // ancGrid is reset to all false, sized like floor.grid, before the TryUpperPassage
                // probes.
                ancGrid = new bool[(floor.grid).GetLength(0), (floor.grid).GetLength(1)];
                Vector4 corner2 = new Vector4();
                UnityScript.Lang.Array foundCorners2 = new UnityScript.Lang.Array();
                UnityScript.Lang.Array foundOffsetvecs2 = new UnityScript.Lang.Array();
				Vector3 offsetvec2 = new Vector3();
                
                tileX = room.originX;
                
                // The passage search checks every tile just outside each edge, one tile out,
                // whereas the corridor search looked two tiles out.
                for (; tileX < (room.originX + room.sizeX); tileX++) {
                    tileY = room.originY + room.sizeY;
                    // Probes past the grid's far edge are skipped.
                    if ((tileY < (floor.grid).GetLength(1))) {
                        if (!hmap[tileX - room.originX, tileY - 1 - room.originY]) {
                            // A negative x in the result means no passage. The offset Vector3
                            // keeps the probe tile with the orientation (0, 180, 90 or 270) in z.
                            corner2 = TryUpperPassage(floor, tileX, tileY, 1, room.exitWalkerThrough, room.targetWalkerThrough, false);
                            if (!(corner2.x < 0)) {
                                ((UnityScript.Lang.Array)foundCorners2).Push(corner2);
                                ((UnityScript.Lang.Array)foundOffsetvecs2).Push(new Vector3(tileX, tileY, 0));
                            }
                        }
                    }
                    
                    tileY = room.originY - 1;
                    
                    // As before, tileY > 0 skips row 0 and negative rows.
                    if (tileY > 0) {
                        if (!hmap[tileX - room.originX, tileY + 1 - room.originY]) {
                            corner2 = TryUpperPassage(floor, tileX, tileY, 1, room.exitWalkerThrough, room.targetWalkerThrough, false);
                            if (!(corner2.x < 0)) {
                                ((UnityScript.Lang.Array)foundCorners2).Push(corner2);
                                ((UnityScript.Lang.Array)foundOffsetvecs2).Push(new Vector3(tileX, tileY, 180));
                            }
                        }
                    }
                }
                tileY = room.originY;

                for (; tileY < (room.originY + room.sizeY); tileY++) {
                    tileX = room.originX + room.sizeX;
                    
                    if ((tileX < (floor.grid).GetLength(0))) {
                        if (!hmap[tileX - 1 - room.originX, tileY - room.originY]) {
                            // The high-x edge is probed only while tileX stays inside the grid
                            // width.
                            corner2 = TryUpperPassage(floor, tileX, tileY, 1, room.exitWalkerThrough, room.targetWalkerThrough, false);
                            if (!(corner2.x < 0)) {
                                ((UnityScript.Lang.Array)foundCorners2).Push(corner2);
                                ((UnityScript.Lang.Array)foundOffsetvecs2).Push(new Vector3(tileX, tileY, 90));
                            }
                        }
                    }
                    
                    tileX = room.originX - 1;

                    if (tileX > 0) {
                        if (!hmap[tileX + 1 - room.originX, tileY - room.originY]) {
                            corner2 = TryUpperPassage(floor, tileX, tileY, 1, room.exitWalkerThrough, room.targetWalkerThrough, false);
                            if (!(corner2.x < 0)) {
                                ((UnityScript.Lang.Array)foundCorners2).Push(corner2);
                                ((UnityScript.Lang.Array)foundOffsetvecs2).Push(new Vector3(tileX, tileY, 270));
                            }
                        }
                    }
                }
                
                // One random index picks a passage and its matching probe tile.
                if (!foundPulpit && ((int)((UnityScript.Lang.Array) foundCorners2).length) > 0) {
                    j = UnityEngine.Random.Range(0, ((UnityScript.Lang.Array)foundCorners2).length);
                    corner2 = (Vector4)((UnityScript.Lang.Array)foundCorners2)[j];
                    foundPulpit = true;
                    offsetvec2 = (Vector3)((UnityScript.Lang.Array)foundOffsetvecs2)[j];
                }
                
                if (foundPulpit) {
                    // Slots 12 to 15 keep the x, y, z and w components of the chosen passage
                    // result.
                    RuntimeServices.SetSlice((room.auxArray[1]),  string.Empty, new object[] {
                        12, 
                        corner2.x});
                    RuntimeServices.SetSlice((room.auxArray[1]),  string.Empty, new object[] {
                        13, 
                        corner2.y});
                    RuntimeServices.SetSlice((room.auxArray[1]),  string.Empty, new object[] {
                        14, 
                        corner2.z});
                    RuntimeServices.SetSlice((room.auxArray[1]),  string.Empty, new object[] {
                        15, 
                        corner2.w});
                    // Slot 1 is 1 for a passage link.
                    RuntimeServices.SetSlice((room.auxArray[1]),  string.Empty, new object[] {
                        1, 
                        1});
                    RuntimeServices.SetSlice((room.auxArray[1]),  string.Empty, new object[] {
                        3, 
                        offsetvec2.x});
                    RuntimeServices.SetSlice((room.auxArray[1]),  string.Empty, new object[] {
                        4, 
                        offsetvec2.y});
                    // Here slot 5 holds the orientation, the same value as slot 7, rather than an
                    // x step.
                    RuntimeServices.SetSlice((room.auxArray[1]),  string.Empty, new object[] {
                        5, 
                        offsetvec2.z});
                    RuntimeServices.SetSlice((room.auxArray[1]),  string.Empty, new object[] {
                        7, 
                        offsetvec2.z});
                    // The room-side tile is again the probe tile minus one OrientationIncs step.
                    dincs = OrientationIncs((int)offsetvec2.z);
                    RuntimeServices.SetSlice((room.auxArray[0]),  string.Empty, new object[] {
                        0, 
                        offsetvec2.x - ((int[]) dincs)[0]});
                    RuntimeServices.SetSlice((room.auxArray[0]),  string.Empty, new object[] {
                        1, 
                        offsetvec2.y - ((int[]) dincs)[1]});
                    RuntimeServices.SetSlice((room.auxArray[0]),  string.Empty, new object[] {
                        2, 
                        offsetvec2.z});
                    
                    (upperGrid)[(int)offsetvec2.x, (int)offsetvec2.y] = 1;
                    
                    // parseInt truncates the float orientation. Orientations 0, 90, 180 and 270
                    // map to wall codes 3, 4, 1 and 2; any other value leaves noUpperWallGrid
                    // unchanged.
                    int offsetintegervalue = UnityBuiltins.parseInt(offsetvec2.z);
                    if (offsetintegervalue == 0) {
                        (noUpperWallGrid)[(int)offsetvec2.x, (int)offsetvec2.y] = 3;
                    }
                    else {
                        if (offsetintegervalue == 90) {
                            (noUpperWallGrid)[(int)offsetvec2.x, (int)offsetvec2.y] = 4;
                        }
                        else {
                            if (offsetintegervalue == 180) {
                                (noUpperWallGrid)[(int)offsetvec2.x, (int)offsetvec2.y] = 1;
                            }
                            else {
                                if (offsetintegervalue == 270) {
                                    (noUpperWallGrid)[(int)offsetvec2.x, (int)offsetvec2.y] = 2;
                                }
                            }
                        }
                    }
                   
                    
                    // The target is the tile one step beyond the passage end, in the direction of
                    // corner2.z wrapped into [0, 360); for example, -90 wraps to 270.
                    Vector2 pathClearingTargetTile = new Vector2(corner2.x + ((int[]) OrientationIncs((int)Mathf.Repeat(corner2.z, 360)))[0], corner2.y + ((int[]) OrientationIncs((int)Mathf.Repeat(corner2.z, 360)))[1]);
                    

                    // The target faces opposite to slot 14, so 270 gives 450, which wraps to 90.
                    // The tile and orientation are queued in tilesToClearInTheEnd.
                    int pathClearingTargetOrientation = (int)Mathf.Repeat(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice((room.auxArray[1]),  string.Empty, new object[] {
                        14}), 180)), (float)360);
                    
                    ((UnityScript.Lang.Array)tilesToClearInTheEnd).Push(new Vector3(pathClearingTargetTile.x, pathClearingTargetTile.y, pathClearingTargetOrientation));
                    // upperGrid is set to 1 along the line from the entrance (slots 3 and 4) to
                    // the passage end (slots 12 and 13), with the values read back from
                    // auxArray[1] and unboxed to int.
                    SetUpperGridLine(RuntimeServices.UnboxInt32(RuntimeServices.GetSlice((room.auxArray[1]),  string.Empty, new object[] {
                        3})), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice((room.auxArray[1]),  string.Empty, new object[] {
                        4})), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice((room.auxArray[1]),  string.Empty, new object[] {
                        12})), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice((room.auxArray[1]),  string.Empty, new object[] {
                        13})), 1);
                    
                    // These log the study's origin, its entrance and the passage result.
                    MonoBehaviour.print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("STUDY with origin [", room.originX), ","), room.originY), "] has upperPassage to Pulpit"));
                    MonoBehaviour.print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("entrance is ", offsetvec2), " , upperPassage is "), corner2));
                    
                    
                    
                    // A quest face standing on the path-clearing tile is rotated to that tile's
                    // orientation.
                    if (currentQuestFacePosition.x == pathClearingTargetTile.x && currentQuestFacePosition.y == pathClearingTargetTile.y) {
						RotateQuestFaceIfNeedBe(floor, pathClearingTargetOrientation);
                    }
                }
            }
        }
        
        bool returnBool;
        // Reached only when all three phases failed.
        if (!foundPulpit && !foundStructure && !foundExit) {
            
            MonoBehaviour.print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("failed to create a Pulpit for STUDY with origin [", room.originX), ","), room.originY), "]"));
            returnBool = false;
        } else {
            
            // When the room-side tile is a room corner, slot 3 of auxArray[0] gets a code: (minX,
            // minY) gives 2, (minX, maxY) gives 3, (maxX, minY) gives 1 and (maxX, maxY) gives 0.
            // A non-corner tile leaves slot 3 unchanged. For origin (10, 10) and size 4x4, the
            // tile (13, 10) yields 1.
            if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice((room.auxArray[0]),  string.Empty, new object[] {
                0}), room.originX)) {
                if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice((room.auxArray[0]),  string.Empty, new object[] {
                    1}), room.originY)) {
                    RuntimeServices.SetSlice((room.auxArray[0]),  string.Empty, new object[] {
                        3, 
                        2});
                }
                
                else {
                    if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice((room.auxArray[0]),  string.Empty, new object[] {
                        1}), (room.originY + room.sizeY - 1))) {
                        RuntimeServices.SetSlice((room.auxArray[0]),  string.Empty, new object[] {
                            3, 
                            3});
                    }
                    
                }
                
            }
            else {
                if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice((room.auxArray[0]),  string.Empty, new object[] {
                    0}), (room.originX + room.sizeX - 1))) {
                    if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice((room.auxArray[0]),  string.Empty, new object[] {
                        1}), room.originY)) {
                        RuntimeServices.SetSlice((room.auxArray[0]),  string.Empty, new object[] {
                            3, 
                            1});
                    }
                    else {
                        if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice((room.auxArray[0]),  string.Empty, new object[] {
                            1}), (room.originY + room.sizeY - 1))) {
                            RuntimeServices.SetSlice((room.auxArray[0]),  string.Empty, new object[] {
                                3, 
                                0});
                        }
                        
                    }
                    
                }
                
            }
            
            // Slot 11 of auxArray[0] is set to 1 after every successful phase.
            RuntimeServices.SetSlice((room.auxArray[0]),  string.Empty, new object[] {
                11, 
                1});
            
            // Only rooms whose side lengths add up to more than 6 get a bed: 4x3 adds up to 7 and
            // qualifies, while 3x3 adds up to 6 and does not.
            if (room.sizeX + room.sizeY > 6) {
                // A new all-false miniMaze of room size is in place before GetStudyBedPosition
                // runs.
                room.miniMaze = (bool[,])new bool[room.sizeX, room.sizeY];
                Vector3 bedtarget = GetStudyBedPosition(floor, room);

                // The bed's x, y and z go into slots 21 to 23 of auxArray[0].
                RuntimeServices.SetSlice((room.auxArray[0]),  string.Empty, new object[] {
                    21, 
                    bedtarget.x});

                RuntimeServices.SetSlice((room.auxArray[0]),  string.Empty, new object[] {
                    22, 
                    bedtarget.y});

                RuntimeServices.SetSlice((room.auxArray[0]),  string.Empty, new object[] {
                    23, 
                    bedtarget.z});

                // A negative y skips marking; otherwise the bed tile is set to 88 in the
                // room-local objectGrid.
                if (bedtarget.y >= 0) {
                    (room.objectGrid)[(int)(bedtarget.x - room.originX), (int)(bedtarget.y - room.originY)] = 88;
                }
            }
            
            // Paintings are added only on the success path, just before returning true.
            AddStudyPaintings(room);
            returnBool = true;
        }
        
        return returnBool;
    }
}
