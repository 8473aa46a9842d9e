/*
 * Drives the melee arm: each frame MeleeAttack or MeleeParry reads the Block button and mouse
 * movement, moves between the swinging, targeting and parrying states, and hands off to
 * FollowMouse, which turns the mouse into a target ArmAngles pose and starts UpdateMoveTo toward
 * it. Poses are combined through Differences, MultiplyAngles and the two MakeRightAngles passes,
 * and keyed animations play through per-frame SetAngles calls. Hits come from rigidbody sweeps of
 * the active weapon collider and from timed raycasts, reported to EnemyColliderScript or
 * MoveTracing. StopAllCoroutines calls here also cancel any pose move in flight on this behaviour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class ArmMove : MonoBehaviour{

	/// <summary>
	/// Builds the parry pose from the mouse: each of the eight edge poses contributes its
	/// Differences from anglesMeleeParryMiddle, scaled by its amount times its own multiplier; the
	/// eight are summed per joint and subtracted from the middle pose. SetAmountsAll runs before
	/// any amount field is read.
	/// </summary>
	virtual public ArmAngles FindMousedAnglesMeleeParry (){

		SetAmountsAll ();
		ArmAngles anglesUpTicks=Differences( anglesMeleeParryMiddle, anglesMeleeParryTop);
		ArmAngles anglesUpRightTicks=Differences( anglesMeleeParryMiddle, anglesMeleeParryTopRight);
		ArmAngles anglesRightTicks=Differences( anglesMeleeParryMiddle, anglesMeleeParryRight);
		ArmAngles anglesDownRightTicks=Differences( anglesMeleeParryMiddle, anglesMeleeParryBottomRight);
		ArmAngles anglesDownTicks=Differences( anglesMeleeParryMiddle, anglesMeleeParryBottom);
		ArmAngles anglesDownLeftTicks=Differences( anglesMeleeParryMiddle, anglesMeleeParryBottomLeft);
		ArmAngles anglesLeftTicks=Differences( anglesMeleeParryMiddle, anglesMeleeParryLeft);
		ArmAngles anglesUpLeftTicks=Differences( anglesMeleeParryMiddle, anglesMeleeParryTopLeft);
		anglesUpTicks=MultiplyAngles ( anglesUpTicks, amountTop*parryTopAmountMultiplier);
		anglesUpRightTicks=MultiplyAngles ( anglesUpRightTicks, amountTopRight*parryTopRightAmountMultiplier);
		anglesRightTicks=MultiplyAngles ( anglesRightTicks, amountRight*parryRightAmountMultiplier);
		anglesDownRightTicks=MultiplyAngles ( anglesDownRightTicks, amountBottomRight*parryBottomRightAmountMultiplier);
		anglesDownTicks=MultiplyAngles ( anglesDownTicks, amountBottom*parryBottomAmountMultiplier);
		anglesDownLeftTicks=MultiplyAngles ( anglesDownLeftTicks, amountBottomLeft*parryBottomLeftAmountMultiplier);
		anglesLeftTicks=MultiplyAngles ( anglesLeftTicks, amountLeft*parryLeftAmountMultiplier);
		anglesUpLeftTicks=MultiplyAngles ( anglesUpLeftTicks, amountTopLeft*parryTopLeftAmountMultiplier);
		// Per-joint sum over all eight directions; a new direction has to be added to each of the
		// four sums.
		ArmAngles totaledAngles = new ArmAngles();
		totaledAngles.upperArm = (anglesUpTicks.upperArm)+(anglesUpRightTicks.upperArm)+(anglesRightTicks.upperArm)+
			(anglesDownRightTicks.upperArm)+(anglesDownTicks.upperArm)+
			(anglesDownLeftTicks.upperArm)+(anglesLeftTicks.upperArm)+(anglesUpLeftTicks.upperArm);
		totaledAngles.forearm = (anglesUpTicks.forearm)+(anglesUpRightTicks.forearm)+(anglesRightTicks.forearm)+
			(anglesDownRightTicks.forearm)+(anglesDownTicks.forearm)+
			(anglesDownLeftTicks.forearm)+(anglesLeftTicks.forearm)+(anglesUpLeftTicks.forearm);
		totaledAngles.hand = (anglesUpTicks.hand)+(anglesUpRightTicks.hand)+(anglesRightTicks.hand)+
			(anglesDownRightTicks.hand)+(anglesDownTicks.hand)+
			(anglesDownLeftTicks.hand)+(anglesLeftTicks.hand)+(anglesUpLeftTicks.hand);
		totaledAngles.weapon = (anglesUpTicks.weapon)+(anglesUpRightTicks.weapon)+(anglesRightTicks.weapon)+
			(anglesDownRightTicks.weapon)+(anglesDownTicks.weapon)+
			(anglesDownLeftTicks.weapon)+(anglesLeftTicks.weapon)+(anglesUpLeftTicks.weapon);
		
		ArmAngles changeAnglesTo2 = new ArmAngles();
		changeAnglesTo2.upperArm =anglesMeleeParryMiddle.upperArm-
			totaledAngles.upperArm;

		changeAnglesTo2.forearm =anglesMeleeParryMiddle.forearm-
			totaledAngles.forearm;
		changeAnglesTo2.hand =anglesMeleeParryMiddle.hand-
			totaledAngles.hand;

		changeAnglesTo2.weapon =anglesMeleeParryMiddle.weapon-
			totaledAngles.weapon;
		// Both correction passes run, MakeRightAngles before MakeRightAngles2, in the same order
		// as InterpolatedAngles.
		changeAnglesTo2 = MakeRightAngles(changeAnglesTo2);


		changeAnglesTo2 = MakeRightAngles2 (changeAnglesTo2);
		return changeAnglesTo2;
		
	}
	/// <summary>
	/// Blends two poses by subtracting the Differences of min and max, scaled by amount, from
	/// anglesMin; runAnimation passes a fraction from 0 up to just below 1.
	/// </summary>
	virtual public ArmAngles InterpolatedAngles(ArmAngles anglesMin, ArmAngles anglesMax, float amount){
		ArmAngles differenceAngles=Differences( anglesMin, anglesMax);
		differenceAngles=MultiplyAngles (differenceAngles, amount);

		ArmAngles changeAnglesTo2 = new ArmAngles();
		changeAnglesTo2.upperArm =anglesMin.upperArm-
			differenceAngles.upperArm;
		changeAnglesTo2.forearm =anglesMin.forearm-
			differenceAngles.forearm;
		changeAnglesTo2.hand =anglesMin.hand-
			differenceAngles.hand;
		changeAnglesTo2.weapon =anglesMin.weapon-
			differenceAngles.weapon;
		changeAnglesTo2 = MakeRightAngles(changeAnglesTo2);

		changeAnglesTo2 = MakeRightAngles2 (changeAnglesTo2);
		return changeAnglesTo2;
	}
	/// <summary>
	/// Negates each weapon sprite's x scale, so two calls restore the sprites; weaponFlipped is not
	/// touched here, so every caller flips that flag alongside.
	/// </summary>
	virtual public void FlipWeaponSprites(){
		for (int i=0; i<weaponSprites.Length; i++){
			var num=weaponSprites[i].transform.localScale.x * -1;
			var scaleX=weaponSprites[i].transform.localScale;
			scaleX.x=num;
			weaponSprites[i].transform.localScale=scaleX;
		}

	}
	/// <summary>
	/// Flips while the mouse is in the left third of the screen and back outside it; on a
	/// 1920-pixel screen the switch is at x 640. The flag check stops the scale toggling every
	/// frame.
	/// </summary>
	virtual public void FlipWeaponIfNeedBe(){
		if(Input.mousePosition.x<Screen.width / 3){
				if(weaponFlipped==false){
					FlipWeaponSprites();
					weaponFlipped=true;
				}
		}else if(weaponFlipped==true){
			FlipWeaponSprites();
			weaponFlipped=false;
		}
	}
	/// <summary>
	/// Both helpers flip only when the flag disagrees, so repeated calls change nothing.
	/// </summary>
	virtual public void FlipWeaponToRight(){
		if(weaponFlipped==false){
			FlipWeaponSprites();
			weaponFlipped=true;
		}
	}
	virtual public void FlipWeaponBackToNormal(){
		if(weaponFlipped==true){
			FlipWeaponSprites();
			weaponFlipped=false;
		}
	}

	/// <summary>
	/// Maps the melee slot type to weaponColliders index 0 to 3; any other type leaves the previous
	/// collider active.
	/// </summary>
	virtual public void SetActiveWeaponCollider(){
		if(inventory.meleeWeaponSlotType == WeaponTypes.longSword){
			activeWeaponColliderGO=weaponColliders[0];
		}else if(inventory.meleeWeaponSlotType == WeaponTypes.greatSword){
			activeWeaponColliderGO=weaponColliders[1];
		}else if(inventory.meleeWeaponSlotType == WeaponTypes.dagger){
			activeWeaponColliderGO=weaponColliders[2];
		}else if(inventory.meleeWeaponSlotType == WeaponTypes.rapier){
			activeWeaponColliderGO=weaponColliders[3];
		}
	}
	/// <summary>
	/// Proceeds only when swingingFrameCounter has just passed a multiple of sweepTestInterval,
	/// with a remainder below this frame's deltaTime, and never at counter zero; with interval 3,
	/// counter 6.01 and deltaTime 0.016 the remainder 0.01 lets it through.
	/// </summary>
	virtual public void SwingSweepTest(){
		//if we havent reached the sweep test time...
		if(Mathf.Repeat(swingingFrameCounter, sweepTestInterval) >= Time.deltaTime || swingingFrameCounter==0){
			return;
		}
		// The first sweep of a swing, after MeleeAttack zeroes sweepsThisSwing, records the
		// collider's current centre as the starting point.
		if(sweepsThisSwing==0){
			previousColliderPosition=activeWeaponColliderGO.collider.bounds.center;
		}
		
		// Sweeps the weapon rigidbody toward the recorded position over their distance; a hit
		// counts only when the struck object carries EnemyColliderScript.
		var pp = (previousColliderPosition - activeWeaponColliderGO.collider.bounds.center).normalized;
		var dist = (previousColliderPosition - activeWeaponColliderGO.collider.bounds.center).magnitude;
		if(activeWeaponColliderGO.rigidbody.SweepTest(pp, out sweepTestHit, dist)  ==true
		  && sweepTestHit.collider.gameObject.GetComponent<EnemyColliderScript>() != null){
			sweepTestHit.collider.gameObject.GetComponent<EnemyColliderScript>().Collide(sweepTestHit);
		}
		sweepsThisSwing++;

	}
	/// <summary>
	/// Sweeps along ed minus st for its length and reports every hit on layer 16 that has an
	/// EnemyColliderScript, not just the first; the red line stays drawn for one second.
	/// </summary>
	virtual public void SwingSweepTestFromTo(Vector3 st, Vector3 ed){
		var pp = ed - st;
		var dist = (ed - st).magnitude;
		Debug.DrawLine(activeWeaponColliderGO.collider.bounds.center, ed, Color.red, 1.0f, false);
		var sweepTestHits=activeWeaponColliderGO.rigidbody.SweepTestAll(pp, dist);
		for(int i=0; i<sweepTestHits.Length; i++){
			if(sweepTestHits[i].collider.gameObject.layer==16 && sweepTestHits[i].collider.gameObject.GetComponent<EnemyColliderScript>() != null){
				sweepTestHits[i].collider.gameObject.GetComponent<EnemyColliderScript>().Collide(sweepTestHits[i]);
			}
		}
	}
	virtual public void FollowMouse( int meleeRanged){
		// Step count for pose moves: (100 - meleeSpd) / 10, never below 1; meleeSpd 80 gives 2,
		// while 95 or more falls under 1 and becomes 1.
		meleeSpeed = (100-characterData.activeCharacter.meleeSpd)/10;
		if(meleeSpeed<1){
			meleeSpeed=1;
		}
		// A moving mouse re-aims in whichever state is active; a swing stops all this behaviour's
		// coroutines, moves in one step and then runs a sweep test.
		if(Input.mousePosition!=(Vector3)previousMousePosition){
			if(swinging){
				StopAllCoroutines();
				mousedAngles=FindMousedAnglesMelee();
				StopMoveTo();
				StartCoroutine(UpdateMoveTo(mousedAngles,1));
				SwingSweepTest();
			}else if(targeting){
				mousedAngles=FindMousedAnglesMeleeTarget();
				StopMoveTo();
				StartCoroutine(UpdateMoveTo(mousedAngles,meleeSpeed));
				FlipWeaponIfNeedBe();
				
			}else if(parrying){
				mousedAngles=FindMousedAnglesMeleeParry();
				StopMoveTo();
				StartCoroutine(UpdateMoveTo(mousedAngles,meleeSpeed));
			}
		}else{
			// With the mouse still, targeting and parrying keep re-aiming each call, except during
			// parry pushback, so StopMoveTo does not cut off the pushback's own MoveTo.
			if(targeting){
				mousedAngles=FindMousedAnglesMeleeTarget();
				StopMoveTo();
				StartCoroutine(UpdateMoveTo(mousedAngles,meleeSpeed));
			}else if(parrying && !parryPushback){
				mousedAngles=FindMousedAnglesMeleeParry();
				StopMoveTo();
				StartCoroutine(UpdateMoveTo(mousedAngles,meleeSpeed));
			}
		}
	}
	/// <summary>
	/// Pixel distance moved since previousMousePosition, which MeleeAttack compares with
	/// swingingThreshold.
	/// </summary>
	virtual public float MouseSpeed(){
		return Vector2.Distance(previousMousePosition, Input.mousePosition);
	}
	/// <summary>
	/// Per-frame swing state machine; trails show only during a swing, and stamina drains on every
	/// call while swinging.
	/// </summary>
	virtual public void MeleeAttack(){

		if(swinging == false){
			SetTrailRenderersEnabled(false);
		}else{
			characterData.DrainStamina();
			SetTrailRenderersEnabled(true);
		}
		mouseSpeed=MouseSpeed();

		
		// A swing starts only at full stamina, outside take-parry pushback, with Block held, a
		// flick of at least swingingThreshold pixels, and buttonUpBlock set, which needs Block
		// released since the last swing.
		if(characterData.activeCharacter.stam >= globalGameControls.maxStamina){
			if(takeParryPushback == false
			   && Input.GetButton("Block") == true
			   && mouseSpeed >= swingingThreshold
			   && buttonUpBlock==true){
				// The supercharged and charged states are latched into this swing so that its end
				// can consume them.
				if(characterData.stamSupercharged==true){
					superchargeSwing=true;
				}else{
					superchargeSwing=false;
				}
				if(GlobalGameControls.swingCharged==true){
					chargeSwing=true;
				}else{
					chargeSwing=false;
				}
				if(charging == true){
					charging = false;
					chargeBreak = true;
					ClearChargeDots();
				}
				// Per-swing reset: sweep count, active collider and counter; buttonUpBlock is
				// cleared so holding Block cannot chain a second swing.
				sweepsThisSwing=0;
				SetActiveWeaponCollider();
				StartCoroutine(cameraSway.SlashBob());
				PlayAttackSound(false);
				swinging = true;
				runTimer = 0;
				takingParry=false;
				targeting = false;
				
				swingingFrameCounter=0;
				characterData.DrainStamina();
				buttonUpBlock=false;
				cameraSway.SetRotation();
				takeParryReboundAngles=GetAngles();

			}
		}else{
			// Below full stamina an ongoing swing ends once its counter passes swingingFrames or
			// Block is released.
			if( swingingFrameCounter > swingingFrames
			   ||
				Input.GetButton("Block") == false){
				if(superchargeSwing){
					characterData.stamSupercharged=false;
					superchargeSwing=false;
				}
				if(chargeSwing){
					GlobalGameControls.swingCharged=false;
					chargeSwing=false;
				}
				swinging = false;
				targeting = true;
				if(Input.GetButton("Block") == false){
					swingingFrameCounter=swingingFrames+1;
					buttonUpBlock=true;
				}
			}
		}
		if(swinging){
			// The counter advances in fixed-step units: at deltaTime 0.033 and fixedDeltaTime 0.02
			// it gains 1.65 a frame, so swing length does not depend on frame rate.
			swingingFrameCounter += Time.deltaTime / Time.fixedDeltaTime;
		}
		// Releasing Block ends the swing whatever the stamina, and pushes the counter past
		// swingingFrames so later checks treat it as over.
		if(Input.GetButton("Block") == false){
			swingingFrameCounter=swingingFrames+1;
			if(superchargeSwing){
				characterData.stamSupercharged=false;
				superchargeSwing=false;
			}
			if(chargeSwing){
				GlobalGameControls.swingCharged=false;
				chargeSwing=false;
			}
			swinging = false;
			targeting = true;
			buttonUpBlock=true;
		}
		// A swing at full stamina still ends here once its counter passes swingingFrames.
		if(swinging){
			if(swingingFrameCounter>swingingFrames){
				if(superchargeSwing){
					characterData.stamSupercharged=false;
					superchargeSwing=false;
				}
				if(chargeSwing){
					GlobalGameControls.swingCharged=false;
					chargeSwing=false;
				}
				swinging = false;
				targeting = true;
				takingParry = false;
			}
		}

		FollowMouse(0);
	}
	virtual public void MeleeParry(){
		mouseSpeed=MouseSpeed();
		// Parrying lasts exactly as long as Block is held.
		parrying=Input.GetButton("Block");
		FollowMouse(0);
	}
	/// <summary>
	/// Texture choice: supercharged wins over charged, and either wins over the plain trail.
	/// </summary>
	virtual public void SetTrailRenderersEnabled(bool status){
		for (int i=0; i<points.Length; i++){
			points[i].renderer.enabled = status;
			if(GlobalGameControls.swingCharged==true || characterData.stamSupercharged==true){
				if(characterData.stamSupercharged==true){
					points[i].renderer.material.mainTexture=texRiposteTrail;
				}else{
					points[i].renderer.material.mainTexture=texChargedTrail;
				}
			}else{
				points[i].renderer.material.mainTexture=texTrail;
			}
		}
	}



	/// <summary>
	/// 1 targeting (charged texture while swingCharged), 2 attack, 3 parry, 4 parry success; other
	/// values keep the current texture. With simpleAttacks the renderer is only hidden.
	/// </summary>
	virtual public void setCursor(int cursor){
		if(globalGameControls.simpleAttacks==true){
			cursorGameObject.renderer.enabled=false;
		}else{
			cursorGameObject.renderer.enabled=true;
			switch(cursor){
				case 1: //Targeting
					if(GlobalGameControls.swingCharged==true){
						cursorGameObject.renderer.material.mainTexture=texCursorTargetCharged;
					}else{
						cursorGameObject.renderer.material.mainTexture=texCursorTarget;
					}
					break;
				case 2: //Attack
					cursorGameObject.renderer.material.mainTexture=texCursorAttack;
					break;
				case 3: //Parry
					cursorGameObject.renderer.material.mainTexture=texCursorParry;
					break;
				case 4: //Parry Success
					cursorGameObject.renderer.material.mainTexture=texCursorParrySuccess;
					break;
			}
		}
	}
	/// <summary>
	/// Picks the cursor in the order targeting, swinging, parrying, then lets pending
	/// parrySuccessFrames override all three.
	/// </summary>
	virtual public void setCursorPosition(){
		if(globalGameControls.simpleAttacks==false){
			if(targeting == true){
				setCursor(1);
			}else if(swinging==true){
				setCursor(2);
			}else if(parrying==true){
				setCursor(3);
			}
			if(parrySuccessFrames > 0){
				setCursor(4);
			}
			cursorGameObject.SetActive(true);
			if( (globalGameControls.simpleAttacks==true && parrying==false) ||  (globalGameControls.simpleParrying==true && targeting==false && swinging==false)){
				cursorGameObject.transform.localPosition = cursorGameObject.transform.parent.InverseTransformPoint(hUDCam.ScreenToWorldPoint(new Vector3((Screen.width / 2), (Screen.height / 2), 0)));
			}else{
				// The mouse position goes through the HUD camera into world space, then into the
				// cursor parent's local space.
				cursorGameObject.transform.localPosition = cursorGameObject.transform.parent.InverseTransformPoint(hUDCam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0)));
			}
		}else{
			setCursor(1);
		}
		// Depth is forced to 2 in the parent's space after either branch.
		var cursorPosition=cursorGameObject.transform.localPosition;
		cursorPosition.z=2;
		cursorGameObject.transform.localPosition=cursorPosition;
	}
		
	/// <summary>
	/// On a successful parry the bonus, clang and procs happen at once; the arm then returns to the
	/// middle parry pose over parryPushbackMaxFrames × parryPushbackWeakness − 1 steps, e.g. 10 ×
	/// 0.5 − 1 = 4, or bounces in simple parrying mode.
	/// </summary>
	virtual public void startParryPushback(){
		characterData.ParryBonus();
		parryPushback = true;
		parryPushbackFrames = 1;
		PlayClangSound();
		characterData.DoParryProcs();
		if(globalGameControls.simpleParrying==false){
			StartCoroutine(MoveTo(anglesMeleeParryMiddle, (parryPushbackMaxFrames*parryPushbackWeakness)-1));
		}else{
			StartCoroutine(SimpleParryBounce());
		}
	}
	/// <summary>
	/// Two moves in sequence, out then back; the pushback flags clear only after both finish.
	/// </summary>
	virtual public IEnumerator SimpleParryBounce(){
		yield return StartCoroutine(MoveTo(anglesSimpleParryPushback, simpleParryBounceStepsTo));
		yield return StartCoroutine(MoveTo(anglesSimpleParry, simpleParryBounceStepsBack));
		parryPushback = false;
		parryPushbackFrames = 0;
	}
	/// <summary>
	/// Our swing was parried: all coroutines stop, the counter is pushed past swingingFrames so
	/// MeleeAttack sees the swing as ended, and any charged or supercharged state is used up.
	/// </summary>
	virtual public void startTakeParryPushback(){
		StopAllCoroutines();
		swingingFrameCounter=swingingFrames+1;
		swinging=false;
		PlayClangSound();
		if(superchargeSwing){
			characterData.stamSupercharged=false;
			superchargeSwing=false;
		}
		if(chargeSwing){
			GlobalGameControls.swingCharged=false;
			chargeSwing=false;
		}
		if(globalGameControls.simpleAttacks==true){
			cursorGameObject.SetActive(false);
			whiteDotInMiddle.SetActive(true);
			runningStaticAnim=false;
			GlobalGameControls.noAttack=false;
		}
		SetTrailRenderersEnabled(false);
		cameraSway.StartShake();
		takeParryPushback = true;
		// Simple mode plays the take-parry animation through a 0.2 s crossfade; otherwise the arm
		// moves to anglesTakingParry in takeParryPushbackMaxFrames × takeParryPushbackWeakness − 1
		// steps.
		if(globalGameControls.simpleAttacks==true){
			isInMeleeReadyAnimation=true;
			dontBeDoingSimpleSwingAnymore=true;
			FlipWeaponBackToNormal();
			ResetStates();
			targeting=false;
			animator.CrossFade(currentTakeParryAnimName, 0.2f);
			StartCoroutine(WaitForCrossfade(0.2f));
			
		}else{
			takeParryPushback = true;
			takeParryPushbackFrames = 1;
			targeting = true;
			StopAllCoroutines();
			StartCoroutine(MoveTo(anglesTakingParry, takeParryPushbackMaxFrames*takeParryPushbackWeakness-1));
		}
	}
	
	/// <summary>
	/// Waits out the crossfade in frame time, clears the pushback and swing flags, then waits at
	/// most one more second for animator layer 0 to reach a state tagged idle; ResetStates runs
	/// again afterwards unless the player is parrying by then.
	/// </summary>
	virtual public IEnumerator WaitForCrossfade(float time){
		crossfading=true;
		cameraSway.BreakSSJerk();
		float t=0;
		while(t<time){
		    yield return new WaitForEndOfFrame();
			t+=Time.deltaTime;
		}
		crossfading=false;
		takeParryPushback = false;
		runningStaticAnim=false;
		isInMeleeReadyAnimation=true;
		simpleSwingInProgress=false;
		targeting=false;
		chargeBreak=true;
		ResetStates();
		t=0;
		while(t<1){
			if(animator.GetCurrentAnimatorStateInfo(0).IsTag("idle")){
				break;
			}
		    yield return new WaitForEndOfFrame();
			t+=Time.deltaTime;
		}
		if(parrying==true){
			yield break;
		}
		ResetStates();
	}
	/// <summary>
	/// Each keyframe gets runtime / animation.Length seconds, and the frame's index and fraction
	/// come from t; with runtime 0.6 and three keyframes, t 0.3 gives index 1 halfway to keyframe
	/// 2, and t 0.5 gives index 2 blending toward endAngles.
	/// </summary>
	virtual public IEnumerator runAnimation(ArmAngles startAngles, ArmAngles[] animation, ArmAngles endAngles, float runtime, AnimationCurve graph) {


		yield return StartCoroutine(MoveTo(startAngles, 1));
		float t = 0;
		int i=0;
		while(t<=runtime){
			var stepTime=runtime/animation.Length;
			var runtimeSoFar=t%stepTime;
			var percentDone= runtimeSoFar/stepTime;
			// Once t reaches runtime the index equals Length and no pose is set; the MoveTo to
			// endAngles below finishes the motion.
			i=(int)(t/stepTime);
			if(i<animation.Length){
				currentAnimationIndex=i;
				if(i+1<animation.Length){
					var anglesTween=InterpolatedAngles(animation[i], animation[i+1], percentDone);
					SetAngles(anglesTween);
				}else{
					var anglesTween=InterpolatedAngles(animation[i], endAngles, percentDone);
					SetAngles(anglesTween);
				}
			}
			yield return new WaitForEndOfFrame();
			t+=Time.deltaTime;
		}
		yield return new WaitForEndOfFrame();
		yield return StartCoroutine(MoveTo(endAngles, 1));

		// runningAnim clears and the lunge sound plays only after the final move completes.
		runningAnim=false;
		PlayLungeSound();
	}
	/// <summary>
	/// Same timing as runAnimation but with no end pose: the last keyframe's slot sets nothing, so
	/// the pose from the previous slot holds until runningAnim clears.
	/// </summary>
	virtual public IEnumerator runAnimationNoEnd(ArmAngles startAngles, ArmAngles[] animation, float runtime, AnimationCurve graph) {
		yield return StartCoroutine(MoveTo(startAngles, 1));
		float t = 0;
		int i=0;
		while(t<=runtime){
			var stepTime=runtime/animation.Length;
			var runtimeSoFar=t%stepTime;
			var percentDone= runtimeSoFar/stepTime;
			i=(int)(t/stepTime);
			if(i<animation.Length){
				currentAnimationIndex=i;
				if(i+1<animation.Length){
					var anglesTween=InterpolatedAngles(animation[i], animation[i+1], percentDone);
					SetAngles(anglesTween);
				}
			}
			yield return new WaitForEndOfFrame();
			t+=Time.deltaTime;
		}
		yield return new WaitForEndOfFrame();
		runningAnim=false;
	}
	/// <summary>
	/// Returns new keyframes and leaves the input unchanged: each is pulled, by smoothAmount,
	/// toward the per-axis midpoint of its neighbours. The first uses itself and the next, the last
	/// uses itself and the previous, a lone keyframe uses itself; LerpAngle wraps, so 350 and 10
	/// meet at 0.
	/// </summary>
	virtual public ArmAngles[] SmoothOutAnimation(ArmAngles[] animation, float smoothAmount) {
		ArmAngles[] smoothedAnim=new ArmAngles[animation.Length];
		for (int i=0; i<smoothedAnim.Length; i++){
			smoothedAnim[i]=new ArmAngles();
		}
		var iniAngs=Vector3.zero;
		var oldAngs=Vector3.zero;
		var newAngs=Vector3.zero;
		var nextAngs=Vector3.zero;
		
		ArmAngles oldArm=null;
		ArmAngles nextArm=null;
		for(var indexAH=0; indexAH<animation.Length; indexAH++){
			iniAngs=Vector3.zero;
			oldAngs=Vector3.zero;
			newAngs=Vector3.zero;
			nextAngs=Vector3.zero;
			if(indexAH-1 >= 0){
				if(indexAH+1 < animation.Length){
					oldArm=animation[indexAH-1];
					nextArm=animation[indexAH+1];
				}else{
					oldArm=animation[indexAH];
					nextArm=animation[indexAH-1];
				}
			}else{
				if(indexAH+1 < animation.Length){
					oldArm=animation[0];
					nextArm=animation[indexAH+1];
				}else{
					oldArm=animation[0];
					nextArm=animation[0];
				}
			}

			//upperArm


			oldAngs.x=Mathf.LerpAngle(oldArm.upperArm.x, nextArm.upperArm.x, 0.5f);
			oldAngs.y=Mathf.LerpAngle(oldArm.upperArm.y, nextArm.upperArm.y, 0.5f);
			oldAngs.z=Mathf.LerpAngle(oldArm.upperArm.z, nextArm.upperArm.z, 0.5f);
			
			newAngs.x=Mathf.LerpAngle(oldArm.forearm.x, nextArm.forearm.x, 0.5f);
			newAngs.y=Mathf.LerpAngle(oldArm.forearm.y, nextArm.forearm.y, 0.5f);
			newAngs.z=Mathf.LerpAngle(oldArm.forearm.z, nextArm.forearm.z, 0.5f);
			
			nextAngs.x=Mathf.LerpAngle(oldArm.hand.x, nextArm.hand.x, 0.5f);
			nextAngs.y=Mathf.LerpAngle(oldArm.hand.y, nextArm.hand.y, 0.5f);
			nextAngs.z=Mathf.LerpAngle(oldArm.hand.z, nextArm.hand.z, 0.5f);
			
			iniAngs.x=Mathf.LerpAngle(oldArm.weapon.x, nextArm.weapon.x, 0.5f);
			iniAngs.y=Mathf.LerpAngle(oldArm.weapon.y, nextArm.weapon.y, 0.5f);
			iniAngs.z=Mathf.LerpAngle(oldArm.weapon.z, nextArm.weapon.z, 0.5f);
			
			// oldAngs, newAngs, nextAngs and iniAngs hold the midpoints for upper arm, forearm,
			// hand and weapon; with neighbours 10 and 30, keyframe 40 and smoothAmount 0.5, the
			// midpoint 20 gives 30, and smoothAmount 0 copies the keyframe.
			smoothedAnim[indexAH].upperArm.x=Mathf.LerpAngle(animation[indexAH].upperArm.x, oldAngs.x, smoothAmount);
			smoothedAnim[indexAH].upperArm.y=Mathf.LerpAngle(animation[indexAH].upperArm.y, oldAngs.y, smoothAmount);
			smoothedAnim[indexAH].upperArm.z=Mathf.LerpAngle(animation[indexAH].upperArm.z, oldAngs.z, smoothAmount);
			
			
			smoothedAnim[indexAH].forearm.x=Mathf.LerpAngle(animation[indexAH].forearm.x, newAngs.x, smoothAmount);
			smoothedAnim[indexAH].forearm.y=Mathf.LerpAngle(animation[indexAH].forearm.y, newAngs.y, smoothAmount);
			smoothedAnim[indexAH].forearm.z=Mathf.LerpAngle(animation[indexAH].forearm.z, newAngs.z, smoothAmount);
			
			smoothedAnim[indexAH].hand.x=Mathf.LerpAngle(animation[indexAH].hand.x, nextAngs.x, smoothAmount);
			smoothedAnim[indexAH].hand.y=Mathf.LerpAngle(animation[indexAH].hand.y, nextAngs.y, smoothAmount);
			smoothedAnim[indexAH].hand.z=Mathf.LerpAngle(animation[indexAH].hand.z, nextAngs.z, smoothAmount);
			
			smoothedAnim[indexAH].weapon.x=Mathf.LerpAngle(animation[indexAH].weapon.x, iniAngs.x, smoothAmount);
			smoothedAnim[indexAH].weapon.y=Mathf.LerpAngle(animation[indexAH].weapon.y, iniAngs.y, smoothAmount);
			smoothedAnim[indexAH].weapon.z=Mathf.LerpAngle(animation[indexAH].weapon.z, iniAngs.z, smoothAmount);
			
		}

		return smoothedAnim;

	}
	/// <summary>
	/// The lunge sound plays here at the start and again from runAnimation after the move back to
	/// anglesMeleeReady.
	/// </summary>
	virtual public void runLungeAnim(float runtime){
		StartCoroutine(runAnimation(anglesMeleeReady, animationLunge, anglesMeleeReady, runtime, lungeAnimGraph));
		PlayLungeSound();
	}
	virtual public void runWhirlwindAnim(float runtime){

		StartCoroutine(runAnimation(anglesMeleeReady, animationWhirlwind, anglesMeleeReady, runtime, whirlwindAnimGraph));
		StartCoroutine(PlayWhirlwindSound());
	}
	virtual public bool GetSSInProgress(){
		return simpleSwingInProgress;
	}

	/// <summary>
	/// Extra stab reach during a lunge, only for rapier (40 units) and dagger (30). The window runs
	/// from 0.17 to 0.23 s, divided by the simple melee speed multiplier, so a multiplier of 2
	/// gives 0.085 to 0.115 s.
	/// </summary>
	virtual public IEnumerator StartLungeExtraColliderThing(){
		var dist=0.0f;
		if(inventory.meleeWeaponSlotType==WeaponTypes.rapier){
			dist=40;
		}else if(inventory.meleeWeaponSlotType==WeaponTypes.dagger){
			dist=30;
		}else{
			yield break;
		}
		var start=0.17f;
		var end=0.23f;
		var gO= stabExtraCollLong;
		var hit=new RaycastHit();
		start=start*(1/characterData.GetSimpleMeleeSpeedMulti());
		end=end*(1/characterData.GetSimpleMeleeSpeedMulti());
		float t=0;
		while(t<start){
		    yield return new WaitForEndOfFrame();
			t+=Time.deltaTime;
		}
		// After the wait the stab is dropped if the static animation has stopped or a take-parry
		// began meanwhile.
		if(runningStaticAnim==false){
			doingXCT=false;
			yield break;
		}
		if(takeParryPushback == true){
			doingXCT=false;
			yield break;
		}
		while(t<end){
			// Each frame of the window casts from stabExtraCollLong along the camera's forward
			// against mask 65536, bit 16, and every frame that hits calls DoTakeLungeStab again.
			if(Physics.Raycast(gO.transform.position, Camera.main.transform.forward, out hit , dist, 65536) &&  hit.collider.gameObject.GetComponent<EnemyColliderScript>() != null){
				hit.collider.gameObject.GetComponent<EnemyColliderScript>().DoTakeLungeStab(hit.point, -Camera.main.transform.forward);
			}
		    yield return new WaitForEndOfFrame();
			t+=Time.deltaTime;
		}
	}
	/// <summary>
	/// Like the lunge stab but cast from sdShiv along otherArmInst's forward against mask 4096, bit
	/// 12, hitting MoveTracing objects; other weapons keep a ray length of 0 instead of leaving
	/// early, and no take-parry check is made.
	/// </summary>
	virtual public IEnumerator DoExtraColliderThingForOthers(){
		hurtingOthers=true;
		var dist=0.0f;
		if(inventory.meleeWeaponSlotType==WeaponTypes.rapier){
			dist=40;
		}else if(inventory.meleeWeaponSlotType==WeaponTypes.dagger){
			dist=30;
		}
		var start=0.17f;
		var end=0.23f;
		var gO= sdShiv;
		var hit=new RaycastHit();
		start=start*(1/characterData.GetSimpleMeleeSpeedMulti());
		end=end*(1/characterData.GetSimpleMeleeSpeedMulti());
		float t=0;
		while(t<start){
		    yield return new WaitForEndOfFrame();
			t+=Time.deltaTime;
		}
		if(runningStaticAnim==false){
			doingXCT=false;
			yield break;
		}
		while(t<end){
			if(Physics.Raycast(gO.transform.position, otherArmInst.transform.forward, out hit , dist, 4096)){
				if(hit.collider.gameObject.GetComponent<MoveTracing>() != null){
					hit.collider.gameObject.GetComponent<MoveTracing>().HitBySlashMoveUsers();
				}
			}
			yield return new WaitForEndOfFrame();
			t+=Time.deltaTime;
		}
	}
}
