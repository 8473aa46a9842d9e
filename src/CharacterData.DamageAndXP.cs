/*
 * Handles the player character's damage, death, mana, experience and levelling, and the HUD that
 * shows them, all on shared state in activeCharacter. Incoming damage goes through TakeDmg, which
 * rolls on-hit procs, subtracts armour with a minimum floor and passes the negative amount to
 * AddHP. Die and TakeAwaySkillsAndStuffBecauseDeath handle a death, and ReattachCamera and
 * HideDeathPrompt undo what Die changed on screen. AddXP calls LevelUp, whose coroutine may award
 * a skill and records it in skillsGainedByLevel so the death penalty can take it back. AddModifier
 * applies or removes one item or effect modifier by matching its attribute name.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Boo.Lang.Runtime;

using UnityEngine;

using UnityScript.Lang;

[Serializable]
public partial class CharacterData : MonoBehaviour

{
 /// <summary>
 /// Tears down combat state and input before choosing an outcome: combo, freeze effects, camera,
 /// weapons, keyboard and mouse look, in-game controls and scroll pop-ups are all shut off, and
 /// play time and the death stat are recorded first. With doDeathRestart on and no permadeath, the
 /// death is saved and the restart coroutine runs. A permadeath character shows the permadeath
 /// prompt and has its save deleted by iD. Otherwise the normal death prompt is shown.
 /// </summary>
 public virtual void Die()

{
        ResetComboLevel();
        UpdateComboDisplay();
        UnityRuntimeServices.Invoke(comboGraphics, "SetInvisible", new object[0], typeof(MonoBehaviour));
        globalGameControls.DoKingsSpeech(9);
        globalGameControls.StopPlayerFreezeSlow();
        UnfreezePlayer();
        PlayDieSound();
        DetachCamera();
        UnityRuntimeServices.Invoke(armMove, "StartSheathe", new object[0], typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(armMove, "HolsterWand", new object[0], typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(keyboardInterface, "DeactivateBoth", new object[0], typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(keyboardInterface, "DisableMouseLook", new object[0], typeof(MonoBehaviour));
        GlobalGameControls.inGameControls = false;
        UnityRuntimeServices.Invoke(popUpScroll, "DisableScrolls", new object[0], typeof(MonoBehaviour));
        globalGameControls.RecordCharPlayTime();
        // The floor is passed one higher than activeCharacter.floor, so floor 0 is counted as 1.
        globalGameControls.cheever.IncDeathStat(activeCharacter.level, activeCharacter.floor + 1);
        // Permadeath always wins over doDeathRestart, because the restart branch needs permadeath
        // to be false.
        if (globalGameControls.doDeathRestart && !activeCharacter.permadeath)

{
            globalGameControls.saveLoad.SaveThatActiveCharJustDied();
            StartCoroutine_Auto(globalGameControls.RestartFromDeath());
        }
 else if (activeCharacter.permadeath)

{
            deathPrompt.SetActive(true);
            deathPromptText.transform.parent.gameObject.SetActive(true);
            deathPromptPermadeathOverlay.SetActive(true);
            deathPromptTextPermadeath.SetActive(true);
            deathPromptText.SetActive(false);
            deathPromptText2.SetActive(false);
            // The save is deleted as the prompt opens, so a permadeath run cannot be reloaded
            // after this point.
            globalGameControls.saveLoad.DeleteSavegameByCharID(activeCharacter.iD);
        }
 else

{
            deathPrompt.SetActive(true);
            deathPromptText.transform.parent.gameObject.SetActive(true);
            if (activeCharacter.permadeath)

{
                deathPromptPermadeathOverlay.SetActive(true);
                deathPromptTextPermadeath.SetActive(true);
                deathPromptText.SetActive(false);
                deathPromptText2.SetActive(false);
                globalGameControls.saveLoad.DeleteSavegameByCharID(activeCharacter.iD);
            }
 else

{
                // Turns the permadeath overlay and text off and the two normal texts on, so a
                // prompt left from an earlier permadeath death does not show.
                deathPromptPermadeathOverlay.SetActive(false);
                deathPromptTextPermadeath.SetActive(false);
                deathPromptText.SetActive(true);
                deathPromptText2.SetActive(true);
            }
        }
    }

 /// <summary>
 /// Turns off every element that either branch of Die may have turned on, including the parent of
 /// deathPromptText.
 /// </summary>
 public virtual void HideDeathPrompt()

{
        deathPrompt.SetActive(false);
        deathPromptPermadeathOverlay.SetActive(false);
        deathPromptTextPermadeath.SetActive(false);
        deathPromptText.transform.parent.gameObject.SetActive(false);
        deathPromptText.SetActive(false);
        deathPromptText2.SetActive(false);
    }

 /// <summary>
 /// Swaps the camera onto a physics box so the view falls with the body. The cameraDetached flag
 /// makes a second call do nothing, so only one box exists at a time.
 /// </summary>
 public virtual void DetachCamera()

{
        if (!cameraDetached)

{
            // Removes any box left over before spawning a new one at the player's position and
            // rotation.
            if (falloverBox)

{
                UnityEngine.Object.Destroy(falloverBox);
            }

            falloverBox = (GameObject)UnityEngine.Object.Instantiate(falloverBoxPrefab, player.transform.position, player.transform.rotation);
            // Copies only the controller's vertical speed into the box's Rigidbody. A player who
            // dies mid-fall keeps falling at the same rate, while horizontal motion starts from
            // the prefab's own velocity.
            float num = characterController.velocity.y;
            Vector3 velocity = ((Rigidbody)falloverBox.GetComponent(typeof(Rigidbody))).velocity;
            float num2;
            velocity.y = (num2 = num);
            Vector3 vector;
            ((Rigidbody)falloverBox.GetComponent(typeof(Rigidbody))).velocity = (vector = velocity);
            cameraTransform.parent = falloverBox.transform;
            cameraDetached = true;
        }
    }

 /// <summary>
 /// Puts the camera back at the player's origin with no rotation and destroys the fallover box. It
 /// does nothing unless cameraDetached is set.
 /// </summary>
 public virtual void ReattachCamera()

{
        if (cameraDetached)

{
            cameraTransform.parent = player.transform;
            cameraTransform.localRotation = Quaternion.identity;
            cameraTransform.localPosition = UnityEngine.Vector3.zero;
            if (falloverBox)

{
                UnityEngine.Object.Destroy(falloverBox);
            }

            cameraDetached = false;
        }
    }

 /// <summary>
 /// Parents the camera to any transform and marks it as detached. A later ReattachCamera call will
 /// then move it back to the player, but no fallover box is made or removed here.
 /// </summary>
 public virtual void AttachCameraTo(Transform transform)

{
        cameraTransform.parent = transform;
        cameraTransform.localRotation = Quaternion.identity;
        cameraTransform.localPosition = UnityEngine.Vector3.zero;
        cameraDetached = true;
    }

 /// <summary>
 /// Adds mp, which may be negative, then clamps mP to the range 0 to GetMaxMP, refreshes the bar
 /// and can show the change as floating text near the right of the screen.
 /// </summary>
 public virtual void AddMP(float mp, bool critical, bool textActive)

{
        activeCharacter.mP = activeCharacter.mP + mp;
        float maxMP = GetMaxMP();
        if (!(activeCharacter.mP <= maxMP))

{
            activeCharacter.mP = maxMP;
        }
 else if (!(activeCharacter.mP > 0))

{
            activeCharacter.mP = 0;
        }

        UpdateMPGraphics();
        if (textActive)

{
            Vector3 vector;
            vector = default(UnityEngine.Vector3);
            vector.x = 0.95f;
            vector.y = 0.25f;
            // Viewport point (0.95, 0.25) is converted to pixels, so the text appears at the same
            // relative place at any resolution.
            vector = Camera.main.ViewportToScreenPoint(vector);
            string text = "nothing";
            // A negative change gets jumping text with a random small negative value; zero or more
            // gets rising text with a plus sign. With the "#.0" format, -5 shows as "-5.0" and
            // 12.34 shows as "+12.3".
            if (!(mp >= 0))

{
                text = RuntimeServices.op_Addition(string.Empty, mp.ToString("#.0"));
                UnityRuntimeServices.Invoke(messageText, "SpawnJumpingText", new object[]

{
                    new UnityEngine.Vector2(vector.x, vector.y), 
                    UnityEngine.Random.Range(-0.0003f, -0.0018f), 
                    text, 
                    2, 
                    critical, 
                    100}, typeof(MonoBehaviour));
            }
 else

{
                text = RuntimeServices.op_Addition("+", mp.ToString("#.0"));
                UnityRuntimeServices.Invoke(messageText, "SpawnRisingText", new object[]

{
                    new UnityEngine.Vector2(vector.x, vector.y), 
                    text, 
                    2, 
                    critical, 
                    100}, typeof(MonoBehaviour));
            }
        }
    }

 /// <summary>
 /// Heals through AddHP after an optional racial bonus. For raceIndex 4 with racialSkillIndex 1,
 /// the amount is scaled by 1 plus the skill's value; a value of 0.25 turns 40 into 50.
 /// </summary>
 public virtual void ConsumeHPPotion(float hp)

{
        float num = hp;
        // Each side goes through ToString and double.Parse, so this is only an equality test on
        // the two indices.
        if ((double.Parse(activeCharacter.raceIndex.ToString()) == double.Parse(4.ToString()) && double.Parse(activeCharacter.racialSkillIndex.ToString()) == double.Parse(1.ToString())))

{
            num *= 1 + activeCharacter.race.skills[1].stages[0].GetValue(1, 0);
        }

        AddHP(num, false);
    }

 /// <summary>
 /// Same racial scaling as ConsumeHPPotion, applied to mana, which then goes to AddMP with floating
 /// text shown.
 /// </summary>
 public virtual void ConsumeMPPotion(float mp)

{
        float num = mp;
        if ((double.Parse(activeCharacter.raceIndex.ToString()) == double.Parse(4.ToString()) && double.Parse(activeCharacter.racialSkillIndex.ToString()) == double.Parse(1.ToString())))

{
            num *= 1 + activeCharacter.race.skills[1].stages[0].GetValue(1, 0);
        }

        AddMP(num, false, true);
    }

 /// <summary>
 /// Moves the HP bar down by the missing share of HP. At hP 25 of 100 the share is 0.75, so y
 /// becomes hPBarOriginalY minus 0.75 times hPBarSizeY. Clamp01 keeps overheal or negative HP from
 /// moving the bar past its two ends.
 /// </summary>
 public virtual void UpdateHPGraphics()

{
        float num = hPBarOriginalY - Mathf.Clamp01(1 - UnityBuiltins.parseFloat(activeCharacter.hP) / UnityBuiltins.parseFloat(GetMaxHP())) * hPBarSizeY;
        Vector3 localPosition = hPBar.transform.localPosition;
        float num2;
        localPosition.y = (num2 = num);
        Vector3 vector;
        hPBar.transform.localPosition = (vector = localPosition);
    }

 /// <summary>
 /// Same mapping as UpdateHPGraphics for mana; the missing fraction is clamped to 0 to 1 before it
 /// is scaled by mPBarSizeY.
 /// </summary>
 public virtual void UpdateMPGraphics()

{
        float num = mPBarOriginalY - Mathf.Clamp01(1 - activeCharacter.mP / GetMaxMP()) * mPBarSizeY;
        Vector3 localPosition = mPBar.transform.localPosition;
        float num2;
        localPosition.y = (num2 = num);
        Vector3 vector;
        mPBar.transform.localPosition = (vector = localPosition);
    }

 /// <summary>
 /// The lowest damage a single hit can deal after armour: the global base minimum run through
 /// GetCurveAt.
 /// </summary>
 public virtual float GetMinDmg()

{
        float num = globalGameControls.baseMinDmgTaken;
        num = globalGameControls.GetCurveAt(num);
        return num;
    }

 /// <summary>
 /// Turns an armour value into a flat damage reduction: curve(arm / max) × max ×
 /// armorToMinusDmgMulti, where max is the armour cap for the current level. With a linear curve,
 /// arm 50, max 100 and multiplier 0.5 give 25.
 /// </summary>
 public virtual float ArmToMinusDmg(int arm)

{
        float result = (0f);
        // From the level where the table runs out, the cap comes from
        // itemFunctions.GetArmorMaxForLevel through late-bound calls; below that level it is read
        // from armorMaxPerLevel at index level − 1.
        if (activeCharacter.level >= this.armorMaxPerLevel.Length - 1)

{
            result = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", this.armorEffectivenessCurve.Evaluate(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Division", UnityBuiltins.parseFloat(arm), UnityRuntimeServices.Invoke(itemFunctions, "GetArmorMaxForLevel", new object[]

{
                    activeCharacter.level}, typeof(MonoBehaviour))))), UnityRuntimeServices.Invoke(itemFunctions, "GetArmorMaxForLevel", new object[]

{
                    activeCharacter.level}, typeof(MonoBehaviour))), this.armorToMinusDmgMulti));
        }
 else

{
            result = this.armorEffectivenessCurve.Evaluate(UnityBuiltins.parseFloat(arm) / this.armorMaxPerLevel[activeCharacter.level - 1]) * this.armorMaxPerLevel[activeCharacter.level - 1] * this.armorToMinusDmgMulti;
        }

        return result;
    }

 /// <summary>
 /// specialModifiers[1] holds a chance in x and an invulnerability duration in y. Random.value is
 /// below x with probability x, so x = 0.2 starts invulnerability on about one hit in five.
 /// </summary>
 public virtual void DoTakeDmgProcs()

{
        if ((activeCharacter.specialModifiers[1].x > 0 && !(UnityEngine.Random.value >= activeCharacter.specialModifiers[1].x)))

{
            StartCoroutine_Auto(StartInvul(activeCharacter.specialModifiers[1].y));
        }
    }

 /// <summary>
 /// specialModifiers[2].x is the chance that a parry fires a Starburst at parryPosition, with the z
 /// component passed as the Starburst's second argument.
 /// </summary>
 public virtual void DoParryProcs()

{
        UnityEngine.Vector3 position = this.parryPosition.position;
        if ((activeCharacter.specialModifiers[2].x > 0 && !(UnityEngine.Random.value >= activeCharacter.specialModifiers[2].x)))

{
            UnityRuntimeServices.Invoke(this.magicShooter, "Starburst", new object[]

{
                    position, 
                    activeCharacter.specialModifiers[2].z}, typeof(MonoBehaviour));
        }
    }

 /// <summary>
 /// Central damage path. The type argument is accepted but not used in the calculation.
 /// </summary>
 public virtual void TakeDmg(float amount, bool critical, int type)

{
        // No damage lands while the main menu is restarting from a death, so hits arriving during
        // the restart cannot cause a second death.
        if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(GlobalGameControls.mainMenuFunctions, "restartingFromDeath")))

{
            return;
        }

        float num = amount;
        // Procs roll before the reduction, so an invulnerability proc can start on the very hit
        // that triggers it.
        DoTakeDmgProcs();
        // Armour subtracts a flat amount, but the result is kept between GetMinDmg and the raw
        // amount. Amount 20, reduction 25 and minimum 2 give 2. If the minimum is larger than the
        // amount, Mathf.Clamp returns the minimum.
        num = Mathf.Clamp(num - ArmToMinusDmg(activeCharacter.arm), GetMinDmg(), num);
        if (!(num >= 0))

{
            num = 0f;
        }

        AddHP(-num, critical);
        PlayTakeDmgSound();
    }

 /// <summary>
 /// Spike contact deals damage at most once per spikeDmgDelay window.
 /// </summary>
 public virtual void TakeSpikeDmg()

{
        if (!this.tookSpikeDmg)

{
            // The coroutine sets tookSpikeDmg before its first yield, so the flag is already
            // raised when StartCoroutine_Auto returns. Contacts in later frames are then ignored
            // until the wait ends.
            StartCoroutine_Auto(StartSpikeDmgDelay());
            float curveAt = globalGameControls.GetCurveAt(globalGameControls.basePlayerSpikeDmg);
            TakeDmg(curveAt, false, 0);
        }
    }

 public virtual IEnumerator StartSpikeDmgDelay()

{
        this.tookSpikeDmg = true;
        yield return new WaitForSeconds(this.spikeDmgDelay);
        this.tookSpikeDmg = false;
    }

 /// <summary>
 /// Picks a random clip from the race's takeDmg set; Random.Range with ints excludes the upper
 /// bound, so any index is valid. It stops the looping vocals source first so heavy breathing does
 /// not overlap the hurt sound.
 /// </summary>
 public virtual void PlayTakeDmgSound()

{
        AudioClip audioClip = activeCharacter.race.sounds.takeDmg[UnityEngine.Random.Range(0, activeCharacter.race.sounds.takeDmg.Length)];
        UnityRuntimeServices.Invoke(keyboardInterface, "ResetHeavyBreathing", new object[0], typeof(MonoBehaviour));
        globalGameControls.vocalsAudioSource.loop = false;
        globalGameControls.vocalsAudioSource.Stop();
        globalGameControls.vocalsAudioSource.PlayOneShot(audioClip);
    }

 /// <summary>
 /// Plays on the main camera's audio source rather than the vocals source, stopping whatever that
 /// source was playing.
 /// </summary>
 public virtual void PlayDieSound()

{
        AudioClip die = activeCharacter.race.sounds.die;
        UnityRuntimeServices.Invoke(keyboardInterface, "ResetHeavyBreathing", new object[0], typeof(MonoBehaviour));
        Camera.main.audio.Stop();
        Camera.main.audio.PlayOneShot(die);
    }

 public virtual void ReceiveJudgement()

{
        float curveAt = globalGameControls.GetCurveAt(globalGameControls.baseAltarDmg);
        TakeDmg(curveAt, false, 0);
    }

 /// <summary>
 /// Passes the difference between the spike-trap and plain spike base values through GetCurveAt.
 /// The direction argument is not used.
 /// </summary>
 public virtual void TakeSpikeTrapDmg(UnityEngine.Vector3 direction)

{
        float curveAt = globalGameControls.GetCurveAt(globalGameControls.baseSpikeTrapDmg - globalGameControls.basePlayerSpikeDmg);
        TakeDmg(curveAt, false, 0);
    }

 /// <summary>
 /// Moves the controller by direction × speed every frame without deltaTime, so the distance
 /// depends on frame rate, while duration is measured in seconds. Player controls stay off until
 /// the loop ends.
 /// </summary>
 public virtual IEnumerator TakeKnockback(float duration, float speed, UnityEngine.Vector3 direction)

{
        GlobalGameControls.inGameControls = false;
        float num = 0;
        while ((num < duration))

{
            characterController.Move(direction * speed);
            yield return new WaitForEndOfFrame();
            num += Time.deltaTime;
        }

        GlobalGameControls.inGameControls = true;
    }

 /// <summary>
 /// A single controller move with input disabled for one frame.
 /// </summary>
 public virtual IEnumerator MovePlayer(UnityEngine.Vector3 direction)

{
        GlobalGameControls.inGameControls = false;
        characterController.Move(direction);
        yield return new WaitForEndOfFrame();
        GlobalGameControls.inGameControls = true;
    }

 /// <summary>
 /// Unlike TakeKnockback, this scales by deltaTime, so speed is distance per second. Duration 0.15
 /// at speed 10 moves about 1.5 units along direction.
 /// </summary>
 public virtual IEnumerator StartPlayerPush(UnityEngine.Vector3 direction, float duration, float speed)

{
        GlobalGameControls.inGameControls = false;
        float num = 0;
        while ((num < duration))

{
            characterController.Move(direction * speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
            num += Time.deltaTime;
        }

        GlobalGameControls.inGameControls = true;
    }

 /// <summary>
 /// Shows the stars flash and the arm reaction, then pushes the player for 0.15 s along direction
 /// with y forced to 0.3 so the push always lifts slightly.
 /// </summary>
 public virtual void TakeBlockBreaker(UnityEngine.Vector3 direction, float pushSpeed)

{
        FlashStarsEffect();
        UnityRuntimeServices.Invoke(armMove, "TakeBlockBreaker", new object[0], typeof(MonoBehaviour));
        Vector3 vector = direction;
        float num2;
        vector.y = (num2 = 0.3f);
        StartCoroutine_Auto(StartPlayerPush(vector, 0.15f, pushSpeed));

    }

 /// <summary>
 /// Pushes away from the explosion centre. The vector is normalised first and y is then set to 0.3,
 /// so the push is not unit length. Only dmg[0] is applied, as damage type 3.
 /// </summary>
 public virtual void TakeExplosionDamage(UnityEngine.Vector3 position, DmgData dmgData)

{
        Vector3 normalized = (player.transform.position - position).normalized;
        float num2;
        normalized.y = (num2 = 0.3f);
        TakeDmg(dmgData.dmg[0], false, 3);
        StartCoroutine_Auto(StartPlayerPush(normalized, 0.15f, dmgData.knockback));
    }

 /// <summary>
 /// Parents the flash to the HUD camera so it stays fixed on screen while the player moves.
 /// </summary>
 public virtual void FlashStarsEffect()

{
        flashEffectGO = (GameObject)UnityEngine.Object.Instantiate(this.flashEffect, globalGameControls.hUDCam.transform.position, globalGameControls.hUDCam.transform.rotation);
        flashEffectGO.transform.parent = globalGameControls.hUDCam.transform;
    }

 /// <summary>
 /// Mana regenerated per second: three per point of total intelligence, so int 10 plus baseInt 5
 /// gives 45 per second.
 /// </summary>
 public virtual float GetManaRegenRate()

{
        float result = (0f);
        result = (activeCharacter.@int + activeCharacter.baseInt) * 3;
        return result;
    }

 /// <summary>
 /// Regen caps at GetMaxMP × GetManaRegMaxPercent, not at full mana. Any mP above that cap, potion
 /// mana included, is cut down to it whenever this runs.
 /// </summary>
 public virtual void RegenMana()

{
        activeCharacter.mP = activeCharacter.mP + GetManaRegenRate() * Time.deltaTime;
        float num = GetMaxMP() * GetManaRegMaxPercent();
        if (!(activeCharacter.mP <= num))

{
            activeCharacter.mP = num;
        }

        UpdateMPGraphics();
    }

 /// <summary>
 /// Resets manaRegenDelayCounter to the global base delay from GetManaRegDelay.
 /// </summary>
 public virtual void StartManaRegDelay()

{
        float manaRegDelay = GetManaRegDelay();
        manaRegenDelayCounter = manaRegDelay;
    }

 public virtual float GetManaRegDelay()

{
        return globalGameControls.baseManaRegDelay;
    }

 /// <summary>
 /// Item maxHP plus strength converted by StrToHP, minus hPPenalty, never below 1. The floor keeps
 /// UpdateHPGraphics from dividing by zero or a negative number.
 /// </summary>
 public virtual float GetMaxHP()

{
        float num = activeCharacter.maxHP + StrToHP(activeCharacter.baseStr + activeCharacter.str) - activeCharacter.hPPenalty;
        return (((double) num >= 1.0) ? num : 1f);
    }

 public virtual float GetMaxMP()

{
        return activeCharacter.maxMP + IntToMP(activeCharacter.baseInt + activeCharacter.@int);
    }

 public virtual int GetWaypointArea()

{
        return waypointArea;
    }

 public virtual void SetWaypointArea(int newRoomIndex)

{
        waypointArea = newRoomIndex;
    }

 /// <summary>
 /// Death penalty. multiplier scales stats, level and money and is expected to be between 0 and 1,
 /// since a stat is never raised above its current value.
 /// </summary>
 public virtual void TakeAwaySkillsAndStuffBecauseDeath(float multiplier)

{
        int num = default(int);
        int num2 = 0;
        while ((num2 < arrays.inventoryItems.length))

{
            // Inventory entries whose position.z is between 1 and 11 have their item data
            // subtracted through SubtractItemData.
            num = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[num2], "position"), "z"));
            if ((num <= 11 && num >= 1))

{
                CharacterData charData = this;
                object item = UnityRuntimeServices.GetProperty(arrays.inventoryItems[num2], "item");
                if (!(item is Item))

{
                    item = RuntimeServices.Coerce(item, typeof(Item));
                }

                charData.SubtractItemData((Item)item);
            }

            num2++;
        }

        int startStr = races[activeCharacter.raceIndex].startStr;
        int startDex = races[activeCharacter.raceIndex].startDex;
        int startInt = races[activeCharacter.raceIndex].startInt;
        // Each base stat is scaled but kept between the race's starting value and its current
        // value. With multiplier 0.5 and startStr 10, baseStr 30 becomes 15 and baseStr 14 becomes
        // 10.
        activeCharacter.baseStr = (int)Mathf.Clamp(activeCharacter.baseStr * multiplier, (float)startStr, (float)activeCharacter.baseStr);
        activeCharacter.baseDex = (int)Mathf.Clamp(activeCharacter.baseDex * multiplier, (float)startDex, (float)activeCharacter.baseDex);
        activeCharacter.baseInt = (int)Mathf.Clamp(activeCharacter.baseInt * multiplier, (float)startInt, (float)activeCharacter.baseInt);
        // Level is scaled the same way with a floor of 1, and the int cast truncates: level 7 ×
        // 0.5 is 3.5, giving 3.
        activeCharacter.level = (int)Mathf.Clamp(activeCharacter.level * multiplier, (float)1, (float)activeCharacter.level);
        activeCharacter.xP = 0;
        // maxHP is rebuilt from scratch from 95 plus the reduced base strength.
        activeCharacter.maxHP = 95 + StrToHP(activeCharacter.baseStr);
        activeCharacter.mP = 0;
        activeCharacter.money = (int)(activeCharacter.money * multiplier);
        activeCharacter.attributePoints = 0;
        activeCharacter.meleeDmgFireMin = 0;
        activeCharacter.meleeDmgFireMax = 0;
        activeCharacter.meleeDmgIceMin = 0;
        activeCharacter.meleeDmgIceMax = 0;
        activeCharacter.meleeDmgFireProcChance = 0;
        activeCharacter.meleeDmgIceProcChance = 0;
        activeCharacter.permanentFirewalking = false;
        num2 = 0;
        while ((num2 < activeCharacter.specialModifiers.Length))

{
            activeCharacter.specialModifiers[num2] = UnityEngine.Vector3.zero;
            num2++;
        }

        activeCharacter.meleeLifesteal = 0;
        activeCharacter.questIndexAndFloor = UnityEngine.Vector2.zero;
        activeCharacter.questCounter = 0;
        activeCharacter.arm = 0;
        Vector3 vector;
        vector = default(Vector3);
        num2 = 0;
        // Each z holds the level at which LevelUp awarded the skill. Any skill gained above the
        // new level goes to AddSkill with add false.
        while ((num2 < activeCharacter.skillsGainedByLevel.length))

{
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(activeCharacter.skillsGainedByLevel[num2], "z"), activeCharacter.level)))

{
                vector = (UnityEngine.Vector3)activeCharacter.skillsGainedByLevel[num2];
                AddSkill(new UnityEngine.Vector3(vector.x, vector.y, 1), false);
            }

            num2++;
        }

        // HP is refilled last, after every input to GetMaxHP has been reset.
        activeCharacter.hP = GetMaxHP();
    }

 /// <summary>
 /// The XP needed for the next level is derived only from the global baseXPPerLevel through
 /// GetLevelXPReq.
 /// </summary>
 public virtual int GetXPThreshold()

{
        return (int)globalGameControls.GetLevelXPReq((float)globalGameControls.baseXPPerLevel);
    }

 /// <summary>
 /// At most one LevelUp happens per call, and the threshold is subtracted so excess XP carries
 /// over. With threshold 100, xP 90 plus 30 gives a level and leaves 20.
 /// </summary>
 public virtual int AddXP(int amount)

{
        activeCharacter.xP = activeCharacter.xP + amount;
        int xPThreshold = GetXPThreshold();
        if (activeCharacter.xP >= xPThreshold)

{
            LevelUp();
            activeCharacter.xP = activeCharacter.xP - xPThreshold;
        }

        UpdateXPGraphics();
        return amount;
    }

 /// <summary>
 /// Attribute points per level are round(base ^ universalExponent): base 3 with exponent 1.2 gives
 /// about 3.74, which becomes 4. The same number is passed to the level-up pop-up.
 /// </summary>
 public virtual void LevelUp()

{
        int num = Mathf.RoundToInt(Mathf.Pow((float)globalGameControls.baseAttributePointsPerLevel, globalGameControls.universalExponent));
        activeCharacter.level = activeCharacter.level + 1;
        activeCharacter.attributePoints = activeCharacter.attributePoints + num;
        activeCharacter.skillPoints = activeCharacter.skillPoints + globalGameControls.baseSkillPointsPerLevel;
        // The level-up allocation panel opens only if the character sheet is already visible.
        if (charsheet.activeInHierarchy)

{
            SetLvlUpPanelActive(true);
        }

        uIAudio.pitch = 1f;
        uIAudio.PlayOneShot(globalGameControls.sounds.levelUp);
        UpdateHPGraphics();
        UpdateMPGraphics();
        StartCoroutine_Auto(ShowLvlUpGfx(num));
    }

 /// <summary>
 /// Timed sequence: trigger the animation, after 0.1 s spawn particles under the hands camera,
 /// after a further 1.4 s show the pop-up, hints and any skill reward, then after 1 s destroy the
 /// particles.
 /// </summary>
 public virtual IEnumerator ShowLvlUpGfx(int attPoints)

{
        // Resetting before setting keeps a trigger left from an earlier level-up from firing the
        // animation twice.
        lvlUpGfxAnim.ResetTrigger("Do");
        lvlUpGfxAnim.SetTrigger("Do");
        yield return new WaitForSeconds(0.1f);
        lvlUpGfxParticles = (GameObject)UnityEngine.Object.Instantiate(this.lvlUpGfxParticlesPrefab, handscamTransform.position, handscamTransform.rotation);
        lvlUpGfxParticles.transform.parent = handscamTransform;
        float num;
        float num2 = (num = 0.2394485f);
        Vector3 localPosition;
        Vector3 vector = (localPosition = lvlUpGfxParticles.transform.localPosition);
        float num3;
        vector.z = (num3 = num2);
        Vector3 vector2;
        lvlUpGfxParticles.transform.localPosition = (vector2 = vector);
        yield return new WaitForSeconds(1.4f);
        UnityRuntimeServices.Invoke(keyboardInterface, "ShowPopUp", new object[]

{
                4, 
                string.Empty, 
                new UnityEngine.Vector2(attPoints, 0), 
                false}, typeof(MonoBehaviour));
        UpdateHUDPointsToSpend();
        globalGameControls.AddHint(14);
        // Every skillRewardForLevelInterval levels a random skill is granted. It is stored with
        // the current level in z so TakeAwaySkillsAndStuffBecauseDeath can remove it if level
        // later drops below that level.
        if (activeCharacter.level % globalGameControls.skillRewardForLevelInterval == 0)

{
            UnityEngine.Vector2 skill = AwardRandomSkill(false);
            activeCharacter.skillsGainedByLevel.Push(new UnityEngine.Vector3(skill.x, skill.y, activeCharacter.level));
            globalGameControls.AddHint(15);
        }

        yield return new WaitForSeconds(1f);
        UnityEngine.Object.Destroy(lvlUpGfxParticles);

    }

 /// <summary>
 /// Resets the three per-stat allocation counters to "0" and shows the number of unspent attribute
 /// points.
 /// </summary>
 public virtual void SetLvlUpPanelActive(bool active)

{
        lvlUpPanelTxtStr.text = "0";
        lvlUpPanelTxtDex.text = "0";
        lvlUpPanelTxtInt.text = "0";
        lvlUpPanelTxtStr.gameObject.SetActive(active);
        lvlUpPanelTxtDex.gameObject.SetActive(active);
        lvlUpPanelTxtInt.gameObject.SetActive(active);
        lvlUpPanelTxtPoints.text = activeCharacter.attributePoints.ToString();
        lvlUpPanelTxtPoints.gameObject.SetActive(active);
        lvlUpPanel.SetActive(active);
    }

 /// <summary>
 /// Does nothing unless showPointsToSpendInHud is on. The icon for skill points is shown or hidden
 /// only while charsheet is closed, and the icon for attribute points only while skillbook is
 /// closed; the count labels always follow the point totals.
 /// </summary>
 public virtual void UpdateHUDPointsToSpend()

{
        if (globalGameControls.showPointsToSpendInHud)

{
            if (activeCharacter.skillPoints > 0)

{
                if (!charsheet.activeInHierarchy)

{
                    tinySkillbook.SetActive(true);
                    SetTinySkillbookShake(true);
                }

                tinySkillbookText.gameObject.SetActive(true);
                tinySkillbookText.text = activeCharacter.skillPoints.ToString();
            }
 else

{
                if (!charsheet.activeInHierarchy)

{
                    tinySkillbook.SetActive(false);
                    SetTinySkillbookShake(false);
                }

                tinySkillbookText.gameObject.SetActive(false);
            }

            if (activeCharacter.attributePoints > 0)

{
                if (!skillbook.activeInHierarchy)

{
                    tinyCharsheet.SetActive(true);
                    SetTinyCharsheetShake(true);
                }

                tinyCharsheetText.gameObject.SetActive(true);
                tinyCharsheetText.text = activeCharacter.attributePoints.ToString();
            }
 else

{
                if (!skillbook.activeInHierarchy)

{
                    tinyCharsheet.SetActive(false);
                    SetTinyCharsheetShake(false);
                }

                tinyCharsheetText.gameObject.SetActive(false);
            }
        }
    }

 /// <summary>
 /// Starts or stops the icon's wobble by enabling its curveRotationAnimation component.
 /// </summary>
 public virtual void SetTinySkillbookShake(bool state)

{
        ((curveRotationAnimation)tinySkillbook.GetComponent(typeof(curveRotationAnimation))).enabled = state;

    }

 public virtual void SetTinyCharsheetShake(bool state)

{
        ((curveRotationAnimation)tinyCharsheet.GetComponent(typeof(curveRotationAnimation))).enabled = state;
    }

 /// <summary>
 /// The icon stays visible whenever skill points remain, whatever state is passed. Its z rotation
 /// is reset to 0 so a wobble stopped part-way does not leave it tilted.
 /// </summary>
 public virtual void SetTinySkillbookActive(bool state)

{
        bool flag = state;
        if (activeCharacter.skillPoints > 0)

{
            flag = true;
        }

        tinySkillbook.SetActive(flag);
        int num = 0;
        Vector3 localEulerAngles = tinySkillbook.transform.localEulerAngles;
        float num2;
        localEulerAngles.z = (num2 = num);
        Vector3 vector;
        tinySkillbook.transform.localEulerAngles = (vector = localEulerAngles);
        SetTinySkillbookShake(activeCharacter.skillPoints > 0);
    }

 /// <summary>
 /// Same rule for attribute points, but the resting z rotation is 300 degrees.
 /// </summary>
 public virtual void SetTinyCharsheetActive(bool state)

{
        bool flag = state;
        if (activeCharacter.attributePoints > 0)

{
            flag = true;
        }

        tinyCharsheet.SetActive(flag);
        int num = 300;
        Vector3 localEulerAngles = tinyCharsheet.transform.localEulerAngles;
        float num2;
        localEulerAngles.z = (num2 = num);
        Vector3 vector;
        tinyCharsheet.transform.localEulerAngles = (vector = localEulerAngles);
        SetTinyCharsheetShake(activeCharacter.attributePoints > 0);
    }

 /// <summary>
 /// Below the threshold both bars are scaled and moved by the fill ratio. At xP 30 of 120 the ratio
 /// is 0.25, so the sheet bar's y scale is 0.25 × xPBarOriginalScale and its y is xPBarOriginalY
 /// minus 0.375 × xPBarSizeY.
 /// </summary>
 public virtual void UpdateXPGraphics()

{
        int xPThreshold = GetXPThreshold();
        if ((double.Parse(activeCharacter.xP.ToString()) < double.Parse(xPThreshold.ToString())))

{
            float num = UnityBuiltins.parseFloat(activeCharacter.xP) / UnityBuiltins.parseFloat(xPThreshold);
            float num2 = xPBarOriginalScale * num;
            Vector3 localScale = xPBar.transform.localScale;
            float num3;
            localScale.y = (num3 = num2);
            Vector3 vector;
            xPBar.transform.localScale = (vector = localScale);
            float num4 = xPBarOriginalY - (1 - num) * xPBarSizeY / 2;
            Vector3 localPosition = xPBar.transform.localPosition;
            float num5;
            localPosition.y = (num5 = num4);
            Vector3 vector2;
            xPBar.transform.localPosition = (vector2 = localPosition);
            float num6 = xPBarHUDOriginalScale * num;
            Vector3 localScale2 = xPBarHUD.transform.localScale;
            float num7;
            localScale2.x = (num7 = num6);
            Vector3 vector3;
            xPBarHUD.transform.localScale = (vector3 = localScale2);
            // The HUD bar's x position scales from 0 when empty to xPBarHUDFullX when full,
            // alongside its x scale.
            float num8 = xPBarHUDFullX * num;
            Vector3 localPosition2 = xPBarHUD.transform.localPosition;
            float num9;
            localPosition2.x = (num9 = num8);
            Vector3 vector4;
            xPBarHUD.transform.localPosition = (vector4 = localPosition2);
        }
 else

{
            // At or above the threshold the bars are drawn full. The sheet bar's scale is set to
            // xPBarSizeY rather than xPBarOriginalScale.
            float num10 = xPBarSizeY;
            Vector3 localScale3 = xPBar.transform.localScale;
            float num11;
            localScale3.y = (num11 = num10);
            Vector3 vector5;
            xPBar.transform.localScale = (vector5 = localScale3);
            float num12 = xPBarOriginalY;
            Vector3 localPosition3 = xPBar.transform.localPosition;
            float num13;
            localPosition3.y = (num13 = num12);
            Vector3 vector6;
            xPBar.transform.localPosition = (vector6 = localPosition3);
            int num14 = 0;
            Vector3 localPosition4 = xPBarHUD.transform.localPosition;
            float num15;
            localPosition4.x = (num15 = num14);
            Vector3 vector7;
            xPBarHUD.transform.localPosition = (vector7 = localPosition4);
            float num16 = xPBarHUDSizeX;
            Vector3 localScale4 = xPBarHUD.transform.localScale;
            float num17;
            localScale4.x = (num17 = num16);
            Vector3 vector8;
            xPBarHUD.transform.localScale = (vector8 = localScale4);
        }
    }

 /// <summary>
 /// Applies a modifier when add is true and reverses it with a negated change when false, so the
 /// same call removes an effect. Integer stats truncate the sum: str 10 plus change 2.7 stores 12.
 /// </summary>
 public virtual void AddModifier(Modifier modifier, bool add)

{
        float num;
        num = default(float);
        if (add)

{
            num = modifier.change;
        }
 else

{
            num = -modifier.change;
        }

        MoAtt attEnum = modifier.attEnum;
        // mapSecrets is checked by enum before any name matching and only reveals secrets on the
        // map; the change value is not used for it.
        if ((attEnum == MoAtt.mapSecrets))

{
            MarkSecretsOnMap();
        }
 else

{
            string attribute = modifier.attribute;
            // "jm" starts the Jellyman transformation whether add is true or false.
            if (attribute == "jm")


{
                StartCoroutine_Auto(TransformIntoJellyman());
            }
 else if (attribute == "Strength")


{
                activeCharacter.str = (int)(activeCharacter.str + num);
            }
 else if (attribute == "Dexterity")


{
                activeCharacter.dex = (int)(activeCharacter.dex + num);
            }
 else if (attribute == "Intelligence")


{
                activeCharacter.@int = (int)(activeCharacter.@int + num);
            }
 else if (attribute == "Armor")


{
                activeCharacter.arm = (int)(activeCharacter.arm + num);
            }
 else if (attribute == "Max HP")


{
                activeCharacter.maxHP = activeCharacter.maxHP + num;
                UpdateHPGraphics();
            }
 else if (attribute == "HP")


{
                // HP and MP modifiers go through the potion methods so the racial potion bonus
                // applies; removal passes a negative amount.
                ConsumeHPPotion(num);
                UpdateHPGraphics();
            }
 else if (attribute == "Max MP")


{
                activeCharacter.maxMP = activeCharacter.maxMP + num;
                UpdateMPGraphics();
            }
 else if (attribute == "MP")


            {
                ConsumeMPPotion(num);
                UpdateMPGraphics();
            }
 else if (attribute== "Melee Speed")
{
                activeCharacter.meleeSpd = activeCharacter.meleeSpd + num;
            }
 else if (attribute == "Ranged Speed")


{
                activeCharacter.rangedSpd = activeCharacter.rangedSpd + num;
            }
 else if (attribute == "Melee Knockback")


{
                activeCharacter.meleeKnockback = activeCharacter.meleeKnockback + num;
            }
 else if (attribute == "Ranged Knockback")


{
                activeCharacter.rangedKnockback = activeCharacter.rangedKnockback + num;
            }
 else if (attribute == "Melee Crit Chance")


{
                activeCharacter.meleeCritChance = activeCharacter.meleeCritChance + num;
            }
 else if (attribute == "Ranged Crit Chance")


{
                activeCharacter.rangedCritChance = activeCharacter.rangedCritChance + num;
            }
 else if (attribute == "Melee Crit")


{
                // "Melee Crit" and "Melee Crit Chance" both change meleeCritChance, and the ranged
                // pair likewise both change rangedCritChance.
                activeCharacter.meleeCritChance = activeCharacter.meleeCritChance + num;
            }
 else if (attribute == "Ranged Crit")


{
                activeCharacter.rangedCritChance = activeCharacter.rangedCritChance + num;
            }
 else if (attribute== "Money")
{
                activeCharacter.money = (int)(activeCharacter.money + num);
            }
 else if (attribute == "Invulnerability")


{
                // Invulnerability lasts num seconds; with add false that duration is negative.
                StartCoroutine_Auto(StartInvul(num));
            }
 else if (attribute == "Melee Life Steal")


{
                activeCharacter.meleeLifesteal = activeCharacter.meleeLifesteal + num;
                // Life steal also grants or removes the matching skill entry (4, 5), following
                // add.
                AddSkill(new UnityEngine.Vector3(4, 5, 1), add);
            }
 else if (attribute == "Permanent Flamewalking")


{
                // The flag is set to add rather than counted, so removing any one source turns
                // permanent flamewalking off. The matching skill (4, 3) is added or removed with
                // it.
                activeCharacter.permanentFirewalking = add;
                AddSkill(new UnityEngine.Vector3(4, 3, 1), add);
            }
        }
    }
}
