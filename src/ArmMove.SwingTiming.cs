/*
 * Answers the arm controller's per-weapon questions about simple swings: how long each phase
 * lasts, which animation arrays and curves to play, which mouse direction and frame windows apply,
 * and what starts and ends a swing. Nearly every lookup branches on inventory.meleeWeaponSlotType,
 * with shortsword and longsword usually sharing one set, and many also read the current swing
 * stage in ssstage. Timing is scaled by the character's speed multipliers and clamped.
 * StartDoingSwing and StopDoingSwing flip the shared swinging, targeting and trail state at the
 * two ends of the active part of a swing.
 */
using UnityEngine;

public partial class ArmMove : MonoBehaviour {
	
	/// <summary>
	/// Returns the weapon's init multiplier in x and its runtime multiplier in y, each scaled by (2
	/// - SSSpeedMulti). For example, a multiplier of 1.2 gives a factor of 0.8, so an x of 10
	/// becomes 8. A multiplier of 2 or more gives a factor of zero or less, and the clamps then
	/// hold the result at 1 and 0.2.
	/// </summary>
	public virtual Vector2 GetSSRuntimeMulti(){
		Vector2 output = new Vector2();
		if(inventory.meleeWeaponSlotType == ItemType.shortsword){
			output = new Vector2(sSRuntimeMultiShortswordInit, sSRuntimeMultiShortsword);
		}else if(inventory.meleeWeaponSlotType == ItemType.axe){
			output = new Vector2(sSRuntimeMultiAxeInit, sSRuntimeMultiAxe);
		}else if(inventory.meleeWeaponSlotType == ItemType.mace){
			output = new Vector2(sSRuntimeMultiMaceInit, sSRuntimeMultiMace);
		}else if(inventory.meleeWeaponSlotType == ItemType.longsword){
			output = new Vector2(sSRuntimeMultiLongswordInit, sSRuntimeMultiLongsword);
		}
		// x is truncated to an int before it is clamped to 1..500. For a weapon type outside the
		// four checked, output stays (0,0) and ends as (1, 0.2).
		output = new Vector2(Mathf.Clamp((int)(output.x * (1 - (characterData.GetSSSpeedMulti() - 1))), 1, 500),
							Mathf.Clamp(output.y * (1 - (characterData.GetSSSpeedMulti() - 1)), 0.2f, 12f));
		return output;
	}
	
	/// <summary>
	/// Ratio of the equipped weapon's standard swing time to the longsword's, so a longsword gives
	/// exactly 1.
	/// </summary>
	public virtual float GetSSRuntimeMultiForComparison(){
		return GetStandardSSRuntimeTotal(inventory.meleeWeaponSlotType) 
			/ GetStandardSSRuntimeTotal(ItemType.longsword);
	}
	
	/// <summary>
	/// Stages below 100 are the light swings (0 to 3); medium, hook, heavy and whirlwind stages are
	/// 200 or higher.
	/// </summary>
	public virtual bool GetIsLightSwing(){
		return ssstage < 100;
	}
	
