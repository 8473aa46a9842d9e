/*
 * Builds a study room's scenery and hangs a floor's paintings, all driven by values stored on the
 * Floor and Room objects. ConstructStudy reads the room's first auxArray entry to choose between a
 * ceiling and roof flats, and between an inner room and a pulpit. ConstructStudyPulpit places the
 * pulpit, an optional extra piece, and then the room's exit pieces from the second auxArray entry.
 * The exit pieces are doors, secret passages and lowered floor tiles, and in one case an upper
 * passage through ConstructUpperPassage. Every instantiated object is parented under
 * roomArchitecture, and exit tiles are written to mapTilesAux. The auxArray entries are read
 * through Boo runtime dynamic indexing and operators, so their element types are resolved only at
 * run time.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
public partial class WorldFunctions : MonoBehaviour
{
    /// <summary>
    /// Both choices read room.auxArray[0], which is read with dynamic indexing, so it must hold at
    /// least 12 indexable values. The ceiling and the interior are decided independently, and
    /// exactly one builder runs for each.
    /// </summary>
    public virtual void ConstructStudy(Floor floor, Room room)
    {
        // A ceiling is built when element 3 is 0 or element 11 is 1, and roof flats are built in
        // every other case. For example, element 3 = 2 with element 11 = 0 gives roof flats and an
        // inner room, while element 11 = 1 always gives a ceiling and a pulpit.
        if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] {
                    3
                }), 0) || RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] {
                    11
                }), 1))
            ConstructStudyCeiling(floor, room);
        else
            ConstructRoofFlats(floor, room);
        // Element 11 decides the interior: 0 builds the inner room, and any other value, including
        // a non-numeric one, builds the pulpit.
        if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] {
                    11
                }), 0))
            ConstructStudyInnerRoom(floor, room);
        else
            ConstructStudyPulpit(floor, room);
    }

    /// <summary>
    /// Places the pulpit and its optional extra piece from room.auxArray[0], then builds exactly
    /// one exit variant selected by room.auxArray[1] element 1. Every object created here is
    /// parented under roomArchitecture.
    /// </summary>
    public virtual void ConstructStudyPulpit(Floor floor, Room room)
    {
        UnityEngine.GameObject aux = null;
        UnityEngine.Vector3 modelPos;
        modelPos = default(UnityEngine.Vector3);
        UnityEngine.Quaternion modelRot;
        modelRot = default(UnityEngine.Quaternion);
        UnityEngine.GameObject prefabObject = null;
        // Elements 0 and 1 are unboxed as ints and passed to P together with 1. The optional piece
        // placed further down passes 0 instead.
        modelPos = this.P(RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] {
                    0
                })), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] {
                    1
                })), 1);
        // This rotation is kept only when element 3 is not 0 to 3; the cascade below overwrites it
        // in those cases.
        modelRot = UnityEngine.Quaternion.Euler(0, RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] {
                    2
                })), 0);
        object auxio = RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] {
                    3
                });
        // Element 3 picks one of four quarter turns, 0 to 0°, 1 to 90°, 2 to 180° and 3 to 270°.
        // Any other value leaves the free angle from element 2 in place, so element 3 = 5 with
        // element 2 = 45 keeps 45°.
        if (RuntimeServices.EqualityOperator(auxio, 0))
            modelRot = UnityEngine.Quaternion.identity;
        else if (RuntimeServices.EqualityOperator(auxio, 1))
            modelRot = UnityEngine.Quaternion.Euler(0, 90, 0);
        else if (RuntimeServices.EqualityOperator(auxio, 2))
            modelRot = UnityEngine.Quaternion.Euler(0, 180, 0);
        else if (RuntimeServices.EqualityOperator(auxio, 3))
            modelRot = UnityEngine.Quaternion.Euler(0, 270, 0);
        // Non-negative element 3 selects prefab 14 of detail type 2, and a negative value selects
        // prefab 15. For example, element 3 = -1 keeps the element 2 angle and uses prefab 15.
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] {
                    3
                }), 0)))
            prefabObject = floor.type.roomDetailTypes[2].additionalPrefabs[14];
        else
            prefabObject = floor.type.roomDetailTypes[2].additionalPrefabs[15];
        // The prefab is instantiated at the computed position and rotation, and then moved under
        // roomArchitecture like every other piece.
        aux = (UnityEngine.GameObject) UnityEngine.Object.Instantiate((UnityEngine.Object) prefabObject, modelPos, modelRot);
        aux.transform.parent = this.roomArchitecture;
        // Element 21 acts as a switch: a negative value skips the extra piece entirely. Elements
        // 21, 22 and 23 give its two P arguments and its Y angle.
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] {
                    21
                }), 0)))
        {
            prefabObject = room.detailType.additionalPrefabs[0];
            // This piece comes from the room's own detailType, not from floor.type, and passes 0
            // as P's third argument where the pulpit passes 1.
            modelPos = this.P(RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] {
                        21
                    })), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] {
                        22
                    })), 0);
            modelRot = UnityEngine.Quaternion.Euler(0, RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] {
                        23
                    })), 0);
            aux = (UnityEngine.GameObject) UnityEngine.Object.Instantiate((UnityEngine.Object) prefabObject, modelPos, modelRot);
            aux.transform.parent = this.roomArchitecture;
        }
        object auxo;
        UnityEngine.Vector3 auxPos;
        object auxi;
        UnityEngine.Vector3 auxPosI;
        object auxn;
        UnityEngine.Vector3 auxPosN;
        object auxs;
        UnityEngine.Vector3 auxPosS;
        object auxv;
        UnityEngine.Vector3 auxPosV;
        // room.auxArray[1] describes the exit: element 1 selects variant 0 to 3, elements 3 and 4
        // give the exit tile, and element 7 gives its base Y angle. Elements 5 and 6 are per-axis
        // steps used by variants 2 and 3. Each value is tested by its own if, so any other value
        // places no exit pieces.
        if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                    1
                }), 0))
        {
            // The exit tile is set to -1 in mapTilesAux before anything is placed. Variant 2 marks
            // only this first tile, not the second tile it also builds on.
            this.mapTilesAux[RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        3
                    })), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        4
                    }))] = -1;
            // Variant 0 places door prefab 5 and secret passage prefab 3 on the same tile, both
            // turned 180° from element 7. For example, element 7 = 90 gives 270°.
            prefabObject = floor.type.doorPrefabs[5];
            modelPos = this.P(RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        3
                    })), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        4
                    })), 1);
            modelRot = UnityEngine.Quaternion.Euler(0, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        7
                    }), 180)), 0);
            aux = (UnityEngine.GameObject) UnityEngine.Object.Instantiate((UnityEngine.Object) prefabObject, modelPos, modelRot);
            aux.transform.parent = this.roomArchitecture;
            // The rotation is rebuilt from the same formula, so it matches the door placed just
            // above.
            prefabObject = floor.type.secretPassagePrefabs[3];
            modelRot = UnityEngine.Quaternion.Euler(0, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        7
                    }), 180)), 0);
            aux = (UnityEngine.GameObject) UnityEngine.Object.Instantiate((UnityEngine.Object) prefabObject, modelPos, modelRot);
            aux.transform.parent = this.roomArchitecture;
            prefabObject = floor.type.floorPlane;
            // The floor plane is always laid flat with Euler(270, 180, 0) at the exit position,
            // whatever the exit's angle.
            aux = (UnityEngine.GameObject) UnityEngine.Object.Instantiate((UnityEngine.Object) prefabObject, modelPos, UnityEngine.Quaternion.Euler(270, 180, 0));
            aux.transform.parent = this.roomArchitecture;
            // The tile is dropped from its spawn height by half of boxSize minus 0.1. With boxSize
            // 4 and a spawn height of 2, the new y is 2 - (2 - 0.1) = 0.1. globalGameControls must
            // expose boxSize, because it is read by property name at run time.
            auxo = RuntimeServices.InvokeBinaryOperator("op_Subtraction", aux.transform.position.y, RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(this.globalGameControls, "boxSize"), 2), 0.1f));
            auxPos = aux.transform.position;
            float newY;
            auxPos.y = newY = RuntimeServices.UnboxSingle(auxo);
            UnityEngine.Vector3 newPosition;
            aux.transform.position = newPosition = auxPos;
        }
        // Variant 1 places door prefab 4 at the unrotated element 7 angle, lowers the floor tile,
        // and then builds an upper passage.
        if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                    1
                }), 1))
        {
            // The prefab is picked first, but it is not instantiated until the tile is marked and
            // the position and rotation are computed.
            prefabObject = floor.type.doorPrefabs[4];
            this.mapTilesAux[RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        3
                    })), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        4
                    }))] = -1;
            modelPos = this.P(RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        3
                    })), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        4
                    })), 1);
            modelRot = UnityEngine.Quaternion.Euler(0, RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        7
                    })), 0);
            aux = (UnityEngine.GameObject) UnityEngine.Object.Instantiate((UnityEngine.Object) prefabObject, modelPos, modelRot);
            aux.transform.parent = this.roomArchitecture;
            prefabObject = floor.type.floorPlane;
            aux = (UnityEngine.GameObject) UnityEngine.Object.Instantiate((UnityEngine.Object) prefabObject, modelPos, UnityEngine.Quaternion.Euler(270, 180, 0));
            aux.transform.parent = this.roomArchitecture;
            auxi = RuntimeServices.InvokeBinaryOperator("op_Subtraction", aux.transform.position.y, RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(this.globalGameControls, "boxSize"), 2), 0.1f));
            auxPosI = aux.transform.position;
            float newY;
            auxPosI.y = newY = RuntimeServices.UnboxSingle(auxi);
            UnityEngine.Vector3 newPosition;
            aux.transform.position = newPosition = auxPosI;
            // ConstructUpperPassage receives the exit tile (elements 3, 4), a second point
            // (elements 12, 13), the angle element 7 + 180 unboxed as int, elements 14 and 15, and
            // 1.
            this.ConstructUpperPassage(floor, new UnityEngine.Vector2(RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                                3
                            })), RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                                4
                            }))), new UnityEngine.Vector2(RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                                12
                            })), RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                                13
                            }))), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                                7
                            }), 180)), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                                14
                            })), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                                15
                            })), 1);
        }
        // Variant 2 spans two tiles: the exit tile and a second tile two steps along the element
        // 5/6 direction. Each tile gets a floor plane, and the doors are left out on whichever
        // tile equals floor.secretEntrance.
        if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                    1
                }), 2))
        {
            this.mapTilesAux[RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        3
                    })), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        4
                    }))] = -1;
            modelPos = this.P(RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        3
                    })), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        4
                    })), 1);
            modelRot = UnityEngine.Quaternion.Euler(0, RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        7
                    })), 0);
            // The empty branch means no door prefab 6 is placed on the secret entrance tile. The
            // secret passage and floor plane below are still placed there.
            if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        3
                    }), floor.secretEntrance.x) && RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        4
                    }), floor.secretEntrance.y))
            {
            }
            else
            {
                prefabObject = floor.type.doorPrefabs[6];
                aux = (UnityEngine.GameObject) UnityEngine.Object.Instantiate((UnityEngine.Object) prefabObject, modelPos, modelRot);
                aux.transform.parent = this.roomArchitecture;
            }

            // Secret passage prefab 2 uses the unrotated element 7 angle and is placed whether or
            // not the tile is the secret entrance.
            prefabObject = floor.type.secretPassagePrefabs[2];
            aux = (UnityEngine.GameObject) UnityEngine.Object.Instantiate((UnityEngine.Object) prefabObject, modelPos, modelRot);
            aux.transform.parent = this.roomArchitecture;
            prefabObject = floor.type.floorPlane;
            aux = (UnityEngine.GameObject) UnityEngine.Object.Instantiate((UnityEngine.Object) prefabObject, modelPos, UnityEngine.Quaternion.Euler(270, 180, 0));
            aux.transform.parent = this.roomArchitecture;
            auxn = RuntimeServices.InvokeBinaryOperator("op_Subtraction", aux.transform.position.y, RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(this.globalGameControls, "boxSize"), 2), 0.1f));
            auxPosN = aux.transform.position;
            float newY;
            auxPosN.y = newY = RuntimeServices.UnboxSingle(auxn);
            UnityEngine.Vector3 newPosition;
            aux.transform.position = newPosition = auxPosN;
            // The second tile is element 3 + 2 × element 5 and element 4 + 2 × element 6. For
            // example, tile (10, 4) with step (1, 0) gives (12, 4). The rotation that follows
            // faces it 180° from the first tile.
            modelPos = this.P(RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                                3
                            }), RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                                    5
                                }), 2))), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                                    4
                                }), RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                                        6
                                    }), 2))), 1);
            modelRot = UnityEngine.Quaternion.Euler(0, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        7
                    }), 180)), 0);
            // The secret entrance comparison repeats the same doubled offset that was used to
            // compute the second tile's position.
            if (RuntimeServices.EqualityOperator(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        3
                    }), RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                                5
                            }), 2)), floor.secretEntrance.x) && RuntimeServices.EqualityOperator(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        4
                    }), RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                                6
                            }), 2)), floor.secretEntrance.y))
            {
            }
            else
            {
                // The door prefab depends on the room found through indexGrid three steps out, not
                // two. From (10, 4) with step (1, 0) that is tile (13, 4). If that room's
                // auxArray[0] element 0 equals 0, door prefab 6 is used; otherwise door prefab 5
                // is used. That tile must lie inside indexGrid and map to a valid index in
                // floor.rooms.
                if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(floor.rooms[floor.indexGrid[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                                                3
                                            }), RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                                                        5
                                                    }), 3))), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                                                        4
                                                    }), RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                                                                6
                                                            }), 3)))]].auxArray[0], string.Empty, new object[] {
                                0
                            }), 0))
                    prefabObject = floor.type.doorPrefabs[6];
                else
                    prefabObject = floor.type.doorPrefabs[5];
                aux = (UnityEngine.GameObject) UnityEngine.Object.Instantiate((UnityEngine.Object) prefabObject, modelPos, modelRot);
                aux.transform.parent = this.roomArchitecture;
            }

            prefabObject = floor.type.floorPlane;
            aux = (UnityEngine.GameObject) UnityEngine.Object.Instantiate((UnityEngine.Object) prefabObject, modelPos, UnityEngine.Quaternion.Euler(270, 180, 0));
            aux.transform.parent = this.roomArchitecture;
            auxs = RuntimeServices.InvokeBinaryOperator("op_Subtraction", aux.transform.position.y, RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(this.globalGameControls, "boxSize"), 2), 0.1f));
            auxPosS = aux.transform.position;
            float otherNewY;
            auxPosS.y = otherNewY = RuntimeServices.UnboxSingle(auxs);
            UnityEngine.Vector3 otherNewPosition;
            aux.transform.position = otherNewPosition = auxPosS;
        }

        // Variant 3 stays on the exit tile. Unless that tile is the secret entrance, it places
        // secret passage prefab 3 and a door on the same tile at element 7 + 180°.
        if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                    1
                }), 3))
        {
            this.mapTilesAux[RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        3
                    })), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        4
                    }))] = -1;
            modelPos = this.P(RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        3
                    })), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        4
                    })), 1);
            // On the secret entrance tile both the passage and the door are skipped, and only the
            // lowered floor plane is placed.
            if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        3
                    }), floor.secretEntrance.x) && RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                        4
                    }), floor.secretEntrance.y))
            {
            }
            else
            {
                // The rotation is set only inside this branch, but the floor plane below uses its
                // own fixed rotation, so skipping the branch has no effect on the tile.
                prefabObject = floor.type.secretPassagePrefabs[3];
                modelRot = UnityEngine.Quaternion.Euler(0, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                            7
                        }), 180)), 0);
                aux = (UnityEngine.GameObject) UnityEngine.Object.Instantiate((UnityEngine.Object) prefabObject, modelPos, modelRot);
                aux.transform.parent = this.roomArchitecture;
                // The neighbour room is looked up one step away, at element 3 + element 5 and
                // element 4 + element 6. Its auxArray[0] element 0 equal to 0 gives door prefab 6,
                // and anything else gives door prefab 5.
                if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(floor.rooms[floor.indexGrid[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                                                3
                                            }), RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                                                5
                                            }))), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                                                        4
                                                    }), RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] {
                                                        6
                                                    })))]].auxArray[0], string.Empty, new object[] {
                                0
                            }), 0))
                    prefabObject = floor.type.doorPrefabs[6];
                else
                    prefabObject = floor.type.doorPrefabs[5];
                aux = (UnityEngine.GameObject) UnityEngine.Object.Instantiate((UnityEngine.Object) prefabObject, modelPos, modelRot);
                aux.transform.parent = this.roomArchitecture;
            }

            // As in the other variants, the floor plane is lowered by boxSize / 2 - 0.1 after
            // being spawned at the exit position.
            prefabObject = floor.type.floorPlane;
            aux = (UnityEngine.GameObject) UnityEngine.Object.Instantiate((UnityEngine.Object) prefabObject, modelPos, UnityEngine.Quaternion.Euler(270, 180, 0));
            aux.transform.parent = this.roomArchitecture;
            auxv = RuntimeServices.InvokeBinaryOperator("op_Subtraction", aux.transform.position.y, RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(this.globalGameControls, "boxSize"), 2), 0.1f));
            auxPosV = aux.transform.position;
            float newY;
            auxPosV.y = newY = RuntimeServices.UnboxSingle(auxv);
            UnityEngine.Vector3 newPosition;
            aux.transform.position = newPosition = auxPosV;
        }
    }

    /// <summary>
    /// Instantiates one painting prefab for each entry in currentPaintings, using the entry's
    /// worldPos, orientation and index properties. Those properties are read by name at run time.
    /// </summary>
    public virtual void ConstructAllPaintings(Floor floor)
    {
        // An empty list returns before any locals are set up. The loop below would also do nothing
        // in that case.
        if (this.currentPaintings.length == 0)
            return;
        UnityEngine.GameObject prefabObject = null;
        UnityEngine.Vector3 modelPos;
        modelPos = default(UnityEngine.Vector3);
        UnityEngine.Quaternion modelRot;
        modelRot = default(UnityEngine.Quaternion);
        UnityEngine.GameObject aux = null;
        for (int i = 0; i < this.currentPaintings.length; i++)
        {
            // worldPos is used directly as the world position, so no grid conversion through P
            // happens here.
            modelPos = (UnityEngine.Vector3) UnityRuntimeServices.GetProperty(this.currentPaintings[i], "worldPos");
            modelRot = UnityEngine.Quaternion.Euler(0, RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(this.currentPaintings[i], "orientation")), 0);
            // Painting prefabs start at slot 7 of roomDetailTypes[1].additionalPrefabs, so index 0
            // maps to slot 7 and index 2 to slot 9. The sum must stay inside the array.
            prefabObject = floor.type.roomDetailTypes[1].additionalPrefabs[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", 7, UnityRuntimeServices.GetProperty(this.currentPaintings[i], "index")))];
            aux = (UnityEngine.GameObject) UnityEngine.Object.Instantiate((UnityEngine.Object) prefabObject, modelPos, modelRot);
            // Paintings are parented under roomArchitecture along with the study pieces, so they
            // share that parent's transform and lifetime.
            aux.transform.parent = this.roomArchitecture;
        }

    }
}
