// Codes of floor.grid and room.objectGrid that Pathfinding reads.
public enum SquareIndices
{
	FACADE = 2,
	PLATFORM = 3,
	WALL = 4,
	SHAFT = 8
}
