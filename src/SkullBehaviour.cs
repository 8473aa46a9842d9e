/*
 * Update counts down hit recovery and runs AITick every aITickInterval seconds, which aggroes or
 * drops aggro from range and sight. While aggro is 10, Update also faces the player and starts an
 * attack once the attack timer passes the current interval. FixedUpdate builds one movement vector
 * from a sine bob plus either a recoil, a lunge or an approach, scaled by moveMulti. lunging and
 * recoiling hold the attack state: Attack sets lunging, DealMeleeDamage turns it into a recoil,
 * and StopAttack clears both.
 */
using UnityEngine;
using System;
using System.Collections;

// The floating skull. EnemyGeneralBehaviour's own Update and FixedUpdate return at once for a skull
// (isSkull), so the skull senses, flies, bites or spits and dies here, through EnemyGeneralBehaviour's members.
[Serializable]
public class SkullBehaviour : MonoBehaviour
{
	public float moveMulti = 0.04f;
	public float lungeSpeedMulti = 3;
	public float recoilSpeedMulti = 2;
	public float recoilTime = 0.35f;
	public float keepDistanceMulti = 0.8f;
	public float bobHeight = 0.3f;
	public float bobSpeed = 3;
	public float aITickInterval = 0.5f;
	public int unAggroTicks = 20;

	EnemyGeneralBehaviour eGB;
	CharacterController characterController;
	GameObject player;
	bool lunging;
	float lungeTimer;
	bool recoiling;
	float recoilTimer;
	Vector3 recoilDirection;
	float hitRecoveryTimer;
	float attackTimer;
	float aITickTimer;
	int ticksOutOfSight;
	float bobTime;

	public virtual void Awake()
	{
		eGB = (EnemyGeneralBehaviour)GetComponent(typeof(EnemyGeneralBehaviour));
		characterController = (CharacterController)GetComponent(typeof(CharacterController));
		player = GameObject.Find("Player");
	}

	public virtual void Update()
	{
		if (eGB.dying || eGB.instance == null) return;
		if (hitRecoveryTimer > 0)
		{
			hitRecoveryTimer -= Time.deltaTime;
			// takingHit stays true until the countdown passes zero, and while it does, the skull
			// neither builds attack time below nor approaches in FixedUpdate.
			eGB.takingHit = hitRecoveryTimer > 0;
		}
		aITickTimer += Time.deltaTime;
		if (aITickTimer >= aITickInterval)
		{
			aITickTimer = 0;
			AITick();
		}
		// Aggro 10 counts as fully aggroed here, in FixedUpdate and in AITick, and 0 counts as
		// idle.
		if (eGB.instance.aggro == 10)
		{
			if (!lunging) eGB.LookAt(player.transform);
			if (!lunging && !recoiling && !eGB.takingHit && !eGB.takingSimpleParry)
			{
				attackTimer += Time.deltaTime;
				// Attack time builds only while no lunge, recoil, hit or parry is underway;
				// CanAttack is tested only after the interval has passed, and the timer keeps
				// growing until it succeeds.
				if (attackTimer >= eGB.currentAttackInterval && CanAttack())
				{
					attackTimer = 0;
					eGB.ResetAttackInterval();
					Attack();
				}
			}
		}
	}

	public virtual void FixedUpdate()
	{
		if (eGB.dying || eGB.instance == null || eGB.beingKnockedBack) return;
		// In FixedUpdate deltaTime is the fixed step; the bob is a vertical sine of amplitude
		// bobHeight, and bobSpeed 3 gives a period of about 2.1 seconds.
		bobTime += Time.deltaTime;
		Vector3 move = Vector3.up * Mathf.Sin(bobTime * bobSpeed) * bobHeight;
		float speed = eGB.GetMovementSpeedTotal();
		if (recoiling)
		{
			move += recoilDirection * speed * recoilSpeedMulti;
			recoilTimer -= Time.deltaTime;
			if (recoilTimer <= 0)
			{
				recoiling = false;
				eGB.SetAttacking(false);
			}
		}
		else if (lunging)
		{
			// A lunge aims at the player's current position again each step, at lungeSpeedMulti
			// times normal speed, until attackTime runs out or DealMeleeDamage ends it.
			move += (player.transform.position - transform.position).normalized * speed * lungeSpeedMulti;
			lungeTimer -= Time.deltaTime;
			if (lungeTimer <= 0) StopAttack();
		}
		else if (eGB.instance.aggro == 10 && !eGB.takingHit)
		{
			Vector3 toPlayer = player.transform.position - transform.position;
			// The skull closes in only while farther than this share of its attack range; for
			// example, range 2 with multiplier 0.8 stops it at 1.6.
			float keepDistance = eGB.instance.enemyType.attackRange * keepDistanceMulti;
			if (toPlayer.magnitude > keepDistance) move += toPlayer.normalized * speed;
		}
		characterController.Move(move * moveMulti);
	}

