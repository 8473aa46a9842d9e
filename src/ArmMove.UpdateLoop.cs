/*
 * Reads attack, block and run input each frame to drive a first-person arm through melee swings,
 * parries and ranged aiming. FixedUpdate handles the manual parry and targeting mode with counters
 * that advance once per fixed step. Update handles the ranged states, the simple attack and simple
 * parry modes, block-breaker recovery, stamina refresh and turning the animator on or off, and
 * calls RunAttack once per frame at most. Every branch reads and writes the same shared flags
 * (sheathed, parrying, swinging, targeting, takingParry), so a change to one path affects the
 * others. Settings on globalGameControls, characterData and the helper components are reached by
 * name at runtime, so a renamed property only fails when that line runs.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;

public partial class ArmMove : MonoBehaviour {
	public virtual void FixedUpdate() {
		// Melee and parry input is read only while in-game controls are on and attacks are
		// allowed; previousFrameTargeting is still written below when this gate is closed.
		if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "inGameControls")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "noAttack"))) {
			// Melee input is read only in the sheathed == -1 state, and not while
			// justTookBlockBreaker is set, which Update clears when Attack or Block is released.
			if (sheathed == -1 && !justTookBlockBreaker) {
				// Once a Block release sets the overhang counter to 1, it gains one per fixed
				// step, and the parry is torn down when it reaches parryOverhangMax. For example,
				// with a max of 10 the teardown runs nine steps after the release unless Block or
				// Attack is pressed again, since both reset the counter to 0.
				if (parryOverhangFrames > 0 && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleParrying"))) {
					parryOverhangFrames++;
					if (parryOverhangFrames >= parryOverhangMax) {
						parryOverhangFrames = 0;
						parryPushbackFrames = 0;
						parryPushback = false;
						parrySuccessFrames = 0;
						parrying = false;
						StartCoroutine(BackToReady());
						UnityRuntimeServices.Invoke(keyboardInterface, "EnableMouseLook", new object[0], typeof(MonoBehaviour));
						cursorGameObject.SetActive(false);
						// The stamina bar starts to hide only when stamina is at or above the
						// maximum; otherwise it stays shown.
						if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "stam"), UnityRuntimeServices.GetProperty(globalGameControls, "maxStamina")))) UnityRuntimeServices.Invoke(staminaGraphics, "StartDisappear", new object[0], typeof(MonoBehaviour));
						UnityRuntimeServices.Invoke(armSway, "Reset", new object[0], typeof(MonoBehaviour));
						UnityRuntimeServices.Invoke(armSway, "ResetPosition", new object[0], typeof(MonoBehaviour));
					}
				}
				// While Attack is held, the Block branch is skipped and only the incoming-parry
				// pushback counter advances.
				if (Input.GetButton("Attack")) {
					if (takeParryPushbackFrames > 0) {
						takeParryPushbackFrames++;
						if (takeParryPushbackFrames >= takeParryPushbackMaxFrames) {
							takeParryPushbackFrames = 0;
							takeParryPushback = false;
							// StopAllCoroutines stops every coroutine on this component, including
							// BackToReady, MoveTo or an iron-sights transition that is running.
							StopAllCoroutines();
						}
					}
				} else {
					if (Input.GetButton("Block") && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleParrying"))) {
						// Parry setup runs when Block is held and no parry is active. It also runs
						// when failsafeButtonPressed is set, meaning a button was already held in
						// sheathed state 0, so the held button still starts a parry after the
						// state changes.
						if (!parrying || failsafeButtonPressed) {
							parryOverhangFrames = 0;
							parrying = true;
							// Starting a parry cancels a charged swing and any charge in progress.
							// chargeBreak records that the charge was cut short.
							if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "swingCharged"))) {
								RuntimeServices.SetProperty(globalGameControls, "swingCharged", false);
							}
							if (charging) {
								charging = false;
								chargeBreak = true;
								ClearChargeDots();
							}
							UnityRuntimeServices.Invoke(keyboardInterface, "EnableOnlyKeyboardMovement", new object[0], typeof(MonoBehaviour));
							UnityEngine.Screen.showCursor = false;
							cursorGameObject.SetActive(true);
							if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleAttacks"))) UnityRuntimeServices.Invoke(staminaGraphics, "StartAppear", new object[0], typeof(MonoBehaviour));
							UnityRuntimeServices.Invoke(armSway, "Reset", new object[0], typeof(MonoBehaviour));
							UnityRuntimeServices.Invoke(armSway, "ResetPosition", new object[0], typeof(MonoBehaviour));
							if (failsafeButtonPressed) {
								failsafeButtonPressed = false;
							}
						}
						// A nonzero pushback counter means a parry pushback is playing. On its
						// first step the success window also starts at 1. While the pushback runs,
						// MeleeParry is not called.
						if (parryPushbackFrames > 0) {
							if (parryPushbackFrames == 1) {
								parrySuccessFrames = 1;
							}
							parryPushbackFrames++;
							if (parryPushbackFrames >= parryPushbackMaxFrames) {
								parryPushbackFrames = 0;
								parryPushback = false;
								StopAllCoroutines();
							}
						} else {
							MeleeParry();
						}
						// The success window lasts parrySuccessMaxFrames fixed steps and then
						// closes by returning to 0.
						if (parrySuccessFrames > 0) {
							parrySuccessFrames++;
							if (parrySuccessFrames >= parrySuccessMaxFrames) {
								parrySuccessFrames = 0;
							}
						}
					} else {
						// Block is not held: a live parry starts its overhang countdown, unless
						// the countdown is already running.
						if (parrying && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleParrying")) && parryOverhangFrames == 0) {
							parryOverhangFrames = 1;
						}
					}
					// On the Block press edge the setup repeats even if parrying is already true,
					// which restarts the overhang from 0.
					if (Input.GetButtonDown("Block") && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleParrying"))) {
						parryOverhangFrames = 0;
						parrying = true;
						if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "swingCharged"))) {
							RuntimeServices.SetProperty(globalGameControls, "swingCharged", false);
						}
						if (charging) {
							charging = false;
							chargeBreak = true;
							ClearChargeDots();
						}
						UnityRuntimeServices.Invoke(keyboardInterface, "EnableOnlyKeyboardMovement", new object[0], typeof(MonoBehaviour));
						UnityEngine.Screen.showCursor = false;
						cursorGameObject.SetActive(true);
						if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleAttacks"))) UnityRuntimeServices.Invoke(staminaGraphics, "StartAppear", new object[0], typeof(MonoBehaviour));
						UnityRuntimeServices.Invoke(armSway, "Reset", new object[0], typeof(MonoBehaviour));
						UnityRuntimeServices.Invoke(armSway, "ResetPosition", new object[0], typeof(MonoBehaviour));
					}
					// The release edge starts the overhang under the same guard as the held-button
					// check above, so the counter is never restarted while it is already counting.
					if (Input.GetButtonUp("Block") && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleParrying")) && parryOverhangFrames == 0) {
						parryOverhangFrames = 1;
					}
				}
				// An Attack press in manual mode starts targeting and cancels any pending parry
				// teardown by clearing the overhang counter.
				if (Input.GetButtonDown("Attack") && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleAttacks"))) {
					parryOverhangFrames = 0;
					targeting = true;
					UnityRuntimeServices.Invoke(keyboardInterface, "EnableOnlyKeyboardMovement", new object[0], typeof(MonoBehaviour));
					UnityEngine.Screen.showCursor = false;
					cursorGameObject.SetActive(true);
					UnityRuntimeServices.Invoke(staminaGraphics, "StartAppear", new object[0], typeof(MonoBehaviour));
					UnityRuntimeServices.Invoke(armSway, "Reset", new object[0], typeof(MonoBehaviour));
					UnityRuntimeServices.Invoke(armSway, "ResetPosition", new object[0], typeof(MonoBehaviour));
				}
			} else {
				// In state 0 only, the code records whether either button is held. The parry setup
				// above reads and clears this value.
				if (sheathed == 0) {
					if (Input.GetButton("Attack") || Input.GetButton("Block")) {
						failsafeButtonPressed = true;
					} else {
						failsafeButtonPressed = false;
					}
				}
			}
		}
		previousFrameTargeting = targeting;
	}
	
	/// <summary>
	/// Runs each rendered frame. It handles ranged input for sheathed -2 and -3, melee input for -1
	/// in the simple modes, and the simple-swing and simple-parry work that continues while attacks
	/// are gated off. It then refreshes stamina and turns the animator on or off.
	/// </summary>
	public virtual void Update() {
		if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "inGameControls")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "noAttack"))) {
			// In state -2, a Block press grabs an object when GetMaxGrabWeight is above 0.
			// Otherwise it fires an alt fireball if allowed, or starts the iron-sights transition.
			// Attack fires a normal shot.
			if (sheathed == -2) {
				if (Input.GetButtonDown("Block")) {
					if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.Invoke(characterData, "GetMaxGrabWeight", new object[0], typeof(MonoBehaviour)), 0))) {
						if (RuntimeServices.ToBool(UnityRuntimeServices.Invoke(characterData, "CanAltFireball", new object[0], typeof(MonoBehaviour)))) {
							UnityRuntimeServices.Invoke(magicShooter, "StartShot", new object[]{true}, typeof(MonoBehaviour));
						} else {
							StartCoroutine(GoToIronSights());
						}
					} else {
						UnityRuntimeServices.Invoke(magicShooter, "GrabObject", new object[0], typeof(MonoBehaviour));
					}
				} else {
					if (Input.GetButtonDown("Attack")) {
						UnityRuntimeServices.Invoke(magicShooter, "StartShot", new object[]{false}, typeof(MonoBehaviour));
					}
				}
			} else {
				// In state -3, Block starts the return to the -2 state, and Attack fires a normal
				// shot.
				if (sheathed == -3) {
					if (Input.GetButtonDown("Block")) {
						StartCoroutine(GoBackToHipfire());
					} else {
						if (Input.GetButtonDown("Attack")) {
							UnityRuntimeServices.Invoke(magicShooter, "StartShot", new object[]{false}, typeof(MonoBehaviour));
						}
					}
				}
			}
			if (sheathed == -1 && !justTookBlockBreaker) {
				if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleAttacks"))) {
					if (Input.GetButtonDown("Attack")) {
						// A simple swing starts only when no parry, swing, targeting or incoming
						// pushback is active. Any takingParry state is dropped first.
						if (!parrying && !swinging && !targeting && !takeParryPushback) {
							if (takingParry) {
								takingParry = false;
							}
							StartSimpleSwingAnimator();
							cursorGameObject.SetActive(true);
							UnityRuntimeServices.Invoke(armSway, "Reset", new object[0], typeof(MonoBehaviour));
							UnityRuntimeServices.Invoke(armSway, "ResetPosition", new object[0], typeof(MonoBehaviour));
							setCursorPosition();
						}
					} else {
						// No Attack press this frame: while targeting is true, a new Charge
						// coroutine is started on every such frame.
						if (targeting) {
							StartCoroutine(Charge());
						}
					}
					if (parrying) {
						setCursorPosition();
					}
				} else {
					RunAttack();
				}
				if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleParrying"))) {
					// This condition parses as Block pressed, or Attack released while Block is
					// held. Either one starts a simple parry, unless a swing or targeting is
					// active.
					if (Input.GetButtonDown("Block") || Input.GetButtonUp("Attack") && Input.GetButton("Block")) {
						if (!swinging && !targeting) {
							takeParryPushbackFrames = 0;
							takeParryPushback = false;
							if (takingParry) {
								takingParry = false;
							}
							StartSimpleParry();
							// waitingToBreakHint is true when entry 9 of the character's hintsSeen
							// is not yet set. WaitThenBreakHintParry is started right after it.
							waitingToBreakHint = !RuntimeServices.ToBool(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "hintsSeen", new object[]{9}));
							StartCoroutine(WaitThenBreakHintParry());
							cursorGameObject.SetActive(true);
							UnityRuntimeServices.Invoke(armSway, "Reset", new object[0], typeof(MonoBehaviour));
							UnityRuntimeServices.Invoke(armSway, "ResetPosition", new object[0], typeof(MonoBehaviour));
							setCursorPosition();
						}
					}
				}
			}
			if (justTookBlockBreaker) {
				if (Input.GetButtonUp("Attack") || Input.GetButtonUp("Block")) {
					justTookBlockBreaker = false;
				}
			}
			// The mouse position is stored every gated frame so that the next frame can compare
			// against it.
			previousMousePosition = ((Vector2)Input.mousePosition);
		} else {
			// With attacks gated off, a running simple swing still advances its timer and sweep
			// test. Otherwise, releasing Block ends a simple parry if nothing else is busy.
			if (simpleSwingInProgress) {
				if (swinging) {
					swingingFrameCounter += Time.deltaTime;
					SwingSweepTest();
				}
			} else {
				if (Input.GetButtonUp("Block") && parrying && !swinging && !targeting && !takeParryPushback && !takingParry) {
					StopSimpleParry();
					UnityRuntimeServices.Invoke(armSway, "Reset", new object[0], typeof(MonoBehaviour));
					UnityRuntimeServices.Invoke(armSway, "ResetPosition", new object[0], typeof(MonoBehaviour));
				}
			}
		}
		// RunAttack is called here only in simple attack mode, and inside the gate above only in
		// manual mode, so each Update calls it at most once.
		if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleAttacks")) && sheathed == -1) {
			RunAttack();
			// The swing timer counts down and clamps at 0, and at that point it clears both
			// side-swing flags. For example, 0.3 at a frame time of 0.016 lasts about 19 frames.
			if (!(lastSwingTimer <= 0)) {
				lastSwingTimer -= Time.deltaTime;
				if (!(lastSwingTimer > 0)) {
					lastSwingTimer = 0;
					justDidLeftSwing = false;
					justDidRightSwing = false;
				}
			}
		}
		if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "inGameControls"))) {
			if (!swinging) {
				// Stamina is refreshed on every in-game frame except while swinging.
				UnityRuntimeServices.Invoke(characterData, "UpdateStamina", new object[0], typeof(MonoBehaviour));
			}
			if (!simpleSwingInProgress && !holsterAndUnsheathing) {
				// The animator is turned off during parries, incoming parries, the ranged states
				// -2 and -3, state 12 and while moveToRunning. Unsheathing and sheathing are
				// cleared in the same step. None of this runs mid simple swing or during a
				// holster-and-unsheathe.
				if (parrying || takingParry || takeParryPushback || sheathed == -2 || sheathed == 12 || sheathed == -3 || moveToRunning) {
					SetAnimatorActive(false);
					unsheathing = false;
					sheathing = false;
				} else {
					SetAnimatorActive(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Sets runAttack after Run has been held at speed for runAttackChargeTime. It keeps runAttack
	/// true for a short grace period after Run is released or the speed drops.
	/// </summary>
	public virtual void RunAttack() {
		// A nonzero runTimer marks the timer as armed. It starts at one frame time only on a press
		// while it is 0, so holding Run without a fresh press does not arm it again.
		if (Input.GetButtonDown("Run") && runTimer == 0) {
			runTimer = 0 + Time.deltaTime;
			runOverhang = 0;
		}
		if (Input.GetButton("Run")) {
			// Speed is compared in squared form against 30% of maxForwardSpeed. For example, a max
			// of 10 needs a speed of at least 3, which is a sqrMagnitude of at least 9.
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(globalGameControls, "characterMotor"), "movement"), "velocity"), "sqrMagnitude"), Mathf.Pow(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(globalGameControls, "characterMotor"), "movement"), "maxForwardSpeed"), 0.3f)), 2f)))) {
				if (!(runTimer <= 0)) {
					// When the armed timer reaches the charge time, runAttack is set and the timer
					// returns to 0, which disarms it until the next press.
					if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", runTimer, UnityRuntimeServices.GetProperty(globalGameControls, "runAttackChargeTime")))) {
						runAttack = true;
						runTimer = 0;
					} else {
						runTimer += Time.deltaTime;
					}
				}
			} else {
				// Dropping below the speed threshold starts the grace counter for an existing
				// runAttack and disarms the timer.
				if (runAttack && runOverhang == 0) {
					runOverhang = 0 + Time.deltaTime;
				}
				runTimer = 0;
			}
		}
		if (Input.GetButtonUp("Run")) {
			if (runAttack && runOverhang == 0) {
				runOverhang = 0 + Time.deltaTime;
			}
			runTimer = 0;
		}
		// runAttack stays true until the grace counter passes runTimerOverhang. The counter
		// advances by the frame time on each frame.
		if (!(runOverhang <= 0)) {
			if (!(runOverhang <= runTimerOverhang)) {
				runOverhang = 0;
				runAttack = false;
			}
			runOverhang += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Pushes the arm toward its recoil pose and then rebounds it to the rest pose for the current
	/// aiming state.
	/// </summary>
	public virtual IEnumerator magicRecoil() {
		// currentAccuracy is the interpolation fraction between the rest and maximum recoil
		// angles. For example, 0.5 aims halfway between them.
		float recoil = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(magicShooter, "currentAccuracy"));
		ArmAngles recoilToMax = null;
		ArmAngles recoilFrom = null;
		ArmAngles recoilTo = null;
		if (sheathed == -2) {
			recoilToMax = anglesRangedHipfireRecoil;
			recoilFrom = anglesRangedHipfire;
		} else {
			recoilToMax = anglesRangedSightsRecoil;
			recoilFrom = anglesRangedSights;
		}
		recoilTo = InterpolatedAngles(recoilFrom, recoilToMax, recoil);
		rebounding = false;
		// In state 0 the coroutine exits before stopping other coroutines or moving the arm.
		if (sheathed == 0) {
			yield break;
		}
		// Every other coroutine on the component is stopped before the rebound. rebounding turns
		// true only after ReboundTo finishes.
		StopAllCoroutines();
		yield return StartCoroutine(ReboundTo(recoilTo, recoilFrom, (float)recoilSpeed));
		rebounding = true;
	}
	
	public virtual IEnumerator GoToIronSights() {
		object zoomFOV = UnityRuntimeServices.Invoke(characterData, "GetZoomFOV", new object[0], typeof(MonoBehaviour));
		// The current FOV is saved so that GoBackToHipfire can widen back to it.
		normalFOV = Camera.main.fieldOfView;
		UnityRuntimeServices.Invoke(globalGameControls, "SetMouseSensToAim", new object[0], typeof(MonoBehaviour));
		while (moveToRunning) {
			yield return new WaitForEndOfFrame();
		}
		// Arm travel time is 10 / ironSightsFOVSpeed, so a speed of 2 gives 5.
		StartCoroutine(MoveTo(anglesRangedSights, 10f/ironSightsFOVSpeed));
		// Both cameras narrow by ironSightsFOVSpeed per fixed step, and the last step may
		// overshoot. For example, going from 60 to 45 at a speed of 2 takes 8 steps and ends at
		// 44, which is then set to 45.
		while (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", Camera.main.fieldOfView, zoomFOV))) {
			yield return new WaitForFixedUpdate();
			Camera.main.fieldOfView = Camera.main.fieldOfView - ironSightsFOVSpeed;
			handsCam.fieldOfView = handsCam.fieldOfView - ironSightsFOVSpeed;
		}
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", Camera.main.fieldOfView, zoomFOV))) {
			Camera.main.fieldOfView = RuntimeServices.UnboxSingle(zoomFOV);
			handsCam.fieldOfView = RuntimeServices.UnboxSingle(zoomFOV);
		}
		while (moveToRunning) {
			yield return new WaitForEndOfFrame();
		}
		// The final angles and state -3 are applied only after any running MoveTo has finished.
		SetAngles(anglesRangedSights);
		sheathed = -3;
	}
	
	public virtual IEnumerator GoBackToHipfire() {
		UnityRuntimeServices.Invoke(characterData, "GetZoomFOV", new object[0], typeof(MonoBehaviour));
		UnityRuntimeServices.Invoke(globalGameControls, "SetMouseSensToNormal", new object[0], typeof(MonoBehaviour));
		while (moveToRunning) {
			yield return new WaitForEndOfFrame();
		}
		StartCoroutine(MoveTo(anglesRangedHipfire, 10f/ironSightsFOVSpeed));
		// This mirrors the zoom-in: both cameras widen per fixed step until they reach normalFOV,
		// then they are set to exactly that value.
		while (Camera.main.fieldOfView < normalFOV) {
			yield return new WaitForFixedUpdate();
			Camera.main.fieldOfView = Camera.main.fieldOfView + ironSightsFOVSpeed;
			handsCam.fieldOfView = handsCam.fieldOfView + ironSightsFOVSpeed;
		}
		if (!(Camera.main.fieldOfView < normalFOV)) {
			Camera.main.fieldOfView = normalFOV;
			handsCam.fieldOfView = normalFOV;
		}
		while (moveToRunning) {
			yield return new WaitForEndOfFrame();
		}
		SetAngles(anglesRangedHipfire);
		sheathed = -2;
	}
	
	public virtual void SetAnimatorActive(bool state) {
		animator.enabled = state;
	}
	
	/// <summary>
	/// Breaks a parry only when not swinging and in state -1. The justTookBlockBreaker flag then
	/// holds off melee input until a button is released.
	/// </summary>
	public virtual void TakeBlockBreaker() {
		if (!swinging && sheathed == -1) {
			if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleParrying"))) {
				parrying = false;
			} else {
				if (parrying) {
					StopSimpleParry();
				}
			}
			justTookBlockBreaker = true;
		}
	}
	
	/// <summary>
	/// Returns the attack and parry flags to idle. Animator triggers that could replay a stale
	/// action are reset.
	/// </summary>
	public virtual void ResetStates() {
		if (inventory) {
			UnityRuntimeServices.Invoke(inventory, "SetFireAndIceActiveAsNeeded", new object[0], typeof(MonoBehaviour));
		}
		justStoppedCharging = false;
		targeting = false;
		swinging = false;
		parrying = false;
		justTookBlockBreaker = false;
		takingParry = false;
		takeParryPushback = false;
		ssstagePrev = -1;
		if (animator) {
			// ChargeBreak is triggered only when no simple swing is in progress and the first
			// swing is not done.
			if (!simpleSwingInProgress && !firstSwingDone) {
				animator.SetTrigger("ChargeBreak");
			}
			// The Sheathe trigger is kept while a sheathe is in progress. This check runs before
			// sheathing is cleared at the end.
			if (!sheathing) {
				animator.ResetTrigger("Sheathe");
			}
			animator.ResetTrigger("StartChargeMace");
			animator.ResetTrigger("StartChargeAxe");
			animator.ResetTrigger("StartChargeLongsword");
			animator.SetBool("DontGoToReadyNow", false);
		}
		simpleSwingInProgress = false;
		runningStaticAnim = false;
		if (globalGameControls) {
			RuntimeServices.SetProperty(globalGameControls, "noAttack", false);
			// swinging was already set false above, so in simple attack mode all charged-swing
			// flags are always cleared here.
			if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleAttacks")) && !swinging) {
				RuntimeServices.SetProperty(globalGameControls, "swingCharged", false);
				RuntimeServices.SetProperty(globalGameControls, "mediumSwingCharged", false);
				RuntimeServices.SetProperty(globalGameControls, "whirlwindCharged", false);
				RuntimeServices.SetProperty(globalGameControls, "superlungeCharged", false);
				if (!charging) {
					chargeBreak = true;
				}
			}
		}
		clickedWhileSwinging = false;
		doConnectionSwing = false;
		sheathing = false;
		unsheathing = false;
	}
	
	public virtual void PlayAttackSound(bool noVoice) {
		AudioClip clip = null;
		if (!noVoice) {
			// Normal attack voices play when the HP fraction is above
			// desperateAttackSoundThreshold, and desperate ones play otherwise. The integer
			// Random.Range excludes its upper bound, so it picks an index from 0 to length - 1.
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "hP"), UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "maxHP")), UnityRuntimeServices.GetProperty(globalGameControls, "desperateAttackSoundThreshold")))) {
				object attackClip = RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "race"), "sounds"), "attack", new object[] {UnityEngine.Random.Range(0, RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "race"), "sounds"), "attack"), "length")))});
				clip = (AudioClip)RuntimeServices.Coerce(attackClip, typeof(AudioClip));
			} else {
				object despClip = RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "race"), "sounds"), "attackDesp", new object[] {UnityEngine.Random.Range(0, RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "race"), "sounds"), "attackDesp"), "length")))});
				clip = (AudioClip)RuntimeServices.Coerce(despClip, typeof(AudioClip));
			}
			UnityRuntimeServices.Invoke(keyboardInterface, "ResetHeavyBreathing", new object[0], typeof(MonoBehaviour));
			vocalsAudioSource.loop = false;
			// Stopping the source first cuts off any voice line already playing before the new one
			// starts.
			vocalsAudioSource.Stop();
			vocalsAudioSource.PlayOneShot(clip);
		}
		object swingClip = RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(globalGameControls, "sounds"), "swing", new object[] {UnityEngine.Random.Range(0, RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(globalGameControls, "sounds"), "swing"), "length")))});
		clip = (AudioClip)RuntimeServices.Coerce(swingClip, typeof(AudioClip));
		weaponAudioSource.Stop();
		// Each swing sound gets a random pitch between 0.9 and 1.1 so that repeated swings vary.
		weaponAudioSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
		weaponAudioSource.PlayOneShot(clip);
	}
	
	public virtual void PlayClangSound() {
		AudioClip clip = null;
		object clangClip = RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(globalGameControls, "sounds"), "clang", new object[] {UnityEngine.Random.Range(0, RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(globalGameControls, "sounds"), "clang"), "length")))});
		clip = (AudioClip)RuntimeServices.Coerce(clangClip, typeof(AudioClip));
		weaponAudioSource.Stop();
		// Clangs use a wider random pitch range, from 0.8 to 1.2.
		weaponAudioSource.pitch = UnityEngine.Random.Range(0.8f, 1.2f);
		weaponAudioSource.PlayOneShot(clip);
	}
}
