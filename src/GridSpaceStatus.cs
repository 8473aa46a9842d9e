/// <summary>
/// Three passability states with implicit values 0, 1 and 2.
/// </summary>
public enum GridSpaceStatus
{
	PASABLE,
	RESTRICTED,
	IMPASABLE
}
