public partial class EnemyGeneralBehaviour : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Once something makes hitCounter positive, it rises by one per fixed step and goes back to 0
    /// after passing hitDelay. Example: hitDelay 3 gives 1, 2, 3, 4, then 0. At 0 it stays still.
    /// </summary>
    public virtual void FixedUpdate()
    {
        if (hitCounter > 0)
            if (hitCounter <= hitDelay)
                hitCounter++;
            else
                hitCounter = 0;
        if (isSkull)
            return;
        // A moving enemy walks toward currentDestination only when no other action is in control;
        // chargers move through MoveInDirection in Update instead. An enemy standing still can be
        // pushed.
        if (moving)
        {
            if (!beingKnockedBack && !parrying && !attacking && !dying && !takingHit && !takingSimpleParry && !isCharger && !backingOff)
                MoveTowards(currentDestination);
        }
        else
            GetPushed();
        // At full aggro, an enemy in a waypoint area recomputes its route to the player, except
        // sentries, chargers, and when playerInRange is 3.
        if (instance.aggro == 10 && waypointArea >= 0 && !isSentry && !isCharger && playerInRange != 3)
            ChartWayToPlayer();
    }
    /// <summary>
    /// Runs once per frame: gravity, status timers, aggro and tracking, then the AI tick, the parry
    /// and dodge choice, attack timing, hit recovery and step sounds. The previous-frame fields for
    /// swinging and attacking are written last because earlier checks compare against them.
    /// </summary>
    public virtual void Update()
    {
        if (isSkull)
            return;
        // Airborne enemies get a downward force, except flyers inside a pit collider.
        if (!characterController.isGrounded)
        {
            if (!flying || !isInPitCollider)
                downwardForce = new UnityEngine.Vector3(0, -98.1f, 0);
            else
                downwardForce = UnityEngine.Vector3.zero;
            MaybeFallToGround();
        }
        else
            downwardForce = UnityEngine.Vector3.zero;
        // The status timers below advance only while the enemy is aggroed and alive.
        if (instance.aggro > 0 && !dying)
        {
            if (underSpellHeal)
                GetSpellHealed();
            // setNotAttackingTimer counts down. When it goes below zero, attacking is cleared
            // once, and the negative value then turns this block off.
            if (!(setNotAttackingTimer < 0f))
            {
                setNotAttackingTimer -= UnityEngine.Time.deltaTime;
                if (!(setNotAttackingTimer >= 0f))
                    SetAttacking(false);
            }
            // The three hazard timers share one rule: a negative value means off, Start…Hurt sets
            // 0, and each time the timer passes its interval one more damage coroutine runs and
            // the timer returns to 0.
            if (!(acidHurtTimer < 0f))
            {
                acidHurtTimer += UnityEngine.Time.deltaTime;
                if (!(acidHurtTimer <= acidHurtInterval))
                {
                    StartCoroutine_Auto(DoAcidHurt());
                    acidHurtTimer = 0f;
                }
            }
            if (!(lavaHurtTimer < 0f))
            {
                lavaHurtTimer += UnityEngine.Time.deltaTime;
                if (!(lavaHurtTimer <= lavaHurtInterval))
                {
                    StartCoroutine_Auto(DoLavaHurt());
                    lavaHurtTimer = 0f;
                }
            }
            if (!(firewalkHurtTimer < 0f))
            {
                firewalkHurtTimer += UnityEngine.Time.deltaTime;
                if (!(firewalkHurtTimer <= firewalkHurtInterval))
                {
                    StartCoroutine_Auto(DoFirewalkHurt());
                    firewalkHurtTimer = 0f;
                }
            }
            // The freeze counts down to Unfreeze and is clamped to 0 so this block stops.
            if (!(currentFreezeDuration <= 0f))
            {
                currentFreezeDuration -= UnityEngine.Time.deltaTime;
                if (!(currentFreezeDuration >= 0f))
                {
                    currentFreezeDuration = 0f;
                    Unfreeze();
                }
            }
            // A burn tick lands when the remaining time modulo burnInterval is less than this
            // frame's deltaTime, i.e. when the countdown crosses a multiple of the interval.
            // Example: interval 0.5, remaining 2.01 and deltaTime 0.02 give 0.01 < 0.02, so a
            // tick.
            if (!(currentBurnDuration <= 0f))
            {
                if (!(currentBurnDuration % burnInterval >= UnityEngine.Time.deltaTime))
                {
                    TakeBurnDmg();
                    currentBurnIntervals -= 1f;
                }
                currentBurnDuration -= UnityEngine.Time.deltaTime;
                if (!(currentBurnDuration >= 0f))
                {
                    // Ticks missed through frame timing are paid in one hit at the end: per-tick
                    // damage times the ticks left. Example: 2 ticks of 2 left give one 4-damage
                    // hit.
                    if (!(currentBurnIntervals <= 0f))
                    {
                        currentBurnDamage *= currentBurnIntervals;
                        TakeBurnDmg();
                    }
                    currentBurnDuration = 0f;
                    StopBurning();
                }
            }
            // At aggro 10, range and sight are refreshed every frame, not only on AI ticks.
            if (instance.aggro == 10)
            {
                playerInRange = PlayerInRange();
                playerInSight = PlayerInSight();
                // A new player swing (off last frame, on now) resets hitCounter.
                if (!playerPreviousFrameSwinging && System.Convert.ToBoolean(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "swinging")))
                    hitCounter = 0;
                if (isOrc || isZombie)
                {
                    // Without mechanim, orcs and zombies take attacking from orcCombatBehaviour's
                    // swinging state.
                    if (!useMechanim)
                        attacking = (bool)UnityScript.Lang.UnityRuntimeServices.GetProperty(orcCombatBehaviour, "swinging");
                    // While parrying, the weapon colliders turn on when the player starts a swing
                    // and off when it ends.
                    if (parrying)
                    {
                        if (System.Convert.ToBoolean(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "swinging")) && !playerPreviousFrameSwinging)
                            SetWeaponCollidersActive(true);
                        if (!System.Convert.ToBoolean(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "swinging")) && playerPreviousFrameSwinging)
                            SetWeaponCollidersActive(false);
                    }
                }
                else if (!useMechanim)
                    if (System.Convert.ToBoolean(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "currentFrame"), UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "activeAnimation"), "frames"))) && attacking)
                        attacking = true;
                    else
                    {
                        // For other non-mechanim enemies, attacking stays on while the current
                        // frame is below the animation's frame count. After that the enemy either
                        // enters after-attack idle or clears attacking, and stops ignoring hits.
                        if (doesAfterAttackIdle)
                            StartCoroutine_Auto(StartAfterAttackIdle());
                        else
                            attacking = false;
                        ignoringHit = false;
                    }
                if (attacking)
                    lookAtPlayer = false;
                else
                    lookAtPlayer = true;
            }
        }
        // && binds tighter than ||, so forceLookAtPlayer turns the enemy toward the player
        // whatever the other flags are.
        if (lookAtPlayer && !attacking && !charging && !stunned && !disengaged && !doingPathfinding || forceLookAtPlayer)
            LookAt(player.transform);
        // The checks below run only on AI ticks, at the rate aITick sets.
        if (aITick() && !dying)
        {
            playerInRange = PlayerInRange();
            playerInSight = PlayerInSight();
            // The last known position is the player's own position when seen outside a waypoint
            // area; otherwise it is the first entry of waypointPath, else of path.
            if (playerInSight)
            {
                if (waypointArea < 0)
                    lastKnownPlayerPosition = player.transform.position;
            }
            else
                if (waypointPath.length > 0)
                    lastKnownPlayerPosition = (UnityEngine.Vector3)waypointPath[0];
                else
                    if (path.length > 0)
                    lastKnownPlayerPosition = (UnityEngine.Vector3)path[0];
            // Range 1: seeing the player aggroes an idle enemy and ends any parry.
            if (!doingPathfinding)
                if (playerInRange == 1)
                {
                    if (playerInSight)
                    {
                        lastKnownPlayerPosition = player.transform.position;
                        if (instance.aggro == 0)
                            StartCoroutine(StartAggro());
                    }
                    if (parrying)
                        StopParry();
                }
                else
                    if (playerInRange == 2)
                {
                    // In range 2, and in range 3 for non-shooters, an idle enemy aggroes on sight.
                    // If the player is not seen but is running (movement sqrMagnitude above 0.1
                    // with Run held), the enemy turns toward the player.
                    if (instance.aggro == 0)
                        if (playerInSight)
                        {
                            LookAt(player.transform);
                            StartCoroutine(StartAggro());
                        }
                        else
                            if (System.Convert.ToBoolean(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "characterMotor"), "movement"), "velocity"), "sqrMagnitude"), 0.1f)) && UnityEngine.Input.GetButton("Run") && !stunned && !disengaged)
                        {
                            LookAt(player.transform);
                            if (playerInSight)
                                StartCoroutine(StartAggro());
                        }
                }
                else
                    if (playerInRange == 3)
                    if (!instance.enemyType.shooter)
                    {
                        if (instance.aggro == 0)
                            if (playerInSight)
                                StartCoroutine(StartAggro());
                            else
                                if (System.Convert.ToBoolean(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "characterMotor"), "movement"), "velocity"), "sqrMagnitude"), 0.1f)) && UnityEngine.Input.GetButton("Run") && !stunned && !disengaged)
                            {
                                LookAt(player.transform);
                                if (playerInSight)
                                    StartCoroutine(StartAggro());
                            }
                    }
                    else
                        if (playerInSight)
                    {
                        // In range 3, a shooter that sees the player aggroes and restarts the
                        // attack cycle once attackTimer has passed the interval.
                        lastKnownPlayerPosition = player.transform.position;
                        if (instance.aggro == 0)
                            StartCoroutine(StartAggro());
                        if (!parrying)
                            if (!takingHit || takingHit && ignoringHit)
                                if (!dying && !takingSimpleParry && !isBlob && !(attackTimer <= currentAttackInterval))
                                    attackTimer = 0f;
                    }
            if (instance.aggro == 10 && !dying)
            {
                // Mages of types 0 to 2 restart the attack cycle whenever attackTimer has passed
                // the interval and nothing blocks them, whatever the range.
                if (isMage)
                    if (mageType == 1 || mageType == 0 || mageType == 2)
                        if (!parrying)
                            if (!takingHit || takingHit && ignoringHit)
                                if (!dying && !takingSimpleParry && !disengaged && !(attackTimer <= currentAttackInterval))
                                    attackTimer = 0f;
                // An idle enemy chases lastKnownPlayerPosition; a disengaged one goes after
                // desiredObject instead.
                if (!attacking && !parrying && !exploding && !isCharger && !disengaged && !isSentry)
                    MoveTo(lastKnownPlayerPosition);
                else
                    if (disengaged)
                    if ((bool)(UnityEngine.Object)desiredObject && (UnityEngine.Object)desiredObject != (UnityEngine.Object)null)
                    {
                        // An object meant to be opened is pursued only while its PointToChild
                        // target still has the "use" tag; once the tag is gone, the use is
                        // cancelled.
                        if (wantingToOpenChestOrSomething)
                            if (((PointToChild)desiredObject.GetComponent(typeof(PointToChild))).thing.CompareTag("use"))
                            {
                                if (!alreadyUsingObject)
                                    MoveToObject(desiredObject);
                            }
                            else
                            {
                                UnityEngine.MonoBehaviour.print((object)"CancelObjectUse because use-tag gone.");
                                CancelObjectUse(true);
                            }
                        else
                            if (!alreadyUsingObject)
                            MoveToObject(desiredObject);
                    }
                    else
                    {
                        UnityEngine.MonoBehaviour.print((object)"CancelObjectUse because object gone.");
                        CancelObjectUse(true);
                    }
                // Without sight, a stopped enemy that is not tracking, pathfinding or charging
                // drops aggro, while a moving one opens doors in its way. When trackingFinished is
                // set, tracking starts with pathWaypointsToCheck reset to 0.
                if (!playerInSight)
                {
                    if (!moving)
                    {
                        if (!trackingPlayer && !doingPathfinding && !charging)
                            UnAggro();
                    }
                    else
                    {
                        if (!trackingPlayer)
                            TEST = true;
                        OpenDoorIfInTheWay();
                    }
                    if (trackingFinished && !isCharger && !isSentry)
                    {
                        trackingPlayer = true;
                        pathWaypointsToCheck = 0;
                    }
                }
            }
            // Idle prowlers wander. An aggroed enemy gives up when pathWaypointsToCheck is
            // negative and no sight, tracking, disengage, pathfinding or charger status keeps it.
            if (instance.aggro == 0)
            {
                // A moving prowler that covered less than the square root of sqrMinMoveDistance
                // since the last tick picks a new random destination. An idle one adds
                // aITickInterval per tick until maxProwlIdleTime triggers a new destination.
                if (instance.enemyType.prowler && path.length == 0)
                {
                    if (moving)
                        if (!((this.transform.position - lastTransformPosition).sqrMagnitude >= sqrMinMoveDistance))
                        {
                            MoveTo(FindRandomDestination());
                            prowlIdleTime = 0f;
                        }
                    if (!moving && !sidestepping && !backingOff)
                    {
                        prowlIdleTime += aITickInterval;
                        if (!(prowlIdleTime < instance.enemyType.maxProwlIdleTime))
                        {
                            MoveTo(FindRandomDestination());
                            prowlIdleTime = 0f;
                        }
                    }
                }
            }
            else
                if (pathWaypointsToCheck < 0 && !trackingPlayer && !playerInSight && !disengaged && !doingPathfinding && !isCharger)
                UnAggro();
            playerPreviousTickTargeting = (bool)UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "targeting");
            // Dodgers never start a backoff here, and a sidestep is tried only when no backoff
            // starts.
            if (ShouldBackoff() && !isDodger)
                StartBackoff();
            else
                if (CanSidestep())
                StartSidestep();
            // After attacking on the last tick, an enemy below full aggro turns to face the
            // player.
            if (previousTickAttacking && instance.aggro < 10 && !charging && !stunned)
                LookAt(player.transform);
            // Tick bookkeeping: position for the prowl stuck check, plus attacking and targeting
            // for the next tick.
            lastTransformPosition = this.transform.position;
            previousTickAttacking = attacking;
            playerPreviousTickTargeting = (bool)UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "targeting");
        }
        // Between ticks too, when the player is not seen, the target follows the head of
        // waypointPath or path.
        if (!playerInSight)
            if (waypointPath.length > 0)
                lastKnownPlayerPosition = (UnityEngine.Vector3)waypointPath[0];
            else
                if (path.length > 0)
                lastKnownPlayerPosition = (UnityEngine.Vector3)path[0];
        // While tracking without sight, the player's position is pushed onto path: once at the
        // start (trackingMaxTimer 0), then each time trackingTimer passes trackingInterval. Each
        // later push adds a waypoint to check, until trackingMaxTimer reaches playerTrackTime.
        // Seeing the player again clears the path and ends tracking.
        if (trackingPlayer)
            if (!playerInSight)
            {
                if (System.Convert.ToBoolean(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", trackingMaxTimer, UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "playerTrackTime"))))
                {
                    if (!(trackingMaxTimer > 0f))
                    {
                        path.Push((object)player.transform.position);
                        trackingFinished = false;
                    }
                    trackingTimer += UnityEngine.Time.deltaTime;
                    if (!(trackingTimer <= trackingInterval))
                    {
                        path.Push((object)player.transform.position);
                        trackingTimer = 0f;
                        pathWaypointsToCheck++;
                    }
                    trackingMaxTimer += UnityEngine.Time.deltaTime;
                }
            }
            else
            {
                ((System.Collections.CollectionBase)path).Clear();
                trackingPlayer = false;
                // -1 means there are no waypoints left to check, which is the condition the tick's
                // UnAggro waits for.
                pathWaypointsToCheck = -1;
            }
        else
        {
            // Without tracking, both timers reset so the next track starts from zero.
            trackingTimer = 0f;
            trackingMaxTimer = 0f;
        }
        // Blobs restart their attack cycle on sight at full aggro; exploders start exploding when
        // OughtToExplode says so.
        if (isBlob)
        {
            if (playerInSight && instance.aggro == 10 && !dying && !exploding && !(attackTimer <= currentAttackInterval))
                attackTimer = 0f;
            if (instance.enemyType.exploder && OughtToExplode())
                StartCoroutine_Auto(InitiateExplosion());
        }
        // A sidestep takes precedence over a backoff, and neither runs while disengaged.
        if (!disengaged)
            if (sidestepping)
                Sidestep();
            else
                if (backingOff)
                Backoff();
        // Melee cycle: a free, fully aggroed enemy in range 3 (or a non-shooter mage) that is not
        // a shooter, blob or disengaged restarts attackTimer once it passes the interval. It may
        // also weigh a parry while the player is targeting it.
        if (!parrying && (!takingHit || takingHit && ignoringHit) && !takingSimpleParry && !dying && (playerInRange == 3 || isMage && !instance.enemyType.shooter) && instance.aggro == 10 && !instance.enemyType.shooter && !isBlob && !disengaged)
        {
            if (!(attackTimer <= currentAttackInterval))
                attackTimer = 0f;
            // Attacking on the previous frame cancels any parry being weighed.
            if (!attacking && instance.enemyType.parrier && System.Convert.ToBoolean(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "targeting")) && !backingOff)
                if (previousFrameAttacking)
                    consideringParry = 0f;
                else
                {
                    // Non-dodgers are marked as having tried already, so they never roll to dodge.
                    if (consideringParry == 0f)
                        triedDodgingThisConsideration = !isDodger;
                    // consideringParry ramps from 0 to 1 at considerParrySpeed per second; at
                    // speed 2 that takes 0.5 s. At the top, a roll under simpleParryRate starts a
                    // parry; otherwise it starts again from 0.
                    consideringParry = UnityEngine.Mathf.MoveTowards(consideringParry, 1f, considerParrySpeed * UnityEngine.Time.deltaTime);
                    if (!(consideringParry <= 0.999f))
                        if (!(UnityEngine.Random.value >= instance.simpleParryRate))
                            StartParry();
                        else
                            consideringParry = 0f;
                    else
                        if (!triedDodgingThisConsideration && System.Convert.ToBoolean(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", consideringParry, Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", 0.3f, UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "GetSSRuntimeMultiForComparison", new object[]{}, typeof(UnityEngine.MonoBehaviour))))))
                        if (!(UnityEngine.Random.value >= dodgeRate))
                        {
                            // The dodge roll comes once consideringParry passes 0.3 × armMove's
                            // multiplier. A success backs off only if ShouldBackoff allows; a
                            // failed roll marks the dodge as tried for this round.
                            if (ShouldBackoff())
                            {
                                consideringParry = 0f;
                                StartBackoff();
                            }
                        }
                        else
                            triedDodgingThisConsideration = true;
                }
        }
        else
        {
            // Otherwise a parrying orc works toward dropping the parry. consideringStopParry ramps
            // while the player targets without swinging, and jumps to 1 when the player stops
            // targeting and armMove says to stop; the parry ends near 1.
            consideringParry = 0f;
            if (parrying)
                if (isOrc)
                {
                    if (System.Convert.ToBoolean(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "targeting")))
                    {
                        if (!System.Convert.ToBoolean(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "swinging")))
                            consideringStopParry = UnityEngine.Mathf.MoveTowards(consideringStopParry, 1f, considerStopParrySpeed * UnityEngine.Time.deltaTime);
                    }
                    else
                        if (System.Convert.ToBoolean(UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "ShouldNMEsStopParrying", new object[]{}, typeof(UnityEngine.MonoBehaviour))))
                        consideringStopParry = 1f;
                    if (!(consideringStopParry <= 0.999f))
                        StopParry();
                }
        }
        // attackTimer climbs from 0 to currentAttackInterval, and an attack is chosen only on a
        // frame where it equals 0. It then climbs until reset to 0 again. A delayed attack leaves
        // it at 0, so the choice repeats next frame.
        if (!(attackTimer >= currentAttackInterval) && !parrying && !moving && !disengaged)
        {
            if (attackTimer == 0f)
                if (!isBlob)
                {
                    // Each attack fixes its own interval using the current rage multiplier.
                    ResetAttackInterval();
                    // Bursters start a burst of burstLength attacks with chance nmeBurstRate, and
                    // each burst attack multiplies its interval by burstIntervalMulti. Example:
                    // interval 2 with multiplier 0.5 gives 1 s between burst attacks.
                    if (instance.enemyType.burster)
                    {
                        if (bursting == 0 && System.Convert.ToBoolean(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "nmeBurstRate"))))
                            bursting = instance.enemyType.burstLength;
                        if (bursting > 0)
                        {
                            bursting--;
                            currentAttackInterval = System.Convert.ToSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", currentAttackInterval, UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "burstIntervalMulti")));
                        }
                    }
                    // Melee block breakers use blockBreakerRate when the player is parrying and
                    // blockBreakerRateNoParry otherwise. For mages: a negative mageType never uses
                    // one, shooters use one when attacksUntilSpellcast is 0, and other mages use
                    // one when the player is not in range 3.
                    if (instance.enemyType.blockBreaker)
                        if (!isMage)
                        {
                            nextIsBlockBreaker = false;
                            if (System.Convert.ToBoolean(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "parrying")))
                            {
                                if (System.Convert.ToBoolean(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "blockBreakerRate"))))
                                    nextIsBlockBreaker = true;
                            }
                            else
                                if (System.Convert.ToBoolean(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "blockBreakerRateNoParry"))))
                                nextIsBlockBreaker = true;
                        }
                        else
                            if (mageType < 0)
                            nextIsBlockBreaker = false;
                        else
                            if (instance.enemyType.shooter)
                            nextIsBlockBreaker = attacksUntilSpellcast == 0;
                        else
                            nextIsBlockBreaker = !(playerInRange == 3);
                    // Spike pushers always use one when the player can be pushed into spikes.
                    if (isIntoSpikesPusher && CanPushPlayerIntoSpikes())
                        nextIsBlockBreaker = true;
                    // An attack needs the player alive and this enemy not already attacking and
                    // not blind. Melee attacks wait while characterData reports the player was
                    // just hit in melee, and afterwards start its melee pause. Chargers begin a
                    // charge instead.
                    if (!dying && System.Convert.ToBoolean(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "hP"), 0)) && !attacking && !blind)
                        if (!isCharger)
                            if (instance.enemyType.shooter || isCharger || isSkull || !System.Convert.ToBoolean(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "playerJustGotMeleeed")))
                            {
                                Attack();
                                delayAttack = false;
                                if (!instance.enemyType.shooter && !isCharger && !isSkull)
                                    UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "StartMeleePause", new object[]{}, typeof(UnityEngine.MonoBehaviour));
                            }
                            else
                                delayAttack = true;
                        else
                            StartCoroutine_Auto(StartCharging());
                }
                else
                    if (!dying && System.Convert.ToBoolean(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "hP"), 0)) && !attacking && !exploding && !blind)
                if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "currentFrame"), 1))
                {
                    // Blobs attack only while their animation is on frame 1, and otherwise wait.
                    Attack();
                    delayAttack = false;
                }
                else
                    delayAttack = true;
            // While delayAttack is set, attackTimer stays at 0.
            if (!delayAttack)
                attackTimer += UnityEngine.Time.deltaTime;
        }
        // Chargers keep moving in the charge direction unless knocked back.
        if (charging && !beingKnockedBack)
            MoveInDirection(currentMoveInDir);
        // takingHit stays true until hitRecoveryTimer reaches currentHitRecovery. After a ranged
        // hit, the timer advances by deltaTime × rangedHitRecoveryMulti instead.
        if (!(hitRecoveryTimer >= currentHitRecovery))
        {
            takingHit = true;
            if (rangedRecovery)
                hitRecoveryTimer = System.Convert.ToSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", hitRecoveryTimer, Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityEngine.Time.deltaTime, UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "rangedHitRecoveryMulti"))));
            else
                hitRecoveryTimer += UnityEngine.Time.deltaTime;
        }
        else
        {
            takingHit = false;
            rangedRecovery = false;
        }
        // For non-mechanim enemies other than typeID 1 that are moving (or are non-exploding
        // blobs), a step sound plays when soundCues[currentFrame - 1] is 1 and the frame differs
        // from the last one, so each cued frame plays once. acidTouch enemies also leave a puddle.
        if (moving || isBlob && !exploding)
            if (instance.enemyType.typeID != 1 && !useMechanim && System.Convert.ToBoolean(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "activeAnimationSet"), "soundCues"), "length"), 0)) && System.Convert.ToBoolean(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "currentFrame"), UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "activeAnimationSet"), "soundCues"), "length"))) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(Boo.Lang.Runtime.RuntimeServices.GetSlice(UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "activeAnimationSet"), "soundCues", new object[]{Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "currentFrame"), 1)}), 1) && !Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "currentFrame"), (object)previousAnimFrame))
            {
                PlaySoundStep();
                if (acidTouch)
                    SpawnAcidPuddle();
            }
        // Full mobility returns once the enemy is no longer stuck to an object.
        if (immobilizationMultiplier == 0f && !(bool)(UnityEngine.Object)objectStuckTo)
            immobilizationMultiplier = 1f;
        if (!useMechanim)
            previousAnimFrame = System.Convert.ToInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(anim, "currentFrame"));
        playerPreviousFrameSwinging = (bool)UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "swinging");
        previousFrameAttacking = attacking;
    }
    /// <summary>
    /// Sets the next attack's interval to the instance value times the rage multiplier.
    /// </summary>
    public virtual void ResetAttackInterval()
    {
        currentAttackInterval = instance.attackInterval;
        currentAttackInterval *= GetRageAttackIntervalMulti();
    }
    /// <summary>
    /// Generator for the spellcast coroutine; each enumeration gets a new enumerator bound to the
    /// same enemy.
    /// </summary>
    [System.Serializable]
    internal sealed class SpellcastGenerator : Boo.Lang.GenericGenerator<UnityEngine.WaitForEndOfFrame>
    {
        internal EnemyGeneralBehaviour self;
        
        public SpellcastGenerator (EnemyGeneralBehaviour self_)
        {
            this.self = self_;
        }
        
        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForEndOfFrame> GetEnumerator ()
        {
            return new SpellcastGenerator.SpellcastEnumerator(self);
        }
        
        [System.Serializable]
        internal sealed class SpellcastEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForEndOfFrame>, System.Collections.IEnumerator
        {
            /// <summary>
            /// Targets are gathered at the start for buffer mages. For other mages the list stays
            /// null until cast time, when an empty array is used.
            /// </summary>
            internal UnityScript.Lang.Array spellTargets;
            
            /// <summary>
            /// timer and duration measure the current phase: a 0.5 s wind-up, then
            /// spellcastTimeByMageType[mageType].
            /// </summary>
            internal float timer;
            
            internal float duration;
            
            internal bool castSucceeded;
            
            internal EnemyGeneralBehaviour self;
            
            public SpellcastEnumerator (EnemyGeneralBehaviour self_)
            {
                this.self = self_;
            }
            
            /// <summary>
            /// State machine. The start (default) checks buffer-mage targets, triggers the
            /// spellcast animation and begins the wind-up. State 2 continues the wind-up, after
            /// which the staff effects light and CastSpell runs. State 3 waits out the cast time,
            /// and state 1 is finished.
            /// </summary>
            public override bool MoveNext ()
            {
                switch (this._state)
                {
                    case 1:
                        return false;
                    case 2:
                        timer += UnityEngine.Time.deltaTime;
                        break;
                    case 3:
                        timer += UnityEngine.Time.deltaTime;
                        return ContinueCast();
                    default:
                        spellTargets = null;
                        if (self.IsBufferMage())
                        {
                            spellTargets = self.GetSpelltargets();
                            // A buffer mage with no targets in the room goes inactive and casts
                            // nothing.
                            if (spellTargets.length == 0)
                            {
                                self.MageGoInactive();
                                return false;
                            }
                        }
                        // Dodge, StartSpellcast and GoBackToIdle are reset before StartSpellcast
                        // is set, so a leftover trigger cannot override the cast animation.
                        self.animat.ResetTrigger("Dodge");
                        self.animat.ResetTrigger("StartSpellcast");
                        self.animat.ResetTrigger("GoBackToIdle");
                        self.animat.SetTrigger("StartSpellcast");
                        UnityScript.Lang.UnityRuntimeServices.Invoke(self.orcCombatBehaviour, "StartSpellcast", new object[]{}, typeof(UnityEngine.MonoBehaviour));
                        self.attacking = true;
                        self.stoppingSpellcast = false;
                        timer = 0f;
                        duration = 0.5f;
                        break;
                }
                // Both waiting phases check stoppingSpellcast every frame, so StopSpellcast during
                // the wind-up ends the sequence before CastSpell runs.
                if (!self.stoppingSpellcast && timer < duration)
                    return Yield(2, new UnityEngine.WaitForEndOfFrame());
                if (self.stoppingSpellcast)
                    return false;
                self.SetStaffFXActive(true);
                if (spellTargets == null)
                    spellTargets = new UnityScript.Lang.Array();
                castSucceeded = self.CastSpell(spellTargets);
                // A failed cast ends the sequence at once through StopSpellcast.
                if (!castSucceeded)
                    return FinishSpellcast();
                timer = 0f;
                duration = System.Convert.ToSingle(Boo.Lang.Runtime.RuntimeServices.GetSlice(EnemyGeneralBehaviour.globalGameControls, "spellcastTimeByMageType", new object[]{self.mageType}));
                return ContinueCast();
            }
            
            /// <summary>
            /// Waits one frame at a time in state 3 until the cast time passes, then finishes.
            /// </summary>
            private bool ContinueCast ()
            {
                if (!self.stoppingSpellcast && timer < duration)
                    return Yield(3, new UnityEngine.WaitForEndOfFrame());
                if (self.stoppingSpellcast)
                    return false;
                return FinishSpellcast();
            }
            
            /// <summary>
            /// StopSpellcast also disenchants every target this mage buffed, and state 1 makes
            /// later MoveNext calls return false.
            /// </summary>
            private bool FinishSpellcast ()
            {
                self.StopSpellcast();
                YieldDefault(1);
                return false;
            }
        }
    }
    /// <summary>
    /// Generator for the acid-hurt coroutine; each enumeration gets a new enumerator.
    /// </summary>
    [System.Serializable]
    internal sealed class AcidHurtGenerator : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal EnemyGeneralBehaviour self;
        
        public AcidHurtGenerator (EnemyGeneralBehaviour self_)
        {
            this.self = self_;
        }
        
        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator ()
        {
            return new AcidHurtGenerator.AcidHurtEnumerator(self);
        }
        
        [System.Serializable]
        internal sealed class AcidHurtEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            internal float damage;
            
            internal EnemyGeneralBehaviour self;
            
            public AcidHurtEnumerator (EnemyGeneralBehaviour self_)
            {
                this.self = self_;
            }
            
            /// <summary>
            /// At the start it ends at once if dying; otherwise it plays the sizzle and waits 0.125
            /// s. In state 2 it applies the baseNMELavaDmg curve damage through TakeAcidDmg with
            /// isActuallyLava true, rolls for burning with the lava burn damage, and ends.
            /// </summary>
            public override bool MoveNext ()
            {
                switch (this._state)
                {
                    case 1:
                        return false;
                    case 2:
                        damage = System.Convert.ToSingle(UnityScript.Lang.UnityRuntimeServices.Invoke(EnemyGeneralBehaviour.globalGameControls, "GetCurveAt", new object[]{UnityScript.Lang.UnityRuntimeServices.GetProperty(EnemyGeneralBehaviour.globalGameControls, "baseNMELavaDmg")}, typeof(UnityEngine.MonoBehaviour)));
                        self.TakeAcidDmg(damage, 3, true);
                        if (System.Convert.ToBoolean(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityScript.Lang.UnityRuntimeServices.Invoke(EnemyGeneralBehaviour.characterData, "GetBurnChance", new object[]{}, typeof(UnityEngine.MonoBehaviour)))))
                            self.SetOnFire(System.Convert.ToSingle(UnityScript.Lang.UnityRuntimeServices.Invoke(EnemyGeneralBehaviour.characterData, "GetBurnDuration", new object[]{}, typeof(UnityEngine.MonoBehaviour))), System.Convert.ToSingle(UnityScript.Lang.UnityRuntimeServices.Invoke(EnemyGeneralBehaviour.characterData, "GetBurnDmgLava", new object[]{}, typeof(UnityEngine.MonoBehaviour))));
                        YieldDefault(1);
                        return false;
                    default:
                        if (self.dying)
                        {
                            YieldDefault(1);
                            return false;
                        }
                        self.PlayAcidSound();
                        return Yield(2, new UnityEngine.WaitForSeconds(0.125f));
                }
            }
        }
    }
    [System.Serializable]
    internal sealed partial class SecondsWaitGenerator : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal EnemyGeneralBehaviour self;
        
        public SecondsWaitGenerator (EnemyGeneralBehaviour self_)
        {
            this.self = self_;
        }
        
        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator ()
        {
            return new SecondsWaitGenerator.SecondsWaitEnumerator(self);
        }
        
        [System.Serializable]
        internal sealed partial class SecondsWaitEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            internal float amount;
            
            internal EnemyGeneralBehaviour self;
            
            public SecondsWaitEnumerator (EnemyGeneralBehaviour self_)
            {
                this.self = self_;
            }
            
            /// <summary>
            /// Waits once for amount seconds, then ends; amount is 0 unless it is set after
            /// construction.
            /// </summary>
            public override bool MoveNext ()
            {
                switch (this._state)
                {
                    case 1:
                        return false;
                    case 2:
                        YieldDefault(1);
                        return false;
                    default:
                        return Yield(2, new UnityEngine.WaitForSeconds(amount));
                }
            }
        }
    }
}
