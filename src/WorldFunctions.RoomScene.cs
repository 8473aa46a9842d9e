/*
 * Builds the scene objects for one generated room from its stored data: a base object at the
 * room's middle, its lights, its world objects, bounds for living enemies, walls, challenge gates,
 * type-specific architecture, and secret-passage pieces on floors whose typeIndex is above 0.
 * ConstructRoom is the single entry point and works in a fixed order. Lights come first. Temporary
 * wall colliders are made next and stay in place while world objects are spawned and nudged free,
 * then enemy bounds are handled. For non-special rooms the colliders are removed before
 * RaiseRoomWalls. Results are written back onto the room's WorldObjectInstance and WorldNMEMarker
 * entries and into shared fields such as unspawnedMarkers and skullReloadStationsByRoom.
 */
using System;
using System.Linq;
using UnityEngine;

public partial class WorldFunctions : MonoBehaviour
{
    /// <summary>
    /// Each element of lightWOIs, worldObjectInstances and worldNMEMarkers is cast on access, so
    /// any other element type throws. Lights and world objects get their gameObject field set here,
    /// and later steps in this method (the AltarRoom case, the Library reparenting) read it back.
    /// </summary>
    public virtual void ConstructRoom(Floor floor, Room room)
    {
        //Create the baseGameObject for this room
        room.middlePosition = P(room.originX + (room.sizeX-1) / 2, room.originY + (room.sizeY-1) / 2, 0);

        // World objects and challenge gates spawned later are parented to this base, so destroying
        // baseGO removes them together; lights and secret-passage pieces are parented elsewhere.
        room.baseGO = (GameObject)Instantiate(emptyGO, room.middlePosition, Quaternion.identity);
        room.baseGO.name = "Room" + room.sizeX + "X" + room.sizeY + "_at_[" + room.originX + "," + room.originY + "]_type=" + room.type;
        room.baseGO.transform.parent = rooms;


        // pos and rot are reused by every stage below, and each stage assigns them before use.
        Vector3 pos = new Vector3();
        Quaternion rot = new Quaternion();


        GameObject newGO;

        // Cellar rooms skip this loop entirely, so their light entries get no gameObject here.
        if (room.detailType.architectureType != ArchitectureType.Cellar)
        {
            for (int i = 0; i < room.lightWOIs.length; i++)
            {
                //First, extrapolate the position and rotation from the WorldObjectInstance data stored in the room for the light
                pos = P((int)((WorldObjectInstance)room.lightWOIs[i]).position.x, (int)((WorldObjectInstance)room.lightWOIs[i]).position.y, 0);

                if (room.detailType.architectureType == ArchitectureType.CellBlock)
                {
                    // Rooms whose sizes add up to 10 use the fixed cellBlockLargeLightPosis table:
                    // its x and y are offsets from the room origin, with y going into world z, and
                    // its z is the yaw in degrees.
                    if (room.sizeX + room.sizeY == 10)
                    {
                        // Only the first two lights are placed; the one at index 2 receives an
                        // empty GameObject and the loop ends, leaving any later entries untouched.
                        if (i > 1)
                        {
                            ((WorldObjectInstance)room.lightWOIs[i]).gameObject = new GameObject();

                            break;
                        }

                        pos = P(room.originX, room.originY, 0) + new Vector3(cellBlockLargeLightPosis[i].x, 0, cellBlockLargeLightPosis[i].y);
                        rot = Quaternion.Euler(0, cellBlockLargeLightPosis[i].z, 0);
                    }
                    else
                    {
                        // Sizes adding up to 8 pick the W grid table when the room is wider than
                        // deep and the N table otherwise; any other size keeps the stored
                        // position. All three cases add cellBlockLightDisplacement and face 270
                        // degrees.
                        if (room.sizeX + room.sizeY == 8)
                        {
                            if (i > 1)
                            {
                                ((WorldObjectInstance)room.lightWOIs[i]).gameObject = new GameObject();

                                break;
                            }

                            if (room.sizeX > room.sizeY)
                                pos = P((int)(room.originX + cellBlockLongWLightGridPosis[i].x), (int)(room.originY + cellBlockLongWLightGridPosis[i].y), 0) + cellBlockLightDisplacement;
                            else
                                pos = P((int)(room.originX + cellBlockLongNLightGridPosis[i].x), (int)(room.originY + cellBlockLongNLightGridPosis[i].y), 0) + cellBlockLightDisplacement;
                        }
                        else
                            pos += cellBlockLightDisplacement;

                        rot = Quaternion.Euler(0, 270, 0);
                    }
                }
                else
                    rot = ((WorldObjectInstance)room.lightWOIs[i]).rotation;

                // With sizes adding up to 6, only the first light moves: up by 50 in the room at
                // annexedRoomIndex, otherwise back by 86.4 on z.
                if (room.detailType.architectureType == ArchitectureType.SpikesRoom && room.sizeX + room.sizeY == 6)
                {
                    if (i == 0)
                    {
                        if (room.arrayIndex == annexedRoomIndex)
                            pos.y = pos.y + 50;
                        else
                            pos.z -= 86.4f;
                    }
                }
                else if (room.detailType.architectureType == ArchitectureType.Study)
                {
                    // Study lights are raised by 25, plus 60 more when aux value 11 is 1 and aux
                    // values 0 and 1 equal this light's grid cell, so a matching light ends 85
                    // above its position.
                    if (AuxValue(room, 0, 11) == 1 && AuxValue(room, 0, 0) == ((WorldObjectInstance)room.lightWOIs[i]).position.x && AuxValue(room, 0, 1) == ((WorldObjectInstance)room.lightWOIs[i]).position.y)
                        pos.y = pos.y + 60;

                    pos.y = pos.y + 25;
                }

                ((WorldObjectInstance)room.lightWOIs[i]).gameObject = (GameObject)Instantiate(((WorldObjectInstance)room.lightWOIs[i]).worldObject.prefab, pos, rot);

                if (room.detailType.architectureType == ArchitectureType.MasterRoom)
                {
                    // Indexed by floor.typeIndex, so the type index must be 0, 1 or 2.
                    float[] confinedRoomLightPosiDisplacement = { -25, -25, 0 };
                    Vector3 lightPosition = ((WorldObjectInstance)room.lightWOIs[i]).gameObject.transform.position;

                    // Only the height is recomputed; x and z stay where the light was
                    // instantiated. Rooms taller than 2 put a light near an upper opening at the
                    // top level. Otherwise it sits at 50 per step of its masterGrid cell, never
                    // below 100 plus the offset. With typeIndex 0 (offset -25) and a cell value of
                    // 3, max(75, 125) gives 125 above dungeonOrigin. Height 2 or less gives
                    // (height-1)*100 plus the offset, for example 100 for height 2 on typeIndex 1.
                    if (room.height > 2)
                    {
                        if (UpperOpeningNear(floor, room, (int)((WorldObjectInstance)room.lightWOIs[i]).position.x, (int)((WorldObjectInstance)room.lightWOIs[i]).position.y))
                            lightPosition.y = dungeonOrigin.position.y + (room.height - 1) * 100 + confinedRoomLightPosiDisplacement[floor.typeIndex];
                        else
                            lightPosition.y = dungeonOrigin.position.y + Mathf.Max(100 + confinedRoomLightPosiDisplacement[floor.typeIndex], room.masterGrid[(int)(((WorldObjectInstance)room.lightWOIs[i]).position.x - room.originX), (int)(((WorldObjectInstance)room.lightWOIs[i]).position.y - room.originY)] * 50 + confinedRoomLightPosiDisplacement[floor.typeIndex]);
                    }
                    else
                        lightPosition.y = dungeonOrigin.position.y + (room.height - 1) * 100 + confinedRoomLightPosiDisplacement[floor.typeIndex];

                    ((WorldObjectInstance)room.lightWOIs[i]).gameObject.transform.position = lightPosition;
                }

                ((WorldObjectInstance)room.lightWOIs[i]).gameObject.transform.parent = worldLights.transform;

                if (room.detailType.architectureType == ArchitectureType.Library)
                {
                    if (AuxValue(room, 0, 0) == 2) //i.e. if it's east walled
                    {
                        // Aux value 18 selects a pivot direction from 0 to 3. A value below 0
                        // takes the fallback placement further down, and a value above 3 leaves
                        // the pivot unrotated.
                        if (AuxValue(room, 0, 18) >= 0)
                        {
                            // The temporary pivot sits at the room base's position, the room
                            // middle, so one fixed local offset serves all four orientations once
                            // rotated.
                            newGO = new GameObject();
                            newGO.transform.parent = room.baseGO.transform;
                            newGO.transform.localPosition = Vector3.zero;

                            switch (AuxValue(room, 0, 18))
                            {
                                case 0:
                                    newGO.transform.rotation = Quaternion.Euler(0, 180, 0);
                                    break;
                                case 1:
                                    newGO.transform.rotation = Quaternion.Euler(0, 270, 0);
                                    break;
                                case 2:
                                    newGO.transform.rotation = Quaternion.Euler(0, 0, 0);
                                    break;
                                case 3:
                                    newGO.transform.rotation = Quaternion.Euler(0, 90, 0);
                                    break;
                            }

                            ((WorldObjectInstance)room.lightWOIs[i]).gameObject.transform.parent = newGO.transform;

                            // Setting transform.parent keeps world position. The light is
                            // therefore moved under the pivot, given this fixed local offset and
                            // yaw, then returned to worldLights while keeping the rotated world
                            // result.
                            Vector3 auxVector3 = new Vector3(70.16306f, 39.89999f, 69.9091f);

                            ((WorldObjectInstance)room.lightWOIs[i]).gameObject.transform.localPosition = auxVector3;

                            float auxFloat = 45.1493f;

                            // Only the local yaw is overwritten; the other two local angles keep
                            // whatever the reparenting produced.
                            Vector3 lightEulerAngles = ((WorldObjectInstance)room.lightWOIs[i]).gameObject.transform.localEulerAngles;
                            lightEulerAngles.y = auxFloat;
                            ((WorldObjectInstance)room.lightWOIs[i]).gameObject.transform.localEulerAngles = lightEulerAngles;

                            ((WorldObjectInstance)room.lightWOIs[i]).gameObject.transform.parent = worldLights.transform;
                            // The pivot is needed only for this transform step and is destroyed
                            // once the light has left it.
                            Destroy(newGO);
                        }
                        else
                        {
                            print("Light placement: UpperRound has no stairs");

                            // Tests upperGrid just outside three corners in turn: the origin cell,
                            // then (originX, originY+2), then (originX+2, originY+2), falling back
                            // to (originX+2, originY). The light goes 70 inward on z from that
                            // cell and faces 270 on the originX side or 90 on the far side. The
                            // reads at originX-1 and originY-1 need the room to stay off grid
                            // index 0.
                            if (upperGrid[room.originX - 1, room.originY] == 1 || upperGrid[room.originX, room.originY - 1] == 1)
                            {
                                pos = P(room.originX, room.originY, 0);
                                pos.z = pos.z + 70;
                                rot = Quaternion.Euler(0, 270, 0);
                            }
                            else if (upperGrid[room.originX - 1, room.originY + 2] == 1 || upperGrid[room.originX, room.originY + 3] == 1)
                            {
                                pos = P(room.originX, room.originY + 2, 0);
                                pos.z = pos.z - 70;
                                rot = Quaternion.Euler(0, 270, 0);
                            }
                            else if (upperGrid[room.originX + 2, room.originY + 3] == 1 || upperGrid[room.originX + 3, room.originY + 2] == 1)
                            {
                                pos = P(room.originX + 2, room.originY + 2, 0);
                                pos.z = pos.z - 70;
                                rot = Quaternion.Euler(0, 90, 0);
                            }
                            else
                            {
                                pos = P(room.originX + 2, room.originY, 0);
                                pos.z = pos.z + 70;
                                rot = Quaternion.Euler(0, 90, 0);
                            }

                            // Each of the four choices is lifted by 50 before position and
                            // rotation overwrite the instantiated light's transform.
                            pos.y = pos.y + 50;

                            ((WorldObjectInstance)room.lightWOIs[i]).gameObject.transform.position = pos;
                            ((WorldObjectInstance)room.lightWOIs[i]).gameObject.transform.rotation = rot;
                        }
                    }
                    else
                    {
                        // Libraries whose aux value 0 is not 2 only raise the light by 70 from
                        // where it was instantiated.
                        Vector3 raisedLightPosition = ((WorldObjectInstance)room.lightWOIs[i]).gameObject.transform.position;
                        raisedLightPosition.y = raisedLightPosition.y + 70;
                        ((WorldObjectInstance)room.lightWOIs[i]).gameObject.transform.position = raisedLightPosition;
                    }
                }

                //Add the functionality that causes the range of the lights to pseudorandomly oscillate ever so slightly
                if ((PointToChild)((WorldObjectInstance)room.lightWOIs[i]).gameObject.GetComponent(typeof(PointToChild)))
                    ((RangeSpazOut)((PointToChild)((WorldObjectInstance)room.lightWOIs[i]).gameObject.GetComponent(typeof(PointToChild))).thing.GetComponent(typeof(RangeSpazOut))).SetBaseRange(roomLightsBaseRange);
            }
        }



        // The same list also goes to MoveObjectUntilFree and DestroyWallColliders, so it must
        // outlive the whole object loop.
        UnityScript.Lang.Array spawnedWorldObjectInstances = new UnityScript.Lang.Array(); //This is to pass to MakeWallColliders
        // Special rooms skip colliders and world objects, except the MMBoss special type.
        if (room.type != RoomType.Special || (room.detailType.specialRoomType == SpecialRoomType.MMBoss && room.type == RoomType.Special))
        {
            // The colliders exist before the loop and are removed only after the enemy step, so
            // every MoveObjectUntilFree call runs while they are present.
            MakeWallColliders(room, spawnedWorldObjectInstances);

            for (int i = 0; i < room.worldObjectInstances.length; i++)
            {
                //First, extrapolate the position and rotation from the WorldObjectInstance data stored in the room for this WorldObject
                pos = ((WorldObjectInstance)room.worldObjectInstances[i]).position;
                rot = ((WorldObjectInstance)room.worldObjectInstances[i]).rotation;

                //Second, make the actual WorldObject!
                if (!((WorldObjectInstance)room.worldObjectInstances[i]).used)
                {
                    // Unused objects get their full prefab. A SecretSwitchBrazier reached through
                    // PointToChild also gets a reference back to its instance.
                    newGO = (GameObject)Instantiate(((WorldObjectInstance)room.worldObjectInstances[i]).worldObject.prefab, pos, rot);

                    if ((PointToChild)newGO.GetComponent(typeof(PointToChild)) && (SecretSwitchBrazier)((PointToChild)newGO.GetComponent(typeof(PointToChild))).thing.GetComponent(typeof(SecretSwitchBrazier)))
                        ((SecretSwitchBrazier)((PointToChild)newGO.GetComponent(typeof(PointToChild))).thing.GetComponent(typeof(SecretSwitchBrazier))).worldObjectInstance = (WorldObjectInstance)room.worldObjectInstances[i];
                }
                else if (((WorldObjectInstance)room.worldObjectInstances[i]).worldObject.emptyPrefab)
                {
                    // Used objects become their emptyPrefab, or a bare emptyGO when none is set,
                    // so every instance still receives a gameObject and an index-suffixed name.
                    newGO = (GameObject)Instantiate(((WorldObjectInstance)room.worldObjectInstances[i]).worldObject.emptyPrefab, pos, rot);
                }
                else
                    newGO = (GameObject)Instantiate(emptyGO, pos, rot);

                ((WorldObjectInstance)room.worldObjectInstances[i]).gameObject = newGO;
                ((WorldObjectInstance)room.worldObjectInstances[i]).gameObject.transform.parent = room.baseGO.transform;
                ((WorldObjectInstance)room.worldObjectInstances[i]).gameObject.name = ((WorldObjectInstance)room.worldObjectInstances[i]).worldObject.name + "_" + i;


                // Still-unused one-time objects get linked back. A Cobweb stores index i and
                // room.arrayIndex (in its corridorIndex field); failing that, a WOIHolder stores
                // the instance itself.
                if (((WorldObjectInstance)room.worldObjectInstances[i]).worldObject.oneTimeUse && !((WorldObjectInstance)room.worldObjectInstances[i]).used)
                {
                    if ((Cobweb)newGO.GetComponent(typeof(Cobweb)))
                    {
                        ((Cobweb)newGO.GetComponent(typeof(Cobweb))).wOIIndex = i;
                        ((Cobweb)newGO.GetComponent(typeof(Cobweb))).corridorIndex = room.arrayIndex;
                    }
                    else if ((WOIHolder)newGO.GetComponent(typeof(WOIHolder)))
                        ((WOIHolder)newGO.GetComponent(typeof(WOIHolder))).wOI = (WorldObjectInstance)room.worldObjectInstances[i];

                    // Objects tagged rldSttn are stored per room in skullReloadStationsByRoom,
                    // replacing any earlier entry for the same room index.
                    if (newGO.CompareTag("rldSttn"))
                    {
                        skullReloadStationsByRoom[room.arrayIndex] = newGO;

                        if (((WorldObjectInstance)room.worldObjectInstances[i]).used)
                            newGO.tag = "";
                    }
                }

                // Chests receive their index and room whether or not the instance is used.
                if ((ChestBaseScript)newGO.GetComponent(typeof(ChestBaseScript)))
                {
                    ((ChestBaseScript)newGO.GetComponent(typeof(ChestBaseScript))).wOIIndex = i;
                    ((ChestBaseScript)newGO.GetComponent(typeof(ChestBaseScript))).roomIndex = room.arrayIndex;
                }

                // Only size brackets 1, 2 and 5 are moved until free, and only those can spawn
                // carried sub-objects.
                if (((WorldObjectInstance)room.worldObjectInstances[i]).worldObject.sizeBracket == 2 || ((WorldObjectInstance)room.worldObjectInstances[i]).worldObject.sizeBracket == 1 || ((WorldObjectInstance)room.worldObjectInstances[i]).worldObject.sizeBracket == 5)
                {
                    MoveObjectUntilFree(room, newGO, spawnedWorldObjectInstances, ((WorldObjectInstance)room.worldObjectInstances[i]).worldObject);

                    if (((WorldObjectInstance)room.worldObjectInstances[i]).worldObject.carrier) //Object carried by this object
                    {
                        SpawnSubObjects((WorldObjectInstance)room.worldObjectInstances[i]);
                    }
                }
            }
        }



        //Place the bounds of the living enemies and queue their markers for spawning
        for (int i = 0; i < room.worldNMEMarkers.length; i++)
        {
            // Dead markers are skipped, so they are neither queued nor given bounds.
            if (!((WorldNMEMarker)room.worldNMEMarkers[i]).dead)
            {
                pos = ((WorldNMEMarker)room.worldNMEMarkers[i]).position;
                rot = Quaternion.Euler(((WorldNMEMarker)room.worldNMEMarkers[i]).eulerAngles);

                // Bounds come from the enemy type's boundsPrefab. The marker's position is then
                // read back from the spawned transform, and the bounds are reparented under the
                // enemy type's worldParent.
                newGO = (GameObject)Instantiate(((WorldNMEMarker)room.worldNMEMarkers[i]).enemyType.boundsPrefab, pos, rot);

                ((WorldNMEMarker)room.worldNMEMarkers[i]).boundsObject = newGO;
                ((WorldNMEMarker)room.worldNMEMarkers[i]).position = newGO.transform.position;
                newGO.transform.parent = ((WorldNMEMarker)room.worldNMEMarkers[i]).enemyType.worldParent;

                ((WorldNMEMarker)room.worldNMEMarkers[i]).roomIndex = room.arrayIndex;
                // Each queued marker already carries its room index when pushed onto
                // unspawnedMarkers.
                unspawnedMarkers.Push(room.worldNMEMarkers[i]);
            }
        }

        // Bounds live only during construction. Every marker's boundsObject is destroyed right
        // after, and Unity's Destroy takes effect at frame end, so the stored position is what
        // remains.
        for (int i = 0; i < room.worldNMEMarkers.length; i++)
            Destroy(((WorldNMEMarker)room.worldNMEMarkers[i]).boundsObject);



        // Only non-special rooms remove the temporary colliders here, and walls are raised after
        // that.
        if (room.type != RoomType.Special)
            DestroyWallColliders(spawnedWorldObjectInstances);

        RaiseRoomWalls(room);



        if (room.challengeRoomLevel > 0)//Can't get away with looping through the entrances as I do with atm because sometimes entries are not in the same order... I need a numeric mark to indicate direction...
        {
            // Each entrance is read as x and y for its grid cell and z for its facing angle in
            // degrees.
            Vector3[] entranceGoods = (Vector3[])GetEntrancesActual(floor, room).ToBuiltin(typeof(Vector3));

            // One slot per entrance, filled in the same order as entranceGoods.
            room.connectedScripts = new Component[entranceGoods.Length];

            GameObject gateObject;
            for (int i = 0; i < entranceGoods.Length; i++)
            {
                // A floor.grid value of 5 at the entrance cell places the gate at level 0 of P;
                // any other value uses level 1.
                if (floor.grid[(int)entranceGoods[i].x, (int)entranceGoods[i].y] == 5)
                    pos = P((int)entranceGoods[i].x, (int)entranceGoods[i].y, 0);
                else
                    pos = P((int)entranceGoods[i].x, (int)entranceGoods[i].y, 1);

                // The gate is turned 180 degrees from the entrance angle, so z 90 gives a yaw of
                // 270.
                rot = Quaternion.Euler(0, entranceGoods[i].z + 180, 0);

                gateObject = (GameObject)Instantiate(floor.type.challengeGate, pos, rot);
                gateObject.transform.parent = room.baseGO.transform;

                // At level 2 every gate opens at once and its connectedScripts slot stays null;
                // other levels store the gate script in slot i.
                if (room.challengeRoomLevel == 2)
                    ((ChallengeRoomGate)gateObject.GetComponent(typeof(ChallengeRoomGate))).SetOpen();
                else
                    room.connectedScripts[i] = (ChallengeRoomGate)gateObject.GetComponent(typeof(ChallengeRoomGate));
            }
        }





        // Type-specific construction runs after walls and gates exist, and at most one case
        // matches.
        switch (room.detailType.architectureType)
        {
            case ArchitectureType.Arcade:
                ConstructArcade(floor, room);
                break;
            case ArchitectureType.Special:
                ConstructSpecial(floor, room);

                // Returning here also skips the secret-passage pieces below for MMBoss rooms.
                if (room.detailType.specialRoomType == SpecialRoomType.MMBoss)
                    return; //It's constructed anew every time time is moved forward in the MM

                break;

            case ArchitectureType.Cellar:
                ConstructCellar(room);

                // Cellar and TortureChamber rooms with a masterGrid also get master-room content,
                // using room detail types 5 and 7 of the floor type.
                if (room.masterGrid != null)
                    masterRoomGenerator.ConstructMasterRoomStuff(P(room.originX, room.originY, 0), room, floor, floor.type.roomDetailTypes[5]);

                break;
            case ArchitectureType.TortureChamber:
                ConstructTortureChamber(room);

                if (room.masterGrid != null)
                    masterRoomGenerator.ConstructMasterRoomStuff(P(room.originX, room.originY, 0), room, floor, floor.type.roomDetailTypes[7]);

                break;
            case ArchitectureType.Study:
                ConstructStudy(floor, room);

                break;
            case ArchitectureType.MiniMaze:
                // MiniMaze builds the torture-chamber contents first and then the maze on top.
                ConstructTortureChamber(room);
                ConstructMiniMaze(room);

                break;


            case ArchitectureType.Cave:
                ConstructCave(floor, room);

                break;

            case ArchitectureType.CellBlock:
                ConstructCellBlock(floor, room);

                break;

            case ArchitectureType.FallingCeiling:
                ConstructFallingCeiling(floor, room);

                break;

            case ArchitectureType.CeremonialChamber:
                ConstructCeremonialChamber(floor, room);

                break;

            case ArchitectureType.SpikesRoom:
                // Sizes adding up to 6 go to the 3x3 builder; every other spikes room uses the
                // large builder.
                if (room.sizeX + room.sizeY == 6)
                    ConstructSpikesRoom3x3(floor, room);
                else
                    ConstructSpikesRoomLarge(floor, room);

                break;

            case ArchitectureType.Library:
                ConstructLibrary(floor, room);

                break;

            case ArchitectureType.AltarRoom:
                ConstructAltarRoom(floor, room);

                // Reads lightWOIs[0], so an altar room needs at least one light whose gameObject
                // the light loop above has set.
                Vector3 altarLightPosition = ((WorldObjectInstance)room.lightWOIs[0]).gameObject.transform.position;
                altarLightPosition.y = altarLightPosition.y + 100;
                ((WorldObjectInstance)room.lightWOIs[0]).gameObject.transform.position = altarLightPosition;

                break;


            case ArchitectureType.MasterRoom:
                ConstructMasterRoom(floor, room);//Best not to deal with it semantically??

                break;
            case ArchitectureType.Chasms:
                // Chasms share the master-room builder.
                ConstructMasterRoom(floor, room);

                break;

            case ArchitectureType.ArtSecRoomDungeon:
                ConstructArtSecRoom(floor, room);

                break;
        }




        GameObject secretPassageGO;

        // Secret-passage pieces are placed only when floor.typeIndex is above 0.
        if (floor.typeIndex > 0)
        {
            // Prefab 10 is used for libraries with a positive aux value 0; prefab 11 is used
            // everywhere else.
            if (room.detailType.architectureType == ArchitectureType.Library && AuxValue(room, 0, 0) > 0)
                secretPassageGO = floor.type.secretPassagePrefabs[10];
            else
                secretPassageGO = floor.type.secretPassagePrefabs[11];


            //Upper wall
            if (room.originY + room.sizeY - 1 < floor.grid.GetLength(1) - 2)
            {
                // Each cell on the top edge gets a piece unless the noUpperWallGrid cell just
                // outside holds 3 or 5. The whole edge is skipped when the top row lies within the
                // last two grid rows.
                var y = room.originY + room.sizeY - 1;
                rot = Quaternion.identity;

                for (int i = room.originX; i < room.originX + room.sizeX; i++)
                {
                    if (noUpperWallGrid[i, y + 1] != 3 && noUpperWallGrid[i, y + 1] != 5)//Entrances
                    {
                        pos = P(i, y, 1);

                        newGO = (GameObject)Instantiate(secretPassageGO, pos, rot);
                        newGO.transform.parent = roomArchitecture;
                    }
                }
            }

            //Right wall
            if (room.originX + room.sizeX - 1 < floor.grid.GetLength(0) - 2)
            {
                // On the right edge, outside cells holding 4 or 6 are left open, and pieces face
                // 90 degrees.
                var x = room.originX + room.sizeX - 1;
                rot = Quaternion.Euler(0, 90, 0);

                for (int i = room.originY; i < room.originY + room.sizeY; i++)
                {
                    if (noUpperWallGrid[x + 1, i] != 4 && noUpperWallGrid[x + 1, i] != 6)//Entrances
                    {
                        pos = P(x, i, 1);

                        newGO = (GameObject)Instantiate(secretPassageGO, pos, rot);
                        newGO.transform.parent = roomArchitecture;
                    }
                }
            }

            //Down wall
            if (room.originY != 1)
            {
                // The bottom edge is skipped when originY is 1. Outside cells holding 1 or 5 are
                // left open, and pieces face 180 degrees.
                var y = room.originY;
                rot = Quaternion.Euler(0, 180, 0);

                for (int i = room.originX; i < room.originX + room.sizeX; i++)
                {
                    if (noUpperWallGrid[i, y - 1] != 1 && noUpperWallGrid[i, y - 1] != 5)//Entrances
                    {
                        pos = P(i, y, 1);

                        newGO = (GameObject)Instantiate(secretPassageGO, pos, rot);
                        newGO.transform.parent = roomArchitecture;
                    }
                }
            }

            //Left wall
            if (room.originX != 1)
            {
                // The left edge is skipped when originX is 1. Outside cells holding 2 or 6 are
                // left open, and pieces face 270 degrees. Like the other edges, pieces go under
                // roomArchitecture rather than the room base.
                int x = room.originX;
                rot = Quaternion.Euler(0, 270, 0);

                for (int i = room.originY; i < room.originY + room.sizeY; i++)
                {
                    if (noUpperWallGrid[x - 1, i] != 2 && noUpperWallGrid[x - 1, i] != 6)//Entrances
                    {
                        pos = P(x, i, 1);

                        newGO = (GameObject)Instantiate(secretPassageGO, pos, rot);
                        newGO.transform.parent = roomArchitecture;
                    }
                }
            }
        }
    }
}
