/*
 * Holds one player character's saved state (identity, story text, attributes, combat numbers,
 * skills, effect timers and progress) as a serializable record, together with the per-race asset
 * and sound sets it refers to. Clone builds a copy in which value fields are assigned directly and
 * lists and arrays are rebuilt element by element, so the copy owns its own containers. SetRace
 * turns the stored raceIndex into a PlayerRace taken from a caller-supplied array, so raceIndex
 * must already be set when it is called.
 */
using UnityEngine;
using System;

/// <summary>
/// Serializable lets Unity and .NET serialization store the whole record, including the nested
/// PlayerRace reference.
/// </summary>
[Serializable]
public class Character {
	#pragma warning disable 414
	public int itemSpawnCount;
	public int iD;
	public Vector3 position;
	public int floor;
	public World world;
	public int activeRoomIndex;
	public int activeCorridorIndex;
	public int accumDLevel;
	public bool permadeath;
	public int veteranLevel;
	/// <summary>
	/// Clone copies this list entry by entry into a new list, and creates an empty list when this
	/// one is null.
	/// </summary>
	public UnityScript.Lang.Array veteranDepthBrackets;
	
	public string name;
	public PlayerRace race;
	public int raceIndex;
	public int racialSkillIndex;
	/// <summary>
	/// Stays -1 until TransformIntoJellymanEnumerator saves the race and color the character had
	/// before it became a jellyman.
	/// </summary>
	public int notActualRaceIndex = -1;
	public int notActualColorIndex = -1;
	public int storyIndex;
	public string homeland, nemesis, father, mother, objective, dungeonName;
	public int head;
	public int colorIndex;
	/// <summary>
	/// Clone reads its Length without a null check, so this must be assigned before Clone is
	/// called.
	/// </summary>
	public int[] hotKeys;
	
	public int baseStr, baseDex, baseInt, baseArm;
	public int str, dex, @int, arm;
	
	public float baseMeleeDmg;
	public float baseMeleeSpd;
	public float meleeDmgMin;
	public float meleeDmgMax;
	public float meleeSpd;
	public int meleeDmgTyp;
	public float baseRangedDmg;
	public float baseRangedSpd;
	public float rangedDmgMin;
	public float rangedDmgMax;
	public float rangedSpd;
	public float rangedAcc;
	public float rangedRecoil;
	public float rangedRecoilRecovery;
	public float rangedManaCost;
	public int rangedDmgTyp;
	
	public int level;
	public int xP;
	
	public float maxHP, hP, hPPenalty;
	public float maxMP, mP;
	public int money;
	public float stam;
	
	public float baseCritChance;
	public float meleeCritChance;
	public float meleeCritMultiplier;
	public float rangedCritChance;
	public float rangedCritMultiplier;
	
	public float meleeHeadshotMultiplier;
	public float rangedHeadshotMultiplier;
	
	/// <summary>
	/// Effect code reads skills[tree].y[skill] and passes that value to a skill stage's GetValue or
	/// compares it with minSkillLevel, so a zero there means the skill has no points.
	/// </summary>
	public Ints[] skills;
	public int attributePoints;
	public int skillPoints;
	/// <summary>
	/// DoLevelUpEnumerator pushes one Vector3 here per skill it awards: x and y from
	/// AwardRandomSkill, z the level at which it was awarded.
	/// </summary>
	public UnityScript.Lang.Array skillsGainedByLevel;
	
	public float meleeKnockback;
	public float rangedKnockback;

	public float meleeDmgIceMin;
	public float meleeDmgIceMax;
	public float meleeDmgIceProcChance;
	public float meleeDmgFireMin;
	public float meleeDmgFireMax;
	public float meleeDmgFireProcChance;
	public float meleeLifesteal;
	/// <summary>
	/// Seconds of invulnerability left; UpdateInvulFXEnumerator adds to it and counts it down to
	/// zero.
	/// </summary>
	public float invulnerable;
	/// <summary>
	/// Seconds of firewalking left; UpdateEmpowerFXEnumerator adds to it and counts it down to
	/// zero.
	/// </summary>
	public float firewalking;
	
	public bool[] hintsSeen;
	
	/// <summary>
	/// Clone rebuilds each Vector3 from its components, and it needs this array to be non-null.
	/// </summary>
	public Vector3[] specialModifiers;
	
