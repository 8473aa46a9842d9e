/*
 * Applies and removes equipped items' bonuses on activeCharacter, turns attributes into derived
 * combat and shop values, and runs timed invulnerability and firewalking effects. Item changes go
 * through one code path with an add flag, so a removal subtracts what the add put in: modifiers,
 * special modifiers, weapon base data, then skill levels. Most attribute conversions divide by
 * globalGameControls.GetCurveForPlayerLevel, so a given stat is worth less as that curve grows.
 * Melee speed drives stamina: DrainStamina empties it and fixes the refill rate, and UpdateStamina
 * refills it each frame. The two timed effects are coroutines that stack extra duration onto a
 * shared remaining time and count down only while GlobalGameControls.inGameControls is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CharacterData : MonoBehaviour
{
    /// <summary>
    /// Total invulnerability seconds as of the latest StartInvul call. The bar loop divides by it
    /// each frame so the bar covers invulBarLength over the whole effect, and every stacking call
    /// rescales the bar to the new total.
    /// </summary>
    private float invulBarStartDuration;
    public virtual void AddSpecialModifiers(Vector3[] sM, bool add)
    {
        // Sign multiplier, so the same code applies (+1) or reverses (-1) the vectors.
        float num = 1;
        if (!add)
            num = -1;
        // Adds each vector component-wise to the special modifier at the same index, so
        // activeCharacter.specialModifiers must have at least sM.Length entries.
        for (int i = 0; i < sM.Length; i++)
        {
            activeCharacter.specialModifiers[i].x += sM[i].x * num;
            activeCharacter.specialModifiers[i].y += sM[i].y * num;
            activeCharacter.specialModifiers[i].z += sM[i].z * num;
        }
        if (sM.Length > 0)
        {
            // A non-empty array must hold at least three entries, because indexes 1 and 2 are
            // read. A positive x in entries 0, 1 and 2 grants one level of tree-4 skills 3, 2 and
            // 4. The test reads the item's own value, not the running total, so matching add and
            // remove calls grant and take back the same level.
            if (sM[0].x > 0)
                AddSkill(new Vector3(4, 3, 1), add);
            if (sM[1].x > 0)
                AddSkill(new Vector3(4, 2, 1), add);
            if (sM[2].x > 0)
                AddSkill(new Vector3(4, 4, 1), add);
        }
    } 
    //////////
    public virtual void AddSkill(Vector3 skill, bool add)
    {
        // skill.x picks the tree, skill.y the skill in that tree, and skill.z the number of
        // levels. For example, (4, 3, 1) with add raises skills[4].y[3] by one, and with add false
        // lowers it by one. The sum is cast to int, so a fractional z is truncated.
        float num = 1;
        if (!add)
            num = -1;
        activeCharacter.skills[(int) skill.x].y[(int) skill.y] =
            (int) (activeCharacter.skills[(int) skill.x].y[(int) skill.y] + skill.z * num);
    } 
    //////////
    public virtual void MarkSecretsOnMap() { minimap.ActivateSecretIcons(); }

    //////////
    public virtual bool MeetsRequirements(Item item)
    {
        // statScore is not reset between requirements. A requirement whose attEnum is none of Str,
        // Dex or Int is checked against the previous requirement's score, or against 0 if it comes
        // first.
        int statScore = 0;
        if (item.requirements != null)
        {
            // Each requirement compares base plus bonus of one attribute against its change value,
            // and the first shortfall rejects the item. A null requirements array skips the stat
            // checks entirely.
            for (int i = 0; i < item.requirements.Length; i++)
            {
                MoAtt checkedStat = item.requirements[i].attEnum;
                if (checkedStat == MoAtt.Str) statScore = activeCharacter.baseStr + activeCharacter.str;
                else if (checkedStat == MoAtt.Dex) statScore = activeCharacter.baseDex + activeCharacter.dex;
                else if (checkedStat == MoAtt.Int) statScore = activeCharacter.baseInt + activeCharacter.@int;

                if (statScore < item.requirements[i].change)
                    return false;
            }
        }
        // The level check is eased by itemlevelReqMinus. For example, an item of level 10 with an
        // easing of 2 accepts characters of level 8 and up.
        if (activeCharacter.level < item.level - globalGameControls.itemlevelReqMinus)
            return false;
        return true;
    }

    public virtual float StrToDmg(int str)
    {
        float output = (float) 0;
        // Scales with the length of one swing in seconds, so slower weapons gain more damage per
        // point. For example, str equal to curve(1) with a 1.2 s swing gives 3.6.
        output = 3.0f * ((float) str / globalGameControls.GetCurveForPlayerLevel(1)) * GetMeleeSpeedInSeconds();
        return output;
    } //////////
    public virtual float StrToKnockback(int str)
    {
        float value = (float) 0;
        // Linear in str: str equal to curve(1) gives 0.7 knockback.
        value = 0.7f * ((float) str / globalGameControls.GetCurveForPlayerLevel(1));
        return value;
    } //////////
    public virtual float StrToHP(int str)
    {
        float value = 0.0f;
        // Uses the curve at the stat value divided by str / 11. For example, str 22 gives
        // curve(22) / 2.
        value = globalGameControls.GetCurveForPlayerLevel(str) / ((float) str / 11);
        return value;
    } //////////
    public virtual float IntToMP(int Int)
    {
        float value = 0.0f;
        // Same shape as StrToHP but with 7 as the divisor. For example, Int 14 gives curve(14) /
        // 2.
        value = globalGameControls.GetCurveForPlayerLevel(Int) / ((float) Int / 7);
        return value;
    }  //////////
    public virtual float DexToCritMulti(int dex)
    {
        float output = (float) 0;
        // Uses the same ratio as DexToCrit but 2.5 times steeper, so one point of dex raises the
        // crit multiplier faster than the crit chance.
        output = ((float) dex / globalGameControls.GetCurveForPlayerLevel(100)) * 5;
        return output;
    } //////////
    public virtual float DexToCrit(int dex)
    {
        float output = (float) 0;
        // Dex measured against curve(100) and doubled. Dex equal to a tenth of curve(100) gives
        // 0.2.
        output = ((float) dex / globalGameControls.GetCurveForPlayerLevel(100)) * 2;
        return output;
    } //////////
    public virtual float IntToDmg(int Int)
    {
        float value = (float) 0;
        // Ranged counterpart of StrToDmg, weighted by 0.8 and by GetRangedSpeed instead of swing
        // length.
        value = 0.8f * ((float) Int / globalGameControls.GetCurveForPlayerLevel(1)) *
                GetRangedSpeed();
        return value;
    } //////////
    public virtual float GetSaleMultiplier()
    {
        float value = (float) 0;
        value = globalGameControls.baseSaleMulti;
        // Precedence puts the 2.5 after the division. Total Int equal to a tenth of curve(100)
        // gives baseSaleMulti × 1.25.
        value *= 1 + (float) (activeCharacter.baseInt + activeCharacter.@int) /
               globalGameControls.GetCurveForPlayerLevel(100) * 2.5f;
        return value;
    } //////////
    public virtual bool HasGoldenTongue()
    {
        // True once tree 5, skill 3 has at least one level.
        return activeCharacter.skills[5].y[3] > 0;
    } //////////
    public virtual float GetShopDiscount()
    {
        // The factor starts at 1 and is only reduced below. The two reductions multiply together.
        float output = (float) 0;
        output = 1;
        if (HasGoldenTongue())
        {
            // While the golden tongue is unused on the active floor, the result is 0 and the Int
            // scaling is skipped. This method only reads goldenTongueUsed and never sets it.
            if (!WorldFunctions.activeFloor.goldenTongueUsed)
            {
                return 0;
            }
            // Subtracts the skill's stage-1 value at the current level.
            output -= skillArrays.trees[5].skills[3].stages[1].GetValue(activeCharacter.skills[5].y[3], 0);
        }
        // Int can take the factor to zero. Total Int at a quarter of curve(100) halves it, and at
        // half of curve(100) or more the clamp gives 0.
        output *= Mathf.Clamp01(1 -
                                ((float) (activeCharacter.baseInt + activeCharacter.@int) /
                                 globalGameControls.GetCurveForPlayerLevel(100)) * 2);
        return output;
    } //////////
    public virtual void SetInvulEffectsActive(bool state)
    {
        // Turns the HUD particles and the invulnerability audio on or off together, so both stay
        // in step with the effect.
        if (state == true)
            invulHUDParticles.GetComponent<ParticleSystem>().Play();
        else
            invulHUDParticles.GetComponent<ParticleSystem>().Stop();
        if (state == true)
            invulAudioSource.Play();
        else
            invulAudioSource.Stop();
    } //////////
    public virtual IEnumerator StartInvul(float duration)
    {
        float startDuration = 0.0f;
        // Extra durations add to the remaining time, so repeated calls stack. Only the first call,
        // made while no loop is running, enters the countdown. Later calls just extend the time
        // and reset and rescale the bar.
        activeCharacter.invulnerable += duration;
        startDuration = activeCharacter.invulnerable;
        invulBarStartDuration = startDuration;
        Vector3 barPos = invulBar.transform.localPosition;
        // y = 0 is the bar's full position. The loop moves it down from there.
        barPos.y = 0;
        invulBar.transform.localPosition = barPos;
        SetInvulEffectsActive(true);
        // Stops a second countdown loop from starting and removing the time twice as fast.
        if (!isInvulnerable)
        {
            isInvulnerable = true;
            // Materials are assigned before textures because the mainTexture calls change the
            // instance of the material just assigned. Doing it the other way round would lose the
            // textures.
            spriteHead.GetComponent<Renderer>().material = matInvulHead;
            spriteBody.GetComponent<Renderer>().material = matInvulBody;
            spriteUprArm.GetComponent<Renderer>().material = matInvulUprArm;
            spriteForearm.GetComponent<Renderer>().material = matInvulForearm;
            spriteHand.GetComponent<Renderer>().material = matInvulHand;
            spriteHead.GetComponent<Renderer>().material.mainTexture = texInvulHead;
            spriteBody.GetComponent<Renderer>().material.mainTexture = texInvulBody;
            spriteUprArm.GetComponent<Renderer>().material.mainTexture = texInvulUprArm;
            spriteForearm.GetComponent<Renderer>().material.mainTexture = texInvulForearm;
            spriteHand.GetComponent<Renderer>().material.mainTexture = texInvulHand;
            while (activeCharacter.invulnerable > 0)
            {
                // Time counts down only while inGameControls is true, so pausing freezes both the
                // effect and the bar.
                if (GlobalGameControls.inGameControls)
                {
                    activeCharacter.invulnerable -= Time.deltaTime;
                    barPos = invulBar.transform.localPosition;
                    // Moves the bar by invulBarLength × deltaTime / total duration each frame. For
                    // example, a length of 2 over 5 s moves 0.008 in a 0.02 s frame.
                    barPos.y = barPos.y - (invulBarLength / (invulBarStartDuration / Time.deltaTime));
                    invulBar.transform.localPosition = barPos;
                }
                yield return new WaitForEndOfFrame();
            }
            // The last frame can overshoot below zero, so the remaining time is clamped back to 0.
            if (activeCharacter.invulnerable < 0) activeCharacter.invulnerable = 0;
            isInvulnerable = false;
            SetInvulEffectsActive(false);
            // Puts back the normal race materials and textures that the invulnerable look
            // replaced.
            ApplyCharacterGraphics();
        }
    } //////////
    public virtual IEnumerator StartFirewalking(float duration)
    {
        float startDuration = 0.0f;
        // Stacks duration the same way StartInvul does. The text and sound play on every call,
        // including calls that only extend a running effect.
        activeCharacter.firewalking += duration;
        startDuration = activeCharacter.firewalking;
        Vector3 textPos = new Vector3();
        textPos.x = 0.5f;
        textPos.y = 0.5f;
        // Viewport (0.5, 0.5) is the screen centre, converted to pixels for the rising text.
        textPos = UnityEngine.Camera.main.ViewportToScreenPoint(textPos);
        messageText.SpawnRisingText(new Vector2(textPos.x, textPos.y), "FLAMEWALKING", 3, false, 100);
        PlayStartFirewalkingSound();
        if (!isFirewalking)
        {
            isFirewalking = true;
            while (activeCharacter.firewalking > 0)
            {
                if (GlobalGameControls.inGameControls) activeCharacter.firewalking -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            if (activeCharacter.firewalking < 0) activeCharacter.firewalking = 0;
            isFirewalking = false;
        }
    } //////////
    public virtual void SpawnFirestep()
    {
        GameObject firestep = (GameObject)Instantiate(firestepPrefab, player.transform.position,
            player.transform.rotation);
        // Every other footprint gets x scale -1, mirroring it so the steps alternate between feet.
        // This sets x to -1 rather than negating the prefab's own x scale.
        if (rightFoot == false)
        {
            firestep.transform.localScale = new Vector3(-1, firestep.transform.localScale.y,
                firestep.transform.localScale.z);
        }
        rightFoot = !rightFoot;
    } //////////
    public virtual void SpawnSpectralBlade(EnemyGeneralBehaviour egb, Vector3 position)
    {
        // Faces the blade along the direction from the player to the target.
        Quaternion rotation = Quaternion.LookRotation((position - player.transform.position).normalized, Vector3.up);
        GameObject blade = (GameObject)Instantiate(spectralBladeFX, position, rotation);
        blade.GetComponent<SpectralBladesScript>().eGB = egb;
        // Parenting to the enemy makes the blade follow it, and the script gets the same enemy
        // reference.
        blade.transform.parent = egb.transform;
    } //////////
    public virtual void DoSpectralBladesProc(EnemyGeneralBehaviour hitEGB)
    {
        float range = globalGameControls.spectralBladesRadius;
        // Searches the enemy layers within spectralBladesRadius of the player, not of the enemy
        // that was hit.
        var hitColliders = Physics.OverlapSphere(player.transform.position, range, nmesLayerMask);
        EnemyColliderScript escOut = null;
        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (hitColliders[i].GetComponent<EnemyColliderScript>())
            {
                escOut = hitColliders[i].GetComponent<EnemyColliderScript>();
                // Skips the enemy that triggered the proc and any head collider. Each other
                // collider that has an EnemyColliderScript makes the enemy call GivePlayerLocation
                // and gets one blade.
                if (escOut.enemyGeneralBehaviour != hitEGB && !escOut.head)
                {
                    escOut.enemyGeneralBehaviour.GivePlayerLocation();
                    SpawnSpectralBlade(escOut.enemyGeneralBehaviour,
                        escOut.enemyGeneralBehaviour.gameObject.transform.position);
                }
            }
        }
    } //////////
    public virtual DmgData GetSpectralBladeDmg()
    {
        // Starts from the current melee damage and sets the first damage type to 0.
        DmgData data = GetMeleeDmg();
        data.type[0] = 0;
        for (int i = 0; i < data.dmg.Length; i++)
            data.dmg[i] = data.dmg[i] * skillArrays.trees[5].skills[0].stages[1].GetValue(activeCharacter.skills[5].y[0], 0);
        data.knockback = 0;
        return data;
    } //////////
    public virtual void DoChanceOnHitProcsMelee(EnemyGeneralBehaviour eGB)
    {
        // Proc chance is the stage-0 value at the current skill level. For example, a value of
        // 0.15 triggers on about 15% of melee hits.
        if (activeCharacter.skills[5].y[0] > 0 && Random.value <
            skillArrays.trees[5].skills[0].stages[0].GetValue(activeCharacter.skills[5].y[0], 0))
            DoSpectralBladesProc(eGB);
    } //////////
    public virtual void DoShrineBonus(int shrineType)
    {
        switch (shrineType)
        {
            // 0 restores full HP, 1 restores full MP, 2 grants invulnerability and 3 gives XP. Any
            // other value does nothing.
            case 0:
                AddHP(GetMaxHP(), true);
                break;
            case 1:
                AddMP(GetMaxMP(), true, true);
                break;
            case 2:
                StartCoroutine(StartInvul(globalGameControls.shrineInvulDuration));
                messageText.SpawnNoticeText("INVULNERABILITY GAINED.", 20);
                break;
            case 3:
                // XP is the player-level curve evaluated at baseQuestXP, rounded to an int and
                // shown at the screen centre.
                int questXP = Mathf.RoundToInt(
                    globalGameControls.GetCurveForPlayerLevel((int) globalGameControls.baseQuestXP));
                AddXP(questXP);
                messageText.SpawnRisingText(new Vector2(Screen.width / 2, Screen.height / 2),
                    "+" + questXP + " XP", 7, false, 80);
                break;
        }
    } //////////
    public virtual void AddBaseData(Item item, bool add)
    {
        int value = 0;
        if (add)
            value = 1;
        else value = -1;
        // Item types 1, 2, 3 and 16 are melee weapons.
        if (item.type == 1 || item.type == 2 || item.type == 3 || item.type == 16)
        {
            // Melee stats are added and subtracted symmetrically, but removing a weapon sets the
            // damage type back to 1 instead of restoring the previous type.
            activeCharacter.baseMeleeSpd += (item.speed * value);
            if (add)
                activeCharacter.meleeDmgTyp = item.damageType;
            else
                activeCharacter.meleeDmgTyp = 1;
            activeCharacter.meleeDmgMax += (item.damageMax * value);
            activeCharacter.meleeDmgMin += (item.damageMin * value);
        }
        else if (item.type == 4)
        {
            if (add)
            {
                activeCharacter.baseRangedSpd += item.speed;
                activeCharacter.rangedDmgTyp = item.damageType;
                activeCharacter.rangedDmgMax += item.damageMax;
                activeCharacter.rangedDmgMin += item.damageMin;
                activeCharacter.rangedAcc += item.accuracy;
                activeCharacter.rangedRecoil += item.recoil;
                activeCharacter.rangedRecoilRecovery += item.recoilRecovery;
                activeCharacter.rangedManaCost += item.manaCost;
            }
            else
            {
                // Removing a ranged weapon zeroes every ranged stat and sets the damage type to
                // -1. Ranged stats therefore reflect at most the one added item.
                activeCharacter.baseRangedSpd = 0;
                activeCharacter.rangedDmgTyp = -1;
                activeCharacter.rangedDmgMax = 0;
                activeCharacter.rangedDmgMin = 0;
                activeCharacter.rangedAcc = 0;
                activeCharacter.rangedRecoil = 0;
                activeCharacter.rangedRecoilRecovery = 0;
                activeCharacter.rangedManaCost = 0;
            }
        }
        // Fire and ice damage each grant one level of tree-4 skills 0 and 1. Removal takes the
        // level back.
        if (item.fireDamageMin > 0)
            AddSkill(new Vector3(4, 0, 1), add);
        if (item.iceDamageMin > 0)
            AddSkill(new Vector3(4, 1, 1), add);

        // Elemental melee damage is applied for every item type, not only for weapons.
        activeCharacter.meleeDmgFireMin += (item.fireDamageMin * value);
        activeCharacter.meleeDmgFireMax += (item.fireDamageMax * value);
        activeCharacter.meleeDmgIceMin += (item.iceDamageMin * value);
        activeCharacter.meleeDmgIceMax += (item.iceDamageMax * value);
        // Proc chances are clamped into the range 0 to 1.
        activeCharacter.meleeDmgFireProcChance =
            Mathf.Clamp01(activeCharacter.meleeDmgFireProcChance + item.fireDamageProcChance * value);
        activeCharacter.meleeDmgIceProcChance =
            Mathf.Clamp01(activeCharacter.meleeDmgIceProcChance + item.iceDamageProcChance * value);
    }

    public virtual void AddItemData(Item item)
    {
        int intCounter = 0;
        // item.modifiers must not be null, because it is iterated without a check. Special
        // modifiers and base data follow, and skill grants come last.
        for (int i = 0; i < item.modifiers.Length; i++) AddModifier(item.modifiers[i], true);
        AddSpecialModifiers(item.specialModifiers, true);
        AddBaseData(item, true);
        if (item.skills != null)
        {
            intCounter = 0;
            // Each entry of item.skills is cast to Vector3 and passed to AddSkill.
            for (intCounter = 0; intCounter < item.skills.length; intCounter++)
            {
                AddSkill((Vector3) item.skills[intCounter], true);
            }
        }
    }

    //------------------------------
    public virtual void SubtractItemData(Item item)
    {
        // Mirror of AddItemData with add set to false. Afterwards it also refreshes the HP and MP
        // displays, which AddItemData does not.
        int intCounter = 0;
        for (int i = 0; i < item.modifiers.Length; i++) AddModifier(item.modifiers[i], false);
        AddSpecialModifiers(item.specialModifiers, false);
        AddBaseData(item, false);
        if (item.skills != null)
        {
            intCounter = 0;
            for (intCounter = 0; intCounter < item.skills.length; intCounter++)
            {
                AddSkill((Vector3) item.skills[intCounter], false);
            }
        }
        UpdateHPGraphics();
        UpdateMPGraphics();
    }

    //--------------------------------
    public virtual void ApplyCharacterGraphics()
    {
        int head = activeCharacter.head;
        // Out-of-range head and colour indexes are clamped to the race's last entry.
        if (head >= activeCharacter.race.texHeads.Length) head = activeCharacter.race.texHeads.Length - 1;
        int colorIndex = activeCharacter.colorIndex;
        if (colorIndex >= activeCharacter.race.colors.Length) colorIndex = activeCharacter.race.colors.Length - 1;
        // Each of the five body parts gets its base material first. The _Diffuse texture,
        // _ColorAlpha texture and _Color tint are then set on that material instance.
        spriteHead.GetComponent<Renderer>().material = matHead;
        spriteHead.GetComponent<Renderer>().material.SetTexture("_Diffuse",
            activeCharacter.race.texHeads[head].tex);
        spriteHead.GetComponent<Renderer>().material.SetTexture("_ColorAlpha",
            activeCharacter.race.texHeads[head].texColorAlpha);
        spriteHead.GetComponent<Renderer>().material.SetColor("_Color",
            activeCharacter.race.colors[colorIndex]);
        spriteBody.GetComponent<Renderer>().material = matBody;
        spriteBody.GetComponent<Renderer>().material.SetTexture("_Diffuse",
            activeCharacter.race.texBody);
        spriteBody.GetComponent<Renderer>().material.SetTexture("_ColorAlpha",
            activeCharacter.race.texBodyColorAlpha);
        spriteBody.GetComponent<Renderer>().material.SetColor("_Color",
            activeCharacter.race.colors[colorIndex]);
        spriteUprArm.GetComponent<Renderer>().material = matUprArm;
        spriteUprArm.GetComponent<Renderer>().material.SetTexture("_Diffuse",
            activeCharacter.race.texUpperArm);
        spriteUprArm.GetComponent<Renderer>().material.SetTexture("_ColorAlpha",
            activeCharacter.race.texUpperArmColorAlpha);
        spriteUprArm.GetComponent<Renderer>().material.SetColor("_Color",
            activeCharacter.race.colors[colorIndex]);
        spriteForearm.GetComponent<Renderer>().material = matForearm;
        spriteForearm.GetComponent<Renderer>().material.SetTexture("_Diffuse",
            activeCharacter.race.texForearm);
        spriteForearm.GetComponent<Renderer>().material.SetTexture("_ColorAlpha",
            activeCharacter.race.texForearmColorAlpha);
        spriteForearm.GetComponent<Renderer>().material.SetColor("_Color",
            activeCharacter.race.colors[colorIndex]);
        spriteHand.GetComponent<Renderer>().material = matHand;
        spriteHand.GetComponent<Renderer>().material.SetTexture("_Diffuse",
            activeCharacter.race.texHand);
        spriteHand.GetComponent<Renderer>().material.SetTexture("_ColorAlpha",
            activeCharacter.race.texHandColorAlpha);
        spriteHand.GetComponent<Renderer>().material.SetColor("_Color",
            activeCharacter.race.colors[colorIndex]);
    }

    //-------------------------
    public virtual void SetStamina(float amount)
    {
        // Runs one UpdateStamina step right away, so the new amount can gain one frame of
        // regeneration before it is displayed.
        activeCharacter.stam = amount;
        UpdateStamina();
    }

    //------------------------
    public virtual void UpdateStamina()
    {
        if (activeCharacter.stam < globalGameControls.maxStamina)
        {
            // While parrying, regeneration is scaled by GetParryStamPenalty and the red indicator
            // is shown.
            if (ArmMove.parrying)
            {
                activeCharacter.stam += activeMeleeSpeed * GetParryStamPenalty() * Time.deltaTime;
                staminaGraphics.SetRedActive(true);
            }
            else
            {
                // Refills at the rate latched in activeMeleeSpeed, so a full bar takes maxStamina
                // / activeMeleeSpeed seconds.
                activeCharacter.stam += activeMeleeSpeed * Time.deltaTime;
                staminaGraphics.SetRedActive(false);
            }
        }
        else
        {
            // At or above the maximum, stamina is held at maxStamina. A step that overshoots is
            // trimmed on the next call.
            activeCharacter.stam = globalGameControls.maxStamina;
            staminaGraphics.SetRedActive(false);
        }
        UpdateStaminaGraphics();
    }

    //--------------------------
    public virtual float GetSimpleMeleeSpeedMulti()
    {
        float multi = 1;
        int slotType = (int)inventory.meleeWeaponSlotType;

        // Slot type 1 gets 1.5× before the general melee speed multiplier is applied.
        if (slotType == 1) multi = 1.5f;
        multi *= GetMeleeSpeedMulti();
        return multi;
    }

    //-----------------------------
    public virtual float GetMeleeSpeedInSeconds()
    {
        // With simple attacks the swing time comes from armMove. Otherwise it is the time to
        // refill the stamina bar. For example, max 100 at speed 50 gives 2 s.
        if (globalGameControls.simpleAttacks) return armMove.GetSSRuntimeSecondsTotal(-1);
        return globalGameControls.maxStamina / GetMeleeSpeed();
    }

    //-----------------------
    public virtual string GetMeleeSpeedInWord()
    {
        string output = "N/A";

        int slotType = (int)inventory.meleeWeaponSlotType;
        // Labels the equipped melee slot type. Any unlisted type stays "N/A".
        if (slotType == 1) output = "Very Fast";
        else if (slotType == 2) output = "Medium";
        else if (slotType == 3) output = "Slow";
        else if (slotType == 16) output = "Fast";

        return output;
    }

    //-----------------------
    public virtual string GetMeleeSpeedInWordForType(int type)
    {
        string output = "N/A";

        int typeValue = type;
        // Accepts the same four speeds as the slot version, plus the codes 20, 22, 23 and 11 as
        // alternates.
        if (typeValue == 1 || typeValue == 20) output = "Very Fast";
        else if (typeValue == 2 || typeValue == 22) output = "Medium";
        else if (typeValue == 3 || typeValue == 23) output = "Slow";
        else if (typeValue == 16 || typeValue == 11) output = "Fast";

        return output;
    }

    //------------------
    public virtual int GetMeleeTypeIsFaster(int type, int than)
    {
        // Only 16 is remapped for `than` (to 1.5). Other values are compared as given.
        float typeValue = (float)than;
        float t = (float)type;
        if (typeValue == 16) typeValue = 1.5f;
        int weaponType = type;
        // Ranks type as 1, 1.5, 2 or 3, where smaller is faster. The result is 1 if type is
        // faster, 0 if equal and -1 if slower. For example, type 16 against than 2 compares 1.5
        // with 2 and returns 1.
        if (weaponType == 1 || weaponType == 20) t = 1;
        else if (weaponType == 2 || weaponType == 22) t = 2;
        else if (weaponType == 3 || weaponType == 23) t = 3;
        else if (weaponType == 16 || weaponType == 11) t = 1.5f;
        if (t < typeValue) return 1;
        else if (t == typeValue) return 0;
        else return -1;
    }

    //-----------------------
    public virtual float GetBasicMeleeDmgMulti()
    {
        // This lookup and the two below index their per-weapon tables through
        // armMove.ItemTypeToIndex for the equipped slot type.
        return globalGameControls.basicMeleeDmgMultiByType[
            armMove.ItemTypeToIndex(inventory.meleeWeaponSlotType)];
    }

    //-------------------
    public virtual float GetLightSwingDmgMulti()
    {
        return globalGameControls.lightSwingDmgMultis[
            armMove.ItemTypeToIndex(inventory.meleeWeaponSlotType)];
    }

    //------------------------
    public virtual float GetLightSwingKnockbackMulti()
    {
        return globalGameControls.lightSwingKnockbackMultis[
            armMove.ItemTypeToIndex(inventory.meleeWeaponSlotType)];
    }

    //-------------------------
    public virtual float GetSSSpeedMulti()
    {
        float multi = 1;
        // Same as GetMeleeSpeedMulti but without playerFreezeAttackSpeedMulti. For example,
        // meleeSpd 0.2 and a skill stage of 0.1 give 1.2 × 1.1 = 1.32.
        multi = 1 + activeCharacter.meleeSpd;
        if ((int)inventory.meleeWeaponSlotType == 16 || (int)inventory.meleeWeaponSlotType == 1)
        {
            if (activeCharacter.skills[0].y[2] > 0) multi *= 
                    1 + skillArrays.trees[0].skills[2].stages[0].GetValue(activeCharacter.skills[0].y[2], 0);
        }
        if (activeCharacter.raceIndex == 5 && activeCharacter.racialSkillIndex == 0) multi *= 1 + races[5].skills[0].stages[0].GetValue(1, 0);
        return multi; 
    }

    /////////////
    public virtual void DrainStamina()
    {
        // Latches the current speed, so later speed changes do not affect the refill already under
        // way, then empties the bar.
        activeMeleeSpeed = GetMeleeSpeed();
        activeCharacter.stam = 0;
        UpdateStaminaGraphics();
    } //////

    //-----------------------
    public virtual float GetMeleeSpeed()
    {
        float value = (float) 0;
        // Base weapon speed times the full multiplier. For example, base 40 with a multiplier of
        // 1.25 gives 50.
        value = activeCharacter.baseMeleeSpd * GetMeleeSpeedMulti();
        return value;
    } //////
    public virtual float GetMeleeSpeedMulti()
    {
        float multi = 1;
        multi *= 1 + activeCharacter.meleeSpd;
        if ((int)inventory.meleeWeaponSlotType == 16 || (int)inventory.meleeWeaponSlotType == 1)
        {
            // The tree 0, skill 2 bonus applies only to slot types 16 and 1.
            if (activeCharacter.skills[0].y[2] > 0) multi *= 1 + skillArrays.trees[0].skills[2].stages[0].GetValue(activeCharacter.skills[0].y[2], 0);
        }
        if (activeCharacter.raceIndex == 5 && activeCharacter.racialSkillIndex == 0) multi *= 1 + races[5].skills[0].stages[0].GetValue(1, 0);
        // The freeze factor applies last, so a freeze scales every other bonus.
        multi *= playerFreezeAttackSpeedMulti;
        return multi;
    } //////////
    public virtual float GetMeleeCritMulti()
    {
        // Dex adds to the flat multiplier. Race 4 with racial skill 0 adds its stage value on top.
        float output = activeCharacter.meleeCritMultiplier + DexToCritMulti(activeCharacter.baseDex + activeCharacter.dex);
        if (activeCharacter.raceIndex == 4 && activeCharacter.racialSkillIndex == 0)
        {
            output += activeCharacter.race.skills[0].stages[0].GetValue(1, 0);
        }
        return output;
    } //////////
    public virtual float GetRangedCritMulti()
    {
        // Uses the same dex bonus as melee, with no racial bonus.
        float output = activeCharacter.rangedCritMultiplier + DexToCritMulti(activeCharacter.baseDex + activeCharacter.dex);

        return output;
    } //////////
    public virtual void UpdateStaminaGraphics()
    {
        // Pushes the current stamina to the display without changing it.
        staminaGraphics.SetStamina(activeCharacter.stam);
    }
}
