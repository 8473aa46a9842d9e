/*
 * Turns grid and room data from level generation into scene objects. Cells marked 6 on the floor
 * grid get wall pieces on every side that does not border another such cell, and the pieces are
 * parented under perimeterBoxes. A world object's sub objects replace the marker children of its
 * instance. Each room can get four boundary colliders that are pushed onto a caller's array and
 * later popped off again as a group. Special, art and master rooms get a base prefab under
 * roomArchitecture and then their own contents. Every world position is taken from P using grid
 * coordinates.
 */
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

public partial class WorldFunctions : MonoBehaviour
{
    public void ConstructUpperWalls(Floor floor)
    {
        // Both loops skip the outer row and column, so the neighbour lookups at x±1 and y±1 in the
        // wall routines always stay inside the grid.
        for (int x = 1; x < floor.grid.GetLength(0) - 1; x++)
        {
            for (int y = 1; y < floor.grid.GetLength(1) - 1; y++)
            {
                if (floor.grid[x, y] == 6)
                {
                    // A positive groundLevelGrid value at the cell picks the upper style of wall.
                    // Zero or a negative value picks the lower style.
                    if (groundLevelGrid[x, y] > 0)
                        ConstructUpperWallsForCorridor(floor, x, y, true);
                    else
                        ConstructUpperWallsForCorridor(floor, x, y, false);
                }
            }
        }
    }

    /// <summary>
    /// Places up to four wall pieces on one corridor cell, one for each side whose neighbour allows
    /// it, all at P(x, y, 1). Each piece is turned in steps of 90 degrees, starting with no turn
    /// for the +y side. Lower walls on a floor whose typeIndex is 1 are handed off to
    /// ConstructUpperWallsForLower instead.
    /// </summary>
    public void ConstructUpperWallsForCorridor(Floor floor, int x, int y, bool forUpper)
    {
        GameObject wallPrefab = null;
        // Prefab 10 is the default for upper walls. It is replaced by prefab 11 only when forUpper
        // is false.
        wallPrefab = floor.type.secretPassagePrefabs[10];
        if (!forUpper)
        {
            if (floor.typeIndex == 1)
            {
                ConstructUpperWallsForLower(floor, x, y);
                return;
            }
            wallPrefab = floor.type.secretPassagePrefabs[11];
        }
        Vector3 position = P(x, y, 1);
        Quaternion rotation = default(Quaternion);
        GameObject wall = null;
        // Each side has three checks. The neighbour's noUpperWallGrid code must not be in the
        // excluded pair for that side. The neighbour must not be a corridor cell itself. The cell
        // must not be on the last interior row or column toward that side. Code 5 blocks both
        // y-facing sides and code 6 blocks both x-facing sides, while 1 to 4 each block one side.
        // For example, noUpperWallGrid[x, y + 1] == 3 suppresses only this +y wall.
        if (noUpperWallGrid[x, y + 1] != 3 && noUpperWallGrid[x, y + 1] != 5 && floor.grid[x, y + 1] != 6 && y != floor.grid.GetLength(1) - 2)
        {
            rotation = Quaternion.identity;
            wall = (GameObject)UnityEngine.Object.Instantiate(wallPrefab, position, rotation);
            wall.transform.parent = perimeterBoxes.transform;
        }
        // +x side. Codes 4 and 6 suppress it.
        if (noUpperWallGrid[x + 1, y] != 4 && noUpperWallGrid[x + 1, y] != 6 && floor.grid[x + 1, y] != 6 && x != floor.grid.GetLength(0) - 2)
        {
            rotation = Quaternion.Euler(0f, 90f, 0f);
            wall = (GameObject)UnityEngine.Object.Instantiate(wallPrefab, position, rotation);
            wall.transform.parent = perimeterBoxes.transform;
        }
        // -y side. Codes 1 and 5 suppress it.
        if (noUpperWallGrid[x, y - 1] != 1 && noUpperWallGrid[x, y - 1] != 5 && floor.grid[x, y - 1] != 6 && y != 1)
        {
            rotation = Quaternion.Euler(0f, 180f, 0f);
            wall = (GameObject)UnityEngine.Object.Instantiate(wallPrefab, position, rotation);
            wall.transform.parent = perimeterBoxes.transform;
        }
        // -x side. Codes 2 and 6 suppress it.
        if (noUpperWallGrid[x - 1, y] != 2 && noUpperWallGrid[x - 1, y] != 6 && floor.grid[x - 1, y] != 6 && x != 1)
        {
            rotation = Quaternion.Euler(0f, 270f, 0f);
            wall = (GameObject)UnityEngine.Object.Instantiate(wallPrefab, position, rotation);
            wall.transform.parent = perimeterBoxes.transform;
        }
    }