	public virtual void AITick()
	{
		int playerInRange = eGB.PlayerInRange();
		// Sight is tested only when the player is in range at all, and a range result of 2 or more
		// aggroes even without sight.
		bool playerInSight = playerInRange > 0 && eGB.PlayerInSight();
		if (eGB.instance.aggro == 0)
		{
			if (playerInSight || playerInRange >= 2) StartCoroutine(eGB.StartAggro());
		}
		else if (eGB.instance.aggro == 10)
		{
			if (playerInSight) ticksOutOfSight = 0;
			else ticksOutOfSight++;
			// After unAggroTicks ticks in a row without sight (with the defaults, 20 ticks of 0.5
			// seconds, about 10 seconds), the skull ends any attack and drops aggro.
			if (ticksOutOfSight >= unAggroTicks)
			{
				ticksOutOfSight = 0;
				StopAttack();
				eGB.UnAggro();
			}
		}
	}

	public virtual bool CanAttack()
	{
		// Shooters use sight range and also need line of sight, while biters only need to be
		// within attack range; comparing squared lengths avoids a square root.
		float range = eGB.instance.enemyType.shooter ? eGB.instance.enemyType.sightRange : eGB.instance.enemyType.attackRange;
		if ((player.transform.position - transform.position).sqrMagnitude > range * range) return false;
		return !eGB.instance.enemyType.shooter || eGB.PlayerInSight();
	}

	public virtual void Attack()
	{
		eGB.SetAttacking(true);
		if (eGB.instance.enemyType.shooter)
		{
			eGB.PlaySoundAttackSpecial();
			eGB.Fire(player.transform.position);
			eGB.SetAttacking(false);
			return;
		}
		eGB.PlaySoundAttack();
		lunging = true;
		lungeTimer = eGB.instance.attackTime;
		eGB.SetAttackBoxActive(true);
	}

	// The bite reached the player or the player's parrying weapon: the skull bounces back.
	public virtual void DealMeleeDamage()
	{
		if (!lunging) return;
		lunging = false;
		// The direction runs from the player to the skull, so the skull bounces straight away from
		// the contact.
		Recoil(transform.position - player.transform.position, recoilTime);
	}

	public virtual void StopAttack()
	{
		if (lunging) eGB.SetAttackBoxActive(false);
		lunging = false;
		recoiling = false;
		eGB.SetAttacking(false);
	}

	public virtual void TakeHit()
	{
		StopAttack();
		hitRecoveryTimer = eGB.instance.hitRecovery;
		eGB.takingHit = true;
		attackTimer = 0;
	}

	public virtual void Recoil(Vector3 direction, float time)
	{
		recoilDirection = direction.normalized;
		recoilTimer = time;
		recoiling = true;
	}

	// EnemyGeneralBehaviour has already done the death procs, the sound and the lock-off.
	public virtual void Die()
	{
		StopAttack();
		eGB.SetArrayIndex();
		eGB.DropLoot();
		WorldNMEMarker marker = eGB.instance.worldNMEMarker;
		marker.position = transform.position;
		marker.eulerAngles = transform.eulerAngles;
		marker.dead = true;
		marker.headless = false;
		if (eGB.instance.enemyType.deadStandardPrefab)
		{
			GameObject corpse = (GameObject)Instantiate(eGB.instance.enemyType.deadStandardPrefab, transform.position, transform.rotation);
			corpse.transform.parent = transform.parent;
		}
		Destroy(gameObject);
	}
}
