/*
 * Implements the enemy's timed routines as explicit generator and enumerator pairs built on
 * GenericGenerator and GenericGeneratorEnumerator. Each GetEnumerator returns a fresh enumerator
 * holding self_ and the arguments, and the routine's locals live in its fields. In MoveNext, any
 * state other than 1 or 2, including the starting one, does the setup. Yield(2, x) hands x to
 * Unity and resumes at case 2, and YieldDefault(1) marks the routine finished, so later calls
 * return false. Several routines repeat the steps of methods in the other partial file:
 * StartCharging, CollideWithWall, FireOnCue and StartForceLookAtTimer. Members of
 * globalGameControls and characterData are often reached by name at runtime through
 * UnityRuntimeServices.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

public partial class EnemyGeneralBehaviour : MonoBehaviour
{
	internal sealed partial class DamageAndGroundFireLoopGenerator : GenericGenerator<WaitForSeconds>
	{
		/// <summary>
		/// The enemy this routine acts on. It is copied into every enumerator the generator
		/// creates.
		/// </summary>
		internal EnemyGeneralBehaviour self_;

		public DamageAndGroundFireLoopGenerator(EnemyGeneralBehaviour self_)
		{
			this.self_ = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			// Each enumeration starts a fresh run with its own state, so one generator can be
			// started more than once.
			return new DamageAndGroundFireLoopEnumerator(self_);
		}

		internal sealed partial class DamageAndGroundFireLoopEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal float damage;

			internal EnemyGeneralBehaviour self_;

			public DamageAndGroundFireLoopEnumerator(EnemyGeneralBehaviour self_)
			{
				this.self_ = self_;
			}

			/// <summary>
			/// Runs a single tick. If the enemy isn't dying, it plays the acid sound, waits 0.15 s,
			/// applies firewalk damage through TakeAcidDmg(damage, 3, true) and may set the enemy
			/// on fire, then finishes. If the enemy is already dying it ends with no damage.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					// The damage is globalGameControls.GetCurveAt(baseFirewalkDmg), looked up by
					// name at runtime and unboxed to a float.
					damage = RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(EnemyGeneralBehaviour.globalGameControls, "GetCurveAt", new object[] { UnityRuntimeServices.GetProperty(EnemyGeneralBehaviour.globalGameControls, "baseFirewalkDmg") }, typeof(MonoBehaviour)));
					self_.TakeAcidDmg(damage, 3, true);
					// A fire starts when Random.value is below characterData.GetBurnChance(), so a
					// chance of 0.3 burns about three ticks in ten.
					if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityRuntimeServices.Invoke(EnemyGeneralBehaviour.characterData, "GetBurnChance", new object[0], typeof(MonoBehaviour)))))
					{
						self_.SetOnFire(RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(EnemyGeneralBehaviour.characterData, "GetBurnDuration", new object[0], typeof(MonoBehaviour))), RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(EnemyGeneralBehaviour.characterData, "GetBurnDmgFirewalk", new object[0], typeof(MonoBehaviour))));
					}
					break;
				default:
					if (!self_.dying)
					{
						self_.PlayAcidSound();
						return Yield(2, new WaitForSeconds(0.15f));
					}
					break;
				}
				YieldDefault(1);
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class DamageAndGroundFireLoopPlayerGenerator : GenericGenerator<WaitForSeconds>
	{
		internal EnemyGeneralBehaviour self_;

		public DamageAndGroundFireLoopPlayerGenerator(EnemyGeneralBehaviour self_)
		{
			this.self_ = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new DamageAndGroundFireLoopPlayerEnumerator(self_);
		}

		[Serializable]
		internal sealed class DamageAndGroundFireLoopPlayerEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal float damage;

			internal EnemyGeneralBehaviour self_;

			public DamageAndGroundFireLoopPlayerEnumerator(EnemyGeneralBehaviour self_)
			{
				this.self_ = self_;
			}

			/// <summary>
			/// Uses the same 0.15-second tick as the firewalk routine but takes basePlayerAcidDmg,
			/// passes false as the third argument and has no burn roll.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					damage = RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(EnemyGeneralBehaviour.globalGameControls, "GetCurveAt", new object[] { UnityRuntimeServices.GetProperty(EnemyGeneralBehaviour.globalGameControls, "basePlayerAcidDmg") }, typeof(MonoBehaviour)));
					self_.TakeAcidDmg(damage, 3, false);
					break;
				default:
					if (!self_.dying)
					{
						self_.PlayAcidSound();
						return Yield(2, new WaitForSeconds(0.15f));
					}
					break;
				}
				YieldDefault(1);
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class GeneralKnockbackGenerator : GenericGenerator<WaitForFixedUpdate>
	{
		internal float strength;

		internal float distance;

		internal EnemyGeneralBehaviour self_;

		public GeneralKnockbackGenerator(float strength, float distance, EnemyGeneralBehaviour self_)
		{
			this.strength = strength;
			this.distance = distance;
			this.self_ = self_;
		}

		public override IEnumerator<WaitForFixedUpdate> GetEnumerator()
		{
			return new GeneralKnockbackEnumerator(strength, distance, self_);
		}

		[Serializable]
		internal sealed class GeneralKnockbackEnumerator : GenericGeneratorEnumerator<WaitForFixedUpdate>, IEnumerator
		{
			internal int steps;

			internal Vector3 dir;

			internal int i;

			internal float strength;

			internal float distance;

			internal EnemyGeneralBehaviour self_;

			public GeneralKnockbackEnumerator(float strength, float distance, EnemyGeneralBehaviour self_)
			{
				this.strength = strength;
				this.distance = distance;
				this.self_ = self_;
			}

			/// <summary>
			/// Pushes the enemy for round(distance / strength) fixed updates, each along the
			/// camera's forward scaled by strength × 100. For example, distance 3 and strength 0.5
			/// give 6 steps. It exits without touching any flag if the enemy is stuck or being
			/// spiked to death. If the step count rounds to 0, the flags are set and cleared in the
			/// same call.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					i++;
					break;
				default:
					if (self_.gettingSpikedToDeathRightNow || self_.stuck)
					{
						return false;
					}
					self_.immobilizationMultiplier = 1;
					self_.StopSidestep();
					steps = (int)Mathf.Round(distance / strength);
					self_.beingKnockedBack = true;
					self_.spikedThisKnockback = false;
					dir = default(Vector3);
					self_.SetCollidersKinematic(true);
					// The push follows the camera's view direction, not the direction from the
					// enemy's attacker.
					dir = Camera.main.transform.TransformDirection(Vector3.forward) * strength * 100f;
					i = 0;
					break;
				}
				if (i < steps)
				{
					if (!self_.isSkull)
					{
						// Only skulls keep the vertical part of the push. dir is a field, so once
						// zeroed it stays zero.
						dir.y = 0f;
					}
					self_.beingKnockedBackDirection = dir;
					Vector3 moveDir = dir;
					if (self_.charging)
					{
						// A charging enemy keeps its run velocity on top of the push.
						moveDir += self_.currentMoveInDir * self_.instance.movementSpeed * self_.movementSpeedMulti * self_.immobilizationMultiplier;
					}
					if (self_.isSkull || self_.flying)
					{
						// Skulls and flyers move with Move scaled by simpleMoveMultiLol.
						// Everything else uses SimpleMove with downward and not-grounded forces
						// added.
						self_.characterController.Move(moveDir * self_.simpleMoveMultiLol);
					}
					else
					{
						self_.characterController.SimpleMove(moveDir + self_.downwardForce + self_.GetNotGroundedExtraForceLol());
					}
					return Yield(2, new WaitForFixedUpdate());
				}
				// The colliders go back to non-kinematic only after the last step, so they stay
				// kinematic for the whole push.
				self_.SetCollidersKinematic(false);
				self_.beingKnockedBack = false;
				YieldDefault(1);
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class DirectedKnockbackGenerator : GenericGenerator<WaitForFixedUpdate>
	{
		internal float strength;

		internal float distance;

		internal Vector3 fromPosition;

		internal EnemyGeneralBehaviour self_;

		public DirectedKnockbackGenerator(float strength, float distance, Vector3 fromPosition, EnemyGeneralBehaviour self_)
		{
			this.strength = strength;
			this.distance = distance;
			this.fromPosition = fromPosition;
			this.self_ = self_;
		}

		public override IEnumerator<WaitForFixedUpdate> GetEnumerator()
		{
			return new DirectedKnockbackEnumerator(strength, distance, fromPosition, self_);
		}

		[Serializable]
		internal sealed class DirectedKnockbackEnumerator : GenericGeneratorEnumerator<WaitForFixedUpdate>, IEnumerator
		{
			internal int steps;

			internal Vector3 dir;

			internal int i;

			internal float strength;

			internal float distance;

			internal Vector3 fromPosition;

			internal EnemyGeneralBehaviour self_;

			public DirectedKnockbackEnumerator(float strength, float distance, Vector3 fromPosition, EnemyGeneralBehaviour self_)
			{
				this.strength = strength;
				this.distance = distance;
				this.fromPosition = fromPosition;
				this.self_ = self_;
			}

			/// <summary>
			/// Moves the enemy away from fromPosition for round(distance / strength) fixed updates.
			/// Only a stuck enemy stops it, and spiking is not checked here.
			/// beingKnockedBackDirection is set once, as a unit vector, at the start.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					i++;
					break;
				default:
					if (self_.stuck)
					{
						return false;
					}
					self_.immobilizationMultiplier = 1;
					self_.StopSidestep();
					steps = (int)Mathf.Round(distance / strength);
					self_.beingKnockedBack = true;
					self_.spikedThisKnockback = false;
					// For example, a fromPosition one unit ahead along a charge gives a dir
					// pointing straight back along the run.
					dir = Vector3.Normalize(self_.transform.position - fromPosition);
					if (!self_.isSkull)
					{
						dir.y = 0f;
					}
					self_.beingKnockedBackDirection = dir;
					self_.SetCollidersKinematic(true);
					i = 0;
					break;
				}
				if (i < steps)
				{
					if (self_.charging)
					{
						// While charging, dir is rebuilt every step from the current position plus
						// the run velocity, and its y is not zeroed again.
						dir = Vector3.Normalize(self_.transform.position - fromPosition) + self_.currentMoveInDir * self_.instance.movementSpeed * self_.movementSpeedMulti * self_.immobilizationMultiplier;
					}
					if (self_.isSkull)
					{
						// Skulls add strength × simpleMoveMultiLol per step. Others get strength ×
						// 100 plus downwardForce. Both add pushVector.
						self_.characterController.Move(dir * strength * self_.simpleMoveMultiLol + self_.pushVector);
					}
					else
					{
						self_.characterController.SimpleMove(dir * strength * 100f + self_.downwardForce + self_.pushVector);
					}
					// Clearing pushVector after every step means each push is applied to only one
					// step.
					self_.ResetPushVector();
					return Yield(2, new WaitForFixedUpdate());
				}
				self_.SetCollidersKinematic(false);
				self_.beingKnockedBack = false;
				YieldDefault(1);
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class ExplosionGenerator : GenericGenerator<WaitForEndOfFrame>
	{
		internal EnemyGeneralBehaviour self_;

		public ExplosionGenerator(EnemyGeneralBehaviour self_)
		{
			this.self_ = self_;
		}

		public override IEnumerator<WaitForEndOfFrame> GetEnumerator()
		{
			return new ExplosionEnumerator(self_);
		}

		[Serializable]
		internal sealed class ExplosionEnumerator : GenericGeneratorEnumerator<WaitForEndOfFrame>, IEnumerator
		{
			internal float timer;

			internal EnemyGeneralBehaviour self_;

			public ExplosionEnumerator(EnemyGeneralBehaviour self_)
			{
				this.self_ = self_;
			}

			/// <summary>
			/// Switches the legacy animation to aboutToBlow from frame 1 and marks the enemy as
			/// exploding. It calls Explode once the timer reaches explosionTime. An explosionTime
			/// of 0 or less explodes on the first call without ever yielding.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					// The timer only advances while globalGameControls.inGameControls is true, so
					// the countdown freezes otherwise. For example, 1.5 s takes about 90 counted
					// frames at 60 fps.
					if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(EnemyGeneralBehaviour.globalGameControls, "inGameControls")))
					{
						timer += Time.deltaTime;
					}
					break;
				default:
					UnityRuntimeServices.Invoke(self_.anim, "SwitchSet", new object[] { "aboutToBlow" }, typeof(MonoBehaviour));
					UnityRuntimeServices.Invoke(self_.anim, "GoToAndPlay", new object[] { 1 }, typeof(MonoBehaviour));
					UnityRuntimeServices.Invoke(self_.anim, "BreakOneShot", new object[0], typeof(MonoBehaviour));
					self_.exploding = true;
					timer = 0f;
					break;
				}
				if (timer < self_.instance.explosionTime)
				{
					return Yield(2, new WaitForEndOfFrame());
				}
				self_.Explode();
				YieldDefault(1);
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class GroupAggroDelayGenerator : GenericGenerator<WaitForFixedUpdate>
	{
		internal EnemyGeneralBehaviour self_;

		public GroupAggroDelayGenerator(EnemyGeneralBehaviour self_)
		{
			this.self_ = self_;
		}

		public override IEnumerator<WaitForFixedUpdate> GetEnumerator()
		{
			return new GroupAggroDelayEnumerator(self_);
		}

		[Serializable]
		internal sealed class GroupAggroDelayEnumerator : GenericGeneratorEnumerator<WaitForFixedUpdate>, IEnumerator
		{
			internal int i;

			internal EnemyGeneralBehaviour self_;

			public GroupAggroDelayEnumerator(EnemyGeneralBehaviour self_)
			{
				this.self_ = self_;
			}

			/// <summary>
			/// Ends at once if the enemy already has aggro. Otherwise it sets aggro to 5, waits
			/// startAggroFrames fixed updates, calls GroupAggro halfway through and then calls
			/// Aggro. With startAggroFrames 10, GroupAggro runs on the sixth resume, when i equals
			/// 5, and Aggro runs after the tenth.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					if (i == Mathf.RoundToInt(self_.startAggroFrames * 0.5f))
					{
						self_.GroupAggro();
					}
					i++;
					break;
				default:
					if (self_.instance.aggro != 0)
					{
						YieldDefault(1);
						return false;
					}
					// Aggro is set before GroupAggro runs. Enemies that are already waiting in
					// this routine have a non-zero aggro, so other enemies' GroupAggro skips them.
					self_.instance.aggro = 5;
					self_.lookAtPlayer = true;
					i = 0;
					break;
				}
				if (i < self_.startAggroFrames)
				{
					return Yield(2, new WaitForFixedUpdate());
				}
				self_.Aggro();
				YieldDefault(1);
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class AggroDelayGenerator : GenericGenerator<WaitForFixedUpdate>
	{
		internal EnemyGeneralBehaviour self_;

		public AggroDelayGenerator(EnemyGeneralBehaviour self_)
		{
			this.self_ = self_;
		}

		public override IEnumerator<WaitForFixedUpdate> GetEnumerator()
		{
			return new AggroDelayEnumerator(self_);
		}

		[Serializable]
		internal sealed class AggroDelayEnumerator : GenericGeneratorEnumerator<WaitForFixedUpdate>, IEnumerator
		{
			internal int i;

			internal EnemyGeneralBehaviour self_;

			public AggroDelayEnumerator(EnemyGeneralBehaviour self_)
			{
				this.self_ = self_;
			}

			/// <summary>
			/// Follows the same delay as GroupAggroDelayEnumerator but never calls GroupAggro.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					i++;
					break;
				default:
					if (self_.instance.aggro != 0)
					{
						YieldDefault(1);
						return false;
					}
					self_.instance.aggro = 5;
					self_.lookAtPlayer = true;
					i = 0;
					break;
				}
				if (i < self_.startAggroFrames)
				{
					return Yield(2, new WaitForFixedUpdate());
				}
				self_.Aggro();
				YieldDefault(1);
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class SetAnimationHitGenerator : GenericGenerator<WaitForEndOfFrame>
	{
		internal int frame;

		internal EnemyGeneralBehaviour self_;

		public SetAnimationHitGenerator(int frame, EnemyGeneralBehaviour self_)
		{
			this.frame = frame;
			this.self_ = self_;
		}

		public override IEnumerator<WaitForEndOfFrame> GetEnumerator()
		{
			return new SetAnimationHitEnumerator(frame, self_);
		}

		[Serializable]
		internal sealed class SetAnimationHitEnumerator : GenericGeneratorEnumerator<WaitForEndOfFrame>, IEnumerator
		{
			internal int frame;

			internal EnemyGeneralBehaviour self_;

			public SetAnimationHitEnumerator(int frame, EnemyGeneralBehaviour self_)
			{
				this.frame = frame;
				this.self_ = self_;
			}

			/// <summary>
			/// Re-checks at the end of every frame until anim.currentFrame equals frame, comparing
			/// through runtime equality, and then fires at rngdTarget once.
			/// </summary>
			public override bool MoveNext()
			{
				if (_state == 1)
				{
					return false;
				}
				if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(self_.anim, "currentFrame"), frame))
				{
					return Yield(2, new WaitForEndOfFrame());
				}
				self_.Fire(self_.rngdTarget);
				YieldDefault(1);
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class StartChargeGenerator : GenericGenerator<WaitForSeconds>
	{
		internal EnemyGeneralBehaviour self_;

		public StartChargeGenerator(EnemyGeneralBehaviour self_)
		{
			this.self_ = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new StartChargeEnumerator(self_);
		}

		[Serializable]
		internal sealed class StartChargeEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal EnemyGeneralBehaviour self_;

			public StartChargeEnumerator(EnemyGeneralBehaviour self_)
			{
				this.self_ = self_;
			}

			/// <summary>
			/// Case 2 is the end of the baseAttackTime windup, when the run starts. The default
			/// case refuses to start during a windup, a stun or a run.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					self_.gameObject.layer = 2;
					self_.chargingCharge = false;
					self_.animat.SetTrigger("StartRun");
					self_.dmgCollider.enabled = true;
					((ChargerDmgColliderScript)self_.dmgCollider.gameObject.GetComponent(typeof(ChargerDmgColliderScript))).didDmgToPlayer = false;
					self_.currentMoveInDir = self_.transform.forward;
					self_.charging = true;
					self_.chargeFailsafeCounter = self_.chargeFailsafeCounter + 1;
					self_.posBefore = self_.transform.position;
					break;
				default:
					if (!self_.chargingCharge && !self_.stunned && !self_.charging)
					{
						self_.PlaySoundAttack();
						self_.chargingCharge = true;
						self_.blockCollider.enabled = true;
						self_.animat.SetTrigger("StartCharge");
						return Yield(2, new WaitForSeconds(self_.instance.enemyType.baseAttackTime));
					}
					break;
				}
				YieldDefault(1);
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class StopChargingGenerator : GenericGenerator<WaitForSeconds>
	{
		internal EnemyGeneralBehaviour self_;

		public StopChargingGenerator(EnemyGeneralBehaviour self_)
		{
			this.self_ = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new StopChargingEnumerator(self_);
		}

		[Serializable]
		internal sealed class StopChargingEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal EnemyGeneralBehaviour self_;

			public StopChargingEnumerator(EnemyGeneralBehaviour self_)
			{
				this.self_ = self_;
			}

			/// <summary>
			/// The default case handles the wall hit, starts the knockback and waits
			/// chargerStunTime. Case 2 lifts the stun and turns the enemy to face the player.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					self_.stunned = false;
					self_.stunnedParticles.SetActive(false);
					self_.animat.SetTrigger("StopStun");
					self_.LookAt(self_.player.transform);
					YieldDefault(1);
					return false;
				default:
					self_.SpawnSoundTakeParry();
					self_.chargeFailsafeCounter = 0;
					UnityRuntimeServices.Invoke(EnemyGeneralBehaviour.characterData, "DoScreenShake", new object[0], typeof(MonoBehaviour));
					self_.gameObject.layer = 13;
					self_.charging = false;
					self_.dmgCollider.enabled = false;
					self_.blockCollider.enabled = false;
					self_.animat.SetTrigger("DoCollide");
					self_.stunnedParticles.SetActive(true);
					self_.StartCoroutine_Auto(self_.directedKnockback(self_.wallCollideKnockBackStrength, self_.wallCollideKnockbackDistance, self_.transform.position + self_.currentMoveInDir));
					self_.stunned = true;
					return Yield(2, new WaitForSeconds(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(EnemyGeneralBehaviour.globalGameControls, "chargerStunTime"))));
				}
			}
		}
	}

	[Serializable]
	internal sealed class ForceLookAtPlayerForAttackTimeGenerator : GenericGenerator<WaitForEndOfFrame>
	{
		internal float atkTime;

		internal EnemyGeneralBehaviour self_;

		public ForceLookAtPlayerForAttackTimeGenerator(float atkTime, EnemyGeneralBehaviour self_)
		{
			this.atkTime = atkTime;
			this.self_ = self_;
		}

		public override IEnumerator<WaitForEndOfFrame> GetEnumerator()
		{
			return new ForceLookAtPlayerForAttackTimeEnumerator(atkTime, self_);
		}

		[Serializable]
		internal sealed class ForceLookAtPlayerForAttackTimeEnumerator : GenericGeneratorEnumerator<WaitForEndOfFrame>, IEnumerator
		{
			internal float atkTimeTemp;

			internal float atkTime;

			internal EnemyGeneralBehaviour self_;

			public ForceLookAtPlayerForAttackTimeEnumerator(float atkTime, EnemyGeneralBehaviour self_)
			{
				this.atkTime = atkTime;
				this.self_ = self_;
			}

			/// <summary>
			/// atkTimeTemp adds Time.deltaTime after each end-of-frame wait. The look-at ends once
			/// it reaches attackForceLookAtTime or attacking turns false.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					atkTimeTemp += Time.deltaTime;
					break;
				default:
					// Returns without calling YieldDefault, so the state is left where it was.
					if (self_.fLATimerRunning || self_.isSkull || self_.isBlob)
					{
						return false;
					}
					self_.fLATimerRunning = true;
					self_.attackForceLookAtTime = self_.forceLookAtForThisMuchOfAttackTime * atkTime;
					self_.SetForceLookAtPlayer(true);
					atkTimeTemp = 0f;
					break;
				}
				if (!(atkTimeTemp >= self_.attackForceLookAtTime) && self_.attacking)
				{
					return Yield(2, new WaitForEndOfFrame());
				}
				self_.SetForceLookAtPlayer(false);
				self_.fLATimerRunning = false;
				YieldDefault(1);
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class YeetWeaponGenerator : GenericGenerator<YieldInstruction>
	{
		internal bool left;

		internal EnemyGeneralBehaviour self_;

		public YeetWeaponGenerator(bool left, EnemyGeneralBehaviour self_)
		{
			this.left = left;
			this.self_ = self_;
		}

		public override IEnumerator<YieldInstruction> GetEnumerator()
		{
			return new YeetWeaponEnumerator(left, self_);
		}

		[Serializable]
		internal sealed class YeetWeaponEnumerator : GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
		{
			internal Vector3 force;

			internal GameObject heldThrowWeapon;

			internal ItemInstance tempWorldItem;

			internal int a;

			internal GameObject tempEuler;

			internal GameObject tempCollider;

			internal int yaw;

			internal Vector3 rotTempY;

			internal int pitch;

			internal Vector3 rotTempX;

			internal int roll;

			internal Vector3 rotTempZ;

			internal bool left;

			internal EnemyGeneralBehaviour self_;

			public YeetWeaponEnumerator(bool left, EnemyGeneralBehaviour self_)
			{
				this.left = left;
				this.self_ = self_;
			}

			/// <summary>
			/// Throws the weapon from one hand. The default case empties that hand, spawns the
			/// world item (weapon2ID for left, weaponID for right), hides the held models and
			/// builds the throw force. Case 2 applies the force one frame later. If both hands are
			/// then empty, it disengages, waits 1.5 s and looks for a new weapon.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					heldThrowWeapon.rigidbody.AddForce(force, ForceMode.Impulse);
					// The enemy re-engages only once both hands are empty. While one weapon is
					// still held, the routine ends here.
					if (self_.armedLeft || self_.armedRight)
					{
						YieldDefault(1);
						return false;
					}
					UnityRuntimeServices.Invoke(EnemyGeneralBehaviour.globalGameControls, "DoKingsSpeech", new object[] { 10 }, typeof(MonoBehaviour));
					UnityRuntimeServices.Invoke(EnemyGeneralBehaviour.globalGameControls, "DoKingsSpeech", new object[] { 2 }, typeof(MonoBehaviour));
					self_.Disengage();
					return Yield(3, new WaitForSeconds(1.5f));
				case 3:
					self_.FindNewWeaponOrReengage();
					YieldDefault(1);
					return false;
				default:
					force = Vector3.zero;
					heldThrowWeapon = null;
					tempWorldItem = null;
					// The item instance is marked as in the world before the spawn, and the spawn
					// takes place at the first held model's position.
					if (left)
					{
						self_.armedLeft = false;
						tempWorldItem = (ItemInstance)RuntimeServices.Coerce(UnityRuntimeServices.Invoke(self_.itemArrays, "FindWorldItemInstance", new object[] { self_.instance.weapon2ID }, typeof(MonoBehaviour)), typeof(ItemInstance));
						tempWorldItem.notActuallyInWorld = false;
						heldThrowWeapon = (GameObject)RuntimeServices.Coerce(UnityRuntimeServices.Invoke(self_.itemFunctions, "Spawn", new object[] { self_.weaponObjectsL[0].transform.position, self_.instance.weapon2ID }, typeof(MonoBehaviour)), typeof(GameObject));
						for (a = 0; a < self_.weaponObjectsL.Length; a++)
						{
							self_.weaponObjectsL[a].SetActive(false);
						}
					}
					else
					{
						self_.armedRight = false;
						tempWorldItem = (ItemInstance)RuntimeServices.Coerce(UnityRuntimeServices.Invoke(self_.itemArrays, "FindWorldItemInstance", new object[] { self_.instance.weaponID }, typeof(MonoBehaviour)), typeof(ItemInstance));
						tempWorldItem.notActuallyInWorld = false;
						heldThrowWeapon = (GameObject)RuntimeServices.Coerce(UnityRuntimeServices.Invoke(self_.itemFunctions, "Spawn", new object[] { self_.weaponObjects[0].transform.position, self_.instance.weaponID }, typeof(MonoBehaviour)), typeof(GameObject));
						for (a = 0; a < self_.weaponObjects.Length; a++)
						{
							self_.weaponObjects[a].SetActive(false);
						}
					}
					tempEuler = new GameObject();
					// Parenting the helper to the camera makes the random yaw relative to the
					// camera's view.
					tempEuler.transform.parent = Camera.main.transform;
					tempEuler.transform.localRotation = Quaternion.identity;
					yaw = UnityEngine.Random.Range(-20, 20);
					rotTempY = tempEuler.transform.localEulerAngles;
					rotTempY.y = yaw;
					tempEuler.transform.localEulerAngles = rotTempY;
					pitch = UnityEngine.Random.Range(-40, -60);
					// The pitch and roll are set in world angles, so the throw's tilt doesn't
					// depend on where the camera is looking vertically.
					rotTempX = tempEuler.transform.eulerAngles;
					rotTempX.x = pitch;
					tempEuler.transform.eulerAngles = rotTempX;
					roll = 0;
					rotTempZ = tempEuler.transform.eulerAngles;
					rotTempZ.z = roll;
					tempEuler.transform.eulerAngles = rotTempZ;
					force = tempEuler.transform.forward;
					// The helper object only exists to compose the rotation, and forward is read
					// before it is destroyed.
					UnityEngine.Object.Destroy(tempEuler);
					// Random.Range with integers leaves out the upper bound, so the force is 200
					// to 249 times the unit direction.
					force *= (float)UnityEngine.Random.Range(200, 250);
					tempCollider = (GameObject)UnityEngine.Object.Instantiate(self_.tempDisableColliderPrefab, heldThrowWeapon.transform.position, Quaternion.identity);
					tempCollider.transform.parent = heldThrowWeapon.transform;
					// The impulse is held back until the next resume, so the spawned weapon and
					// its temporary collider get a frame before they are pushed.
					return Yield(2, new WaitForEndOfFrame());
				}
			}
		}
	}

	[Serializable]
	internal sealed partial class PendingRoutineGenerator : GenericGenerator<WaitForSeconds>
	{
		internal EnemyGeneralBehaviour self_;

		public PendingRoutineGenerator(EnemyGeneralBehaviour self_)
		{
			this.self_ = self_;
		}

		/// <summary>
		/// Yields nothing, so a coroutine started from this generator ends on its first step.
		/// </summary>
		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			yield break;
		}
	}
}
