/*
 * Coroutine state machines on ArmMove that switch the arm between melee and wand stances, return
 * it to melee ready, bounce a parry, crossfade to idle, play keyframed static animations and run
 * the timed raycast of a lunge stab. Each generator stores its ArmMove and hands it to a fresh
 * Enumerator. That Enumerator's MoveNext advances through numbered states, uses Yield(state,
 * value) to pause on a WaitForSeconds, a WaitForEndOfFrame or another coroutine, and on most paths
 * ends with YieldDefault(1) before returning false. They share static ArmMove state, chiefly
 * sheathed, runningStaticAnim, targeting and the parry flags, plus instance flags such as
 * sheathing, unsheathing, holsterAndUnsheathing and runningAnim, and these decide what may start.
 * HolsterWand and SwitchToMelee run only while sheathed is -2, which DrawWand sets when it
 * finishes. SwitchToMelee chains HolsterWand into Unsheathe, and SwitchToRanged waits on
 * StartSheathe before handing off to DrawWand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

public partial class ArmMove : MonoBehaviour
{
	internal sealed partial class UnsheatheGenerator : GenericGenerator<WaitForSeconds>
	{
		/// <summary>
		/// Component the enumerator drives; the generator passes it unchanged to every Enumerator
		/// it creates.
		/// </summary>
		internal ArmMove arm;

		public UnsheatheGenerator(ArmMove armMove)
		{
			arm = armMove;
		}

		/// <summary>
		/// Returns a new Enumerator at state 0 on every call, so each run starts again from the
		/// guard checks and no progress is shared between runs.
		/// </summary>
		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new Enumerator(arm);
		}

		internal sealed partial class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal ArmMove arm;

			public Enumerator(ArmMove armMove)
			{
				arm = armMove;
			}

			/// <summary>
			/// States: 0 sets up the unsheathe and waits half a second, 2 finishes it, and any
			/// other value, including 1 after YieldDefault, ends the coroutine.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				case 0:
					// Refuses to start while a sheathe or unsheathe is already in progress, so two
					// overlapping calls cannot both play the animation.
					if (arm.sheathing || arm.unsheathing)
					{
						return false;
					}
					arm.unsheathing = true;
					// sheathed is static on ArmMove, so every generator and instance sees this
					// write; it passes through 0 here and is set to -1 just before the animation
					// plays.
					sheathed = 0;
					targeting = false;
					arm.SetTrailRenderersEnabled(false);
					// The control scheme picks the hint ids: simple and non-simple attacks add
					// different hints, and the parry hint likewise depends on simpleParrying.
					if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(arm.globalGameControls, "simpleAttacks")))
					{
						UnityRuntimeServices.Invoke(arm.globalGameControls, "AddHint", new object[1] { 8 }, typeof(MonoBehaviour));
					}
					else
					{
						UnityRuntimeServices.Invoke(arm.globalGameControls, "AddHint", new object[1] { 5 }, typeof(MonoBehaviour));
					}
					if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(arm.globalGameControls, "simpleParrying")))
					{
						UnityRuntimeServices.Invoke(arm.globalGameControls, "AddHint", new object[1] { 9 }, typeof(MonoBehaviour));
					}
					else
					{
						UnityRuntimeServices.Invoke(arm.globalGameControls, "AddHint", new object[1] { 6 }, typeof(MonoBehaviour));
					}
					// The extra hint 7 is added only for the non-simple attack scheme; hint 17
					// below is added in every case.
					if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(arm.globalGameControls, "simpleAttacks")))
					{
						UnityRuntimeServices.Invoke(arm.globalGameControls, "AddHint", new object[1] { 7 }, typeof(MonoBehaviour));
					}
					UnityRuntimeServices.Invoke(arm.globalGameControls, "AddHint", new object[1] { 17 }, typeof(MonoBehaviour));
					arm.SetRangedReticuleActive(false);
					arm.dotReticule.SetActive(true);
					arm.upperArmStructure.SetActive(true);
					arm.weaponStructure.SetActive(true);
					arm.wandStructure.SetActive(false);
					UnityRuntimeServices.Invoke(arm.inventory, "UpdateCharacterImage", new object[0], typeof(MonoBehaviour));
					// Starts from the sheathed melee pose with the animator re-enabled, then
					// resets triggers left pending by an earlier sheathe or charge so they cannot
					// fire into the new state.
					arm.SetAngles(arm.anglesMeleeSheathed);
					arm.SetAnimatorActive(true);
					arm.animator.ResetTrigger("Sheathe");
					arm.animator.ResetTrigger("StartChargeMace");
					arm.animator.ResetTrigger("StartChargeAxe");
					arm.animator.ResetTrigger("StartChargeLongsword");
					arm.animator.SetBool("DontGoToReadyNow", false);
					arm.animator.SetBool("LetGoOfButton", false);
					sheathed = -1;
					arm.animator.Play("armAnim_Unsheathe");
					// The wait is a fixed 0.5 seconds, independent of the clip length or the
					// character's sheathe speed.
					return Yield(2, new WaitForSeconds(0.5f));
				case 2:
					// If a sheathe began during the wait, none of the cleanup below runs and the
					// coroutine simply ends.
					if (!arm.sheathing)
					{
						sheathed = -1;
						// Clearing holsterAndUnsheathing here completes the hand-off started by
						// SwitchToMelee, which sets it just before starting this coroutine.
						arm.holsterAndUnsheathing = false;
						RuntimeServices.SetProperty(arm.globalGameControls, "noAttack", false);
						arm.dontBeDoingSimpleSwingAnymore = true;
						arm.isInMeleeReadyAnimation = true;
						arm.ResetStates();
						arm.ParryOrSwingAfterSwingIfPressingButton();
						// unsheathing is cleared only now, after ResetStates and the follow-up
						// check, so the guard at the top keeps rejecting a second unsheathe until
						// this point.
						arm.unsheathing = false;
						arm.sheathing = false;
						arm.animator.ResetTrigger("Sheathe");
						YieldDefault(1);
					}
					return false;
				default:
					return false;
				}
			}
		}
	}

	[Serializable]
	internal sealed class HolsterWandGenerator : GenericGenerator<Coroutine>
	{
		internal ArmMove arm;

		public HolsterWandGenerator(ArmMove armMove)
		{
			arm = armMove;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new Enumerator(arm);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			/// <summary>
			/// Read once at the start from characterData and used as the speed argument of the
			/// MoveTo call.
			/// </summary>
			internal float sheatheSpeed;

			internal ArmMove arm;

			public Enumerator(ArmMove armMove)
			{
				arm = armMove;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				case 0:
					// Only a wand at the hipfire pose (sheathed -2, the value DrawWand leaves) can
					// be holstered; in any other stance this is a no-op.
					if (sheathed != -2)
					{
						return false;
					}
					UnityRuntimeServices.Invoke(arm.magicShooter, "DestroyLastMuzzleFlashMB", new object[0], typeof(MonoBehaviour));
					sheatheSpeed = RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(arm.characterData, "GetSheatheSpeed", new object[0], typeof(MonoBehaviour)));
					arm.SetAnimatorActive(false);
					// sheathed stays 12 while the arm moves, so the -2 guards in HolsterWand and
					// SwitchToMelee reject new requests until this finishes.
					sheathed = 12;
					UnityRuntimeServices.Invoke(arm.staminaGraphics, "StartDisappearRanged", new object[0], typeof(MonoBehaviour));
					arm.SetRangedReticuleActive(false);
					arm.dotReticule.SetActive(true);
					// Yielding the Coroutine returned by StartCoroutine makes Unity resume this
					// enumerator only after the MoveTo coroutine has finished.
					return Yield(2, arm.StartCoroutine(arm.MoveTo(arm.anglesRangedHolstered, sheatheSpeed)));
				case 2:
					// Once the move ends, the holstered angles are applied directly, then sheathed
					// becomes 1 and the upper arm is hidden.
					arm.SetAngles(arm.anglesRangedHolstered);
					sheathed = 1;
					arm.upperArmStructure.SetActive(false);
					UnityRuntimeServices.Invoke(arm.magicShooter, "BreakLoadFX", new object[0], typeof(MonoBehaviour));
					YieldDefault(1);
					return false;
				default:
					return false;
				}
			}
		}
	}

	[Serializable]
	internal sealed class DrawWandGenerator : GenericGenerator<Coroutine>
	{
		internal ArmMove arm;

		public DrawWandGenerator(ArmMove armMove)
		{
			arm = armMove;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new Enumerator(arm);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal float sheatheSpeed;

			internal ArmMove arm;

			public Enumerator(ArmMove armMove)
			{
				arm = armMove;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				case 0:
					// No guard: unlike HolsterWand, this runs whatever the current stance is.
					sheatheSpeed = RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(arm.characterData, "GetSheatheSpeed", new object[0], typeof(MonoBehaviour)));
					// The hint depends on the active character's rangedDmgTyp; the value 1 selects
					// hint 11 and anything else selects hint 10.
					if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(arm.characterData, "activeCharacter"), "rangedDmgTyp"), 1))
					{
						UnityRuntimeServices.Invoke(arm.globalGameControls, "AddHint", new object[1] { 11 }, typeof(MonoBehaviour));
					}
					else
					{
						UnityRuntimeServices.Invoke(arm.globalGameControls, "AddHint", new object[1] { 10 }, typeof(MonoBehaviour));
					}
					arm.upperArmStructure.SetActive(true);
					arm.wandStructure.SetActive(true);
					UnityRuntimeServices.Invoke(arm.inventory, "UpdateCharacterImage", new object[0], typeof(MonoBehaviour));
					// Holds sheathed at 12 during the draw and snaps to the holstered pose first,
					// so the move always starts from the same angles.
					sheathed = 12;
					arm.SetAngles(arm.anglesRangedHolstered);
					UnityRuntimeServices.Invoke(arm.armSway, "Reset", new object[0], typeof(MonoBehaviour));
					UnityRuntimeServices.Invoke(arm.magicShooter, "ResumeLoadFX", new object[0], typeof(MonoBehaviour));
					// Waits for the move to the hipfire pose at the character's sheathe speed
					// before the ranged reticule is enabled.
					return Yield(2, arm.StartCoroutine(arm.MoveTo(arm.anglesRangedHipfire, sheatheSpeed)));
				case 2:
					arm.SetRangedReticuleActive(true);
					arm.dotReticule.SetActive(false);
					arm.SetAngles(arm.anglesRangedHipfire);
					// -2 marks the wand as drawn at hipfire; HolsterWand, SwitchToMelee and
					// RecoilGenerator all branch on this value.
					sheathed = -2;
					arm.SetAnimatorActive(false);
					// Clears the flag SwitchToRanged sets, closing that switch.
					arm.holsterAndUnsheathing = false;
					arm.ResetStates();
					UnityRuntimeServices.Invoke(arm.inventory, "UpdateCharacterImage", new object[0], typeof(MonoBehaviour));
					YieldDefault(1);
					return false;
				default:
					return false;
				}
			}
		}
	}

	[Serializable]
	internal sealed class SwitchToMeleeGenerator : GenericGenerator<WaitForSeconds>
	{
		internal ArmMove arm;

		public SwitchToMeleeGenerator(ArmMove armMove)
		{
			arm = armMove;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new Enumerator(arm);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal ArmMove arm;

			public Enumerator(ArmMove armMove)
			{
				arm = armMove;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				case 0:
					// Switches only from the drawn wand (sheathed -2); from any other stance the
					// coroutine ends at once.
					if (sheathed != -2)
					{
						return false;
					}
					// HolsterWand is started but not waited on; this coroutine instead waits a
					// fixed 0.3 seconds before swapping structures, whatever the sheathe speed.
					arm.StartCoroutine_Auto(arm.HolsterWand());
					arm.SetRangedReticuleActive(false);
					arm.dotReticule.SetActive(true);
					return Yield(2, new WaitForSeconds(0.3f));
				case 2:
					arm.weaponStructure.SetActive(true);
					arm.wandStructure.SetActive(false);
					// Set before starting Unsheathe, which clears it when its own cleanup runs.
					arm.holsterAndUnsheathing = true;
					arm.StartCoroutine_Auto(arm.Unsheathe());
					YieldDefault(1);
					return false;
				default:
					return false;
				}
			}
		}
	}

	[Serializable]
	internal sealed class SwitchToRangedGenerator : GenericGenerator<YieldInstruction>
	{
		internal ArmMove arm;

		public SwitchToRangedGenerator(ArmMove armMove)
		{
			arm = armMove;
		}

		public override IEnumerator<YieldInstruction> GetEnumerator()
		{
			return new Enumerator(arm);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
		{
			internal float sheatheSpeed;

			internal ArmMove arm;

			public Enumerator(ArmMove armMove)
			{
				arm = armMove;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				case 0:
					// Allowed only from a settled melee ready state: not mid-unsheathe, not
					// mid-sheathe, and with isInMeleeReadyAnimation set.
					if (arm.unsheathing || !arm.isInMeleeReadyAnimation || arm.sheathing)
					{
						return false;
					}
					arm.runAttack = false;
					arm.runTimer = 0;
					sheatheSpeed = RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(arm.characterData, "GetSheatheSpeed", new object[0], typeof(MonoBehaviour)));
					arm.FlipWeaponBackToNormal();
					arm.holsterAndUnsheathing = true;
					// The yield is on the Coroutine handle, so the wand is shown only after
					// StartSheathe has finished.
					return Yield(2, arm.StartCoroutine_Auto(arm.StartSheathe()));
				case 2:
					arm.upperArmStructure.SetActive(true);
					arm.wandStructure.SetActive(true);
					arm.SetAnimatorActive(false);
					arm.SetAngles(arm.anglesRangedHolstered);
					UnityRuntimeServices.Invoke(arm.armSway, "Reset", new object[0], typeof(MonoBehaviour));
					// sheathed 12 marks the stance as in transition until DrawWand sets -2.
					sheathed = 12;
					UnityRuntimeServices.Invoke(arm.inventory, "UpdateCharacterImage", new object[0], typeof(MonoBehaviour));
					return Yield(3, new WaitForSeconds(0.3f));
				case 3:
					// DrawWand is called after a further fixed 0.3 second pause; DrawWandGenerator
					// clears the holsterAndUnsheathing flag set above when it completes.
					arm.DrawWand();
					YieldDefault(1);
					return false;
				default:
					return false;
				}
			}
		}
	}

	[Serializable]
	internal sealed class ReturnToMeleeReadyGenerator : GenericGenerator<Coroutine>
	{
		internal ArmMove arm;

		public ReturnToMeleeReadyGenerator(ArmMove armMove)
		{
			arm = armMove;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new Enumerator(arm);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			/// <summary>
			/// Sheathe speed from characterData, used as the MoveTo speed back to the ready pose.
			/// </summary>
			internal float sheatheSpeed;

			internal ArmMove arm;

			public Enumerator(ArmMove armMove)
			{
				arm = armMove;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				case 0:
					sheatheSpeed = RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(arm.characterData, "GetSheatheSpeed", new object[0], typeof(MonoBehaviour)));
					arm.SetAnimatorActive(false);
					arm.FlipWeaponBackToNormal();
					sheathed = 0;
					// StopMoveTo runs before the new MoveTo starts; with the animator disabled and
					// sheathed at 0, only the scripted move positions the arm until state 2.
					arm.StopMoveTo();
					return Yield(2, arm.StartCoroutine(arm.MoveTo(arm.anglesMeleeReady, sheatheSpeed)));
				case 2:
					arm.SetAngles(arm.anglesMeleeReady);
					sheathed = -1;
					arm.SetAnimatorActive(true);
					// Restarts the melee ready clip on layer 0 from normalized time 0 rather than
					// resuming wherever it was.
					arm.animator.Play("armAnim_MeleeReady", 0, 0f);
					// A charge restarts automatically only when in-game controls are active and
					// noAttack is not blocking attacks.
					if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(arm.globalGameControls, "inGameControls")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(arm.globalGameControls, "noAttack")))
					{
						arm.StartCoroutine_Auto(arm.ChargeSwingAgainIfButtonDown());
					}
					YieldDefault(1);
					return false;
				default:
					return false;
				}
			}
		}
	}

	[Serializable]
	internal sealed class SimpleParryPushbackGenerator : GenericGenerator<Coroutine>
	{
		internal ArmMove arm;

		public SimpleParryPushbackGenerator(ArmMove armMove)
		{
			arm = armMove;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new Enumerator(arm);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal ArmMove arm;

			public Enumerator(ArmMove armMove)
			{
				arm = armMove;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				case 0:
					// Two chained moves, each awaited: out to the pushback pose at
					// simpleParryBounceStepsTo, then back to the parry pose at
					// simpleParryBounceStepsBack.
					return Yield(2, arm.StartCoroutine(arm.MoveTo(arm.anglesSimpleParryPushback, arm.simpleParryBounceStepsTo)));
				case 2:
					return Yield(3, arm.StartCoroutine(arm.MoveTo(arm.anglesSimpleParry, arm.simpleParryBounceStepsBack)));
				case 3:
					// The static parryPushback flag and the frame counter are cleared only after
					// the return move has finished.
					parryPushback = false;
					arm.parryPushbackFrames = 0;
					YieldDefault(1);
					return false;
				default:
					return false;
				}
			}
		}
	}

	[Serializable]
	internal sealed class CrossfadeToIdleGenerator : GenericGenerator<WaitForEndOfFrame>
	{
		/// <summary>
		/// Length in seconds of the first wait phase.
		/// </summary>
		internal float time;

		internal ArmMove arm;

		public CrossfadeToIdleGenerator(float time, ArmMove armMove)
		{
			this.time = time;
			arm = armMove;
		}

		public override IEnumerator<WaitForEndOfFrame> GetEnumerator()
		{
			return new Enumerator(time, arm);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForEndOfFrame>, IEnumerator
		{
			/// <summary>
			/// Seconds counted by summing Time.deltaTime each frame; reset to 0 between the
			/// crossfade phase and the idle wait.
			/// </summary>
			internal float elapsed;

			internal float time;

			internal ArmMove arm;

			public Enumerator(float time, ArmMove armMove)
			{
				this.time = time;
				arm = armMove;
			}

			public override bool MoveNext()
			{
				// States: 0 starts, 2 repeats the crossfade wait and 3 repeats the idle wait; each
				// resumes by adding the last frame's deltaTime.
				switch (_state)
				{
				case 0:
					arm.crossfading = true;
					UnityRuntimeServices.Invoke(arm.cameraSway, "BreakSSJerk", new object[0], typeof(MonoBehaviour));
					elapsed = 0f;
					return WaitForCrossfade();
				case 2:
					elapsed += Time.deltaTime;
					return WaitForCrossfade();
				case 3:
					elapsed += Time.deltaTime;
					return WaitForIdle();
				default:
					return false;
				}
			}

			private bool WaitForCrossfade()
			{
				// Example: time 0.2 at 60 frames per second needs about 12 end-of-frame waits
				// before elapsed reaches 0.2; a time of 0 or less skips this wait entirely.
				if (elapsed < time)
				{
					return Yield(2, new WaitForEndOfFrame());
				}
				// When the crossfade time is up, the swing, parry-pushback, targeting and
				// static-animation flags are cleared and chargeBreak is raised, so a
				// ChargeGenerator still counting dots stops and leaves swingCharged false.
				arm.crossfading = false;
				takeParryPushback = false;
				runningStaticAnim = false;
				arm.isInMeleeReadyAnimation = true;
				arm.simpleSwingInProgress = false;
				targeting = false;
				arm.chargeBreak = true;
				arm.ResetStates();
				elapsed = 0f;
				return WaitForIdle();
			}

			private bool WaitForIdle()
			{
				// Waits until layer 0 is in a state tagged idle, but never longer than one second
				// after the crossfade phase ended.
				if (elapsed < 1f && !arm.animator.GetCurrentAnimatorStateInfo(0).IsTag("idle"))
				{
					return Yield(3, new WaitForEndOfFrame());
				}
				// The final ResetStates runs only when no parry is in progress.
				if (!parrying)
				{
					arm.ResetStates();
					YieldDefault(1);
				}
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class StaticAnimWithEndGenerator : GenericGenerator<Coroutine>
	{
		internal ArmAngles startAngles;

		internal ArmAngles[] animation;

		internal ArmAngles endAngles;

		internal float runtime;

		internal AnimationCurve graph;

		internal ArmMove arm;

		public StaticAnimWithEndGenerator(ArmAngles startAngles, ArmAngles[] animation, ArmAngles endAngles, float runtime, AnimationCurve graph, ArmMove armMove)
		{
			this.startAngles = startAngles;
			this.animation = animation;
			this.endAngles = endAngles;
			this.runtime = runtime;
			this.graph = graph;
			arm = armMove;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new Enumerator(startAngles, animation, endAngles, runtime, graph, arm);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			/// <summary>
			/// Per-step speed passed to MoveTo before curve scaling; it stays 0 until the first
			/// frame is scheduled.
			/// </summary>
			internal float stepSpeed;

			internal ArmAngles[] frames;

			/// <summary>
			/// Index of the frame currently being moved to.
			/// </summary>
			internal int index;

			internal ArmAngles startAngles;

			internal ArmAngles[] animation;

			internal ArmAngles endAngles;

			internal float runtime;

			internal AnimationCurve graph;

			internal ArmMove arm;

			public Enumerator(ArmAngles startAngles, ArmAngles[] animation, ArmAngles endAngles, float runtime, AnimationCurve graph, ArmMove armMove)
			{
				this.startAngles = startAngles;
				this.animation = animation;
				this.endAngles = endAngles;
				this.runtime = runtime;
				this.graph = graph;
				arm = armMove;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				case 0:
					stepSpeed = default(float);
					// frames refers to the same array as animation; the loop counts through either
					// name.
					frames = animation;
					arm.SetAngles(startAngles);
					// runningStaticAnim is static and runningAnim belongs to the instance;
					// clearing either elsewhere stops the sequence at its next step, and the end
					// move is then skipped.
					runningStaticAnim = true;
					arm.runningAnim = true;
					index = 0;
					return NextFrame();
				case 2:
					// After each awaited move the frame is applied exactly, but only if the
					// animation was not cancelled during the move.
					if (arm.runningAnim)
					{
						arm.SetAngles(frames[index]);
					}
					index++;
					return NextFrame();
				case 3:
					// After the end move finishes, Finish clears the remaining flag.
					runningStaticAnim = false;
					return Finish();
				default:
					return false;
				}
			}

			private bool NextFrame()
			{
				if (index < frames.Length && runningStaticAnim && arm.runningAnim)
				{
					// Example: runtime 0.5 with 3 frames and fixedDeltaTime 0.02 gives 0.5 / 5 /
					// 0.02 = 5; the curve is sampled at 0, 0.25 and 0.5 for the frames and at 1
					// for the end pose.
					stepSpeed = runtime / (float)(animation.Length + 2) / Time.fixedDeltaTime;
					return Yield(2, arm.StartCoroutine(arm.MoveTo(frames[index], stepSpeed * graph.Evaluate((float)index / (float)(frames.Length + 1)))));
				}
				if (runningStaticAnim && arm.runningAnim)
				{
					// The end pose uses UpdateMoveTo rather than MoveTo, with the curve value at
					// 1; with an empty animation, stepSpeed is still 0 at this point.
					return Yield(3, arm.StartCoroutine(arm.UpdateMoveTo(endAngles, stepSpeed * graph.Evaluate(1f))));
				}
				if (runningStaticAnim)
				{
					runningStaticAnim = false;
				}
				return Finish();
			}

			private bool Finish()
			{
				// Clears runningAnim if it is still set and marks the enumerator finished.
				if (arm.runningAnim)
				{
					arm.runningAnim = false;
				}
				YieldDefault(1);
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class StaticAnimGenerator : GenericGenerator<Coroutine>
	{
		internal ArmAngles startAngles;

		internal ArmAngles[] animation;

		internal float runtime;

		internal AnimationCurve graph;

		internal ArmMove arm;

		public StaticAnimGenerator(ArmAngles startAngles, ArmAngles[] animation, float runtime, AnimationCurve graph, ArmMove armMove)
		{
			this.startAngles = startAngles;
			this.animation = animation;
			this.runtime = runtime;
			this.graph = graph;
			arm = armMove;
		}

		public override IEnumerator<Coroutine> GetEnumerator()
		{
			return new Enumerator(startAngles, animation, runtime, graph, arm);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<Coroutine>, IEnumerator
		{
			internal float stepSpeed;

			internal int index;

			internal ArmAngles startAngles;

			internal ArmAngles[] animation;

			internal float runtime;

			internal AnimationCurve graph;

			internal ArmMove arm;

			public Enumerator(ArmAngles startAngles, ArmAngles[] animation, float runtime, AnimationCurve graph, ArmMove armMove)
			{
				this.startAngles = startAngles;
				this.animation = animation;
				this.runtime = runtime;
				this.graph = graph;
				arm = armMove;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				case 0:
					stepSpeed = default(float);
					arm.SetAngles(startAngles);
					runningStaticAnim = true;
					arm.runningAnim = true;
					index = 0;
					return NextFrame();
				case 2:
					if (arm.runningAnim)
					{
						arm.SetAngles(animation[index]);
					}
					index++;
					return NextFrame();
				default:
					return false;
				}
			}

			private bool NextFrame()
			{
				if (index < animation.Length && runningStaticAnim && arm.runningAnim)
				{
					// Same speed formula and curve sampling as StaticAnimWithEndGenerator: runtime
					// / (frames + 2) / fixedDeltaTime, scaled by the curve at index / (frames +
					// 1).
					stepSpeed = runtime / (float)(animation.Length + 2) / Time.fixedDeltaTime;
					return Yield(2, arm.StartCoroutine(arm.MoveTo(animation[index], stepSpeed * graph.Evaluate((float)index / (float)(animation.Length + 1)))));
				}
				// Reached after the last frame or on cancellation; both flags are cleared either
				// way and no end pose is applied.
				if (arm.runningAnim)
				{
					arm.runningAnim = false;
				}
				if (runningStaticAnim)
				{
					runningStaticAnim = false;
				}
				YieldDefault(1);
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class LungeStabGenerator : GenericGenerator<WaitForEndOfFrame>
	{
		internal ArmMove arm;

		public LungeStabGenerator(ArmMove armMove)
		{
			arm = armMove;
		}

		public override IEnumerator<WaitForEndOfFrame> GetEnumerator()
		{
			return new Enumerator(arm);
		}

		[Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<WaitForEndOfFrame>, IEnumerator
		{
			/// <summary>
			/// Ray length, 40 or 30 depending on the weapon slot type.
			/// </summary>
			internal float range;

			internal float delay;

			internal float duration;

			internal GameObject origin;

			internal RaycastHit hit;

			internal float elapsed;

			internal ArmMove arm;

			public Enumerator(ArmMove armMove)
			{
				arm = armMove;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				case 0:
					range = default(float);
					// Only slot types 16 and 1 can lunge-stab; any other slot type ends the
					// coroutine before anything is changed.
					if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(arm.inventory, "meleeWeaponSlotType"), 16))
					{
						range = 40f;
					}
					else
					{
						if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(arm.inventory, "meleeWeaponSlotType"), 1))
						{
							return false;
						}
						range = 30f;
					}
					// Base timings in seconds, both divided by GetSimpleMeleeSpeedMulti below;
					// delay and duration are both measured from the start, so duration does not
					// begin after delay.
					delay = 0.17f;
					duration = 0.23f;
					origin = arm.stabExtraCollLong;
					hit = default(RaycastHit);
					// Example: a speed multiplier of 1.25 gives delay 0.17 / 1.25 = 0.136 s and
					// duration 0.23 / 1.25 = 0.184 s. The arithmetic goes through the Boo runtime
					// because the multiplier comes back as an object.
					delay = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", delay, RuntimeServices.InvokeBinaryOperator("op_Division", 1, UnityRuntimeServices.Invoke(arm.characterData, "GetSimpleMeleeSpeedMulti", new object[0], typeof(MonoBehaviour)))));
					duration = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", duration, RuntimeServices.InvokeBinaryOperator("op_Division", 1, UnityRuntimeServices.Invoke(arm.characterData, "GetSimpleMeleeSpeedMulti", new object[0], typeof(MonoBehaviour)))));
					elapsed = 0f;
					return WaitForStab();
				case 2:
					elapsed += Time.deltaTime;
					return WaitForStab();
				case 3:
					elapsed += Time.deltaTime;
					return Stab();
				default:
					return false;
				}
			}

			private bool WaitForStab()
			{
				// elapsed keeps counting through both phases, so raycasts run only while elapsed
				// lies between delay and duration, about 0.06 s at multiplier 1.
				if (elapsed < delay)
				{
					return Yield(2, new WaitForEndOfFrame());
				}
				// If the static animation was cancelled or a parry pushback was taken during the
				// delay, the stab is abandoned and doingXCT is cleared.
				if (!runningStaticAnim)
				{
					arm.doingXCT = false;
					return false;
				}
				if (takeParryPushback)
				{
					arm.doingXCT = false;
					return false;
				}
				return Stab();
			}

			private bool Stab()
			{
				if (elapsed < duration)
				{
					// Each frame of the window casts from stabExtraCollLong's position along the
					// main camera's forward vector with layer mask 65536; a hit collider carrying
					// EnemyColliderScript takes the stab with the reversed camera forward, and the
					// call repeats on every frame the ray hits.
					if (Physics.Raycast(origin.transform.position, Camera.main.transform.forward, out hit, range, 65536) && hit.collider.gameObject.GetComponent<EnemyColliderScript>() != null)
					{
						hit.collider.gameObject.GetComponent<EnemyColliderScript>().DoTakeLungeStab(hit.point, -Camera.main.transform.forward);
					}
					return Yield(3, new WaitForEndOfFrame());
				}
				YieldDefault(1);
				return false;
			}
		}
	}
}