    /// <summary>
    /// Uses a simpler rule than the corridor routine. A wall goes up on every side whose neighbour
    /// is not a corridor cell. There is no noUpperWallGrid check and no edge-of-grid check. It
    /// always uses prefab 11.
    /// </summary>
    public void ConstructUpperWallsForLower(Floor floor, int x, int y)
    {
        GameObject wallPrefab = null;
        wallPrefab = floor.type.secretPassagePrefabs[11];
        Vector3 position = P(x, y, 1);
        Quaternion rotation = default(Quaternion);
        GameObject wall = null;
        if (floor.grid[x, y + 1] != 6)
        {
            rotation = Quaternion.identity;
            wall = (GameObject)UnityEngine.Object.Instantiate(wallPrefab, position, rotation);
            wall.transform.parent = perimeterBoxes.transform;
        }
        if (floor.grid[x + 1, y] != 6)
        {
            rotation = Quaternion.Euler(0f, 90f, 0f);
            wall = (GameObject)UnityEngine.Object.Instantiate(wallPrefab, position, rotation);
            wall.transform.parent = perimeterBoxes.transform;
        }
        if (floor.grid[x, y - 1] != 6)
        {
            rotation = Quaternion.Euler(0f, 180f, 0f);
            wall = (GameObject)UnityEngine.Object.Instantiate(wallPrefab, position, rotation);
            wall.transform.parent = perimeterBoxes.transform;
        }
        if (floor.grid[x - 1, y] != 6)
        {
            rotation = Quaternion.Euler(0f, 270f, 0f);
            wall = (GameObject)UnityEngine.Object.Instantiate(wallPrefab, position, rotation);
            wall.transform.parent = perimeterBoxes.transform;
        }
    }

