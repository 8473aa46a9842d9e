/*
 * Runs the player's charged melee swing and parry on the ArmMove component by polling the Attack
 * and Block buttons and the movement axes each frame, setting Animator triggers and bools, and
 * flipping flags shared with the rest of the component. The swing coroutines start separate charge
 * timers (ChargeMedium, Charge, ChargeSuperlungeOrWhirlwind) and then poll the static
 * GlobalGameControls charge flags those timers raise to decide which swing plays. Block cancels a
 * charge, and releasing Attack moves on to the swing phase. Initiate caches the component
 * references and animation data that the other methods use, then starts the sheathe coroutine.
 */
using System.Collections;
using UnityEngine;

public partial class ArmMove : MonoBehaviour
{
    /// <summary>
    /// Animator-driven charged swing. The direction held at the start picks the variant: horizontal
    /// input gives a left or right push (ssstage 201 or 202), back input gives a superlunge or
    /// whirlwind charge (203), and no input gives a heavy charge (200). A charge loop runs until
    /// Attack is released or Block is pressed, then a swing loop runs until the ready animation or
    /// a new charge starts.
    /// </summary>
    public virtual IEnumerator StartSSAnimatActual()
    {
        // A call made while a swing is in progress does nothing. simpleSwingsRunning goes up once
        // here and down once on each of the three exits (block, early stop, normal end), so it
        // counts the live coroutines that got past this guard.
        if (!simpleSwingInProgress)
        {
            simpleSwingsRunning += 1;
            simpleSwingInProgress = true;
            runningStaticAnim = true;
            sweepsThisSwing = 0;
            ((ArmSway) armSway).Reset();
            whiteDotInMiddle.SetActive(true);
            cursorGameObject.renderer.enabled = false;
            GlobalGameControls.noAttack = true;
            ((GlobalGameControls) globalGameControls).BreakHintSwing();
            // Stale charge flags from an earlier swing would fire ChargeHeavySwing in the charge
            // loop below, so all four are cleared before any timer starts.
            GlobalGameControls.swingCharged = false;
            GlobalGameControls.mediumSwingCharged = false;
            GlobalGameControls.whirlwindCharged = false;
            GlobalGameControls.superlungeCharged = false;
            dontBeDoingSimpleSwingAnymore = false;
            animator.ResetTrigger("ChargeHeavySwing");
            animator.ResetTrigger("ChargeBreak");
            charging = false;
            // Both break flags are raised here. The timers started below clear them again when
            // they begin, and later code raises them to cancel.
            chargeBreak = true;
            mediumChargeBreak = true;
            StopDoingSwing();
            targeting = true;
            ssstage = 0;
            string triggerNameCharge = null;
            bool notPushing = false;
            bool pushingRight = false;
            bool pushingLeft = false;
            bool pushingBack = false;
            // The top parry animation is the default, and only the left and right branches replace
            // it.
            currentTakeParryAnimName = "takeParryTop";
            animator.SetBool("PushingRight", false);
            animator.SetBool("PushingLeft", false);
            animator.SetBool("PushingBack", false);
            // Horizontal input wins over vertical. For example, Horizontal 0.4 gives PushingRight,
            // takeParryRight and ssstage 201, while Horizontal 0 with Vertical -1 gives
            // PushingBack and ssstage 203 and starts the back charge.
            if ((Input.GetAxis("Horizontal") != 0))
            {
                animator.SetBool("NotPushing", false);
                notPushing = false;
                if ((Input.GetAxis("Horizontal") > 0))
                {
                    animator.SetBool("PushingRight", true);
                    pushingRight = true;
                    currentTakeParryAnimName = "takeParryRight";
                    ssstage = 201;
                }
                else
                {
                    animator.SetBool("PushingLeft", true);
                    pushingLeft = true;
                    currentTakeParryAnimName = "takeParryLeft";
                    ssstage = 202;
                }
            }
            else
            {
                if ((Input.GetAxis("Vertical") < 0))
                {
                    animator.SetBool("PushingBack", true);
                    animator.SetBool("NotPushing", false);
                    pushingBack = true;
                    StartCoroutine(ChargeSuperlungeOrWhirlwind());
                    ssstage = 203;
                }
                else
                {
                    animator.SetBool("NotPushing", true);
                    notPushing = true;
                    StartCoroutine(Charge());
                    ssstage = 200;
                }
            }
            // Slot types 1 and 16 use the longsword charge trigger, 2 uses the axe and 3 uses the
            // mace. For any other slot type the name stays null.
            object weaponSlotType = ((Inventory) inventory).meleeWeaponSlotType;
            if (Equals(weaponSlotType, 1) || Equals(weaponSlotType, 16))
                triggerNameCharge = "StartChargeLongsword";
            else
                if (Equals(weaponSlotType, 2))
                    triggerNameCharge = "StartChargeAxe";
                else
                    if (Equals(weaponSlotType, 3))
                        triggerNameCharge = "StartChargeMace";
            // The animator plays the whole swing at the character's simple-melee speed multiplier.
            animator.speed = (float) ((CharacterData) characterData).GetSimpleMeleeSpeedMulti();
            targeting = true;
            // The medium charge timer runs on every path, alongside the direction-specific timer
            // started above.
            StartCoroutine(ChargeMedium());
            animator.SetTrigger(triggerNameCharge);
            isInChargeAnimation = true;
            isInMeleeReadyAnimation = false;
            isInChargedState = false;
            animator.SetBool("LetGoOfButton", false);
            animator.SetBool("DontGoToReadyNow", true);
            // The charge loop runs once per frame while either charge flag is set. Releasing
            // Attack clears both flags, which ends the loop after this frame's wait.
            while ((isInChargeAnimation || isInChargedState))
            {
                // The heavy trigger needs the charge that matches the direction: swingCharged for
                // no push, whirlwind or superlunge for a back push. Left and right pushes never
                // reach it, and the trigger is set again every frame while the condition holds.
                if ((GlobalGameControls.swingCharged && notPushing) || (GlobalGameControls.whirlwindCharged && pushingBack) || (GlobalGameControls.superlungeCharged && pushingBack))
                    animator.SetTrigger("ChargeHeavySwing");
                // Block is checked before release, so holding both buttons cancels. The cancel
                // stops both timers, hides the charge dots, restores the ready state, and leaves
                // the coroutine without running the swing phase.
                if (Input.GetButton("Block"))
                {
                    GlobalGameControls.mediumSwingCharged = false;
                    GlobalGameControls.swingCharged = false;
                    if (charging)
                    {
                        charging = false;
                        chargeBreak = true;
                        ClearChargeDots();
                    }
                    if (mediumCharging)
                    {
                        mediumCharging = false;
                        mediumChargeBreak = true;
                    }
                    chargeBreak = true;
                    animator.SetTrigger("ChargeBreak");
                    animator.SetBool("DontGoToReadyNow", false);
                    isInChargeAnimation = false;
                    isInChargedState = false;
                    simpleSwingInProgress = false;
                    simpleSwingsRunning -= 1;
                    targeting = false;
                    runningStaticAnim = false;
                    isInMeleeReadyAnimation = true;
                    firstSwingDone = true;
                    ResetStates();
                    yield break;
                }
                else
                {
                    // Releasing Attack ends charging. justStoppedCharging stays true for one frame
                    // and is cleared after the first wait of the swing loop.
                    if (!Input.GetButton("Attack"))
                    {
                        animator.SetBool("LetGoOfButton", true);
                        isInChargeAnimation = false;
                        isInChargedState = false;
                        justStoppedCharging = true;
                    }
                }
                yield return new WaitForEndOfFrame();
                // The flag is set again after every wait, so a change made elsewhere during the
                // frame does not last while this loop runs.
                simpleSwingInProgress = true;
            }
            animator.ResetTrigger("StartChargeMace");
            animator.ResetTrigger("StartChargeAxe");
            animator.ResetTrigger("StartChargeLongsword");
            animator.SetBool("LetGoOfButton", true);
            simpleSwingInProgress = true;
            targeting = false;
            // Only the back-push stage uses the lunge collider coroutine, and every other stage
            // uses the shared one.
            if ((ssstage == 203))
                StartCoroutine(StartLungeExtraColliderThing());
            else
                StartCoroutine(DoExtraColliderThingForOthers());
            if (isInChargedState && !GlobalGameControls.swingCharged)
                GlobalGameControls.mediumSwingCharged = true;
            whiteDotInMiddle.SetActive(false);
            // wasRightSwing holds the previous frame's isRightSwing, so a change of swing side can
            // be detected and the connection swing turned off.
            bool wasRightSwing = false;
            float t;
            t = default(float);
            t = 0f;
            // The swing loop runs until the ready animation is reached or a new charge begins.
            // Each frame it can turn a connection swing on while Attack is held and allowed, and
            // it starts another collider coroutine.
            while (!isInMeleeReadyAnimation && (!isInChargeAnimation && !isInChargedState))
            {
                if (isRightSwing != wasRightSwing)
                    SetDoingConnectionSwing(false);
                if (canDoConnectionSwing && Input.GetButton("Attack"))
                    SetDoingConnectionSwing(true);
                StartCoroutine(DoExtraColliderThingForOthers());
                // An early stop happens when the swing is told to stop and no connection swing is
                // running, or when sheathing begins. Unlike the normal end, it also turns the
                // trail renderers off.
                if ((dontBeDoingSimpleSwingAnymore && !doingConnectionSwing) || sheathing)
                {
                    simpleSwingInProgress = false;
                    simpleSwingsRunning -= 1;
                    animator.SetBool("DontGoToReadyNow", false);
                    whiteDotInMiddle.SetActive(true);
                    SetTrailRenderersEnabled(false);
                    targeting = false;
                    chargeBreak = true;
                    runningStaticAnim = false;
                    firstSwingDone = true;
                    ResetStates();
                    yield break;
                }
                wasRightSwing = isRightSwing;
                yield return new WaitForEndOfFrame();
                simpleSwingInProgress = true;
                justStoppedCharging = false;
                t += Time.deltaTime;
            }
            // Normal end: the same flags are reset as on the early stop path.
            simpleSwingInProgress = false;
            simpleSwingsRunning -= 1;
            runningStaticAnim = false;
            targeting = false;
            whiteDotInMiddle.SetActive(true);
            chargeBreak = true;
            firstSwingDone = true;
            ResetStates();
        }
    }