	public bool permanentFirewalking;
	public Vector2 questIndexAndFloor;
	public int questCounter;
	public int storyProgress;
	public int completedEnding;
	public int deathCounter;
	public float playTime;
	#pragma warning restore 414
	/// <summary>
	/// Returns a new Character carrying every field's value; the world field is not assigned here,
	/// so the clone's world is null.
	/// </summary>
	public virtual Character Clone (){
		Character clonedCharacter = new Character();
		
		clonedCharacter.itemSpawnCount = itemSpawnCount;
		clonedCharacter.iD = iD;
		// Vector3 is a struct, so this assignment copies the position rather than sharing it.
		clonedCharacter.position = position; 
		clonedCharacter.floor = floor;
		clonedCharacter.activeRoomIndex = activeRoomIndex;
		clonedCharacter.activeCorridorIndex = activeCorridorIndex;
		clonedCharacter.accumDLevel = accumDLevel;
		clonedCharacter.storyProgress = storyProgress;
		clonedCharacter.completedEnding = completedEnding;
		clonedCharacter.permadeath = permadeath;
		clonedCharacter.veteranLevel = veteranLevel;
		// The clone always gets a fresh list, even when the source list is null.
		clonedCharacter.veteranDepthBrackets = new UnityScript.Lang.Array();
		if(veteranDepthBrackets != null){
			for(int i = 0; i < veteranDepthBrackets.length; i++){
				clonedCharacter.veteranDepthBrackets.Push(veteranDepthBrackets[i]);
			}
		}
		
		clonedCharacter.name = name;
		// PlayerRace is a class, so the clone and the source point to the same race object.
		clonedCharacter.race = race;
		clonedCharacter.raceIndex = raceIndex;
		clonedCharacter.racialSkillIndex = racialSkillIndex;
		clonedCharacter.notActualRaceIndex = notActualRaceIndex;
		clonedCharacter.notActualColorIndex = notActualColorIndex;
		clonedCharacter.storyIndex = storyIndex;
		clonedCharacter.homeland = homeland;
		clonedCharacter.nemesis = nemesis;
		clonedCharacter.father = father;
		clonedCharacter.mother = mother;
		clonedCharacter.objective = objective;
		clonedCharacter.dungeonName = dungeonName;
		clonedCharacter.head = head;
		clonedCharacter.colorIndex = colorIndex;
		// Gives the clone its own array, so rebinding a hotkey on one character leaves the other
		// unchanged.
		clonedCharacter.hotKeys = new int[hotKeys.Length];
		for(int i = 0; i < hotKeys.Length; i++){
			clonedCharacter.hotKeys[i] = hotKeys[i];
		}
		
		clonedCharacter.baseStr = baseStr;
		clonedCharacter.baseDex = baseDex;
		clonedCharacter.baseInt = baseInt;
		clonedCharacter.baseArm = baseArm;
		clonedCharacter.str = str;
		clonedCharacter.dex = dex;
		clonedCharacter.@int = @int;
		clonedCharacter.arm = arm;
		
		clonedCharacter.baseCritChance = baseCritChance;
		
		clonedCharacter.baseMeleeDmg = baseMeleeDmg;
		clonedCharacter.baseMeleeSpd = baseMeleeSpd;
		clonedCharacter.meleeDmgMin = meleeDmgMin;
		clonedCharacter.meleeDmgMax = meleeDmgMax;
		clonedCharacter.meleeSpd = meleeSpd;
		clonedCharacter.meleeDmgTyp = meleeDmgTyp;
		
		clonedCharacter.baseRangedDmg = baseRangedDmg;
		clonedCharacter.baseRangedSpd = baseRangedSpd;
		clonedCharacter.rangedDmgMin = rangedDmgMin;
		clonedCharacter.rangedDmgMax = rangedDmgMax;
		clonedCharacter.rangedSpd = rangedSpd;
		clonedCharacter.rangedDmgTyp = rangedDmgTyp;
		clonedCharacter.rangedAcc = rangedAcc;
		clonedCharacter.rangedRecoil = rangedRecoil;
		clonedCharacter.rangedRecoilRecovery = rangedRecoilRecovery;
		clonedCharacter.rangedManaCost = rangedManaCost;
		
		clonedCharacter.level = level;
		clonedCharacter.xP = xP;
		clonedCharacter.maxHP = maxHP;
		clonedCharacter.hP = hP;
		clonedCharacter.hPPenalty = hPPenalty;
		clonedCharacter.maxMP = maxMP;
		clonedCharacter.mP = mP;
		clonedCharacter.money = money;
		clonedCharacter.stam = stam;
		
		clonedCharacter.meleeCritChance = meleeCritChance;
		clonedCharacter.meleeCritMultiplier = meleeCritMultiplier;
		clonedCharacter.rangedCritChance = rangedCritChance;
		clonedCharacter.rangedCritMultiplier = rangedCritMultiplier;
		
		// Each Ints entry is copied through its own Clone rather than shared, so a skill point
		// spent on the copy leaves the source alone; skills must be non-null.
		clonedCharacter.skills = new Ints[skills.Length];
		for(int i = 0; i < skills.Length; i++){
			clonedCharacter.skills[i] = skills[i].Clone();
		}
		
		clonedCharacter.skillsGainedByLevel = new UnityScript.Lang.Array();
		// A null source list is replaced with an empty one on the source itself before it is
		// copied, so after Clone neither object has a null list.
		if(skillsGainedByLevel == null)skillsGainedByLevel = new UnityScript.Lang.Array();
		for(int i = 0; i < skillsGainedByLevel.length; i++){
			clonedCharacter.skillsGainedByLevel.Push(skillsGainedByLevel[i]);
		}
		
		clonedCharacter.attributePoints = attributePoints;
		clonedCharacter.skillPoints = skillPoints;
		
		clonedCharacter.meleeHeadshotMultiplier = meleeHeadshotMultiplier;
		clonedCharacter.rangedHeadshotMultiplier = rangedHeadshotMultiplier;
		
		clonedCharacter.meleeKnockback = meleeKnockback;
		clonedCharacter.rangedKnockback = rangedKnockback;
		clonedCharacter.meleeDmgIceMin = meleeDmgIceMin;
		clonedCharacter.meleeDmgIceMax = meleeDmgIceMax;
		clonedCharacter.meleeDmgIceProcChance = meleeDmgIceProcChance;
		clonedCharacter.meleeDmgFireMin = meleeDmgFireMin;
		clonedCharacter.meleeDmgFireMax = meleeDmgFireMax;
		clonedCharacter.meleeDmgFireProcChance = meleeDmgFireProcChance;
		clonedCharacter.meleeLifesteal = meleeLifesteal;
		clonedCharacter.invulnerable = invulnerable;
		clonedCharacter.firewalking = firewalking;
		
		// The hintsSeen and specialModifiers arrays are dereferenced without a null check, so both
		// must be non-null.
		clonedCharacter.hintsSeen = new bool[hintsSeen.Length];
		for(int i = 0; i < hintsSeen.Length; i++){
			clonedCharacter.hintsSeen[i] = hintsSeen[i];
		}
		
		clonedCharacter.specialModifiers = new Vector3[specialModifiers.Length];
		for(int i = 0; i < specialModifiers.Length; i++){
			clonedCharacter.specialModifiers[i] = new Vector3(specialModifiers[i].x, specialModifiers[i].y, specialModifiers[i].z);
		}
		
		clonedCharacter.permanentFirewalking = permanentFirewalking;
		// questIndexAndFloor is a Vector2 struct and is copied by value.
		clonedCharacter.questIndexAndFloor = questIndexAndFloor;
		clonedCharacter.questCounter = questCounter;
		clonedCharacter.deathCounter = deathCounter;
		clonedCharacter.playTime = playTime;
		
		return clonedCharacter; 
	}
	