	/// <summary>
	/// Seconds for a whole swing of type sst. Types below 200 use the light durations and the
	/// others the medium ones. Type 300 overrides these with heavy durations times
	/// heavySwingVirtualRuntimeMulti. An unrecognised weapon keeps the base of 1.
	/// </summary>
	public virtual float GetSSRuntimeSecondsTotal(int sst){
		float output = 1;
		// A negative sst means use the current simpleSwingType.
		if(sst < 0){ sst = simpleSwingType; }
		if(sst < 200){
			if(inventory.meleeWeaponSlotType == ItemType.shortsword || inventory.meleeWeaponSlotType == ItemType.longsword){
				output = 0.4666f;
			}else if(inventory.meleeWeaponSlotType == ItemType.axe){
				output = 0.7f;
			}else if(inventory.meleeWeaponSlotType == ItemType.mace){
				output = 0.9333f;
			}
		}else{
			if(inventory.meleeWeaponSlotType == ItemType.shortsword || inventory.meleeWeaponSlotType == ItemType.longsword){
				output = 1.55f;
			}else if(inventory.meleeWeaponSlotType == ItemType.axe){
				output = 2.25f;
			}else if(inventory.meleeWeaponSlotType == ItemType.mace){
				output = 2.3333f;
			}
			if(sst == 300){ //Heavy
				if(inventory.meleeWeaponSlotType == ItemType.shortsword || inventory.meleeWeaponSlotType == ItemType.longsword){
					output = 2;
				}else if(inventory.meleeWeaponSlotType == ItemType.axe){
					output = 2.4f;
				}else if(inventory.meleeWeaponSlotType == ItemType.mace){
					output = 2.8f;
				}
				output = output * globalGameControls.heavySwingVirtualRuntimeMulti;
			}
		}
		// The multiplier here is applied directly, unlike the (2 - multiplier) scaling used
		// elsewhere. Example: axe, type 300, heavy multi 1, melee speed multi 1.1 gives 2.4 * 1.1
		// = 2.64 seconds.
		output = output * characterData.GetSimpleMeleeSpeedMulti();
		return output;
	}
	
	/// <summary>
	/// Base swing time for a weapon type plus its charge animation time, with the charge part
	/// scaled by (2 - SSSpeedMulti) and clamped to 0.1..12. An unknown type gives 1 + 0.1 = 1.1,
	/// because the charge time stays 0 and is clamped up.
	/// </summary>
	public virtual float GetStandardSSRuntimeTotal(int itemType){
		float output = 1;
		if(itemType == ItemType.shortsword){
			output = globalGameControls.baseSwingSpeedShortsword;
		}if(itemType == ItemType.axe){
			output = globalGameControls.baseSwingSpeedAxe;
		}if(itemType == ItemType.mace){
			output = globalGameControls.baseSwingSpeedMace;
		}if(itemType == ItemType.longsword){
			output = globalGameControls.baseSwingSpeedLongsword;
		}
		//seconds
		float chargeTime = 0;
		if(itemType == ItemType.shortsword){
			chargeTime = globalGameControls.baseSwingChargeAnimationTimeShortsword;
		}if(itemType == ItemType.axe){
			chargeTime = globalGameControls.baseSwingChargeAnimationTimeAxe;
		}if(itemType == ItemType.mace){
			chargeTime = globalGameControls.baseSwingChargeAnimationTimeMace;
		}if(itemType == ItemType.longsword){
			chargeTime = globalGameControls.baseSwingChargeAnimationTimeLongsword;
		}
		// Example: charge 0.5 s with SSSpeedMulti 1.2 gives 0.5 * 0.8 = 0.4 s added to the base
		// time.
		output += Mathf.Clamp(chargeTime * (1 - (characterData.GetSSSpeedMulti() - 1)), 0.1f, 12f);
		return output;
	}
	
	/// <summary>
	/// Base swing time of the equipped weapon with the same speed scaling, but with no charge time
	/// added and clamped as a whole to 0.1..12.
	/// </summary>
	public virtual float GetSSMediumRuntime(){
		float output = 1;
		if(inventory.meleeWeaponSlotType == ItemType.shortsword){
			output = globalGameControls.baseSwingSpeedShortsword;
		}if(inventory.meleeWeaponSlotType == ItemType.axe){
			output = globalGameControls.baseSwingSpeedAxe;
		}if(inventory.meleeWeaponSlotType == ItemType.mace){
			output = globalGameControls.baseSwingSpeedMace;
		}if(inventory.meleeWeaponSlotType == ItemType.longsword){
			output = globalGameControls.baseSwingSpeedLongsword;
		}
		output = Mathf.Clamp(output * (1 - (characterData.GetSSSpeedMulti() - 1)), 0.1f, 12f);
		return output;
	}
	
