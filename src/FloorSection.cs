// Indices into FloorType.specialFloorPlane.
public enum FloorSection
{
	BoxFloor = 2,
	ChasmPit = 3,
	ChasmRepeatWall = 4
}
