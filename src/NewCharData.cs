/*
 * Holds the choices and story text for a character being created: race, head and color indices,
 * dungeon depth settings, a permadeath flag kept as an int, and family, homeland, nemesis and
 * objective strings.
 */
using UnityEngine;

[System.Serializable]
public class NewCharData
{
	public string name  ;
	public int raceIndex  ;
	public int headIndex  ;
	public int colorIndex  ;
	public int dungeonDepth  ;
	public int depthBracket  ;
	public int permadeath  ;
	public int veteranIndex  ;
	public int storyIndex  ;
	public string homeland  ;
	public string nemesis  ;
	public string father  ;
	public string mother  ;
	public string objective  ;
	public string dungeonName  ;
	public int storyProgress  ;

	/// <summary>
	/// Copies every field into a new instance; the strings are shared by reference, which is
	/// harmless because .NET strings are immutable, so later edits to the clone never reach the
	/// original.
	/// </summary>
	public virtual NewCharData Clone ()
	{
		var nCD = new NewCharData()  ;
		nCD.name = (string)name;
		nCD.raceIndex = (int)raceIndex;
		nCD.headIndex = (int)headIndex;
		nCD.colorIndex = (int)colorIndex;
		nCD.dungeonDepth = (int)dungeonDepth;
		nCD.depthBracket = (int)depthBracket;
		nCD.permadeath = (int)permadeath;
		nCD.veteranIndex = (int)veteranIndex;
		nCD.storyIndex = (int)storyIndex;
		nCD.homeland = (string)homeland;
		nCD.nemesis = (string)nemesis;
		nCD.father = (string)father;
		nCD.mother = (string)mother;
		nCD.objective = (string)objective;
		nCD.dungeonName = (string)dungeonName;
		nCD.storyProgress = (int)storyProgress;
		return (NewCharData)nCD;
	}
}
