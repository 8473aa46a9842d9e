using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ArmMove : MonoBehaviour
{
    internal sealed partial class hs : Boo.Lang.GenericGenerator<WaitForEndOfFrame>
    {
        internal ArmMove armMove;

        public hs(ArmMove self_) => armMove = self_;

        public override System.Collections.Generic.IEnumerator<WaitForEndOfFrame> GetEnumerator() => new ht(armMove);

        internal sealed partial class ht : Boo.Lang.GenericGeneratorEnumerator<WaitForEndOfFrame>, System.Collections.IEnumerator
        {
            internal int ayx;
            internal bool ayy;
            internal ArmAngles[] ayz;
            internal AnimationCurve aza;
            internal int azb;
            internal string azc;
            internal object azd;
            internal bool aze;
            internal float azf;
            internal int azg;
            internal float azh;
            internal float azi;
            internal float azj;
            internal ArmMove azk;

            public ht(ArmMove self_) => azk = self_;

            public override bool MoveNext()
            {
                switch (_state)
                {
                case 1:
                    return false;
                case 2:
                    ChargeFrame();
                    if (!aze && !azk.sSLetGoOfButton)
                        return Yield(2, new WaitForEndOfFrame());
                    azk.animator.SetTrigger("LetGoOfButton");
                    return Yield(3, new WaitForEndOfFrame());
                case 3:
                    if (aze)
                    {
                        FinishSwing();
                        YieldDefault(1);
                        return false;
                    }
                    ReleaseSwing();
                    break;
                case 4:
                    azj += Time.deltaTime;
                    break;
                default:
                    BeginSwing();
                    if (!azk.sSLetGoOfButton)
                        return Yield(2, new WaitForEndOfFrame());
                    azk.animator.SetTrigger("LetGoOfButton");
                    return Yield(3, new WaitForEndOfFrame());
                }

                if (azj < azk.animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1 * azk.animator.GetCurrentAnimatorStateInfo(0).length)
                {
                    SwingFrame();
                    return Yield(4, new WaitForEndOfFrame());
                }

                EndSwing();
                FinishSwing();
                YieldDefault(1);
                return false;
            }

            private void BeginSwing()
            {
                UnityScript.Lang.UnityRuntimeServices.Invoke(azk.armSway, "Reset", new object[0], typeof(MonoBehaviour));
                azk.whiteDotInMiddle.SetActive(true);
                azk.cursorGameObject.renderer.enabled = false;
                Boo.Lang.Runtime.RuntimeServices.SetProperty(azk.globalGameControls, "noAttack", true);

                ArmMove.runningStaticAnim = true;
                ArmMove.targeting = true;
                azk.simpleSwingInProgress = true;

                ayx = 1;
                ayy = false;
                ayz = null;
                aza = null;

                if (azk.doConnectionSwing || azk.justDidRightSwing)
                {
                    azk.sSLetGoOfButton = true;
                    azk.animator.SetTrigger("LetGoOfButton");
                }
                else
                {
                    azk.sSLetGoOfButton = false;
                    azk.animator.ResetTrigger("LetGoOfButton");
                }

                azk.animator.SetBool("DoConnectionSwing", azk.doConnectionSwing);

                azb = (int)(azk.sSInitialSteps * azk.GetSSRuntimeMulti().x);

                azc = null;
                azd = UnityScript.Lang.UnityRuntimeServices.GetProperty(azk.inventory, "meleeWeaponSlotType");
                if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(azd, 1) || Boo.Lang.Runtime.RuntimeServices.EqualityOperator(azd, 16))
                {
                    azc = "StartChargeLongsword";
                }
                else if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(azd, 2))
                {
                    azc = "StartChargeAxe";
                }
                else if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(azd, 3))
                {
                    azc = "StartChargeMace";
                }

                if (azk.justDidRightSwing)
                {
                    ayy = true;
                    ArmMove.simpleSwingType = 1;
                }
                else
                {
                    ArmMove.simpleSwingType = 0;
                    if (!azk.doConnectionSwing)
                    {
                        azk.StartCoroutine_Auto(azk.ChargeMedium());
                        azk.animator.SetTrigger(azc);
                    }
                    else
                    {
                        azk.sSLetGoOfButton = true;
                        azk.animator.SetTrigger("LetGoOfButton");
                    }
                }

                if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(azk.inventory, "meleeWeaponSlotType"), 2) && ayy)
                    azk.FlipWeaponToRight();

                aze = false;
                azf = 0;
                azg = 0;
            }

            private void ChargeFrame()
            {
                azf += Time.deltaTime;
                if (ayx == 1 && Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(azk.globalGameControls, "mediumSwingCharged")))
                {
                    ayx = 2;
                    ArmMove.simpleSwingType = 2;
                    azk.FlipWeaponBackToNormal();

                    if (!azk.doConnectionSwing && azg == 0) azg = 1;
                }

                if (azg == 1 && !azk.moveToRunning && !azk.runningAnim)
                {
                    azg = 2;
                    azk.StartCoroutine_Auto(azk.Charge());
                }

                if (ayx == 2 && Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(azk.globalGameControls, "swingCharged")))
                {
                    ayx = 3;
                    ayz = azk.animationSimpleHeavy;
                    aza = azk.simpleHeavyAnimGraph;
                    ArmMove.simpleSwingType = 3;
                    azk.FlipWeaponBackToNormal();

                    azb = (int)(azk.sSInitialSteps * azk.GetSSRuntimeMulti().x);

                    azk.animator.SetTrigger("ChargeHeavySwing");
                }

                if (Input.GetButton("Block"))
                {
                    aze = true;
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(azk.globalGameControls, "mediumSwingCharged", false);
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(azk.globalGameControls, "swingCharged", false);
                    if (azk.charging)
                    {
                        azk.charging = false;
                        azk.chargeBreak = true;
                        azk.ClearChargeDots();
                    }
                    if (azk.mediumCharging)
                    {
                        azk.mediumCharging = false;
                        azk.mediumChargeBreak = true;
                    }
                    azk.animator.SetTrigger("ChargeBreak");
                }
            }

            private void ReleaseSwing()
            {
                if (ayx == 1 && !azk.doConnectionSwing)
                {
                    azb = (int)(azk.sSInitialSteps * azk.GetSSRuntimeMulti().x);
                    azb = (int)(azb * Mathf.Clamp01(1 - (azf / azk.GetMediumChargeAnimTime())));
                }

                azh = azk.simpleSwingRuntime;
                if (ayx == 1) azh = azk.simpleSwingRuntime * azk.GetSSRuntimeMulti().y;
                else if (ayx == 2) azh = azk.GetSSMediumRuntime();

                azk.whiteDotInMiddle.SetActive(false);

                print(azk.animator.GetNextAnimatorStateInfo(0).nameHash + "         " + Animator.StringToHash("Base.armAnim_MediumSwing-Longsword"));
                print(azk.animator.GetNextAnimatorStateInfo(0).normalizedTime % 1 * azk.animator.GetNextAnimatorStateInfo(0).length);

                if (ayx < 2)
                    if (ayy) { }
                if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(azk.characterData, "stamSupercharged")))
                    azk.superchargeSwing = true;
                else
                    azk.superchargeSwing = false;

                if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(azk.globalGameControls, "swingCharged")))
                    azk.chargeSwing = true;
                else
                    azk.chargeSwing = false;

                if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(azk.globalGameControls, "mediumSwingCharged")))
                    azk.mediumChargeSwing = true;
                else
                    azk.mediumChargeSwing = false;

                ArmMove.targeting = false;
                azk.beenSwingingForABit = false;
                azk.setCursorPosition();

                azk.SetTrailRenderersEnabled(false);
                if (azk.charging)
                {
                    azk.charging = false;
                    azk.chargeBreak = true;
                    azk.ClearChargeDots();
                }
                if (azk.mediumCharging)
                {
                    azk.mediumCharging = false;
                    azk.mediumChargeBreak = true;
                }

                azk.runTimer = 0;
                azi = 0;

                print("animator.GetCurrentAnimatorStateInfo(0).length = " + azk.animator.GetCurrentAnimatorStateInfo(0).length);
                azj = 0;
            }

            private void SwingFrame()
            {
                azi = azk.animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1 * azk.animator.GetCurrentAnimatorStateInfo(0).length;

                if (azj > (azk.GetSwingStartTime(ArmMove.simpleSwingType) / azh) - (Time.deltaTime * 0.5f) &&
                    azj < (azk.GetSwingStartTime(ArmMove.simpleSwingType) / azh) + (Time.deltaTime * 0.5f))
                {
                    azk.sweepsThisSwing = 0;
                    ArmMove.swinging = true;
                    azk.SetTrailRenderersEnabled(true);
                    azk.SetActiveWeaponCollider();
                    azk.swingingFrameCounter = 0;

                    if (ayx < 2)
                        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(azk.inventory, "meleeWeaponSlotType"), 1))
                            azk.PlayAttackSound(false);
                        else
                            azk.PlayAttackSound(true);
                    else
                        azk.PlayAttackSound(false);
                }
                if (azj > (azk.GetSwingEndTime(ArmMove.simpleSwingType) / azh) - (Time.deltaTime * 0.5f) &&
                    azj < (azk.GetSwingEndTime(ArmMove.simpleSwingType) / azh) + (Time.deltaTime * 0.5f))
                {
                    ArmMove.swinging = false;
                    azk.SetTrailRenderersEnabled(false);
                    azk.swingingFrameCounter = azk.swingingFrames + 1;
                }
                if (azj > (azi - (azk.GetSwingingForAbitInSeconds() / azh)) - (Time.deltaTime * 0.5f) &&
                    azj < (azi - (azk.GetSwingingForAbitInSeconds() / azh)) + (Time.deltaTime * 0.5f))
                {
                    azk.doConnectionSwing = false;
                    azk.beenSwingingForABit = true;
                }
            }

            private void EndSwing()
            {
                azk.swingingFrameCounter = azk.swingingFrames + 1;
                azk.SetTrailRenderersEnabled(false);

                ArmMove.swinging = false;

                if (azk.superchargeSwing)
                {
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(azk.characterData, "stamSupercharged", false);
                    azk.superchargeSwing = false;
                }
                if (ArmMove.simpleSwingType < 2)
                {
                    azk.lastSwingTimer = azk.lastSwingConnectionTime;
                    if (ArmMove.simpleSwingType == 0)
                    {
                        azk.justDidRightSwing = true;
                        azk.justDidLeftSwing = false;
                    }
                    else
                    {
                        azk.justDidLeftSwing = true;
                        azk.justDidRightSwing = false;
                    }
                }
                else
                {
                    azk.justDidRightSwing = false;
                    azk.justDidLeftSwing = false;
                }
            }

            private void FinishSwing()
            {
                azk.whiteDotInMiddle.SetActive(true);
                azk.cursorGameObject.SetActive(false);
                azk.whiteDotInMiddle.SetActive(true);

                azk.FlipWeaponBackToNormal();

                if (azk.chargeSwing)
                {
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(azk.globalGameControls, "swingCharged", false);
                    azk.chargeSwing = false;
                }
                if (azk.mediumChargeSwing)
                {
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(azk.globalGameControls, "mediumSwingCharged", false);
                    azk.mediumChargeSwing = false;
                }

                if (!azk.doConnectionSwing && azk.clickedWhileSwinging)
                {
                    if (azk.justDidRightSwing || azk.justDidLeftSwing)
                    {
                        azk.clickedWhileSwinging = false;
                        azk.doConnectionSwing = true;
                        ArmMove.runningStaticAnim = false;
                        Boo.Lang.Runtime.RuntimeServices.SetProperty(azk.globalGameControls, "noAttack", false);
                    }
                    else
                    {
                        if (azk.justDidRightSwing || azk.justDidLeftSwing)
                        {
                            ArmMove.runningStaticAnim = false;
                            Boo.Lang.Runtime.RuntimeServices.SetProperty(azk.globalGameControls, "noAttack", false);
                        }
                        azk.clickedWhileSwinging = false;
                        azk.doConnectionSwing = false;
                        if (!azk.justDidRightSwing && !azk.justDidLeftSwing)
                        {
                            ArmMove.runningStaticAnim = false;
                            Boo.Lang.Runtime.RuntimeServices.SetProperty(azk.globalGameControls, "noAttack", false);
                        }
                    }
                }
                else
                {
                    if (azk.justDidRightSwing || azk.justDidLeftSwing)
                    {
                        ArmMove.runningStaticAnim = false;
                        Boo.Lang.Runtime.RuntimeServices.SetProperty(azk.globalGameControls, "noAttack", false);
                    }
                    azk.clickedWhileSwinging = false;
                    azk.doConnectionSwing = false;
                    if (!azk.justDidRightSwing && !azk.justDidLeftSwing)
                    {
                        ArmMove.runningStaticAnim = false;
                        Boo.Lang.Runtime.RuntimeServices.SetProperty(azk.globalGameControls, "noAttack", false);
                    }
                }

                azk.simpleSwingInProgress = false;
            }
        }
    }

    [Serializable]
    internal sealed class hw : Boo.Lang.GenericGenerator<WaitForSeconds>
    {
        internal ArmMove armMove;

        public hw(ArmMove self_) => armMove = self_;

        public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator() => new ChargeEnumerator(armMove);

        [Serializable]
        internal sealed class ChargeEnumerator : Boo.Lang.GenericGeneratorEnumerator<WaitForSeconds>, System.Collections.IEnumerator
        {
            internal float chargeTime;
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
                    if (armMove.charging
                        || Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.globalGameControls, "swingCharged"))
                        || !Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.Invoke(armMove.characterData, "CanChargeSwing", new object[0], typeof(MonoBehaviour))))
                    {
                        YieldDefault(1);
                        return false;
                    }

                    armMove.chargeBreak = false;
                    armMove.charging = true;
                    chargeTime = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.Invoke(armMove.characterData, "GetSwingChargeTime", new object[0], typeof(MonoBehaviour)));

                    dotInterval = chargeTime / armMove.chargeDots.Length;

                    dotIndex = 0;
                    break;
                }

                if (dotIndex < armMove.chargeDots.Length && !armMove.chargeBreak)
                {
                    if (!Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.globalGameControls, "simpleAttacks")))
                        armMove.chargeDots[dotIndex].SetActive(true);

                    return Yield(2, new WaitForSeconds(dotInterval));
                }

                if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.globalGameControls, "simpleAttacks")))
                {
                    if (armMove.ssstage == 201 || armMove.ssstage == 202 || armMove.ssstage == 203 || armMove.ssstage == 204)
                        armMove.chargeBreak = true;
                    if (!armMove.isInChargedState)
                        armMove.chargeBreak = true;
                }

                if (!armMove.chargeBreak)
                {
                    armMove.PlayChargeSwingSound();

                    Boo.Lang.Runtime.RuntimeServices.SetProperty(armMove.globalGameControls, "swingCharged", true);

                    if (!Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.globalGameControls, "simpleAttacks")))
                        armMove.setCursor(1);
                }
                else
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(armMove.globalGameControls, "swingCharged", false);

                armMove.ClearChargeDots();

                YieldDefault(1);
                return false;
            }
        }
    }

    [Serializable]
    internal sealed class hy : Boo.Lang.GenericGenerator<WaitForEndOfFrame>
    {
        internal ArmMove armMove;

        public hy(ArmMove self_) => armMove = self_;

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
                case 2:
                    elapsed += Time.deltaTime;
                    return ChargeStep(2, "superlungeCharged", "SetFireParticlesActive");
                case 3:
                    elapsed += Time.deltaTime;
                    return ChargeStep(3, "whirlwindCharged", "SetIceParticlesActive");
                }

                if (armMove.charging
                    || Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.globalGameControls, "whirlwindCharged"))
                    || Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.globalGameControls, "superlungeCharged")))
                {
                    YieldDefault(1);
                    return false;
                }

                elapsed = 0;
                chargeTime = 0;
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
                if (elapsed < chargeTime)
                    return Yield(waitState, new WaitForEndOfFrame());

                if (!armMove.isInChargedState)
                    armMove.chargeBreak = true;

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
    internal sealed class ia : Boo.Lang.GenericGenerator<WaitForEndOfFrame>
    {
        internal ArmMove armMove;

        public ia(ArmMove self_) => armMove = self_;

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
                    if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.globalGameControls, "mediumSwingCharged")))
                    {
                        YieldDefault(1);
                        return false;
                    }

                    armMove.mediumChargeBreak = false;
                    armMove.mediumCharging = true;
                    elapsed = 0;
                    break;
                }

                if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", elapsed, Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.globalGameControls, "baseSwingMediumChargeTime"), armMove.GetMediumChargeAnimTime()))) && !armMove.mediumChargeBreak)
                    return Yield(2, new WaitForEndOfFrame());

                if (!armMove.mediumChargeBreak)
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(armMove.globalGameControls, "mediumSwingCharged", true);

                YieldDefault(1);
                return false;
            }
        }
    }

    [Serializable]
    internal sealed class ic : Boo.Lang.GenericGenerator<Coroutine>
    {
        internal ArmMove armMove;

        public ic(ArmMove self_) => armMove = self_;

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

                accuracy = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove.magicShooter, "currentAccuracy"));
                recoilAngles = null;
                restAngles = null;
                targetAngles = null;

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

                armMove.rebounding = false;

                if (ArmMove.sheathed == 0)
                    return false;

                armMove.StopAllCoroutines();
                return Yield(2, armMove.StartCoroutine(armMove.ReboundTo(targetAngles, restAngles, armMove.recoilSpeed)));
            }
        }
    }

    [Serializable]
    internal sealed class ie : Boo.Lang.GenericGenerator<YieldInstruction>
    {
        internal ArmMove armMove;

        public ie(ArmMove self_) => armMove = self_;

        public override System.Collections.Generic.IEnumerator<YieldInstruction> GetEnumerator() => new ZoomEnumerator(armMove);

        [Serializable]
        internal sealed class ZoomEnumerator : Boo.Lang.GenericGeneratorEnumerator<YieldInstruction>, System.Collections.IEnumerator
        {
            internal object zoomFOV;
            internal ArmMove armMove;

            public ZoomEnumerator(ArmMove self_) => armMove = self_;

            public override bool MoveNext()
            {
                switch (_state)
                {
                case 1:
                    return false;
                case 2:
                    break;
                case 3:
                    Camera.main.fieldOfView = Camera.main.fieldOfView - armMove.ironSightsFOVSpeed;
                    armMove.handsCam.fieldOfView = armMove.handsCam.fieldOfView - armMove.ironSightsFOVSpeed;
                    return ZoomStep();
                case 4:
                    return SettleStep();
                default:
                    zoomFOV = UnityScript.Lang.UnityRuntimeServices.Invoke(armMove.characterData, "GetZoomFOV", new object[0], typeof(MonoBehaviour));

                    armMove.normalFOV = Camera.main.fieldOfView;
                    UnityScript.Lang.UnityRuntimeServices.Invoke(armMove.globalGameControls, "SetMouseSensToAim", new object[0], typeof(MonoBehaviour));
                    break;
                }

                if (armMove.moveToRunning)
                    return Yield(2, new WaitForEndOfFrame());

                armMove.StartCoroutine(armMove.MoveTo(armMove.anglesRangedSights, 10f / armMove.ironSightsFOVSpeed));

                return ZoomStep();
            }

            private bool ZoomStep()
            {
                if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", Camera.main.fieldOfView, zoomFOV)))
                    return Yield(3, new WaitForFixedUpdate());

                if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", Camera.main.fieldOfView, zoomFOV)))
                {
                    Camera.main.fieldOfView = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(zoomFOV);
                    armMove.handsCam.fieldOfView = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(zoomFOV);
                }

                return SettleStep();
            }

            private bool SettleStep()
            {
                if (armMove.moveToRunning)
                    return Yield(4, new WaitForEndOfFrame());

                armMove.SetAngles(armMove.anglesRangedSights);

                ArmMove.sheathed = -3;

                YieldDefault(1);
                return false;
            }
        }
    }

    [Serializable]
    internal sealed partial class ih : Boo.Lang.GenericGenerator<YieldInstruction>
    {
        internal ArmMove armMove;

        public ih(ArmMove self_) => armMove = self_;

        public override System.Collections.Generic.IEnumerator<YieldInstruction> GetEnumerator() => new ii(armMove);

        [Serializable]
        internal sealed partial class ii : Boo.Lang.GenericGeneratorEnumerator<YieldInstruction>, System.Collections.IEnumerator
        {
            internal object bak;
            internal ArmMove bal;

            public ii(ArmMove self_) => bal = self_;
        }
    }
}