	/// <summary>
	/// Maps a weapon type to its slot in the per-weapon arrays: shortsword 0, axe 1, mace 2,
	/// longsword 3. Any other type shares slot 0 with the shortsword.
	/// </summary>
	public virtual int ItemTypeToIndex(int type){
		return type == ItemType.shortsword ? 0 : (
			type == ItemType.axe ? 1 : (
				type == ItemType.mace ? 2 : (
					type == ItemType.longsword ? 3 : 0
				)
			)
		);
	}
	
	public virtual int GetWTIndex(){
		return ItemTypeToIndex(inventory.meleeWeaponSlotType);
	}
	
	/// <summary>
	/// Picks the mouse direction for the current stage. Stages 0 to 3, 200 to 202 and 250 use
	/// per-weapon arrays. Stages 204, 300 and 400 use single vectors. Stage 203 and any stage not
	/// listed get (0,0).
	/// </summary>
	public virtual Vector2 GetSimpleSwingMouseDirection(){
		var dir = new Vector2();
		switch(ssstage){
			case 0: dir = globalGameControls.sSRightMouseDirections[GetWTIndex()]; break;
			case 1: dir = globalGameControls.sSLeftMouseDirections[GetWTIndex()]; break;
			case 2: dir = globalGameControls.sSStage2MouseDirections[GetWTIndex()]; break;
			case 3: dir = globalGameControls.sSStage3MouseDirections[GetWTIndex()]; break;
			case 250: dir = globalGameControls.sSHookMouseDirections[GetWTIndex()]; break;
			case 200: dir = globalGameControls.sSMediumMouseDirections[GetWTIndex()]; break;
			case 201: dir = globalGameControls.sSMediumRightMouseDirections[GetWTIndex()]; break;
			case 202: dir = globalGameControls.sSMediumLeftMouseDirections[GetWTIndex()]; break;
			case 203: dir = new Vector2(0, 0); break;
			case 204: dir = globalGameControls.sSHookMouseDirection; break;
			case 300: dir = globalGameControls.sSHeavyMouseDirection; break;
			case 400: dir = globalGameControls.whirlwindMouseDirection; break;
		}
		return dir;
	}
	
	public virtual ArmAngles[] GetMediumChargeAnim(){
		var itemType = (int)inventory.meleeWeaponSlotType;
		// A type of -10 is remapped to 16 before the checks below.
		if(itemType == -10){ itemType = 16; }
		if(itemType == ItemType.shortsword || itemType == ItemType.longsword){
			return animationSimpleSwingMCharge;
		}else if(itemType == ItemType.axe){
			return animationSimpleSwingMChargeAxe;
		}else if(itemType == ItemType.mace){
			return animationSimpleSwingMChargeMace;
		}
		// Null for any weapon other than the four handled, so callers must check for it.
		return null;
	}
	
	public virtual AnimationCurve GetMediumChargeAnimGraph(){
		if(inventory.meleeWeaponSlotType == ItemType.shortsword || inventory.meleeWeaponSlotType == ItemType.longsword){
			return simpleSwingMChargeAnimGraph;
		}else if(inventory.meleeWeaponSlotType == ItemType.axe){
			return simpleSwingMChargeAxeAnimGraph;
		}else if(inventory.meleeWeaponSlotType == ItemType.mace){
			return simpleSwingMChargeMaceAnimGraph;
		}
		return null;
	}
	
	public virtual float GetMediumChargeAnimTime(){
		float chargeTime = 1;
		if(inventory.meleeWeaponSlotType == ItemType.shortsword){
			chargeTime = globalGameControls.baseSwingChargeAnimationTimeShortsword;
		}if(inventory.meleeWeaponSlotType == ItemType.axe){
			chargeTime = globalGameControls.baseSwingChargeAnimationTimeAxe;
		}if(inventory.meleeWeaponSlotType == ItemType.mace){
			chargeTime = globalGameControls.baseSwingChargeAnimationTimeMace;
		}if(inventory.meleeWeaponSlotType == ItemType.longsword){
			chargeTime = globalGameControls.baseSwingChargeAnimationTimeLongsword;
		}
		float output = Mathf.Clamp(chargeTime * (1 - (characterData.GetSSSpeedMulti() - 1)), 0.1f, 12f);
		return output;
	}
	
