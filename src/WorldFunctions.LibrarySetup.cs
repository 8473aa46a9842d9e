/*
 * Prepares a room's per-room storage once, then adjusts cabinet coordinates kept in it.
 * InitializeLibrary must run before RepositionClimbingCabinets, because the latter reads
 * auxArray[1] and writes slot 16 of auxArray[0], and only the former creates them. Cabinets sit in
 * auxArray[1] as a flat list of x, y pairs. Each cabinet is shifted by one cell along its edge
 * toward a neighbour whose noUpperWallGrid value passes the checks. If neither neighbour passes,
 * its pair is kept and the flag is raised.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

public partial class WorldFunctions : MonoBehaviour
{
    /// <summary>
    /// Returns true only on the call that builds the storage. Later calls find auxArray already set
    /// and return false without touching it, so repeated calls never reset existing data.
    /// </summary>
    public virtual bool InitializeLibrary(Room room)
    {
        if (room.auxArray != null)
        {
            return false;
        }
        else
        {
            // Index 0 becomes a flag list of nineteen -1 entries, pushed one at a time through
            // dynamic invocation. RepositionClimbingCabinets later sets slot 16 of it to 1.
            room.auxArray = new Array();
            room.auxArray.Push(new Array());
            UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[] { -1}, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[] { -1}, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[] { -1}, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[] { -1}, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[] { -1}, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[] { -1}, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[] { -1}, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[] { -1}, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[] { -1}, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[] { -1}, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[] { -1}, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[] { -1}, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[] { -1}, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[] { -1}, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[] { -1}, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[] { -1}, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[] { -1}, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[] { -1}, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(room.auxArray[0], "Push", new object[] { -1}, typeof(MonoBehaviour));
            // Indices 1, 2 and 3 start empty. RepositionClimbingCabinets reads index 1 as x, y
            // pairs.
            room.auxArray.Push(new Array());
            room.auxArray.Push(new Array());
            room.auxArray.Push(new Array());
            // The grid is sizeX by sizeY, with every cell false.
            room.miniMaze = (bool[,])System.Array.CreateInstance(typeof(bool), room.sizeX, room.sizeY);
            return true;
        }
    }
    
    /// <summary>
    /// Edits the pairs in place. Each pass reads entries i and i+1, so auxArray[1] must hold an
    /// even number of entries.
    /// </summary>
    public virtual void RepositionClimbingCabinets(Floor floor, Room room)
    {
        Array cabinets = (Array)room.auxArray[1];
        for (int i = 0; i < cabinets.length; i+=2)
        {
            int x = RuntimeServices.UnboxInt32(cabinets[i]);
            if (x == room.originX)
            {
                int y = RuntimeServices.UnboxInt32(cabinets[i+1]);
                // On the west and east edges only even y values are moved. Odd ones are left as
                // they are.
                if (y % 2 == 1)
                {
                    continue;
                }
                
                // Worked case: with originX 4 and a cabinet at (4, 8), the cell [3, 7] is tried
                // first. Unless it holds 6 or 2, y becomes 7. Otherwise [3, 9] is tried for y 9.
                if (noUpperWallGrid[x-1, y-1] != 6 && noUpperWallGrid[x-1, y-1] != 2)
                {
                    cabinets[i+1] = y - 1;
                }
                else if (noUpperWallGrid[x-1, y+1] != 6 && noUpperWallGrid[x-1, y+1] != 2)
                {
                    cabinets[i+1] = y + 1;
                }
                else
                {
                    // When both candidates are rejected, the pair stays unchanged and slot 16 of
                    // the flag list becomes 1. Any further failures leave it at 1.
                    print("COULD NOT MOVE CLIMBING CABINET FROM [" + x + "," + y + "]");
                    ((Array)room.auxArray[0])[16] = 1;
                }
            }
            else if (x == room.originX + room.sizeX - 1)
            {
                // The east edge mirrors the west edge. It looks one column to the right, at x+1,
                // and rejects 6 or 4 instead.
                int y = RuntimeServices.UnboxInt32(cabinets[i+1]);
                if (y % 2 == 1)
                {
                    continue;
                }
                
                if (noUpperWallGrid[x+1, y-1] != 6 && noUpperWallGrid[x+1, y-1] != 4)
                {
                    cabinets[i+1] = y - 1;
                }
                else if (noUpperWallGrid[x+1, y+1] != 6 && noUpperWallGrid[x+1, y+1] != 4)
                {
                    cabinets[i+1] = y + 1;
                }
                else
                {
                    print("COULD NOT MOVE CLIMBING CABINET FROM [" + x + "," + y + "]");
                    ((Array)room.auxArray[0])[16] = 1;
                }
            }
            else
            {
                // Away from the side columns, x is shifted instead of y, so only even x values are
                // moved.
                if (x % 2 == 1)
                {
                    continue;
                }
                
                int y = RuntimeServices.UnboxInt32(cabinets[i+1]);
                // A cabinet on the top row looks one row beyond, at y+1, and rejects 5 or 3. Every
                // other cabinet falls to the next branch.
                if (y == room.originY + room.sizeY - 1)
                {
                    if (noUpperWallGrid[x-1, y+1] != 5 && noUpperWallGrid[x-1, y+1] != 3)
                    {
                        cabinets[i] = x - 1;
                    }
                    else if (noUpperWallGrid[x+1, y+1] != 5 && noUpperWallGrid[x+1, y+1] != 3)
                    {
                        cabinets[i] = x + 1;
                    }
                    else
                    {
                        print("COULD NOT MOVE CLIMBING CABINET FROM [" + x + "," + y + "]");
                        ((Array)room.auxArray[0])[16] = 1;
                    }
                }
                else
                {
                    // This branch looks at row y-1 and rejects 5 or 1. It does not check that y
                    // equals originY, so any cabinet not on an edge that was tested above ends up
                    // here.
                    if (noUpperWallGrid[x-1, y-1] != 5 && noUpperWallGrid[x-1, y-1] != 1)
                    {
                        cabinets[i] = x - 1;
                    }
                    else if (noUpperWallGrid[x+1, y-1] != 5 && noUpperWallGrid[x+1, y-1] != 1)
                    {
                        cabinets[i] = x + 1;
                    }
                    else
                    {
                        print("COULD NOT MOVE CLIMBING CABINET FROM [" + x + "," + y + "]");
                        ((Array)room.auxArray[0])[16] = 1;
                    }
                }
            }
        }
    }
}
