/*
 * Handles damage and death for an enemy: each hit entry point fetches or builds a DmgData, lowers
 * hP through AddHP, then either kills the enemy or starts a knockback coroutine and a hit
 * animation. Death runs through Die or directedDie, which stop combat state, drop loot, record the
 * death on the world marker and either swap in a corpse prefab or play a death animation. Hit
 * handlers leave flags such as spikedThisKnockback, gettingSpikedToDeathRightNow and
 * deadParentObject that Die reads later, and the dying flag blocks most paths once death has
 * begun. Pushing by the player takes two calls: SetPushVector stores a vector, and GetPushed
 * applies it once and clears it.
 */
using UnityEngine;

public partial class EnemyGeneralBehaviour : MonoBehaviour
{
	
    /// <summary>
    /// Works only while not dying. Damage comes from characterData's sack-smack value, not from the
    /// caller. An enemy that is knockback-immune, or immune while engaged (not disengaged), or
    /// stuck triggers speech 6 and returns before any damage, so these enemies take no harm from
    /// this attack.
    /// </summary>
    public virtual void TakeSackSmack() {
        DmgData dmgDat = (characterData.GetSackSmackDmg() as DmgData);
        if (!(dying))
        {
            // The engaged-only immunity is tested first, so a disengaged enemy with that flag
            // still reaches the plain immuneToKnockback and stuck check below.
            if ((immuneToKnockbackWhenEngaged && (!(disengaged))))
            {
                globalGameControls.DoKingsSpeech(6);
                return;
            }
            else
            {
                if ((immuneToKnockback || stuck))
                {
                    globalGameControls.DoKingsSpeech(6);
                    return;
                }
                MaybeTellArmStop();
                Vector3 headPos = GetHeadPos();
                StopSidestep();
                StartCoroutine(StartAggro());
                if (instance.enemyType.parrier)
                {
                    StopParry();
                    orcCombatBehaviour.StopParry();
                }
                // Resets the recovery timer and chooses melee recovery: the true arguments and
                // rangedRecovery = false here are the opposite of TakeSpecificDamage's ranged
                // settings.
                hitRecoveryTimer = 0;
                SetCurrentHitRecovery(true, true);
                rangedRecovery = false;
                SetArrayIndex();
                // Damage is applied as negative HP, for example dmg[0] = 7.5 gives AddHP(-7.5).
                AddHP((0 - dmgDat.dmg[0]));
                Vector2 popoffPos = new Vector2();
                Vector3 screenPos = Camera.main.WorldToScreenPoint(headPos);
                popoffPos = new Vector2(screenPos.x, screenPos.y);
                // The number pops up only for positive damage. The "#.0" format prints one decimal
                // with no leading zero, so 12.34 shows "12.3" and 0.5 shows ".5".
                if ((dmgDat.dmg[0] > 0))
                {
                    messageText.SpawnJumpingText(popoffPos, 0.001f, dmgDat.dmg[0].ToString("#.0"), 1, dmgDat.crit[0], 200);
                }
                if ((instance.hP <= 0))
                {
                    // Type 3 damage takes the directed path, which knocks the body away from the
                    // head position. Other types use Die, which also receives the spiked flag.
                    if ((dmgDat.type[0] == 3))
                    {
                        directedDie(dmgDat.knockback, headPos);
                        return;
                    }
                    else
                    {
                        Die(dmgDat.knockback, dmgDat.spiked);
                        return;
                    }
                }
                else
                {
                    PlaySoundTakeDmg();
                    if ((dmgDat.type[0] == 3))
                    {
                        // The first argument is the total knockback divided by baseKnockbackSteps,
                        // for example 20 and 5 give 4.
                        StartCoroutine(directedKnockback((dmgDat.knockback / baseKnockbackSteps), dmgDat.knockback, headPos));
                    }
                    else
                    {
                        StartCoroutine(Knockback((dmgDat.knockback / baseKnockbackSteps), dmgDat.knockback));
                    }
                    // Blobs that are already exploding get no hit animation. Blobs switch to the
                    // one-shot clip, while other enemies play it.
                    if (isBlob)
                    {
                        if (!(exploding))
                        {
                            if (useMechanim)
                            {
                                animat.SetTrigger("TakeHit");
                            }
                            else
                            {
                                anim.SetSwitchOneShot("takeBodyHit", "idle");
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
                            anim.SetPlayOneShot("takeBodyHit", "idle");
                        }
                    }
                    // Orcs and zombies keep a second combat component whose takingHit flag must be
                    // set as well, so both components agree the enemy is reacting to a hit.
                    if ((isOrc || isZombie))
                    {
                        orcCombatBehaviour.takingHit = true;
                    }
                    ignoringHit = false;
                    takingHit = true;
                    // ignoringHit is cleared and takingHit set before DoTakeHitThings, which can
                    // therefore rely on those flags.
                    DoTakeHitThings();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Sends lunge damage through the ranged-hit path. The direction argument is the camera's
    /// backward axis in world space, so the hit is treated as coming from the viewer's side.
    /// </summary>
    public virtual void TakeLunge(Vector3 position) {
        DmgData dmgDat = (characterData.GetLungeDmg() as DmgData);
        TakeRangedHit(position, Camera.main.transform.TransformDirection(-Vector3.forward), dmgDat, false);
        PlaySoundTakeMeleeHit(0);
    }

    /// <summary>
    /// Same as TakeLunge but routed to the ranged headshot handler, so headshot rules apply to
    /// lunge damage.
    /// </summary>
    public virtual void TakeLungeHeadshot(Vector3 position) {
        DmgData dmgDat = (characterData.GetLungeDmg() as DmgData);
        TakeRangedHeadshot(position, Camera.main.transform.TransformDirection(-Vector3.forward), dmgDat);
        PlaySoundTakeMeleeHit(0);
    }

    /// <summary>
    /// Whirlwind damage goes to the special melee handler, which takes a screen-space point, so the
    /// world position is projected through the main camera first.
    /// </summary>
    public virtual void TakeWhirlwind(Vector3 position) {
        DmgData dmgDat = (characterData.GetWhirlwindDmg() as DmgData);
        TakeMeleeHitSpecial(Camera.main.WorldToScreenPoint(position), dmgDat);
    }

    public virtual void TakeWhirlwindHeadshot(Vector3 position) {
        DmgData dmgDat = (characterData.GetWhirlwindDmg() as DmgData);
        TakeMeleeHeadshotSpecial(Camera.main.WorldToScreenPoint(position), dmgDat);
    }

    /// <summary>
    /// Kills the enemy on spikes at most once per knockback, guarded by spikedThisKnockback. It
    /// does so only while it is moving under force: knocked back, backing off or charging. Standing
    /// contact with spikes does nothing here.
    /// </summary>
    public virtual void TakeSpikeDamage(Vector3 pos, Vector3 normal) {
        if ((((!(spikedThisKnockback) && !(dying)) 
                    && (beingKnockedBack || (backingOff || charging)))))
        {
            if (charging)
            {
                // A charging enemy of typeID 7 triggers player quest 6 in addition to quest 1
                // below.
                if ((instance.enemyType.typeID == 7))
                {
                    TriggerPlayerQuest(6);
                }
            }
            else
            {
                // Only a knockback death records the spike direction. Die later uses the negated
                // direction as the corpse's facing, which puts the spiked body along the surface
                // normal.
                if (beingKnockedBack)
                {
                    gettingSpikedToDeathRightNow = true;
                    gettingSpikedDirection = -normal;
                }
            }
            StopSidestep();
            DmgData dmgDat = null;
            spikedThisKnockback = true;
            dmgDat = new DmgData();
            dmgDat.dmg = new float[1];
            dmgDat.type = new int[1];
            dmgDat.crit = new bool[1];
            dmgDat.knockback = 0;
            dmgDat.crit[0] = false;
            dmgDat.type[0] = 0;
            // Damage equals the current hP, which is enough to bring HP to zero or below whatever
            // the current value.
            dmgDat.dmg[0] = instance.hP;
            // The spiked flag reaches Die, where it skips the death knockback and selects the
            // spiked or head corpse prefab.
            dmgDat.spiked = true;
            TakeRangedHit(pos, normal, dmgDat, false);
            Vector2 popoffPos = new Vector2();
            Vector3 screenLocation = Camera.main.WorldToScreenPoint(pos);
            // The popup rises from 5% of the screen height above the hit point, for example 54
            // pixels on a 1080-pixel-high screen.
            popoffPos = new Vector2(screenLocation.x, (screenLocation.y + (Screen.height * 0.05f)));
            messageText.SpawnRisingText(popoffPos, "SPIKED!", 1, false, 60);
            TriggerPlayerQuest(1);
        }
    }

    /// <summary>
    /// A trap kills outright with no motion condition, unlike TakeSpikeDamage, and the damage is
    /// flagged as a crit.
    /// </summary>
    public virtual void TakeSpikeTrapDamage(Vector3 pos, Vector3 normal, GameObject parentObject) {
        if (!(dying))
        {
            DmgData dmgDat = null;
            spikedThisKnockback = true;
            dmgDat = new DmgData();
            dmgDat.dmg = new float[1];
            dmgDat.type = new int[1];
            dmgDat.crit = new bool[1];
            dmgDat.knockback = 0;
            dmgDat.crit[0] = true;
            dmgDat.type[0] = 0;
            dmgDat.dmg[0] = instance.hP;
            TriggerPlayerQuest(5);
            TakeRangedHit(pos, normal, dmgDat, false);
            // Die reads deadParentObject on a spiked death and parents the corpse to that object
            // instead of the enemy's own parent.
            deadParentObject = parentObject;
        }
    }

    /// <summary>
    /// Behaves like TakeSpikeTrapDamage but leaves spikedThisKnockback and deadParentObject
    /// untouched, and plays the melee hit sound.
    /// </summary>
    public virtual void TakeSwingBladeDamage(Vector3 pos, Vector3 normal) {
        if (!(dying))
        {
            DmgData dmgDat = null;
            dmgDat = new DmgData();
            dmgDat.dmg = new float[1];
            dmgDat.type = new int[1];
            dmgDat.crit = new bool[1];
            dmgDat.knockback = 0;
            dmgDat.crit[0] = true;
            dmgDat.type[0] = 0;
            dmgDat.dmg[0] = instance.hP;
            TriggerPlayerQuest(5);
            TakeRangedHit(pos, normal, dmgDat, false);
            Vector2 popoffPos = new Vector2();
            Vector3 screenLocation = Camera.main.WorldToScreenPoint(pos);
            popoffPos = new Vector2(screenLocation.x, (screenLocation.y + (Screen.height * 0.05f)));
            PlaySoundTakeMeleeHit(0);
        }
    }

    /// <summary>
    /// Applies a caller-supplied DmgData as a ranged hit. The first damage type selects the popup
    /// colour index and the side effect. Type values outside 0 to 5 still deal damage but show no
    /// popup.
    /// </summary>
    public virtual void TakeSpecificDamage(Vector3 position, Vector3 knockbackDirection, Vector3 normal, DmgData dmgData) {
        if ((!(dying)))
        {
            StopSidestep();
            StartCoroutine(StartAggro());
            if (instance.enemyType.parrier)
            {
                StopParry();
                orcCombatBehaviour.StopParry();
            }
            hitRecoveryTimer = 0;
            // Sets ranged recovery, the opposite of the sack-smack settings.
            SetCurrentHitRecovery(false, false);
            rangedRecovery = true;
            SetArrayIndex();
            AddHP((0 - dmgData.dmg[0]));
            Vector2 popoffPos = new Vector2();
            Vector3 screenPos = Camera.main.WorldToScreenPoint(position);
            popoffPos = new Vector2(screenPos.x, screenPos.y);
            switch (dmgData.type[0])
            {
                case 0:
                    messageText.SpawnJumpingText(popoffPos, 0.001f, dmgData.dmg[0].ToString("#.0"), 1, dmgData.crit[0], 200);
                    SpawnBloodSpatter(position, normal);
                    break;
                case 1:
                    messageText.SpawnJumpingText(popoffPos, 0.001f, dmgData.dmg[0].ToString("#.0"), 1, dmgData.crit[0], 200);
                    break;
                case 2:
                    messageText.SpawnJumpingText(popoffPos, 0.001f, dmgData.dmg[0].ToString("#.0"), 6, dmgData.crit[0], 200);
                    SpawnBloodSpatter(position, normal);
                    break;
                case 3:
                    messageText.SpawnJumpingText(popoffPos, 0.001f, dmgData.dmg[0].ToString("#.0"), 3, dmgData.crit[0], 200);
                    // Random.value is in [0, 1], so a burn chance of 0.25 sets the enemy on fire
                    // on about a quarter of type 3 hits.
                    if ((UnityEngine.Random.value < 
                                characterData.GetBurnChance()))
                    {
                        SetOnFire(((float)(characterData.GetBurnDuration())), ((float)(characterData.GetBurnDmg())));
                    }
                    break;
                case 4:
                    messageText.SpawnJumpingText(popoffPos, 0.001f, dmgData.dmg[0].ToString("#.0"), 5, dmgData.crit[0], 200);
                    break;
                case 5:
                    // Type 5 shows no popup here. Its damage and crit state are added to per-frame
                    // totals instead, so several hits in one frame combine.
                    iceDmgTakenThisFrame = (iceDmgTakenThisFrame + dmgData.dmg[0]);
                    iceDmgCritThisFrame = dmgData.crit[0];
                    SpawnBloodSpatter(position, normal);
                    // The freeze roll happens only while tookIceDmgThisFrame is false. That flag
                    // is set by the coroutine started at the end of this method, so the hits that
                    // follow it get no further rolls until it is cleared.
                    if (((!(tookIceDmgThisFrame) 
                                && (UnityEngine.Random.value < 
                                    characterData.GetFreezeChance()))))
                    {
                        Freeze();
                    }
                    break;
            }
            if ((instance.hP <= 0))
            {
                // directedDie sets dying, so the Die call that follows stops at its own dying
                // guard and does nothing.
                directedDie(dmgData.knockback, position);
                Die(dmgData.knockback, dmgData.spiked);
            }
            else
            {
                PlaySoundTakeDmg();
                StartCoroutine(directedKnockback((dmgData.knockback / baseKnockbackSteps), dmgData.knockback, position));
                if (isBlob)
                {
                    if (!(exploding))
                    {
                        anim.SetSwitchOneShot("takeBodyHit", "idle");
                    }
                }
                else
                {
                    if (useMechanim)
                    {
                        animat.SetTrigger("TakeHit");
                        // Only this Mecanim branch also tells the arm to stop. TakeSackSmack does
                        // that earlier for every hit.
                        MaybeTellArmStop();
                    }
                    else
                    {
                        anim.SetPlayOneShot("takeBodyHit", "idle");
                    }
                }
                if ((isOrc || isZombie))
                {
                    orcCombatBehaviour.takingHit = true;
                }
            }
            if ((dmgData.type[0] == 5))
            {
                StartCoroutine(SetTookIceDmgTrue());
            }
        }
    }

    /// <summary>
    /// CharacterController collision callback. Spikes cause harm only when the enemy is not backing
    /// off. The pushing of physics objects below runs only for non-spike contacts and only once the
    /// enemy is aggroed.
    /// </summary>
    public virtual void OnControllerColliderHit(ControllerColliderHit hit) {
        if (hit.gameObject.CompareTag("spikes"))
        {
            if (!(backingOff))
            {
                if (survivesSpikes)
                {
                    // Enemies that survive spikes run a coroutine instead of taking the lethal
                    // spike damage.
                    StartCoroutine(GetSpikedAlive(hit.point, hit.normal));
                }
                else
                {
                    TakeSpikeDamage(hit.point, hit.normal);
                }
            }
        }
        else
        {
            // Enemies of typeID 1 do not set off trap triggers.
            if ((hit.gameObject.CompareTag("trapTrigger") 
                        && (instance.enemyType.typeID != 1)))
            {
                (hit.gameObject.GetComponent(typeof(TrapTrigger)) as TrapTrigger).Trigger();
            }
            else
            {
                if (hit.gameObject.CompareTag("cobweb"))
                {
                    // Touching a cobweb zeroes immobilizationMultiplier, which scales the push
                    // movement in GetPushed to nothing, and records the web.
                    immobilizationMultiplier = 0;
                    objectStuckTo = hit.gameObject;
                }
                else
                {
                    if (hit.gameObject.CompareTag("superLethal"))
                    {
                        TriggerPlayerQuest(5);
                        TakeDeadlyDmg(hit.point, hit.normal);
                    }
                }
            }
            if ((instance.aggro == 0))
            {
                return;
            }
            Rigidbody body = hit.collider.attachedRigidbody;
            // Only dynamic, gravity-affected rigidbodies are pushed. Kinematic bodies, bodies
            // without gravity and colliders with no rigidbody are left alone.
            if (((body == null) 
                        || (body.isKinematic || (!(body.useGravity)))))
            {
                return;
            }
            // Downward contact, such as standing on the object, does not push it.
            if ((hit.moveDirection.y < -0.3f))
            {
                return;
            }
            Vector3 pushDir = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z);
            // Push strength is the global force minus the body's mass, floored at zero. For
            // example, force 10 and mass 4 give a horizontal velocity of 6 along the move
            // direction, while mass 12 gives 0.
            float pushPower = (globalGameControls.playerPhysicsForce - body.mass);
            if ((pushPower < 0))
            {
                pushPower = 0;
            }
            if ((instance.enemyType.prowler && (instance.aggro == 0)))
            {
                pushPower = 0;
            }
            body.velocity = (pushDir 
                        * pushPower);
            if ((!(dying) 
                        && ((PhysicsSound)body.gameObject.GetComponent(typeof(PhysicsSound)))))
            {
                StartCoroutine(((PhysicsSound)body.gameObject.GetComponent(typeof(PhysicsSound))).DoPushSound());
            }
            // An enemy on layer 13 that has this component becomes aggroed at once when bumped.
            if (((hit.gameObject.layer == 13) 
                        && ((EnemyGeneralBehaviour)hit.gameObject.GetComponent(typeof(EnemyGeneralBehaviour)))))
            {
                (hit.gameObject.GetComponent(typeof(EnemyGeneralBehaviour)) as EnemyGeneralBehaviour).InstaAggro();
            }
        }
    }

    /// <summary>
    /// Stores a push away from the player. The argument v only gates the push: it is ignored when v
    /// is within 90 degrees of the enemy's facing. The stored vector uses the flattened
    /// enemy-minus-player direction, so an enemy at (2,0,0) with the player at the origin gets
    /// (pushSpeed × pushSpeedMulti, 0, 0).
    /// </summary>
    public virtual void SetPushVector(Vector3 v) {
        if (isSkull)
        {
            return;
        }
        if (dying)
        {
            return;
        }
        if ((Vector3.Angle(v, transform.forward) < 90))
        {
            return;
        }
        beingPushed = true;
        Vector3 dif = (transform.position - 
                player.transform.position).normalized;
        pushVector = ((new Vector3(dif.x, 0, dif.z) 
                    * pushSpeed) 
                    * pushSpeedMulti);
        StartCoroutine(StartAggro());
    }

    public virtual void ResetPushVector() {
        beingPushed = false;
        pushVector = Vector3.zero;
    }

    /// <summary>
    /// Applies and clears one stored push. It is skipped while knocked back, lunging, backing off
    /// or dying, or while the player's controller moves no faster than 0.1 units per second
    /// (squared speed 0.01). Skipped pushes stay stored until ResetPushVector runs.
    /// </summary>
    public virtual void GetPushed() {
        if (!(beingPushed))
        {
            return;
        }
        if (beingKnockedBack)
        {
            return;
        }
        if (lunging)
        {
            return;
        }
        if (backingOff)
        {
            return;
        }
        if (dying)
        {
            return;
        }
        if ((((CharacterController)player.GetComponent(typeof(CharacterController))).velocity.sqrMagnitude <= 0.01f))
        {
            return;
        }
        // Colliders are made kinematic around the move and restored afterwards, so the enemy's own
        // physics colliders are not disturbed by the controller move.
        SetCollidersKinematic(true);
        // Flying enemies use Move, which applies no gravity. Grounded enemies use SimpleMove with
        // downwardForce added.
        if (flying)
        {
            characterController.Move(((pushVector 
                                * immobilizationMultiplier) 
                                * simpleMoveMultiLol));
        }
        else
        {
            characterController.SimpleMove(((pushVector 
                                * immobilizationMultiplier) 
                                + downwardForce));
        }
        ResetPushVector();
        SetCollidersKinematic(false);
    }

    /// <summary>
    /// Handles collisions while charging. Gravity rigidbodies and other character controllers are
    /// ignored, so only static or kinematic obstacles can stop or deflect a charge.
    /// </summary>
    public virtual void ChargerCollide(Collision collision) {
        if (charging)
        {
            Collider hitObj = collision.collider;
            Rigidbody body = hitObj.attachedRigidbody;
            if ((body && body.useGravity))
            {
                return;
            }
            if ((hitObj.gameObject.GetComponent(typeof(CharacterController)) as CharacterController))
            {
                return;
            }
            RaycastHit wallHit;
            // Casts at the hit collider toward the first contact point to get a surface normal.
            // The normal is flattened so that slopes count as vertical walls.
            if (hitObj.Raycast(new Ray(transform.position, (collision.contacts[
                                0].point - transform.position).normalized), out wallHit, 500)) {
                float hitAngle;
                Vector3 othernormal = new Vector3(wallHit.normal.x, 0, wallHit.normal.z);
                // The angle is 0 when the charger hits a wall head-on. For example, with
                // chargerMaxCollideAngle 30 a 60-degree glancing hit redirects the charge, while a
                // 20-degree hit stops it.
                hitAngle = Vector3.Angle(othernormal, -transform.forward);
                if ((hitAngle > chargerMaxCollideAngle))
                {
                    // The wall tangent is the normal crossed with up. Of the two tangent
                    // directions, the one closer to the current facing is kept, so the charger
                    // slides along the wall instead of turning back.
                    Vector3 newDir = Vector3.Cross(othernormal, Vector3.up).normalized;
                    if ((Vector3.Angle(newDir, transform.forward) > Vector3.Angle(-newDir, transform.forward)))
                    {
                        newDir = -newDir;
                    }
                    Debug.DrawRay(wallHit.point, newDir, Color.blue, 300);
                    Debug.DrawRay(wallHit.point, othernormal, Color.white, 300);
                    currentMoveInDir = newDir;
                    LookInDirection(currentMoveInDir);
                }
                else
                {
                    // A head-on hit into spikes kills the charger through TakeSpikeDamage, whose
                    // charging branch applies. Any other head-on wall starts the wall-collision
                    // coroutine.
                    if (hitObj.gameObject.CompareTag("spikes"))
                    {
                        TakeSpikeDamage(wallHit.point, -transform.forward);
                    }
                    else
                    {
                        StartCoroutine(CollideWithWall());
                    }
                }
            }
            else
            {
                print("raycast missed lol");
            }
        }
    }

    /// <summary>
    /// Spawns the step prefab 50 to 55 units above the ground height at the enemy, with a random
    /// whole-degree yaw from 0 to 359 (the integer Range excludes 360). It is parented beside the
    /// enemy.
    /// </summary>
    public virtual void SpawnAcidPuddle() {
        Vector3 pos = transform.position;
        pos.y = (worldFunctions.GetWorldGroundY(transform.position) + (50 + Random.Range(0f, 5f)));
        Quaternion rot = Quaternion.Euler(0, Random.Range(0, 360), 0);
        GameObject spawnedPuddle = null;
        spawnedPuddle = (Object.Instantiate(dropThisOnStep, pos, rot) as GameObject);
        spawnedPuddle.transform.parent = transform.parent;
    }

    /// <summary>
    /// Ends the enemy without a corpse or knockback. It sets the same dying flags as Die, drops
    /// loot, handles boss UI and sound, and plays the faint animation.
    /// </summary>
    public virtual void Faint() {
        takingSimpleParry = false;
        parrying = false;
        attacking = false;
        ignoringHit = false;
        dying = true;
        instance.dead = true;
        if (isBoss)
        {
            globalGameControls.ReparentShadowBeamAnchor(transform.parent);
            bossHPBarScript.GoTo(0);
            bossHPBarScript.Disappear();
            SpawnAudioSource((globalGameControls.sounds.curseBroken as AudioClip));
        }
        DropLoot();
        // Clearing pending triggers first stops a queued hit, attack or movement trigger from
        // firing a transition that could override the faint.
        ResetAnimatTriggers();
        animat.SetTrigger("Faint");
    }

    /// <summary>
    /// Clears the fourteen Animator triggers used by this enemy. Faint is the only caller in this
    /// code.
    /// </summary>
    public virtual void ResetAnimatTriggers() {
        animat.ResetTrigger("GoBackToIdle");
        animat.ResetTrigger("TakeHit");
        animat.ResetTrigger("TakeHeadshot");
        animat.ResetTrigger("GetSpiked");
        animat.ResetTrigger("Attack");
        animat.ResetTrigger("StartRun");
        animat.ResetTrigger("Stop");
        animat.ResetTrigger("Use");
        animat.ResetTrigger("CancelUse");
        animat.ResetTrigger("StartParry");
        animat.ResetTrigger("StopParry");
        animat.ResetTrigger("StartSpellcast");
        animat.ResetTrigger("StartShot");
        animat.ResetTrigger("Dodge");
    }

    /// <summary>
    /// Runs once, guarded by dying. Stops combat, releases the player's lock-on if it targets the
    /// enemy, and either hands off to the skull behaviour, replaces the enemy with a corpse prefab,
    /// or plays the death animation.
    /// </summary>
    public virtual void Die(float knockback, bool spiked) {
        if (!(dying))
        {
            DoDeathProcs();
            PlaySoundDie();
            StopSidestep();
            if ((isOrc || isZombie))
            {
                orcCombatBehaviour.StopAllCoroutines();
            }
            // Lock-on may point at either of the first two collider objects or the root, so
            // colliderObjects needs at least two entries.
            if (((KeyboardInterface.lockOnTarget == colliderObjects[0].transform) 
                        || ((KeyboardInterface.lockOnTarget == colliderObjects[1].transform) 
                            || (KeyboardInterface.lockOnTarget == transform))))
            {
                keyboardInterface.LockOff();
            }
            takingSimpleParry = false;
            parrying = false;
            attacking = false;
            ignoringHit = false;
            dying = true;
            instance.dead = true;
            if (instance.enemyType.weaponWielder)
            {
                // The weapon position is saved before any corpse swap or destroy, while the weapon
                // object still exists.
                weaponDropPosition = weaponObjects[0].transform.position;
            }
            if (isSkull)
            {
                skullBehaviour.Die();
            }
            else
            {
                if ((isOrc || isZombie))
                {
                    orcArmStructure.SetActive(false);
                }
                SetArrayIndex();
                if (!(spiked))
                {
                    // Death knockback adds the base strength to the hit's knockback. For example,
                    // 10 plus 5 gives 15 in total and 3 as the first argument when
                    // baseKnockbackSteps is 5. Spiked deaths get no knockback so the corpse stays
                    // on the spikes.
                    StartCoroutine(Knockback(((deathKnockbackStrength + knockback) / baseKnockbackSteps), (deathKnockbackStrength + knockback)));
                }
                DropLoot();
                // The world marker keeps the death place and rotation so the dead state can be
                // restored without this object.
                instance.worldNMEMarker.position = transform.position;
                instance.worldNMEMarker.eulerAngles = transform.eulerAngles;
                instance.worldNMEMarker.dead = true;
                instance.worldNMEMarker.headless = false;
                GameObject deadBodyTrans = null;
                // Enemies of typeID 1 and blobs are always replaced by the standard corpse. Their
                // ConsumeScript gets the marker on the corpse root for typeID 1 and on the child
                // named "Collider" for blobs, but not for rare mobs.
                if (((instance.enemyType.typeID == 1) || isBlob))
                {
                    deadBodyTrans = (Object.Instantiate(instance.enemyType.deadStandardPrefab, transform.position, transform.rotation) as GameObject);
                    deadBodyTrans.transform.parent = transform.parent;
                    if (isBlob)
                    {
                        Object.Instantiate(deathSplash, colliderObjects[0].transform.transform.position, colliderObjects[0].transform.transform.rotation);
                    }
                    if (!(isRareMob))
                    {
                        if ((instance.enemyType.typeID == 1))
                        {
                            (deadBodyTrans.GetComponent(typeof(ConsumeScript)) as ConsumeScript).marker = instance.worldNMEMarker;
                        }
                        else
                        {
                            (deadBodyTrans.transform.Find("Collider").gameObject.GetComponent(typeof(ConsumeScript)) as ConsumeScript).marker = instance.worldNMEMarker;
                        }
                    }
                    Object.Destroy(gameObject);
                    return;
                }
                else
                {
                    if (spiked)
                    {
                        // A spiked death without a spiked prefab falls back to the normal death
                        // animation.
                        if (!(instance.enemyType.spikedPrefab))
                        {
                            DoDieAnimation(false);
                            return;
                        }
                        // A charger killed on spikes leaves the head prefab.
                        if (charging)
                        {
                            deadBodyTrans = (Object.Instantiate(instance.enemyType.headPrefab, transform.position, transform.rotation) as GameObject);
                        }
                        else
                        {
                            if (gettingSpikedToDeathRightNow)
                            {
                                deadBodyTrans = (Object.Instantiate(instance.enemyType.spikedPrefab, transform.position, 
                                            Quaternion.LookRotation((-gettingSpikedDirection).normalized, Vector3.up)) as GameObject);
                            }
                            else
                            {
                                deadBodyTrans = (Object.Instantiate(instance.enemyType.spikedPrefab, transform.position, transform.rotation) as GameObject);
                            }
                        }
                        if (deadParentObject)
                        {
                            deadBodyTrans.transform.parent = deadParentObject.transform;
                        }
                        else
                        {
                            deadBodyTrans.transform.parent = transform.parent;
                        }
                        Object.Destroy(gameObject);
                    }
                    else
                    {
                        DoDieAnimation(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Matches Die except that the knockback always pushes away from fromPosition and no spiked
    /// corpse is chosen. The weapon position is saved only for non-skull enemies, and the rare-mob
    /// check covers only the blob corpse's ConsumeScript.
    /// </summary>
    public virtual void directedDie(float knockback, Vector3 fromPosition) {
        if (!(dying))
        {
            DoDeathProcs();
            PlaySoundDie();
            StopSidestep();
            if ((isOrc || isZombie))
            {
                orcCombatBehaviour.StopAllCoroutines();
            }
            if (((KeyboardInterface.lockOnTarget == colliderObjects[0].transform) 
                        || ((KeyboardInterface.lockOnTarget == colliderObjects[1].transform) 
                            || (KeyboardInterface.lockOnTarget == transform))))
            {
                keyboardInterface.LockOff();
            }
            takingSimpleParry = false;
            parrying = false;
            attacking = false;
            ignoringHit = false;
            dying = true;
            instance.dead = true;
            if (isSkull)
            {
                skullBehaviour.Die();
            }
            else
            {
                if (instance.enemyType.weaponWielder)
                {
                    weaponDropPosition = weaponObjects[0].transform.position;
                }
                if ((isOrc || isZombie))
                {
                    orcArmStructure.SetActive(false);
                }
                SetArrayIndex();
                StartCoroutine(directedKnockback(((deathKnockbackStrength + knockback) / baseKnockbackSteps), (deathKnockbackStrength + knockback), fromPosition));
                DropLoot();
                instance.worldNMEMarker.position = transform.position;
                instance.worldNMEMarker.eulerAngles = transform.eulerAngles;
                instance.worldNMEMarker.dead = true;
                instance.worldNMEMarker.headless = false;
                if (((instance.enemyType.typeID == 1) || isBlob))
                {
                    GameObject deadBodyTrans = (Object.Instantiate(instance.enemyType.deadStandardPrefab, 
                            transform.position, transform.rotation) as GameObject);
                    deadBodyTrans.transform.parent = transform.parent;
                    if (isBlob)
                    {
                        Object.Instantiate(deathSplash, colliderObjects[0].transform.transform.position, colliderObjects[0].transform.transform.rotation);
                    }
                    if ((instance.enemyType.typeID == 1))
                    {
                        (deadBodyTrans.GetComponent(typeof(ConsumeScript)) as ConsumeScript).marker = instance.worldNMEMarker;
                    }
                    else
                    {
                        if (!(isRareMob))
                        {
                            (deadBodyTrans.transform.Find("Collider").gameObject.GetComponent(typeof(ConsumeScript)) as ConsumeScript).marker = instance.worldNMEMarker;
                        }
                    }
                    Object.Destroy(gameObject);
                    return;
                }
                else
                {
                    DoDieAnimation(false);
                }
            }
        }
    }

    /// <summary>
    /// Gives a physics corpse its starting velocity: the stored deadly ranged direction when a
    /// deadly ranged hit killed the enemy, otherwise the controller's current velocity, so the body
    /// keeps moving. Corpses without a rigidbody, or with gravity off, are left alone.
    /// </summary>
    public virtual void TellCorpseVelocity(GameObject corpseGO) {
        if ((corpseGO.GetComponent(typeof(Rigidbody)) as Rigidbody))
        {
            Rigidbody corpseBody = (corpseGO.GetComponent(typeof(Rigidbody)) as Rigidbody);
            if (!(corpseBody.useGravity))
            {
                return;
            }
            if (dyingFromDeadlyRanged)
            {
                (corpseGO.GetComponent(typeof(Rigidbody)) as Rigidbody).velocity = deadlyRangedKnockbackDir;
            }
            else
            {
                (corpseGO.GetComponent(typeof(Rigidbody)) as Rigidbody).velocity = characterController.velocity;
            }
        }
    }
}