    /// <summary>
    /// Each sub object picks its marker by index. The marker is the child of the instance's
    /// "markers" transform whose position among its siblings equals subObject.position.x. The outer
    /// loop runs once per sub object and walks all the markers each time.
    /// </summary>
    public void SpawnSubObjects(WorldObjectInstance worldObjectInstance)
    {
        GameObject subObject = null;
        Vector3 vector = default(Vector3);
        Quaternion rotation = default(Quaternion);
        Transform markers = worldObjectInstance.gameObject.transform.Find("markers");
        int markerIndex = 0;
        for (int i = 0; i < worldObjectInstance.subObjects.length; i++)
        {
            // The counter is reset for every sub object because the marker index is counted again
            // from the first child on each pass.
            markerIndex = 0;
            IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(markers);
            while (enumerator.MoveNext())
            {
                object current = enumerator.Current;
                // The spawn height is the marker's world height plus subObject.position.y. For
                // example, a marker at y 2.0 with position.y 0.5 spawns the sub object at y 2.5.
                if (RuntimeServices.EqualityOperator(markerIndex, UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(worldObjectInstance.subObjects[i], "position"), "x")))
                {
                    vector = (Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(current, "transform"), "position");
                    UnityRuntimeServices.Update(enumerator, current);
                    vector.y = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", vector.y, UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(worldObjectInstance.subObjects[i], "position"), "y")));
                    rotation = (Quaternion)UnityRuntimeServices.GetProperty(worldObjectInstance.subObjects[i], "rotation");
                    // A sub object already flagged as used is rebuilt from emptyPrefab. Otherwise
                    // it is rebuilt from its normal prefab.
                    if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(worldObjectInstance.subObjects[i], "used")))
                    {
                        subObject = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(worldObjectInstance.subObjects[i], "worldObject"), "emptyPrefab"), vector, rotation);
                    }
                    else
                    {
                        subObject = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(worldObjectInstance.subObjects[i], "worldObject"), "prefab"), vector, rotation);
                    }
                    // The new GameObject is stored back on the sub object. The spawn shares the
                    // parent of the instance's own GameObject rather than sitting under it.
                    RuntimeServices.SetProperty(worldObjectInstance.subObjects[i], "gameObject", subObject);
                    subObject.transform.parent = worldObjectInstance.gameObject.transform.parent;
                    // The name is the parent object's name, then "_subOb_", then the world
                    // object's name, then the sub object's index.
                    subObject.name = worldObjectInstance.gameObject.name + "_subOb_" + UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(worldObjectInstance.subObjects[i], "worldObject"), "name") + "_" + i;
                    // Object.Destroy takes effect only after the current frame's update. The
                    // marker therefore stays among its siblings for now, and the sibling indices
                    // used by later sub objects do not shift.
                    UnityEngine.Object.Destroy((UnityEngine.Object)UnityRuntimeServices.GetProperty(current, "gameObject"));
                    UnityRuntimeServices.Update(enumerator, current);
                    // The casted component is tested with Unity's implicit bool, so objects
                    // without a WOIHolder are skipped. Only one-time-use objects that are not yet
                    // used get linked back to their instance.
                    if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(worldObjectInstance.subObjects[i], "worldObject"), "oneTimeUse")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(worldObjectInstance.subObjects[i], "used")) && (bool)((WOIHolder)subObject.GetComponent(typeof(WOIHolder))))
                    {
                        ((WOIHolder)subObject.GetComponent(typeof(WOIHolder))).wOI = (WorldObjectInstance)worldObjectInstance.subObjects[i];
                    }
                }
                markerIndex++;
            }
        }
    }

    /// <summary>
    /// Pushes four colliders in a fixed order: the low-x side, the high-x side, the low-y side,
    /// then the high-y side. Each one sits one cell outside the room. DestroyWallColliders depends
    /// on these four being the last items on the array.
    /// </summary>
    public void MakeWallColliders(Room room, UnityScript.Lang.Array boundsObjects)
    {
        Vector3 vector = default(Vector3);
        Transform boundsTransform = null;
        Vector3 scale = default(Vector3);
        // The midpoint uses integer division, so an even size lands on the lower of the two middle
        // cells. For example, sizeY 4 gives (4 - 1) / 2 = 1, which places the collider at originY
        // + 1.
        vector = P(room.originX - 1, room.originY + (room.sizeY - 1) / 2, 0);
        boundsObjects.Push((GameObject)UnityEngine.Object.Instantiate(boundsColliderPrefab, vector, Quaternion.identity));
        boundsTransform = ((GameObject)boundsObjects[boundsObjects.length - 1]).transform;
        scale = boundsTransform.localScale;
        // The x-facing colliders are stretched along z by the room's depth, and their x thickness
        // is scaled by wallCollidersThicknessMulti.
        scale.z *= room.sizeY;
        scale.x *= wallCollidersThicknessMulti;
        boundsTransform.localScale = scale;
        vector = P(room.originX + room.sizeX, room.originY + (room.sizeY - 1) / 2, 0);
        boundsObjects.Push((GameObject)UnityEngine.Object.Instantiate(boundsColliderPrefab, vector, Quaternion.identity));
        boundsTransform = ((GameObject)boundsObjects[boundsObjects.length - 1]).transform;
        scale = boundsTransform.localScale;
        scale.z *= room.sizeY;
        scale.x *= wallCollidersThicknessMulti;
        boundsTransform.localScale = scale;
        vector = P(room.originX + (room.sizeX - 1) / 2, room.originY - 1, 0);
        boundsObjects.Push((GameObject)UnityEngine.Object.Instantiate(boundsColliderPrefab, vector, Quaternion.identity));
        boundsTransform = ((GameObject)boundsObjects[boundsObjects.length - 1]).transform;
        scale = boundsTransform.localScale;
        // The y-facing colliders are stretched along x by the room's width instead, and their
        // thickness goes on z.
        scale.x *= room.sizeX;
        scale.z *= wallCollidersThicknessMulti;
        boundsTransform.localScale = scale;
        vector = P(room.originX + (room.sizeX - 1) / 2, room.originY + room.sizeY, 0);
        boundsObjects.Push((GameObject)UnityEngine.Object.Instantiate(boundsColliderPrefab, vector, Quaternion.identity));
        boundsTransform = ((GameObject)boundsObjects[boundsObjects.length - 1]).transform;
        scale = boundsTransform.localScale;
        scale.x *= room.sizeX;
        scale.z *= wallCollidersThicknessMulti;
        boundsTransform.localScale = scale;
    }

    /// <summary>
    /// Pops and destroys the last four entries, in reverse of the order they were pushed. It must
    /// run after the matching MakeWallColliders call, with nothing else pushed in between, or it
    /// removes the wrong objects.
    /// </summary>
    public void DestroyWallColliders(UnityScript.Lang.Array wallColliders)
    {
        UnityEngine.Object.Destroy((UnityEngine.Object)wallColliders.Pop());
        UnityEngine.Object.Destroy((UnityEngine.Object)wallColliders.Pop());
        UnityEngine.Object.Destroy((UnityEngine.Object)wallColliders.Pop());
        UnityEngine.Object.Destroy((UnityEngine.Object)wallColliders.Pop());
    }

    public void ConstructSpecial(Floor floor, Room room)
    {
        GameObject roomObject = null;
        // The base prefab is placed at the room's origin, using the ground level recorded in
        // groundLevelGrid for that cell. It is created for every room passed in, before the room
        // type is checked.
        Vector3 position = P(room.originX, room.originY, groundLevelGrid[room.originX, room.originY]);
        roomObject = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)room.detailType.basePrefab, position, Quaternion.identity);
        roomObject.transform.parent = roomArchitecture;
        GameObject chest = null;
        Transform marker = null;
        Quaternion rotation = default(Quaternion);
        if (room.type == RoomType.Special)
        {
            if (room.detailType.specialRoomType == SpecialRoomType.Cell)
            {
                // The chest takes its position and rotation from the playerChestMarker child of
                // the base prefab. The prefab must contain that child.
                marker = roomObject.transform.Find("playerChestMarker");
                position = marker.position;
                rotation = marker.rotation;
                // The chest is always the room's first world object instance. If it is already
                // used, an emptyPrefab version is placed.
                if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(room.worldObjectInstances[0], "used")))
                {
                    chest = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(room.worldObjectInstances[0], "worldObject"), "emptyPrefab"), position, rotation);
                }
                else
                {
                    chest = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(room.worldObjectInstances[0], "worldObject"), "prefab"), position, rotation);
                    ((ChestBaseScript)chest.GetComponent(typeof(ChestBaseScript))).wOIIndex = 0;
                    ((ChestBaseScript)chest.GetComponent(typeof(ChestBaseScript))).roomIndex = room.arrayIndex;
                }
                // The spawned chest is stored back on the instance and parented under the room
                // object. It is renamed "playerStartChest" whichever prefab was used.
                RuntimeServices.SetProperty(room.worldObjectInstances[0], "gameObject", chest);
                chest.transform.parent = roomObject.transform;
                chest.name = "playerStartChest";
            }
            else if (room.detailType.specialRoomType == SpecialRoomType.MMBoss)
            {
                ConstructMMBossRoom(floor, room, roomObject);
            }
        }
    }

    public void ConstructArtSecRoom(Floor floor, Room room)
    {
        // The returned orientation, worked out from the floor's secret entrance, is used as a
        // rotation in degrees about the y axis. The base is placed one cell in from the room
        // origin on both axes.
        int artSecRoomOrientation = GetArtSecRoomOrientation(room, floor.secretEntrance);
        GameObject roomObject = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)room.detailType.basePrefab, P(room.originX + 1, room.originY + 1, 0), Quaternion.Euler(0f, artSecRoomOrientation, 0f));
        roomObject.transform.parent = roomArchitecture;
        // Rooms with no world object instances get only the base prefab.
        if (room.worldObjectInstances.length <= 0)
        {
            return;
        }
        // The first instance's existing GameObject is moved onto the child that PointToChild.thing
        // refers to. The instance must already have its gameObject set before this runs, because
        // it is read here.
        Transform target = ((PointToChild)roomObject.GetComponent(typeof(PointToChild))).thing.transform;
        Vector3 position = target.position;
        RuntimeServices.SetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(room.worldObjectInstances[0], "gameObject"), "transform"), "position", position);
        Quaternion rotation = target.rotation;
        RuntimeServices.SetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(room.worldObjectInstances[0], "gameObject"), "transform"), "rotation", rotation);
    }

    /// <summary>
    /// Each floor typeIndex selects a roomDetailTypes entry for ConstructMasterRoomStuff: 0 selects
    /// entry 5, 1 selects entry 7 and 2 selects entry 3. Type 1 also builds a torture chamber and
    /// type 2 a study ceiling. Any other typeIndex skips this step.
    /// </summary>
    public void ConstructMasterRoom(Floor floor, Room room)
    {
        int typeIndex = floor.typeIndex;
        if (typeIndex == 0)
        {
            masterRoomGenerator.ConstructMasterRoomStuff(P(room.originX, room.originY, 0), room, floor, floor.type.roomDetailTypes[5]);
        }
        else if (typeIndex == 1)
        {
            masterRoomGenerator.ConstructMasterRoomStuff(P(room.originX, room.originY, 0), room, floor, floor.type.roomDetailTypes[7]);
            ConstructTortureChamber(room);
        }
        else if (typeIndex == 2)
        {
            masterRoomGenerator.ConstructMasterRoomStuff(P(room.originX, room.originY, 0), room, floor, floor.type.roomDetailTypes[3]);
            ConstructStudyCeiling(floor, room);
        }
        if (floor.typeIndex == 0)
        {
            GameObject columnPrefab = null;
            Quaternion rotation = Quaternion.identity;
            // On type 0 floors the column prefab is chosen by sizeX + sizeY. A sum of 6 uses the
            // base prefab, 8 uses the tile prefab and 10 uses the top prefab. The tile prefab is
            // turned 90 degrees when sizeX > sizeY.
            int num = room.sizeX + room.sizeY;
            if (num == 6)
            {
                columnPrefab = room.detailType.columnPrefabBase;
            }
            else if (num == 8)
            {
                columnPrefab = room.detailType.columnPrefabTile;
                if (room.sizeX > room.sizeY)
                {
                    rotation = Quaternion.Euler(0f, 90f, 0f);
                }
            }
            else if (num == 10)
            {
                columnPrefab = room.detailType.columnPrefabTop;
            }
            // The integer halves put the column on the centre cell, at the room's height. For
            // example, a 3 by 5 room gives a sum of 8 and no rotation, so the column goes at
            // originX + 1, originY + 2.
            Vector3 position = P(room.originX + Mathf.FloorToInt(room.sizeX / 2), room.originY + Mathf.FloorToInt(room.sizeY / 2), room.height);
            GameObject column = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)columnPrefab, position, rotation);
            column.transform.parent = roomArchitecture;
        }
        if (room.detailType.architectureType != ArchitectureType.MasterRoom)
        {
            return;
        }
        // An upper entrance is built only for rooms whose architecture type is MasterRoom and
        // whose auxArray[0][0] equals 1. Elements 1, 2 and 5 of that entry are passed on as
        // integers.
        if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 0 }), 1))
        {
            ConstructUpperEntrance(RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 1 })), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 2 })), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 5 })), floor);
        }
    }
}