	/// <summary>
	/// Looks up targetArray[raceIndex]; a raceIndex outside the array's bounds throws
	/// IndexOutOfRangeException.
	/// </summary>
	public virtual void  SetRace ( PlayerRace[] targetArray  ){
		race = targetArray[raceIndex];
	}
}

[Serializable]
public class PlayerRace {
	#pragma warning disable 414
	public string name;
	public Texture2D texBody;
	public Texture2D texBodyColorAlpha;
	public Texture2D texUpperArm;
	public Texture2D texUpperArmColorAlpha;
	public Texture2D texForearm;
	public Texture2D texForearmColorAlpha;
	public Texture2D texHand;
	public Texture2D texHandColorAlpha;
	public Head[] texHeads;
	public Color[] colors;
	public Skill[] skills;
	public int startStr;
	public int startDex;
	public int startInt;
	
	public TextAsset storyText;
	public TextAsset[] storyTexts;
	public TextAsset[] epilogueTexts;
	public int[] storyIllustrations;
	public TextAsset simpleExitText;
	public Texture2D simpleExitIllustration;
	public TextAsset veteranStoryText;
	public Texture2D veteranStoryIllustration;
	
	public RaceSounds sounds;
	#pragma warning restore 414
}

[Serializable]
public class RaceSounds {
	#pragma warning disable 414
	public AudioClip[] attack;
	public AudioClip[] attackDesp;
	public AudioClip[] lunge;
	public AudioClip[] whirlwind;
	public AudioClip[] chargeSwing;
	public AudioClip[] jump;
	public AudioClip sprintLoop;
	public AudioClip sprintEnd;
	public AudioClip[] takeDmg;
	public AudioClip die;
	#pragma warning restore 414
}