	public virtual ArmAngles[] GetAnimMediumSwing(){
		if(inventory.meleeWeaponSlotType == ItemType.shortsword || inventory.meleeWeaponSlotType == ItemType.longsword){
			return animationSimpleSwingM;
		}else if(inventory.meleeWeaponSlotType == ItemType.axe){
			return animationSimpleSwingMAxe;
		}else if(inventory.meleeWeaponSlotType == ItemType.mace){
			return animationSimpleSwingMMace;
		}
		return null;
	}
	
	/// <summary>
	/// For the axe, swing A plays the axe's B animation. GetSwingAAnimGraph uses the matching axe B
	/// curve, and the B getters cross over the same way.
	/// </summary>
	public virtual ArmAngles[] GetAnimSwingA(){
		if(inventory.meleeWeaponSlotType == ItemType.shortsword || inventory.meleeWeaponSlotType == ItemType.longsword){
			return animationSimpleSwingA;
		}else if(inventory.meleeWeaponSlotType == ItemType.axe){
			return animationSimpleSwingBAxe;
		}else if(inventory.meleeWeaponSlotType == ItemType.mace){
			return animationSimpleSwingAMace;
		}
		return null;
	}
	
	public virtual ArmAngles[] GetAnimSwingB(){
		if(inventory.meleeWeaponSlotType == ItemType.shortsword || inventory.meleeWeaponSlotType == ItemType.longsword){
			return animationSimpleSwingB;
		}else if(inventory.meleeWeaponSlotType == ItemType.axe){
			return animationSimpleSwingAAxe;
		}else if(inventory.meleeWeaponSlotType == ItemType.mace){
			return animationSimpleSwingBMace;
		}
		return null;
	}
	
	public virtual AnimationCurve GetSwingAAnimGraph(){
		if(inventory.meleeWeaponSlotType == ItemType.shortsword || inventory.meleeWeaponSlotType == ItemType.longsword){
			return simpleSwingAAnimGraph;
		}else if(inventory.meleeWeaponSlotType == ItemType.axe){
			return simpleSwingBAxeAnimGraph;
		}else if(inventory.meleeWeaponSlotType == ItemType.mace){
			return simpleSwingAMaceAnimGraph;
		}
		return null;
	}
	
	/// <summary>
	/// For shortsword and longsword this returns the same A curve as GetSwingAAnimGraph.
	/// </summary>
	public virtual AnimationCurve GetSwingBAnimGraph(){
		if(inventory.meleeWeaponSlotType == ItemType.shortsword || inventory.meleeWeaponSlotType == ItemType.longsword){
			return simpleSwingAAnimGraph;
		}else if(inventory.meleeWeaponSlotType == ItemType.axe){
			return simpleSwingAAxeAnimGraph;
		}else if(inventory.meleeWeaponSlotType == ItemType.mace){
			return simpleSwingBMaceAnimGraph;
		}
		return null;
	}
	
	public virtual AnimationCurve GetGraphMediumSwing(){
		if(inventory.meleeWeaponSlotType == ItemType.shortsword || inventory.meleeWeaponSlotType == ItemType.longsword){
			return simpleSwingMAnimGraph;
		}else if(inventory.meleeWeaponSlotType == ItemType.axe){
			return simpleSwingMAxeAnimGraph;
		}else if(inventory.meleeWeaponSlotType == ItemType.mace){
			return simpleSwingMMaceAnimGraph;
		}
		return null;
	}
	
