/*
 * Describes a learnable skill with its stages, requirements and display data. Both methods use
 * simpleStages instead of stages only when hasSimpleVersion and simpleAttacks are both true, then
 * compare the player's skill level with each stage's minSkillLevel.
 */
using UnityEngine;

[System.Serializable]
public class Skill
{
	public string name  ;
	public TextAsset detailDescription  ;
	public SkillStage[] stages  ;
	public SkillStage[] simpleStages  ;
	public int minPlayerLevel  ;
	public int maxSkillLevel  ;
	public bool infinite  ;
	public Texture2D[] iconTextures  ;
	public bool active  ;
	public int[] requiredSkills  ;
	public GameObjects[] pathsToRequiredSkills  ;
	public GameObject icon  ;
	public float cooldown  ;
	public bool hasSimpleVersion  ;
	public bool isNewType  ;
	public int category  ;
	public int[] forbiddenTypes  ;

	/// <summary>
	/// Returns the index of every unlocked stage in order; e.g. minimum levels {1,5,10} and level 6
	/// give {0,1}, and level 0 gives an empty array.
	/// </summary>
	public virtual int[] GetAvailableStages ( int playerSkillLevel , bool simpleAttacks  )
	{
		var list = new UnityScript.Lang.Array()  ;
		var skillStages = stages  ;
		if ((bool)hasSimpleVersion)
			if ((bool)simpleAttacks)
				skillStages = simpleStages;
		for (int i = 0;i < ((System.Array)skillStages).Length;i++)
			if (playerSkillLevel >= skillStages[i].minSkillLevel)
				list.Push(i);
		var result = new int[list.length]  ;
		for (int index = 0;index < list.length;index++)
			result[index] = (int)list[index];
		return (int[])result;
	}

	/// <summary>
	/// Returns the last stage index whose minimum is met; with minimums {1,5,10}, level 6 gives 1,
	/// and 0 is also returned when no stage is unlocked.
	/// </summary>
	public virtual int GetHighestStage ( int playerSkillLevel , bool simpleAttacks  )
	{
		int num = (int)0  ;
		var skillStages = stages  ;
		if ((bool)hasSimpleVersion)
			if ((bool)simpleAttacks)
				skillStages = simpleStages;
		for (int i = 0;i < ((System.Array)skillStages).Length;i++)
			if (skillStages[i].minSkillLevel <= playerSkillLevel)
				num = i;
		return num;
	}
}
