/*
 * Serializable shared definition of one kind of enemy, the object an EnemyInstance references
 * through enemyType. It groups base stats, multiplier ranges for attack time, attack interval and
 * movement speed, AI sensing ranges, behaviour flags with their frame and count settings, prefabs
 * and an EnemySounds bank.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class EnemyType
{
	public string name;
	public int typeID;
	public int bossType;
	/// <summary>
	/// Initialized to -1 rather than the int default of 0, so a new definition does not start with
	/// 0 in this field.
	/// </summary>
	public int confinedToFloorType = -1;
	public AnimationCurve spawnRateCurve;

	public float baseHP;
	public float baseMP;
	public float baseXP;
	public float protoBaseDmg;
	public float baseKnockback;
	public float baseCritChance;
	public float critMultiplier = 1;
	public float baseBlockReaction;
	public float baseSimpleParryRate;
	public float baseBlockRecovery;
	public float baseHitRecovery;
	public float baseAttackTime;
	public float baseAttackInterval;
	public float baseBlockBreakerTime;
	public float baseBlockBreakerPushSpeed;
	public float baseMovementSpeed;
	public float baseExplosionTime;
	/// <summary>
	/// These three vectors start at (1, 1) instead of the zero vector, just as critMultiplier and
	/// blockBreakerDmgMulti start at 1, so an unedited definition holds ones here rather than
	/// zeros.
	/// </summary>
	public Vector2 atkTimeMultiMinMax = new Vector2(1, 1);
	public Vector2 atkIntvMultiMinMax = new Vector2(1, 1);
	public Vector2 mvSpdMultiMinMax = new Vector2(1, 1);

	public float attackRange;
	public float sightRange;
	public float sightRadius;
	public float earshotRange;
	public float maxProwlIdleTime;

	public bool parrier;
	public bool prowler;
	public bool shooter;
	public bool burster;
	public int burstLength;
	public bool exploder;
	public bool decapitatable;
	public bool blockBreaker;
	public float blockBreakerDmgMulti = 1;
	public int blockBreakerFrame;
	public int rngdFireFrame;
	public int rngdDmgTyp;
	public bool weaponWielder;
	public bool ambidextrous;
	public int wieldedWeaponPremadeIndex;

	public GameObject livePrefab;
	public GameObject deadStandardPrefab;
	public GameObject deadHeadlessPrefab;
	public GameObject spikedPrefab;
	public GameObject headPrefab;
	public GameObject bloodSpatterPrefab;
	public GameObject boundsPrefab;
	public GameObject explosionPrefab;
	public GameObject shotPrefab;
	public GameObject muzzleFlashPrefab;
	public Transform worldParent;

	public EnemySounds sounds;
}
