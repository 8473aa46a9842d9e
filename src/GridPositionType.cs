// Compared with floor.grid; the cell is then read as a room through indexGrid, so the code is the room tile's.
public enum GridPositionType
{
	Corridor = 3
}
