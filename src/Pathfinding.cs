using UnityEngine;

[System.Serializable]
public class PathSquare{

public int x;
public int y;
public int f; // f = g+h
public int g; // g cost of moving from starting point to this.
public int h; // heuristic, estimated distance from this to a SPECIFIED target location.
public PathSquare parent; // use parent to trace pathfinding on final path.

public PathSquare(){
	} /*PathSquare()*/

} /*class PathSquare*/

[System.Serializable]
public class Pathfinding : MonoBehaviour{
/*
Pathfinding script for grid-based dungeon-crawler, taking inspiration from Roguelikes,
and of course the A* algorithm and numerous internet tutorials and loads of trial and 
error.

(using WorldFunctions)

 
Something to keep in mind about pathfinding:
Each square has an overall cost "g" of moving to it from the start.
It also has a "heuristic" 'h', estimating the distance required to reach
the end-target location. The sum of those two values, f, determines 
whether the A* search gravitates toward a square:

h is calculated by manhattan distance.

f = g+h;

the algorithm should check each square adjacent to the start square for the best
4 squares to check next. It then goes through those squares, and so on. It
eventually checks the target square and the search is over. Every time the search
checks a square it makes that square a child of its "parent" square, so that the
steps can be traced back from the target to the parent, to the parent's parent.
*/
Component globalGameControls;
WorldFunctions worldFunctions;

int[,] pGrid;

public virtual void  Start (){
	globalGameControls = (GlobalGameControls)GetComponent(typeof(GlobalGameControls));
	worldFunctions = (WorldFunctions)GetComponent(typeof(WorldFunctions));
	}

public virtual void GeneratePathfindingGrid(){
	Floor currentFloor = (Floor)WorldFunctions.activeFloor;
	/* Create the grid based on currentFloor and current Room details. Attributes of note:
	Walls are impassible.
	Floors are generally passible.
	Monolith rooms are passible.
	Labyrinth rooms are semi-private; passible with flexible access.
	Library rooms are semi-private; passible with restricted access (owned by character, etc); the grid space will have to be
	passible for some characters, impassible for others.
	Object spaces (furniture etc) in rooms are semi-private; passible with restricted access.
	*/
	
	pGrid = new int[currentFloor.grid.GetLength(0), currentFloor.grid.GetLength(1)];
	Room activeRoom = null;
	
	for(int pg1 = 0; pg1 < pGrid.GetLength(0); pg1++){
		for(int pg2 = 0; pg2 < pGrid.GetLength(1); pg2++){
			if(currentFloor.grid[pg1, pg2] == (int)SquareIndices.WALL
				|| currentFloor.grid[pg1, pg2] == (int)SquareIndices.FACADE
				|| currentFloor.grid[pg1, pg2] == (int)SquareIndices.WALL
				|| currentFloor.grid[pg1, pg2] == (int)SquareIndices.SHAFT){
				
				pGrid[pg1, pg2] = (int)GridSpaceStatus.IMPASABLE;
				
				}
			else if(currentFloor.grid[pg1, pg2] == (int)SquareIndices.PLATFORM){
				
				activeRoom = currentFloor.rooms[currentFloor.indexGrid[pg1, pg2]];
				
				if(activeRoom.objectGrid[pg1 - activeRoom.originX, pg2 - activeRoom.originY] == (int)SquareIndices.FACADE){
					
					pGrid[pg1, pg2] = (int)GridSpaceStatus.IMPASABLE;
					
				}else if(activeRoom.detailType.architectureType == ArchitectureType.MiniMaze 
					|| activeRoom.detailType.architectureType == ArchitectureType.Library){
					
					pGrid[pg1, pg2] = (int)GridSpaceStatus.RESTRICTED;
					
				}else{
					
					pGrid[pg1, pg2] = (int)GridSpaceStatus.PASABLE;
					
					}
				} /*if(platform){*/
			} /*for(pg2;*/
		} /*for(pg1;*/
	} /*GeneratePathfindingGrid()*/
	
public virtual UnityScript.Lang.Array GetGridPath (Vector3  from, Vector3  to){
	// Get start point and end point converted to grid points and then proceed from there:
	UnityScript.Lang.Array path = new UnityScript.Lang.Array();
	Vector2 pos = (Vector2)worldFunctions.WorldToGrid(from);
	Vector2 target = (Vector2)worldFunctions.WorldToGrid(to);
	
	return null;
	} /*GetGridPath()*/

} /*class Pathfinding*/
