// Codes of corridorSystemGrid.
public enum CorridorType
{
	Empty = 0
}
