// The codes of the floor grid (floor.grid).
public enum TileType
{
	Emptyness = 0,
	Tile = 1,
	Corridor = 2,
	Room = 3,
	WorldSurface = 4,
	Bridge = 5,
	OuterDoorWorthy = 7,
	DoorWorthy = 9
}
