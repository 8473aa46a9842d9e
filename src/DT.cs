// The codes of noUpperWallGrid, by the side they face (see UpperOpeningNear and the wall objects of corridors).
public enum DT
{
	secretEntranceCollapsed = 1,
	secretEntrance = 2,
	cutawayCorridor = 3,
	southStairSec = 4,
	unsecretedStairsDown = 5,
	doorway = 6
}
