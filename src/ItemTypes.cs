/// <summary>
/// Item part kinds (blades, heads, shaft, powder) with fixed integer codes.
/// </summary>
public enum ItemTypes
{
	LONGBLADE = 11,
	SHORTBLADE = 20,
	AXEHEAD = 22,
	MACEHEAD = 23,
	SHAFT = 24,
	POWDER = 15
}
