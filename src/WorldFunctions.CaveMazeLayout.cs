/*
 * Lays out caves and mini mazes in a room's local grids and helps place world objects in a room.
 * CreateCave takes up to four room corners that have no entrance tile beside them and no object,
 * digs strips of cells inward from each along both axes into room.miniMaze, marking them 2 in
 * objectGrid, and then scatters single-cell islands where nothing was dug around them.
 * CreateMiniMaze instead carves a maze at doubled resolution by recursive depth-first search
 * through GenerateMazePath, MiniMazeDirections, DelveMazeWay and StillSoundMazeWay.
 * EligiblePositions lists the tiles an object may take, with a facing bias for edge tiles, and the
 * Rotate and Move methods turn or push a placed object while its collider overlaps others.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

public partial class WorldFunctions : UnityEngine.MonoBehaviour{
public virtual void CreateCave(Floor floor, Room room, int[,] objectGrid){
// The cave grid matches the room's size cell for cell, unlike the doubled grid of CreateMiniMaze.
room.miniMaze = (bool[,])System.Array.CreateInstance(typeof(bool), new int[] {room.sizeX, room.sizeY});
UnityScript.Lang.Array aSides = new UnityScript.Lang.Array();
int[] adjs = null;
bool allWalls = true;
int i = 0;
// A corner is free only when no tile around it holds code 5 or 7, the codes EntranceHere treats as
// entrances, and its objectGrid cell is 0; free corners add side codes, (0,0) giving 3,
// (sizeX-1,0) giving 2, the far corner giving 1 and (0,sizeY-1) giving 0.
adjs = AdjacentTiles(floor, room.originX, room.originY);
i = 0;
for (; i < adjs.Length; i++) if (adjs[i] == 5 || adjs[i] == 7){
allWalls = false;
break;
}
if (objectGrid[0, 0] != 0){
allWalls = false;
}
if (allWalls){
aSides.Push(3);
}
allWalls = true;
adjs = AdjacentTiles(floor, room.originX + room.sizeX - 1, room.originY);
i = 0;
for (; i < adjs.Length; i++) if (adjs[i] == 5 || adjs[i] == 7){
allWalls = false;
break;
}
if (objectGrid[room.sizeX - 1, 0] != 0){
allWalls = false;
}
if (allWalls){
aSides.Push(2);
}
allWalls = true;
adjs = AdjacentTiles(floor, room.originX + room.sizeX - 1, room.originY + room.sizeY - 1);
i = 0;
for (; i < adjs.Length; i++) if (adjs[i] == 5 || adjs[i] == 7){
allWalls = false;
break;
}
if (objectGrid[room.sizeX - 1, room.sizeY - 1] != 0){
allWalls = false;
}
if (allWalls){
aSides.Push(1);
}
allWalls = true;
adjs = AdjacentTiles(floor, room.originX, room.originY + room.sizeY - 1);
i = 0;
for (; i < adjs.Length; i++) if (adjs[i] == 5 || adjs[i] == 7){
allWalls = false;
break;
}
if (objectGrid[0, room.sizeY - 1] != 0){
allWalls = false;
}
if (allWalls){
aSides.Push(0);
}
// Corners are used in the order they were found, so when there are fewer caves than free corners,
// those checked first are taken.
int sidesCount = aSides.length;
int currentSideNr = 0;
// Random.Range with ints excludes the maximum, so this gives 1 to 4; a room whose sides sum to 6,
// such as 3 by 3, gets at least 2.
int numCaves = UnityEngine.Random.Range(1, 5);
if (room.sizeX + room.sizeY == 6){
numCaves = UnityEngine.Mathf.Clamp(numCaves, 2, 4);
}
UnityScript.Lang.Array sides = new UnityScript.Lang.Array();
i = 0;
for (; i < numCaves && i < sidesCount; i++) {
currentSideNr = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(aSides.Shift());
// Each side becomes (x step, y step, start x, start y), starting at its corner and stepping inward
// along both axes; side 1, for example, starts at (sizeX-1, sizeY-1) and steps -1 and -1.
if (currentSideNr == 0){
sides.Push(new UnityEngine.Vector4(1, -1, 0, room.sizeY - 1));
}
else if (currentSideNr == 1){
sides.Push(new UnityEngine.Vector4(-1, -1, room.sizeX - 1, room.sizeY - 1));
}
else if (currentSideNr == 2){
sides.Push(new UnityEngine.Vector4(-1, 1, room.sizeX - 1, 0));
}
else if (currentSideNr == 3){
sides.Push(new UnityEngine.Vector4(1, 1, 0, 0));
}
}
// delvedGrid records only the dug strips, so the island pass below judges islands by dug cells and
// not by islands it has just added.
bool[,] delvedGrid = (bool[,])System.Array.CreateInstance(typeof(bool), new int[] {room.miniMaze.GetLength(0), room.miniMaze.GetLength(1)});
int currentX = 0;
int currentY = 0;
int step = 0;
int delveDepth = 0;
int cavePoolSize = 0;
bool blockCaveBorderingEntrance = false;
bool blockCaveBorderingEntranceOther = false;
for (int sideIndex = 0; sideIndex < sides.length; sideIndex++) {
UnityEngine.Vector4 side = (UnityEngine.Vector4)sides[sideIndex];
cavePoolSize = 0;
// cavePoolSize counts cells along the corner's row until one is near an entrance or holds an
// object; it caps how many columns the cave spans.
for (int j = 0; j < room.sizeX && !EntranceNear((int)(room.originX + side.z + side.x * j), (int)(room.originY + side.w), floor) && objectGrid[(int)(side.z + side.x * j), (int)side.w] == 0; j++) {
cavePoolSize++;
}
step = 0;
// step counts cells along the corner's column the same way, up to sizeY - 1, and also stops after
// a cell whose next neighbour along y is already cave from an earlier side; it caps how deep each
// column is dug.
for (int j = 0; j < room.sizeY - 1 && !EntranceNear((int)(room.originX + side.z), (int)(room.originY + side.w + side.y * j), floor) && objectGrid[(int)side.z, (int)(side.w + side.y * j)] == 0; j++) {
step++;
blockCaveBorderingEntrance = false;
if (side.w + side.y * (j + 1) < room.miniMaze.GetLength(1) && side.w + side.y * (j + 1) > 0 && room.miniMaze[(int)side.z, (int)(side.w + side.y * (j + 1))]){
blockCaveBorderingEntrance = true;
}
if (blockCaveBorderingEntrance){
break;
}
}
// The width is cut to between 60 percent of the count and one less than the count, so 5 gives
// Random.Range(3, 5), that is 3 or 4, while 1 gives 1 because both ends meet.
cavePoolSize = UnityEngine.Random.Range(UnityEngine.Mathf.RoundToInt(cavePoolSize * 0.6f), cavePoolSize);
currentX = (int)side.z;
for (int j = 0; j < cavePoolSize; j++) {
// Each column's depth is 0 to step - 1, and a 0 becomes 1 half the time, so a column can still dig
// its edge cell when step is 0 or 1.
delveDepth = UnityEngine.Random.Range(0, step);
if (delveDepth == 0 && UnityEngine.Random.value < 0.5f){
delveDepth = 1;
}
currentY = (int)side.w;
for (int k = 0; k < delveDepth; k++) {
blockCaveBorderingEntranceOther = false;
// A cell is left undug when the next cell along the column is already cave, but the walk still
// moves on, so deeper cells in that column can be dug.
if (currentY + side.y < room.miniMaze.GetLength(1) && currentY + side.y >= 0 && room.miniMaze[currentX, (int)(currentY + side.y)]){
blockCaveBorderingEntranceOther = true;
}
if (!blockCaveBorderingEntranceOther){
room.miniMaze[currentX, currentY] = true;
delvedGrid[currentX, currentY] = true;
// Code 2 is one of the objectGrid codes EligiblePositions refuses, so no object is offered a dug
// cell.
objectGrid[currentX, currentY] = 2;
}
currentY = (int)(currentY + side.y);
}
currentX = (int)(currentX + side.x);
}
}
// The island pass leaves out the border rows and columns, which keeps every neighbour read in
// range.
for (int cellX = 1; cellX < delvedGrid.GetLength(0) - 1; cellX++) {
// Each inner cell rolls against caveIslandRate; with no dug cell among all eight neighbours it
// becomes an island, and with none among only the four side neighbours it gets a second roll
// against semiFreeCaveIslandRate.
for (int cellY = 1; cellY < delvedGrid.GetLength(1) - 1; cellY++) if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "caveIslandRate")))){
if (FreeInBooleanGrid(cellX, cellY, delvedGrid)){
room.miniMaze[cellX, cellY] = true;
objectGrid[cellX, cellY] = 2;
}
else if (SemiFreeInBooleanGrid(cellX, cellY, delvedGrid)){
if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "semiFreeCaveIslandRate")))){
room.miniMaze[cellX, cellY] = true;
objectGrid[cellX, cellY] = 2;
}
}
}
}
}
/// <summary>
/// True when all eight surrounding cells are false; x and y must lie from 1 to length - 2 so that
/// every read stays in range.
/// </summary>
public virtual bool FreeInBooleanGrid(int x, int y, bool[,] grid){
return !grid[x - 1, y + 1] && !grid[x + 0, y + 1] && !grid[x + 1, y + 1] && !grid[x + 1, y + 0] && !grid[x + 1, y - 1] && !grid[x + 0, y - 1] && !grid[x - 1, y - 1] && !grid[x - 1, y + 0];
}
/// <summary>
/// Reads only the four side neighbours, so diagonal cells may be true.
/// </summary>
public virtual bool SemiFreeInBooleanGrid(int x, int y, bool[,] grid){
return !grid[x + 0, y + 1] && !grid[x + 1, y + 0] && !grid[x + 0, y - 1] && !grid[x - 1, y + 0];
}
public virtual bool EntOrSecEntHere(int x, int y, Floor floor){
bool flag = EntranceHere(x, y, floor);
if (!flag){
flag = SecretEntranceHere(x, y, floor);
}
return flag;
}
public virtual bool EntranceHere(int x, int y, Floor floor){
// Codes 5 and 7 of floor.grid count as entrances here, in EntranceNear, in CreateCave and in
// EligiblePositions.
bool flag = floor.grid[x, y] == 5;
if (!flag){
flag = floor.grid[x, y] == 7;
}
return flag;
}
public virtual bool SecretEntranceHere(int x, int y, Floor floor){
// True only on the floor's single secret entrance cell.
bool flag = x == floor.secretEntrance.x;
if (flag){
flag = y == floor.secretEntrance.y;
}
return flag;
}
public virtual bool EntSecEntOrUpEntHere(int x, int y, int wallToDir, Floor floor){
bool flag = EntranceHere(x, y, floor);
if (!flag){
flag = SecretEntranceHere(x, y, floor);
}
if (!flag){
// Also true when noUpperWallGrid holds wallToDir + 1, or 5 for an even wallToDir and 6 for an odd
// one; for example, wallToDir 2 matches 3 or 5, and wallToDir 3 matches 4 or 6.
flag = noUpperWallGrid[x, y] == wallToDir + 1;
}
if (!flag){
flag = noUpperWallGrid[x, y] == 6 - (wallToDir + 1) % 2;
}
return flag;
}
public virtual bool EntranceNear(int x, int y, Floor floor){
// Cells on the floor grid's outer ring return false without reading neighbours; any other cell is
// true as soon as one tile from AdjacentTiles is 5 or 7.
if (y < floor.grid.GetLength(1) - 1 && y >= 1 && x < floor.grid.GetLength(0) - 1 && x >= 1){
bool flag = false;
int[] adjs = AdjacentTiles(floor, x, y);
for (int i = 0; i < adjs.Length; i++) if (adjs[i] == 5 || adjs[i] == 7){
return true;
}
return flag;
}
else{
return false;
}
}
public virtual void CreateMiniMaze(Room room){
// Even indices are room cells and odd indices the gaps between them, so a 3 by 3 room gets a 5 by
// 5 grid; a path starts from every room cell, and -123 matches no direction code, so each start
// picks its first step at random.
room.miniMaze = (bool[,])System.Array.CreateInstance(typeof(bool), new int[] {room.sizeX * 2 - 1, room.sizeY * 2 - 1});
for (int i = 0; i < room.miniMaze.GetLength(0); i += 2) {
for (int j = 0; j < room.miniMaze.GetLength(1); j += 2) GenerateMazePath(room, i, j, -123);
}
}
public virtual void GenerateMazePath(Room room, int x, int y, int lastDirection){
// Direction codes are 0 for +y, 1 for +x, 2 for -y and 3 for -x; a direction is open when the gap
// cell and the next room cell are both in range and still false.
UnityScript.Lang.Array directions = MiniMazeDirections(room, x, y);
if (directions.length > 0){
room.miniMaze[x, y] = true;
bool goStraight = false;
int i = 0;
// If the previous direction is open, a roll above miniMazeBendiness keeps going straight;
// otherwise its entry is overwritten with directions[0], which takes it out of the pick unless it
// was the first entry.
for (; i < directions.length; i++) if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(directions[i], lastDirection)){
if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityEngine.Random.value, UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "miniMazeBendiness")))){
goStraight = true;
}
else{
directions[i] = directions[0];
}
}
int currentDir = lastDirection;
if (!goStraight){
currentDir = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(directions[UnityEngine.Random.Range(0, directions.length)]);
}
int[] nextPos = null;
// Carves the current cell, the gap and the next room cell, then recurses from that room cell two
// steps on.
nextPos = DelveMazeWay(room, x, y, currentDir);
GenerateMazePath(room, x + nextPos[0] * 2, y + nextPos[1] * 2, currentDir);
// After the first branch returns, each other listed direction whose target room cell is still
// uncarved gets its own branch; the test reads the grid as it is now, since deeper branches may
// already have reached those cells.
for (int j = 0; j < directions.length; j++) if (StillSoundMazeWay(room, x, y, Boo.Lang.Runtime.RuntimeServices.UnboxInt32(directions[j]))){
nextPos = DelveMazeWay(room, x, y, Boo.Lang.Runtime.RuntimeServices.UnboxInt32(directions[j]));
GenerateMazePath(room, x + nextPos[0] * 2, y + nextPos[1] * 2, Boo.Lang.Runtime.RuntimeServices.UnboxInt32(directions[j]));
}
}
else if (!room.miniMaze[x, y]){
room.miniMaze[x, y] = true;
}
}
public virtual int[] DelveMazeWay(Room room, int x, int y, int direction){
int orient = 1;
if (direction == 2 || direction == 3){
orient *= -1;
}
int xDir = 0;
int yDir = 0;
if (direction == 0 || direction == 2){
yDir = orient;
}
else{
xDir = orient;
}
int i = 0;
// Example: direction 3 from (4,2) sets (4,2), (3,2) and (2,2) and returns (-1, 0).
for (; i < 3; i++) room.miniMaze[x + xDir * i, y + yDir * i] = true;
int[] result = new int[2];
result[0] = xDir;
result[1] = yDir;
return result;
}
public virtual bool StillSoundMazeWay(Room room, int x, int y, int direction){
int orient = 1;
if (direction == 2 || direction == 3){
orient *= -1;
}
int xDir = 0;
int yDir = 0;
if (direction == 0 || direction == 2){
yDir = orient;
}
else{
xDir = orient;
}
// Reads the cell two steps away without a bounds check, so the direction must be one that
// MiniMazeDirections returned for this cell.
return !room.miniMaze[x + xDir * 2, y + yDir * 2];
}
public virtual UnityScript.Lang.Array MiniMazeDirections(Room room, int x, int y){
UnityScript.Lang.Array result = new UnityScript.Lang.Array();
if (y + 1 < room.miniMaze.GetLength(1) && y + 2 < room.miniMaze.GetLength(1) && !room.miniMaze[x, y + 1] && !room.miniMaze[x, y + 2]){
result.Push(0);
}
if (x + 1 < room.miniMaze.GetLength(0) && x + 2 < room.miniMaze.GetLength(0) && !room.miniMaze[x + 1, y] && !room.miniMaze[x + 2, y]){
result.Push(1);
}
if (y - 1 >= 0 && y - 2 >= 0 && !room.miniMaze[x, y - 1] && !room.miniMaze[x, y - 2]){
result.Push(2);
}
if (x - 1 >= 0 && x - 2 >= 0 && !room.miniMaze[x - 1, y] && !room.miniMaze[x - 2, y]){
result.Push(3);
}
return result;
}
public virtual int RotateObjectUntilFree(UnityScript.Lang.Array boundsObjects, UnityEngine.GameObject currentBO, Room room){
bool isFree = default(bool);
// orientation is -1 or +1 and picks the turning direction at random.
int orientation = UnityEngine.Random.Range(0, 2) * 2 - 1;
int i = 0;
// i grows by objectBCrotationStep on each pass and is added to the yaw, so turns build up; with a
// step of 10, passes run at i = 0, 10, 20 and 30 (i must stay within 360 / 10 = 36), turning 60
// degrees in all.
while (!isFree && UnityEngine.Mathf.Abs(i) <= 360 / this.objectBCrotationStep) {
isFree = true;
// Overlap is judged between axis-aligned collider bounds, against every entry of boundsObjects.
for (int j = 0; j < boundsObjects.length; j++) if (currentBO.collider.bounds.Intersects((UnityEngine.Bounds)UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(boundsObjects[j], "collider"), "bounds"))) isFree = false;
if (!isFree){
currentBO.transform.eulerAngles = new UnityEngine.Vector3(currentBO.transform.eulerAngles.x, currentBO.transform.eulerAngles.y + i, currentBO.transform.eulerAngles.z);
}
else{
break;
}
i = (int)(i + orientation * this.objectBCrotationStep);
}
// The yaw is returned even when no free angle was found.
return (int)currentBO.transform.eulerAngles.y;
}
public virtual void MoveObjectUntilFree(Room room, UnityEngine.GameObject gameObject, UnityScript.Lang.Array wallColliders, WorldObject worldObject){
// Objects without a collider, and shrines and traps, are never moved.
if (!gameObject.collider) return;
if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(worldObject, null)){
if (worldObject.wOType == WorldObjectType.Shrine) return;
if (worldObject.wOType == WorldObjectType.Trap) return;
}
bool objectFree = default(bool);
bool wallBackFree = default(bool);
bool markerFree = default(bool);
UnityEngine.Vector3 pitVector = default(UnityEngine.Vector3);
float direction = 1;
int collidingObject = 0;
UnityEngine.Vector3 boundsPos = default(UnityEngine.Vector3);
UnityEngine.Vector3 placeOffset = default(UnityEngine.Vector3);
// Runs at most objectMoveRetries + 1 passes and stops once a pass found no overlap with objects,
// walls or markers; the flags come from tests made before that pass's pushes, so a pass after the
// last push confirms it.
for (int i = 0; i <= this.objectMoveRetries && (!objectFree || !wallBackFree || !markerFree); i++) {
objectFree = true;
// Only the last overlapping world object is remembered, and the push goes away from its bounds
// centre.
for (int instanceIndex = 0; instanceIndex < room.worldObjectInstances.length; instanceIndex++) if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(room.worldObjectInstances[instanceIndex], "gameObject")) && Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(room.worldObjectInstances[instanceIndex], "gameObject"), "collider")) && !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(room.worldObjectInstances[instanceIndex], "gameObject"), gameObject)) if (gameObject.collider.bounds.Intersects((UnityEngine.Bounds)UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(room.worldObjectInstances[instanceIndex], "gameObject"), "collider"), "bounds"))){
objectFree = false;
collidingObject = instanceIndex;
}
if (!objectFree){
boundsPos = (UnityEngine.Vector3)UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(room.worldObjectInstances[collidingObject], "gameObject"), "collider"), "bounds"), "center");
pitVector = (gameObject.transform.position - boundsPos).normalized;
placeOffset = UnityEngine.Vector3.zero;
// Only x and z move, and pitVector is normalised in three dimensions, so a height difference
// shortens the sideways push.
placeOffset.x = (this.objectMoveStep + 0.001f) * pitVector.x * direction;
placeOffset.z = (this.objectMoveStep + 0.001f) * pitVector.z * direction;
gameObject.transform.position = gameObject.transform.position + placeOffset;
}
wallBackFree = true;
// Fixed world objects skip the wall test, and an object overlapping a wall is pushed toward
// room.middlePosition.
if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(worldObject, null) || !worldObject.@fixed){
for (int wallIndex = 0; wallIndex < wallColliders.length; wallIndex++) if (gameObject.collider.bounds.Intersects((UnityEngine.Bounds)UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(wallColliders[wallIndex], "collider"), "bounds"))) wallBackFree = false;
if (!wallBackFree){
pitVector = (room.middlePosition - gameObject.transform.position).normalized;
placeOffset = UnityEngine.Vector3.zero;
placeOffset.x = (this.objectMoveStep + 0.001f) * pitVector.x * direction;
placeOffset.z = (this.objectMoveStep + 0.001f) * pitVector.z * direction;
gameObject.transform.position = gameObject.transform.position + placeOffset;
}
}
markerFree = true;
// Enemy markers are tested only for objects without a world object, so for the others markerFree
// stays true.
if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(worldObject, null)){
for (int markerIndex = 0; markerIndex < room.worldNMEMarkers.length; markerIndex++) if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(room.worldNMEMarkers[markerIndex], "boundsObject")) && Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(room.worldNMEMarkers[markerIndex], "boundsObject"), "collider")) && !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(room.worldNMEMarkers[markerIndex], "boundsObject"), gameObject)) if (gameObject.collider.bounds.Intersects((UnityEngine.Bounds)UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(room.worldNMEMarkers[markerIndex], "boundsObject"), "collider"), "bounds"))){
markerFree = false;
collidingObject = markerIndex;
}
if (!markerFree){
boundsPos = (UnityEngine.Vector3)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(room.worldNMEMarkers[collidingObject], "boundsObject"), "transform"), "position"), UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(room.worldNMEMarkers[collidingObject], "boundsObject"), "collider"), "center"));
pitVector = (gameObject.transform.position - boundsPos).normalized;
placeOffset = UnityEngine.Vector3.zero;
placeOffset.x = (this.objectMoveStep + 0.001f) * pitVector.x * direction;
placeOffset.z = (this.objectMoveStep + 0.001f) * pitVector.z * direction;
gameObject.transform.position = gameObject.transform.position + placeOffset;
}
}
// From the pass after the halfway one, pushes are half length; with 10 retries, passes 0-5 push a
// full step and passes 6-10 half a step.
if (i == this.objectMoveRetries / 2){
direction = 0.5f;
}
}
}
public virtual UnityEngine.Vector3 FindProperObjectPosition(UnityScript.Lang.Array boundsObjects, UnityEngine.GameObject currentBO, Room room){
UnityEngine.Vector3 pos = default(UnityEngine.Vector3);
return pos;
}
public virtual UnityEngine.Vector3 MoveObjectToSurface(UnityEngine.GameObject currentBO, object position, UnityEngine.GameObject surfaceObject){
float boundsBottom = currentBO.collider.bounds.extents.y - currentBO.collider.bounds.center.y;
// Only y is replaced, and x and z come from position.
UnityEngine.Vector3 pos = (UnityEngine.Vector3)position;
if (surfaceObject != null){
pos.y = boundsBottom + surfaceObject.transform.position.y + surfaceObject.collider.bounds.extents.y;
pos.y = pos.y + 0.001f;
}
else{
// Without a surface, the height is boundsBottom plus dungeonOrigin's y minus boxSize; both
// branches add 0.001.
pos.y = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", boundsBottom + this.dungeonOrigin.position.y, UnityScript.Lang.UnityRuntimeServices.GetProperty(this.globalGameControls, "boxSize")));
pos.y = pos.y + 0.001f;
}
return pos;
}
public virtual UnityScript.Lang.Array EligiblePositions(Floor floor, int originX, int originY, int[,] objectGrid, Room room){
UnityScript.Lang.Array result = new UnityScript.Lang.Array();
int[] adjs = null;
bool tileAdjacentToWall = default(bool);
int rotationBias = default(int);
int gridLengthX = objectGrid.GetLength(0);
int gridLengthY = objectGrid.GetLength(1);
int offsetX = 0;
int offsetY = 0;
// Library rooms whose auxArray[0][0] is 2 are narrowed to the single tile (1,1), since offset 1
// and length 2 leave one index on each axis; cell blocks leave out the first and last columns.
if (room.detailType.architectureType == ArchitectureType.Library){
if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[0], "", new object[] {0}), 2)){
offsetX = 1;
gridLengthX = 2;
offsetY = 1;
gridLengthY = 2;
}
}
else if (room.detailType.architectureType == ArchitectureType.CellBlock){
offsetX = 1;
--gridLengthX;
}
for (int tileX = offsetX; tileX < gridLengthX; tileX++) {
for (int tileY = offsetY; tileY < gridLengthY; tileY++) {
// groundLevelGrid is read in floor coordinates, and a negative value excludes the tile.
if (this.groundLevelGrid[room.originX + tileX, room.originY + tileY] < 0){
continue;
}
// Rooms with master grids, other than master rooms themselves, leave out their master cells and
// stair cells.
if (room.masterGrid != null && room.detailType.architectureType != ArchitectureType.MasterRoom){
if (room.masterGrid[tileX, tileY] > 0){
continue;
}
if (room.masterStairsGrid[tileX, tileY] > 0){
continue;
}
}
if (room.detailType.architectureType == ArchitectureType.Cave && room.miniMaze[tileX, tileY]){
continue;
}
// Tiles with objectGrid codes 2, 4, 100 or 88 are already taken; 2 is also the code CreateCave
// writes for dug cave cells.
if (objectGrid[tileX, tileY] != 2 && objectGrid[tileX, tileY] != 4 && objectGrid[tileX, tileY] != 100 && objectGrid[tileX, tileY] != 88){
tileAdjacentToWall = false;
adjs = AdjacentTiles(floor, originX + tileX, originY + tileY);
// A tile with an entrance code (5 or 7) among its adjacent floor tiles is never offered.
for (int i = 0; i < adjs.Length; i++) if (adjs[i] == 5 || adjs[i] == 7) tileAdjacentToWall = true;
if (!tileAdjacentToWall){
// Edge tiles get a facing from their edge, tested in this order so that a corner takes the first
// match: x 0 gives 270, y 0 gives 180, the last y gives 0 and the last x gives 90, the same values
// as Orientation's West, South, North and East; inner tiles get -360, and tile (0,0) gets 270.
if (tileX == 0) rotationBias = 270;
else if (tileY == 0) rotationBias = 180;
else if (tileY == objectGrid.GetLength(1) - 1) rotationBias = 0;
else if (tileX == objectGrid.GetLength(0) - 1) rotationBias = 90;
else rotationBias = -360;
// Each entry holds the room-local tile in x and y and the facing bias in z.
result.Push(new UnityEngine.Vector3(tileX, tileY, rotationBias));
}
}
}
}
return result;
}
public virtual void PushPowerWOIPosOptionalUpperRound(Room room){
// A negative value at index 18 of auxArray's first entry means no position is added.
if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", RuntimeServices.GetSlice(room.auxArray[0], "", new object[] {18}), 0))) return;
UnityEngine.Vector3 pos = default(UnityEngine.Vector3);
pos = P(room.originX, room.originY, 1);
UnityEngine.Vector3[] offsets = new UnityEngine.Vector3[] {new UnityEngine.Vector3(122.1f, 0, -2.5f), new UnityEngine.Vector3(-2.2f, 0, 84.6f), new UnityEngine.Vector3(79.9f, 0, 203.7f), new UnityEngine.Vector3(203.7f, 0, 123.8f)};
// That value selects one of the four offsets, so it must be 0 to 3; the sum with P's result is
// queued with room.arrayIndex in w.
pos += offsets[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[0], "", new object[] {18}))];
this.currentPowerWOIPosOptional.Push(new UnityEngine.Vector4(pos.x, pos.y, pos.z, room.arrayIndex));
}
}
