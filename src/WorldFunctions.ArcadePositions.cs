/*
 * Works out world positions for pieces of a room from its room-local grids, passing floor cell
 * coordinates to P and adding offsets to its result. UpperArcadePositions takes each extraGrid
 * cell whose x is 1 or 2, except primeRE's cell, and raises it 23.2. GetMasterRoomPrimeREs takes
 * each master stair cell that has no in-range neighbour on its own level and no neighbouring stair
 * coded toward it, and offsets it by a pair chosen by its stair code and by its level times
 * boxSize.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

public partial class WorldFunctions : MonoBehaviour
{
    public UnityScript.Lang.Array UpperArcadePositions(Room room, Vector3 primeRE)
    {
        var x = 0;
        var y = 0;
        var pieces = new UnityScript.Lang.Array();
        x = 0;
        while (x < room.sizeX)
        {
            y = 0;
            while (y < room.sizeY)
            {
                if (room.extraGrid[x, y].x == 1 || room.extraGrid[x, y].x == 2)
                {
                    // primeRE's x and y are room-local cell indices here, and its z is not read.
                    if (primeRE.x != x || primeRE.y != y)
                        pieces.Push(P(room.originX + x, room.originY + y, (int)room.extraGrid[x, y].x) + Vector3.up * 23.2f);
                }
                y = y + 1;
            }
            x = x + 1;
        }
        return pieces;
    }
    public UnityScript.Lang.Array GetMasterRoomPrimeREs(Room room)
    {
        // A stair code c selects row c - 1, so codes 1 and 2 give (-20, -20) and codes 3 and 4
        // give (+20, +20).
        Vector2[] increasing = new Vector2[] { new Vector2(-20, -20), new Vector2(-20, -20), new Vector2(+20, +20), new Vector2(+20, +20) };
        var pieces = new UnityScript.Lang.Array();
        Vector3 cachePiece;
        for (var i = 0; i < room.sizeX; i++)
        {
            for (var j = 0; j < room.sizeY; j++)
            {
                if (room.masterGrid[i, j] > 0)
                {
                    if (room.masterStairsGrid[i, j] > 0)
                    {
                        // A stair cell is skipped when any in-range neighbour shares its level, or
                        // when that neighbour's stair code matches the side it lies on: 3 above, 4
                        // to the right, 1 below, 2 to the left.
                        if (j + 1 < room.sizeY)
                        {
                            if (room.masterGrid[i, j + 1] == room.masterGrid[i, j])
                                continue;
                            if (room.masterStairsGrid[i, j + 1] == 3)
                                continue;
                        }
                        if (i + 1 < room.sizeX)
                        {
                            if (room.masterGrid[i + 1, j] == room.masterGrid[i, j])
                                continue;
                            if (room.masterStairsGrid[i + 1, j] == 4)
                                continue;
                        }
                        if (j - 1 >= 0)
                        {
                            if (room.masterGrid[i, j - 1] == room.masterGrid[i, j])
                                continue;
                            if (room.masterStairsGrid[i, j - 1] == 1)
                                continue;
                        }
                        if (i - 1 >= 0)
                        {
                            if (room.masterGrid[i - 1, j] == room.masterGrid[i, j])
                                continue;
                            if (room.masterStairsGrid[i - 1, j] == 2)
                                continue;
                        }
                        // Example: a level 2 cell with stair code 3 gets x +20, y equal to 2 times
                        // boxSize and z +20 added to P's result; boxSize is read from
                        // globalGameControls at run time.
                        cachePiece = P(room.originX + i, room.originY + j, 0) + new Vector3(increasing[room.masterStairsGrid[i, j] - 1].x, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityScript.Lang.UnityBuiltins.parseFloat(room.masterGrid[i, j]), UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"))), increasing[room.masterStairsGrid[i, j] - 1].y);
                        pieces.Push(cachePiece);
                    }
                }
            }
        }
        return pieces;
    }
}
