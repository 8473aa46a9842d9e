// Yaw in degrees, as OrientationIncs and Quaternion.Euler take it; a direction index (DirectionIncs) is the value / 90.
public enum Orientation
{
	North = 0,
	East = 90,
	South = 180,
	West = 270
}
