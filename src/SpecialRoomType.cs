// Cast from the int that GenerateNewSpecialRoom takes: 1 cell, 2 stairs up, 3 stairs down, 4 smithy, 5 shop, 6 exit, 7 boss.
public enum SpecialRoomType
{
	Cell = 1,
	StairsUp = 2,
	StairsDown = 3,
	Smithy = 4,
	Shop = 5,
	Exit = 6,
	MMBoss = 7
}
