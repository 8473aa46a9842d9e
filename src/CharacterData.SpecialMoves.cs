/*
 * Computes damage, force and multiplier values for ranged elements, the three melee special moves
 * and combos, and drives their cooldown bars. Most members use the Boo and UnityScript
 * RuntimeServices and UnityRuntimeServices helpers. These look up trees[t].skills[s].stages[n] on
 * skillArrays and invoke GetValue, or read minSkillLevel and cooldown, by name at runtime, so a
 * misspelt member fails only when its line runs. Each cooldown works as a pair: a Set method loads
 * the full cooldown and shows an empty bar, Update counts it down, and the matching display method
 * fills the bar.
 */
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System;
using System.Runtime.CompilerServices;
using Object = UnityEngine.Object;
using Array = System.Array;

public partial class CharacterData : UnityEngine.MonoBehaviour
{
    public virtual float GetBurnDmg()
    {
        // The first element of GetRangedDmg is tripled, then scaled by 1 plus tree 1 skill 6 stage
        // 1 (column 1). For example, 10 damage with a value of 0.5 gives 30 * 1.5 = 45.
        float burnDmg = (RuntimeServices.UnboxSingle(GetRangedDmg().dmg[0])) * 3;
        burnDmg = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", burnDmg, RuntimeServices.InvokeBinaryOperator("op_Addition", 1, UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{1}), "skills", new object[]{6}), "stages", new object[]{1}), "GetValue", new object[]{activeCharacter.skills[1].y[6], 1}, typeof(UnityEngine.MonoBehaviour)))));
        return burnDmg;
    }
    public virtual float GetBurnDmgMelee()
    {
        float d;
        // new float() is 0, so d ends up holding just the roll between the weapon's fire minimum
        // and maximum.
        d = new float();
        d += UnityEngine.Random.Range(UnityBuiltins.parseFloat(activeCharacter.meleeDmgFireMin), UnityBuiltins.parseFloat(activeCharacter.meleeDmgFireMax));
        // Stage 2 boosts the roll only once the skill level reaches that stage's minSkillLevel.
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", activeCharacter.skills[1].y[6], UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{1}), "skills", new object[]{6}), "stages", new object[]{2}), "minSkillLevel"))))
            d = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", d, RuntimeServices.InvokeBinaryOperator("op_Addition", 1, UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{1}), "skills", new object[]{6}), "stages", new object[]{2}), "GetValue", new object[]{activeCharacter.skills[1].y[6], 0}, typeof(UnityEngine.MonoBehaviour)))));
        // After the stage 2 boost, the same tripling and stage 1 scaling as GetBurnDmg apply.
        d *= 3;
        d = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", d, RuntimeServices.InvokeBinaryOperator("op_Addition", 1, UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{1}), "skills", new object[]{6}), "stages", new object[]{1}), "GetValue", new object[]{activeCharacter.skills[1].y[6], 1}, typeof(UnityEngine.MonoBehaviour)))));
        return d;
    }
    public virtual float GetBurnDmgFirewalk()
    {
        // The base is tripled before the level curve, and the int cast truncates it: 2.5 * 3 = 7.5
        // becomes 7.
        float burnDmg = globalGameControls.GetCurveForPlayerLevel((int)(globalGameControls.baseFirewalkDmg * 3));
        burnDmg = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", burnDmg, RuntimeServices.InvokeBinaryOperator("op_Addition", 1, UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{1}), "skills", new object[]{6}), "stages", new object[]{1}), "GetValue", new object[]{activeCharacter.skills[1].y[6], 1}, typeof(UnityEngine.MonoBehaviour)))));
        return burnDmg;
    }
    public virtual float GetBurnDmgLava()
    {
        // Lava uses the same truncation and stage 1 scaling, starting from the enemy lava base.
        float burnDmg = globalGameControls.GetCurveForPlayerLevel((int)(globalGameControls.baseNMELavaDmg * 3));
        burnDmg = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", burnDmg, RuntimeServices.InvokeBinaryOperator("op_Addition", 1, UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{1}), "skills", new object[]{6}), "stages", new object[]{1}), "GetValue", new object[]{activeCharacter.skills[1].y[6], 1}, typeof(UnityEngine.MonoBehaviour)))));
        return burnDmg;
    }
    public virtual float GetBurnDuration()
    {
        return globalGameControls.fireProcDuration;
    }
    public virtual float GetKineticBlastForce()
    {
        float d;
        d = new float();
        d = globalGameControls.kineticBlastBaseForce;
        // Tree 1 skill 3 adds its stage 0 value (column 1) as a proportional bonus, so a base of
        // 100 with 0.4 gives 140.
        if (activeCharacter.skills[1].y[3] > 0)
            d = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", d, RuntimeServices.InvokeBinaryOperator("op_Addition", 1, UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{1}), "skills", new object[]{3}), "stages", new object[]{0}), "GetValue", new object[]{activeCharacter.skills[1].y[3], 1}, typeof(UnityEngine.MonoBehaviour)))));
        return d;
    }
    public virtual float GetKineticBlastRange()
    {
        float d;
        d = new float();
        d = globalGameControls.kineticBlastBaseRange;
        return d;
    }
    public virtual float GetMaxGrabWeight()
    {
        float d;
        d = new float();
        // Only ranged type 1 can grab; any other type returns -1.
        if (activeCharacter.rangedDmgTyp == 1)
        {
            d = globalGameControls.kineticGrabBaseMaxWeight;
            // The same skill as the blast force scales this value, but from column 0, so a base of
            // 50 with 0.2 gives 60.
            if (activeCharacter.skills[1].y[3] > 0)
                d = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", d, RuntimeServices.InvokeBinaryOperator("op_Addition", 1, UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{1}), "skills", new object[]{3}), "stages", new object[]{0}), "GetValue", new object[]{activeCharacter.skills[1].y[3], 0}, typeof(UnityEngine.MonoBehaviour)))));
        }
        else
            d = -1;
        return d;
    }
    public virtual int GetChainLightningJumps()
    {
        int d = 1;
        // One jump is always given. The rounded stage 1 value is added once the skill level
        // reaches that stage's minSkillLevel, so 1.6 gives 1 + 2 = 3.
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", activeCharacter.skills[1].y[4], UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{1}), "skills", new object[]{4}), "stages", new object[]{1}), "minSkillLevel"))))
            d += UnityEngine.Mathf.RoundToInt(RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{1}), "skills", new object[]{4}), "stages", new object[]{1}), "GetValue", new object[]{activeCharacter.skills[1].y[4], 0}, typeof(UnityEngine.MonoBehaviour))));
        return d;
    }
    public virtual float GetChainLightningChance()
    {
        float d = 0;
        // With no points in tree 1 skill 4, the chance stays 0.
        if (activeCharacter.skills[1].y[4] > 0)
            d = RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{1}), "skills", new object[]{4}), "stages", new object[]{0}), "GetValue", new object[]{activeCharacter.skills[1].y[4], 0}, typeof(UnityEngine.MonoBehaviour)));
        return d;
    }
    public virtual float GetChainLightningRange()
    {
        return globalGameControls.chainLightningBaseRange;
    }
    public virtual float GetChainLightningDmgAmount()
    {
        // Damage comes from stage 0, column 1, of the same skill that sets the chance.
        return (float)(RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{1}), "skills", new object[]{4}), "stages", new object[]{0}), "GetValue", new object[]{activeCharacter.skills[1].y[4], 1}, typeof(UnityEngine.MonoBehaviour))));
    }
    public virtual float GetLuck()
    {
        float d;
        d = new float();
        d = 1;
        return d;
    }
    public virtual float GetPushForce()
    {
        float d;
        d = new float();
        // For example, a physics force of 5 with str 12 and baseStr 8 gives 5 + 20 / 10 = 7.
        d = globalGameControls.playerPhysicsForce + (activeCharacter.str + activeCharacter.baseStr) / 10;
        return d;
    }
    public virtual float GetSheatheSpeed()
    {
        return (float)(globalGameControls.baseSheatheSpeed);
    }
    public virtual float GetMovementSpeedMulti()
    {
        float d = 1;
        // The bonus needs a skill level above 1, not just above 0, and adds tree 0 skill 0 stage 1
        // to a base of 1.
        if (activeCharacter.skills[0].y[0] > 1)
            d = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", d, UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{0}), "skills", new object[]{0}), "stages", new object[]{1}), "GetValue", new object[]{activeCharacter.skills[0].y[0], 0}, typeof(UnityEngine.MonoBehaviour))));
        return d;
    }
    public virtual bool CanSprintWhileLockedOn()
    {
        return activeCharacter.skills[0].y[0] > 0;
    }
    public virtual bool CanSackSmack()
    {
        // The move is ready only at exactly 0, which Update guarantees by snapping small
        // remainders to 0.
        return sackSmackCooldown == 0;
    }
    public virtual void SetSackSmackCooldown()
    {
        // The full cooldown is read from tree 0 skill 7, and bar 0 is shown empty; Update then
        // ticks the cooldown down.
        sackSmackCooldown = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{0}), "skills", new object[]{7}), "cooldown"));
        UnityRuntimeServices.Invoke(cooldownGraphics, "SetBar", new object[]{0, 0}, typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(cooldownGraphics, "AppearDisappear", new object[]{0}, typeof(UnityEngine.MonoBehaviour));
    }
    public virtual void UpdateCooldownDisplaySM()
    {
        // The fill is 1 minus remaining over total, so 2 s left of 8 gives 0.75.
        float d = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", 1, RuntimeServices.InvokeBinaryOperator("op_Division", sackSmackCooldown, UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{0}), "skills", new object[]{7}), "cooldown"))));
        UnityRuntimeServices.Invoke(cooldownGraphics, "SetBar", new object[]{0, d}, typeof(UnityEngine.MonoBehaviour));
    }
    /// <summary>
    /// Counts occupied inventory cells: each item whose position.z is -1 adds the width times
    /// height of its inventoryDimensions. A 2x3 item and a 1x1 item give 7. GetSackSmackDmg uses
    /// the count from the last call.
    /// </summary>
    public virtual void SetInventoryEncumbrance()
    {
        inventorySlotsInUse = 0;
        {
            int _ = 0;
            while (_ < arrays.inventoryItems.length)
            {
                if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[_], "position"), "z"), -1))
                    inventorySlotsInUse = RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", inventorySlotsInUse, RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[_], "item"), "inventoryDimensions"), "x"), UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arrays.inventoryItems[_], "item"), "inventoryDimensions"), "y"))));
                _++;
            }
        }
    }
    public virtual DmgData GetSackSmackDmg()
    {
        // Builds a one-element hit of type 1 whose damage and knockback start at 0 when the skill
        // has no points.
        DmgData dmgData;
        dmgData = new DmgData();
        dmgData.dmg = new float[1];
        dmgData.crit = new bool[1];
        dmgData.type = new int[1];
        dmgData.type[0] = 1;
        dmgData.dmg[0] = 0;
        if (activeCharacter.skills[0].y[7] > 0)
        {
            // Damage is slots in use times tree 0 skill 7 stage 0. Knockback is the inventory's
            // fill fraction times stage 2. With 10 of 40 slots and values 3 and 8, this gives 30
            // damage and 2 knockback.
            dmgData.dmg[0] = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", inventorySlotsInUse, UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{0}), "skills", new object[]{7}), "stages", new object[]{0}), "GetValue", new object[]{activeCharacter.skills[0].y[7], 0}, typeof(UnityEngine.MonoBehaviour))));
            dmgData.knockback = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityBuiltins.parseFloat(inventorySlotsInUse) / UnityBuiltins.parseFloat(globalGameControls.inventorySlotAmount), UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{0}), "skills", new object[]{7}), "stages", new object[]{2}), "GetValue", new object[]{activeCharacter.skills[0].y[7], 0}, typeof(UnityEngine.MonoBehaviour))));
        }
        else
            dmgData.knockback = 0;
        // The hit is a crit when the roll is at or below melee plus base crit chance, and a crit
        // multiplies the damage by meleeCritMultiplier.
        if (!(UnityEngine.Random.value > activeCharacter.meleeCritChance + activeCharacter.baseCritChance))
        {
            dmgData.crit[0] = true;
            dmgData.dmg[0] = dmgData.dmg[0] * activeCharacter.meleeCritMultiplier;
        }
        else
            dmgData.crit[0] = false;
        // The stage 1 knockback is read at level 1 and added even when the skill has no points.
        dmgData.knockback = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", dmgData.knockback, UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{0}), "skills", new object[]{7}), "stages", new object[]{1}), "GetValue", new object[]{1, 0}, typeof(UnityEngine.MonoBehaviour))));
        return dmgData;
    }
    public virtual bool CanLunge()
    {
        return activeCharacter.skills[0].y[9] > 0 && lungeCooldown == 0;
    }
    public virtual bool CanSuperlunge()
    {
        return activeCharacter.skills[0].y[9] > 0 && lungeCooldown == 0;
    }
    public virtual float GetSuperlungeChargeTime()
    {
        // The charge time scales with the multiplier for armMove's GetWTIndex weapon type, so a
        // multiplier of 1.5 turns 1 s into 1.5 s.
        return (float)(globalGameControls.baseSuperlungeChargeTime * globalGameControls.basicMeleeDmgMultiByType[RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(armMove, "GetWTIndex", new object[0], typeof(UnityEngine.MonoBehaviour)))]);
    }
    public virtual float GetWhirlwindChargeTime()
    {
        return (float)(globalGameControls.baseWhirlwindChargeTime * globalGameControls.basicMeleeDmgMultiByType[RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(armMove, "GetWTIndex", new object[0], typeof(UnityEngine.MonoBehaviour)))]);
    }
    public virtual void SetLungeCooldown()
    {
        // The lunge cooldown comes from tree 0 skill 9 and drives bar 1.
        lungeCooldown = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{0}), "skills", new object[]{9}), "cooldown"));
        UnityRuntimeServices.Invoke(cooldownGraphics, "SetBar", new object[]{1, 0}, typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(cooldownGraphics, "AppearDisappear", new object[]{1}, typeof(UnityEngine.MonoBehaviour));
    }
    public virtual void UpdateCooldownDisplayL()
    {
        // The fill follows the same 1 minus remaining-fraction rule as the other bars, for bar 1.
        float cooldownFill = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", 1, RuntimeServices.InvokeBinaryOperator("op_Division", lungeCooldown, UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{0}), "skills", new object[]{9}), "cooldown"))));
        UnityRuntimeServices.Invoke(cooldownGraphics, "SetBar", new object[]{1, cooldownFill}, typeof(UnityEngine.MonoBehaviour));
    }
    public virtual void UpdateAllCooldownDisplays()
    {
        // Refreshes all three bars and sends AppearDisappear for bars 0, 1 and 2. It also starts
        // the stamina bar's StartDisappear, deactivates the inventory and lowers the pause menu.
        UpdateCooldownDisplayL();
        UnityRuntimeServices.Invoke(cooldownGraphics, "AppearDisappear", new object[]{((object)(0))}, typeof(UnityEngine.MonoBehaviour));
        UpdateCooldownDisplayWW();
        UnityRuntimeServices.Invoke(cooldownGraphics, "AppearDisappear", new object[]{((object)(1))}, typeof(UnityEngine.MonoBehaviour));
        UpdateCooldownDisplaySM();
        UnityRuntimeServices.Invoke(cooldownGraphics, "AppearDisappear", new object[]{((object)(2))}, typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(staminaGraphics, "StartDisappear", new object[0], typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(keyboardInterface, "DeactivateInventory", new object[0], typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(keyboardInterface, "LowerPauseMenu", new object[]{((object)(true))}, typeof(UnityEngine.MonoBehaviour));
    }
    public virtual DmgData GetLungeDmg()
    {
        // Scales the DmgData returned by GetMeleeDmg element by element, by 1 plus tree 0 skill 9
        // stage 0. For example, [20, 5] with 0.5 becomes [30, 7.5].
        DmgData fatDickBuddhaPunch = GetMeleeDmg();
        {
            int _ = 0;
            while (_ < Extensions.get_length((Array)fatDickBuddhaPunch.dmg))
            {
                fatDickBuddhaPunch.dmg[_] = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", fatDickBuddhaPunch.dmg[_], RuntimeServices.InvokeBinaryOperator("op_Addition", 1, UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{0}), "skills", new object[]{9}), "stages", new object[]{0}), "GetValue", new object[]{activeCharacter.skills[0].y[9], 0}, typeof(UnityEngine.MonoBehaviour)))));
                _++;
            }
        }
        return fatDickBuddhaPunch;
    }
    public virtual bool CanWhirlwind()
    {
        return activeCharacter.skills[0].y[8] > 0 && whirlwindCooldown == 0;
    }
    public virtual void SetWhirlwindCooldown()
    {
        // The whirlwind cooldown comes from tree 0 skill 8 and drives bar 2.
        whirlwindCooldown = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{0}), "skills", new object[]{8}), "cooldown"));
        UnityRuntimeServices.Invoke(cooldownGraphics, "SetBar", new object[]{2, 0}, typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(cooldownGraphics, "AppearDisappear", new object[]{2}, typeof(UnityEngine.MonoBehaviour));
    }
    public virtual void UpdateCooldownDisplayWW()
    {
        float d = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", 1, RuntimeServices.InvokeBinaryOperator("op_Division", whirlwindCooldown, UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{0}), "skills", new object[]{8}), "cooldown"))));
        UnityRuntimeServices.Invoke(cooldownGraphics, "SetBar", new object[]{2, d}, typeof(UnityEngine.MonoBehaviour));
    }
    public virtual DmgData GetWhirlwindDmg()
    {
        // Scales the melee damage the same way as GetLungeDmg, using tree 0 skill 8 stage 0.
        DmgData fatDickBuddhaPunch = GetMeleeDmg();
        {
            int _ = 0;
            while (_ < Extensions.get_length((Array)fatDickBuddhaPunch.dmg))
            {
                fatDickBuddhaPunch.dmg[_] = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", fatDickBuddhaPunch.dmg[_], RuntimeServices.InvokeBinaryOperator("op_Addition", 1, UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{0}), "skills", new object[]{8}), "stages", new object[]{0}), "GetValue", new object[]{activeCharacter.skills[0].y[8], 0}, typeof(UnityEngine.MonoBehaviour)))));
                _++;
            }
        }
        return fatDickBuddhaPunch;
    }
    public virtual float GetWhirlwindDmgMulti()
    {
        // Returns the raw stage value, without the 1 + added by GetWhirlwindDmg.
        return (float)(RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{0}), "skills", new object[]{8}), "stages", new object[]{0}), "GetValue", new object[]{activeCharacter.skills[0].y[8], 0}, typeof(UnityEngine.MonoBehaviour))));
    }
    public virtual float GetSuperlungedDmgMulti()
    {
        // Returns the raw tree 0 skill 9 stage 0 value, without the 1 + added by GetLungeDmg.
        return (float)(RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{0}), "skills", new object[]{9}), "stages", new object[]{0}), "GetValue", new object[]{activeCharacter.skills[0].y[9], 0}, typeof(UnityEngine.MonoBehaviour))));
    }
    public virtual float GetComboMultiXP()
    {
        // The multiplier grows linearly: a base XP of 0.1 at combo level 3 gives 1.3.
        return (float)(1 + globalGameControls.baseComboXP * comboLevel);
    }
    public virtual float GetComboMultiSPD()
    {
        // Grows by tree 0 skill 0 stage 0 per combo level, so 0.05 at level 4 gives 1.2.
        return (float)(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", 1, RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{0}), "skills", new object[]{0}), "stages", new object[]{0}), "GetValue", new object[]{activeCharacter.skills[0].y[0], 0}, typeof(UnityEngine.MonoBehaviour)), comboLevel))));
    }
    public virtual float GetComboMultiDMG()
    {
        // Uses the same per-level formula as GetComboMultiSPD; UpdateComboText shows this value.
        return (float)(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", 1, RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{0}), "skills", new object[]{0}), "stages", new object[]{0}), "GetValue", new object[]{activeCharacter.skills[0].y[0], 0}, typeof(UnityEngine.MonoBehaviour)), comboLevel))));
    }
    public virtual float GetComboTimeMulti()
    {
        float timeMulti = 1;
        // Stage 1 lowers the drain once the skill reaches its minSkillLevel. The result is then
        // multiplied by comboTimeSpeedMulti to the power of comboLevel, clamped to [0,
        // maxComboTimeSpeedMulti]. For example, 0.8 * 1.1^3 = 0.8 * 1.331, which is about 1.065
        // under a cap of 2.
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", activeCharacter.skills[0].y[0], UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{0}), "skills", new object[]{0}), "stages", new object[]{1}), "minSkillLevel"))))
            timeMulti = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", timeMulti, UnityRuntimeServices.Invoke(RuntimeServices.GetSlice(RuntimeServices.GetSlice(RuntimeServices.GetSlice(skillArrays, "trees", new object[]{0}), "skills", new object[]{0}), "stages", new object[]{1}), "GetValue", new object[]{activeCharacter.skills[0].y[0], 0}, typeof(UnityEngine.MonoBehaviour))));
        timeMulti *= ((float)(UnityEngine.Mathf.Clamp(UnityEngine.Mathf.Pow(globalGameControls.comboTimeSpeedMulti, (float)comboLevel), (float)0, globalGameControls.maxComboTimeSpeedMulti)));
        return timeMulti;
    }
    public virtual void UpdateComboDisplay()
    {
        // Sends the remaining fraction of the combo window along with the juice, so comboTime 1.5
        // of 3 gives 0.5.
        float but = comboTime / GetMaxComboTime();
        UnityRuntimeServices.Invoke(comboGraphics, "SetTime", new object[]{((object)(but))}, typeof(UnityEngine.MonoBehaviour));
        UnityRuntimeServices.Invoke(comboGraphics, "SetJuice", new object[]{((object)(comboJuiceAmount))}, typeof(UnityEngine.MonoBehaviour));
    }
}
