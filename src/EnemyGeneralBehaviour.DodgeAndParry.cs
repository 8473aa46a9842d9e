/*
 * Decides when an enemy may attack, move, sidestep, back off or dodge, parry, and take a melee
 * headshot. Sidestep and backoff share a pattern: a Can or Should check, a Start method that sets
 * a flag and zeroes a timer, a per-frame Sidestep or Backoff that moves the controller until its
 * duration runs out, and a Stop method that clears the state. Colliders are made kinematic at each
 * start and restored at each end. Parrying toggles blockCollider and the parrying flag. Many calls
 * to characterData, orcCombatBehaviour and globalGameControls are late-bound, resolved by member
 * name at runtime.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

public partial class EnemyGeneralBehaviour : MonoBehaviour
{
    /// <summary>
    /// Tries to attack right after a pretty short double check, prevents the ske jumping randomly.
    /// </summary>
    /// <returns>The attack right after moving.</returns>
    public virtual bool MaybeAttackRightAfterMoving()
    {
        // Stays false when the full gate below passes but the enemy has not moved far enough since
        // the previous call.
        var should = false;
        // The gate requires an idle two-second timer, the player in or slightly beyond attack
        // range and in sight, and aggro exactly 10. It excludes blobs, chargers, sentries and
        // shooters, and any enemy that is disengaged, parrying, taking a simple parry or already
        // attacking.
        if (!aRAMTimerRunning && PlayerInAttackRangeOrSlightlyFarther() && PlayerInSight() && !isBlob && !disengaged && !takingSimpleParry && !parrying && instance.aggro == 10 && !attacking && !isCharger && !isSentry && !instance.enemyType.shooter)
        {
            // A dodger whose dodge is on cooldown uses a zero threshold, so any movement at all
            // qualifies. Every other enemy must have moved more than about 14.1 units, the square
            // root of 200, because the comparison uses a squared distance.
            if (isDodger && !dodgeReady)
            {
                mARAMMinDistActual = 0;
            }
            else
            {
                mARAMMinDistActual = 200;
            }
            // Worked case: a non-dodger that moved 10 units gives a squared distance of 100, below
            // 200, so it does not attack.
            if ((previousStopPosition - transform.position).sqrMagnitude > mARAMMinDistActual)
            {
                if (orcCombatBehaviour)
                {
                    // The orc component's swinging and takingParry are read by name. An attack
                    // only starts when neither is true.
                    if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(orcCombatBehaviour, "swinging")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(orcCombatBehaviour, "takingParry")))
                    {
                        // StartCoroutine runs the coroutine up to its first yield at once, so
                        // aRAMTimerRunning is already true when this returns. Any call within the
                        // next two seconds fails the gate.
                        attackTimer = 0;
                        should = true;
                        StartCoroutine_Auto(StartARAMTimer());
                    }
                }
                else
                {
                    attackTimer = 0;
                    should = true;
                    StartCoroutine_Auto(StartARAMTimer());
                }
            }
        }
        else
        {
            // When the gate fails, the result is just whether the timer is idle. So this returns
            // true unless the two-second window from an earlier attack is still running.
            should = !aRAMTimerRunning;
        }
        // Stored on every call, whatever the result, so the distance test measures movement since
        // the previous call and not since the last attack.
        previousStopPosition = transform.position;
        
        return should;
    }

    /// <summary>
    /// Holds aRAMTimerRunning true for about two seconds. t sums Time.deltaTime after each
    /// end-of-frame wait, so it follows scaled game time and stands still while timeScale is zero.
    /// </summary>
    public virtual IEnumerator StartARAMTimer()
    {
        aRAMTimerRunning = true;
        float t = 0.0f;
        while (t < 2.0f)
        {
            yield return new WaitForEndOfFrame();
            t += Time.deltaTime;
        }
        aRAMTimerRunning = false;
    }

    /// <summary>
    /// Tells us this guy needs to start moving from here to there
    /// </summary>
    /// <param name="position">The position we wanna move too</param>
    public virtual void MoveTo(Vector3 position)
    {
        // A dodger in the middle of a backoff, or a stuck enemy, ignores the request. The current
        // destination and the moving flag stay unchanged.
        if (backingOff && isDodger)
        {
            return;
        }
        if (stuck)
        {
            return;
        }
        // StopSidestep sets the colliders non-kinematic, so it must run before the line that makes
        // them kinematic again for the move.
        StopSidestep();
        SetCollidersKinematic(true);
        moving = true;
        currentDestination = position;
        if (instance.enemyType.parrier)
        {
            StopParry();
        }
        // The enemy snaps to face the target, and pitch and roll are then zeroed so it stays
        // upright when the target is higher or lower. Type ID 1, blobs, zombies and enemies with
        // all run animations do this.
        if (instance.enemyType.typeID == 1 || isBlob || isZombie || hasAllRunAnims)
        {
            transform.LookAt(position);
            Vector3 v2 = transform.eulerAngles;
            v2.x = 0.0f;
            transform.eulerAngles = v2;
            Vector3 v = transform.eulerAngles;
            v.z = 0.0f;
            transform.eulerAngles = v;
        }
        // The stop distance is picked here. If the player's waypointArea, read by name, matches
        // this enemy's, it is 90% of attack range when the player is reachable (range 10 gives 9)
        // and 5 otherwise. In another area it is 90% of attack range if the player is in sight,
        // else safetyDistance. When aggro is 0 or the enemy is disengaged, only a pending use
        // action changes it, to useDistance; otherwise it keeps its old value.
        if (instance.aggro != 0 && !disengaged)
        {
            if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(characterData, "waypointArea"), waypointArea))
            {
                if (PlayerReachable())
                {
                    safetyDistanceActual = instance.enemyType.attackRange * 0.9f;
                }
                else
                {
                    safetyDistanceActual = 5;
                }
            }
            else if (PlayerInSight())
            {
                safetyDistanceActual = instance.enemyType.attackRange * 0.9f;
            }
            else
            {
                safetyDistanceActual = safetyDistance;
            }
        }
        else if (wantingToUseSomething)
        {
            safetyDistanceActual = useDistance;
        }
    }

    /// <summary>
    /// Helper to try to get doors to open, basically. 
    /// </summary>
    public virtual void OpenDoorIfInTheWay()
    {
        // The ray starts at the transform origin and points straight forward. Its range is
        // globalGameControls' interactionRange and it tests only layers in wGMask. The hit is kept
        // in the interactionHit field.
        interactionRay = new Ray(transform.position, transform.forward);
        GameObject hitObject = null;
        if (Physics.Raycast(interactionRay, out interactionHit, (System.Single)UnityRuntimeServices.GetProperty(globalGameControls, "interactionRange"), wGMask))
        {
            hitObject = interactionHit.transform.gameObject;
            if (hitObject.CompareTag("use"))
            {
                // Only objects tagged "use" whose name exactly matches one of these two have
                // Interact called on their InteractionHandler.
                if (hitObject.name == "door_collider" || hitObject.name == "door_model")
                {
                    ((InteractionHandler)hitObject.GetComponent(typeof(InteractionHandler))).Interact();
                }
            }
        }
    }

    /// <summary>
    /// Starts the sidestep
    /// </summary>
    public virtual void StartSidestep()
    {
        // The colliders stay kinematic until Sidestep reaches sidestepduration or StopSidestep
        // runs. sidesteptime is zeroed so Sidestep counts from the start.
        MaybeTellArmStop();
        SetCollidersKinematic(true);
        sidestepping = true;
        sidesteptime = 0;
        // Either side is picked with equal chance; true means right.
        sidestepside = UnityEngine.Random.value < 0.5f;
        // Only orcs play a sidestep animation. They use a Mecanim trigger when useMechanim is set,
        // otherwise the legacy anim component's SetPlayOneShot, returning to idle.
        if (isOrc)
        {
            if (useMechanim)
            {
                if (sidestepside)
                {
                    animat.SetTrigger("SidestepRight");
                }
                else
                {
                    animat.SetTrigger("SidestepLeft");
                }
            }
            else
            {
                if (sidestepside)
                {
                    UnityRuntimeServices.Invoke(anim, "SetPlayOneShot", new object[] { "sidestepRight", "idle" }, typeof(MonoBehaviour));
                }
                else
                {
                    UnityRuntimeServices.Invoke(anim, "SetPlayOneShot", new object[] { "sidestepLeft", "idle" }, typeof(MonoBehaviour));
                }
            }
            
        }
    }

    /// <summary>
    /// Stops the sidestep
    /// </summary>
    public virtual void StopSidestep()
    {
        // Skulls also end their attack whenever a sidestep is stopped, including the calls made
        // from MoveTo and StartParry.
        if (isSkull)
        {
            skullBehaviour.StopAttack();
        }
        // Non-dodgers always end any backoff here. A dodger keeps its dodge running unless it is
        // attacking, taking a hit or dying, so moving or parrying does not cut a dodge short.
        if (!isDodger || (isDodger && (attacking || takingHit || dying)))
        {
            StopBackoff();
        }
        sidestepping = false;
        SetCollidersKinematic(false);
        sidesteptime = 0;
    }

    /// <summary>
    /// Checks if we should sidestep now
    /// </summary>
    /// <returns>Yeah/nah on sidestepping right now</returns>
    public virtual bool CanSidestep()
    {
        // A full sidestep must fit before the next attack. With attackTimer 1.2, duration 0.5 and
        // interval 2, 1.7 < 2 passes; at attackTimer 1.6 it fails. No other action may be running,
        // playerInRange must be 3, aggro 10, and the enemy must not be knocked back.
        if (isSidestepper && (attackTimer + sidestepduration < currentAttackInterval) && !sidestepping && !backingOff && !parrying && !takingHit && !takingSimpleParry && !dying && !attacking && playerInRange == 3 && instance.aggro == 10 && !beingKnockedBack)
        {
            if (isOrc || isSidestepper)
            {
                // The active character's hP is read by name and compared at runtime. Sidesteps
                // only happen while it is above zero.
                if ((RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "hP"), (object)0))))
                {
                    if (isOrc)
                    {
                        // Orcs also refuse while their combat component is taking a parry. Each
                        // call that gets this far succeeds with probability sidestepRate.
                        if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(orcCombatBehaviour, "takingParry")) && UnityEngine.Random.value < sidestepRate)
                        {   
                            return true;
                        }
                    }
                    else
                    {
                        if (UnityEngine.Random.value < sidestepRate)
                        {
                            return true;
                        }
                    }   
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Do the sidestep
    /// </summary>
    public virtual void Sidestep()
    {
        // Each call adds one frame's time and moves sideways in local space by sidestepSpeed times
        // deltaTime. Flying enemies use Move with simpleMoveMultiLol and no gravity. Grounded ones
        // use SimpleMove, which applies gravity, plus downwardForce.
        if (sidesteptime < sidestepduration)
        {
            sidesteptime += Time.deltaTime;
            Vector3 v;
            v = default(Vector3);
            if (sidestepside)
            {
                v = transform.TransformDirection(Vector3.right);
            }
            else
            {
                v = transform.TransformDirection(Vector3.left);
            }
            v *= sidestepSpeed * Time.deltaTime;
            if (flying)
            {
                characterController.Move(v * simpleMoveMultiLol + pushVector);
            }
            else
            {
                characterController.SimpleMove(v + downwardForce + pushVector);
            }
            // pushVector is added to this frame's move and then cleared, so each push applies
            // once.
            ResetPushVector();
        }
        else
        {
            // When the duration has passed, only the colliders are restored. The sidestepping flag
            // stays set until StopSidestep is called.
            SetCollidersKinematic(false);
        }
    }

    /// <summary>
    /// Starts the backoff.
    /// </summary>
    public virtual void StartBackoff()
    {
        // A dodger triggers the Dodge animation and the orc component's DoDodge. It plays a sound,
        // cancels movement and starts the cooldown. It also fixes its direction as the backward
        // facing at this moment, while non-dodgers recompute the direction every frame in Backoff.
        if (isDodger)
        {
            animat.SetTrigger("Dodge");
            UnityRuntimeServices.Invoke(orcCombatBehaviour, "DoDodge", new object[] { }, typeof(MonoBehaviour));
        }
        SetCollidersKinematic(true);
        backingOff = true;
        // Zeroed so Backoff measures progress from this start.
        backofftime = 0;
        float speedMulti;
        if (!isDodger)
        { 
            speedMulti = 0.4f;
        }
        else
        {
            PlaySoundDodge();
            moving = false;
            speedMulti = 0.8f;
            StartCoroutine_Auto(StartDodgeCooldown());
            currentBackoffVector = -transform.forward.normalized;
        }
    }

    /// <summary>
    /// Stops the backoff
    /// </summary>
    public virtual void StopBackoff()
    {
        // The timer is reset along with the flag, so a later StartBackoff begins from zero.
        backingOff = false;
        SetCollidersKinematic(false);
        backofftime = 0;
    }

    /// <summary>
    /// Does the actual backing off
    /// </summary>
    public virtual void Backoff()
    {
        // A dodger moves along its stored vector, scaled by dodgeSpeed, deltaTime and a curve from
        // globalGameControls. The curve is evaluated at progress backofftime/backoffduration, from
        // 0 to 1; halfway through a 0.4 s dodge it is read at 0.5, so the curve shapes the speed
        // over the dodge.
        if (backofftime < backoffduration)
        {
            backofftime += Time.deltaTime;
            if (isDodger)
            {
                characterController.SimpleMove(currentBackoffVector * dodgeSpeed * Time.deltaTime * RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(globalGameControls, "nMEDodgeCurve"), "Evaluate", new object[] { backofftime / backoffduration }, typeof(MonoBehaviour))));
            }
            else
            {
                // Non-dodgers step straight back with the vertical part removed, at four times
                // sidestepSpeed.
                Vector3 vector;
                vector = default(Vector3);
                vector = -transform.forward;
                vector.y = 0;
                vector *= sidestepSpeed * 4.0f * Time.deltaTime;
                if (flying)
                {
                    characterController.Move(vector * simpleMoveMultiLol);
                }
                else
                {
                    characterController.SimpleMove(vector + downwardForce);
                }
            }
        }
        else
        {
            // A dodger's backoff ends fully when time is up. A non-dodger only gets its colliders
            // back; backingOff stays true until StopBackoff runs, for example through
            // StopSidestep.
            if (isDodger)
            {
                StopBackoff();
            }
            else
            {
                SetCollidersKinematic(false);
            }
        }
    }

    /// <summary>
    /// dodgeReady stays false for dodgeCooldown seconds of scaled time. ShouldBackoff waits on it,
    /// and MaybeAttackRightAfterMoving lowers its distance threshold while it is false.
    /// </summary>
    public virtual IEnumerator StartDodgeCooldown()
    {
        dodgeReady = false;
        yield return new WaitForSeconds(dodgeCooldown);
        dodgeReady = true;
    }

    /// <summary>
    /// Checks if we should back off now
    /// </summary>
    /// <returns>Yeah/nah</returns>
    public virtual bool ShouldBackoff()
    {
        // Shared conditions: backoff ability, no other action running, playerInRange 3 and aggro
        // 10. The backoff must also finish before the next attack, meaning attackTimer +
        // backoffduration must be less than currentAttackInterval.
        if (isBackoffer && !sidestepping && !backingOff && !parrying && !takingHit && !takingSimpleParry && !dying && !attacking && playerInRange == 3 && instance.aggro == 10 && !(attackTimer + backoffduration >= currentAttackInterval))
        {
            if (isDodger)
            {
                // Dodgers react without a random roll. They dodge only when ready and not moving,
                // while globalGameControls reports a charged or medium-charged swing.
                if (dodgeReady && !moving && (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "swingCharged")) || RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "mediumSwingCharged"))))
                {
                    return true;
                }
            }
            else
            {
                // Other enemies back off when the player is within 40% of attack range, with
                // nothing on layer 14 within minBackoffDistance behind them. They must also not be
                // knocked back, the active character must be alive, and a roll must fall under
                // backoffRate. For range 10 the limit is 4 units, compared squared as 16.
                if ((player.transform.position - transform.position).sqrMagnitude < Mathf.Pow(instance.enemyType.attackRange * 0.4f, 2.0f) && !Physics.Raycast(transform.position, -transform.forward, minBackoffDistance, 1 << 14) && !beingKnockedBack && (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "hP"), (object)0))) && UnityEngine.Random.value < backoffRate)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Gets the a random prowl destination.
    /// </summary>
    /// <returns>The random destination.</returns>
    public virtual Vector3 FindRandomDestination()
    {
        var foundNew = false;
        var temp = transform.position;
        Vector3 vector;
        vector = default(Vector3);
        RaycastHit hit;
        hit = default(RaycastHit);
        float distance;
        distance = default(float);
        Vector3 s;
        s = default(Vector3);
        Vector3 vector0;
        vector0 = default(Vector3);
        int count = 0;
        // Makes up to 40 tries. Each takes a random flat direction with x and z each in [-1, 1],
        // not normalized, and a random distance between the min and max prowl distances.
        while (!foundNew && count < 40)
        {
            temp = Vector3.zero;
            vector = Vector3.zero;
            vector.x = UnityEngine.Random.Range(-1.0f, 1.0f);
            vector.z = UnityEngine.Random.Range(-1.0f, 1.0f);
            distance = UnityEngine.Random.Range(minProwlDistance, maxProwlDistance);
            // s is the bottom of the controller's capsule and vector0 its top, so the cast sweeps
            // the enemy's own shape.
            s = transform.position + characterController.center + Vector3.up * (-characterController.height * 0.5f);
            vector0 = s + Vector3.up * characterController.height;
            // If the sweep hits layer 13 or 14, the offset is cut back to the hit distance along
            // the direction.
            if (Physics.CapsuleCast(s, vector0, characterController.radius, vector, out hit, distance, 1 << 13 | 1 << 14))
            {
                temp = vector * hit.distance;
            }
            else
            {
                temp = vector * distance;
            }
            count++;
            // Only offsets longer than 5 units are kept, since 5 squared is 25. Direction (0.3, 0,
            // 0.4) has length 0.5, so a distance of 8 gives 4 units and is rejected.
            if (temp.sqrMagnitude > 25)
            {
                temp += transform.position;
                foundNew = true;
            }
        }
        // If all 40 tries fail, the last short offset is still used. The result can be within 5
        // units of the enemy or equal to its position.
        if (!foundNew)
        {
            temp += transform.position;
        }
        return temp;
    }

    /// <summary>
    /// Starts the parry.
    /// </summary>
    public virtual void StartParry()
    {
        // Both counters are cleared even when the parry is refused because the orc is mid-swing.
        consideringStopParry = 0;
        consideringParry = 0;
        if (orcCombatBehaviour != null && RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(orcCombatBehaviour, "swinging")))
        {
            return;
        }
        // Ending the sidestep first also restores the colliders. While parrying, blockCollider is
        // on. Orcs and zombies also start the parry on their combat component.
        StopSidestep();
        parrying = true;
        blockCollider.enabled = true;
        if (isOrc || isZombie)
        {
            UnityRuntimeServices.Invoke(orcCombatBehaviour, "StartParry", new object[] { }, typeof(MonoBehaviour));
        }
    }

    /// <summary>
    /// Cancel the parry, to avoid "speed booster"
    /// </summary>
    public virtual void CancelParry()
    {
        // Unlike StopParry, this runs whether or not a parry is active. It leaves
        // consideringStopParry alone and does not tell the orc component.
        consideringParry = 0;
        parrying = false;
        blockCollider.enabled = false;
    }

    /// <summary>
    /// Stops the parry.
    /// </summary>
    public virtual void StopParry()
    {
        // Nothing happens unless a parry is active, so after the first call repeated calls change
        // nothing.
        if (parrying)
        {
            consideringParry = 0;
            consideringStopParry = 0;
            parrying = false;
            blockCollider.enabled = false;
            if (isOrc || isZombie)
            {
                UnityRuntimeServices.Invoke(orcCombatBehaviour, "StopParry", new object[] { }, typeof(MonoBehaviour));
            }
        }
    }

    /// <summary>
    /// Stops the parrying after this.
    /// </summary>
    /// <returns>The paryring after this.</returns>
    public virtual IEnumerator StopParryingAfterThis()
    {
        // The wait is afterParryTime times a random 0.8 to 1.2 times the melee damage multiplier.
        // For example, 1 s × 1.1 × 1.5 = 1.65 s. It is kept as an object, so the loop compares
        // with a runtime operator.
        object afterParryTimeActual = afterParryTime * UnityEngine.Random.Range(0.8f, 1.2f) * (System.Single)UnityRuntimeServices.Invoke(characterData, "GetBasicMeleeDmgMulti", new object[] { }, typeof(MonoBehaviour));
        waitingToStopParry = true;
        float t = 0;
        while (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", t, afterParryTimeActual)))
        {
            // If the parry ends some other way during the wait, the flag is cleared and StopParry
            // is not called.
            if (!parrying)
            {
                waitingToStopParry = false;
                yield break;
            }
            yield return new WaitForEndOfFrame();
            t += Time.deltaTime;
        }
        waitingToStopParry = false;
        if (!parrying)
        {
            yield break;
        }
        StopParry();
    }

    /// <summary>
    /// Does an extraordinary parry on that bastard
    /// </summary>
    /// <param name="pos">The position of the spot to show the parry spark thing at</param>
    public virtual void DoExtraordinaryParry(Vector3 pos)
    {
        // Does nothing when there is no block collider script; otherwise it shows the parry effect
        // at pos.
        if (!blockCollScript)
        {
            return;
        }
        blockCollScript.DoExtraordinaryParry(pos);
    }

    /// <summary>
    /// If the player sneaks up on us while we're not aggroed, raises dmg by a little bit
    /// </summary>
    /// <returns>The hit modifier.</returns>
    public virtual float StealthHitModifier()
    {
        float stealthMulti = 1;
        // The bonus needs the player's velocity, with squared magnitude at or below 0.1, or the
        // Run button not held. It applies only while aggro is below 10. Calling this also starts
        // the aggro coroutine and shows the popup 8% of screen height above the head; otherwise
        // the multiplier is 1.
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(globalGameControls, "characterMotor"), "movement"), "velocity"), "sqrMagnitude"), (System.Single)0.1f)) || !UnityEngine.Input.GetButton("Run"))
        {
            if (instance.aggro < 10)
            {
                stealthMulti = (System.Single)UnityRuntimeServices.Invoke(characterData, "GetStealthHitMulti", new object[] { }, typeof(MonoBehaviour));
                StartCoroutine_Auto(StartAggro());
                Vector3 screenTextOrigin = GetScreenTextOrigin();
                UnityRuntimeServices.Invoke(messageText, "SpawnRisingText", new object[] { new Vector2(screenTextOrigin.x, screenTextOrigin.y + UnityEngine.Screen.height * 0.08f), "SNEAK ATTACK", 1, false, 80 }, typeof(MonoBehaviour));
            }
        }
        return stealthMulti;
    }

    /// <summary>
    /// Sets our hit recovery for some reason
    /// </summary>
    /// <param name="melee">If we were hit in melee</param>
    /// <param name="ss">If it was through a stealthkill</param>
    public virtual void SetCurrentHitRecovery(bool melee, bool ss)
    {
        // A melee hit with ss true gives twice hitRecovery. Other melee hits scale hitRecovery by
        // the melee speed in seconds, and ranged hits by the ranged speed. With hitRecovery 0.5
        // and a melee speed of 0.8, recovery is 0.4.
        if (melee)
        {
            if (ss)
            {
                currentHitRecovery = 2 * instance.hitRecovery;
            }
            else
            {
                currentHitRecovery = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.Invoke(characterData, "GetMeleeSpeedInSeconds", new object[] { }, typeof(MonoBehaviour)), instance.hitRecovery));
            }
        }
        else
        {
            currentHitRecovery = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.Invoke(characterData, "GetRangedSpeed", new object[] { }, typeof(MonoBehaviour)), instance.hitRecovery));
        }
    }

    /// <summary>
    /// Does pretty much general stuff when getting hit, like stopping the spellcast etc
    /// </summary>
    public virtual void DoGeneralTakeHitStuff()
    {
        // Skulls pass the hit to their own behaviour, and mages have their spellcast interrupted.
        if (isSkull)
        {
            skullBehaviour.TakeHit();
        }
        if (isMage)
        {
            StopSpellcast();
        }
    }

    /// <summary>
    /// Called when taking a meleehit to the head/neck
    /// </summary>
    /// <param name="position">Position of the player to see where to face</param>
    public virtual void TakeMeleeHeadshot(Vector3 position)
    {
        // Only handled while hitCounter is 0 and the enemy is not dying. The counter goes up at
        // the end, so later calls do nothing until it is reset.
        if (hitCounter == 0 && !dying)
        {
            StopSidestep();
            DoGeneralTakeHitStuff();
            // A parrier's parry is broken unless it is ignoring the hit while attacking. The orc
            // component's StopParry is also called directly, so it is told even when StopParry
            // does nothing.
            if (instance.enemyType.parrier && (!ignoringHit || !attacking))
            {
                StopParry();
                UnityRuntimeServices.Invoke(orcCombatBehaviour, "StopParry", new object[] { }, typeof(MonoBehaviour));
            }
            hitRecoveryTimer = 0;
            SetCurrentHitRecovery(true, false);
            DmgData dmgData = null;
            object RHS;
            // The damage comes back untyped and is coerced to DmgData when needed.
            RHS = UnityRuntimeServices.Invoke(characterData, "GetMeleeDmg", new object[] { }, typeof(MonoBehaviour));
            if (!(RHS is DmgData))
                RHS = RuntimeServices.Coerce(RHS, typeof(DmgData));
            dmgData = (DmgData)RHS;
            SetArrayIndex();
            // Computed once, since it has side effects, and applied to every damage entry.
            float stealthHitModifier = StealthHitModifier();
            int count;
            // Each entry is multiplied by the headshot multiplier and the stealth modifier and
            // written back, so the popups show final values; then it is taken from HP. For
            // example, 10 × 1.5 × 2 = 30 gives AddHP(-30). Type 5 entries may Freeze and type 3
            // entries may SetOnFire, each on a roll against characterData's chance.
            for (count = 0; count < dmgData.dmg.Length; count++)
            {
                dmgData.dmg[count] = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", dmgData.dmg[count], UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "meleeHeadshotMultiplier")));
                dmgData.dmg[count] *= stealthHitModifier;
                AddHP(-dmgData.dmg[count]);
                if (dmgData.type[count] == 5)
                {
                    if (UnityEngine.Random.value < (System.Single)UnityRuntimeServices.Invoke(characterData, "GetFreezeChance", new object[] { }, typeof(MonoBehaviour)))
                    {
                        Freeze();
                    }
                }
                else if (dmgData.type[count] == 3)
                {
                    if (UnityEngine.Random.value < (System.Single)UnityRuntimeServices.Invoke(characterData, "GetBurnChance", new object[] { }, typeof(MonoBehaviour)))
                    {
                        SetOnFire((System.Single)UnityRuntimeServices.Invoke(characterData, "GetBurnDuration", new object[] { }, typeof(MonoBehaviour)), (System.Single)UnityRuntimeServices.Invoke(characterData, "GetBurnDmgMelee", new object[] { }, typeof(MonoBehaviour)));
                    }
                }
            }
            // The text shows "FACE!" and the first damage number. The second and third numbers
            // appear only when above zero, a tenth of screen height below and above.
            Vector3 screenTextOrigin = GetScreenTextOrigin();
            UnityRuntimeServices.Invoke(messageText, "SpawnRisingText", new object[] { new Vector2(screenTextOrigin.x, screenTextOrigin.y), "FACE!", 1, true, 50 }, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(messageText, "SpawnJumpingText", new object[] { new Vector2(screenTextOrigin.x, screenTextOrigin.y), 0.001f, dmgData.dmg[0].ToString("#.00"), 1, dmgData.crit[0], 120 }, typeof(MonoBehaviour));
            if (dmgData.dmg.Length > 1)
            {
                if (dmgData.dmg[1] > 0)
                    UnityRuntimeServices.Invoke(messageText, "SpawnJumpingText", new object[] { new Vector2(screenTextOrigin.x, screenTextOrigin.y - UnityEngine.Screen.height / 10), 0.001f, dmgData.dmg[1].ToString("#.0"), 3, dmgData.crit[1], 120 }, typeof(MonoBehaviour));
                if (dmgData.dmg.Length > 2)
                {
                    if (dmgData.dmg[2] > 0)
                        UnityRuntimeServices.Invoke(messageText, "SpawnJumpingText", new object[] { new Vector2(screenTextOrigin.x, screenTextOrigin.y + UnityEngine.Screen.height / 10), 0.001f, dmgData.dmg[2].ToString("#.0"), 4, dmgData.crit[2], 120 }, typeof(MonoBehaviour));
                }
            }
            // A sprinting hit adds globalGameControls' run-attack knockback and shows a sprint
            // popup.
            float actualKnockback = dmgData.knockback;
            if (dmgData.sprinting)
            {
                actualKnockback += (System.Single)UnityRuntimeServices.GetProperty(globalGameControls, "runAttackExtraKnockback");
                UnityRuntimeServices.Invoke(messageText, "SpawnRisingText", new object[] { new Vector2(screenTextOrigin.x, screenTextOrigin.y + UnityEngine.Screen.height * 0.05f), "SPRINT BONUS", 1, false, 60 }, typeof(MonoBehaviour));
            }
            PlaySoundTakeMeleeHit(dmgData.type[0]);
            // A surviving enemy is knocked sideways, and PossiblyIgnoreHit sets ignoringHit. A hit
            // animation plays unless the hit is ignored while attacking; Mecanim enemies also stop
            // attacking.
            if (instance.hP > 0)
            {
                PlaySoundTakeDmg();
                SideKnockback(actualKnockback);
                PossiblyIgnoreHit(false);
                if (!ignoringHit || !attacking)
                {
                    if (useMechanim)
                    {
                        if (attacking)
                        {
                            attacking = false;
                        }
                    }
                    if (isOrc || isZombie)
                    {
                        if (useMechanim)
                        {
                            animat.SetTrigger("TakeHeadshot");

                        }
                        else
                        {
                            UnityRuntimeServices.Invoke(anim, "SetPlayOneShot", new object[] { "takeHeadshotMiddle", "idle" }, typeof(MonoBehaviour));
                        }
                        // Orcs and zombies also mark their combat component as takingHit. Blobs
                        // skip the animation while exploding.
                        RuntimeServices.SetProperty(orcCombatBehaviour, "takingHit", true);
                    }
                    else if (isBlob)
                    {
                        if (!exploding)
                        {
                            UnityRuntimeServices.Invoke(anim, "SetSwitchOneShot", new object[] { "takeBodyHit", "idle" }, typeof(MonoBehaviour));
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
                            UnityRuntimeServices.Invoke(anim, "SetPlayOneShot", new object[] { "takeBodyHit", "idle" }, typeof(MonoBehaviour));
                        }
                    }
                }
            }
            else
            {
                if (instance.enemyType.decapitatable)
                {
                    // The decapitation chance is the global rate plus 0.55 on a crit, so 0.2
                    // becomes 0.75. Die is chosen on a successful roll, on damage type 1, or when
                    // armMove's ssstage is 203, 300 or 401; otherwise DieHeadless.
                    float tempDecapChance = (System.Single)UnityRuntimeServices.GetProperty(globalGameControls, "decapitationRate");
                    if (dmgData.crit[0])
                    {
                        tempDecapChance += 0.55f;
                    }
                    if (UnityEngine.Random.value <= tempDecapChance || dmgData.type[0] == 1 || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "ssstage"), 203) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "ssstage"), 300) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "ssstage"), 401))
                    {
                        Die(actualKnockback, false);
                    }
                    else
                    {
                        DieHeadless(actualKnockback);
                    }
                }
                else
                {
                    // Enemies that cannot be decapitated die with the base knockback, without the
                    // sprint bonus.
                    Die(dmgData.knockback, false);
                }
                if (dmgData.crit[0])
                {
                    // A crit kill triggers the global hit slow-motion.
                    UnityRuntimeServices.Invoke(globalGameControls, "HitSlowMo", new object[] { }, typeof(MonoBehaviour));
                }
            }
            // These run after both the survive and kill paths: procs, lifesteal, ending the
            // counter buff, general take-hit handling, then the counter increment.
            DoChanceOnHitProcsMelee();
            DoLifestealHere(dmgData);
            UnityRuntimeServices.Invoke(characterData, "StopCounterBuff", new object[] { }, typeof(MonoBehaviour));
            DoTakeHitThings();
            hitCounter++;
        }
    }

    /// <summary>
    /// The position to spawn the y.text popup, because this is on the "middle level" of enemyinstance abstraction, we need to check for bbblob (attached to the controller rather than headcollider)
    /// </summary>
    /// <returns>The screen text origin.</returns>
    public virtual Vector3 GetScreenTextOrigin()
    {
        Vector3 screenTextOrigin;
        screenTextOrigin = default(Vector3);
        if (!isBlob)
        {
            // The box collider's center is local and is added unrotated to the head position.
            // Blobs use their head object's position alone.
            screenTextOrigin = headColliderObject.transform.position + ((BoxCollider)headColliderObject.GetComponent(typeof(BoxCollider))).center;
        }
        else
        {
            screenTextOrigin = headColliderObject.transform.position;
        }
        // The result is in screen pixels with depth in z; callers use only x and y.
        screenTextOrigin = Camera.main.WorldToScreenPoint(screenTextOrigin);
        return screenTextOrigin;
    }

    /// <summary>
    /// Wraps up the picking the activeCharacter's chance on hit special, but also for the little rage thing used to help mbg.
    /// </summary>
    public virtual void DoChanceOnHitProcsMelee()
    {
        // The active character's first special modifier gives the chance in x, which must be above
        // zero, and the value passed to StartFirewalking in y. The roll is skipped when
        // firewalking is permanent.
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "specialModifiers", new object[] { 0 }), "x"), (object)0)) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "permanentFirewalking")) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityRuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "specialModifiers", new object[] { 0 }), "x"))))
        {
            UnityRuntimeServices.Invoke(characterData, "StartFirewalking", new object[] { UnityRuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "specialModifiers", new object[] { 0 }), "y") }, typeof(MonoBehaviour));
        }
        // The character's own melee procs get this enemy. After that, enemies that rage on taking
        // hits do so.
        UnityRuntimeServices.Invoke(characterData, "DoChanceOnHitProcsMelee", new object[] { (MonoBehaviour)this }, typeof(MonoBehaviour));
        if (isTakeHitRager)
        {
            TakeHitRage();
        }
    }
}
