/// <summary>
/// Four increment styles with explicit values 0 to 3.
/// </summary>
public enum IncType
{
	Linear = 0,
	Exponential = 1,
	Curve = 2,
	BasePlusLinear = 3
}
