/*
 * Computes melee combat numbers for the active character: parry stamina cost and gain, knockback
 * multipliers, lifesteal healing and the full damage packet of one melee hit. Most values come
 * from skill levels in activeCharacter.skills. Each level is looked up against the matching entry
 * of skillArrays through late-bound calls, where GetValue takes a level and a value index. A
 * qualifying parry can start the CounterBuff coroutine, which sets the shared stamSupercharged
 * flag. GetMeleeDmg reads that flag to boost damage, and StopCounterBuff clears it to end the buff
 * early. GetMeleeDmg combines GetKnockBackSimpleSwingMulti with weapon, swing, crit, elemental and
 * combo multipliers into one DmgData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

public partial class CharacterData : MonoBehaviour
{
	/// <summary>
	/// Returns the stamina cost of a parry: the global base cost, reduced by a fraction from tree 0
	/// skill 3 stage 1 when that skill is learned. Example: base 20 and a stage value of 0.25 give
	/// 20 × 0.75 = 15. A stage value of 1 or more would bring the cost to zero or below.
	/// </summary>
	public virtual float GetParryStamPenalty()
	{
		float num = 0f;
		num = globalGameControls.baseParryStamPenalty;
		if (activeCharacter.skills[0].y[3] > 0)
		{
			num *= 1 - RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[1]
			{
				0
			}), "skills", new object[1]
			{
				3
			}), "stages", new object[1]
			{
				1
			}), "GetValue", new object[2]
			{
				activeCharacter.skills[0].y[3],
				0
			}, typeof(MonoBehaviour)));
		}
		return num;
	}

	/// <summary>
	/// Starts CounterBuff when tree 0 skill 3 reaches the minimum level of the stage the current
	/// attack mode uses: simpleStages[0] in simple-attack mode, stages[2] otherwise. Each
	/// qualifying call starts a new coroutine, even if one is already running.
	/// </summary>
	public virtual void ParryBonus()
	{
		if (globalGameControls.simpleAttacks)
		{
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", activeCharacter.skills[0].y[3], UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[1]
			{
				0
			}), "skills", new object[1]
			{
				3
			}), "simpleStages", new object[1]
			{
				0
			}), "minSkillLevel"))))
			{
				StartCoroutine(CounterBuff());
			}
		}
		else if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", activeCharacter.skills[0].y[3], UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[1]
		{
			0
		}), "skills", new object[1]
		{
			3
		}), "stages", new object[1]
		{
			2
		}), "minSkillLevel"))))
		{
			StartCoroutine(CounterBuff());
		}
	}

	/// <summary>
	/// Stops every charged-weapon particle system, not only the one CounterBuff played, so
	/// whichever index was started earlier is covered.
	/// </summary>
	public virtual void StopChargedWeaponParticles()
	{
		for (int i = 0; i < Extensions.get_length(chargedWeaponParticles); i++)
		{
			chargedWeaponParticles[i].Stop();
		}
	}

	/// <summary>
	/// Runs the counter buff. It reads its duration from value index 1 of the same stage ParryBonus
	/// checked, raises stamSupercharged and plays the particle system of the current weapon type.
	/// The timer only advances on frames where in-game controls are active and stamina is full, so
	/// time below maximum stamina or with controls off extends the buff. Example: a 3-second
	/// duration with stamina full on half the frames lasts about 6 seconds.
	/// </summary>
	public virtual IEnumerator CounterBuff()
	{
		float duration = default(float);
		if (globalGameControls.simpleAttacks)
		{
			duration = RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[1]
			{
				0
			}), "skills", new object[1]
			{
				3
			}), "simpleStages", new object[1]
			{
				0
			}), "GetValue", new object[2]
			{
				activeCharacter.skills[0].y[3],
				1
			}, typeof(MonoBehaviour)));
		}
		else
		{
			duration = RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[1]
			{
				0
			}), "skills", new object[1]
			{
				3
			}), "stages", new object[1]
			{
				2
			}), "GetValue", new object[2]
			{
				activeCharacter.skills[0].y[3],
				1
			}, typeof(MonoBehaviour)));
		}
		// GetMeleeDmg applies the counter damage bonus for as long as this flag stays true.
		stamSupercharged = true;
		// The argument tells SetColor whether stamina is currently at its maximum.
		UnityRuntimeServices.Invoke(staminaGraphics, "SetColor", new object[1]
		{
			activeCharacter.stam == globalGameControls.maxStamina
		}, typeof(MonoBehaviour));
		// GetWTIndex picks the weapon-type particle system and is read only once here. After a
		// weapon switch during the buff, the original system keeps playing until cleanup stops all
		// of them.
		chargedWeaponParticles[RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(armMove, "GetWTIndex", new object[0], typeof(MonoBehaviour)))].Play();
		float time = 0f;
		// Also exits as soon as stamSupercharged is cleared, by StopCounterBuff or by another
		// running CounterBuff finishing, since both share the flag.
		while (!(time >= duration) && stamSupercharged)
		{
			if (GlobalGameControls.inGameControls && activeCharacter.stam == globalGameControls.maxStamina)
			{
				time += Time.deltaTime;
			}
			// Yields once per frame; Time.deltaTime above is that frame's length.
			yield return new WaitForEndOfFrame();
		}
		// Cleanup runs after either exit: particles stop, the stamina color is refreshed, and the
		// flag is cleared so later hits lose the bonus.
		StopChargedWeaponParticles();
		UnityRuntimeServices.Invoke(staminaGraphics, "SetColor", new object[1]
		{
			activeCharacter.stam == globalGameControls.maxStamina
		}, typeof(MonoBehaviour));
		stamSupercharged = false;
	}

	/// <summary>
	/// Ends a running CounterBuff at its next loop check, within one frame; the coroutine then does
	/// its own cleanup.
	/// </summary>
	public virtual void StopCounterBuff()
	{
		stamSupercharged = false;
	}

	/// <summary>
	/// Returns the stamina gained from a parry: three quarters of activeMeleeSpeed, raised by tree
	/// 0 skill 3 stage 0 when that skill is learned. Example: speed 2 gives 1.5, and a stage value
	/// of 0.2 makes it 1.8.
	/// </summary>
	public virtual float GetParryStamBonus()
	{
		float num = 0f;
		num = activeMeleeSpeed * 0.75f;
		if (activeCharacter.skills[0].y[3] > 0)
		{
			num *= 1 + RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[1]
			{
				0
			}), "skills", new object[1]
			{
				3
			}), "stages", new object[1]
			{
				0
			}), "GetValue", new object[2]
			{
				activeCharacter.skills[0].y[3],
				0
			}, typeof(MonoBehaviour)));
		}
		return num;
	}

	/// <summary>
	/// Heals the character by a share of dealt damage. The share is the racial skill value, for
	/// race 1 with racial skill 0, plus meleeLifesteal. It is used directly as a fraction of dmg,
	/// not rolled against. Example: 40 damage with a 0.1 share heals 4. Zero or negative results
	/// heal nothing, and the crit flag is passed on to AddHP.
	/// </summary>
	public virtual void DoLifesteal(float dmg, bool critical)
	{
		float lifestealAmount = 0f;
		float lsChance = 0f;
		if (activeCharacter.raceIndex == 1 && activeCharacter.racialSkillIndex == 0)
		{
			lsChance += activeCharacter.race.skills[0].stages[0].GetValue(1, 0);
		}
		lsChance += activeCharacter.meleeLifesteal;
		lifestealAmount = dmg * lsChance;
		if (!(lifestealAmount <= 0f))
		{
			AddHP(lifestealAmount, critical);
		}
	}

	/// <summary>
	/// Builds a knockback multiplier starting at 1. In simple-attack mode the ssstage value picks
	/// the factor: below 200 the light-swing factor for the weapon type, 204 the hook factor, and
	/// 400 or 401 the bonuses of tree 0 skills 8 and 9. Outside simple mode only the final step
	/// below applies.
	/// </summary>
	public virtual float GetKnockBackSimpleSwingMulti()
	{
		float num = 1f;
		if (globalGameControls.simpleAttacks)
		{
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(armMove, "ssstage"), 200)))
			{
				num *= globalGameControls.lightSwingKnockbackMultis[RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(armMove, "GetWTIndex", new object[0], typeof(MonoBehaviour)))];
			}
			else
			{
				if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "ssstage"), 204))
				{
					num *= globalGameControls.hookKnockbackMultis[RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(armMove, "GetWTIndex", new object[0], typeof(MonoBehaviour)))];
				}
				if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "ssstage"), 400))
				{
					num *= 1 + RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[1]
					{
						0
					}), "skills", new object[1]
					{
						8
					}), "stages", new object[1]
					{
						1
					}), "GetValue", new object[2]
					{
						activeCharacter.skills[0].y[8],
						0
					}, typeof(MonoBehaviour)));
				}
				else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "ssstage"), 401))
				{
					num *= 1 + RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[1]
					{
						0
					}), "skills", new object[1]
					{
						9
					}), "stages", new object[1]
					{
						1
					}), "GetValue", new object[2]
					{
						activeCharacter.skills[0].y[9],
						0
					}, typeof(MonoBehaviour)));
				}
			}
		}
		// Stages 400 and 401 skip the per-weapon-type factors, so their multiplier is just 1 plus
		// the skill bonus. Example: stage 150 with light factor 0.5, basic factor 1.2 and type
		// factor 1 gives 0.6.
		if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "ssstage"), 400) && !RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "ssstage"), 401))
		{
			num *= globalGameControls.basicMeleeDmgMultiByType[RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(armMove, "GetWTIndex", new object[0], typeof(MonoBehaviour)))];
			num *= knockbackMultiByType[RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(armMove, "GetWTIndex", new object[0], typeof(MonoBehaviour)))];
		}
		return num;
	}

	/// <summary>
	/// Builds the damage packet for one melee hit. Slot 0 holds weapon damage, slot 1 fire damage
	/// with type 3, and slot 2 ice damage with type 5. The arrays are only as long as the highest
	/// slot in use, so an ice proc alone still yields three slots, with slot 1 left at 0. Whirlwind
	/// and superlunge charges force slots 2 and 1 the same way procs do, and also enable the
	/// elemental blocks below.
	/// </summary>
	public virtual DmgData GetMeleeDmg()
	{
		DmgData dmgData = new DmgData();
		// Total crit chance, compared later against a roll from 0 to 1; the same value serves all
		// three slots.
		float num = activeCharacter.meleeCritChance + activeCharacter.baseCritChance + DexToCrit(activeCharacter.baseDex + activeCharacter.dex);
		// Chooses between the light-swing multipliers and the heavy-swing bonus further down.
		bool flag = RuntimeServices.UnboxBoolean(UnityRuntimeServices.Invoke(armMove, "GetIsLightSwing", new object[0], typeof(MonoBehaviour)));
		int num2 = 1;
		bool flag2 = false;
		bool flag3 = false;
		if (UnityEngine.Random.value < activeCharacter.meleeDmgFireProcChance || GlobalGameControls.superlungeCharged)
		{
			flag2 = true;
			num2 = 2;
		}
		// Checked after fire, so a hit with both procs gets three slots.
		if (UnityEngine.Random.value < activeCharacter.meleeDmgIceProcChance || GlobalGameControls.whirlwindCharged)
		{
			flag3 = true;
			num2 = 3;
		}
		dmgData.dmg = new float[num2];
		dmgData.type = new int[num2];
		dmgData.crit = new bool[num2];
		// Random.Range with floats may return either bound.
		dmgData.dmg[0] = UnityEngine.Random.Range(GetMeleeDmgMin(), GetMeleeDmgMax());
		// Base knockback times the swing multiplier, before the weapon and light-swing adjustments
		// below.
		dmgData.knockback = GetKnockback();
		dmgData.knockback *= GetKnockBackSimpleSwingMulti();
		// Only one weapon branch applies. Slot type 2 with tree 0 skill 4 learned raises crit
		// chance by stage 0 and base damage by stage 1. Example: a crit chance of 0.2 with a stage
		// 0 value of 0.5 becomes 0.3.
		if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(inventory, "meleeWeaponSlotType"), 2) && activeCharacter.skills[0].y[4] > 0)
		{
			num *= 1 + RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[1]
			{
				0
			}), "skills", new object[1]
			{
				4
			}), "stages", new object[1]
			{
				0
			}), "GetValue", new object[2]
			{
				activeCharacter.skills[0].y[4],
				0
			}, typeof(MonoBehaviour)));
			dmgData.dmg[0] *= 1 + RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[1]
			{
				0
			}), "skills", new object[1]
			{
				4
			}), "stages", new object[1]
			{
				1
			}), "GetValue", new object[2]
			{
				activeCharacter.skills[0].y[4],
				0
			}, typeof(MonoBehaviour)));
		}
		else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(inventory, "meleeWeaponSlotType"), 3) && activeCharacter.skills[0].y[1] > 0)
		{
			// Slot type 3 with tree 0 skill 1 adds stage 0 to knockback as a flat amount, unlike
			// the multipliers elsewhere.
			dmgData.knockback += RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[1]
			{
				0
			}), "skills", new object[1]
			{
				1
			}), "stages", new object[1]
			{
				0
			}), "GetValue", new object[2]
			{
				activeCharacter.skills[0].y[1],
				0
			}, typeof(MonoBehaviour)));
			dmgData.dmg[0] *= 1 + RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[1]
			{
				0
			}), "skills", new object[1]
			{
				1
			}), "stages", new object[1]
			{
				1
			}), "GetValue", new object[2]
			{
				activeCharacter.skills[0].y[1],
				0
			}, typeof(MonoBehaviour)));
		}
		else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(inventory, "meleeWeaponSlotType"), 16) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(inventory, "meleeWeaponSlotType"), 1))
		{
			// Slot types 16 and 1 share tree 0 skill 2 stage 1 as a damage bonus.
			if (activeCharacter.skills[0].y[2] > 0)
			{
				dmgData.dmg[0] *= 1 + RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[1]
				{
					0
				}), "skills", new object[1]
				{
					2
				}), "stages", new object[1]
				{
					1
				}), "GetValue", new object[2]
				{
					activeCharacter.skills[0].y[2],
					0
				}, typeof(MonoBehaviour)));
			}
		}
		// While CounterBuff runs, slot 0 gains value index 0 of the same stage whose index 1 set
		// the buff duration.
		if (stamSupercharged)
		{
			if (globalGameControls.simpleAttacks)
			{
				dmgData.dmg[0] *= 1 + RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[1]
				{
					0
				}), "skills", new object[1]
				{
					3
				}), "simpleStages", new object[1]
				{
					0
				}), "GetValue", new object[2]
				{
					activeCharacter.skills[0].y[3],
					0
				}, typeof(MonoBehaviour)));
			}
			else
			{
				dmgData.dmg[0] *= 1 + RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[1]
				{
					0
				}), "skills", new object[1]
				{
					3
				}), "stages", new object[1]
				{
					2
				}), "GetValue", new object[2]
				{
					activeCharacter.skills[0].y[3],
					0
				}, typeof(MonoBehaviour)));
			}
		}
		if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(armMove, "runAttack")))
		{
			dmgData.dmg[0] *= GetRunAttackMulti();
			dmgData.sprinting = true;
		}
		// A crit happens when the roll is at or below the chance, so a chance of 1 or more always
		// crits.
		if (!(UnityEngine.Random.Range(UnityBuiltins.parseFloat(0), UnityBuiltins.parseFloat(1)) > num))
		{
			dmgData.crit[0] = true;
			float meleeCritMulti = GetMeleeCritMulti();
			dmgData.dmg[0] *= meleeCritMulti;
		}
		else
		{
			dmgData.crit[0] = false;
		}
		if (flag)
		{
			dmgData.dmg[0] *= GetLightSwingDmgMulti();
			dmgData.knockback *= GetLightSwingKnockbackMulti();
		}
		else
		{
			dmgData.dmg[0] *= 1 + RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[1]
			{
				0
			}), "skills", new object[1]
			{
				6
			}), "stages", new object[1]
			{
				0
			}), "GetValue", new object[2]
			{
				activeCharacter.skills[0].y[6],
				0
			}, typeof(MonoBehaviour)));
			// Heavy swings with a charge copy part of slot 0 into an elemental slot, and whirlwind
			// takes precedence over superlunge. This happens before the ssstage 203 lunge
			// multiplier, so that multiplier does not reach the copied part.
			if (GlobalGameControls.whirlwindCharged)
			{
				dmgData.type[2] = 5;
				dmgData.dmg[2] += dmgData.dmg[0] * GetWhirlwindDmgMulti();
			}
			else if (GlobalGameControls.superlungeCharged)
			{
				dmgData.type[1] = 3;
				dmgData.dmg[1] += dmgData.dmg[0] * GetSuperlungedDmgMulti();
			}
		}
		if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "ssstage"), 203))
		{
			dmgData.dmg[0] *= globalGameControls.lungeDmgMultis[RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(armMove, "GetWTIndex", new object[0], typeof(MonoBehaviour)))];
		}
		// Fire damage adds to anything superlunge already placed in slot 1. Its own crit roll then
		// multiplies the whole slot, using meleeCritMultiplier directly rather than
		// GetMeleeCritMulti.
		if (flag2)
		{
			dmgData.type[1] = 3;
			dmgData.dmg[1] += UnityEngine.Random.Range(UnityBuiltins.parseFloat(activeCharacter.meleeDmgFireMin), UnityBuiltins.parseFloat(activeCharacter.meleeDmgFireMax));
			if (!(UnityEngine.Random.Range(UnityBuiltins.parseFloat(0), UnityBuiltins.parseFloat(1)) > num))
			{
				dmgData.crit[1] = true;
				dmgData.dmg[1] *= activeCharacter.meleeCritMultiplier;
			}
			else
			{
				dmgData.crit[1] = false;
			}
			// Tree 1 skill 6 stage 2 boosts fire damage once the level reaches that stage's
			// minimum.
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", activeCharacter.skills[1].y[6], UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[1]
			{
				1
			}), "skills", new object[1]
			{
				6
			}), "stages", new object[1]
			{
				2
			}), "minSkillLevel"))))
			{
				dmgData.dmg[1] *= 1 + RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[1]
				{
					1
				}), "skills", new object[1]
				{
					6
				}), "stages", new object[1]
				{
					2
				}), "GetValue", new object[2]
				{
					activeCharacter.skills[1].y[6],
					0
				}, typeof(MonoBehaviour)));
			}
			if (flag)
			{
				dmgData.dmg[1] *= GetLightSwingDmgMulti();
			}
		}
		// Ice mirrors fire using tree 1 skill 5 stage 1. Any whirlwind share already in slot 2 is
		// included in its crit and bonus multipliers.
		if (flag3)
		{
			dmgData.type[2] = 5;
			dmgData.dmg[2] += UnityEngine.Random.Range(UnityBuiltins.parseFloat(activeCharacter.meleeDmgIceMin), UnityBuiltins.parseFloat(activeCharacter.meleeDmgIceMax));
			if (!(UnityEngine.Random.Range(UnityBuiltins.parseFloat(0), UnityBuiltins.parseFloat(1)) > num))
			{
				dmgData.crit[2] = true;
				dmgData.dmg[2] *= activeCharacter.meleeCritMultiplier;
			}
			else
			{
				dmgData.crit[2] = false;
			}
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", activeCharacter.skills[1].y[5], UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[1]
			{
				1
			}), "skills", new object[1]
			{
				5
			}), "stages", new object[1]
			{
				1
			}), "minSkillLevel"))))
			{
				dmgData.dmg[2] *= 1 + RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[1]
				{
					1
				}), "skills", new object[1]
				{
					5
				}), "stages", new object[1]
				{
					1
				}), "GetValue", new object[2]
				{
					activeCharacter.skills[1].y[5],
					0
				}, typeof(MonoBehaviour)));
			}
			if (flag)
			{
				dmgData.dmg[2] *= GetLightSwingDmgMulti();
			}
		}
		// The combo multiplier is requested once per slot and applied to every slot after all
		// other factors.
		if (activeCharacter.skills[0].y[0] > 0)
		{
			for (int i = 0; i < Extensions.get_length(dmgData.dmg); i++)
			{
				dmgData.dmg[i] *= GetComboMultiDMG();
			}
		}
		// Slot 0's type is set last from the character's melee damage type; the elemental slot
		// types were set above.
		dmgData.type[0] = activeCharacter.meleeDmgTyp;
		return dmgData;
	}
}
