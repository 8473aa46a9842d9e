/*
 * Coroutine state machines on ArmMove for the simple melee swing and its charges, for wand recoil
 * and for zooming to the sights. StartSimpleSwing drives one swing: it sets up the animator and
 * flags, then loops each frame while the button is held. During that loop, MediumCharge and then
 * Charge raise the global mediumSwingCharged and swingCharged flags that lift the charge stage.
 * After release, the swing times its hit window against the animator clip before it clears state
 * and may arm a connection swing. Charge, SpecialCharge and MediumCharge each refuse to start when
 * their flag is already set, and chargeBreak or mediumChargeBreak can cut them short, for instance
 * when ChargeFrame sees Block held. Recoil and Zoom move the arm between ranged poses, and charge
 * state passes through properties on globalGameControls that are read and set by name at run time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ArmMove : MonoBehaviour
{
    internal sealed partial class StartSimpleSwingGenerator : Boo.Lang.GenericGenerator<WaitForEndOfFrame>
    {
        /// <summary>
        /// Component this generator drives; it is copied into each enumerator.
        /// </summary>
        internal ArmMove armMove;

        public StartSimpleSwingGenerator(ArmMove self_) => armMove = self_;

        /// <summary>
        /// Each enumeration gets a fresh StartSimpleSwingEnumerator, so per-swing fields such as
        /// chargeStage start unset.
        /// </summary>
        public override System.Collections.Generic.IEnumerator<WaitForEndOfFrame> GetEnumerator() => new StartSimpleSwingEnumerator(armMove);

        internal sealed partial class StartSimpleSwingEnumerator : Boo.Lang.GenericGeneratorEnumerator<WaitForEndOfFrame>, System.Collections.IEnumerator
        {
            /// <summary>
            /// 1 while uncharged, 2 once mediumSwingCharged is seen, 3 once swingCharged is seen;
            /// within one swing it only ever rises.
            /// </summary>
            internal int chargeStage;
            /// <summary>
            /// Set when this swing follows a right swing; the weapon is then flipped unless the
            /// slot type is 2.
            /// </summary>
            internal bool flipToRight;
            internal ArmAngles[] swingAnimation;
            internal AnimationCurve swingAnimGraph;
            /// <summary>
            /// sSInitialSteps scaled by the runtime multiplier's x and truncated to an int;
            /// recomputed on a heavy charge and on release.
            /// </summary>
            internal int initialSteps;
            /// <summary>
            /// Animator trigger chosen from the melee slot type; it stays null for slot types other
            /// than 1, 16, 2 and 3.
            /// </summary>
            internal string chargeTrigger;
            internal object weaponSlotType;
            /// <summary>
            /// Set when Block is held during the charge loop; state 3 then skips the swing and runs
            /// only FinishSwing.
            /// </summary>
            internal bool cancelledByBlock;
            /// <summary>
            /// Seconds the button has been held, summed in ChargeFrame; used on release to shorten
            /// an uncharged swing.
            /// </summary>
            internal float chargeElapsed;
            /// <summary>
            /// 0 idle, 1 waiting to start Charge, 2 Charge started, so Charge is started at most
            /// once per swing.
            /// </summary>
            internal int mediumChargePhase;
            internal float swingRuntime;
            internal float clipTime;
            /// <summary>
            /// Seconds since release, compared each frame with the animator's current clip
            /// position.
            /// </summary>
            internal float swingElapsed;
            internal ArmMove armMove;

            public StartSimpleSwingEnumerator(ArmMove self_) => armMove = self_;

            public override bool MoveNext()
            {
                // States: 0 (default) begins the swing, 2 is the charge loop, 3 follows release, 4
                // is the per-frame swing loop, and 1 means finished.
                switch (_state)
                {
                case 1:
                    return false;
                case 2:
                    ChargeFrame();
                    // The charge loop runs until Block cancels it or sSLetGoOfButton becomes true;
                    // the loop itself only reads that flag and never writes it.
                    if (!cancelledByBlock && !armMove.sSLetGoOfButton)
                        return Yield(2, new WaitForEndOfFrame());
                    armMove.animator.SetTrigger("LetGoOfButton");
                    return Yield(3, new WaitForEndOfFrame());
                case 3:
                    // A blocked charge skips ReleaseSwing and EndSwing: no hit window opens, and
                    // only the FinishSwing cleanup runs.
                    if (cancelledByBlock)
                    {
                        FinishSwing();
                        YieldDefault(1);
                        return false;
                    }
                    ReleaseSwing();
                    break;
                case 4:
                    swingElapsed += Time.deltaTime;
                    break;
                default:
                    BeginSwing();
                    if (!armMove.sSLetGoOfButton)
                        return Yield(2, new WaitForEndOfFrame());
                    armMove.animator.SetTrigger("LetGoOfButton");
                    return Yield(3, new WaitForEndOfFrame());
                }

                // Keeps looping while swingElapsed is below the animator's position in the current
                // clip loop, normalizedTime % 1 times length. Example: a 0.8 s clip at
                // normalizedTime 1.5 gives 0.4 s. If that position is 0 at the first check after
                // release, the swing ends at once.
                if (swingElapsed < armMove.animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1 * armMove.animator.GetCurrentAnimatorStateInfo(0).length)
                {
                    SwingFrame();
                    return Yield(4, new WaitForEndOfFrame());
                }

                // On this path EndSwing always runs before FinishSwing, so the hit state is closed
                // before the follow-up swing is decided.
                EndSwing();
                FinishSwing();
                YieldDefault(1);
                return false;
            }

            private void BeginSwing()
            {
                UnityScript.Lang.UnityRuntimeServices.Invoke(armMove.armSway, "Reset", new object[0], typeof(MonoBehaviour));
                armMove.whiteDotInMiddle.SetActive(true);
                armMove.cursorGameObject.renderer.enabled = false;
                // noAttack stays true for the whole swing; every path through FinishSwing sets it
                // false again.
                Boo.Lang.Runtime.RuntimeServices.SetProperty(armMove.globalGameControls, "noAttack", true);

                // runningStaticAnim and targeting are static; LungeStabGenerator checks
                // runningStaticAnim and CrossfadeToIdleGenerator clears both.
                ArmMove.runningStaticAnim = true;
                ArmMove.targeting = true;
                armMove.simpleSwingInProgress = true;

                chargeStage = 1;
                flipToRight = false;
                swingAnimation = null;
                swingAnimGraph = null;

                // A connection swing, or a swing right after a right swing, skips the charge loop:
                // the button counts as already released and the animator gets LetGoOfButton at
                // once.
                if (armMove.doConnectionSwing || armMove.justDidRightSwing)
                {
                    armMove.sSLetGoOfButton = true;
                    armMove.animator.SetTrigger("LetGoOfButton");
                }
                else
                {
                    armMove.sSLetGoOfButton = false;
                    armMove.animator.ResetTrigger("LetGoOfButton");
                }

                armMove.animator.SetBool("DoConnectionSwing", armMove.doConnectionSwing);

                // Example: sSInitialSteps 10 with a runtime multiplier x of 0.75 gives 7.
                initialSteps = (int)(armMove.sSInitialSteps * armMove.GetSSRuntimeMulti().x);

                chargeTrigger = null;
                // The slot type is read from inventory by name at run time; slot types 1 and 16
                // share the longsword trigger.
                weaponSlotType = UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.inventory, "meleeWeaponSlotType");
                if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(weaponSlotType, 1) || Boo.Lang.Runtime.RuntimeServices.EqualityOperator(weaponSlotType, 16))
                {
                    chargeTrigger = "StartChargeLongsword";
                }
                else if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(weaponSlotType, 2))
                {
                    chargeTrigger = "StartChargeAxe";
                }
                else if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(weaponSlotType, 3))
                {
                    chargeTrigger = "StartChargeMace";
                }

                // Swings alternate. After a type 0 swing, EndSwing sets justDidRightSwing, so the
                // next swing arrives here as type 1. A type 1 swing sets justDidLeftSwing instead,
                // so the swing after it is type 0 again.
                if (armMove.justDidRightSwing)
                {
                    flipToRight = true;
                    ArmMove.simpleSwingType = 1;
                }
                else
                {
                    ArmMove.simpleSwingType = 0;
                    // Only a fresh left swing that is not a connection swing starts ChargeMedium
                    // and fires the weapon's charge trigger; a connection swing releases at once.
                    if (!armMove.doConnectionSwing)
                    {
                        armMove.StartCoroutine_Auto(armMove.ChargeMedium());
                        armMove.animator.SetTrigger(chargeTrigger);
                    }
                    else
                    {
                        armMove.sSLetGoOfButton = true;
                        armMove.animator.SetTrigger("LetGoOfButton");
                    }
                }

                // Type 1 swings flip the weapon to the right, except with slot type 2.
                if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.inventory, "meleeWeaponSlotType"), 2) && flipToRight)
                    armMove.FlipWeaponToRight();

                // Charge bookkeeping is reset last, so each swing starts its charge at 0.
                cancelledByBlock = false;
                chargeElapsed = 0;
                mediumChargePhase = 0;
            }

            private void ChargeFrame()
            {
                // Runs once per frame of the charge loop.
                chargeElapsed += Time.deltaTime;
                // Stage 1 becomes 2 when MediumChargeGenerator has set mediumSwingCharged; the
                // swing type switches to 2 and any right flip is undone.
                if (chargeStage == 1 && Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.globalGameControls, "mediumSwingCharged")))
                {
                    chargeStage = 2;
                    ArmMove.simpleSwingType = 2;
                    armMove.FlipWeaponBackToNormal();

                    // For a swing that is not a connection swing, the full Charge is queued but
                    // not yet started.
                    if (!armMove.doConnectionSwing && mediumChargePhase == 0) mediumChargePhase = 1;
                }

                // Charge starts only when neither a MoveTo nor a static animation is running, and
                // only once per swing, because the phase then moves to 2.
                if (mediumChargePhase == 1 && !armMove.moveToRunning && !armMove.runningAnim)
                {
                    mediumChargePhase = 2;
                    armMove.StartCoroutine_Auto(armMove.Charge());
                }

                // Stage 2 becomes 3 when ChargeGenerator has set swingCharged: the heavy animation
                // and curve are chosen, the swing type becomes 3 and initialSteps is recomputed.
                if (chargeStage == 2 && Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.globalGameControls, "swingCharged")))
                {
                    chargeStage = 3;
                    swingAnimation = armMove.animationSimpleHeavy;
                    swingAnimGraph = armMove.simpleHeavyAnimGraph;
                    ArmMove.simpleSwingType = 3;
                    armMove.FlipWeaponBackToNormal();

                    initialSteps = (int)(armMove.sSInitialSteps * armMove.GetSSRuntimeMulti().x);

                    armMove.animator.SetTrigger("ChargeHeavySwing");
                }

                // Holding Block at any point of the charge cancels it. Both global charge flags
                // are cleared, running charges are stopped through chargeBreak and
                // mediumChargeBreak, and the animator gets ChargeBreak. The loop then ends at its
                // next check.
                if (Input.GetButton("Block"))
                {
                    cancelledByBlock = true;
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(armMove.globalGameControls, "mediumSwingCharged", false);
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(armMove.globalGameControls, "swingCharged", false);
                    if (armMove.charging)
                    {
                        armMove.charging = false;
                        armMove.chargeBreak = true;
                        armMove.ClearChargeDots();
                    }
                    if (armMove.mediumCharging)
                    {
                        armMove.mediumCharging = false;
                        armMove.mediumChargeBreak = true;
                    }
                    armMove.animator.SetTrigger("ChargeBreak");
                }
            }

            private void ReleaseSwing()
            {
                // An uncharged swing is shortened by how long the button was held. Example: 10
                // initial steps, 0.3 s held and a 0.6 s medium charge animation give 10 * (1 -
                // 0.5) = 5; holding for 0.6 s or longer gives 0.
                if (chargeStage == 1 && !armMove.doConnectionSwing)
                {
                    initialSteps = (int)(armMove.sSInitialSteps * armMove.GetSSRuntimeMulti().x);
                    initialSteps = (int)(initialSteps * Mathf.Clamp01(1 - (chargeElapsed / armMove.GetMediumChargeAnimTime())));
                }

                // Runtime divisor for the hit windows: stage 1 scales simpleSwingRuntime by the
                // multiplier's y, stage 2 uses GetSSMediumRuntime, and stage 3 keeps
                // simpleSwingRuntime.
                swingRuntime = armMove.simpleSwingRuntime;
                if (chargeStage == 1) swingRuntime = armMove.simpleSwingRuntime * armMove.GetSSRuntimeMulti().y;
                else if (chargeStage == 2) swingRuntime = armMove.GetSSMediumRuntime();

                armMove.whiteDotInMiddle.SetActive(false);

                // Writes the next animator state's name hash beside the hash of a fixed state
                // name, then the next state's clip position, to the Unity console on every
                // release.
                print(armMove.animator.GetNextAnimatorStateInfo(0).nameHash + "         " + Animator.StringToHash("Base.armAnim_MediumSwing-Longsword"));
                print(armMove.animator.GetNextAnimatorStateInfo(0).normalizedTime % 1 * armMove.animator.GetNextAnimatorStateInfo(0).length);

                if (chargeStage < 2)
                    if (flipToRight) { }
                // The supercharge, full-charge and medium-charge flags are latched here at
                // release; EndSwing and FinishSwing later clear the matching global flags only
                // when these are set.
                if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.characterData, "stamSupercharged")))
                    armMove.superchargeSwing = true;
                else
                    armMove.superchargeSwing = false;

                if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.globalGameControls, "swingCharged")))
                    armMove.chargeSwing = true;
                else
                    armMove.chargeSwing = false;

                if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.globalGameControls, "mediumSwingCharged")))
                    armMove.mediumChargeSwing = true;
                else
                    armMove.mediumChargeSwing = false;

                // targeting and beenSwingingForABit are cleared and the cursor is repositioned for
                // the swing itself.
                ArmMove.targeting = false;
                armMove.beenSwingingForABit = false;
                armMove.setCursorPosition();

                armMove.SetTrailRenderersEnabled(false);
                // A charge still running at release is broken off, so ChargeGenerator stops and
                // sets swingCharged false rather than true, and MediumChargeGenerator does not set
                // its flag.
                if (armMove.charging)
                {
                    armMove.charging = false;
                    armMove.chargeBreak = true;
                    armMove.ClearChargeDots();
                }
                if (armMove.mediumCharging)
                {
                    armMove.mediumCharging = false;
                    armMove.mediumChargeBreak = true;
                }

                armMove.runTimer = 0;
                clipTime = 0;

                // Also logs the current state's clip length.
                print("animator.GetCurrentAnimatorStateInfo(0).length = " + armMove.animator.GetCurrentAnimatorStateInfo(0).length);
                // The swing timer starts at 0 for the first loop check in MoveNext.
                swingElapsed = 0;
            }

            private void SwingFrame()
            {
                // clipTime is the current clip position in seconds, used by the third window
                // below.
                clipTime = armMove.animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1 * armMove.animator.GetCurrentAnimatorStateInfo(0).length;

                // Each event fires when swingElapsed lies within half a frame of its target, a
                // window one current frame wide. Example: a swing start of 0.2 s with swingRuntime
                // 0.5 targets 0.4 s; at deltaTime 0.016 the window runs from 0.392 to 0.408 s.
                if (swingElapsed > (armMove.GetSwingStartTime(ArmMove.simpleSwingType) / swingRuntime) - (Time.deltaTime * 0.5f) &&
                    swingElapsed < (armMove.GetSwingStartTime(ArmMove.simpleSwingType) / swingRuntime) + (Time.deltaTime * 0.5f))
                {
                    // Hit start: the sweep count and frame counter are reset, swinging and trails
                    // are turned on, and the weapon collider is enabled.
                    armMove.sweepsThisSwing = 0;
                    ArmMove.swinging = true;
                    armMove.SetTrailRenderersEnabled(true);
                    armMove.SetActiveWeaponCollider();
                    armMove.swingingFrameCounter = 0;

                    // PlayAttackSound(true) is used only for uncharged swings with slot type 1;
                    // charged swings and other slots pass false.
                    if (chargeStage < 2)
                        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.inventory, "meleeWeaponSlotType"), 1))
                            armMove.PlayAttackSound(false);
                        else
                            armMove.PlayAttackSound(true);
                    else
                        armMove.PlayAttackSound(false);
                }
                // Hit end: swingingFrameCounter is pushed past swingingFrames, the same value
                // EndSwing writes.
                if (swingElapsed > (armMove.GetSwingEndTime(ArmMove.simpleSwingType) / swingRuntime) - (Time.deltaTime * 0.5f) &&
                    swingElapsed < (armMove.GetSwingEndTime(ArmMove.simpleSwingType) / swingRuntime) + (Time.deltaTime * 0.5f))
                {
                    ArmMove.swinging = false;
                    armMove.SetTrailRenderersEnabled(false);
                    armMove.swingingFrameCounter = armMove.swingingFrames + 1;
                }
                // The last event's target is GetSwingingForAbitInSeconds / swingRuntime before
                // clipTime. It drops the connection flag and raises beenSwingingForABit; because
                // clipTime moves with the animator, this target moves each frame.
                if (swingElapsed > (clipTime - (armMove.GetSwingingForAbitInSeconds() / swingRuntime)) - (Time.deltaTime * 0.5f) &&
                    swingElapsed < (clipTime - (armMove.GetSwingingForAbitInSeconds() / swingRuntime)) + (Time.deltaTime * 0.5f))
                {
                    armMove.doConnectionSwing = false;
                    armMove.beenSwingingForABit = true;
                }
            }

            private void EndSwing()
            {
                // Repeats the hit-end step so the collider counter, trails and swinging flag are
                // closed even when the loop ended before the end window matched.
                armMove.swingingFrameCounter = armMove.swingingFrames + 1;
                armMove.SetTrailRenderersEnabled(false);

                ArmMove.swinging = false;

                // A supercharged swing uses up stamSupercharged on characterData.
                if (armMove.superchargeSwing)
                {
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(armMove.characterData, "stamSupercharged", false);
                    armMove.superchargeSwing = false;
                }
                // Light swings (types 0 and 1) reset lastSwingTimer to lastSwingConnectionTime and
                // record their side for the next swing's alternation. Charged swings (types 2 and
                // 3) clear both sides, so the next swing starts as type 0.
                if (ArmMove.simpleSwingType < 2)
                {
                    armMove.lastSwingTimer = armMove.lastSwingConnectionTime;
                    if (ArmMove.simpleSwingType == 0)
                    {
                        armMove.justDidRightSwing = true;
                        armMove.justDidLeftSwing = false;
                    }
                    else
                    {
                        armMove.justDidLeftSwing = true;
                        armMove.justDidRightSwing = false;
                    }
                }
                else
                {
                    armMove.justDidRightSwing = false;
                    armMove.justDidLeftSwing = false;
                }
            }

            private void FinishSwing()
            {
                // Restores the centre dot and hides the cursor, then undoes any right flip.
                armMove.whiteDotInMiddle.SetActive(true);
                armMove.cursorGameObject.SetActive(false);
                armMove.whiteDotInMiddle.SetActive(true);

                armMove.FlipWeaponBackToNormal();

                // Clears the global charge flags only if they were latched at release; a blocked
                // charge never reaches ReleaseSwing and relies on ChargeFrame having cleared them
                // already.
                if (armMove.chargeSwing)
                {
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(armMove.globalGameControls, "swingCharged", false);
                    armMove.chargeSwing = false;
                }
                if (armMove.mediumChargeSwing)
                {
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(armMove.globalGameControls, "mediumSwingCharged", false);
                    armMove.mediumChargeSwing = false;
                }

                // Every branch below ends with runningStaticAnim false and noAttack false; the
                // branches differ only in whether doConnectionSwing is armed. It is armed only
                // after a click during a light swing that was not itself a connection swing;
                // otherwise the click and connection flags are cleared.
                if (!armMove.doConnectionSwing && armMove.clickedWhileSwinging)
                {
                    if (armMove.justDidRightSwing || armMove.justDidLeftSwing)
                    {
                        armMove.clickedWhileSwinging = false;
                        armMove.doConnectionSwing = true;
                        ArmMove.runningStaticAnim = false;
                        Boo.Lang.Runtime.RuntimeServices.SetProperty(armMove.globalGameControls, "noAttack", false);
                    }
                    else
                    {
                        if (armMove.justDidRightSwing || armMove.justDidLeftSwing)
                        {
                            ArmMove.runningStaticAnim = false;
                            Boo.Lang.Runtime.RuntimeServices.SetProperty(armMove.globalGameControls, "noAttack", false);
                        }
                        armMove.clickedWhileSwinging = false;
                        armMove.doConnectionSwing = false;
                        if (!armMove.justDidRightSwing && !armMove.justDidLeftSwing)
                        {
                            ArmMove.runningStaticAnim = false;
                            Boo.Lang.Runtime.RuntimeServices.SetProperty(armMove.globalGameControls, "noAttack", false);
                        }
                    }
                }
                else
                {
                    if (armMove.justDidRightSwing || armMove.justDidLeftSwing)
                    {
                        ArmMove.runningStaticAnim = false;
                        Boo.Lang.Runtime.RuntimeServices.SetProperty(armMove.globalGameControls, "noAttack", false);
                    }
                    armMove.clickedWhileSwinging = false;
                    armMove.doConnectionSwing = false;
                    if (!armMove.justDidRightSwing && !armMove.justDidLeftSwing)
                    {
                        ArmMove.runningStaticAnim = false;
                        Boo.Lang.Runtime.RuntimeServices.SetProperty(armMove.globalGameControls, "noAttack", false);
                    }
                }

                // Marks the swing finished last, after the follow-up has been decided.
                armMove.simpleSwingInProgress = false;
            }
        }
    }

    [Serializable]
    internal sealed class ChargeGenerator : Boo.Lang.GenericGenerator<WaitForSeconds>
    {
        internal ArmMove armMove;

        public ChargeGenerator(ArmMove self_) => armMove = self_;

        public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator() => new ChargeEnumerator(armMove);

        [Serializable]
        internal sealed class ChargeEnumerator : Boo.Lang.GenericGeneratorEnumerator<WaitForSeconds>, System.Collections.IEnumerator
        {
            internal float chargeTime;
            /// <summary>
            /// chargeTime divided evenly over chargeDots. Example: 1.2 s with 4 dots gives 0.3 s
            /// per dot.
            /// </summary>
            internal float dotInterval;
            internal int dotIndex;
            internal ArmMove armMove;

            public ChargeEnumerator(ArmMove self_) => armMove = self_;

            public override bool MoveNext()
            {
                switch (_state)
                {
                case 1:
                    return false;
                case 2:
                    dotIndex++;
                    break;
                default:
                    // Refuses to start when a charge is already running, a full charge is already
                    // stored, or characterData says the swing cannot be charged.
                    if (armMove.charging
                        || Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.globalGameControls, "swingCharged"))
                        || !Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.Invoke(armMove.characterData, "CanChargeSwing", new object[0], typeof(MonoBehaviour))))
                    {
                        YieldDefault(1);
                        return false;
                    }

                    // chargeBreak is cleared before counting; any later write of true, for example
                    // from a block press or a release, stops the count at the next dot.
                    armMove.chargeBreak = false;
                    armMove.charging = true;
                    chargeTime = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.Invoke(armMove.characterData, "GetSwingChargeTime", new object[0], typeof(MonoBehaviour)));

                    dotInterval = chargeTime / armMove.chargeDots.Length;

                    dotIndex = 0;
                    break;
                }

                // Each dot is shown in the non-simple scheme, then one interval is waited; with no
                // dots the loop is skipped and the outcome is decided at once.
                if (dotIndex < armMove.chargeDots.Length && !armMove.chargeBreak)
                {
                    if (!Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.globalGameControls, "simpleAttacks")))
                        armMove.chargeDots[dotIndex].SetActive(true);

                    return Yield(2, new WaitForSeconds(dotInterval));
                }

                // In the simple-attack scheme the charge also fails when ssstage is 201 to 204 or
                // the arm is not in its charged state.
                if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.globalGameControls, "simpleAttacks")))
                {
                    if (armMove.ssstage == 201 || armMove.ssstage == 202 || armMove.ssstage == 203 || armMove.ssstage == 204)
                        armMove.chargeBreak = true;
                    if (!armMove.isInChargedState)
                        armMove.chargeBreak = true;
                }

                // Success stores swingCharged for StartSimpleSwing's stage 3 and, outside simple
                // attacks, switches the cursor; failure clears swingCharged.
                if (!armMove.chargeBreak)
                {
                    armMove.PlayChargeSwingSound();

                    Boo.Lang.Runtime.RuntimeServices.SetProperty(armMove.globalGameControls, "swingCharged", true);

                    if (!Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.globalGameControls, "simpleAttacks")))
                        armMove.setCursor(1);
                }
                else
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(armMove.globalGameControls, "swingCharged", false);

                // Dots are cleared in both outcomes; charging stays set after this returns, and
                // ReleaseSwing or a block in ChargeFrame clears it.
                armMove.ClearChargeDots();

                YieldDefault(1);
                return false;
            }
        }
    }

    [Serializable]
    internal sealed class SpecialChargeGenerator : Boo.Lang.GenericGenerator<WaitForEndOfFrame>
    {
        internal ArmMove armMove;

        public SpecialChargeGenerator(ArmMove self_) => armMove = self_;

        public override System.Collections.Generic.IEnumerator<WaitForEndOfFrame> GetEnumerator() => new SpecialChargeEnumerator(armMove);

        [Serializable]
        internal sealed class SpecialChargeEnumerator : Boo.Lang.GenericGeneratorEnumerator<WaitForEndOfFrame>, System.Collections.IEnumerator
        {
            internal float elapsed;
            internal float chargeTime;
            internal ArmMove armMove;

            public SpecialChargeEnumerator(ArmMove self_) => armMove = self_;

            public override bool MoveNext()
            {
                switch (_state)
                {
                case 1:
                    return false;
                // States 2 and 3 resume the superlunge and whirlwind waits respectively, so each
                // resumes ChargeStep with its own flag and particle method.
                case 2:
                    elapsed += Time.deltaTime;
                    return ChargeStep(2, "superlungeCharged", "SetFireParticlesActive");
                case 3:
                    elapsed += Time.deltaTime;
                    return ChargeStep(3, "whirlwindCharged", "SetIceParticlesActive");
                }

                // No special charge starts while a charge is running or while either special
                // charge is already stored.
                if (armMove.charging
                    || Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.globalGameControls, "whirlwindCharged"))
                    || Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.globalGameControls, "superlungeCharged")))
                {
                    YieldDefault(1);
                    return false;
                }

                elapsed = 0;
                chargeTime = 0;
                // Slot types 1 and 16 charge a superlunge; every other slot type tries a
                // whirlwind.
                if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.inventory, "meleeWeaponSlotType"), 1) || Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.inventory, "meleeWeaponSlotType"), 16))
                {
                    if (!Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.Invoke(armMove.characterData, "CanSuperlunge", new object[0], typeof(MonoBehaviour))))
                    {
                        YieldDefault(1);
                        return false;
                    }

                    armMove.chargeBreak = false;
                    armMove.charging = true;
                    chargeTime = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.Invoke(armMove.characterData, "GetSuperlungeChargeTime", new object[0], typeof(MonoBehaviour)));

                    elapsed = 0;
                    return ChargeStep(2, "superlungeCharged", "SetFireParticlesActive");
                }

                if (!Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.Invoke(armMove.characterData, "CanWhirlwind", new object[0], typeof(MonoBehaviour))))
                {
                    YieldDefault(1);
                    return false;
                }

                armMove.chargeBreak = false;
                armMove.charging = true;
                chargeTime = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.Invoke(armMove.characterData, "GetWhirlwindChargeTime", new object[0], typeof(MonoBehaviour)));

                elapsed = 0;
                return ChargeStep(3, "whirlwindCharged", "SetIceParticlesActive");
            }

            private bool ChargeStep(int waitState, string chargedProperty, string particlesMethod)
            {
                // Waits frame by frame until elapsed reaches chargeTime; chargeBreak is checked
                // only after that, so a break does not end the wait early.
                if (elapsed < chargeTime)
                    return Yield(waitState, new WaitForEndOfFrame());

                // The charge also fails if the arm has left its charged state by then.
                if (!armMove.isInChargedState)
                    armMove.chargeBreak = true;

                // Success sets the named property on globalGameControls and turns on the matching
                // inventory particles; failure sets the property false.
                if (!armMove.chargeBreak)
                {
                    armMove.PlayChargeSwingSound();

                    Boo.Lang.Runtime.RuntimeServices.SetProperty(armMove.globalGameControls, chargedProperty, true);

                    UnityScript.Lang.UnityRuntimeServices.Invoke(armMove.inventory, particlesMethod, new object[] { true }, typeof(MonoBehaviour));

                    YieldDefault(1);
                }
                else
                {
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(armMove.globalGameControls, chargedProperty, false);
                }
                return false;
            }
        }
    }

    [Serializable]
    internal sealed class MediumChargeGenerator : Boo.Lang.GenericGenerator<WaitForEndOfFrame>
    {
        internal ArmMove armMove;

        public MediumChargeGenerator(ArmMove self_) => armMove = self_;

        public override System.Collections.Generic.IEnumerator<WaitForEndOfFrame> GetEnumerator() => new MediumChargeEnumerator(armMove);

        [Serializable]
        internal sealed class MediumChargeEnumerator : Boo.Lang.GenericGeneratorEnumerator<WaitForEndOfFrame>, System.Collections.IEnumerator
        {
            internal float elapsed;
            internal ArmMove armMove;

            public MediumChargeEnumerator(ArmMove self_) => armMove = self_;

            public override bool MoveNext()
            {
                switch (_state)
                {
                case 1:
                    return false;
                case 2:
                    elapsed += Time.deltaTime;
                    break;
                default:
                    // Does nothing when a medium charge is already stored.
                    if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.globalGameControls, "mediumSwingCharged")))
                    {
                        YieldDefault(1);
                        return false;
                    }

                    // mediumChargeBreak is cleared at the start, so a break left true from an
                    // earlier swing does not cancel this charge at once.
                    armMove.mediumChargeBreak = false;
                    armMove.mediumCharging = true;
                    elapsed = 0;
                    break;
                }

                // The required time is baseSwingMediumChargeTime times GetMediumChargeAnimTime,
                // computed through the Boo runtime because the property is an object. Example: 0.5
                // * 0.8 = 0.4 s.
                if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", elapsed, Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.globalGameControls, "baseSwingMediumChargeTime"), armMove.GetMediumChargeAnimTime()))) && !armMove.mediumChargeBreak)
                    return Yield(2, new WaitForEndOfFrame());

                // Setting mediumSwingCharged is what moves StartSimpleSwing from stage 1 to 2 on
                // its next ChargeFrame.
                if (!armMove.mediumChargeBreak)
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(armMove.globalGameControls, "mediumSwingCharged", true);

                YieldDefault(1);
                return false;
            }
        }
    }

    [Serializable]
    internal sealed class RecoilGenerator : Boo.Lang.GenericGenerator<Coroutine>
    {
        internal ArmMove armMove;

        public RecoilGenerator(ArmMove self_) => armMove = self_;

        public override System.Collections.Generic.IEnumerator<Coroutine> GetEnumerator() => new RecoilEnumerator(armMove);

        [Serializable]
        internal sealed class RecoilEnumerator : Boo.Lang.GenericGeneratorEnumerator<Coroutine>, System.Collections.IEnumerator
        {
            internal float accuracy;
            internal ArmAngles recoilAngles;
            internal ArmAngles restAngles;
            internal ArmAngles targetAngles;
            internal ArmMove armMove;

            public RecoilEnumerator(ArmMove self_) => armMove = self_;

            public override bool MoveNext()
            {
                switch (_state)
                {
                case 1:
                    return false;
                case 2:
                    armMove.rebounding = true;
                    YieldDefault(1);
                    return false;
                }

                // currentAccuracy from magicShooter is passed with the rest and recoil poses to
                // InterpolatedAngles to get the kick target.
                accuracy = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.magicShooter, "currentAccuracy"));
                recoilAngles = null;
                restAngles = null;
                targetAngles = null;

                // sheathed -2, the wand at hipfire, picks the hipfire poses; any other value picks
                // the sight poses.
                if (ArmMove.sheathed == -2)
                {
                    recoilAngles = armMove.anglesRangedHipfireRecoil;
                    restAngles = armMove.anglesRangedHipfire;
                }
                else
                {
                    recoilAngles = armMove.anglesRangedSightsRecoil;
                    restAngles = armMove.anglesRangedSights;
                }

                targetAngles = armMove.InterpolatedAngles(restAngles, recoilAngles, accuracy);

                // rebounding stays false during the rebound and becomes true in state 2 once
                // ReboundTo has finished.
                armMove.rebounding = false;

                // With sheathed 0 there is no rebound, and rebounding is left false.
                if (ArmMove.sheathed == 0)
                    return false;

                // StopAllCoroutines stops every coroutine started on this ArmMove, including any
                // MoveTo, charge or swing coroutine, before the rebound begins.
                armMove.StopAllCoroutines();
                return Yield(2, armMove.StartCoroutine(armMove.ReboundTo(targetAngles, restAngles, armMove.recoilSpeed)));
            }
        }
    }

    [Serializable]
    internal sealed class ZoomGenerator : Boo.Lang.GenericGenerator<YieldInstruction>
    {
        internal ArmMove armMove;

        public ZoomGenerator(ArmMove self_) => armMove = self_;

        public override System.Collections.Generic.IEnumerator<YieldInstruction> GetEnumerator() => new ZoomEnumerator(armMove);

        [Serializable]
        internal sealed class ZoomEnumerator : Boo.Lang.GenericGeneratorEnumerator<YieldInstruction>, System.Collections.IEnumerator
        {
            /// <summary>
            /// Target field of view as returned by GetZoomFOV; compared and unboxed through the Boo
            /// runtime.
            /// </summary>
            internal object zoomFOV;
            internal ArmMove armMove;

            public ZoomEnumerator(ArmMove self_) => armMove = self_;

            public override bool MoveNext()
            {
                // States: 0 sets up, 2 waits for a running move, 3 steps the field of view down,
                // and 4 waits for the sight move to finish.
                switch (_state)
                {
                case 1:
                    return false;
                case 2:
                    break;
                case 3:
                    // Both cameras narrow by ironSightsFOVSpeed per fixed update. Example: from 60
                    // toward 45 at speed 2, eight steps reach 44 and ZoomStep then sets both to
                    // 45.
                    Camera.main.fieldOfView = Camera.main.fieldOfView - armMove.ironSightsFOVSpeed;
                    armMove.handsCam.fieldOfView = armMove.handsCam.fieldOfView - armMove.ironSightsFOVSpeed;
                    return ZoomStep();
                case 4:
                    return SettleStep();
                default:
                    zoomFOV = UnityScript.Lang.UnityRuntimeServices.Invoke(armMove.characterData, "GetZoomFOV", new object[0], typeof(MonoBehaviour));

                    // The main camera's current field of view is stored in normalFOV before
                    // zooming starts.
                    armMove.normalFOV = Camera.main.fieldOfView;
                    UnityScript.Lang.UnityRuntimeServices.Invoke(armMove.globalGameControls, "SetMouseSensToAim", new object[0], typeof(MonoBehaviour));
                    break;
                }

                // A MoveTo already in progress is waited out one frame at a time before the move
                // to the sights begins.
                if (armMove.moveToRunning)
                    return Yield(2, new WaitForEndOfFrame());

                // Not awaited: the arm moves at 10 / ironSightsFOVSpeed while the field of view
                // narrows alongside it.
                armMove.StartCoroutine(armMove.MoveTo(armMove.anglesRangedSights, 10f / armMove.ironSightsFOVSpeed));

                return ZoomStep();
            }

            private bool ZoomStep()
            {
                // Checked before the first decrement, so a field of view already at or below the
                // target is set to it at once.
                if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", Camera.main.fieldOfView, zoomFOV)))
                    return Yield(3, new WaitForFixedUpdate());

                if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", Camera.main.fieldOfView, zoomFOV)))
                {
                    // The hands camera ends on the same target, even if it started from a
                    // different value.
                    Camera.main.fieldOfView = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(zoomFOV);
                    armMove.handsCam.fieldOfView = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(zoomFOV);
                }

                return SettleStep();
            }

            private bool SettleStep()
            {
                // Waits for the sight move to finish before fixing the angles.
                if (armMove.moveToRunning)
                    return Yield(4, new WaitForEndOfFrame());

                armMove.SetAngles(armMove.anglesRangedSights);

                // -3 is the value this stance ends on; RecoilGenerator treats any value other than
                // -2 as the sights pose.
                ArmMove.sheathed = -3;

                YieldDefault(1);
                return false;
            }
        }
    }

    [Serializable]
    internal sealed partial class GoBackToHipfireGenerator : Boo.Lang.GenericGenerator<YieldInstruction>
    {
        internal ArmMove armMove;

        public GoBackToHipfireGenerator(ArmMove self_) => armMove = self_;

        /// <summary>
        /// Like the other generators, hands the component to a new enumerator for each run.
        /// </summary>
        public override System.Collections.Generic.IEnumerator<YieldInstruction> GetEnumerator() => new GoBackToHipfireEnumerator(armMove);

        [Serializable]
        internal sealed partial class GoBackToHipfireEnumerator : Boo.Lang.GenericGeneratorEnumerator<YieldInstruction>, System.Collections.IEnumerator
        {
            /// <summary>
            /// Holds a field of view in the same boxed form as ZoomEnumerator.zoomFOV.
            /// </summary>
            internal object zoomFOV;
            internal ArmMove armMove;

            public GoBackToHipfireEnumerator(ArmMove self_) => armMove = self_;
        }
    }
}