    /// <summary>
    /// Waits until the end of the frame, then starts a fresh swing only if Attack is still held and
    /// no swing, targeting or parry state is active. This lets a held button chain straight into
    /// the next charge.
    /// </summary>
    public virtual IEnumerator ChargeSwingAgainIfButtonDown()
    {
        yield return new WaitForEndOfFrame();
        if (Input.GetButton("Attack") && !swinging && !targeting && !parrying && !takeParryPushback && !takingParry)
        {
            StartSimpleSwingAnimator();
            ((ArmSway) armSway).Reset();
            ((ArmSway) armSway).ResetPosition();
            cursorGameObject.renderer.enabled = false;
        }
    }

    /// <summary>
    /// Stages run 1 (light), 2 (medium), 3 (heavy). simpleSwingType is 0 for a light right swing, 1
    /// for a light left follow-up, 2 for medium and 3 for heavy. Charging lasts until
    /// sSLetGoOfButton is set or Block is pressed. The swing then follows the animator's playback
    /// time, turning the hit collider and trails on and off at scaled start and end times. At the
    /// end it records which side swung so the next call can chain.
    /// </summary>
    public virtual IEnumerator StartSimpleSwing()
    {
        ((ArmSway) armSway).Reset();
        whiteDotInMiddle.SetActive(true);
        cursorGameObject.renderer.enabled = false;
        GlobalGameControls.noAttack = true;
        runningStaticAnim = true;
        targeting = true;
        simpleSwingInProgress = true;
        int stage = 1;
        bool left = false;
        ArmAngles[] animation = null;
        AnimationCurve graph = null;
        // A connection swing, or the follow-up after a right swing, skips charging.
        // sSLetGoOfButton is already true, so the charge loop below never runs.
        if (doConnectionSwing || justDidRightSwing)
        {
            sSLetGoOfButton = true;
            animator.SetTrigger("LetGoOfButton");
        }
        else
        {
            sSLetGoOfButton = false;
            animator.ResetTrigger("LetGoOfButton");
        }
        animator.SetBool("DoConnectionSwing", doConnectionSwing);
        int initStepsActual = (int)(sSInitialSteps * GetSSRuntimeMulti().x);
        string triggerNameCharge = null;
        object weaponSlotType = ((Inventory) inventory).meleeWeaponSlotType;
        if (Equals(weaponSlotType, 1) || Equals(weaponSlotType, 16))
            triggerNameCharge = "StartChargeLongsword";
        else
            if (Equals(weaponSlotType, 2))
                triggerNameCharge = "StartChargeAxe";
            else
                if (Equals(weaponSlotType, 3))
                    triggerNameCharge = "StartChargeMace";
        // After a right swing the next swing is the left one (type 1). A fresh swing that is not a
        // connection swing starts the medium timer and the weapon's charge trigger.
        if (justDidRightSwing)
        {
            left = true;
            simpleSwingType = 1;
        }
        else
        {
            simpleSwingType = 0;
            if (!doConnectionSwing)
            {
                StartCoroutine(ChargeMedium());
                animator.SetTrigger(triggerNameCharge);
            }
            else
            {
                sSLetGoOfButton = true;
                animator.SetTrigger("LetGoOfButton");
            }
        }
        // An axe (slot type 2) is never flipped, even for a left swing.
        if (!Equals(((Inventory) inventory).meleeWeaponSlotType, 2))
        {
            if (left)
                FlipWeaponToRight();
        }
        bool breakAttack = false;
        float timeBeenCharging = 0;
        int pleaseChargeHeavySwing = 0;
        // Each pass waits first, so timeBeenCharging adds one frame's time before the stage
        // checks.
        while (!sSLetGoOfButton)
        {
            yield return new WaitForEndOfFrame();
            timeBeenCharging += Time.deltaTime;
            // Stage 1 moves to 2 once ChargeMedium raises mediumSwingCharged. The heavy charge is
            // requested once, and never for a connection swing.
            if (stage == 1 && GlobalGameControls.mediumSwingCharged)
            {
                stage = 2;
                simpleSwingType = 2;
                FlipWeaponBackToNormal();
                if (!doConnectionSwing && pleaseChargeHeavySwing == 0)
                    pleaseChargeHeavySwing = 1;
            }
            // The heavy charge timer waits until no arm move or running animation is active, then
            // starts once. State 2 keeps it from starting again.
            if (pleaseChargeHeavySwing == 1 && !moveToRunning && !runningAnim)
            {
                pleaseChargeHeavySwing = 2;
                StartCoroutine(Charge());
            }
            // Stage 2 moves to 3 once swingCharged is set, which switches to the heavy animation
            // data and trigger. Stages only ever go forward one step at a time.
            if (stage == 2 && GlobalGameControls.swingCharged)
            {
                stage = 3;
                animation = animationSimpleHeavy;
                graph = simpleHeavyAnimGraph;
                simpleSwingType = 3;
                FlipWeaponBackToNormal();
                initStepsActual = (int)(sSInitialSteps * GetSSRuntimeMulti().x);
                animator.SetTrigger("ChargeHeavySwing");
            }
            // Block sets breakAttack, which skips the whole swing phase below, stops both timers
            // and leaves the loop at once.
            if (Input.GetButton("Block"))
            {
                breakAttack = true;
                GlobalGameControls.mediumSwingCharged = false;
                GlobalGameControls.swingCharged = false;
                if (charging)
                {
                    charging = false;
                    chargeBreak = true;
                    ClearChargeDots();
                }
                if (mediumCharging)
                {
                    mediumCharging = false;
                    mediumChargeBreak = true;
                }
                animator.SetTrigger("ChargeBreak");
                break;
            }
        }
        animator.SetTrigger("LetGoOfButton");
        yield return new WaitForEndOfFrame();
        if (!breakAttack)
        {
            if (stage == 1 && !doConnectionSwing)
            {
                initStepsActual = (int)(sSInitialSteps * GetSSRuntimeMulti().x);
                initStepsActual = (int)(initStepsActual * Mathf.Clamp01(1f - (timeBeenCharging / GetMediumChargeAnimTime())));
            }
            // This scale divides the swing start and end times. Stage 1 uses simpleSwingRuntime
            // times GetSSRuntimeMulti().y, stage 2 uses GetSSMediumRuntime(), and stage 3 keeps
            // simpleSwingRuntime.
            float runtimeActual = simpleSwingRuntime;
            if (stage == 1)
                runtimeActual = simpleSwingRuntime * GetSSRuntimeMulti().y;
            else
                if (stage == 2)
                    runtimeActual = GetSSMediumRuntime();
            whiteDotInMiddle.SetActive(false);
            print(animator.GetNextAnimatorStateInfo(0).nameHash + "         " + Animator.StringToHash("Base.armAnim_MediumSwing-Longsword"));
            print(animator.GetNextAnimatorStateInfo(0).normalizedTime % 1 * animator.GetNextAnimatorStateInfo(0).length);
            // The charge flags are copied into fields here so they can be consumed after the swing
            // ends.
            if (((CharacterData) characterData).stamSupercharged)
                superchargeSwing = true;
            else
                superchargeSwing = false;
            if (GlobalGameControls.swingCharged)
                chargeSwing = true;
            else
                chargeSwing = false;
            if (GlobalGameControls.mediumSwingCharged)
                mediumChargeSwing = true;
            else
                mediumChargeSwing = false;
            targeting = false;
            beenSwingingForABit = false;
            setCursorPosition();
            SetTrailRenderersEnabled(false);
            // Any timer still running is stopped so it cannot raise a charge flag during the
            // swing.
            if (charging)
            {
                charging = false;
                chargeBreak = true;
                ClearChargeDots();
            }
            if (mediumCharging)
            {
                mediumCharging = false;
                mediumChargeBreak = true;
            }
            runTimer = 0f;
            float playbackTime;
            playbackTime = default(float);
            print("animator.GetCurrentAnimatorStateInfo(0).length = " + animator.GetCurrentAnimatorStateInfo(0).length);
            float t = 0f;
            // The limit is the seconds into the current loop of the animator state, which is
            // normalizedTime modulo 1 times length, re-read every frame. For example, length 1.2 s
            // at normalizedTime 2.25 gives 0.3 s.
            while (t < animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1 * animator.GetCurrentAnimatorStateInfo(0).length)
            {
                playbackTime = animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1 * animator.GetCurrentAnimatorStateInfo(0).length;
                // The negated test is true only while t is less than half a frame from the target.
                // For example, start time 0.3 with runtimeActual 1.5 gives 0.2 s, and with
                // deltaTime 0.016 it fires for t between 0.192 and 0.208. A frame whose t falls
                // outside that window misses it.
                if (!((t <= GetSwingStartTime(simpleSwingType) / runtimeActual - Time.deltaTime * 0.5f) || (t >= GetSwingStartTime(simpleSwingType) / runtimeActual + Time.deltaTime * 0.5f)))
                {
                    sweepsThisSwing = 0;
                    swinging = true;
                    SetTrailRenderersEnabled(true);
                    SetActiveWeaponCollider();
                    swingingFrameCounter = 0;
                    // The true sound variant is used only for a stage 1 swing with slot type 1.
                    if (stage < 2)
                        if (!Equals(((Inventory) inventory).meleeWeaponSlotType, 1))
                            PlayAttackSound(false);
                        else
                            PlayAttackSound(true);
                    else
                        PlayAttackSound(false);
                }
                // Same half-frame window at the scaled end time. Setting the counter past
                // swingingFrames marks the hit frames as used up.
                if (!((t <= GetSwingEndTime(simpleSwingType) / runtimeActual - Time.deltaTime * 0.5f) || (t >= GetSwingEndTime(simpleSwingType) / runtimeActual + Time.deltaTime * 0.5f)))
                {
                    swinging = false;
                    SetTrailRenderersEnabled(false);
                    swingingFrameCounter = swingingFrames + 1;
                }
                // This window is measured back from the current playback time by the scaled
                // "swinging for a bit" time. It clears any pending connection swing.
                if (!((t <= playbackTime - GetSwingingForAbitInSeconds() / runtimeActual - Time.deltaTime * 0.5f) || (t >= playbackTime - GetSwingingForAbitInSeconds() / runtimeActual + Time.deltaTime * 0.5f)))
                {
                    doConnectionSwing = false;
                    beenSwingingForABit = true;
                }
                yield return new WaitForEndOfFrame();
                t += Time.deltaTime;
            }
            // After the loop the swing is forced off, whether or not the end window fired.
            swingingFrameCounter = swingingFrames + 1;
            SetTrailRenderersEnabled(false);
            swinging = false;
            // A supercharged swing uses up the character's stamina supercharge.
            if (superchargeSwing)
            {
                ((CharacterData) characterData).stamSupercharged = false;
                superchargeSwing = false;
            }
            // Only light swings arm the chain timer and record their side. Type 0 marks a right
            // swing so the next call swings left, type 1 marks left, and medium or heavy clear
            // both marks so the next swing starts fresh.
            if (simpleSwingType < 2)
            {
                lastSwingTimer = lastSwingConnectionTime;
                if (simpleSwingType == 0)
                {
                    justDidRightSwing = true;
                    justDidLeftSwing = false;
                }
                else
                {
                    justDidLeftSwing = true;
                    justDidRightSwing = false;
                }
            }
            else
            {
                justDidRightSwing = false;
                justDidLeftSwing = false;
            }
        }
        whiteDotInMiddle.SetActive(true);
        cursorGameObject.SetActive(false);
        whiteDotInMiddle.SetActive(true);
        FlipWeaponBackToNormal();
        if (chargeSwing)
        {
            GlobalGameControls.swingCharged = false;
            chargeSwing = false;
        }
        if (mediumChargeSwing)
        {
            GlobalGameControls.mediumSwingCharged = false;
            mediumChargeSwing = false;
        }
        // A click during a light swing queues a connection swing for the next call. Every branch
        // clears noAttack and runningStaticAnim, so attacks are allowed again after any swing.
        if (!doConnectionSwing && clickedWhileSwinging && (justDidRightSwing || justDidLeftSwing))
        {
            clickedWhileSwinging = false;
            doConnectionSwing = true;
            runningStaticAnim = false;
            GlobalGameControls.noAttack = false;
        }
        else
        {
            if (justDidRightSwing || justDidLeftSwing)
            {
                runningStaticAnim = false;
                GlobalGameControls.noAttack = false;
            }
            clickedWhileSwinging = false;
            doConnectionSwing = false;
            if (!justDidRightSwing && !justDidLeftSwing)
            {
                runningStaticAnim = false;
                GlobalGameControls.noAttack = false;
            }
        }
        simpleSwingInProgress = false;
    }

