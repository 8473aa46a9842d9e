// The values are the codes that the floor grid holds for these tiles.
public enum RoomType
{
	Corridor = 2,
	Room = 3,
	CorridorMapped = 6,
	Special = 10
}
