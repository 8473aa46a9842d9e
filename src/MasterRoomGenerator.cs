/*
 * Generates a terraced height map for a rectangular room, makes every walkable level reachable by
 * stairs or bridges, and then instantiates the blocks, edges, rails and stairs that represent it.
 * Startus drives the work: it fills grid with Perlin-based half-level heights, carves access
 * around entrances, may cut pits, labels flat areas with PaintArea, and repeatedly adds stairs
 * between areas one level apart until PaintSystem finds a single connected system, retrying the
 * whole room up to 200 times. In test mode, triggered from Update, it builds a 5x5 preview itself;
 * otherwise it stores the result on the Room, and ConstructMasterRoomStuff later turns that stored
 * grid into geometry through MakeBoxes and MakeStairs. The grid and stairsGrid fields are scratch
 * state shared by these methods and are rebuilt on every Startus attempt.
 */
using UnityEngine;
using UnityScript;
using UnityScript.Lang;
using System.Runtime.CompilerServices;
using System;
using Boo.Lang.Runtime;
using Boo.Lang;

[System.Serializable]
public class MasterRoomGenerator : MonoBehaviour
{
    /// <summary>
    /// When false, Startus never tries to place pits or chasms.
    /// </summary>
    public bool doPits;
    /// <summary>
    /// Chance of a pit pass per attempt: the pass runs when Random.value is below this, so 0.3
    /// gives it in roughly three attempts out of ten.
    /// </summary>
    public float hasPitsRate = 0.3f;
    /// <summary>
    /// Once chasm candidates exist, the chance of cutting one straight chasm across the room
    /// instead of corner pits.
    /// </summary>
    public float hasChasmIfPossibleRate = 0.5f;
    public GameObject testMarkerTilePrefab;
    public bool debug;
    /// <summary>
    /// Height of each cell in half-level steps; two steps make one 100-unit storey, since MakeBoxes
    /// places tops at level*50. -10 marks a pit cell.
    /// </summary>
    private int[,] grid;
    /// <summary>
    /// Per-cell connection code: 0 for nothing, 1..4 for a stair on this lower cell rising toward
    /// the neighbour at directionIncs[code-1], and a negative -(5*height + direction) for a bridge
    /// over a pit, e.g. -13 for a height-2 bridge with direction 3.
    /// </summary>
    private int[,] stairsGrid;
    /// <summary>
    /// With scale 1, raw heights run from 0 up to levels+1 half-steps before they are lowered.
    /// </summary>
    public int levels = 4;
    /// <summary>
    /// Multiplies the curve output before the levels+1 scaling; it stays 1 here.
    /// </summary>
    private float scale = 1;
    /// <summary>
    /// Remaps the raw Perlin value before scaling, so its shape decides how often each height
    /// appears.
    /// </summary>
    public AnimationCurve curve;
    /// <summary>
    /// Set true to have the next Update build a preview room; Startus reads it to pick test mode,
    /// so it must still be true when Startus starts.
    /// </summary>
    public bool doIt = true;
    /// <summary>
    /// True while Startus runs from Update: fixed 5x5 size, no Room or Floor, prefabs from
    /// additionalPrefabs, and geometry built at once.
    /// </summary>
    private bool testMode;
    /// <summary>
    /// Unit steps for direction indices 0..3: +y, +x, -y, -x. Stair codes in stairsGrid are these
    /// indices plus one, and the connection scans use the same order.
    /// </summary>
    private Vector2[] directionIncs = new Vector2[] { new Vector2(0, 1), new Vector2(1, 0), new Vector2(0, -1), new Vector2(-1, 0) };
    /// <summary>
    /// Number of areas visited by AccumulateConnectedAreas; only that method increments it.
    /// </summary>
    private int amountOfConnectedAreas;
    /// <summary>
    /// Visited flag per area id for AccumulateConnectedAreas, which needs it allocated with an
    /// entry for every area id before the call.
    /// </summary>
    private bool[] connectedTheseAreas;
    public GameObject markerPrefab;
    /// <summary>
    /// One colour per area id, regenerated in debug mode; MakeMarker and MakeStairs index it by
    /// area id, so it needs more entries than the highest id.
    /// </summary>
    public UnityEngine.Color[] markerColors;
    public GameObject[] stairsPrefabsByDirection;
    /// <summary>
    /// Debug overlay prefabs indexed by stair code minus one.
    /// </summary>
    public GameObject[] stairsMarkerPrefabs;
    /// <summary>
    /// Answers entrance, secret-entrance, no-rail and floor-plane queries; only consulted outside
    /// test mode.
    /// </summary>
    public WorldFunctions worldFunctions;
    /// <summary>
    /// Parent of every generated piece of architecture; in test mode its children are cleared
    /// before each attempt.
    /// </summary>
    public Transform roomArchitecture;
    /// <summary>
    /// Prefab table used in test mode in place of the caller's; MakeBoxes and MakeStairs read it
    /// through fixed slots up to 25.
    /// </summary>
    public GameObject[] additionalPrefabs;
    public GameObject full;
    public GameObject fullBottom;
    public GameObject half;
    public GameObject floorPlane;
    public GameObject fringe;
    public GameObject fringePost;
    public GameObject fringePostNoPost;
    public GameObject platformFringePost;
    public GameObject platformFringePostNoPost;
    public GameObject[] rails;
    public GameObject[] railsHalfByDir;
    public GameObject[] platformRails;
    public GameObject[] platformRailsHalfByDir;
    /// <summary>
    /// Y rotation in degrees for direction indices 0..3, used to turn bridge prefabs.
    /// </summary>
    private int[] oriByDir = new int[] { 0, 90, 180, 270 };
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // Runs the generator once each time doIt is raised; Startus still sees doIt true and
        // enters test mode, and clearing the flag afterwards stops it from running every frame.
        if (doIt)
        {
            Startus(null, null);
            doIt = false;
        }
    }

    /// <summary>
    /// Builds the height and stair grids for a room and returns true only when a fully connected
    /// layout was found and stored on room. It returns false when all 200 attempts fail and also in
    /// test mode, where geometry is built here instead of being stored. Outside test mode floor and
    /// room must be non-null: room supplies size and origin, floor is passed to the entrance
    /// queries.
    /// </summary>
    public virtual bool Startus(Floor floor, Room room)
    {
        // Test mode is inferred from doIt, which only Update sets before calling; other callers
        // leave it false.
        if (doIt)
            testMode = true;
        else
            testMode = false;
        // Clears debug markers from earlier runs; they are children of this transform, while
        // architecture lives under roomArchitecture.
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
        int sizeX = 0;
        int sizeY = 0;
        if (testMode)
        {
            // The preview is fixed at 5x5, which MakeBoxes relies on through its hard-coded index
            // bound of 4.
            sizeX = 5;
            sizeY = 5;
            foreach (Transform child in roomArchitecture)
            {
                Destroy(child.gameObject);
            }
        }
        else
        {
            // Outside test mode the room's size fixes every grid dimension below.
            sizeX = room.sizeX;
            sizeY = room.sizeY;
        }
        int x;
        int y;
        int scanX;
        int scanY;
        Vector2 noise;
        bool doThisTime = true;
        int rep = 0;
        // Each attempt regenerates everything from new noise; the loop ends on the first attempt
        // whose connection phase reaches a single system, or after 200 attempts.
        for (rep = 0; rep < 200 && doThisTime != false; rep++)
        {
            if (testMode)
            {
                foreach (Transform child in roomArchitecture)
                {
                    Destroy(child.gameObject);
                }
            }
            // Fresh grids per attempt, so stairs and pits from a rejected attempt never carry into
            // the next.
            stairsGrid = ((int[,])System.Array.CreateInstance(typeof(int), new int[] { sizeX, sizeY }));
            grid = ((int[,])System.Array.CreateInstance(typeof(int), new int[] { sizeX, sizeY }));
            // A random offset picks a different patch of the Perlin field each attempt; dividing
            // by the room size below samples one unit of noise across the room.
            noise = new Vector2(UnityEngine.Random.Range(0, 99999), UnityEngine.Random.Range(0, 99999));
            int heightCount = 0;
            int lowestHeight = 9999;
            for (x = 0; x < sizeX; x++)
            {
                for (y = 0; y < sizeY; y++)
                {
                    // Height = floor(curve(noise) * scale * (levels+1)). With levels 4, scale 1
                    // and a curve output of 0.5 this is floor(2.5) = 2; only a curve output of
                    // exactly 1 reaches 5.
                    grid[x, y] = Mathf.FloorToInt((curve.Evaluate(Mathf.PerlinNoise(UnityBuiltins.parseFloat(x + noise.x) / UnityBuiltins.parseFloat(sizeX), UnityBuiltins.parseFloat(y + noise.y) / UnityBuiltins.parseFloat(sizeY))) * scale) * (levels + 1));
                    heightCount = heightCount + grid[x, y];
                    lowestHeight = Mathf.Min(grid[x, y], lowestHeight);
                }
            }
            // Shifts the map down so its lowest cell becomes 0, e.g. heights 2..4 become 0..2;
            // heightCount is summed again for the average below.
            if (lowestHeight != 0)
            {
                print(("lowestHeight for masterRoom is " + lowestHeight) + ", reducing overall height");
                heightCount = 0;
                for (x = 0; x < sizeX; x++)
                {
                    for (y = 0; y < sizeY; y++)
                    {
                        grid[x, y] = Mathf.Max(grid[x, y] - lowestHeight, 0);
                        heightCount = heightCount + grid[x, y];
                    }
                }
            }
            if (testMode == false)
                print(((((("--- MasterRoom with origin [" + room.originX) + ",") + room.originY) + "] has a heightCount of ") + heightCount) + " ---");
            // The average height per cell decides a further flattening: above 1.6 every cell drops
            // by 1, above 2.8 by 2, never below 0. A 5x5 room with heightCount 50 averages 2.0 and
            // drops by 1.
            float averageHeight = (UnityBuiltins.parseFloat(heightCount)) / (UnityBuiltins.parseFloat(sizeX * sizeY));
            if (averageHeight > 1.6f)
            {
                int high = 1;
                if (averageHeight > 2.8f)
                    high = 2;
                for (x = 0; x < sizeX; x++)
                {
                    for (y = 0; y < sizeY; y++)
                        grid[x, y] = Mathf.Max(grid[x, y] - high, 0);
                }
            }
            if (testMode == false)
            {
                // Outside test mode every second cell on each axis is checked; where a door or
                // secret door is near, the cell is forced to ground level and MakeAccess lowers
                // the surroundings into a one-step ramp so the entrance is not walled in.
                for (x = 0; x < sizeX; x = x + 2)
                {
                    for (y = 0; y < sizeY; y = y + 2)
                    {
                        if (worldFunctions.EntranceNear(room.originX + x, room.originY + y, floor) || worldFunctions.TileIsNearSecretEntrance(floor, room.originX + x, room.originY + y))
                        {
                            if (grid[x, y] != 0)
                            {
                                grid[x, y] = 0;
                                // grid[x, y] is already 0 here, so MakeAccess starts its ramp from
                                // level 0.
                                MakeAccess(x, y, grid[x, y]);
                            }
                        }
                    }
                }
            }
            Vector2 dirInc = new Vector2();
            // Pit pass: candidate chasms are collected first, then either one chasm or up to two
            // corner pits are cut.
            if (doPits && !(UnityEngine.Random.value >= hasPitsRate))
            {
                // possiblePitsLocs and stairLocs are pushed in pairs, so one index gives both a
                // chasm and the bridge cell crossing it.
                UnityScript.Lang.Array possiblePitsLocs = new UnityScript.Lang.Array();
                UnityScript.Lang.Array stairLocs = new UnityScript.Lang.Array();
                Vector4 startEnd = new Vector4();
                // Only interior cells at height 0 or 2 can carry a bridge, so the scan skips the
                // border.
                for (x = 1; x < sizeX - 1; x++)
                {
                    for (y = 1; y < sizeY - 1; y++)
                    {
                        if (grid[x, y] == 0 || grid[x, y] == 2)
                        {
                            // Equal heights north and south of this cell allow a chasm along row y
                            // that the cell bridges in the y direction. The chasm starts at column
                            // 0 or 1 and ends at sizeX-2 or sizeX-1, because integer Random.Range
                            // excludes its maximum.
                            if (grid[x, y + 1] == grid[x, y] && grid[x, y - 1] == grid[x, y])
                            {
                                startEnd.x = UnityEngine.Random.Range(0, 2);
                                startEnd.z = UnityEngine.Random.Range(sizeX - 2, sizeX);
                                if (testMode == false)
                                {
                                    // An entrance just outside the west or east wall pulls that
                                    // end of the chasm in by one cell so the doorway keeps a floor
                                    // tile.
                                    if (worldFunctions.EntSecEntOrUpEntHere(room.originX - 1, room.originY + y, 1, floor))
                                        startEnd.x = 1;
                                    if (worldFunctions.EntSecEntOrUpEntHere(room.originX + room.sizeX, room.originY + y, 3, floor))
                                        startEnd.z = room.sizeX - 2;
                                }
                                possiblePitsLocs.Push(new Vector4(startEnd.x, y, startEnd.z, y));
                                // Bridge code for a y-direction crossing: magnitude 5*height plus
                                // an odd direction 1 or 3, e.g. height 2 with the chasm starting
                                // left of the cell gives -11. PaintArea and PaintSystem test that
                                // odd ones digit to hop north or south.
                                if (startEnd.x < x)
                                    stairLocs.Push(new Vector3(x, y, -1 - grid[x, y] * 5));
                                else
                                    stairLocs.Push(new Vector3(x, y, -3 - grid[x, y] * 5));
                            }
                            // Same test on the x axis: equal heights east and west allow a chasm
                            // down column x, bridged by this cell with an even direction 2 or 4.
                            if (grid[x + 1, y] == grid[x, y] && grid[x - 1, y] == grid[x, y])
                            {
                                startEnd.y = UnityEngine.Random.Range(0, 2);
                                startEnd.w = UnityEngine.Random.Range(sizeY - 2, sizeY);
                                if (testMode == false)
                                {
                                    if (worldFunctions.EntSecEntOrUpEntHere(room.originX + x, room.originY - 1, 0, floor))
                                        startEnd.y = 1;
                                    if (worldFunctions.EntSecEntOrUpEntHere(room.originX + x, room.originY + room.sizeY, 2, floor))
                                        startEnd.w = room.sizeY - 2;
                                }
                                possiblePitsLocs.Push(new Vector4(x, startEnd.y, x, startEnd.w));
                                if (startEnd.y > y)
                                    stairLocs.Push(new Vector3(x, y, -2 - grid[x, y] * 5));
                                else
                                    stairLocs.Push(new Vector3(x, y, -4 - grid[x, y] * 5));
                            }
                        }
                    }
                }
                // A candidate chasm is used when Random.value is below hasChasmIfPossibleRate;
                // otherwise, or with no candidates, corner pits are cut instead.
                if (possiblePitsLocs.length > 0 && !(UnityEngine.Random.value >= hasChasmIfPossibleRate))
                {
                    // Integer Random.Range excludes the maximum, so the index always lands on an
                    // existing candidate.
                    int chosen = UnityEngine.Random.Range(0, possiblePitsLocs.length);
                    startEnd = (Vector4)possiblePitsLocs[chosen];
                    int amount = 0;
                    // A chasm whose start and end x differ runs along x, otherwise along y; amount
                    // counts both ends, so 1 to 4 is 4 cells.
                    if (startEnd.x != startEnd.z)
                    {
                        dirInc = new Vector2(1, 0);
                        amount = (int)(startEnd.z - startEnd.x + 1);
                    }
                    else
                    {
                        dirInc = new Vector2(0, 1);
                        amount = (int)(startEnd.w - startEnd.y + 1);
                    }
                    // Marks the chasm cells as pits, stepping from the start by dirInc.
                    for (int a = 0; a < amount; a++)
                        grid[(int)(startEnd.x + dirInc.x * a), (int)(startEnd.y + dirInc.y * a)] = -10;
                    // The paired bridge cell lies inside the chasm just cut, so it keeps height
                    // -10 but gets the negative bridge code that lets the fills cross.
                    stairsGrid[RuntimeServices.UnboxInt32(RuntimeServices.GetProperty(stairLocs[chosen], "x")), RuntimeServices.UnboxInt32(RuntimeServices.GetProperty(stairLocs[chosen], "y"))] = RuntimeServices.UnboxInt32(RuntimeServices.GetProperty(stairLocs[chosen], "z"));
                }
                else
                {
                    UnityScript.Lang.Array freeStartPoints = new UnityScript.Lang.Array();
                    // The four room corners, in the order matching xChange, which holds the
                    // diagonal pointing from each corner into the room.
                    Vector2[] basics = new Vector2[] { new Vector2(0, 0), new Vector2(0, sizeY - 1), new Vector2(sizeX - 1, sizeY - 1), new Vector2(sizeX - 1, 0) };
                    int tryThisStart;
                    // Corners near an entrance are left out so no pit starts at a doorway.
                    for (tryThisStart = 0; tryThisStart < 4; tryThisStart++)
                    {
                        if (testMode == false)
                        {
                            if (worldFunctions.EntranceNear((int)(room.originX + basics[tryThisStart].x), (int)(room.originY + basics[tryThisStart].y), floor) || worldFunctions.TileIsNearSecretEntrance(floor, (int)(room.originX + basics[tryThisStart].x), (int)(room.originY + basics[tryThisStart].y)))
                            {
                                continue;
                            }
                        }
                        freeStartPoints.Push(tryThisStart);
                    }
                    // One or two pits; rooms with sizeX+sizeY under 10 get one, and a lone pit in
                    // a larger room may grow one cell longer through extra.
                    int chasms = UnityEngine.Random.Range(1, 3);
                    int extra = 0;
                    if (sizeX + sizeY < 10)
                        chasms = 1;
                    else if (chasms == 1)
                        extra = 1;
                    Vector2[] xChange = new Vector2[] { new Vector2(1, 1), new Vector2(1, -1), new Vector2(-1, -1), new Vector2(-1, 1) };
                    int xLen = 0;
                    int yLen = 0;
                    int targetedPoint = 0;
                    for (tryThisStart = 0; tryThisStart < chasms && freeStartPoints.length > 0; tryThisStart++)
                    {
                        int tileX;
                        int tileY;
                        // freeStartPoints holds corner numbers 0..3; the chosen number selects
                        // both the corner in basics and its direction in xChange.
                        targetedPoint = UnityEngine.Random.Range(0, freeStartPoints.length);
                        dirInc = xChange[RuntimeServices.UnboxInt32(freeStartPoints[targetedPoint])];
                        // Side lengths run from 1 up to ceil(size/2)-1+extra, since the integer
                        // Random.Range excludes its maximum; for sizeX 6 and extra 0 that is 1 or
                        // 2. A 1x1 result is widened to 2x1.
                        xLen = UnityEngine.Random.Range(1, Mathf.CeilToInt(UnityBuiltins.parseFloat(sizeX) * 0.5f) + extra);
                        yLen = UnityEngine.Random.Range(1, Mathf.CeilToInt(UnityBuiltins.parseFloat(sizeY) * 0.5f) + extra);
                        if (xLen + yLen == 2)
                            xLen = 2;
                        // Outside test mode each side is walked from the corner along the room
                        // edge and cut short at the first tile near an entrance; either side can
                        // end at 0, leaving no pit.
                        if (testMode == false)
                        {
                            x = 0;
                            tileX = (int)basics[RuntimeServices.UnboxInt32(freeStartPoints[targetedPoint])].x;
                            for (; x < xLen; x++, tileX = (int)(tileX + dirInc.x))
                            {
                                if (worldFunctions.EntranceNear(room.originX + tileX, (int)(room.originY + basics[RuntimeServices.UnboxInt32(freeStartPoints[targetedPoint])].y), floor) || worldFunctions.TileIsNearSecretEntrance(floor, room.originX + tileX, (int)(room.originY + basics[RuntimeServices.UnboxInt32(freeStartPoints[targetedPoint])].y)))
                                {
                                    break;
                                }
                            }
                            // x counts the tiles walked before the break, so the side stops just
                            // short of the first tile near an entrance.
                            xLen = x;
                            y = 0;
                            tileY = (int)basics[RuntimeServices.UnboxInt32(freeStartPoints[targetedPoint])].y;
                            for (; y < yLen; y++, tileY = (int)(tileY + dirInc.y))
                            {
                                if (worldFunctions.EntranceNear((int)(room.originX + basics[RuntimeServices.UnboxInt32(freeStartPoints[targetedPoint])].x), room.originY + tileY, floor) || worldFunctions.TileIsNearSecretEntrance(floor, (int)(room.originX + basics[RuntimeServices.UnboxInt32(freeStartPoints[targetedPoint])].x), room.originY + tileY))
                                {
                                    break;
                                }
                            }
                            yLen = y;
                        }
                        // Fills the xLen by yLen rectangle from the corner inward with pit height
                        // -10.
                        x = 0;
                        for (tileX = (int)basics[RuntimeServices.UnboxInt32(freeStartPoints[targetedPoint])].x; x < xLen; )
                        {
                            y = 0;
                            for (tileY = (int)basics[RuntimeServices.UnboxInt32(freeStartPoints[targetedPoint])].y; y < yLen; y++, tileY = (int)(tileY + dirInc.y))
                                grid[tileX, tileY] = -10;
                            x++;
                            tileX = (int)(tileX + dirInc.x);
                        }
                        // Removing the used corner keeps a second pit from starting there.
                        freeStartPoints.RemoveAt(targetedPoint);
                    }
                }
            }
            // Labels each flat region, cells of equal height joined by 4-neighbours or bridges,
            // with an id from 1 upward; pit cells never start a region, and currentArea ends one
            // past the last id.
            int[,] areaGrid = ((int[,])System.Array.CreateInstance(typeof(int), new int[] { sizeX, sizeY }));
            int currentArea = 1;
            for (x = 0; x < sizeX; x++)
            {
                for (y = 0; y < sizeY; y++)
                    if (areaGrid[x, y] == 0 && grid[x, y] >= 0)
                    {
                        // PaintArea labels the whole region from this seed, so its other cells are
                        // skipped by the areaGrid check.
                        PaintArea(currentArea, grid[x, y], x, y, grid, areaGrid, stairsGrid);
                        currentArea++;
                    }
            }
            // Debug view: a random colour per area id and one marker per cell, with pits drawn at
            // height 0.
            if (debug)
            {
                markerColors = new UnityEngine.Color[currentArea + 1];
                foreach (Transform child in transform)
                {
                    Destroy(child.gameObject);
                }
                for (int i = 0; i < markerColors.Length; i++)
                {
                    markerColors[i] = new UnityEngine.Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value, 1);
                }
                for (x = 0; x < sizeX; x++)
                {
                    for (y = 0; y < sizeY; y++)
                        MakeMarker(x, y, (int)(Mathf.Max(grid[x, y], 0)), areaGrid[x, y]);
                }
            }
            // Index 0 stays unused because area ids start at 1; each list holds the ids this area
            // already has a stair with.
            UnityScript.Lang.Array[] connectedAreasByArea = new UnityScript.Lang.Array[currentArea];
            for (int i_1 = 0; i_1 < connectedAreasByArea.Length; i_1++)
                connectedAreasByArea[i_1] = new UnityScript.Lang.Array();
            UnityScript.Lang.Array possibleConnections = new UnityScript.Lang.Array();
            bool notAlreadyContained = false;
            Vector4 connection = new Vector4();
            bool done = false;
            int areaSwitching = 0;
            // System ids group cells reachable from one another by walking, stairs and bridges;
            // all zero on the first cycle.
            int[,] areaSystemGrid = ((int[,])System.Array.CreateInstance(typeof(int), new int[] { grid.GetLength(0), grid.GetLength(1) }));
            int currentSystem;
            int currentAreaSystem;
            int cycles = 0;
            // Connection phase: in each cycle every area may add a stair of its own, then systems
            // are recounted; it stops once one system covers every non-pit cell, with at most two
            // cycles per area slot.
            for (cycles = 0; cycles < (connectedAreasByArea.Length * 2) && !done; cycles++)
            {
                for (x = 0; x < sizeX; x++)
                {
                    for (y = 0; y < sizeY; y++)
                    {
                        if (grid[x, y] < 0)
                        {
                            continue;
                        }
                        // Per-cell scratch: its area id, its height and its current system id.
                        currentArea = areaGrid[x, y];
                        areaSwitching = grid[x, y];
                        currentAreaSystem = areaSystemGrid[x, y];
                        // Each pushed stair lengthens an area's list by one, so once an area has
                        // more links than the cycle count its cells are skipped for the rest of
                        // the cycle.
                        if (connectedAreasByArea[currentArea].length <= cycles)
                        {
                            possibleConnections.Clear();
                            // North scan: walk up the column while the previous cell is still at
                            // this area's height or the walk passes through this same area, and
                            // stop at anything else.
                            scanX = x;
                            for (scanY = y + 1; scanY < areaGrid.GetLength(1); scanY++)
                            {
                                if (grid[scanX, scanY - 1] != areaSwitching)
                                {
                                    if (areaGrid[scanX, scanY] == currentArea)
                                    {
                                        continue;
                                    }
                                    break;
                                }
                                // A target must belong to another area and be exactly one
                                // half-step higher, so every stair climbs by one.
                                if (areaGrid[scanX, scanY] != currentArea && grid[scanX, scanY] == (areaSwitching + 1))
                                {
                                    // On cycle 0 every system id is still 0, so only later cycles
                                    // filter out targets already in this system.
                                    if (cycles == 0 || cycles > 0 && (areaSystemGrid[scanX, scanY] != currentAreaSystem))
                                    {
                                        notAlreadyContained = false;
                                        // Skips targets that already list this area, so the scans
                                        // add at most one stair between a pair of areas.
                                        for (int sA = 0; sA < connectedAreasByArea[areaGrid[scanX, scanY]].length; sA++)
                                        {
                                            if (RuntimeServices.EqualityOperator(connectedAreasByArea[areaGrid[scanX, scanY]][sA], currentArea))
                                            {
                                                notAlreadyContained = true;
                                                break;
                                            }
                                        }
                                        if (!notAlreadyContained)
                                        {
                                            // The stair goes on the last cell before the target,
                                            // which must be free; it is also refused when the cell
                                            // to its east holds an x-direction bridge code -2 or
                                            // -12.
                                            if (stairsGrid[scanX, scanY - 1] == 0 && stairsGrid[Mathf.Clamp(scanX + 1, 0, sizeX - 1), scanY - 1] != -2 && stairsGrid[Mathf.Clamp(scanX + 1, 0, sizeX - 1), scanY - 1] != -12)
                                                possibleConnections.Push(new Vector4(scanX, scanY - 1, 0, areaGrid[scanX, scanY]));
                                        }
                                    }
                                }
                            }
                            scanY = y;
                            // East scan, same rules, with the stair on the cell west of the target
                            // and direction index 1.
                            for (scanX = x + 1; scanX < areaGrid.GetLength(0); scanX++)
                            {
                                if (grid[scanX - 1, scanY] != areaSwitching)
                                {
                                    if (areaGrid[scanX, scanY] == currentArea)
                                    {
                                        continue;
                                    }
                                    break;
                                }
                                if (areaGrid[scanX, scanY] != currentArea && grid[scanX, scanY] == (areaSwitching + 1))
                                {
                                    if (cycles == 0 || cycles > 0 && (areaSystemGrid[scanX, scanY] != currentAreaSystem))
                                    {
                                        notAlreadyContained = false;
                                        for (int sA = 0; sA < connectedAreasByArea[areaGrid[scanX, scanY]].length; sA++)
                                        {
                                            if (RuntimeServices.EqualityOperator(connectedAreasByArea[areaGrid[scanX, scanY]][sA], currentArea))
                                            {
                                                notAlreadyContained = true;
                                                break;
                                            }
                                        }
                                        if (!notAlreadyContained)
                                        {
                                            if (stairsGrid[scanX - 1, scanY] == 0 && stairsGrid[scanX - 1, Mathf.Clamp(scanY + 1, 0, sizeY - 1)] != -3 && stairsGrid[scanX - 1, Mathf.Clamp(scanY + 1, 0, sizeY - 1)] != -13)
                                                possibleConnections.Push(new Vector4(scanX - 1, scanY, 1, areaGrid[scanX, scanY]));
                                        }
                                    }
                                }
                            }
                            scanX = x;
                            // South scan, direction index 2, stair on the cell north of the
                            // target.
                            for (scanY = y - 1; scanY >= 0; scanY--)
                            {
                                if (grid[scanX, scanY + 1] != areaSwitching)
                                {
                                    if (areaGrid[scanX, scanY] == currentArea)
                                    {
                                        continue;
                                    }
                                    break;
                                }
                                if (areaGrid[scanX, scanY] != currentArea && grid[scanX, scanY] == (areaSwitching + 1))
                                {
                                    if (cycles == 0 || cycles > 0 && (areaSystemGrid[scanX, scanY] != currentAreaSystem))
                                    {
                                        notAlreadyContained = false;
                                        for (int sA = 0; sA < connectedAreasByArea[areaGrid[scanX, scanY]].length; sA++)
                                        {
                                            if (RuntimeServices.EqualityOperator(connectedAreasByArea[areaGrid[scanX, scanY]][sA], currentArea))
                                            {
                                                notAlreadyContained = true;
                                                break;
                                            }
                                        }
                                        if (!notAlreadyContained)
                                        {
                                            if (stairsGrid[scanX, scanY + 1] == 0 && stairsGrid[Mathf.Clamp(scanX - 1, 0, sizeX - 1), scanY + 1] != -4 && stairsGrid[Mathf.Clamp(scanX - 1, 0, sizeX - 1), scanY + 1] != -14)
                                                possibleConnections.Push(new Vector4(scanX, scanY + 1, 2, areaGrid[scanX, scanY]));
                                        }
                                    }
                                }
                            }
                            scanY = y;
                            // West scan, direction index 3, stair on the cell east of the target.
                            for (scanX = x - 1; scanX >= 0; scanX--)
                            {
                                if (grid[scanX + 1, scanY] != areaSwitching)
                                {
                                    if (areaGrid[scanX, scanY] == currentArea)
                                    {
                                        continue;
                                    }
                                    break;
                                }
                                if (areaGrid[scanX, scanY] != currentArea && grid[scanX, scanY] == (areaSwitching + 1))
                                {
                                    if (cycles == 0 || cycles > 0 && (areaSystemGrid[scanX, scanY] != currentAreaSystem))
                                    {
                                        notAlreadyContained = false;
                                        for (int sA = 0; sA < connectedAreasByArea[areaGrid[scanX, scanY]].length; sA++)
                                        {
                                            if (RuntimeServices.EqualityOperator(connectedAreasByArea[areaGrid[scanX, scanY]][sA], currentArea))
                                            {
                                                notAlreadyContained = true;
                                                break;
                                            }
                                        }
                                        if (!notAlreadyContained)
                                        {
                                            if (stairsGrid[scanX + 1, scanY] == 0 && stairsGrid[scanX + 1, Mathf.Clamp(scanY - 1, 0, sizeY - 1)] != -1 && stairsGrid[scanX + 1, Mathf.Clamp(scanY - 1, 0, sizeY - 1)] != -11)
                                                possibleConnections.Push(new Vector4(scanX + 1, scanY, 3, areaGrid[scanX, scanY]));
                                        }
                                    }
                                }
                            }
                            if (possibleConnections.length > 0)
                            {
                                // One candidate is picked at random; the stored code is
                                // direction+1, so a stair facing north becomes 1.
                                connection = (Vector4)possibleConnections[UnityEngine.Random.Range(0, possibleConnections.length)];
                                stairsGrid[(int)connection.x, (int)connection.y] = (int)(connection.z + 1);
                                // Both areas record the link so neither adds a second stair to the
                                // other; connection.w is pushed as the float the Vector4 holds.
                                connectedAreasByArea[currentArea].Push(connection.w);
                                connectedAreasByArea[(int)(connection.w)].Push(currentArea);
                                // The cell the stair reaches is repainted into this cell's system
                                // at once, so later cells in the same cycle see the merge before
                                // the full recount.
                                if (areaSystemGrid[(int)(connection.x + directionIncs[(int)connection.z].x), (int)(connection.y + directionIncs[(int)connection.z].y)] != currentAreaSystem)
                                    PaintSystem(currentAreaSystem, (int)(connection.x + directionIncs[(int)connection.z].x), (int)(connection.y + directionIncs[(int)connection.z].y), grid, stairsGrid, areaSystemGrid);
                                // In test mode stairs are instantiated as soon as they are chosen;
                                // otherwise they are built later from the stored grid.
                                if (testMode)
                                    MakeStairs(grid, stairsGrid, (int)connection.x, (int)connection.y, transform.position, null, currentArea, (int)connection.w);
                            }
                        }
                    }
                }
                // Recounts systems from scratch; currentSystem ends one past the number found, so
                // 2 means everything is connected. With no walkable cell the count stays 1 and the
                // attempt cycles until it fails.
                areaSystemGrid = ((int[,])System.Array.CreateInstance(typeof(int), new int[] { grid.GetLength(0), grid.GetLength(1) }));
                currentSystem = 1;
                for (x = 0; x < grid.GetLength(0); x++)
                {
                    for (y = 0; y < grid.GetLength(1); y++)
                    {
                        if (grid[x, y] < 0)
                        {
                            continue;
                        }
                        else if (areaSystemGrid[x, y] == 0)
                        {
                            PaintSystem(currentSystem, x, y, grid, stairsGrid, areaSystemGrid);
                            currentSystem++;
                        }
                    }
                }
                if (currentSystem == 2)
                {
                    done = true;
                    // break skips the loop's cycles++, so a success always leaves cycles below the
                    // limit tested after the loop.
                    break;
                }
            }
            print(("Cycles: " + (cycles - 1)) + " (maxCycles: " + (connectedAreasByArea.Length * 2 - 1) + ")");
            // Reaching the cycle limit means some areas stayed unconnected, so the attempt is
            // rejected and the outer loop tries new noise.
            if (cycles >= connectedAreasByArea.Length * 2)
                doThisTime = true;
            else
                doThisTime = false;
        }
        // All 200 attempts failed; nothing is stored on room.
        if (doThisTime)
            return false;
        // Test mode builds the preview's blocks here, its stairs having been made during
        // connection, and returns false because nothing is stored.
        if (testMode)
        {
            for (x = 0; x < sizeX; x++)
            {
                for (y = 0; y < sizeY; y++)
                    MakeBoxes(x, y, grid[x, y], grid, stairsGrid, transform.position, null, null, null);
            }
            return false;
        }
        else
        {
            room.masterGrid = ((int[,])System.Array.CreateInstance(typeof(int), new int[] { sizeX, sizeY }));
            room.masterStairsGrid = ((int[,])System.Array.CreateInstance(typeof(int), new int[] { sizeX, sizeY }));
            // Room height counts storeys: each cell needs ceil(h/2), at least 2 overall, plus one.
            // A highest cell of 5 half-steps gives ceil(2.5) = 3 and a room height of 4.
            int max = 2;
            int heightVal;
            for (x = 0; x < sizeX; x++)
            {
                for (y = 0; y < sizeY; y++)
                {
                    heightVal = Mathf.CeilToInt(UnityBuiltins.parseFloat(grid[x, y]) / 2f);
                    if (heightVal > max)
                        max = heightVal;
                    // Copies are kept so the scratch grids can be reused by the next call.
                    room.masterGrid[x, y] = grid[x, y];
                    room.masterStairsGrid[x, y] = stairsGrid[x, y];
                }
            }
            room.height = max + 1;
        }
        return true;
    }

    /// <summary>
    /// Makes a cell at height cL leavable by steps of at most one half-level. It returns true as
    /// soon as a neighbour sits at cL or cL+1; lower neighbours are ignored, and a higher one is
    /// flattened to cL+1 and searched from in turn. A row 0, 3, 4 with nothing else around becomes
    /// 0, 1, 2. It returns false when every branch ran out, but the lowered cells stay lowered.
    /// </summary>
    public virtual bool MakeAccess(int x, int y, int cL)
    {
        int newX;
        int newY;
        for (int i = 0; i < 4; i++)
        {
            newX = (int)(x + directionIncs[i].x);
            newY = (int)(y + directionIncs[i].y);
            // Directions leaving the grid are skipped rather than clamped.
            if (newX < 0 || newY < 0 || newX >= grid.GetLength(0) || newY >= grid.GetLength(1))
            {
                continue;
            }
            if (grid[newX, newY] == cL + 1 || grid[newX, newY] == cL)
            {
                return true;
            }
            else if (grid[newX, newY] < cL)
            {
                continue;
            }
            else
            {
                // This branch only runs for neighbours above cL+1, so the assignment always lowers
                // them.
                grid[newX, newY] = cL + 1;
                if (MakeAccess(newX, newY, cL + 1))
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Recursive flood fill writing currentArea into areaGrid for every cell of height areaHeight
    /// reachable through 4-neighbours. A neighbour holding a bridge code of the matching axis is
    /// labelled too, and the fill jumps two cells to continue on the far bank, so a bridge joins
    /// both banks into one area. Clamping at the border returns the cell itself, already labelled,
    /// so edges need no bounds test; only cells still 0 in areaGrid are entered.
    /// </summary>
    public virtual void PaintArea(int currentArea, int areaHeight, int x, int y, int[,] grid, int[,] areaGrid, int[,] stairsGridAct)
    {
        areaGrid[x, y] = currentArea;
        if (areaGrid[x, Mathf.Clamp(y + 1, 0, areaGrid.GetLength(1) - 1)] == 0)
        {
            if (grid[x, Mathf.Clamp(y + 1, 0, areaGrid.GetLength(1) - 1)] == areaHeight)
                PaintArea(currentArea, areaHeight, x, Mathf.Clamp(y + 1, 0, areaGrid.GetLength(1) - 1), grid, areaGrid, stairsGridAct);
            else if (stairsGridAct[x, Mathf.Clamp(y + 1, 0, areaGrid.GetLength(1) - 1)] < 0)
            {
                int connect = stairsGridAct[x, Mathf.Clamp(y + 1, 0, areaGrid.GetLength(1) - 1)];
                // Going north or south, only y-direction bridges, with ones digit 1 or 3, can be
                // crossed.
                if (connect == -1 || connect == -11 || connect == -3 || connect == -13)
                {
                    areaGrid[x, Mathf.Clamp(y + 1, 0, areaGrid.GetLength(1) - 1)] = currentArea;
                    // The jump to y+2 continues on the far bank; at the last row the clamp can
                    // land back on the bridge cell itself.
                    PaintArea(currentArea, areaHeight, x, Mathf.Clamp(y + 2, 0, areaGrid.GetLength(1) - 1), grid, areaGrid, stairsGridAct);
                }
            }
        }
        if (areaGrid[Mathf.Clamp(x + 1, 0, areaGrid.GetLength(0) - 1), y] == 0)
        {
            if (grid[Mathf.Clamp(x + 1, 0, areaGrid.GetLength(0) - 1), y] == areaHeight)
                PaintArea(currentArea, areaHeight, Mathf.Clamp(x + 1, 0, areaGrid.GetLength(0) - 1), y, grid, areaGrid, stairsGridAct);
            else if (stairsGridAct[Mathf.Clamp(x + 1, 0, areaGrid.GetLength(0) - 1), y] < 0)
            {
                int connect = stairsGridAct[Mathf.Clamp(x + 1, 0, areaGrid.GetLength(0) - 1), y];
                // Going east or west, only x-direction bridges, with ones digit 2 or 4, can be
                // crossed.
                if (connect == -2 || connect == -12 || connect == -4 || connect == -14)
                {
                    areaGrid[Mathf.Clamp(x + 1, 0, areaGrid.GetLength(0) - 1), y] = currentArea;
                    PaintArea(currentArea, areaHeight, Mathf.Clamp(x + 2, 0, areaGrid.GetLength(0) - 1), y, grid, areaGrid, stairsGridAct);
                }
            }
        }
        if (areaGrid[x, Mathf.Clamp(y - 1, 0, areaGrid.GetLength(1) - 1)] == 0)
        {
            if (grid[x, Mathf.Clamp(y - 1, 0, areaGrid.GetLength(1) - 1)] == areaHeight)
                PaintArea(currentArea, areaHeight, x, Mathf.Clamp(y - 1, 0, areaGrid.GetLength(1) - 1), grid, areaGrid, stairsGridAct);
            else if (stairsGridAct[x, Mathf.Clamp(y - 1, 0, areaGrid.GetLength(1) - 1)] < 0)
            {
                int connect = stairsGridAct[x, Mathf.Clamp(y - 1, 0, areaGrid.GetLength(1) - 1)];
                if (connect == -1 || connect == -11 || connect == -3 || connect == -13)
                {
                    areaGrid[x, Mathf.Clamp(y - 1, 0, areaGrid.GetLength(1) - 1)] = currentArea;
                    PaintArea(currentArea, areaHeight, x, Mathf.Clamp(y - 2, 0, areaGrid.GetLength(1) - 1), grid, areaGrid, stairsGridAct);
                }
            }
        }
        if (areaGrid[Mathf.Clamp(x - 1, 0, areaGrid.GetLength(0) - 1), y] == 0)
        {
            if (grid[Mathf.Clamp(x - 1, 0, areaGrid.GetLength(0) - 1), y] == areaHeight)
                PaintArea(currentArea, areaHeight, Mathf.Clamp(x - 1, 0, areaGrid.GetLength(0) - 1), y, grid, areaGrid, stairsGridAct);
            else if (stairsGridAct[Mathf.Clamp(x - 1, 0, areaGrid.GetLength(0) - 1), y] < 0)
            {
                int connect = stairsGridAct[Mathf.Clamp(x - 1, 0, areaGrid.GetLength(0) - 1), y];
                if (connect == -2 || connect == -12 || connect == -4 || connect == -14)
                {
                    areaGrid[Mathf.Clamp(x - 1, 0, areaGrid.GetLength(0) - 1), y] = currentArea;
                    PaintArea(currentArea, areaHeight, Mathf.Clamp(x - 2, 0, areaGrid.GetLength(0) - 1), y, grid, areaGrid, stairsGridAct);
                }
            }
        }
    }

    /// <summary>
    /// Depth-first walk over the area link lists that marks each reachable area in
    /// connectedTheseAreas and counts it in amountOfConnectedAreas. The caller must allocate the
    /// flags for every area id and reset the counter first; list entries are unboxed as ints.
    /// </summary>
    public virtual void AccumulateConnectedAreas(int area, UnityScript.Lang.Array[] connectedAreasByArea)
    {
        connectedTheseAreas[area] = true;
        amountOfConnectedAreas++;
        for (int i = 0; i < connectedAreasByArea[area].length; i++)
        {
            if (!connectedTheseAreas[RuntimeServices.UnboxInt32(connectedAreasByArea[area][i])])
                AccumulateConnectedAreas(RuntimeServices.UnboxInt32(connectedAreasByArea[area][i]), connectedAreasByArea);
        }
    }

    /// <summary>
    /// Recursive fill giving currentSystem to every cell reachable on foot: equal-height
    /// neighbours, a neighbour whose stair points back at this cell (north code 3, east 4, south 1,
    /// west 2), or a bridge on the matching axis, jumped as in PaintArea. A cell holding a stair
    /// also continues to the upper cell it points at, so a stair joins its ends both ways. Cells
    /// already in currentSystem are skipped, which lets Startus merge one system into another by
    /// repainting.
    /// </summary>
    public virtual void PaintSystem(int currentSystem, int x, int y, int[,] grid, int[,] stairsGrid, int[,] areaSystemGrid)
    {
        areaSystemGrid[x, y] = currentSystem;
        if (areaSystemGrid[x, Mathf.Clamp(y + 1, 0, grid.GetLength(1) - 1)] != currentSystem)
        {
            if (grid[x, Mathf.Clamp(y + 1, 0, grid.GetLength(1) - 1)] == grid[x, y])
                PaintSystem(currentSystem, x, Mathf.Clamp(y + 1, 0, grid.GetLength(1) - 1), grid, stairsGrid, areaSystemGrid);
            else if (stairsGrid[x, Mathf.Clamp(y + 1, 0, grid.GetLength(1) - 1)] == 3)
                PaintSystem(currentSystem, x, Mathf.Clamp(y + 1, 0, grid.GetLength(1) - 1), grid, stairsGrid, areaSystemGrid);
            else if (stairsGrid[x, Mathf.Clamp(y + 1, 0, grid.GetLength(1) - 1)] < 0 && Mathf.Abs(stairsGrid[x, Mathf.Clamp(y + 1, 0, grid.GetLength(1) - 1)]) % 2 == 1)
            {
                areaSystemGrid[x, Mathf.Clamp(y + 1, 0, grid.GetLength(1) - 1)] = currentSystem;
                PaintSystem(currentSystem, x, Mathf.Clamp(y + 2, 0, grid.GetLength(1) - 1), grid, stairsGrid, areaSystemGrid);
            }
        }
        if (areaSystemGrid[Mathf.Clamp(x + 1, 0, grid.GetLength(0) - 1), y] != currentSystem)
        {
            if (grid[Mathf.Clamp(x + 1, 0, grid.GetLength(0) - 1), y] == grid[x, y])
                PaintSystem(currentSystem, Mathf.Clamp(x + 1, 0, grid.GetLength(0) - 1), y, grid, stairsGrid, areaSystemGrid);
            else if (stairsGrid[Mathf.Clamp(x + 1, 0, grid.GetLength(0) - 1), y] == 4)
                PaintSystem(currentSystem, Mathf.Clamp(x + 1, 0, grid.GetLength(0) - 1), y, grid, stairsGrid, areaSystemGrid);
            else if (stairsGrid[Mathf.Clamp(x + 1, 0, grid.GetLength(0) - 1), y] < 0 && Mathf.Abs(stairsGrid[Mathf.Clamp(x + 1, 0, grid.GetLength(0) - 1), y]) % 2 == 0)
            {
                areaSystemGrid[Mathf.Clamp(x + 1, 0, grid.GetLength(0) - 1), y] = currentSystem;
                PaintSystem(currentSystem, Mathf.Clamp(x + 2, 0, grid.GetLength(0) - 1), y, grid, stairsGrid, areaSystemGrid);
            }
        }
        if (areaSystemGrid[x, Mathf.Clamp(y - 1, 0, grid.GetLength(1) - 1)] != currentSystem)
        {
            if (grid[x, Mathf.Clamp(y - 1, 0, grid.GetLength(1) - 1)] == grid[x, y])
                PaintSystem(currentSystem, x, Mathf.Clamp(y - 1, 0, grid.GetLength(1) - 1), grid, stairsGrid, areaSystemGrid);
            else if (stairsGrid[x, Mathf.Clamp(y - 1, 0, grid.GetLength(1) - 1)] == 1)
                PaintSystem(currentSystem, x, Mathf.Clamp(y - 1, 0, grid.GetLength(1) - 1), grid, stairsGrid, areaSystemGrid);
            else if (stairsGrid[x, Mathf.Clamp(y - 1, 0, grid.GetLength(1) - 1)] < 0 && Mathf.Abs(stairsGrid[x, Mathf.Clamp(y - 1, 0, grid.GetLength(1) - 1)]) % 2 == 1)
            {
                areaSystemGrid[x, Mathf.Clamp(y - 1, 0, grid.GetLength(1) - 1)] = currentSystem;
                PaintSystem(currentSystem, x, Mathf.Clamp(y - 2, 0, grid.GetLength(1) - 1), grid, stairsGrid, areaSystemGrid);
            }
        }
        if (areaSystemGrid[Mathf.Clamp(x - 1, 0, grid.GetLength(0) - 1), y] != currentSystem)
        {
            if (grid[Mathf.Clamp(x - 1, 0, grid.GetLength(0) - 1), y] == grid[x, y])
                PaintSystem(currentSystem, Mathf.Clamp(x - 1, 0, grid.GetLength(0) - 1), y, grid, stairsGrid, areaSystemGrid);
            else if (stairsGrid[Mathf.Clamp(x - 1, 0, grid.GetLength(0) - 1), y] == 2)
                PaintSystem(currentSystem, Mathf.Clamp(x - 1, 0, grid.GetLength(0) - 1), y, grid, stairsGrid, areaSystemGrid);
            else if (stairsGrid[Mathf.Clamp(x - 1, 0, grid.GetLength(0) - 1), y] < 0 && Mathf.Abs(stairsGrid[Mathf.Clamp(x - 1, 0, grid.GetLength(0) - 1), y]) % 2 == 0)
            {
                areaSystemGrid[Mathf.Clamp(x - 1, 0, grid.GetLength(0) - 1), y] = currentSystem;
                PaintSystem(currentSystem, Mathf.Clamp(x - 2, 0, grid.GetLength(0) - 1), y, grid, stairsGrid, areaSystemGrid);
            }
        }
        // stairsGrid[x, y]-1 is the direction index, so a code of 2 leads to x+1 on the same row.
        if (stairsGrid[x, y] > 0 && areaSystemGrid[(int)(x + directionIncs[stairsGrid[x, y] - 1].x), (int)(y + directionIncs[stairsGrid[x, y] - 1].y)] != currentSystem)
            PaintSystem(currentSystem, (int)(x + directionIncs[stairsGrid[x, y] - 1].x), (int)(y + directionIncs[stairsGrid[x, y] - 1].y), grid, stairsGrid, areaSystemGrid);
    }

    /// <summary>
    /// Debug marker at cell (x, y) raised by z half-levels, tinted through its child "m" with the
    /// colour of the given area.
    /// </summary>
    public virtual void MakeMarker(int x, int y, int z, int area)
    {
        GameObject prefab = markerPrefab;
        // Cells sit 100 units apart, and each half-level adds 50 units of height.
        Vector3 pos = (transform.position + new Vector3(x, UnityBuiltins.parseFloat(z) / 2, y) * 100);
        GameObject marker = ((GameObject)(Instantiate(prefab, pos, Quaternion.identity)));
        marker.transform.parent = transform;
        marker.transform.Find("m").renderer.material.SetColor("_Color", markerColors[area]);
    }

    /// <summary>
    /// Instantiates the stair of a cell whose code is positive, under roomArchitecture at the
    /// cell's own height. The prefab comes from slots 21..24 by code, so the table needs at least
    /// 25 entries; test mode ignores prefabs and uses additionalPrefabs. In debug mode an extra
    /// marker shows both linked areas' colours, which needs markerColors filled for both ids.
    /// </summary>
    public virtual void MakeStairs(int[,] gridActual, int[,] stairsGridActual, int x, int y, Vector3 worldOrigin, GameObject[] prefabs, int fromArea, int toArea)
    {
        if (stairsGridActual[x, y] <= 0)
            return;
        GameObject[] prefabSelect = prefabs;
        if (testMode)
            prefabSelect = additionalPrefabs;
        // Slot 21 serves code 1 (north) through slot 24 for code 4 (west).
        GameObject prefab = prefabSelect[21 + (stairsGridActual[x, y] - 1)];
        Vector3 pos = (worldOrigin + new Vector3(x, UnityBuiltins.parseFloat(gridActual[x, y]) / 2, y) * 100);
        GameObject marker = ((GameObject)(Instantiate(prefab, pos, Quaternion.identity)));
        marker.transform.parent = roomArchitecture;
        if (debug)
        {
            prefab = stairsMarkerPrefabs[stairsGridActual[x, y] - 1];
            pos = (worldOrigin + new Vector3(x, UnityBuiltins.parseFloat(gridActual[x, y]) / 2, y) * 100);
            marker = ((GameObject)(Instantiate(prefab, pos, Quaternion.identity)));
            marker.transform.parent = roomArchitecture;
            marker.transform.Find("from").renderer.material.SetColor("_Color", markerColors[fromArea]);
            marker.transform.Find("to").renderer.material.SetColor("_Color", markerColors[toArea]);
        }
    }

    /// <summary>
    /// Builds a room's geometry from room.masterGrid and room.masterStairsGrid, so Startus must
    /// have returned true for that room first. Each cell gets blocks and edges through MakeBoxes
    /// and, where it holds a stair, the stair through MakeStairs; area ids are passed as 1 because
    /// areas are not kept after generation.
    /// </summary>
    public virtual void ConstructMasterRoomStuff(Vector3 worldOrigin, Room room, Floor floor, RoomDetailType referenceDetailType)
    {
        int x;
        int y;
        for (x = 0; x < room.masterGrid.GetLength(0); x++)
        {
            for (y = 0; y < room.masterGrid.GetLength(1); y++)
            {
                MakeBoxes(x, y, room.masterGrid[x, y], room.masterGrid, room.masterStairsGrid, worldOrigin, referenceDetailType.additionalPrefabs, floor, room);
                MakeStairs(room.masterGrid, room.masterStairsGrid, x, y, worldOrigin, referenceDetailType.additionalPrefabs, 1, 1);
            }
        }
    }

    /// <summary>
    /// Places all geometry for one cell of height level: stacked blocks, a half block on odd
    /// levels, the floor plane, edge pieces toward lower neighbours and rails, or for a pit cell
    /// only its bridge. Prefabs come from fixed slots: 0-8 blocks and edges, 9-20 rails and
    /// stair-side pieces, 25 bridges. Outside test mode floor.typeIndex picks a style: type 2
    /// compares raw heights, the others compare heights rounded down to whole storeys, and type 0
    /// skips extra pieces beside stairs.
    /// </summary>
    public virtual void MakeBoxes(int x, int y, int level, int[,] gridActual, int[,] stairsGridActual, Vector3 worldOrigin, GameObject[] prefabs, Floor floor, Room room)
    {
        GameObject marker = null;
        GameObject[] prefabSelect = prefabs;
        int type = 0;
        if (testMode)
            prefabSelect = additionalPrefabs;
        else
            type = floor.typeIndex;
        if (level < 0)
        {
            if (testMode)
            {
                marker = ((GameObject)(Instantiate(testMarkerTilePrefab, worldOrigin + new Vector3(x, 0, y) * 100, Quaternion.identity)));
                marker.transform.parent = roomArchitecture;
            }
            if (stairsGridActual[x, y] < 0)
            {
                // The bridge sits at storey floor(|code|/10) and turns by the direction in the
                // ones digit; for -13 that is storey 1 with oriByDir[2] = 180 degrees.
                marker = ((GameObject)(Instantiate(prefabSelect[25], worldOrigin + new Vector3(x, Mathf.FloorToInt(UnityBuiltins.parseFloat(Mathf.Abs(stairsGridActual[x, y])) / 10), y) * 100, Quaternion.Euler(0, oriByDir[(Mathf.Abs(stairsGridActual[x, y]) % 10) - 1], 0))));
                marker.transform.parent = roomArchitecture;
            }
            return;
        }
        else
        {
            // Slot 1 replaces slot 0 only for cells exactly at level 2.
            GameObject fringeUsed = prefabSelect[0];
            if (level == 2)
                fringeUsed = prefabSelect[1];
            // Height rounded down to whole storeys in half-steps: level 5 gives 4.
            int lowerLevels = level - level % 2;
            int[] neighborsVals = new int[4];
            int compUse = lowerLevels;
            if (type == 2)
            {
                // Type 2 keeps odd heights as distinct edges; neighbour slots off the grid stay 0,
                // so they count as lower.
                compUse = level;
                if (y < room.sizeY - 1)
                    neighborsVals[0] = gridActual[x, y + 1];
                if (x < room.sizeX - 1)
                    neighborsVals[1] = gridActual[x + 1, y];
                if (y > 0)
                    neighborsVals[2] = gridActual[x, y - 1];
                if (x > 0)
                    neighborsVals[3] = gridActual[x - 1, y];
            }
            else
            {
                if (testMode)
                {
                    // The preview is 5x5, so 4 is its last index.
                    if (y < 4)
                        neighborsVals[0] = gridActual[x, y + 1] - gridActual[x, y + 1] % 2;
                    if (x < 4)
                        neighborsVals[1] = gridActual[x + 1, y] - gridActual[x + 1, y] % 2;
                }
                else
                {
                    if (y < room.sizeY - 1)
                        neighborsVals[0] = gridActual[x, y + 1] - gridActual[x, y + 1] % 2;
                    if (x < room.sizeX - 1)
                        neighborsVals[1] = gridActual[x + 1, y] - gridActual[x + 1, y] % 2;
                }
                if (y > 0)
                    neighborsVals[2] = gridActual[x, y - 1] - gridActual[x, y - 1] % 2;
                if (x > 0)
                    neighborsVals[3] = gridActual[x - 1, y] - gridActual[x - 1, y] % 2;
            }
            //lowerLevels
            for (int i = 0; i < level - level % 2; i = i + 2)
            {
                marker = ((GameObject)(Instantiate(fringeUsed, worldOrigin + new Vector3(x, i / 2, y) * 100, Quaternion.identity)));
                marker.transform.parent = roomArchitecture;
            }
            if (type != 2)
            {
                for (int i = 0; i < level % 2; i++)
                {
                    // Odd levels add a half block on top at storey (level-1)/2; outside type 2 it
                    // alternates 0 and 90 degrees in a checkerboard by cell parity.
                    marker = ((GameObject)(Instantiate(prefabSelect[2], worldOrigin + new Vector3(x, ((level - 1) / 2), y) * 100, Quaternion.Euler(0, Mathf.Repeat((x % 2) + (y % 2), 2) * 90, 0))));
                    marker.transform.parent = roomArchitecture;
                }
            }
            else
            {
                for (int i = 0; i < level % 2; i++)
                {
                    marker = ((GameObject)(Instantiate(prefabSelect[2], worldOrigin + new Vector3(x, ((level - 1) / 2), y) * 100, Quaternion.identity)));
                    marker.transform.parent = roomArchitecture;
                }
            }
            GameObject backFringeUsed = prefabSelect[5];
            GameObject railUsed = prefabSelect[6];
            // Odd levels swap in slots 7 and 8 for the back pieces and rails.
            if (lowerLevels != level)
            {
                railUsed = prefabSelect[8];
                backFringeUsed = prefabSelect[7];
            }
            //floorPlane
            if (lowerLevels != 0)
                if (testMode)
                {
                    marker = ((GameObject)(Instantiate(prefabSelect[3], worldOrigin + new Vector3(x, ((level - (level % 2)) / 2), y) * 100, Quaternion.identity)));
                    marker.transform.parent = roomArchitecture;
                }
                else
                    worldFunctions.MakeFloorPlane(floor, room.originX + x, room.originY + y, ((level - (level % 2)) / 2));
            // Edges by side, turned 0 for +y, 90 for +x, 180 for -y, 270 for -x. Where the north
            // side drops below compUse, slot 4 goes in, plus a back piece if east or west drops
            // too; otherwise a rail goes where a side neighbour is level but the diagonal beyond
            // it drops.
            if (y + 1 < gridActual.GetLength(1))
            {
                if (gridActual[x, y + 1] < compUse)
                {
                    marker = ((GameObject)(Instantiate(prefabSelect[4], worldOrigin + new Vector3(x, (lowerLevels / 2), y) * 100, Quaternion.identity)));
                    marker.transform.parent = roomArchitecture;
                    if (x + 1 < gridActual.GetLength(0) && gridActual[x + 1, y] < compUse)
                    {
                        marker = ((GameObject)(Instantiate(backFringeUsed, worldOrigin + new Vector3(x, (lowerLevels / 2), y) * 100, Quaternion.identity)));
                        marker.transform.parent = roomArchitecture;
                    }
                    if (x - 1 >= 0 && gridActual[x - 1, y] < compUse)
                    {
                        marker = ((GameObject)(Instantiate(backFringeUsed, worldOrigin + new Vector3(x, (lowerLevels / 2), y) * 100, Quaternion.Euler(0, 270, 0))));
                        marker.transform.parent = roomArchitecture;
                    }
                }
                else
                {
                    if (x + 1 < gridActual.GetLength(0) && neighborsVals[1] == compUse && gridActual[x + 1, y + 1] < compUse)
                    {
                        marker = ((GameObject)(Instantiate(railUsed, worldOrigin + new Vector3(x, (lowerLevels / 2), y) * 100, Quaternion.identity)));
                        marker.transform.parent = roomArchitecture;
                    }
                    if (x - 1 >= 0 && neighborsVals[3] == compUse && gridActual[x - 1, y + 1] < compUse)
                    {
                        marker = ((GameObject)(Instantiate(railUsed, worldOrigin + new Vector3(x, (lowerLevels / 2), y) * 100, Quaternion.Euler(0, 270, 0))));
                        marker.transform.parent = roomArchitecture;
                    }
                }
            }
            if (x + 1 < gridActual.GetLength(0) && gridActual[x + 1, y] < compUse)
            {
                marker = ((GameObject)(Instantiate(prefabSelect[4], worldOrigin + new Vector3(x, (lowerLevels / 2), y) * 100, Quaternion.Euler(0, 90, 0))));
                marker.transform.parent = roomArchitecture;
            }
            if (y - 1 >= 0)
            {
                if (gridActual[x, y - 1] < compUse)
                {
                    marker = ((GameObject)(Instantiate(prefabSelect[4], worldOrigin + new Vector3(x, (lowerLevels / 2), y) * 100, Quaternion.Euler(0, 180, 0))));
                    marker.transform.parent = roomArchitecture;
                    if (x + 1 < gridActual.GetLength(0) && gridActual[x + 1, y] < compUse)
                    {
                        marker = ((GameObject)(Instantiate(backFringeUsed, worldOrigin + new Vector3(x, (lowerLevels / 2), y) * 100, Quaternion.Euler(0, 90, 0))));
                        marker.transform.parent = roomArchitecture;
                    }
                    if (x - 1 >= 0 && gridActual[x - 1, y] < compUse)
                    {
                        marker = ((GameObject)(Instantiate(backFringeUsed, worldOrigin + new Vector3(x, (lowerLevels / 2), y) * 100, Quaternion.Euler(0, 180, 0))));
                        marker.transform.parent = roomArchitecture;
                    }
                }
                else
                {
                    if (x + 1 < gridActual.GetLength(0) && neighborsVals[1] == compUse && gridActual[x + 1, y - 1] < compUse)
                    {
                        marker = ((GameObject)(Instantiate(railUsed, worldOrigin + new Vector3(x, (lowerLevels / 2), y) * 100, Quaternion.Euler(0, 90, 0))));
                        marker.transform.parent = roomArchitecture;
                    }
                    if (x - 1 >= 0 && neighborsVals[3] == compUse && gridActual[x - 1, y - 1] < compUse)
                    {
                        marker = ((GameObject)(Instantiate(railUsed, worldOrigin + new Vector3(x, (lowerLevels / 2), y) * 100, Quaternion.Euler(0, 180, 0))));
                        marker.transform.parent = roomArchitecture;
                    }
                }
            }
            if (x - 1 >= 0 && gridActual[x - 1, y] < compUse)
            {
                marker = ((GameObject)(Instantiate(prefabSelect[4], worldOrigin + new Vector3(x, (lowerLevels / 2), y) * 100, Quaternion.Euler(0, 270, 0))));
                marker.transform.parent = roomArchitecture;
            }
            // Rail slot bases: 9 and 11 for even levels, 15 and 17 for odd. Base plus parity picks
            // one of two alternating rails; far base plus direction (0 north to 3 west) picks the
            // piece for a stair's arrival edge.
            int plusHeight = 9;
            int plusHeightFar = 11;
            if (level % 2 == 1)
            {
                plusHeight = 15;
                plusHeightFar = 17;
            }
            if (y + 1 < gridActual.GetLength(1))
            {
                // A stair with code 3 on the north neighbour rises south into this cell, so its
                // top edge gets the far piece instead of a rail.
                if (stairsGridActual[x, y + 1] == 3)
                {
                    marker = ((GameObject)(Instantiate(prefabSelect[plusHeightFar + 0], worldOrigin + new Vector3(x * 100, level * 50, y * 100), Quaternion.identity)));
                    marker.transform.parent = roomArchitecture;
                }
                else if (testMode || !worldFunctions.GetNoRailGridAt(room.originX + x, room.originY + y + 1, 2))
                    if (gridActual[x, y + 1] < level)
                        if (stairsGridActual[x, y + 1] >= 0 || Mathf.Abs(stairsGridActual[x, y + 1]) % 2 != 1)
                        {
                            // Parity (x%2 + y%2) mod 2 alternates the two rail variants in a
                            // checkerboard.
                            marker = ((GameObject)(Instantiate(prefabSelect[(int)(plusHeight + Mathf.Repeat((x % 2) + (y % 2), 2))], worldOrigin + new Vector3(x * 100, level * 50, y * 100), Quaternion.identity)));
                            marker.transform.parent = roomArchitecture;
                            // When the north-east diagonal holds a stair rising into the east
                            // neighbour, an extra back piece is added outside type 0; type 2 on
                            // odd levels drops it one half-step.
                            if (x + 1 < gridActual.GetLength(0) && type != 0 && stairsGridActual[x + 1, y + 1] == 3)
                            {
                                if (type == 2 && level != lowerLevels)
                                    marker = ((GameObject)(Instantiate(backFringeUsed, worldOrigin + new Vector3(x * 100, (level - 1) * 50, y * 100), Quaternion.identity)));
                                else
                                    marker = ((GameObject)(Instantiate(backFringeUsed, worldOrigin + new Vector3(x * 100, level * 50, y * 100), Quaternion.identity)));
                                marker.transform.parent = roomArchitecture;
                            }
                        }
            }
            // East side: a stair with code 4 on the neighbour arrives here; rails use the opposite
            // parity so they alternate with the north and south ones, and x-direction bridges,
            // with even codes, suppress them.
            if (x + 1 < gridActual.GetLength(0))
            {
                if (stairsGridActual[x + 1, y] == 4)
                {
                    marker = ((GameObject)(Instantiate(prefabSelect[plusHeightFar + 1], worldOrigin + new Vector3(x * 100, level * 50, y * 100), Quaternion.identity)));
                    marker.transform.parent = roomArchitecture;
                }
                else if (testMode || !worldFunctions.GetNoRailGridAt(room.originX + x + 1, room.originY + y, 3))
                    if (gridActual[x + 1, y] < level)
                        if (stairsGridActual[x + 1, y] >= 0 || Mathf.Abs(stairsGridActual[x + 1, y]) % 2 != 0)
                        {
                            marker = ((GameObject)(Instantiate(prefabSelect[(int)(plusHeight + Mathf.Repeat((x % 2) + (y % 2) + 1, 2))], worldOrigin + new Vector3(x * 100, level * 50, y * 100), Quaternion.Euler(0, 90, 0))));
                            marker.transform.parent = roomArchitecture;
                            if (y + 1 < gridActual.GetLength(1) && type != 0 && stairsGridActual[x + 1, y + 1] == 4)
                            {
                                marker = ((GameObject)(Instantiate(backFringeUsed, worldOrigin + new Vector3(x * 100, level * 50, y * 100), Quaternion.identity)));
                                marker.transform.parent = roomArchitecture;
                            }
                        }
            }
            // South side, matching a stair with code 1 on the neighbour below.
            if (y - 1 >= 0)
            {
                if (stairsGridActual[x, y - 1] == 1)
                {
                    marker = ((GameObject)(Instantiate(prefabSelect[plusHeightFar + 2], worldOrigin + new Vector3(x * 100, level * 50, y * 100), Quaternion.identity)));
                    marker.transform.parent = roomArchitecture;
                }
                else if (testMode || !worldFunctions.GetNoRailGridAt(room.originX + x, room.originY + y - 1, 0))
                    if (gridActual[x, y - 1] < level)
                        if (stairsGridActual[x, y - 1] >= 0 || Mathf.Abs(stairsGridActual[x, y - 1]) % 2 != 1)
                        {
                            marker = ((GameObject)(Instantiate(prefabSelect[(int)(plusHeight + Mathf.Repeat((x % 2) + (y % 2), 2))], worldOrigin + new Vector3(x * 100, level * 50, y * 100), Quaternion.Euler(0, 180, 0))));
                            marker.transform.parent = roomArchitecture;
                            if (x - 1 >= 0 && type != 0 && stairsGridActual[x - 1, y - 1] == 1)
                            {
                                if (type == 2 && level != lowerLevels)
                                {
                                    marker = ((GameObject)(Instantiate(backFringeUsed, worldOrigin + new Vector3(x * 100, (level - 1) * 50, y * 100), Quaternion.Euler(0, 180, 0))));
                                    marker.transform.parent = roomArchitecture;
                                }
                                else
                                {
                                    marker = ((GameObject)(Instantiate(backFringeUsed, worldOrigin + new Vector3(x * 100, level * 50, y * 100), Quaternion.Euler(0, 180, 0))));
                                    marker.transform.parent = roomArchitecture;
                                }
                            }
                        }
            }
            // West side, matching a stair with code 2 on the neighbour to the west.
            if (x - 1 >= 0)
            {
                if (stairsGridActual[x - 1, y] == 2)
                {
                    marker = ((GameObject)(Instantiate(prefabSelect[plusHeightFar + 3], worldOrigin + new Vector3(x * 100, level * 50, y * 100), Quaternion.identity)));
                    marker.transform.parent = roomArchitecture;
                }
                else if (testMode || !worldFunctions.GetNoRailGridAt(room.originX + x - 1, room.originY + y, 1))
                    if (gridActual[x - 1, y] < level)
                        if (stairsGridActual[x - 1, y] >= 0 || Mathf.Abs(stairsGridActual[x - 1, y]) % 2 != 0)
                        {
                            marker = ((GameObject)(Instantiate(prefabSelect[(int)(plusHeight + Mathf.Repeat((x % 2) + (y % 2) + 1, 2))], worldOrigin + new Vector3(x * 100, level * 50, y * 100), Quaternion.Euler(0, 270, 0))));
                            marker.transform.parent = roomArchitecture;
                            if (y - 1 >= 0 && type != 0 && stairsGridActual[x - 1, y - 1] == 2)
                            {
                                if (type == 2 && level != lowerLevels)
                                    marker = ((GameObject)(Instantiate(backFringeUsed, worldOrigin + new Vector3(x * 100, (level - 1) * 50, y * 100), Quaternion.Euler(0, 180, 0))));
                                else
                                    marker = ((GameObject)(Instantiate(backFringeUsed, worldOrigin + new Vector3(x * 100, level * 50, y * 100), Quaternion.Euler(0, 180, 0))));
                                marker.transform.parent = roomArchitecture;
                            }
                        }
            }
        }
    }

    public virtual void Main()
    {
    }
}
