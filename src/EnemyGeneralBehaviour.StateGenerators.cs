/*
 * Timed enemy reactions run as coroutines: using a picked object, being knocked onto spikes,
 * idling after an attack, playing attack sound cues, recovering from and ending a parry, batching
 * ice damage text, and a delayed freeze. Each generator class stores its arguments and hands out a
 * fresh enumerator. That enumerator's MoveNext is a state machine on _state: it starts at 0, and
 * each Yield records the state to resume in along with the wait object Unity honours first. All of
 * them read and write flags on one shared EnemyGeneralBehaviour, and several guard on a flag
 * (stuck, doingAfterAttackIdle, tookIceDmgThisFrame) so a second start exits at once. Returning
 * false ends the coroutine.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;

public partial class EnemyGeneralBehaviour : MonoBehaviour
{
    internal sealed partial class UseObjectGenerator : Boo.Lang.GenericGenerator<WaitForSeconds>
    {
        /// <summary>
        /// The enemy whose fields the coroutine reads and changes; it is passed on to every
        /// enumerator this generator creates.
        /// </summary>
        internal EnemyGeneralBehaviour self;

        public UseObjectGenerator(EnemyGeneralBehaviour self_)
        {
            self = self_;
        }

        /// <summary>
        /// Each call returns a new enumerator starting at state 0, so enumerating the same
        /// generator twice runs the whole use attempt twice against the same enemy.
        /// </summary>
        public override global::System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new UseObjectEnumerator(self);
        }

        [Serializable]
        internal sealed class UseObjectEnumerator : Boo.Lang.GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            /// <summary>
            /// Copy of objectBeingUsed taken in the first step, because objectBeingUsed itself is
            /// set to null partway through that step.
            /// </summary>
            internal GameObject usedObject;
            internal EnemyGeneralBehaviour self;

            public UseObjectEnumerator(EnemyGeneralBehaviour self_)
            {
                self = self_;
            }

            public override bool MoveNext()
            {
                // States: 0 runs the whole use attempt. 2 follows a weapon pickup and a 0.3 s
                // wait, and 3 follows an interaction and a 1 s wait; both go to
                // FindNewWeaponOrReengage. State 1 and anything else end the routine.
                switch (_state)
                {
                    case 0:
                        print("USE OBJECT CUE");
                        // A stuck enemy, which the spike routine sets, cannot use objects.
                        if (self.stuck)
                            return false;
                        if (!(bool)self.objectBeingUsed || self.objectBeingUsed == null)
                            return false;
                        // Cleared before the outcome is known; nothing in this routine sets it
                        // back to true, whichever branch runs.
                        self.alreadyUsingObject = false;
                        usedObject = self.objectBeingUsed;
                        // Only objects carrying PointToChild are handled, and the components on
                        // its thing field choose between the weapon and interaction branches.
                        // Objects without it go straight to the end.
                        if ((bool)(PointToChild)usedObject.GetComponent(typeof(PointToChild)))
                        {
                            if ((bool)(Pickupable)((PointToChild)usedObject.GetComponent(typeof(PointToChild))).thing.GetComponent(typeof(Pickupable)))
                            {
                                // With both hands empty the item becomes the primary weapon
                                // through weaponID and Arm(false, ...). If either hand is already
                                // armed it becomes weapon2ID through Arm(true, ...); for example,
                                // armedRight true and armedLeft false takes the else branch.
                                if (!self.armedRight && !self.armedLeft)
                                {
                                    self.instance.weaponID = ((Pickupable)((PointToChild)usedObject.GetComponent(typeof(PointToChild))).thing.GetComponent(typeof(Pickupable))).itemID;
                                    // A late-bound FindWorldItemInstance lookup by the new weapon
                                    // ID returns the world item, whose notActuallyInWorld is then
                                    // set to true before the pickup object is destroyed.
                                    RuntimeServices.SetProperty(
                                        UnityRuntimeServices.Invoke(self.itemArrays, "FindWorldItemInstance", new object[1]
                                                                                                        {
                                                                                                            self.instance.weaponID
                                                                                                        }, typeof(MonoBehaviour)), "notActuallyInWorld",
                                        true);
                                    self.Arm(false, self.instance.weaponID);
                                    Destroy(usedObject);
                                }
                                else
                                {
                                    self.instance.weapon2ID = ((Pickupable)((PointToChild)usedObject.GetComponent(typeof(PointToChild))).thing.GetComponent(typeof(Pickupable))).itemID;
                                    RuntimeServices.SetProperty(
                                        UnityRuntimeServices.Invoke(self.itemArrays, "FindWorldItemInstance", new object[1]
                                                                                                        {
                                                                                                            self.instance.weapon2ID
                                                                                                        }, typeof(MonoBehaviour)), "notActuallyInWorld",
                                        true);
                                    self.Arm(true, self.instance.weapon2ID);
                                    Destroy(usedObject);
                                }
                                // Clears the targeting state so the enemy stops seeking this
                                // object.
                                self.objectBeingUsed = null;
                                self.desiredObject = null;
                                self.wantingToUseSomething = false;
                                // Once both hands are armed the enemy goes back to combat at once
                                // and the routine ends. Otherwise it waits 0.3 s and resumes in
                                // state 2, where FindNewWeaponOrReengage decides what comes next.
                                if (self.armedLeft && self.armedRight)
                                    self.Reengage();
                                else
                                    return Yield(2, new WaitForSeconds(0.3f));
                            }
                            else if ((bool)(InteractionHandler)((PointToChild)usedObject.GetComponent(typeof(PointToChild))).thing.GetComponent(typeof(InteractionHandler)))
                            {
                                ((InteractionHandler)((PointToChild)usedObject.GetComponent(typeof(PointToChild))).thing.GetComponent(typeof(InteractionHandler))).Interact();
                                // After Interact, the use flags are cleared and the routine waits
                                // 1 s before state 3.
                                self.wantingToOpenChestOrSomething = false;
                                self.objectBeingUsed = null;
                                self.desiredObject = null;
                                self.wantingToUseSomething = false;
                                return Yield(3, new WaitForSeconds(1));
                            }
                        }
                        // Reached when the object had no PointToChild, its thing had neither
                        // component, or both hands ended up armed.
                        YieldDefault(1);
                        return false;
                    case 2:
                    case 3:
                        self.FindNewWeaponOrReengage();
                        YieldDefault(1);
                        return false;
                }
                return false;
            }
        }
    }

    /// <summary>
    /// Holds the hit point and surface normal so each enumeration starts with its own copies.
    /// </summary>
    [Serializable]
    internal sealed class GetSpikedGenerator : Boo.Lang.GenericGenerator<YieldInstruction>
    {
        internal Vector3 pos;
        internal Vector3 normal;
        internal EnemyGeneralBehaviour self;

        public GetSpikedGenerator(Vector3 pos, Vector3 normal, EnemyGeneralBehaviour self_)
        {
            this.pos = pos;
            this.normal = normal;
            self = self_;
        }

        public override global::System.Collections.Generic.IEnumerator<YieldInstruction> GetEnumerator()
        {
            return new GetSpikedEnumerator(pos, normal, self);
        }

        [Serializable]
        internal sealed class GetSpikedEnumerator : Boo.Lang.GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
        {
            /// <summary>
            /// Kept on the enumerator so the values survive between resumptions; pushTime counts
            /// the seconds of the spike push.
            /// </summary>
            internal DmgData dmgData;
            internal Vector2 textPos;
            internal Vector3 screenPos;
            internal float pushTime;
            internal Vector3 pos;
            internal Vector3 normal;
            internal EnemyGeneralBehaviour self;

            public GetSpikedEnumerator(Vector3 pos, Vector3 normal, EnemyGeneralBehaviour self_)
            {
                this.pos = pos;
                this.normal = normal;
                self = self_;
            }

            public override bool MoveNext()
            {
                // States: 0 applies the hit. 2 runs one frame later, only for Mecanim enemies, to
                // fire the animation. 3 repeats each frame during the push. 4 runs after
                // spikedTime and releases the enemy.
                switch (_state)
                {
                    case 0:
                        // stuck also guards against re-entry: a second spike while already stuck
                        // is ignored, and the flag is set before anything else in this step.
                        if (self.stuck)
                            return false;
                        self.stuck = true;
                        self.Disengage();
                        self.CancelObjectUse(false);
                        self.StopMoving();
                        self.LookAt(self.player.transform);
                        UnityRuntimeServices.Invoke(globalGameControls, "DoKingsSpeech", new object[1] { 4 }, typeof(MonoBehaviour));
                        self.StopSidestep();
                        dmgData = null;
                        self.spikedThisKnockback = true;
                        // The hit has a single entry of type 0, with no crit and no knockback,
                        // worth 30% of max HP; for example, maxHP 200 gives dmg 60. For bosses the
                        // hit is sent with spiked false.
                        dmgData = new DmgData();
                        dmgData.dmg = new float[1];
                        dmgData.type = new int[1];
                        dmgData.crit = new bool[1];
                        dmgData.knockback = 0;
                        dmgData.crit[0] = false;
                        dmgData.type[0] = 0;
                        dmgData.dmg[0] = self.instance.maxHP * 0.3f;
                        dmgData.spiked = !self.isBoss;
                        self.TakeRangedHit(pos, normal, dmgData, false);
                        textPos = default(Vector2);
                        // The SPIKED! text sits 5% of screen height above the hit point's screen
                        // position; on a 1080-pixel-high screen that is 54 pixels up.
                        screenPos = Camera.main.WorldToScreenPoint(pos);
                        textPos = new Vector2(screenPos.x, screenPos.y + Screen.height * 0.05f);
                        UnityRuntimeServices.Invoke(self.messageText, "SpawnRisingText",
                            new object[5] { textPos, "SPIKED!", 1, false, 60 }, typeof(MonoBehaviour));
                        // If the hit killed the enemy the routine stops here, skipping the push
                        // and the release.
                        if (self.dying)
                            return false;
                        // Mecanim enemies wait until the end of the frame for the animation step;
                        // the others go straight to the push setup below.
                        if (self.useMechanim)
                            return Yield(2, new WaitForEndOfFrame());
                        break;
                    case 2:
                        self.ResetAnimatTriggers();
                        self.animat.SetTrigger("GetSpiked");
                        self.MaybeTellArmStop();
                        // Bosses also get a late-bound GetSpiked call on their orc combat
                        // component.
                        if (self.isBoss)
                            UnityRuntimeServices.Invoke(self.orcCombatBehaviour, "GetSpiked", new object[0], typeof(MonoBehaviour));
                        break;
                    case 3:
                        pushTime += Time.deltaTime;
                        break;
                    case 4:
                        self.GetReleased(true);
                        YieldDefault(1);
                        return false;
                    default:
                        return false;
                }
                // Push setup runs once, on entry from state 0 or 2. The controller is turned off
                // and the colliders made kinematic so the transform can be moved directly, and
                // pushTime restarts at 0. State 3 skips this so the timer keeps adding up.
                if (_state != 3)
                {
                    self.characterController.enabled = false;
                    self.beingKnockedBack = false;
                    self.SetCollidersKinematic(true);
                    pushTime = 0;
                }
                // Each frame moves the enemy opposite the normal at 50 units per second until 0.25
                // s have passed, about 12.5 units in all. Time is added at the top of state 3, so
                // the first push frame moves before any time is counted.
                if (pushTime < 0.25f)
                {
                    self.transform.Translate(-normal * 50 * Time.deltaTime);
                    return Yield(3, new WaitForEndOfFrame());
                }
                // Physics and the controller come back before the spikedTime wait, after which
                // state 4 calls GetReleased(true).
                self.SetCollidersKinematic(false);
                self.characterController.enabled = true;
                return Yield(4, new WaitForSeconds(self.spikedTime));
            }
        }
    }

    /// <summary>
    /// Clears the attacking flag after a short idle that follows an attack.
    /// </summary>
    [Serializable]
    internal sealed class AfterAttackIdleGenerator : Boo.Lang.GenericGenerator<WaitForEndOfFrame>
    {
        internal EnemyGeneralBehaviour self;

        public AfterAttackIdleGenerator(EnemyGeneralBehaviour self_)
        {
            self = self_;
        }

        public override global::System.Collections.Generic.IEnumerator<WaitForEndOfFrame> GetEnumerator()
        {
            return new AfterAttackIdleEnumerator(self);
        }

        [Serializable]
        internal sealed class AfterAttackIdleEnumerator : Boo.Lang.GenericGeneratorEnumerator<WaitForEndOfFrame>, IEnumerator
        {
            internal float idleTime;
            internal EnemyGeneralBehaviour self;

            public AfterAttackIdleEnumerator(EnemyGeneralBehaviour self_)
            {
                self = self_;
            }

            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 0:
                        // Runs only for an enemy that is mid-attack and not already idling;
                        // doingAfterAttackIdle keeps two copies from running at once.
                        if (!self.attacking)
                            return false;
                        if (self.doingAfterAttackIdle)
                            return false;
                        self.doingAfterAttackIdle = true;
                        idleTime = 0f;
                        break;
                    case 2:
                        idleTime += Time.deltaTime;
                        break;
                    default:
                        return false;
                }
                // Checks every frame until afterAttackIdleTime has passed, or stops early on
                // death, knockback or a hit. For example, 0.5 s at 60 fps resumes about 30 times.
                // Either way the attack flag is cleared and the enemy turns to face the player.
                if (!(idleTime >= self.afterAttackIdleTime) && !self.dying && !self.beingKnockedBack &&
                    !self.takingHit)
                    return Yield(2, new WaitForEndOfFrame());

                self.doingAfterAttackIdle = false;
                self.attacking = false;
                self.LookAt(self.player.transform);
                YieldDefault(1);
                return false;
            }
        }
    }

    /// <summary>
    /// Plays attack sounds on the animation frames whose sound cues call for them.
    /// </summary>
    [Serializable]
    internal sealed class AttackSoundsGenerator : Boo.Lang.GenericGenerator<WaitForEndOfFrame>
    {
        internal EnemyGeneralBehaviour self;

        public AttackSoundsGenerator(EnemyGeneralBehaviour self_)
        {
            self = self_;
        }

        public override global::System.Collections.Generic.IEnumerator<WaitForEndOfFrame> GetEnumerator()
        {
            return new AttackSoundsEnumerator(self);
        }

        [Serializable]
        internal sealed class AttackSoundsEnumerator : Boo.Lang.GenericGeneratorEnumerator<WaitForEndOfFrame>, IEnumerator
        {
            internal EnemyGeneralBehaviour self;

            public AttackSoundsEnumerator(EnemyGeneralBehaviour self_)
            {
                self = self_;
            }

            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 0:
                        // self.anim is read through late-bound properties and operators. The
                        // routine quits unless the active animation set has at least one sound
                        // cue.
                        if (!RuntimeServices.ToBool(
                                RuntimeServices.InvokeBinaryOperator("op_GreaterThan",
                                    UnityRuntimeServices.GetProperty(
                                        UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(self.anim, "activeAnimationSet"), "soundCues"), "length"),
                                    0)))
                        {
                            YieldDefault(1);
                            return false;
                        }
                        break;
                    case 2:
                        break;
                    default:
                        return false;
                }
                // Keeps polling every frame while the current frame has not passed the active
                // animation's frame count and the enemy is still attacking.
                if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual",
                        UnityRuntimeServices.GetProperty(self.anim, "currentFrame"),
                        UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(self.anim, "activeAnimation"), "frames"))) &&
                    self.attacking)
                {
                    // A cue plays when the current frame lies within soundCues, differs from
                    // previousAnimFrame, and the cue at index currentFrame - 1 is at least 1, so
                    // frames count from 1. Example: with soundCues [0, 1, 0] and currentFrame 2,
                    // index 1 holds 1 and the attack sound plays.
                    if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator(
                            "op_LessThanOrEqual",
                            UnityRuntimeServices.GetProperty(self.anim, "currentFrame"),
                            UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(self.anim, "activeAnimationSet"), "soundCues"), "length"))) &&
                        !RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(self.anim, "currentFrame"),
                            self.previousAnimFrame) && RuntimeServices.ToBool(
                            RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual",
                                RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(self.anim, "activeAnimationSet"), "soundCues",
                                    new object[]
                                    {
                                        RuntimeServices.InvokeBinaryOperator("op_Subtraction",
                                            UnityRuntimeServices.GetProperty(self.anim, "currentFrame"), 1)
                                    }), 1)))
                    {
                        self.PlaySoundAttack();
                        // Orcs and zombies also get the swing sound on each cue.
                        if (self.isOrc || self.isZombie)
                            self.PlaySoundSwing();
                    }
                    // Resumes next frame in state 2, which leads straight back to the polling
                    // check.
                    return Yield(2, new WaitForEndOfFrame());
                }
                YieldDefault(1);
                return false;
            }
        }
    }

    /// <summary>
    /// Plays the reaction to a parry and holds takingSimpleParry for the block recovery time.
    /// </summary>
    [Serializable]
    internal sealed class TakeSimpleParryGenerator : Boo.Lang.GenericGenerator<WaitForSeconds>
    {
        internal EnemyGeneralBehaviour self;

        public TakeSimpleParryGenerator(EnemyGeneralBehaviour self_)
        {
            self = self_;
        }

        public override global::System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new TakeSimpleParryEnumerator(self);
        }

        [Serializable]
        internal sealed class TakeSimpleParryEnumerator : Boo.Lang.GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            internal EnemyGeneralBehaviour self;

            public TakeSimpleParryEnumerator(EnemyGeneralBehaviour self_)
            {
                self = self_;
            }

            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 0:
                    {
                        // takingSimpleParry stays true through the whole blockRecovery wait and is
                        // cleared in state 2.
                        self.takingSimpleParry = true;
                        // Blobs get no animation or sound. Others use the Mecanim TakeParry
                        // trigger, or on the legacy animator play takeParry once and then return
                        // to idle.
                        if (!self.isBlob)
                        {
                            if (self.useMechanim)
                            {
                                self.animat.SetTrigger("TakeParry");
                                self.MaybeTellArmStop();
                            }
                            else
                                UnityRuntimeServices.Invoke(self.anim, "SetPlayOneShot", new object[] { "takeParry", "idle" }, typeof(MonoBehaviour));
                            self.PlaySoundTakeParry();
                        }
                        // A parried skull still deals its melee damage.
                        if (self.isSkull)
                            self.skullBehaviour.DealMeleeDamage();
                        return Yield(2, new WaitForSeconds(self.instance.blockRecovery));
                    }
                    case 2:
                    {
                        self.takingSimpleParry = false;
                        // The orc combat component's takingParry is cleared by a late-bound set,
                        // and only when that component exists.
                        if ((bool)self.orcCombatBehaviour)
                            RuntimeServices.SetProperty(self.orcCombatBehaviour, "takingParry", false);
                        YieldDefault(1);
                        return false;
                    }
                }
                return false;
            }
        }
    }

    /// <summary>
    /// Ends a parry after a randomised time unless the parry has already stopped.
    /// </summary>
    [Serializable]
    internal sealed class StopParryGenerator : Boo.Lang.GenericGenerator<WaitForEndOfFrame>
    {
        internal EnemyGeneralBehaviour self;

        public StopParryGenerator(EnemyGeneralBehaviour self_)
        {
            self = self_;
        }

        public override global::System.Collections.Generic.IEnumerator<WaitForEndOfFrame> GetEnumerator()
        {
            return new StopParryEnumerator(self);
        }

        [Serializable]
        internal sealed class StopParryEnumerator : Boo.Lang.GenericGeneratorEnumerator<WaitForEndOfFrame>, IEnumerator
        {
            /// <summary>
            /// Held as object because it comes from a late-bound multiply with the result of
            /// GetBasicMeleeDmgMulti; the comparison below is late-bound as well.
            /// </summary>
            internal object parryTime;
            internal float elapsed;
            internal EnemyGeneralBehaviour self;

            public StopParryEnumerator(EnemyGeneralBehaviour self_)
            {
                self = self_;
            }

            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 0:
                        // Parry length is afterParryTime, scaled by a random factor in [0.8, 1.2]
                        // and by the melee damage multiplier from characterData; for example, 1.0
                        // × 1.1 × 1.5 gives 1.65 s.
                        parryTime = RuntimeServices.InvokeBinaryOperator("op_Multiply",
                            self.afterParryTime * UnityEngine.Random.Range(0.8f, 1.2f),
                            UnityRuntimeServices.Invoke(characterData, "GetBasicMeleeDmgMulti", new object[0], typeof(MonoBehaviour)));
                        // waitingToStopParry is true while this timer runs and is cleared on each
                        // exit path.
                        self.waitingToStopParry = true;
                        elapsed = 0;
                        break;
                    case 2:
                        elapsed += Time.deltaTime;
                        break;
                    default:
                        return false;
                }
                if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", elapsed, parryTime)))
                {
                    // If the parry has already ended some other way, the timer is dropped without
                    // calling StopParry.
                    if (!self.parrying)
                    {
                        self.waitingToStopParry = false;
                        return false;
                    }
                    return Yield(2, new WaitForEndOfFrame());
                }
                // When time is up, StopParry is called only if the enemy is still parrying.
                self.waitingToStopParry = false;
                if (self.parrying)
                {
                    self.StopParry();
                    YieldDefault(1);
                }
                return false;
            }
        }
    }

    /// <summary>
    /// Gathers one frame's ice damage into a single floating number.
    /// </summary>
    [Serializable]
    internal sealed class IceDmgTextGenerator : Boo.Lang.GenericGenerator<WaitForEndOfFrame>
    {
        internal EnemyGeneralBehaviour self;

        public IceDmgTextGenerator(EnemyGeneralBehaviour self_)
        {
            self = self_;
        }

        public override global::System.Collections.Generic.IEnumerator<WaitForEndOfFrame> GetEnumerator()
        {
            return new IceDmgTextEnumerator(self);
        }

        [Serializable]
        internal sealed class IceDmgTextEnumerator : Boo.Lang.GenericGeneratorEnumerator<WaitForEndOfFrame>, IEnumerator
        {
            internal Vector3 screenPos;
            internal Vector2 textPos;
            internal EnemyGeneralBehaviour self;

            public IceDmgTextEnumerator(EnemyGeneralBehaviour self_)
            {
                self = self_;
            }

            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 0:
                    {
                        // The first call in a frame sets the flag and waits for the end of the
                        // frame. Later calls in that frame return at once, so only one text
                        // appears per frame.
                        if (self.tookIceDmgThisFrame)
                        {
                            YieldDefault(1);
                            return false;
                        }
                        self.tookIceDmgThisFrame = true;
                        return Yield(2, new WaitForEndOfFrame());
                    }
                    case 2:
                    {
                        self.tookIceDmgThisFrame = false;
                        // At the end of the frame, one jumping number appears at the head's screen
                        // position. It shows iceDmgTakenThisFrame in #.0 format (12.34 shows as
                        // 12.3, 0.5 as .5) with the crit flag, and then both totals reset for the
                        // next frame.
                        screenPos = Camera.main.WorldToScreenPoint(self.GetHeadPos());
                        textPos = new Vector2(screenPos.x, screenPos.y);
                        UnityRuntimeServices.Invoke(self.messageText, "SpawnJumpingText",
                            new object[]
                            {
                                textPos, 0.001f, self.iceDmgTakenThisFrame.ToString("#.0"), 4, self.iceDmgCritThisFrame,
                                200
                            }, typeof(MonoBehaviour));
                        self.iceDmgTakenThisFrame = 0;
                        self.iceDmgCritThisFrame = false;
                        YieldDefault(1);
                        return false;
                    }
                }
                return false;
            }
        }
    }

    [Serializable]
    internal sealed class FreezeGenerator : Boo.Lang.GenericGenerator<WaitForSeconds>
    {
        /// <summary>
        /// Delay in seconds before Freeze is called.
        /// </summary>
        internal float seconds;
        internal EnemyGeneralBehaviour self;

        public FreezeGenerator(float seconds, EnemyGeneralBehaviour self_)
        {
            this.seconds = seconds;
            self = self_;
        }

        public override global::System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new FreezeEnumerator(seconds, self);
        }

        [Serializable]
        internal sealed class FreezeEnumerator : Boo.Lang.GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            internal float seconds;
            internal EnemyGeneralBehaviour self;

            public FreezeEnumerator(float seconds, EnemyGeneralBehaviour self_)
            {
                this.seconds = seconds;
                self = self_;
            }

            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 0:
                    {
                        // Waits the given delay, then state 2 calls Freeze and the routine ends.
                        return Yield(2, new WaitForSeconds(seconds));
                    }
                    case 2:
                    {
                        self.Freeze();
                        YieldDefault(1);
                        return false;
                    }
                }
                return false;
            }
        }
    }
}