	/// <summary>
	/// sSType 0 to 3 selects the A, B, M and H arrays at the weapon's index; any other value gives
	/// 0.
	/// </summary>
	public virtual int GetSwingEndFrame(int sSType){
		return (sSType == 0 ? swingEndFrameA[(int)GetWTIndex()] : (
			sSType == 1 ? swingEndFrameB[(int)GetWTIndex()] : (
				sSType == 2 ? swingEndFrameM[(int)GetWTIndex()] : (
					sSType == 3 ? swingEndFrameH[(int)GetWTIndex()] : 0
				)
			)
		));
	}
	
	public virtual int GetSwingStartFrame(int sSType){
		return (sSType == 0 ? swingStartFrameA[(int)GetWTIndex()] : (
			sSType == 1 ? swingStartFrameB[(int)GetWTIndex()] : (
				sSType == 2 ? swingStartFrameM[(int)GetWTIndex()] : (
					sSType == 3 ? swingStartFrameH[(int)GetWTIndex()] : 0
				)
			)
		));
	}
	
	/// <summary>
	/// Unlike the frame and end-time getters, the medium and heavy entries here are keyed by 200
	/// and 300 rather than 2 and 3, so callers must pass the matching code.
	/// </summary>
	public virtual float GetSwingStartTime(int sSType){
		return (sSType == 0 ? swingStartTimeA[(int)GetWTIndex()] : (
			sSType == 1 ? swingStartTimeB[(int)GetWTIndex()] : (
				sSType == 200 ? swingStartTimeM[(int)GetWTIndex()] : (
					sSType == 300 ? swingStartTimeH[(int)GetWTIndex()] : 0
				)
			)
		));
	}
	
	public virtual float GetSwingEndTime(int sSType){					
		return (sSType == 0 ? swingEndTimeA[(int)GetWTIndex()] : (
			sSType == 1 ? swingEndTimeB[(int)GetWTIndex()] : (
				sSType == 2 ? swingEndTimeM[(int)GetWTIndex()] : (
					sSType == 3 ? swingEndTimeH[(int)GetWTIndex()] : 0
				)
			)
		));	
	}
	
	/// <summary>
	/// Count for the swinging-for-a-bit window: 3 for shortsword, axe and longsword, 6 for mace, 0
	/// otherwise.
	/// </summary>
	public virtual int GetSwingingForAbit(){
		if(inventory.meleeWeaponSlotType == ItemType.shortsword || inventory.meleeWeaponSlotType == ItemType.axe || inventory.meleeWeaponSlotType == ItemType.longsword){
			return 3;
		}
		if(inventory.meleeWeaponSlotType == ItemType.mace){
			return 6;
		}
		return 0;
	}
	
	/// <summary>
	/// Every one of the four weapons gets 0.5 seconds; other types get 0.
	/// </summary>
	public virtual float GetSwingingForAbitInSeconds(){
		if(inventory.meleeWeaponSlotType == ItemType.shortsword || inventory.meleeWeaponSlotType == ItemType.longsword){
			return 0.5f;
		}
		if(inventory.meleeWeaponSlotType == ItemType.axe){
			return 0.500f;
		}
		if(inventory.meleeWeaponSlotType == ItemType.mace){
			return 0.500f;
		}
		return 0;
	}
	
	/// <summary>
	/// Does nothing once dontBeDoingSimpleSwingAnymore is set. For light stages,
	/// flipWeaponForThisSwing[weapon].y[ssstage] decides the flip, so ssstage must be a valid index
	/// there. For other stages, only 202 flips the weapon to the right. Both paths then start the
	/// camera jerk for the stage.
	/// </summary>
	public virtual void DoCameraJerk(){
		if(dontBeDoingSimpleSwingAnymore) return;
		if(ssstage < 200){
			if(flipWeaponForThisSwing[(int)GetWTIndex()].y[ssstage]){
				FlipWeaponToRight();
			}else{
				FlipWeaponBackToNormal();
			}
			StartCoroutine(cameraSway.SSJerkAll(1,ssstage));
		}else{
			if(ssstage == 202){ FlipWeaponToRight(); }else{ FlipWeaponBackToNormal(); }
			StartCoroutine(cameraSway.SSJerkAll(1,ssstage));
		}
	}
	
