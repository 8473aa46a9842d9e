/*
 * Computes the ranged and spell combat numbers for the active character: damage rolls with crits,
 * per-damage-type skill bonuses and combo scaling, bow and aim values, thorns retaliation, and
 * icicle, freeze, fireball and burn parameters. Most getters return fixed tuning values from
 * globalGameControls or stats on activeCharacter. The skill-dependent ones read a level from
 * activeCharacter.skills and pass it to the matching tree, skill and stage entry of skillArrays.
 * That lookup goes through dynamic, so a bad index fails only at runtime. GetRangedDmg and
 * GetMagicDmgMulti apply the same damage-type bonus table, so a change to one should be mirrored
 * in the other.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class CharacterData : MonoBehaviour
{
    //MISC
    public virtual DmgData GetRangedDmg()
    {
        // Builds a single-hit DmgData whose arrays have length one, so the type bonus and the
        // combo loop below only ever touch index 0.
        var d = new DmgData();
        d.dmg = new float[1];
        d.type = new int[1];
        d.crit = new bool[1];

        // The base damage is a float roll between the ranged minimum and maximum.
        d.dmg[0] = UnityEngine.Random.Range(GetRangedDmgMin(), GetRangedDmgMax());
        // The crit chance is the sum of the ranged, base and dexterity-derived chances, compared
        // against a roll from 0 to 1. For example, 0.1 + 0.05 + 0.05 = 0.2, so a roll of 0.15
        // crits and a roll of 0.3 does not. A sum of 1 or more crits every time.
        if (UnityEngine.Random.Range((float)0, (float)1) <= activeCharacter.rangedCritChance + activeCharacter.baseCritChance + DexToCrit(activeCharacter.baseDex + activeCharacter.dex))
        {
            d.crit[0] = true;
            // The crit multiplier is applied before the type bonus, so that bonus also scales the
            // crit.
            d.dmg[0] = d.dmg[0] * GetRangedCritMulti();
        }
        else
            d.crit[0] = false;

        d.type[0] = activeCharacter.rangedDmgTyp;
        d.knockback = activeCharacter.rangedKnockback;

        // Each listed damage type maps to one skill in tree 1 and applies its bonus only once that
        // skill's level reaches the stage's minSkillLevel. For example, a GetValue of 0.25 turns
        // 10 damage into 12.5. Type 3 reads stage 2 of skill 6, while the others read stage 1.
        // Type 4 and any unlisted type get no bonus.
        switch (d.type[0])
        {
            case 0:
                if (activeCharacter.skills[1].y[1] >= ((dynamic)skillArrays).trees[1].skills[1].stages[1].minSkillLevel)
                {
                    d.dmg[0] = d.dmg[0] * (1 + ((dynamic)skillArrays).trees[1].skills[1].stages[1].GetValue(activeCharacter.skills[1].y[1], 0));
                }
                break;
            case 1:
                if (activeCharacter.skills[1].y[3] >= ((dynamic)skillArrays).trees[1].skills[3].stages[1].minSkillLevel)
                {
                    d.dmg[0] = d.dmg[0] * (1 + ((dynamic)skillArrays).trees[1].skills[3].stages[1].GetValue(activeCharacter.skills[1].y[3], 0));
                }
                break;
            case 2:
                if (activeCharacter.skills[1].y[2] >= ((dynamic)skillArrays).trees[1].skills[2].stages[1].minSkillLevel)
                {
                    d.dmg[0] = d.dmg[0] * (1 + ((dynamic)skillArrays).trees[1].skills[2].stages[1].GetValue(activeCharacter.skills[1].y[2], 0));
                }
                break;
            case 3:
                if (activeCharacter.skills[1].y[6] >= ((dynamic)skillArrays).trees[1].skills[6].stages[2].minSkillLevel)
                {
                    d.dmg[0] = d.dmg[0] * (1 + ((dynamic)skillArrays).trees[1].skills[6].stages[2].GetValue(activeCharacter.skills[1].y[6], 0));
                }
                break;
            case 5:
                if (activeCharacter.skills[1].y[5] >= ((dynamic)skillArrays).trees[1].skills[5].stages[1].minSkillLevel)
                {
                    d.dmg[0] = d.dmg[0] * (1 + ((dynamic)skillArrays).trees[1].skills[5].stages[1].GetValue(activeCharacter.skills[1].y[5], 0));
                }
                break;
        }

        // The combo multiplier is applied last, and only when skills[0].y[0] is above zero.
        if (activeCharacter.skills[0].y[0] > 0)
        {
            for (int i = 0; i < d.dmg.Length; i++)
            {
                d.dmg[i] = d.dmg[i] * GetComboMultiDMG();
            }
        }
        return d;
    }

    /// <summary>
    /// Returns the same product of type bonus and combo multiplier that GetRangedDmg applies,
    /// without rolling damage or crit. Starting from 1, this gives the bare multiplier, for example
    /// 1.25 times the combo value.
    /// </summary>
    public virtual float GetMagicDmgMulti(int type)
    {
        float d = 1;

        switch (type)
        {
            case 0:
                if (activeCharacter.skills[1].y[1] >= ((dynamic)skillArrays).trees[1].skills[1].stages[1].minSkillLevel)
                {
                    d = d * (1 + ((dynamic)skillArrays).trees[1].skills[1].stages[1].GetValue(activeCharacter.skills[1].y[1], 0));
                }
                break;
            case 1:
                if (activeCharacter.skills[1].y[3] >= ((dynamic)skillArrays).trees[1].skills[3].stages[1].minSkillLevel)
                {
                    d = d * (1 + ((dynamic)skillArrays).trees[1].skills[3].stages[1].GetValue(activeCharacter.skills[1].y[3], 0));
                }
                break;
            case 2:
                if (activeCharacter.skills[1].y[2] >= ((dynamic)skillArrays).trees[1].skills[2].stages[1].minSkillLevel)
                {
                    d = d * (1 + ((dynamic)skillArrays).trees[1].skills[2].stages[1].GetValue(activeCharacter.skills[1].y[2], 0));
                }
                break;
            case 3:
                if (activeCharacter.skills[1].y[6] >= ((dynamic)skillArrays).trees[1].skills[6].stages[2].minSkillLevel)
                {
                    d = d * (1 + ((dynamic)skillArrays).trees[1].skills[6].stages[2].GetValue(activeCharacter.skills[1].y[6], 0));
                }
                break;
            case 5:
                if (activeCharacter.skills[1].y[5] >= ((dynamic)skillArrays).trees[1].skills[5].stages[1].minSkillLevel)
                {
                    d = d * (1 + ((dynamic)skillArrays).trees[1].skills[5].stages[1].GetValue(activeCharacter.skills[1].y[5], 0));
                }
                break;
        }
        if (activeCharacter.skills[0].y[0] > 0)
            d = d * GetComboMultiDMG();
        return d;
    }

    //BOW
    public virtual bool GetShotIsChargable()
    {
        // Only damage type 2 with skills[1].y[2] above zero allows a charged shot.
        return (activeCharacter.rangedDmgTyp == 2 && activeCharacter.skills[1].y[2] > 0);
    }

    public virtual int GetMaxChargeFrames()
    {
        return 200;
    }

    public virtual float GetZoomFOV()
    {
        // The int cast drops the fractional part of baseZoomFOV before it is returned as a float,
        // so 60.7 becomes 60.
        var d = (int)(globalGameControls.baseZoomFOV);
        return d;
    }

    public virtual float GetRecoilAmount()
    {
        var d = new float();

        d = activeCharacter.rangedRecoil;
        return d;
    }

    public virtual float GetRecoilRecovery()
    {
        var d = new float();

        d = activeCharacter.rangedRecoilRecovery;
        return d;
    }

    /// <summary>
    /// Accuracy is multiplied by stage 0 of skills 0 and 1 in tree 1 when their levels are above
    /// zero. For example, a base of 0.8 with values 0.1 and 0.05 gives 0.8 × 1.1 × 1.05 = 0.924.
    /// </summary>
    public virtual float GetAccuracy()
    {
        var d = new float();

        d = activeCharacter.rangedAcc;
        if (activeCharacter.skills[1].y[0] > 0)
            d = d * (1 + ((dynamic)skillArrays).trees[1].skills[0].stages[0].GetValue(activeCharacter.skills[1].y[0], 0));
        if (activeCharacter.skills[1].y[1] > 0)
            d = d * (1 + ((dynamic)skillArrays).trees[1].skills[1].stages[0].GetValue(activeCharacter.skills[1].y[1], 0));
        return d;
    }

    public virtual float GetRangedSpeed()
    {
        var d = new float();

        // rangedSpd acts as a fractional bonus, so 0.2 on a base of 2 gives 2.4.
        d = activeCharacter.baseRangedSpd * (1 + activeCharacter.rangedSpd);
        return d;
    }

    public virtual float GetPiercingProjectileSpeed()
    {
        var d = new float();

        d = globalGameControls.piercingProjectileBaseSpeed;
        return d;
    }

    //OTHER

    public virtual IEnumerator MaybeDoThornDamage(EnemyGeneralBehaviour eGB, float dmg)
    {
        // With no level in skills[5].y[2], there is neither damage nor effect.
        if (activeCharacter.skills[5].y[2] == 0)
            yield break;

        // The doingThornsFX flag is shared across overlapping calls. Only the call that finds it
        // false shows the effect, and about half a second later that call hides the effect and
        // clears the flag. Calls made during that window still deal damage but leave the effect
        // alone.
        var beenDoingThornsFX = doingThornsFX;
        doingThornsFX = true;
        if (!beenDoingThornsFX)
        {
            thornsFXGO.SetActive(true);
            thornsAnimat.SetTrigger("DoEet");
        }

        float dmgActual = dmg;

        // Thorn damage is a fraction of the incoming damage. For example, 20 × 0.3 = 6, and with
        // the tree 1 skill 1 bonus of 0.25 it becomes 7.5.
        dmgActual = dmgActual * ((dynamic)skillArrays).trees[5].skills[2].stages[0].GetValue(activeCharacter.skills[5].y[2], 0);

        if (activeCharacter.skills[1].y[1] >= ((dynamic)skillArrays).trees[1].skills[1].stages[1].minSkillLevel)
        {
            dmgActual = dmgActual * (1 + ((dynamic)skillArrays).trees[1].skills[1].stages[1].GetValue(activeCharacter.skills[1].y[1], 0));
        }

        eGB.TakeThornDmg(dmgActual);

        if (!beenDoingThornsFX)
        {
            float t = 0;
            // Waits frame by frame, adding Time.deltaTime, until at least 0.5 seconds have passed.
            while (t < 0.5f)
            {
                yield return new WaitForEndOfFrame();
                t += Time.deltaTime;
            }
            thornsFXGO.SetActive(false);
            doingThornsFX = false;
        }
    }

    //ARCANE
    public virtual float GetIcicleAmount()
    {
        // The int cast truncates icicleBaseAmount before it is returned as a float.
        var d = (int)(globalGameControls.icicleBaseAmount);
        return d;
    }

    public virtual float GetIcicleSpeed()
    {
        var d = new float();

        d = globalGameControls.icicleBaseSpeed;
        return d;
    }

    public virtual float GetIcicleTorque()
    {
        var d = new float();

        d = globalGameControls.icicleBaseTorque;
        return d;
    }

    public virtual float GetMaxIcicleSpread()
    {
        var d = new float();

        d = globalGameControls.icicleBaseSpread;
        return d;
    }

    public virtual float GetFreezeChance()
    {
        float d = 0;
        // The chance stays 0 until skills[1].y[5] is above zero. GetFreezeAmount and
        // GetFreezeDuration read columns 1 and 2 of the same stage without this check.
        if (activeCharacter.skills[1].y[5] > 0)
            d = (float)((dynamic)skillArrays).trees[1].skills[5].stages[0].GetValue(activeCharacter.skills[1].y[5], 0);
        return d;
    }

    public virtual float GetFreezeAmount()
    {
        return (float)((dynamic)skillArrays).trees[1].skills[5].stages[0].GetValue((activeCharacter.skills[1].y[5]), 1);
    }

    public virtual float GetFreezeDuration()
    {
        return (float)((dynamic)skillArrays).trees[1].skills[5].stages[0].GetValue((activeCharacter.skills[1].y[5]), 2);
    }

    public virtual float GetArcaneProjectileSpeed()
    {
        var d = new float();

        d = globalGameControls.arcaneProjectileBaseSpeed;
        return d;
    }

    //FIREBALL

    public virtual float GetFireballSpeed()
    {
        var d = new float();

        d = globalGameControls.fireballBaseSpeed;
        return d;
    }

    public virtual float GetFireballLifetime()
    {
        var d = new float();

        d = globalGameControls.fireballBaseLifetime;
        return d;
    }

    public virtual float GetFireballSplash()
    {
        var d = new float();

        d = globalGameControls.fireballBaseSplash;

        // Splash is scaled by column 1 of the same stage whose column 0 gives damage type 3 its
        // damage bonus. It is gated by the same minSkillLevel.
        if (activeCharacter.skills[1].y[6] >= ((dynamic)skillArrays).trees[1].skills[6].stages[2].minSkillLevel)
        {
            d = d * (1 + ((dynamic)skillArrays).trees[1].skills[6].stages[2].GetValue(activeCharacter.skills[1].y[6], 1));
        }

        return d;
    }

    public virtual bool CanAltFireball()
    {
        // The alternate fireball needs any level in skills[1].y[6] together with damage type 3.
        return (activeCharacter.skills[1].y[6] > 0 && activeCharacter.rangedDmgTyp == 3 );
    }

    public virtual float GetBurnChance()
    {
        float d = 0;

        if (activeCharacter.skills[1].y[6] > 0)
            d = (float)((dynamic)skillArrays).trees[1].skills[6].stages[1].GetValue(activeCharacter.skills[1].y[6], 0);

        return d;
    }
}