    /// <summary>
    /// Enters the parry pose. StopAllCoroutines ends any swing or charge coroutine before its own
    /// cleanup can run, so this method clears simpleSwingInProgress and targeting itself. It must
    /// come before StartCoroutine, or the new MoveTo would be stopped too.
    /// </summary>
    public virtual void StartSimpleParry()
    {
        ((KeyboardInterface) keyboardInterface).EnableMouseLook();
        whiteDotInMiddle.SetActive(false);
        targeting = false;
        GlobalGameControls.noAttack = true;
        parrying = true;
        simpleSwingInProgress = false;
        crossfading = false;
        StopAllCoroutines();
        StartCoroutine(MoveTo(anglesSimpleParry, simpleParrySteps));
    }

    /// <summary>
    /// Only when hints are shown: waits about 2 seconds of frames, then breaks the start-parry
    /// hint. This method sets waitingToBreakHint but never clears it.
    /// </summary>
    public virtual IEnumerator WaitThenBreakHintParry()
    {
        if (!GlobalGameControls.showHints)
            yield break;
        if (waitingToBreakHint)
            yield break;
        waitingToBreakHint = true;
        float t = 0f;
        while (t < 2f)
        {
            yield return new WaitForEndOfFrame();
            t += Time.deltaTime;
        }
        ((GlobalGameControls) globalGameControls).BreakHint((int)HintBreak.StartParry);
    }

