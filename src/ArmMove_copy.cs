/*
 * Runs a melee attack that charges and then swings, as Unity coroutines, plus an extra raycast hit
 * check. SimpleSwingAfterChargeWhenReady picks a charge direction from the movement axes and
 * stores it in ssstage. It then drives animator flags through a charging loop and a swinging loop,
 * and starts the extra-collider coroutines in between. TestButtonSwing starts a plain swing one
 * frame later if no other action is active. TurnOffExtraColliderThing reads ssstage and the weapon
 * slot type to choose a preset segment relative to the camera and raycasts along it against enemy
 * colliders; the doingXCT flag lets only one such pass run at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ArmMove : MonoBehaviour
{
    /// <summary>
    /// Runs in two phases. The first loop lasts while the charge or charged animation flags are set
    /// and ends on Attack release or a Block cancel. The second loop lasts until the ready
    /// animation is reached, a new charge begins, or the swing is stopped.
    /// </summary>
    private IEnumerator SimpleSwingAfterChargeWhenReady()
    {
        // Blocks re-entry. A second start while a swing runs does nothing.
        if (!simpleSwingInProgress)
        {
            // Every exit path below (block cancel, early stop, normal end) decrements this counter
            // once, keeping it balanced.
            simpleSwingsRunning++;
            simpleSwingInProgress = true;
            runningStaticAnim = true;
            sweepsThisSwing = 0;
            armSway.Reset();
            whiteDotInMiddle.SetActive(true);
            cursorGameObject.GetComponent<Renderer>().enabled = false;
            GlobalGameControls.noAttack = true;
            globalGameControls.BreakHintSwing();
            GlobalGameControls.swingCharged = false;
            GlobalGameControls.mediumSwingCharged = false;
            GlobalGameControls.whirlwindCharged = false;
            GlobalGameControls.superlungeCharged = false;
            dontBeDoingSimpleSwingAnymore = false;
            animator.ResetTrigger("ChargeHeavySwing");
            animator.ResetTrigger("ChargeBreak");
            charging = false;
            chargeBreak = true;
            mediumChargeBreak = true;
            StopDoingSwing();
            targeting = true;
            // Each direction branch below overwrites this with 200–203. TurnOffExtraColliderThing
            // maps those values to xrc array entries.
            ssstage = 0;
            string startChargeTrigger = null;
            bool chargingAny = false;
            bool chargingLeft = false;
            bool chargingRight = false;
            bool chargingBack = false;
            bool cancelled = false;
            currentTakeParryAnimName = "takeParryTop";
            animator.SetBool("PushingRight", false);
            animator.SetBool("PushingLeft", false);
            animator.SetBool("PushingBack", false);
            // Horizontal input is checked first, so pushing right and back together gives stage
            // 201, not 203.
            if (Input.GetAxis("Horizontal") != 0)
            {
                animator.SetBool("NotPushing", false);
                // Sideways charges leave chargingAny false, so the full swingCharged check in the
                // loop never fires the heavy swing for them.
                chargingAny = false;
                if (Input.GetAxis("Horizontal") > 0)
                {
                    animator.SetBool("PushingRight", true);
                    chargingRight = true;
                    currentTakeParryAnimName = "takeParryRight";
                    ssstage = 201;
                }
                else
                {
                    animator.SetBool("PushingLeft", true);
                    chargingLeft = true;
                    currentTakeParryAnimName = "takeParryLeft";
                    ssstage = 202;
                }
            }
            else if (Input.GetAxis("Vertical") < 0)
            {
                animator.SetBool("PushingBack", true);
                animator.SetBool("NotPushing", false);
                chargingBack = true;
                // A back charge starts the superlunge/whirlwind charge instead of Charge.
                StartCoroutine(ChargeSuperlungeOrWhirlwind());
                ssstage = 203;
            }
            else
            {
                animator.SetBool("NotPushing", true);
                chargingAny = true;
                StartCoroutine(Charge());
                ssstage = 200;
            }
            var weaponType = inventory.meleeWeaponSlotType;
            // Slot types 1 and 16 share the longsword charge animation. In
            // TurnOffExtraColliderThing they use separate raycast arrays.
            if (weaponType == 1 || weaponType == 16) { startChargeTrigger = "StartChargeLongsword"; }
            else if (weaponType == 2) { startChargeTrigger = "StartChargeAxe"; }
            else if (weaponType == 3) { startChargeTrigger = "StartChargeMace"; } animator.speed = (float)characterData.GetSimpleMeleeSpeedMulti();
            targeting = true;
            // The medium charge starts for every direction, alongside any direction-specific
            // charge started above.
            StartCoroutine(ChargeMedium());
            animator.SetTrigger(startChargeTrigger);
            isInChargeAnimation = true;
            isInMeleeReadyAnimation = false;
            isInChargedState = false;
            animator.SetBool("LetGoOfButton", false);
            animator.SetBool("DontGoToReadyNow", true);
            while ((isInChargeAnimation || isInChargedState))
            {
                // This is re-triggered every frame while the matching charge is ready: a full
                // swing for a neutral charge, whirlwind or superlunge for a back charge.
                if ((GlobalGameControls.swingCharged && chargingAny) || (GlobalGameControls.whirlwindCharged && chargingBack) || (GlobalGameControls.superlungeCharged && chargingBack)) { animator.SetTrigger("ChargeHeavySwing"); }
                // Block is checked before Attack release, so if both happen in the same frame the
                // charge is cancelled rather than swung.
                if (Input.GetButton("Block"))
                {
                    cancelled = true;
                    GlobalGameControls.mediumSwingCharged = false;
                    GlobalGameControls.swingCharged = false;
                    if (charging)
                    {
                        charging = false;
                        chargeBreak = true;
                        ClearChargeDots();
                    } if (mediumCharging) { mediumCharging = false; mediumChargeBreak = true; } chargeBreak = true;
                    animator.SetTrigger("ChargeBreak");
                    animator.SetBool("DontGoToReadyNow", false);
                    isInChargeAnimation = false;
                    isInChargedState = false;
                    simpleSwingInProgress = false;
                    // This path returns before the swing phase, so it does the cleanup itself.
                    simpleSwingsRunning--;
                    targeting = false;
                    runningStaticAnim = false;
                    isInMeleeReadyAnimation = true;
                    firstSwingDone = true;
                    ResetStates();
                    yield break;
                }
                else
                {
                    // Clearing both flags ends the loop after this frame's wait, which moves on to
                    // the swing phase.
                    if (!Input.GetButton("Attack"))
                    {
                        animator.SetBool("LetGoOfButton", true);
                        isInChargeAnimation = false;
                        isInChargedState = false;
                        justStoppedCharging = true;
                    }
                }
                yield return new WaitForEndOfFrame();
                // Set again after every yield, so the flag reads true for the whole loop even if
                // something cleared it during the frame.
                simpleSwingInProgress = true;
            } animator.ResetTrigger("StartChargeMace");
            animator.ResetTrigger("StartChargeAxe");
            animator.ResetTrigger("StartChargeLongsword");
            animator.SetBool("LetGoOfButton", true);
            simpleSwingInProgress = true;
            targeting = false;
            // Stage 203 is the back charge, which gets the lunge collider pass. All other
            // directions use the generic one.
            if (ssstage == 203) { StartCoroutine(StartLungeExtraColliderThing()); }
            else { StartCoroutine(DoExtraColliderThingForOthers()); }
            if (isInChargedState && !GlobalGameControls.swingCharged) { GlobalGameControls.mediumSwingCharged = true; }
            whiteDotInMiddle.SetActive(false);
            // This holds the isRightSwing value from the previous frame, used to detect a change
            // of swing side.
            bool switchedLastTime = false;
            float swingTime = 0;
            while ((!isInMeleeReadyAnimation && (!isInChargeAnimation && !isInChargedState)))
            {
                // When the swing side flips, the connection swing is cleared. It is switched on
                // again only if it is allowed and Attack is still held.
                if (isRightSwing != switchedLastTime)
                { SetDoingConnectionSwing(false); }
                if (canDoConnectionSwing) { if (Input.GetButton("Attack")) { SetDoingConnectionSwing(true); } }
                // Started again every frame of the swing, not just once.
                StartCoroutine(DoExtraColliderThingForOthers());
                // Early stop: the swing was told to end with no connection swing pending, or the
                // weapon is being sheathed.
                if ((dontBeDoingSimpleSwingAnymore && !doingConnectionSwing) || sheathing)
                {
                    simpleSwingInProgress = false;
                    simpleSwingsRunning--;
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
                else
                {
                    switchedLastTime = isRightSwing;
                }
                yield return new WaitForEndOfFrame();
                simpleSwingInProgress = true;
                justStoppedCharging = false;
                swingTime += Time.deltaTime;
            }
            // Normal end: the ready animation was reached or a new charge started.
            simpleSwingInProgress = false;
            simpleSwingsRunning--;
            runningStaticAnim = false;
            targeting = false;
            whiteDotInMiddle.SetActive(true);
            chargeBreak = true;
            firstSwingDone = true;
            ResetStates();
        }
    } IEnumerator TestButtonSwing()
    {
        yield return new WaitForEndOfFrame();
        // Checked one frame after the call, so the button and state flags reflect the end of that
        // frame.
        if (Input.GetButton("Attack") && !swinging && !targeting && !parrying && !takeParryPushback && !takingParry)
        {
            StartSimpleSwingAnimator();
            armSway.Reset();
            armSway.ResetPosition();
            cursorGameObject.GetComponent<Renderer>().enabled = false;
        }
    }
    /// <summary>
    /// Runs one delayed set of raycasts for the current attack stage and reports hits to
    /// EnemyColliderScript.
    /// </summary>
    IEnumerator TurnOffExtraColliderThing()
    {
        // Another pass is already waiting or casting.
        if (doingXCT) { yield break; }

        // extra raycasts are only needed when the frame rate is low
        if (Time.smoothDeltaTime < 0.04f) { yield break; }

        // ssstagePrev is only updated after a completed cast. A pass that aborts later leaves it
        // unchanged, so the same stage can be tried again.
        if (ssstagePrev == ssstage) { yield break; } //same

        doingXCT = true;

        float swingTime = 0;
        ExtraRaycastStuff current = null;
        ExtraRaycastStuff[] xrcArray = null;
        bool hasShortwordPosture = false;

        var weaponType = inventory.meleeWeaponSlotType;
        // Slot types 1 and 16 are marked with shortsword posture, which skips the back-stage
        // raycasts below.
        if (weaponType == 1) { xrcArray = xRCStuffsShortword; hasShortwordPosture = true; }
        else if (weaponType == 2) { xrcArray = xRCStuffsAxe; }
        else if (weaponType == 3) { xrcArray = xRCStuffsMace; }
        else if (weaponType == 16) { xrcArray = xRCStuffsLongsword; hasShortwordPosture = true; }

        // Snapshot taken because ssstage may change during the wait below.
        int ssstageLocal = ssstage;

        if (ssstageLocal == 0) { current = xrcArray[4]; }
        else if (ssstageLocal == 1) { current = xrcArray[5]; }
        else if (ssstageLocal == 2) { current = xrcArray[6]; }
        else if (ssstageLocal == 3) { current = xrcArray[7]; }

        else if (ssstageLocal == 250) { current = xrcArray[3]; }

        // takeParryTop
        else if (ssstageLocal == 200) { current = xrcArray[0]; }
        // takeParryRight
        else if (ssstageLocal == 201) { current = xrcArray[1]; }
        // takeParryLeft
        else if (ssstageLocal == 202) { current = xrcArray[2]; }
        // takeParryBack
        else if (ssstageLocal == 203 || ssstageLocal == 204)
        {
            current = xrcArray[3];
            if (hasShortwordPosture)
            {
                // shortsword postures don't lunge
                doingXCT = false;
                yield break;
            }
        }

        else if (ssstageLocal == 300) { current = xRCStuffHeavySwing; }

        else if (ssstageLocal == 400) { doingXCT = false; yield break; }

        else if (ssstageLocal == 401)
        {
            doingXCT = false;
            yield break;
        }

        // The preset delay is scaled by the inverse speed multiplier. For example, 0.3 s at a
        // multiplier of 1.5 waits 0.2 s.
        swingTime = (float)(current.startAfterSeconds * (1 / characterData.GetSimpleMeleeSpeedMulti()));

        float time = 0;
        while ((time < swingTime))
        {
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
        // The pass gives up if the static animation has ended or a parry pushback happened during
        // the wait. doingXCT is cleared so a later pass can run.
        if (!runningStaticAnim) { doingXCT = false; }
        else if (takeParryPushback) { doingXCT = false; }
        else
        {
            // The stored positions are in camera-local space, so they follow the view at the
            // moment of the cast.
            Vector3 start = Camera.main.transform.TransformPoint(current.startPos);
            Vector3 end = Camera.main.transform.TransformPoint(current.endPos);

            // lunge stages are shifted forward
            if (ssstageLocal == 204 || ssstageLocal == 203)
            {
                start += Camera.main.transform.forward * 10;
                end += Camera.main.transform.forward * 10;
            }

            Vector3 offset = end - start;

            // The first cast goes from the camera to the segment start and catches enemies between
            // the player and the blade.
            Vector3 startMinusCameraPos = start - Camera.main.transform.position;
            float magnitude = startMinusCameraPos.magnitude;
            RaycastHit[] allHitsA = null;
            allHitsA = Physics.RaycastAll(Camera.main.transform.position, startMinusCameraPos, magnitude, 65536);
            for (int i = 0; i < allHitsA.Length; i++)
                if ((bool)allHitsA[i].collider.gameObject.GetComponent(typeof(EnemyColliderScript)))
                        ((EnemyColliderScript)allHitsA[i].collider.gameObject.GetComponent(typeof(EnemyColliderScript))).DoTakeExtraRaycastHit(allHitsA[i].point, -offset);

            magnitude = offset.magnitude;
            // The second cast runs along the segment itself. Each hit is reported with the
            // reversed segment direction.
            allHitsA = Physics.RaycastAll(start, offset, magnitude, 65536);
            for (int i = 0; i < allHitsA.Length; i++)
                if ((bool)allHitsA[i].collider.gameObject.GetComponent(typeof(EnemyColliderScript)))
                    ((EnemyColliderScript)allHitsA[i].collider.gameObject.GetComponent(typeof(EnemyColliderScript))).DoTakeExtraRaycastHit(allHitsA[i].point, -offset);

            // The third cast repeats the segment 10 units back along the camera's forward axis.
            // For lunge stages, this cancels the earlier shift and tests the unshifted positions.
            start -= Camera.main.transform.forward * 10;
            end -= Camera.main.transform.forward * 10;
            RaycastHit[] allHitsB = Physics.RaycastAll(start, offset, magnitude, 65536);
            for (int i = 0; i < allHitsB.Length; i++)
                if ((bool)allHitsB[i].collider.gameObject.GetComponent(typeof(EnemyColliderScript)))
                    ((EnemyColliderScript)allHitsB[i].collider.gameObject.GetComponent(typeof(EnemyColliderScript))).DoTakeExtraRaycastHit(allHitsB[i].point, -offset);

            doingXCT = false;
            // The stage is recorded only here, so the next call skips this stage unless ssstage
            // has changed.
            ssstagePrev = ssstageLocal;
        }
    }
}
