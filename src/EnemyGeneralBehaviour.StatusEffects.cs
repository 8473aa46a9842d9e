/*
 * Runs the enemy's status effects: mage buffs and their removal, spell healing, lava, firewalk and
 * acid ground damage, burning, freezing, special damage types, knockbacks and the attack lunge.
 * Collaborators held as untyped fields are reached by name through CallOn, PropertyOf and
 * CoerceTo. Hazards have Start/Stop pairs: Start deals one hit through a coroutine and arms a
 * timer, Update repeats the hit while the timer is non-negative, and Stop sets the timer to -1.
 * Freeze, Unfreeze and SetOnFire set countdowns that Update advances. Damage paths share AddHP,
 * floating damage text and Die at zero HP.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

public partial class EnemyGeneralBehaviour : MonoBehaviour
{
    /// <summary>
    /// Calls a method by name on an untyped object through the UnityScript runtime. This is how
    /// worldFunctions, orcCombatBehaviour, characterData, globalGameControls, messageText and anim
    /// are used here, so a wrong method name fails only when the call runs.
    /// </summary>
    static object CallOn(object target, string methodName, params object[] args)
    {
        return UnityScript.Lang.UnityRuntimeServices.Invoke(target, methodName, args, typeof(MonoBehaviour));
    }

    /// <summary>
    /// Reads a property by name in the same late-bound way and returns a plain object, which
    /// callers then unbox or coerce.
    /// </summary>
    static object PropertyOf(object target, string propertyName)
    {
        return UnityScript.Lang.UnityRuntimeServices.GetProperty(target, propertyName);
    }

    /// <summary>
    /// Returns the value unchanged when it already has type T, and otherwise converts it through
    /// the Boo runtime; this turns late-bound results into typed values.
    /// </summary>
    static T CoerceTo<T>(object value)
    {
        if (value is T) return (T)value;
        return (T)RuntimeServices.Coerce(value, typeof(T));
    }

    /// <summary>
    /// Asks worldFunctions for the behaviours in the same room as this position, passing itself
    /// along. The spellcast enumerator uses this list for buffer mages and makes the mage go
    /// inactive when it is empty.
    /// </summary>
    public virtual UnityScript.Lang.Array GetSpelltargets()
    {
        return CoerceTo<UnityScript.Lang.Array>(CallOn(worldFunctions, "GetEGBsInSameRoom", this.transform.position, this));
    }

    /// <summary>
    /// Ends a cast for mages only. It clears attacking, hides the staff effects, sets
    /// stoppingSpellcast so the spellcast enumerator quits at its next step, and sends the animator
    /// to idle, resetting StartSpellcast first so a pending cast trigger does not fire.
    /// </summary>
    public virtual void StopSpellcast()
    {
        if (!isMage) return;
        attacking = false;
        SetStaffFXActive(false);
        stoppingSpellcast = true;
        CallOn(orcCombatBehaviour, "StopSpellcast");
        animat.ResetTrigger("StartSpellcast");
        animat.SetTrigger("GoBackToIdle");
        // Shift removes each entry before it is disenchanted, so the loop empties the list and
        // ends; each target loses the effect of this mage's own type.
        if (enchantedEGBs != null)
        {
            while (enchantedEGBs.length > 0)
            {
                CallOn(enchantedEGBs.Shift(), "GetDisenchanted", mageType);
            }
        }
    }

    public virtual void SetStaffFXActive(bool state)
    {
        for (int i = 0; i < staffFX.Length; i++)
        {
            staffFX[i].SetActive(state);
        }
    }

    /// <summary>
    /// Applies the buff of one mage type (0 faster attacks, 1 healing over time, 2 more damage) and
    /// returns true only when it was newly applied. A live effect object for that type means the
    /// buff is already on, so the call returns false; blobs and skulls reject type 0.
    /// </summary>
    public virtual bool GetEnchanted(int spellMageType)
    {
        if (underSpellFX[spellMageType])
        {
            return false;
        }
        // Unity's overloaded == also counts a destroyed effect object as null, so a buff removed
        // by GetDisenchanted can be applied again.
        if (underSpellFX[spellMageType] == null)
        {
            if (spellMageType == 0)
            {
                if (isBlob)
                {
                    return false;
                }
                if (isSkull)
                {
                    return false;
                }
            }
            // For type 0, orcs and zombies switch on their own aSRFX children at full intensity
            // instead of spawning a prefab, so no entry is stored in underSpellFX for them.
            if (spellMageType == 0 && (isOrc || isZombie))
            {
                for (int i = 0; i < aSRFX.Length; i++)
                {
                    aSRFX[i].SetActive(true);
                    ((SetParticleAmount)aSRFX[i].GetComponent( typeof(SetParticleAmount) )).DoMaxIntensity();
                }
            }
            else
            {
                // Every other case spawns the mageSpellFX prefab for this type at the enemy and
                // parents it to this transform, so it follows the enemy.
                UnityEngine.Object spellFXPrefab = CoerceTo<UnityEngine.Object>( RuntimeServices.GetSlice( globalGameControls, "mageSpellFX", new object[]{spellMageType} ) );
                underSpellFX[spellMageType] = CoerceTo<GameObject>( GameObject.Instantiate( spellFXPrefab, this.transform.position, this.transform.rotation ) );
                underSpellFX[spellMageType].transform.parent = this.transform;
            }
            switch (spellMageType)
            {
                case 0:
                    spellAttackSpeedMulti = 1.5f;
                    break;
                case 1:
                    underSpellHeal = true;
                    // The heal audio is taken from the spawned effect, so type 1 relies on the
                    // prefab having an AudioSource; Update calls GetSpellHealed every frame while
                    // underSpellHeal is set.
                    healSpellAudio = (AudioSource)underSpellFX[spellMageType].GetComponent( typeof(AudioSource) );
                    break;
                case 2:
                    spellDamageMulti = 1.3f;
                    break;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reverses one mage type's buff: the multipliers go back to 1, healing is switched off, the
    /// spawned effect is destroyed, and for type 0 on orcs and zombies the aSRFX children are
    /// hidden.
    /// </summary>
    public virtual void GetDisenchanted(int spellMageType)
    {
        switch (spellMageType)
        {
            case 0:
                spellAttackSpeedMulti = 1;
                break;
            case 1:
                underSpellHeal = false;
                healSpellAudio = null;
                break;
            case 2:
                spellDamageMulti = 1;
                break;
        }
        if (underSpellFX[spellMageType])
        {
            GameObject.Destroy( underSpellFX[spellMageType] );
        }
        if (spellMageType == 0)
        {
            if (isOrc || isZombie)
            {
                for (int i = 0; i < aSRFX.Length; i++)
                {
                    if ((bool)aSRFX[i])
                    {
                        aSRFX[i].SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Per-frame heal of spellHealAmountPerSecond × deltaTime × maxHP, so the rate is a fraction of
    /// max HP per second. Example: 0.1 with maxHP 200 and deltaTime 0.02 adds 0.4 HP. The sound's
    /// pitch is 1 + hP/maxHP clamped to 0.5..1: it is 1.5 at or below half health and 2 at full.
    /// The sound stops once HP is full.
    /// </summary>
    public virtual void GetSpellHealed()
    {
        if (instance.hP < instance.maxHP)
        {
            AddHP( spellHealAmountPerSecond * Time.deltaTime * instance.maxHP );
            if (instance.hP < instance.maxHP)
            {
                healSpellAudio.pitch = 1f + 1f * Mathf.Clamp( instance.hP / instance.maxHP, 0.5f, 1f );
            }
            else
            {
                healSpellAudio.Stop();
            }
        }
    }

    /// <summary>
    /// Deals one lava hit at once and sets lavaHurtTimer to 0, which makes Update repeat DoLavaHurt
    /// every lavaHurtInterval. The lavaHurting flag stops a second entry from stacking.
    /// </summary>
    public virtual void StartLavaHurt()
    {
        if (!lavaHurting)
        {
            lavaHurting = true;
            StartCoroutine( DoLavaHurt() );
            lavaHurtTimer = 0;
        }
    }

    /// <summary>
    /// -1 is the off state, which Update's non-negative check skips.
    /// </summary>
    public virtual void StopLavaHurt()
    {
        lavaHurting = false;
        lavaHurtTimer = -1;
    }

    /// <summary>
    /// One lava hit: sizzle sound, a 0.125 s pause, then damage from the baseNMELavaDmg curve shown
    /// as text type 3. After that it rolls against the burn chance to set the enemy on fire with
    /// the lava burn damage. Nothing happens once dying.
    /// </summary>
    public virtual IEnumerator DoLavaHurt()
    {
        if (!dying)
        {
            PlayAcidSound();
            yield return new WaitForSeconds( 0.125f );
            float dmg = RuntimeServices.UnboxSingle( CallOn( globalGameControls, "GetCurveAt", PropertyOf( globalGameControls, "baseNMELavaDmg" ) ) );
            TakeAcidDmg( dmg, 3, true );
            if (Random.value < RuntimeServices.UnboxSingle( CallOn( characterData, "GetBurnChance" ) )) //eh, just do it here
            {
                SetOnFire( RuntimeServices.UnboxSingle( CallOn( characterData, "GetBurnDuration" ) ), RuntimeServices.UnboxSingle( CallOn( characterData, "GetBurnDmgLava" ) ) );
            }
        }
    }

    /// <summary>
    /// Same pattern as the lava pair, but flying enemies never start it.
    /// </summary>
    public virtual void StartFirewalkHurt()
    {
        if ( !firewalkHurting && !flying )
        {
            firewalkHurting = true;
            StartCoroutine( DoFirewalkHurt() );
            firewalkHurtTimer = 0;
        }
    }

    public virtual void StopFirewalkHurt()
    {
        firewalkHurting = false;
        firewalkHurtTimer = -1;
    }

    /// <summary>
    /// Same steps as DoLavaHurt with a 0.15 s pause, the baseFirewalkDmg curve and the firewalk
    /// burn damage.
    /// </summary>
    public virtual IEnumerator DoFirewalkHurt()
    {
        if (!dying)
        {
            PlayAcidSound();
            yield return new WaitForSeconds( 0.15f );
            float dmg = RuntimeServices.UnboxSingle( CallOn( globalGameControls, "GetCurveAt", PropertyOf( globalGameControls, "baseFirewalkDmg" ) ) );
            TakeAcidDmg( dmg, 3, true );
            if (Random.value < RuntimeServices.UnboxSingle( CallOn( characterData, "GetBurnChance" ) )) //eh, just do it here
            {
                SetOnFire( RuntimeServices.UnboxSingle( CallOn( characterData, "GetBurnDuration" ) ), RuntimeServices.UnboxSingle( CallOn( characterData, "GetBurnDmgFirewalk" ) ) );
            }
        }
    }

    /// <summary>
    /// Flying enemies and those flagged immuneToAcid never start acid damage.
    /// </summary>
    public virtual void StartAcidHurt()
    {
        if ( !acidHurting && !flying && !immuneToAcid )
        {
            acidHurting = true;
            StartCoroutine( DoAcidHurt() );
            acidHurtTimer = 0;
        }
    }

    public virtual void StopAcidHurt()
    {
        acidHurting = false;
        acidHurtTimer = -1;
    }

    /// <summary>
    /// Acid has no burn roll, and passes isActuallyLava false, so a kill counts for quest 4 in
    /// TakeAcidDmg.
    /// </summary>
    public virtual IEnumerator DoAcidHurt()
    {
        if (!dying)
        {
            PlayAcidSound();
            yield return new WaitForSeconds( 0.15f );
            float dmg = RuntimeServices.UnboxSingle( CallOn( globalGameControls, "GetCurveAt", PropertyOf( globalGameControls, "basePlayerAcidDmg" ) ) );
            TakeAcidDmg( dmg, 3, false );
        }
    }

    /// <summary>
    /// Picks a random acidSizzle clip. Integer Random.Range excludes its upper bound, so with 4
    /// clips the index is 0 to 3. The shared stepsAudioSource gets a random pitch from 0.85 to 1.15
    /// and plays the clip once.
    /// </summary>
    public virtual void PlayAcidSound()
    {
        object sounds = PropertyOf( globalGameControls, "sounds" );
        int clipCount = RuntimeServices.UnboxInt32( PropertyOf( PropertyOf( PropertyOf( globalGameControls, "sounds" ), "acidSizzle" ), "length" ) );
        AudioClip clip = CoerceTo<AudioClip>( RuntimeServices.GetSlice( sounds, "acidSizzle", new object[]{ Random.Range( 0, clipCount ) } ) );
        RuntimeServices.SetProperty( PropertyOf( globalGameControls, "stepsAudioSource" ), "pitch", Random.Range( 0.85f, 1.15f ) );
        CallOn( PropertyOf( globalGameControls, "stepsAudioSource" ), "PlayOneShot", clip );
    }

    /// <summary>
    /// Shared damage path for lava, firewalk and acid. It subtracts HP, floats the amount as text
    /// 30 units above the enemy, and calls Die at zero. The "#.0" format drops a leading zero, so
    /// 0.5 shows as ".5".
    /// </summary>
    public virtual void TakeAcidDmg(float dmg, int txtType, bool isActuallyLava)
    {
        MaybeTellArmStop();
        AddHP(-dmg);
        Vector2 scrnpos;
        var screenPos = Camera.main.WorldToScreenPoint( this.transform.position + new Vector3( 0, 30, 0 ) );
        scrnpos = new Vector2( screenPos.x, screenPos.y );
        CallOn( messageText, "SpawnJumpingText", scrnpos, 0.001f, dmg.ToString( "#.0" ), txtType, false, 100 );
        if (instance.hP <= 0)
        {
            if (!isActuallyLava) TriggerPlayerQuest(4);
            Die(0, false);
        }
        else
        {
            // The hit reaction plays only when the enemy is idle, so it never cuts into an attack,
            // move, sidestep, backoff, death or knockback.
            if (!attacking && !moving && !sidestepping && !backingOff && !dying && !beingKnockedBack)
            {
                PlaySoundTakeDmg();
                // Blobs use the switch variant of the one-shot animation and skip the reaction
                // while exploding.
                if (isBlob)
                {
                    if (!exploding)
                    {
                        if (useMechanim)
                        {
                            animat.SetTrigger("TakeHit");
                        }
                        else
                        {
                            CallOn(anim, "SetSwitchOneShot", "takeBodyHit", "idle");
                        }
                    }
                }
                else
                {
                    if (useMechanim)
                    {
                        animat.SetTrigger("TakeHit");
                    }
                    else
                    {
                        CallOn(anim, "SetPlayOneShot", "takeBodyHit", "idle");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Takes the spectral blade damage as a ranged hit, pushed along the line from the player to
    /// this enemy.
    /// </summary>
    public virtual void TakeSpectralBladesDmg()
    {
        if (!dying)
        {
            DmgData dmgData = CoerceTo<DmgData>(CallOn(characterData, "GetSpectralBladeDmg"));
            TakeRangedHit(this.transform.position, (this.transform.position - player.transform.position).normalized, dmgData, false);
        }
    }

    /// <summary>
    /// Stores a (duration, amount) pair for the next Freeze to use in place of the characterData
    /// values.
    /// </summary>
    public virtual void FreezeOverride(Vector2 durationAndAmount)
    {
        overrideFreezeData = durationAndAmount;
        Freeze();
    }

    public virtual void IceBeamFreeze()
    {
        FreezeOverride((Vector2)PropertyOf(globalGameControls, "iceBeamFreezeDurationAndAmount"));
    }

    /// <summary>
    /// Duration and amount come from the override when a component is positive. Each used component
    /// is set back to -1 so it applies once, and is kept in frozenByIceBeam. Without an override,
    /// the characterData values are used but never fall below the kept ice-beam values until
    /// Unfreeze zeroes them.
    /// </summary>
    public virtual void Freeze()
    {
        float freezeDuration;
        if (overrideFreezeData.x > 0)
        {
            // An ice-beam freeze does nothing while the frozen particles are already active.
            if (frozenParticles.activeInHierarchy) return;
            freezeDuration = overrideFreezeData.x;
            frozenByIceBeam.x = freezeDuration;
            overrideFreezeData.x = -1;
        }
        else
        {
            freezeDuration = Mathf.Max(RuntimeServices.UnboxSingle(CallOn( characterData, "GetFreezeDuration" )), frozenByIceBeam.x);
        }
        float freezeAmount;
        if (overrideFreezeData.y > 0)
        {
            // The override's y becomes the slow fraction as 1 - y, so y 0.6 gives freezeAmount
            // 0.4.
            freezeAmount = 1 - overrideFreezeData.y;
            frozenByIceBeam.y = freezeAmount;
            overrideFreezeData.y = -1;
        }
        else
        {
            freezeAmount = Mathf.Max(RuntimeServices.UnboxSingle(CallOn( characterData, "GetFreezeAmount" )), frozenByIceBeam.y);
        }
        bool isVespal = instance.enemyType.typeID == 1;
        curveRotationAnimation leftWingCRA = null;
        curveRotationAnimation rightWingCRA = null;
        if (instance.enemyType.typeID == 1)
        {
            leftWingCRA = (curveRotationAnimation)leftWing.GetComponent( typeof(curveRotationAnimation) );
            rightWingCRA = (curveRotationAnimation)rightWing.GetComponent( typeof(curveRotationAnimation) );
        }
        
        // Stats are scaled only when not already frozen, so a second freeze refreshes the duration
        // and particles without slowing the enemy twice. Example: movementSpeedUnfrozen 4 and
        // freezeAmount 0.25 give 3 before the rage multiplier; the attack interval is multiplied
        // by 1.25.
        if (currentFreezeDuration <= 0)
        {
            instance.movementSpeed = movementSpeedUnfrozen * (1 -  freezeAmount);
            instance.movementSpeed = instance.movementSpeed * GetMoveSpeedRageMulti();
            if (isOrc || isZombie)
            {
                // attackTime and blockReaction are scaled in place; Unfreeze sets them back from
                // the stored unfrozen values.
                instance.attackTime *= (1 + freezeAmount);
            }
            instance.blockReaction *= (1 + freezeAmount);
            instance.attackInterval = attackIntervalUnfrozen * (1 + freezeAmount);
            instance.attackInterval = instance.attackInterval * GetRageAttackIntervalMulti();
            
            if (useMechanim)
            {
                // The run animation follows the speed ratio, e.g. 0.75 of normal, mapped through
                // SpeedToLength within 0.01 to 10 times runAnimTime.
                actualAnimParam = SpeedToLength(instance.movementSpeed / movementSpeedUnfrozen, runAnimTime, 0.01f * runAnimTime, 10f * runAnimTime, 0.01f, 10f);
                animat.SetFloat("movementSpeedMulti", actualAnimParam);
            }
    
            // For typeID 1 enemies the wing rotation slows by the same fraction.
            if (isVespal)
            {
                leftWingCRA.speed *= (1 - freezeAmount);
                rightWingCRA.speed *= (1 - freezeAmount);
            }
        }

        frozenParticles.SetActive(true);
        ( (ParticleSystem)frozenParticles.GetComponent( typeof(ParticleSystem) ) ).Play();
        foreach (Transform t in frozenParticles.transform)
        {
            // Non-looping child systems get the freeze length as their start lifetime, so they
            // last as long as the freeze.
            if (!( (ParticleSystem)t.GetComponent( typeof(ParticleSystem) ) ).loop)
            {
                ( (ParticleSystem)t.GetComponent( typeof(ParticleSystem) ) ).startLifetime = freezeDuration;
            }
            ( (ParticleSystem)t.GetComponent( typeof(ParticleSystem) ) ).Play();
        }
        // Update counts this down and calls Unfreeze once it drops below zero.
        currentFreezeDuration = freezeDuration;
    }

    /// <summary>
    /// Restores every stat from its unfrozen value and reapplies the rage multipliers. It stops and
    /// hides the frozen particles and clears frozenByIceBeam, so later freezes no longer use it as
    /// a minimum.
    /// </summary>
    public virtual void Unfreeze()
    {
        frozenByIceBeam = Vector2.zero;
        instance.movementSpeed = movementSpeedUnfrozen;
        instance.movementSpeed = instance.movementSpeed * GetMoveSpeedRageMulti();
        if (isOrc || isZombie)
        {
            instance.attackTime = attackTimeUnfrozen;
        }
        instance.blockReaction = blockReactionUnfrozen;
        instance.attackInterval = attackIntervalUnfrozen;
        instance.attackInterval = instance.attackInterval * GetRageAttackIntervalMulti();
        ( (ParticleSystem)frozenParticles.GetComponent( typeof(ParticleSystem) ) ).Stop();
        foreach (Transform t in frozenParticles.transform)
        {
            ( (ParticleSystem)t.GetComponent( typeof(ParticleSystem) ) ).Stop();
        }
        frozenParticles.SetActive(false);
        
        if (useMechanim)
        {
            actualAnimParam = SpeedToLength(1, runAnimTime, 0.01f * runAnimTime, 10f * runAnimTime, 0.01f, 10f);
            animat.SetFloat("movementSpeedMulti", actualAnimParam);
        }
        
        if (instance.enemyType.typeID == 1)
        {
            ( (curveRotationAnimation)leftWing.GetComponent( typeof(curveRotationAnimation) ) ).speed = wingSpeedUnfrozen;
            ( (curveRotationAnimation)rightWing.GetComponent( typeof(curveRotationAnimation) ) ).speed = wingSpeedUnfrozen;
        }
    }

    /// <summary>
    /// Splits a burn into duration / burnInterval ticks of equal damage. Example: 3 s with
    /// burnInterval 0.5 gives 6 ticks, and 12 damage makes 2 per tick. A new burn replaces a
    /// running one instead of adding to it.
    /// </summary>
    public virtual void SetOnFire(float duration, float dmg)
    {
        burningParticles.SetActive(true);
        currentBurnIntervals = duration / burnInterval;
        currentBurnDamage = dmg / currentBurnIntervals;
        currentBurnDuration = duration;
    }

    /// <summary>
    /// One burn tick; a burn kill counts for player quest 0.
    /// </summary>
    public virtual void TakeBurnDmg()
    {
        AddHP(-currentBurnDamage);
        Vector2 scrnpos;
        var screenPos = Camera.main.WorldToScreenPoint( this.transform.position + new Vector3( 0, 30, 0 ) );
        scrnpos = new Vector2( screenPos.x, screenPos.y );
        CallOn( messageText, "SpawnJumpingText", scrnpos, 0.001f, currentBurnDamage.ToString("#.0"), 3, false, 100 );
        if ( instance.hP <= 0 )
        {
            TriggerPlayerQuest(0);
            Die(0, false);
        }
    }
    
    public virtual void StopBurning()
    {
        burningParticles.SetActive(false);
    }

    /// <summary>
    /// Hurts this enemy with the player's melee damage scaled by zombieParryDmgMulti, with
    /// knockback zeroed. It returns true if the hit killed it.
    /// </summary>
    public virtual bool TakeParryDmg()
    {
        DmgData dmgData = CoerceTo<DmgData>( CallOn( characterData, "GetMeleeDmg" ) );
        dmgData.dmg[0] = dmgData.dmg[0] * RuntimeServices.UnboxSingle( PropertyOf( globalGameControls, "zombieParryDmgMulti" ) );
        dmgData.knockback = 0;
        AddHP(-dmgData.dmg[0]);
        Vector2 scrnpos;
        var screenPos = Camera.main.WorldToScreenPoint( this.transform.position + new Vector3( 0, 30, 0 ) );
        scrnpos = new Vector2( screenPos.x, screenPos.y );
        // The amount is shown with two decimals and as a crit when the first damage entry was
        // critical.
        CallOn( messageText, "SpawnJumpingText", scrnpos, 0.001f, dmgData.dmg[0].ToString( "#.00" ), 1, dmgData.crit[0], 100 );
        if (instance.hP <= 0)
        {
            Die(0, false);
            return true;
        }
        return false;
    }

    public virtual void TakeThornDmg(float dmg)
    {
        AddHP(-dmg);
        Vector2 scrnpos;
        var screenPos = Camera.main.WorldToScreenPoint( this.transform.position + new Vector3( 0, 30, 0 ) );
        scrnpos = new Vector2( screenPos.x, screenPos.y );
        CallOn( messageText, "SpawnJumpingText", scrnpos, 0.001f, dmg.ToString("#.0"), 1, false, 100 );
        if (instance.hP <= 0) Die(0, false);
    }

    /// <summary>
    /// Pushes the enemy along the camera's forward direction for round(distance / strength) fixed
    /// steps; distance 3 and strength 0.5 give 6 steps. It does nothing while being spiked or
    /// stuck. Colliders stay kinematic and beingKnockedBack stays true for the whole push, which
    /// ends lunges and blocks FixedUpdate movement.
    /// </summary>
    public virtual IEnumerator Knockback(float strength, float distance)
    {
        if (gettingSpikedToDeathRightNow) yield break;
        if (stuck) yield break;
        immobilizationMultiplier = 1;
        StopSidestep();
        int frames = (int)Mathf.Round( distance / strength );
        beingKnockedBack = true;
        spikedThisKnockback = false;
        Vector3 direction = new Vector3();
        SetCollidersKinematic( true );
        direction = Camera.main.transform.TransformDirection( Vector3.forward ) * strength * 100f;
        Vector3 knockDirection = direction;
        for (int i = 0; i < frames; i++)
        {
            direction = knockDirection;
            // Only skulls keep the vertical part, so ground enemies are pushed level.
            if (!isSkull) direction.y = 0;
            beingKnockedBackDirection = direction;
            // A charging enemy keeps adding its own movement on top of the push.
            if (charging)
            {
                direction += currentMoveInDir * instance.movementSpeed * movementSpeedMulti * immobilizationMultiplier;
            }
            // Skulls and flyers use Move, which takes a per-step offset, so the direction is
            // scaled by simpleMoveMultiLol. The others use SimpleMove plus the downward forces.
            if (isSkull || flying)
            {
                characterController.Move( direction * simpleMoveMultiLol );
            }
            else
            {
                characterController.SimpleMove( direction + downwardForce + GetNotGroundedExtraForceLol() );
            }
            yield return new WaitForFixedUpdate();
        }
        SetCollidersKinematic( false );
        beingKnockedBack = false;
    }

    /// <summary>
    /// Adds 50 units of downward push while airborne, so a knocked-back enemy comes back down.
    /// </summary>
    public virtual Vector3 GetNotGroundedExtraForceLol()
    {
        if (characterController.isGrounded)
        {
            return Vector3.zero;
        }
        
        return Vector3.up * -50f;
    }

    /// <summary>
    /// Applies downwardForce only to ground enemies that are standing still; skulls and flyers are
    /// skipped.
    /// </summary>
    public virtual void MaybeFallToGround()
    {
        if ( isSkull || flying ) return;
        if ( !moving )
        {
            characterController.SimpleMove( downwardForce );
        }
    }

    /// <summary>
    /// Like Knockback, but the push points away from fromPosition. pushVector is added to every
    /// step and then cleared.
    /// </summary>
    public virtual IEnumerator directedKnockback(float strength, float distance, Vector3 fromPosition)
    {
        if (stuck) yield break;
        immobilizationMultiplier = 1;
        StopSidestep();
        int frames = (int)Mathf.Round( distance / strength );
        beingKnockedBack = true;
        spikedThisKnockback = false;
        Vector3 direction = Vector3.Normalize( this.transform.position - fromPosition );
        if (!isSkull) direction.y = 0;
        beingKnockedBackDirection = direction;
        SetCollidersKinematic( true );
        for (int i = 0; i < frames; i++)
        {
            if (charging)
            {
                // While charging, the direction is rebuilt each step from the current position
                // plus the charge movement.
                direction = Vector3.Normalize( this.transform.position - fromPosition ) + currentMoveInDir * instance.movementSpeed * movementSpeedMulti * immobilizationMultiplier;
            }
            if (isSkull)
            {
                characterController.Move( direction * strength * simpleMoveMultiLol + pushVector );
            }
            else
            {
                //don't multiply by move simple lol, since its already accounted for in the SimpleMove function.
                characterController.SimpleMove( direction * strength * 100f + downwardForce + pushVector );
            }
            ResetPushVector();
            yield return new WaitForFixedUpdate();
        }
        SetCollidersKinematic( false );
        beingKnockedBack = false;
    }

    /// <summary>
    /// Moves the enemy forward during an attack. Index 1 picks the block-breaker speed, curve and
    /// time multiplier; its time is blockBreakerTime only when the enemy type can break blocks,
    /// otherwise attackTime. Each frame's speed is lungeStepSpeeds × the curve value at t /
    /// lungeTime, so the curve shapes the lunge over 0..1.
    /// </summary>
    public virtual IEnumerator LungeStep()
    {
        float lungeTime = new float();
        Vector3 vector = new Vector3();
        var curveIndex = 0;
        if (nextIsBlockBreaker) curveIndex = 1;
        if (curveIndex == 1 && instance.enemyType.blockBreaker) lungeTime = instance.blockBreakerTime;
        else lungeTime = instance.attackTime;
        lungeTime *= lungeStepTimeMultis[curveIndex];
        lunging = true;
        float t = 0f;
         // The lunge stops early on knockback, death or a simple parry, and lunging is cleared in
         // every case.
         while (t < lungeTime && !beingKnockedBack && !dying && !takingSimpleParry)
         {
            vector = this.transform.forward * lungeStepSpeeds[curveIndex] * lungeStepCurves[curveIndex].Evaluate(t / lungeTime) * Time.deltaTime;
            characterController.SimpleMove( vector + downwardForce );
            yield return new WaitForEndOfFrame();
            t += Time.deltaTime;
         }
         lunging = false;
    }

    /// <summary>
    /// Scales damage and knockback by closeness to the camera: 1 - distance / colliderLength,
    /// clamped to 0..1. Example: 3 units with length 10 gives 0.7, so 20 damage becomes 14; at or
    /// beyond the length both become 0.
    /// </summary>
    public virtual void TakeKineticBlast(float colliderLength)
    {
        if (stuck) return;
        StopSidestep(); //just in case
        float knockback = RuntimeServices.UnboxSingle( CallOn( characterData, "GetKineticBlastForce" ) );
        DmgData dmgData = CoerceTo<DmgData>( CallOn( characterData, "GetRangedDmg" ) );
        float distancePercent = 1 - ( Camera.main.transform.position - this.transform.position ).magnitude / colliderLength;
        distancePercent = Mathf.Clamp01( distancePercent );
        dmgData.dmg[0] = dmgData.dmg[0] * distancePercent;
        dmgData.knockback = dmgData.knockback * distancePercent;
        TakeRangedHit(this.transform.position, Vector3.zero, dmgData, false);
    }

    /// <summary>
    /// Builds a single-entry, non-crit DmgData with damage equal to the current hP and no
    /// knockback, and sends it through TakeRangedHit. spikedThisKnockback is set first; dying
    /// enemies are ignored.
    /// </summary>
    public virtual void TakeDeadlyDmg(Vector3 pos, Vector3 normal)
    {
        if (dying) return;
        StopSidestep();
        DmgData dmgData = null;
        spikedThisKnockback = true;
        dmgData = new DmgData();
        dmgData.dmg = new float[1];
        dmgData.type = new int[1];
        dmgData.crit = new bool[1];
        dmgData.knockback = 0;
        dmgData.crit[0] = false;
        dmgData.type[0] = 0;
        dmgData.dmg[0] = instance.hP;
        dmgData.spiked = false;
        TakeRangedHit(pos, normal, dmgData, false);
    }

    /// <summary>
    /// Overwrites the first damage entry of the given DmgData with the current hP; it is the same
    /// object, so the caller sees the change. It records a death knockback of knockback × 10 along
    /// the unit vector toward pos.
    /// </summary>
    public virtual void TakeDeadlyRangedHit(Vector3 pos, DmgData dmgData)
    {
        DmgData deadlyDmg = dmgData;
        deadlyDmg.dmg[0] = instance.hP;
        dyingFromDeadlyRanged = true;
        deadlyRangedKnockbackDir = dmgData.knockback * (pos - this.transform.position).normalized * 10;
        TakeRangedHit(pos, (pos - this.transform.position).normalized, deadlyDmg, true);
    }
}