	/// <summary>
	/// Begins the active part of a swing: clears targeting and the sweep count, marks swinging,
	/// arms the weapon collider and restarts the frame counter.
	/// </summary>
	public virtual void StartDoingSwing(){
		targeting = false;
		sweepsThisSwing = 0;
		swinging = true;
		// Stages 203 and 401 run without trails.
		if(ssstage != 203 && ssstage != 401){ SetTrailRenderersEnabled(true); }
		SetActiveWeaponCollider();
		swingingFrameCounter = 0;
		if(ssstage < 200){
			// Light swings pass true to PlayAttackSound only for the shortsword. Stage 401 plays
			// the lunge sound, and 400 starts the whirlwind sound and camera effect.
			if(inventory.meleeWeaponSlotType != ItemType.shortsword){
				PlayAttackSound(false);
			}else{
				PlayAttackSound(true);
			}
		}else if(ssstage == 401){
			PlayLungeSound();
		}else if(ssstage == 400){
			StartCoroutine(PlayWhirlwindSound());
			cameraSway.StartWhirlwindFX();
		}else{
			PlayAttackSound(false);
		}
	}
	
	/// <summary>
	/// Reverses StartDoingSwing: restores the fire and ice state, unflips the weapon, turns
	/// targeting back on and hides the trails.
	/// </summary>
	public virtual void StopDoingSwing(){
		inventory.SetFireAndIceActiveAsNeeded();
		FlipWeaponBackToNormal();
		swinging = false;
		targeting = true;
		SetTrailRenderersEnabled(false);
		swingingFrameCounter = swingingFrames + 1; //to prevent second swing overlapping
	}
	
	/// <summary>
	/// Runs after a swing. Holding Block goes straight into a parry. Otherwise, when in-game
	/// controls are active and attacks are allowed, a coroutine charges another swing if the button
	/// is down.
	/// </summary>
	public virtual void ParryOrSwingAfterSwingIfPressingButton(){
		if(Input.GetButton("Block")){
			// Clears any pending parry pushback and received-parry state so the new parry starts
			// clean.
			takeParryPushbackFrames = 0;
			takeParryPushback = false;
			if(takingParry){
				takingParry = false;
			}
			StartSimpleParry();
			// The hint wait is set only while hint 9 is still unseen for the active character.
			waitingToBreakHint = !characterData.activeCharacter.hintsSeen[9];
			StartCoroutine(WaitThenBreakHintParry());
			cursorGameObject.SetActive(true);
			armSway.Reset();
			armSway.ResetPosition();
			setCursorPosition();
		}else if(GlobalGameControls.inGameControls && !GlobalGameControls.noAttack){
			StartCoroutine(ChargeSwingAgainIfButtonDown());
		}
	}
	
	/// <summary>
	/// Sets the field and the animator's DoConnectionSwing flag together so the two stay in step.
	/// </summary>
	public virtual void SetDoingConnectionSwing(bool state){
		doingConnectionSwing = state;
		animator.SetBool("DoConnectionSwing", state);
	}
	
	/// <summary>
	/// True only when the arm is in the melee ready animation and is not charged, charging or
	/// swinging.
	/// </summary>
	public virtual bool ShouldNMEsStopParrying(){
		return !isInChargedState && !isInChargeAnimation && !swinging 
		&& isInMeleeReadyAnimation;
	}
	
	/// <summary>
	/// Ignored while taking a parry or while sheathing or unsheathing; otherwise the animator start
	/// runs as a coroutine.
	/// </summary>
	public virtual void StartSimpleSwingAnimator(){
		if(takingParry) return;
		if(sheathing || unsheathing) return;
		StartCoroutine(StartSSAnimatActual());
	}
}
