/// <summary>
/// Kinds of placeable object: standard pieces, shrines and traps.
/// </summary>
public enum WorldObjectType
{
	Standard,
	Shrine,
	Trap
}
