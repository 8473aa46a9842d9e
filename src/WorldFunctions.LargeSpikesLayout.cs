/*
 * Sets up a spike room: it reserves condition tiles in the room's objectGrid, records the layout
 * choices in auxArray[2], marks grid cells tied to the two codes returned by
 * CreateUpperEntranceAndExit, and returns the second condition tile. The x code drives the
 * auxArray[0] handling and the y code the auxArray[1] handling, and both arrays are read only
 * after that call. Marking writes 2 into objectGrid, 1 into upperGrid, and 100 and 110 into
 * secretPassageGrid. Cells left for later clearing go onto tilesToClearInTheEnd.
 */
using UnityEngine;
using UnityScript.Lang;

public partial class WorldFunctions : MonoBehaviour
{
    public virtual Vector3 CreateSpikesRoomLarge(Floor floor, Room room)
    {
        Vector2 entranceAndExit = CreateUpperEntranceAndExit(floor, room, true, true);
        Vector3 conditionTile1 = new Vector3(-1, -1, -1);
        Vector3 conditionTile2 = new Vector3(-1, -1, -1);
        int conditionType = -1;
        int roomSizeVariant = -1;
        Vector3 powerWOILocation;

        if (room.auxArray == null)
            room.auxArray = new Array();

        if (entranceAndExit.x == 0)
        {
            Vector2 cornersToAvoid;
            cornersToAvoid = new Vector2(-1, -1);

            // The corners come from entries 1 and 2 of auxArray[1] only when a second entry
            // exists. Otherwise (-1,-1) is passed.
            if (room.auxArray.length > 1)
            {
                cornersToAvoid.x = AuxFloat(room.auxArray[1], 1);
                cornersToAvoid.y = AuxFloat(room.auxArray[1], 2);
            }

            // conditionTile1 indexes objectGrid directly, so it is in room-local cells. The origin
            // is added only when it is stored in auxArray[2].
            conditionTile1 = GetRandomEvenWallTile(room, cornersToAvoid);
            room.objectGrid[(int) (conditionTile1.x), (int) (conditionTile1.y)] = 2;
        }

        // About 60 percent of rooms, and every room whose sides sum to 8, get one condition tile
        // at the centre. For a 5x3 room, local (2,1) is marked and conditionTile2 is the origin
        // plus (2,1), with z 1.
        if (UnityEngine.Random.value > 0.4f || room.sizeX + room.sizeY == 8)
        {
            // Range(0, 4) on ints gives 0 to 3. Variant 5 goes only to rooms whose sides sum to 8,
            // and variant 4 only to the branch below.
            if (room.sizeX + room.sizeY == 8)
                roomSizeVariant = 5;
            else
                roomSizeVariant = UnityEngine.Random.Range(0, 4);

            room.objectGrid[Mathf.FloorToInt(room.sizeX / 2), Mathf.FloorToInt(room.sizeY / 2)] = 2;
            conditionTile2 = new Vector3(room.originX + Mathf.FloorToInt(room.sizeX / 2), room.originY + Mathf.FloorToInt(room.sizeY / 2), 1);
        }
        else
        {
            // The four-tile pattern marks local cells 1 and 3 on each axis, so objectGrid must be
            // at least 4x4 here. conditionTile2 is the first of those cells, in floor cells.
            roomSizeVariant = 4;
            conditionTile2 = new Vector3(room.originX + 1, room.originY + 1, 1);
            room.objectGrid[1,1] = 2;
            room.objectGrid[3,1] = 2;
            room.objectGrid[1,3] = 2;
            room.objectGrid[3,3] = 2;

            // The power location sits three cells in from the origin and is pushed with the room's
            // arrayIndex as w.
            powerWOILocation = P(room.originX + 3, room.originY + 3, 1);
            currentPowerWOIPosOptional.Push(new Vector4(powerWOILocation.x, powerWOILocation.y, powerWOILocation.z, room.arrayIndex));
        }

        conditionType = UnityEngine.Random.Range(0, 2);

        // Padding to three entries gives the pushes an auxArray[2] and the final check an
        // auxArray[1].
        while (room.auxArray.length < 3)
            room.auxArray.Push(new Array());

        // auxArray[2] gets five values in order: the tile's x and y in floor cells, or -1 and -1
        // when none was chosen, then conditionType, roomSizeVariant and conditionTile1.z, which
        // stays -1 when no tile was chosen.
        if (conditionTile1.x >= 0)
        {
            ((Array) room.auxArray[2]).Push(conditionTile1.x + room.originX);
            ((Array) room.auxArray[2]).Push(conditionTile1.y + room.originY);
        }
        else
        {
            ((Array) room.auxArray[2]).Push(-1);
            ((Array) room.auxArray[2]).Push(-1);
        }

        ((Array) room.auxArray[2]).Push(conditionType);
        ((Array) room.auxArray[2]).Push(roomSizeVariant);
        ((Array) room.auxArray[2]).Push(conditionTile1.z);

        if (entranceAndExit.y != 0)
        {
            connectedEnclaveToAnnex = false;
            secretSwitchInUse = false;
            currentSecretEntranceZ = 1;

            if (entranceAndExit.y == 3)
            {
                // When grid holds 3 at cell [9],[10], the room found through indexGrid gets that
                // cell marked in its own objectGrid. That grid is created at the room's size if
                // missing and indexed relative to the room's origin. Otherwise the cell is queued
                // for clearing, with the angle in [8] turned a half turn, so 270 becomes 90
                // through Mathf.Repeat.
                if (floor.grid[AuxInt(room.auxArray[1], 9), AuxInt(room.auxArray[1], 10)] == 3)
                {
                    Room otherRoom = floor.rooms[floor.indexGrid[AuxInt(room.auxArray[1], 9), AuxInt(room.auxArray[1], 10)]];
                    if (otherRoom.objectGrid == null)
                        otherRoom.objectGrid = (int[,])System.Array.CreateInstance(typeof(int), new int[] { otherRoom.sizeX, otherRoom.sizeY });
                    otherRoom.objectGrid[AuxInt(room.auxArray[1], 9) - otherRoom.originX, AuxInt(room.auxArray[1], 10) - otherRoom.originY] = 2;
                }
                else
                    tilesToClearInTheEnd.Push(new Vector3(AuxFloat(room.auxArray[1], 9), AuxFloat(room.auxArray[1], 10), Mathf.Repeat(AuxFloat(room.auxArray[1], 8) + 180, 360)));
                
                // Code 3 marks both [1],[2] and [3],[4] in upperGrid.
                upperGrid[AuxInt(room.auxArray[1], 1), AuxInt(room.auxArray[1], 2)] = 1;
                upperGrid[AuxInt(room.auxArray[1], 3), AuxInt(room.auxArray[1], 4)] = 1;
                floor.secretPassageGrid[AuxInt(room.auxArray[1], 3), AuxInt(room.auxArray[1], 4)] = 100;
                floor.secretPassageGrid[AuxInt(room.auxArray[1], 6), AuxInt(room.auxArray[1], 7)] = 110;

            }
            else if (entranceAndExit.y == 2)
            {
                // Code 2 reads the cell to clear from [7],[8] and the angle from [5], then marks
                // the whole line from [1],[2] to [3],[4].
                tilesToClearInTheEnd.Push(new Vector3(AuxFloat(room.auxArray[1], 7), AuxFloat(room.auxArray[1], 8), Mathf.Repeat(AuxFloat(room.auxArray[1], 5) + 180, 360)));
                SetUpperGridLine(AuxInt(room.auxArray[1], 1), AuxInt(room.auxArray[1], 2), AuxInt(room.auxArray[1], 3), AuxInt(room.auxArray[1], 4), 1);
            }
            else if (entranceAndExit.y == 1)
                tilesToClearInTheEnd.Push(new Vector3(AuxFloat(room.auxArray[1], 6), AuxFloat(room.auxArray[1], 7), Mathf.Repeat(AuxFloat(room.auxArray[1], 5) + 180, 360)));
        }

        // This repeats the y handling on auxArray[0], except that code 3 marks only [3],[4] here.
        // [1],[2] is marked by the check below.
        if (entranceAndExit.x == 3)
        {
            if (floor.grid[AuxInt(room.auxArray[0], 9), AuxInt(room.auxArray[0], 10)] == 3)
            {
                Room otherRoom = floor.rooms[floor.indexGrid[AuxInt(room.auxArray[0], 9), AuxInt(room.auxArray[0], 10)]];
                if (otherRoom.objectGrid == null)
                    otherRoom.objectGrid = (int[,])System.Array.CreateInstance(typeof(int), new int[] { otherRoom.sizeX, otherRoom.sizeY });
                otherRoom.objectGrid[AuxInt(room.auxArray[0], 9) - otherRoom.originX, AuxInt(room.auxArray[0], 10) - otherRoom.originY] = 2;
            }
            else
                tilesToClearInTheEnd.Push(new Vector3(AuxFloat(room.auxArray[0], 9), AuxFloat(room.auxArray[0], 10), Mathf.Repeat(AuxFloat(room.auxArray[0], 8) + 180, 360)));

            upperGrid[AuxInt(room.auxArray[0], 3), AuxInt(room.auxArray[0], 4)] = 1;
            floor.secretPassageGrid[AuxInt(room.auxArray[0], 3), AuxInt(room.auxArray[0], 4)] = 100;
            floor.secretPassageGrid[AuxInt(room.auxArray[0], 6), AuxInt(room.auxArray[0], 7)] = 110;

        }
        else if (entranceAndExit.x == 2)
        {
            tilesToClearInTheEnd.Push(new Vector3(AuxFloat(room.auxArray[0], 7), AuxFloat(room.auxArray[0], 8), Mathf.Repeat(AuxFloat(room.auxArray[0], 5) + 180, 360)));
            SetUpperGridLine(AuxInt(room.auxArray[0], 1), AuxInt(room.auxArray[0], 2), AuxInt(room.auxArray[0], 3), AuxInt(room.auxArray[0], 4), 1);
        }
        else if (entranceAndExit.x == 1)
            tilesToClearInTheEnd.Push(new Vector3(AuxFloat(room.auxArray[0], 6), AuxFloat(room.auxArray[0], 7), Mathf.Repeat(AuxFloat(room.auxArray[0], 5) + 180, 360)));

        // A nonzero entry 0 marks cell [1],[2] in upperGrid, whatever the code was.
        if (((Array) room.auxArray[0]).length > 0 && AuxFloat(room.auxArray[0], 0) != 0)
            upperGrid[AuxInt(room.auxArray[0], 1), AuxInt(room.auxArray[0], 2)] = 1;

        if (((Array) room.auxArray[1]).length > 0 && AuxFloat(room.auxArray[1], 0) != 0)
            upperGrid[AuxInt(room.auxArray[1], 1), AuxInt(room.auxArray[1], 2)] = 1;

        // The returned tile is in floor cells with z 1. conditionTile1 is not returned and is kept
        // only in auxArray[2].
        return conditionTile2;
    }


}
