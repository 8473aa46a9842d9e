/*
 * Applies melee hits to an enemy. Each of the three hit entry points refuses the hit while
 * hitCounter is nonzero or the enemy is dying. Otherwise it subtracts every damage entry, scaled
 * by StealthHitModifier, from hit points, and rolls freeze or burn for each entry. It then either
 * kills the enemy or runs knockback, the hit-ignore roll and a reaction animation, shows floating
 * damage text, and ends with procs, lifesteal and DoTakeHitThings before incrementing hitCounter.
 * Helpers keep a ring of blood spatters, a take-hit hop coroutine and end-of-frame ice damage
 * text.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

public partial class EnemyGeneralBehaviour : MonoBehaviour
{
	/// <summary>
	/// Damage comes from characterData.GetMeleeDmg rather than a parameter; position is not read.
	/// Most calls to characterData, messageText, armMove and globalGameControls are late-bound by
	/// name, so renaming those members breaks them only at run time.
	/// </summary>
	public virtual void TakeMeleeHit(Vector3 position)
	{
		// hitCounter is incremented at the very end, so after one accepted hit, further hits are
		// dropped until hitCounter is back to zero.
		if (hitCounter != 0 || dying)
		{
			return;
		}
		StopSidestep();
		DoGeneralTakeHitStuff();
		// The parry is cancelled on both this behaviour and orcCombatBehaviour, unless the enemy
		// is both ignoring the hit and mid-attack.
		if (instance.enemyType.parrier && (!ignoringHit || !attacking))
		{
			StopParry();
			UnityRuntimeServices.Invoke(orcCombatBehaviour, "StopParry", new object[0], typeof(MonoBehaviour));
		}
		hitRecoveryTimer = 0f;
		SetCurrentHitRecovery(true, false);
		object meleeDmg = UnityRuntimeServices.Invoke(characterData, "GetMeleeDmg", new object[0], typeof(MonoBehaviour));
		// The late-bound call returns object, so a value that is not already DmgData is coerced
		// before the cast below.
		if (!(meleeDmg is DmgData))
		{
			meleeDmg = RuntimeServices.Coerce(meleeDmg, typeof(DmgData));
		}
		DmgData dmgData = (DmgData)meleeDmg;
		SetArrayIndex();
		float stealthModifier = StealthHitModifier();
		// Every entry lowers hit points by dmg[i] times the stealth modifier. For example, entries
		// [10, 4] with modifier 2 remove 28 HP. Random.value lies in [0,1], so a freeze or burn
		// chance of 0.25 succeeds on about a quarter of the qualifying entries.
		for (int i = 0; i < dmgData.dmg.Length; i++)
		{
			AddHP(-dmgData.dmg[i] * stealthModifier);
			// Type 5 entries roll against GetFreezeChance and type 3 entries roll against
			// GetBurnChance. Each qualifying entry rolls separately, so two such entries give two
			// chances.
			if (dmgData.type[i] == 5)
			{
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityRuntimeServices.Invoke(characterData, "GetFreezeChance", new object[0], typeof(MonoBehaviour)))))
				{
					Freeze();
				}
			}
			else if (dmgData.type[i] == 3 && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityRuntimeServices.Invoke(characterData, "GetBurnChance", new object[0], typeof(MonoBehaviour)))))
			{
				SetOnFire(RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(characterData, "GetBurnDuration", new object[0], typeof(MonoBehaviour))), RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(characterData, "GetBurnDmgMelee", new object[0], typeof(MonoBehaviour))));
			}
		}
		// The text shows the unscaled dmg values, not the stealth-scaled amounts taken from HP.
		// The "#.0" format prints 12.34 as "12.3" and 0.5 as ".5".
		Vector3 screenTextOrigin = GetScreenTextOrigin();
		UnityRuntimeServices.Invoke(messageText, "SpawnJumpingText", new object[6]
		{
			new Vector2(screenTextOrigin.x, screenTextOrigin.y),
			0.001f,
			dmgData.dmg[0].ToString("#.0"),
			1,
			dmgData.crit[0],
			120
		}, typeof(MonoBehaviour));
		// Entries 1 and 2 appear only if present and positive, stacked a twelfth of the screen
		// below and above the first. Screen.height / 12 is integer division, so 1080 gives 90
		// pixels.
		if (dmgData.dmg.Length > 1)
		{
			if (dmgData.dmg[1] > 0)
			{
				UnityRuntimeServices.Invoke(messageText, "SpawnJumpingText", new object[6]
				{
					new Vector2(screenTextOrigin.x, screenTextOrigin.y - (float)(Screen.height / 12)),
					0.001f,
					dmgData.dmg[1].ToString("#.0"),
					3,
					dmgData.crit[1],
					120
				}, typeof(MonoBehaviour));
			}
			if (dmgData.dmg.Length > 2 && dmgData.dmg[2] > 0)
			{
				UnityRuntimeServices.Invoke(messageText, "SpawnJumpingText", new object[6]
				{
					new Vector2(screenTextOrigin.x, screenTextOrigin.y + (float)(Screen.height / 12)),
					0.001f,
					dmgData.dmg[2].ToString("#.0"),
					4,
					dmgData.crit[2],
					120
				}, typeof(MonoBehaviour));
			}
		}
		float knockback = dmgData.knockback;
		// A sprinting hit adds runAttackExtraKnockback to the knockback and labels the hit 5% of
		// the screen height above the damage text (54 pixels at 1080).
		if (dmgData.sprinting)
		{
			knockback = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", knockback, UnityRuntimeServices.GetProperty(globalGameControls, "runAttackExtraKnockback")));
			UnityRuntimeServices.Invoke(messageText, "SpawnRisingText", new object[5]
			{
				new Vector2(screenTextOrigin.x, screenTextOrigin.y + (float)Screen.height * 0.05f),
				"SPRINT BONUS",
				1,
				false,
				60
			}, typeof(MonoBehaviour));
		}
		PlaySoundTakeMeleeHit(dmgData.type[0]);
		// Death is checked after all entries are applied. A killing hit whose first entry is a
		// crit also triggers HitSlowMo.
		if (instance.hP <= 0)
		{
			Die(knockback, false);
			if (dmgData.crit[0])
			{
				UnityRuntimeServices.Invoke(globalGameControls, "HitSlowMo", new object[0], typeof(MonoBehaviour));
			}
		}
		else
		{
			PlaySoundTakeDmg();
			// SideKnockback must run before PossiblyIgnoreHit, because the ignore roll and
			// SideKnockback both read the current armMove state.
			SideKnockback(knockback);
			PossiblyIgnoreHit(false);
			// The reaction is skipped only when the enemy both ignores this hit and is attacking.
			// A Mechanim enemy that takes the reaction also loses its attack.
			if (!ignoringHit || !attacking)
			{
				if (useMechanim && attacking)
				{
					attacking = false;
				}
				// Blobs that are exploding get no reaction animation. Other enemies use either the
				// Mechanim trigger or the legacy one-shot.
				if (isBlob)
				{
					if (!exploding)
					{
						UnityRuntimeServices.Invoke(anim, "SetSwitchOneShot", new object[2] { "takeBodyHit", "idle" }, typeof(MonoBehaviour));
					}
				}
				else if (useMechanim)
				{
					animat.SetTrigger("TakeHit");
				}
				else
				{
					UnityRuntimeServices.Invoke(anim, "SetPlayOneShot", new object[2] { "takeBodyHit", "idle" }, typeof(MonoBehaviour));
				}
				if ((isOrc || isZombie) && !ignoringHit)
				{
					RuntimeServices.SetProperty(orcCombatBehaviour, "takingHit", true);
				}
			}
		}
		// These run on both the kill and the survive path, and hitCounter is raised last.
		DoChanceOnHitProcsMelee();
		DoLifestealHere(dmgData);
		UnityRuntimeServices.Invoke(characterData, "StopCounterBuff", new object[0], typeof(MonoBehaviour));
		DoTakeHitThings();
		hitCounter++;
	}

	/// <summary>
	/// Under simpleAttacks, an armMove ssstage below 10 makes the ignore certain and any other
	/// stage leaves the chance at 0. When special is true the chance also stays 0. Without
	/// simpleAttacks no roll is made, and only the object use is cancelled.
	/// </summary>
	public virtual void PossiblyIgnoreHit(bool special)
	{
		if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleAttacks")))
		{
			float ignoreChance = 0f;
			if (!special)
			{
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(armMove, "ssstage"), 10)))
				{
					ignoreChance = 1f;
				}
				else if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", UnityRuntimeServices.GetProperty(armMove, "ssstage"), 200)))
				{
					ignoreChance = 0f;
				}
			}
			if (UnityEngine.Random.value < ignoreChance)
			{
				ignoringHit = true;
				CancelObjectUse(true);
			}
			return;
		}
		CancelObjectUse(true);
	}

	/// <summary>
	/// Pushes the enemy sideways relative to the camera unless it is immune while engaged, immune
	/// outright, or stuck. direction is a camera-space x sign, and the knockback target sits at
	/// minus direction times sideKnockbackDisplacement.
	/// </summary>
	public virtual void SideKnockback(float knockback)
	{
		float direction = 0f;
		if (immuneToKnockbackWhenEngaged && !disengaged)
		{
			return;
		}
		if (immuneToKnockback || stuck)
		{
			return;
		}
		// Without simpleAttacks, the sign of the horizontal mouse movement decides the side: zero
		// or rightward gives 1, leftward gives -1.
		if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleAttacks")))
		{
			float axis = Input.GetAxis("Mouse X");
			direction = ((!(axis >= 0f)) ? (-1f) : 1f);
		}
		if (Mathf.Approximately(direction, 0f))
		{
			direction = -1f;
		}
		Vector3 position = default(Vector3);
		// With simpleAttacks, the swing stage decides the side. Stages 300 and 400 give 0, which
		// puts the target straight ahead of the camera. Stage 200 gives -1 for weapon index 1 or
		// 2, otherwise -0.7. Stage 401 uses the enemy's x in the player's local space, clamped to
		// [-1,1]. Any other stage uses the swing's mouse direction x.
		if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleAttacks")))
		{
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "ssstage"), 300))
			{
				direction = 0f;
			}
			else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "ssstage"), 200))
			{
				if (RuntimeServices.EqualityOperator(UnityRuntimeServices.Invoke(armMove, "GetWTIndex", new object[0], typeof(MonoBehaviour)), 1) || RuntimeServices.EqualityOperator(UnityRuntimeServices.Invoke(armMove, "GetWTIndex", new object[0], typeof(MonoBehaviour)), 2))
				{
					direction = -1f;
				}
				else
				{
					direction = -0.7f;
				}
			}
			else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "ssstage"), 400))
			{
				direction = 0f;
			}
			else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "ssstage"), 401))
			{
				direction = Mathf.Clamp(player.transform.InverseTransformPoint(transform.position).x, -1f, 1f);
			}
			else
			{
				direction = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(UnityRuntimeServices.Invoke(armMove, "GetSimpleSwingMouseDirection", new object[0], typeof(MonoBehaviour)), "x"));
			}
		}
		// With direction 1 and displacement 2, the target is at camera-local x of -2 converted to
		// world space. The coroutine gets knockback split into baseKnockbackSteps parts, so
		// knockback 6 over 3 steps passes 2 per step.
		position = Camera.main.transform.TransformPoint(new Vector3((0f - direction) * sideKnockbackDisplacement, 0f, 0f));
		StartCoroutine_Auto(directedKnockback(knockback / (float)baseKnockbackSteps, knockback, position));
	}

	/// <summary>
	/// Sums every damage entry and passes the sum with the first entry's crit flag, so entries [10,
	/// 4, 0] send 14. dmg and crit must each have at least one element.
	/// </summary>
	public virtual void DoLifestealHere(DmgData dmgData)
	{
		float totalDmg = 0f;
		for (int i = 0; i < dmgData.dmg.Length; i++)
		{
			totalDmg += dmgData.dmg[i];
		}
		UnityRuntimeServices.Invoke(characterData, "DoLifesteal", new object[2] { totalDmg, dmgData.crit[0] }, typeof(MonoBehaviour));
	}

	/// <summary>
	/// Same flow as TakeMeleeHit, but the damage is supplied by the caller. Knockback uses the
	/// straight Knockback coroutine instead of SideKnockback, and the floating text is spawned
	/// after the death or reaction branch.
	/// </summary>
	public virtual void TakeMeleeHitSpecial(Vector3 position, DmgData dmgData)
	{
		if (hitCounter != 0 || dying)
		{
			return;
		}
		StopSidestep();
		if (instance.enemyType.parrier && (!ignoringHit || !attacking))
		{
			StopParry();
			UnityRuntimeServices.Invoke(orcCombatBehaviour, "StopParry", new object[0], typeof(MonoBehaviour));
		}
		hitRecoveryTimer = 0f;
		SetCurrentHitRecovery(true, false);
		SetArrayIndex();
		float stealthModifier = StealthHitModifier();
		for (int i = 0; i < dmgData.dmg.Length; i++)
		{
			AddHP(-dmgData.dmg[i] * stealthModifier);
			if (dmgData.type[i] == 5)
			{
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityRuntimeServices.Invoke(characterData, "GetFreezeChance", new object[0], typeof(MonoBehaviour)))))
				{
					Freeze();
				}
			}
			else if (dmgData.type[i] == 3 && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityRuntimeServices.Invoke(characterData, "GetBurnChance", new object[0], typeof(MonoBehaviour)))))
			{
				SetOnFire(RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(characterData, "GetBurnDuration", new object[0], typeof(MonoBehaviour))), RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(characterData, "GetBurnDmgMelee", new object[0], typeof(MonoBehaviour))));
			}
		}
		PlaySoundTakeMeleeHit(dmgData.type[0]);
		float knockback = dmgData.knockback;
		if (dmgData.sprinting)
		{
			knockback = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", knockback, UnityRuntimeServices.GetProperty(globalGameControls, "runAttackExtraKnockback")));
		}
		if (instance.hP <= 0)
		{
			Die(knockback, false);
		}
		else
		{
			PlaySoundTakeDmg();
			StartCoroutine_Auto(Knockback(knockback / (float)baseKnockbackSteps, knockback));
			PossiblyIgnoreHit(false);
			if (!ignoringHit || !attacking)
			{
				if (useMechanim && attacking)
				{
					attacking = false;
				}
				if (isBlob)
				{
					if (!exploding)
					{
						UnityRuntimeServices.Invoke(anim, "SetSwitchOneShot", new object[2] { "takeBodyHit", "idle" }, typeof(MonoBehaviour));
					}
				}
				else if (useMechanim)
				{
					animat.SetTrigger("TakeHit");
				}
				else
				{
					UnityRuntimeServices.Invoke(anim, "SetPlayOneShot", new object[2] { "takeBodyHit", "idle" }, typeof(MonoBehaviour));
				}
				if ((isOrc || isZombie) && !ignoringHit)
				{
					RuntimeServices.SetProperty(orcCombatBehaviour, "takingHit", true);
				}
			}
		}
		Vector3 screenTextOrigin = GetScreenTextOrigin();
		UnityRuntimeServices.Invoke(messageText, "SpawnJumpingText", new object[6]
		{
			new Vector2(screenTextOrigin.x, screenTextOrigin.y),
			0.001f,
			dmgData.dmg[0].ToString("#.0"),
			1,
			dmgData.crit[0],
			120
		}, typeof(MonoBehaviour));
		if (dmgData.dmg.Length > 1)
		{
			if (dmgData.dmg[1] > 0)
			{
				UnityRuntimeServices.Invoke(messageText, "SpawnJumpingText", new object[6]
				{
					new Vector2(screenTextOrigin.x, screenTextOrigin.y - (float)(Screen.height / 12)),
					0.001f,
					dmgData.dmg[1].ToString("#.0"),
					3,
					dmgData.crit[1],
					120
				}, typeof(MonoBehaviour));
			}
			if (dmgData.dmg.Length > 2 && dmgData.dmg[2] > 0)
			{
				UnityRuntimeServices.Invoke(messageText, "SpawnJumpingText", new object[6]
				{
					new Vector2(screenTextOrigin.x, screenTextOrigin.y + (float)(Screen.height / 12)),
					0.001f,
					dmgData.dmg[2].ToString("#.0"),
					4,
					dmgData.crit[2],
					120
				}, typeof(MonoBehaviour));
			}
		}
		if (dmgData.sprinting)
		{
			UnityRuntimeServices.Invoke(messageText, "SpawnRisingText", new object[5]
			{
				new Vector2(screenTextOrigin.x, screenTextOrigin.y + (float)Screen.height * 0.05f),
				"SPRINT BONUS",
				1,
				false,
				60
			}, typeof(MonoBehaviour));
		}
		DoChanceOnHitProcsMelee();
		DoLifestealHere(dmgData);
		UnityRuntimeServices.Invoke(characterData, "StopCounterBuff", new object[0], typeof(MonoBehaviour));
		DoTakeHitThings();
		hitCounter++;
	}

	/// <summary>
	/// Each entry is multiplied in place by the active character's meleeHeadshotMultiplier and then
	/// by the stealth modifier. Because the caller's dmg array itself is overwritten, the text and
	/// lifesteal below use the boosted values.
	/// </summary>
	public virtual void TakeMeleeHeadshotSpecial(Vector3 position, DmgData dmgData)
	{
		if (hitCounter != 0 || dying)
		{
			return;
		}
		StopSidestep();
		if (instance.enemyType.parrier && (!ignoringHit || !attacking))
		{
			StopParry();
			UnityRuntimeServices.Invoke(orcCombatBehaviour, "StopParry", new object[0], typeof(MonoBehaviour));
		}
		hitRecoveryTimer = 0f;
		SetCurrentHitRecovery(true, false);
		SetArrayIndex();
		float stealthModifier = StealthHitModifier();
		for (int i = 0; i < dmgData.dmg.Length; i++)
		{
			// For example, an entry of 10 with multiplier 1.5 and stealth 2 becomes 30 and removes
			// 30 HP.
			dmgData.dmg[i] = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", dmgData.dmg[i], UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "meleeHeadshotMultiplier")));
			dmgData.dmg[i] = dmgData.dmg[i] * stealthModifier;
			AddHP(0f - dmgData.dmg[i]);
			if (dmgData.type[i] == 5)
			{
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityRuntimeServices.Invoke(characterData, "GetFreezeChance", new object[0], typeof(MonoBehaviour)))))
				{
					Freeze();
				}
			}
			else if (dmgData.type[i] == 3 && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityRuntimeServices.Invoke(characterData, "GetBurnChance", new object[0], typeof(MonoBehaviour)))))
			{
				SetOnFire(RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(characterData, "GetBurnDuration", new object[0], typeof(MonoBehaviour))), RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(characterData, "GetBurnDmgMelee", new object[0], typeof(MonoBehaviour))));
			}
		}
		PlaySoundTakeMeleeHit(dmgData.type[0]);
		float knockback = dmgData.knockback;
		if (dmgData.sprinting)
		{
			knockback = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", knockback, UnityRuntimeServices.GetProperty(globalGameControls, "runAttackExtraKnockback")));
		}
		if (instance.hP <= 0)
		{
			// A killing headshot takes the headless death only for enemy types marked
			// decapitatable.
			if (instance.enemyType.decapitatable)
			{
				DieHeadless(knockback);
			}
			else
			{
				Die(knockback, false);
			}
		}
		else
		{
			PlaySoundTakeDmg();
			StartCoroutine_Auto(Knockback(knockback / (float)baseKnockbackSteps, knockback));
			PossiblyIgnoreHit(false);
			if (!ignoringHit || !attacking)
			{
				if (useMechanim && attacking)
				{
					attacking = false;
				}
				// Orcs and zombies always get the headshot reaction and are flagged takingHit.
				// Blobs reuse the body-hit one-shot. Other Mechanim enemies get the TakeHeadshot
				// trigger, and other legacy enemies get the body-hit one-shot.
				if (isOrc || isZombie)
				{
					if (useMechanim)
					{
						animat.SetTrigger("TakeHeadshot");
					}
					else
					{
						UnityRuntimeServices.Invoke(anim, "SetPlayOneShot", new object[2] { "takeHeadshotMiddle", "idle" }, typeof(MonoBehaviour));
					}
					RuntimeServices.SetProperty(orcCombatBehaviour, "takingHit", true);
				}
				else if (isBlob)
				{
					if (!exploding)
					{
						UnityRuntimeServices.Invoke(anim, "SetSwitchOneShot", new object[2] { "takeBodyHit", "idle" }, typeof(MonoBehaviour));
					}
				}
				else if (useMechanim)
				{
					animat.SetTrigger("TakeHeadshot");
				}
				else
				{
					UnityRuntimeServices.Invoke(anim, "SetPlayOneShot", new object[2] { "takeBodyHit", "idle" }, typeof(MonoBehaviour));
				}
			}
		}
		// The headshot text shows the first entry with two decimals, and the extra entries are
		// spaced a tenth of the screen apart (108 pixels at 1080).
		Vector3 screenTextOrigin = GetScreenTextOrigin();
		UnityRuntimeServices.Invoke(messageText, "SpawnRisingText", new object[5]
		{
			new Vector2(screenTextOrigin.x, screenTextOrigin.y),
			"FACE!",
			1,
			true,
			50
		}, typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(messageText, "SpawnJumpingText", new object[6]
		{
			new Vector2(screenTextOrigin.x, screenTextOrigin.y),
			0.001f,
			dmgData.dmg[0].ToString("#.00"),
			1,
			dmgData.crit[0],
			120
		}, typeof(MonoBehaviour));
		if (dmgData.dmg.Length > 1)
		{
			if (dmgData.dmg[1] > 0)
			{
				UnityRuntimeServices.Invoke(messageText, "SpawnJumpingText", new object[6]
				{
					new Vector2(screenTextOrigin.x, screenTextOrigin.y - (float)(Screen.height / 10)),
					0.001f,
					dmgData.dmg[1].ToString("#.0"),
					3,
					dmgData.crit[1],
					120
				}, typeof(MonoBehaviour));
			}
			if (dmgData.dmg.Length > 2 && dmgData.dmg[2] > 0)
			{
				UnityRuntimeServices.Invoke(messageText, "SpawnJumpingText", new object[6]
				{
					new Vector2(screenTextOrigin.x, screenTextOrigin.y + (float)(Screen.height / 10)),
					0.001f,
					dmgData.dmg[2].ToString("#.0"),
					4,
					dmgData.crit[2],
					120
				}, typeof(MonoBehaviour));
			}
		}
		if (dmgData.sprinting)
		{
			UnityRuntimeServices.Invoke(messageText, "SpawnRisingText", new object[5]
			{
				new Vector2(screenTextOrigin.x, screenTextOrigin.y + (float)Screen.height * 0.05f),
				"SPRINT BONUS",
				1,
				false,
				60
			}, typeof(MonoBehaviour));
		}
		DoChanceOnHitProcsMelee();
		DoLifestealHere(dmgData);
		UnityRuntimeServices.Invoke(characterData, "StopCounterBuff", new object[0], typeof(MonoBehaviour));
		DoTakeHitThings();
		hitCounter++;
	}

	/// <summary>
	/// Keeps at most maxBloodSpatters instances in a ring. With a maximum of 3, the fourth spatter
	/// destroys the first and takes index 0. LookAt is given direction as a world point, not a
	/// heading.
	/// </summary>
	public virtual void SpawnBloodSpatter(Vector3 position, Vector3 direction)
	{
		if ((bool)bloodSpatters[bloodSpatterIndex])
		{
			UnityEngine.Object.Destroy(bloodSpatters[bloodSpatterIndex]);
		}
		bloodSpatters[bloodSpatterIndex] = (GameObject)UnityEngine.Object.Instantiate(instance.enemyType.bloodSpatterPrefab, position, Quaternion.identity);
		bloodSpatters[bloodSpatterIndex].transform.LookAt(direction);
		bloodSpatterIndex++;
		if (bloodSpatterIndex >= maxBloodSpatters)
		{
			bloodSpatterIndex = 0;
		}
	}

	/// <summary>
	/// A stunned enemy turns to face the player. A hit that was not ignored ends the attack flag.
	/// The hop runs only when a jumpStructure is assigned.
	/// </summary>
	public virtual void DoTakeHitThings()
	{
		if (stunned)
		{
			LookAt(player.transform);
		}
		if (!ignoringHit)
		{
			attacking = false;
		}
		if ((bool)jumpStructure)
		{
			StartCoroutine_Auto(DoTakeHitJump());
		}
	}

	/// <summary>
	/// The doingTakeHitJump flag stops hops from overlapping: a second call during a hop ends at
	/// once.
	/// </summary>
	public virtual IEnumerator DoTakeHitJump()
	{
		if (doingTakeHitJump)
		{
			yield break;
		}
		doingTakeHitJump = true;
		// The height is reset to 0 before and after the loop, so the hop always starts and ends at
		// the base height.
		Vector3 startPosition = jumpStructure.localPosition;
		startPosition.y = 0f;
		jumpStructure.localPosition = startPosition;
		// The curve is sampled at elapsed time divided by nMETakeHitJumpTime and scaled by
		// takeHitJumpHeight. With a time of 0.3 and 0.15 elapsed, the height is curve(0.5) times
		// takeHitJumpHeight.
		for (float elapsed = 0f; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", elapsed, UnityRuntimeServices.GetProperty(globalGameControls, "nMETakeHitJumpTime"))); elapsed += Time.deltaTime)
		{
			object height = RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(globalGameControls, "nMETakeHitJumpCurve"), "Evaluate", new object[1] { RuntimeServices.InvokeBinaryOperator("op_Division", elapsed, UnityRuntimeServices.GetProperty(globalGameControls, "nMETakeHitJumpTime")) }, typeof(MonoBehaviour)), takeHitJumpHeight);
			Vector3 jumpPosition = jumpStructure.localPosition;
			jumpPosition.y = RuntimeServices.UnboxSingle(height);
			jumpStructure.localPosition = jumpPosition;
			yield return new WaitForEndOfFrame();
		}
		Vector3 endPosition = jumpStructure.localPosition;
		endPosition.y = 0f;
		jumpStructure.localPosition = endPosition;
		doingTakeHitJump = false;
	}

	/// <summary>
	/// The first call in a frame sets the flag, and calls made while it is set do nothing. At the
	/// end of the frame, the coroutine shows whatever iceDmgTakenThisFrame and iceDmgCritThisFrame
	/// hold as one number above the head, then clears both.
	/// </summary>
	public virtual IEnumerator SetTookIceDmgTrue()
	{
		if (!tookIceDmgThisFrame)
		{
			tookIceDmgThisFrame = true;
			yield return new WaitForEndOfFrame();
			tookIceDmgThisFrame = false;
			Vector3 vector = Camera.main.WorldToScreenPoint(GetHeadPos());
			Vector2 position = new Vector2(vector.x, vector.y);
			UnityRuntimeServices.Invoke(messageText, "SpawnJumpingText", new object[6]
			{
				position,
				0.001f,
				iceDmgTakenThisFrame.ToString("#.0"),
				4,
				iceDmgCritThisFrame,
				200
			}, typeof(MonoBehaviour));
			iceDmgTakenThisFrame = 0f;
			iceDmgCritThisFrame = false;
		}
	}
}
