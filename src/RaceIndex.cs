/// <summary>
/// Race codes from 1 to 4; no race has the code 0.
/// </summary>
public enum RaceIndex
{
	Demon = 1,
	Undead = 2,
	Jellyman = 3,
	Sasquatch = 4
}