    /// <summary>
    /// Undoes StartSimpleParry by re-enabling attacks, restoring the cursor and the white dot, and
    /// easing back to the ready pose.
    /// </summary>
    public virtual void StopSimpleParry()
    {
        parrying = false;
        GlobalGameControls.noAttack = false;
        setCursorPosition();
        StartCoroutine(BackToReady());
        cursorGameObject.SetActive(false);
        whiteDotInMiddle.SetActive(true);
        FlipWeaponBackToNormal();
    }

    public virtual void SetHeavySwingCharged()
    {
        GlobalGameControls.swingCharged = true;
    }

    /// <summary>
    /// The heavy charge timing lives in ChargeGenerator, and this method only returns its
    /// enumerator.
    /// </summary>
    public virtual IEnumerator Charge()
    {
        return new ChargeGenerator(this).GetEnumerator();
    }

    /// <summary>
    /// Longswords (slot 1 or 16) charge a superlunge and any other weapon charges a whirlwind, each
    /// only if the character can do it. It waits the full charge time and checks chargeBreak only
    /// afterwards. Success needs the charged state still active, then plays the charge sound, sets
    /// the static flag and turns on fire or ice particles.
    /// </summary>
    public virtual IEnumerator ChargeSuperlungeOrWhirlwind()
    {
        // Nothing starts while another charge is running or while a back charge is already
        // complete.
        if (!charging && !GlobalGameControls.whirlwindCharged && !GlobalGameControls.superlungeCharged)
        {
            float t;
            t = default(float);
            float chargeTime;
            chargeTime = default(float);
            if (Equals(((Inventory) inventory).meleeWeaponSlotType, 1) || Equals(((Inventory) inventory).meleeWeaponSlotType, 16))
            {
                if (((CharacterData) characterData).CanSuperlunge())
                {
                    chargeBreak = false;
                    charging = true;
                    chargeTime = (float) ((CharacterData) characterData).GetSuperlungeChargeTime();
                    t = 0f;
                    while (t < chargeTime)
                    {
                        yield return new WaitForEndOfFrame();
                        t += Time.deltaTime;
                    }
                    if (!isInChargedState)
                        chargeBreak = true;
                    if (!chargeBreak)
                    {
                        PlayChargeSwingSound();
                        GlobalGameControls.superlungeCharged = true;
                        ((Inventory) inventory).SetFireParticlesActive(true);
                    }
                    else
                    {
                        GlobalGameControls.superlungeCharged = false;
                        yield break;
                    }
                }
            }
            else
            {
                if (((CharacterData) characterData).CanWhirlwind())
                {
                    chargeBreak = false;
                    charging = true;
                    chargeTime = (float) ((CharacterData) characterData).GetWhirlwindChargeTime();
                    t = 0f;
                    while (t < chargeTime)
                    {
                        yield return new WaitForEndOfFrame();
                        t += Time.deltaTime;
                    }
                    if (!isInChargedState)
                        chargeBreak = true;
                    if (!chargeBreak)
                    {
                        PlayChargeSwingSound();
                        GlobalGameControls.whirlwindCharged = true;
                        ((Inventory) inventory).SetIceParticlesActive(true);
                    }
                    else
                    {
                        GlobalGameControls.whirlwindCharged = false;
                        yield break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Charge time is baseSwingMediumChargeTime times GetMediumChargeAnimTime(). For example, 0.5
    /// times 0.8 gives 0.4 s. Raising mediumChargeBreak during the wait ends it without setting the
    /// flag.
    /// </summary>
    public virtual IEnumerator ChargeMedium()
    {
        if (!GlobalGameControls.mediumSwingCharged)
        {
            mediumChargeBreak = false;
            mediumCharging = true;
            float t = 0f;
            while ((t < (((GlobalGameControls) globalGameControls).baseSwingMediumChargeTime * GetMediumChargeAnimTime())) && !mediumChargeBreak)
            {
                yield return new WaitForEndOfFrame();
                t += Time.deltaTime;
            }
            if (!mediumChargeBreak)
                GlobalGameControls.mediumSwingCharged = true;
        }
    }

    public virtual void ClearChargeDots()
    {
        for (int i = 0; i < chargeDots.Length; i++)
            chargeDots[i].SetActive(false);
    }

    /// <summary>
    /// Fetches components from globalFunctions, this object, the stamina bar, the HUD, the player
    /// and upperArmStructure. It passes each arm pose through MakeRightAngles and smooths four axe
    /// and mace animations by 0.5. It then hides the charge dots, trails and cursor and starts the
    /// sheathe coroutine.
    /// </summary>
    public virtual void Initiate()
    {
        inventory = (Inventory) globalFunctions.GetComponent(typeof(Inventory));
        armSway = (ArmSway) GetComponent(typeof(ArmSway));
        magicShooter = (MagicShooter) GetComponent(typeof(MagicShooter));
        staminaGraphics = (StaminaGraphics) staminaBar.GetComponent(typeof(StaminaGraphics));
        keyboardInterface = (KeyboardInterface) hUD.GetComponent(typeof(KeyboardInterface));
        MakeRightAngles(anglesMeleeMiddle);
        MakeRightAngles(anglesMeleeReady);
        MakeRightAngles(anglesMeleeSheathed);
        MakeRightAngles(anglesMeleeLeft);
        MakeRightAngles(anglesMeleeRight);
        MakeRightAngles(anglesMeleeTop);
        MakeRightAngles(anglesMeleeBottom);
        MakeRightAngles(anglesMeleeTopLeft);
        MakeRightAngles(anglesMeleeTopRight);
        MakeRightAngles(anglesMeleeBottomLeft);
        MakeRightAngles(anglesMeleeBottomRight);
        MakeRightAngles(anglesMeleeMiddle);
        MakeRightAngles(anglesTakingParry);
        characterData = (CharacterData) globalFunctions.GetComponent(typeof(CharacterData));
        globalGameControls = (GlobalGameControls) globalFunctions.GetComponent(typeof(GlobalGameControls));
        cameraSway = (CameraSway) player.GetComponent(typeof(CameraSway));
        animationSimpleSwingMChargeAxe = SmoothOutAnimation(animationSimpleSwingMChargeAxe, 0.5f);
        animationSimpleSwingMChargeMace = SmoothOutAnimation(animationSimpleSwingMChargeMace, 0.5f);
        animationSimpleSwingBMace = SmoothOutAnimation(animationSimpleSwingBMace, 0.5f);
        animationSimpleSwingMMace = SmoothOutAnimation(animationSimpleSwingMMace, 0.5f);
        animator = (Animator) upperArmStructure.GetComponent(typeof(Animator));
        ClearChargeDots();
        SetTrailRenderersEnabled(false);
        cursorGameObject.SetActive(false);
        StartCoroutine(StartSheathe());
    }
}
