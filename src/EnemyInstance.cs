/*
 * Serializable, method-free record of one enemy in play: its ID and type index, a link to its
 * shared EnemyType, its scene object references and its current stats, many named like EnemyType's
 * base fields without the prefix.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class EnemyInstance
{
	public int iD;
	public int typeIndex;
	public bool isRareMob;
	/// <summary>
	/// Held by reference, so any change made through it reaches every instance pointing at the same
	/// EnemyType object.
	/// </summary>
	public EnemyType enemyType;
	public WorldNMEMarker worldNMEMarker;
	public GameObject gameObject;
	public Transform transform;
	public bool born;

	public float hP;
	public float mP;
	public float maxHP;
	public float maxMP;
	public float blockReaction;
	public float simpleParryRate;
	public float blockRecovery;
	public float hitRecovery;
	public float attackTime;
	public float attackInterval;
	public float atkTimeMulti;
	public float blockBreakerTime;
	public float blockBreakerPushSpeed;
	public bool dead;
	public int aggro;
	public float knockback;
	public float critChance;
	public float baseDmg;
	public float movementSpeed;
	public Vector3 originalPosition;
	public int weaponID;
	public int weapon2ID;
	public float explosionTime;
	public float speedMultiplier;
	public int mageType;
	public int keyHolder;
}
