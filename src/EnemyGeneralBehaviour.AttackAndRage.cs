/*
 * Runs an enemy's offensive side. GroupAggro passes the player's position to nearby idle enemies
 * that pass line-of-sight or same-room checks. Attack picks a ranged shot, a block-breaker or a
 * left or right swing from the enemy's flags, then drives either Mecanim parameters or a
 * frame-rate-scaled legacy animation whose hit or shot lands on a set frame through FireOnCue or
 * SimpleMeleeOnCue. Rage raises rageLevel and with it the attack-speed or damage multipliers and
 * the effects, and ResetRage undoes them. A parry at maximum rage leads to Disarm, which drops and
 * launches a copy of the weapon. Charging has two steps: StartCharging winds up and then runs, and
 * CollideWithWall ends the run with a knockback and a stun. Most methods share flags such as
 * attacking, charging, stunned, armedLeft and armedRight.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class EnemyGeneralBehaviour : MonoBehaviour {
	
	/// <summary>
	/// Scans colliders within nMECallRadius for other enemies whose aggro is still 0 and whose
	/// collider isn't a head. Each one that qualifies gets the player's position and is queued, and
	/// every queued enemy then starts StartAggroNoGroup.
	/// </summary>
	public virtual void GroupAggro () {
		
		List<EnemyGeneralBehaviour> nMEs = new List<EnemyGeneralBehaviour>();
		Collider[] hitColliders = Physics.OverlapSphere(transform.position,globalGameControls.nMECallRadius, nmesLayerMask);
		EnemyColliderScript sphereHit = null;
		Vector3 dir = Vector3.zero;
		RaycastHit hit = new RaycastHit();
		
		for(int i=0;i<hitColliders.Length;i++) {
			if (hitColliders[i].GetComponent(typeof(EnemyColliderScript))) {
				sphereHit = hitColliders[i].GetComponent(typeof(EnemyColliderScript)) as EnemyColliderScript;
				
				if (sphereHit.enemyGeneralBehaviour != this && sphereHit.enemyGeneralBehaviour.instance.aggro == 0 && !sphereHit.head) {
					dir = (hitColliders[i].transform.position - transform.position).normalized;
					// The ray counts only if the first collider it hits on
					// playersNonPlayersLayerMask is the candidate itself, so anything standing
					// between the two enemies blocks the call.
					if (Physics.Raycast(transform.position, dir, out hit, globalGameControls.nMECallRadius, playersNonPlayersLayerMask)) {
						if (hit.collider == hitColliders[i]) {
							// The second ray starts at the player and aims at the candidate, so a
							// candidate is also required to have a clear line to the player.
							dir = (hitColliders[i].transform.position - player.transform.position).normalized;
							if (Physics.Raycast(player.transform.position, dir, out hit, globalGameControls.nMECallRadius, playersNonPlayersLayerMask)) {
						
								if (hit.collider == hitColliders[i] && !sphereHit.enemyGeneralBehaviour.noGroupAggro) {
									sphereHit.enemyGeneralBehaviour.GivePlayerLocation();
									nMEs.Add(sphereHit.enemyGeneralBehaviour);
								}
							}
							else if (isMage || isSentry) { //if no LOS to player , mages always enrage nmes around them anyways, and sentries need to have targeted points across the map
								// waypointArea here belongs to the calling enemy, not to the
								// candidate.
								if (waypointArea >= 0 && !sphereHit.enemyGeneralBehaviour.noGroupAggro) {
									sphereHit.enemyGeneralBehaviour.GivePlayerLocation();
									nMEs.Add(sphereHit.enemyGeneralBehaviour);
								}
							}
						}
					}
					else if (sphereHit.enemyGeneralBehaviour.isMage) {
						if (worldFunctions.IsInSameRoom(sphereHit.transform.position, transform.position)) {
							print(sphereHit.enemyGeneralBehaviour.gameObject.name + " IS IN SAME ROOM");
							sphereHit.enemyGeneralBehaviour.GivePlayerLocation();
							nMEs.Add(sphereHit.enemyGeneralBehaviour);
						} else {
							print(sphereHit.enemyGeneralBehaviour.gameObject.name + " is NOT in same room");
						}
					}
				}
			}
		}
		// The coroutines run on this behaviour, not on the candidates. An enemy with several
		// non-head colliders can be in the list more than once, and each entry starts its own
		// coroutine.
		for (int j=0; j<nMEs.Count; j++) {
			StartCoroutine(nMEs[j].StartAggroNoGroup());
		}
		
	}
	
	/// <summary>
	/// Takes a snapshot of the position. Later player movement is not picked up until the next
	/// call.
	/// </summary>
	public virtual void GivePlayerLocation () {
		lastKnownPlayerPosition = player.transform.position;		
	}

	/// <summary>
	/// Spawns shotPrefab at the muzzle and gives it a one-entry DmgData. For example, baseDmg 10
	/// and a spell multiplier of 1.5 give 15 damage, and a critMultiplier of 2 turns that into 30
	/// on a crit.
	/// </summary>
	public virtual void Fire (Vector3 target) {
		GameObject shot = null;
	    shot = Instantiate(instance.enemyType.shotPrefab, muzzleTransform.position, Quaternion.identity) as GameObject;
	    NMEProjectilePayload shotPayload = shot.GetComponent(typeof(NMEProjectilePayload)) as NMEProjectilePayload;	
	    
	    DmgData dmgData = new DmgData();
	    dmgData.dmg = new float[1];
	    dmgData.dmg[0] = instance.baseDmg * GetExtraDmgMulti();
	    dmgData.crit = new bool[1];
	    
	    dmgData.type = new int[1];
	    dmgData.type[0] = instance.enemyType.rngdDmgTyp;
	    
	    // Random.Range(0f,1f) is compared with critChance, so a critChance of 0.25 crits about one
	    // shot in four. A crit also sets crit[0].
	    if (Random.Range(0f,1.0f) < instance.critChance) { 
	    	dmgData.crit[0] = true;
			dmgData.dmg[0] = dmgData.dmg[0] * instance.enemyType.critMultiplier; 
	    }
		    
	    shotPayload.dmgData = dmgData;
	    
		Vector3 direction = ( target - muzzleTransform.position ).normalized;
	    // The speed comes from instance.attackTime. The direction has unit length, so an
	    // attackTime of 12 launches the shot at 12 units per second toward the target.
	    shot.rigidbody.velocity = direction * instance.attackTime; 

	}
	
	/// <summary>
	/// Checks at the end of each frame and fires only when anim.currentFrame exactly equals frame.
	/// rngdTarget is the position Attack captured when the shot began, not where the player is at
	/// fire time.
	/// </summary>
	public virtual IEnumerator FireOnCue(int frame) {
		while (anim.currentFrame != frame) {
			yield return new WaitForEndOfFrame();
		}
		Fire(rngdTarget);
	}

	/// <summary>
	/// Keeps the animator's shotCharge float and the orc combat behaviour's wand charge in step.
	/// </summary>
	public virtual void UpdateWandCharge (float amount) {
		animat.SetFloat("shotCharge", amount);
		orcCombatBehaviour.UpdateWandCharge(amount);
	}



	/// <summary>
	/// Does nothing while a windup, a stun or a run is already under way. The block collider is on
	/// for the whole baseAttackTime windup, and after that the damage collider takes over for the
	/// run.
	/// </summary>
	public virtual IEnumerator StartCharging() {
		if (!chargingCharge && !stunned && !charging) {
			PlaySoundAttack();
	    	chargingCharge = true;
	    	blockCollider.enabled = true;
	    	animat.SetTrigger("StartCharge");
	    	yield return new WaitForSeconds(instance.enemyType.baseAttackTime);
			//after windup is over
			gameObject.layer = 2;
	    	chargingCharge = false;
	    	animat.SetTrigger("StartRun");
	    	dmgCollider.enabled = true;
	    	(dmgCollider.gameObject.GetComponent(typeof(ChargerDmgColliderScript)) as ChargerDmgColliderScript).didDmgToPlayer = false;
	    	// The run direction is fixed at the end of the windup, so the charge goes straight
	    	// along the facing at that moment.
	    	currentMoveInDir = transform.forward;
	    	charging = true;
	    	// Counts runs since the last wall hit, because CollideWithWall sets it back to 0.
	    	chargeFailsafeCounter++;
	    	posBefore = transform.position;
	    	
		}
	}

	/// <summary>
	/// Ends a run. It turns off both charge colliders, moves to the stun layer, plays the collide
	/// animation, knocks the enemy back and keeps it stunned for chargerStunTime before turning it
	/// to face the player.
	/// </summary>
	public virtual IEnumerator CollideWithWall() {
		SpawnSoundTakeParry();
		chargeFailsafeCounter = 0;
		characterData.DoScreenShake();
		
		gameObject.layer = 13; //stun
		charging = false;
		dmgCollider.enabled = false;
		blockCollider.enabled = false;
		animat.SetTrigger("DoCollide");
		stunnedParticles.SetActive(true);
		
		// The source point is one step ahead along the run direction. A knockback away from that
		// point therefore pushes the enemy back the way it came.
		StartCoroutine(directedKnockback(wallCollideKnockBackStrength,wallCollideKnockbackDistance,transform.position + currentMoveInDir));
		stunned = true;
		// StartCharging refuses to start while stunned is true, so no new charge can begin during
		// this wait.
		yield return new WaitForSeconds(globalGameControls.chargerStunTime);
		stunned = false;
		stunnedParticles.SetActive(false);
		animat.SetTrigger("StopStun");
		LookAt(player.transform);
	}

	/// <summary>
	/// Turns parameter into a speed by interpolating between speedA and speedB, turns that speed
	/// into a clip length, and returns where that length falls between lengthA and lengthB, scaled
	/// by the threshold span. With Attack's arguments (speeds 0.01L and 10L, thresholds 0.01 and
	/// 10), lengthA is 100 and lengthB is 0.1. A parameter of 1 then gives a speed of 1.0L and a
	/// length of 1, which maps to about 0.991 × 9.99, or roughly 9.9. Lerp and InverseLerp clamp,
	/// so parameters outside the thresholds saturate.
	/// </summary>
	public virtual float SpeedToLength (float parameter, float clipLength, float speedA, float speedB, float thresholdA, float thresholdB) {
		float lengthA = clipLength / speedA; //length if anim were speedA
		float lengthB = clipLength / speedB; //length if anim were speedB
		float hitweight = (parameter - thresholdA) / (thresholdB-thresholdA); //distance between parameter and thresholds
		
		float actualSpeed = Mathf.Lerp(speedA,speedB,hitweight);
		float actualLength = clipLength / actualSpeed; //length it will take to get where it's going
		return Mathf.InverseLerp(lengthA,lengthB,actualLength) * (thresholdB-thresholdA);

	}	
	
	
	/// <summary>
	/// Works in the opposite direction to SpeedToLength. The weight is parameter divided by the
	/// span, with no thresholdA offset, and the result has thresholdA added back. With the same
	/// arguments as in Attack, 9.9 gives a weight of 0.991, a length of about 1, a speed of L and a
	/// speed weight of 0.0991, so 0.0991 × 9.99 + 0.01 comes back to 1.0.
	/// </summary>
	public virtual float LengthToSpeed (float parameter, float clipLength, float speedA, float speedB, float thresholdA, float thresholdB) {
		float lengthA = clipLength / speedA; //length if anim were speedA
		float lengthB = clipLength / speedB; //length if anim were speedB
		float hitweight = parameter / (thresholdB-thresholdA); //distance between parameter and thresholds
		
		float actualLength = Mathf.Lerp(lengthA,lengthB,hitweight);
		float actualSpeed = clipLength / actualLength; //speed it's rn going
		float speedweight = Mathf.InverseLerp(speedA, speedB,actualSpeed); // distance
		return speedweight * (thresholdB-thresholdA) + thresholdA;
	}
	
	/// <summary>
	/// Only stores the timer. The attacking flag is not cleared here.
	/// </summary>
	public virtual void SetNotAttackingAfterSeconds (float seconds) {
		setNotAttackingTimer = seconds;
	}
	
	
	/// <summary>
	/// Only one timer can run at a time, because fLATimerRunning guards it. Skulls and blobs never
	/// get one. The look-at lasts forceLookAtForThisMuchOfAttackTime of atkTime, so 0.5 of a
	/// 2-second attack forces it for 1 second, and it stops early once attacking turns false.
	/// </summary>
	public virtual IEnumerator StartForceLookAtTimer (float atkTime) {
		if (fLATimerRunning) yield break;
		if (isSkull) yield break;
		if (isBlob) yield break;
		fLATimerRunning = true;
		attackForceLookAtTime = forceLookAtForThisMuchOfAttackTime * atkTime;
		SetForceLookAtPlayer(true);
		float t = 0;
		while (t < attackForceLookAtTime && attacking) {
			yield return new WaitForEndOfFrame();
			t+= Time.deltaTime;
		}
		SetForceLookAtPlayer(false);
		fLATimerRunning = false;
	}	
	

	/// <summary>
	/// Starts one attack, with the branch chosen by the enemy's type flags. Mages may switch to a
	/// spellcast instead. The melee paths either set Mecanim parameters scaled through
	/// SpeedToLength or rescale a legacy one-shot animation so that it lasts the attack time.
	/// </summary>
	public virtual void Attack () {
		if (GlobalGameControls.mainMenuFunctions.restartingFromDeath) return;
		if (isMage) {
			// For a mage, a pending block-breaker becomes a spellcast and the normal attack is
			// skipped. The spellcast count is only refilled if the player is in sight.
			if (nextIsBlockBreaker) {
				if (PlayerInSight()) attacksUntilSpellcast = GetAttacksUntilSpellcast();
				StartCoroutine(StartSpellcast());
				return;
			} else {
				attacksUntilSpellcast--;
			}
		}
	
		// Orcs that aren't sentries, zombies and arm swingers with a waypoint area skip the attack
		// completely when the player can't be reached. This happens before attacking is set.
		if ((isOrc && !isSentry) || isZombie || mechanimArmSwinger) if (waypointArea >= 0 && !PlayerReachable()) return;
		
		MaybeTellArmStop();
		StartCoroutine(StartARAMTimer());
		float atkTime;
		StopSidestep();
		if(lungesWhenAttacking) StartCoroutine(LungeStep());
		// This must be true before the look-at timers start below, because their loops end as soon
		// as attacking is false.
		attacking = true;
		
		
		bool swingSloMo = false;
		if (isOrc || isZombie || mechanimArmSwinger) {
			// Orc-style shooters only start the shot animation and the charge effects here.
			// Nothing in this branch fires a projectile.
			if (instance.enemyType.shooter) {
				animat.SetTrigger("StartShot");
				orcCombatBehaviour.MechanimStartShot(); //for wand orb charging FX
				rangedFX.StartChargedShot();
			} else {
				if (nextIsBlockBreaker) {
					swingSloMo = true;
					if (useMechanim) {
						atkTime = instance.blockBreakerTime;
						SetNotAttackingAfterSeconds(atkTime);
						StartCoroutine(StartForceLookAtTimer(atkTime));
						
						// The first argument is atkTime divided by the animation's own length,
						// times the attack-speed multiplier. With blockBreakerTime 2, an animation
						// length of 1 and a multiplier of 1 it is 2, which SpeedToLength maps to
						// about 9.95.
						actualAnimParam = SpeedToLength( atkTime/blockBreakerAnimationAttackTime * GetAttackSpeedMulti() , blockBreakerAnimationAttackTime , 0.01f * blockBreakerAnimationAttackTime , 10 * blockBreakerAnimationAttackTime , 0.01f , 10);

						

						animat.SetFloat("attackSpeedMulti", actualAnimParam);
						animat.SetTrigger("BlockBreaker");
					} else {
						print("nextIsBlockBreaker == true , but also isOrc || isZombie || mechanimArmSwinger and not useMechanim LOL?");
					}
					
				} else {
					float biasLeft = 0.5f;
					// The side either alternates or is a 50/50 roll. Having only one armed hand
					// overrides either choice. If neither hand is armed, the second check runs
					// last and the swing is to the right.
					if (alternatingLeftRight) {
						swingingLeft = !swungLeftLastTime;
					} else {
						swingingLeft = Random.value < biasLeft;
					}
					if (!armedRight) swingingLeft = true;
					if (!armedLeft) swingingLeft = false;
					swungLeftLastTime = swingingLeft;
					
					if (useMechanim) {
						atkTime = instance.attackTime;
						SetNotAttackingAfterSeconds(atkTime);

						StartCoroutine(StartForceLookAtTimer(atkTime));
						
						actualAnimParam = SpeedToLength( atkTime/animationAttackTime * GetAttackSpeedMulti() , animationAttackTime , 0.01f * animationAttackTime , 10 * animationAttackTime , 0.01f , 10);

						
	
						animat.SetFloat("attackSpeedMulti", actualAnimParam);
						animat.SetBool("swingingLeft", swingingLeft);
						animat.SetTrigger("Attack");
		
					}
					// Arm swingers get a speed ratio of animationAttackTime / atkTime times the
					// multiplier clamped to 0.001–2.6. For example, 1 / 2 × 1 gives 0.5.
					if (mechanimArmSwinger) {
						atkTime = instance.attackTime;
						orcCombatBehaviour.MechanimSwing(swingingLeft , animationAttackTime/ atkTime * Mathf.Clamp(GetAttackSpeedMulti() , 0.001f , 2.6f ) , attackSpeedSupermulti / 1.5f);
					} else {
						// Other orcs and zombies stop orcCombatBehaviour's coroutines and then
						// choose the side again using orcLeftSwingRate, or 0.5 for zombies. This
						// replaces the earlier choice, but swungLeftLastTime still holds the
						// earlier one.
						orcCombatBehaviour.StopAllCoroutines();
						biasLeft = globalGameControls.orcLeftSwingRate;
						if (isZombie) biasLeft = 0.5f;
						// If the Mecanim branch already started a look-at timer, this call returns
						// at once because fLATimerRunning is still set.
						StartCoroutine(StartForceLookAtTimer(instance.attackTime * GetAttackSpeedMulti()));
						swingingLeft = Random.value < biasLeft;
						if (!swingingLeft) orcCombatBehaviour.RandomizedRightSwing();
						else orcCombatBehaviour.RandomizedLeftSwing();
					}
				}
			}
		} else {
			if (instance.enemyType.shooter) {
				if (useMechanim) animat.SetTrigger("Attack");
				else anim.SetPlayOneShot("attack","idle");
				
				// The target is fixed now, lowered by targetingDisplacement, and the shot goes off
				// later when the legacy animation reaches rngdFireFrame. FireOnCue watches anim
				// even when the trigger went to animat.
				rngdTarget = player.transform.position;
				rngdTarget.y -= targetingDisplacement;
				StartCoroutine(FireOnCue(instance.enemyType.rngdFireFrame));
			} else  {
				int thisATKTime;
				if (!isBlob) {
					// Enemies whose type can't block-break always take the normal swing, even when
					// nextIsBlockBreaker is set.
					if (instance.enemyType.blockBreaker && nextIsBlockBreaker) {
						if (nextIsBlockBreaker) {
							swingSloMo = true;
							if (useMechanim) {
								atkTime = instance.blockBreakerTime;
								SetNotAttackingAfterSeconds(atkTime);
								// In this branch the look-at timer gets only half of the
								// block-breaker time.
								StartCoroutine(StartForceLookAtTimer(atkTime*0.5f));
								
								actualAnimParam = SpeedToLength( atkTime/blockBreakerAnimationAttackTime * GetAttackSpeedMulti() , blockBreakerAnimationAttackTime , 0.01f * blockBreakerAnimationAttackTime , 10 * blockBreakerAnimationAttackTime , 0.01f , 10);
			
								
			
								animat.SetFloat("attackSpeedMulti", actualAnimParam);
								animat.SetTrigger("BlockBreaker");

							} else {
								anim.SetPlayOneShot("blockBreaker","idle");
								PlaySoundAttackSpecial();
								atkTime = instance.blockBreakerTime;
								// The frame rate is the clip's frames divided by the attack time,
								// rounded, so the one-shot lasts about atkTime. For example, 12
								// frames over 0.5 s gives 24 fps.
								thisATKTime = (int)Mathf.Round(anim.activeAnimation.frames / atkTime);
								changeAnimSetFPS(thisATKTime);
								
								// The blow lands when the animation reaches blockBreakerFrame.
								StartCoroutine(SimpleMeleeOnCue(instance.enemyType.blockBreakerFrame));
							}
						
						}
					} else {
						if (useMechanim) {
							atkTime = instance.attackTime;
							SetNotAttackingAfterSeconds(atkTime);
							StartCoroutine(StartForceLookAtTimer(atkTime));
							
							actualAnimParam = SpeedToLength( atkTime/animationAttackTime * GetAttackSpeedMulti() , animationAttackTime , 0.01f * animationAttackTime , 10 * animationAttackTime , 0.01f , 10);
		
							
		
							animat.SetFloat("attackSpeedMulti", actualAnimParam);
							animat.SetTrigger("Attack");
			
						} else {
							anim.SetPlayOneShot("attack","idle");
							atkTime = instance.attackTime;
							thisATKTime = (int)Mathf.Round(anim.activeAnimation.frames / atkTime);
							changeAnimSetFPS(thisATKTime);
							
							// Normal legacy melee uses rngdFireFrame as its hit frame.
							StartCoroutine(SimpleMeleeOnCue(instance.enemyType.rngdFireFrame));
						}
					}
				} else {
					// Blobs get no look-at timer.
					if (useMechanim) {
						atkTime = instance.attackTime;
						SetNotAttackingAfterSeconds(atkTime);
						
						actualAnimParam = SpeedToLength( atkTime/animationAttackTime * GetAttackSpeedMulti() , animationAttackTime , 0.01f * animationAttackTime , 10 * animationAttackTime , 0.01f , 10);
		
						
		
						animat.SetFloat("attackSpeedMulti", actualAnimParam);
						animat.SetTrigger("Attack");
					} else {
						anim.SetPlayOneShot("attack","idle");
					}
					// These steps run after both blob branches, so even a Mecanim blob rescales
					// the legacy animation and lands its hit through SimpleMeleeOnCue.
					atkTime = instance.attackTime;
					thisATKTime = (int)Mathf.Round(anim.activeAnimation.frames / atkTime);
					changeAnimSetFPS(thisATKTime);

					StartCoroutine(SimpleMeleeOnCue(instance.enemyType.rngdFireFrame));
				}
			}
		}
		// Only legacy-animated enemies get the timed attack sound here.
		if (!useMechanim) StartCoroutine(AttackSoundOnCue());
		MaybeTellArmStop();
	}


	/// <summary>
	/// Returns only spellDamageMulti. dmgRageMulti, which Rage raises, is not part of this value.
	/// </summary>
	public virtual float GetExtraDmgMulti () {
		return spellDamageMulti;
	}
	
	/// <summary>
	/// Multiplies four factors together. For example, rage 1.2 × speed 1 × spell 1 × super 1 gives
	/// 1.2.
	/// </summary>
	public virtual float GetAttackSpeedMulti () {
		return attackSpeedRageMulti * instance.speedMultiplier * spellAttackSpeedMulti * attackSpeedSupermulti;
	}
	
	/// <summary>
	/// While enraged, attack-speed ragers get 1 − decrease × level, clamped to 0.4–1. With 0.15 per
	/// level, level 3 gives 0.55 and level 5 clamps to 0.4. In every other case the result is
	/// spellAttackSpeedMulti, which the rage case ignores.
	/// </summary>
	public virtual float GetRageAttackIntervalMulti () {
		if (rageLevel != 0) {
			if (canAttackSpeedRage) return Mathf.Clamp(1 - (aSRIntervalMultiDecreasePerLevel * rageLevel),0.4f,1f);
			else return spellAttackSpeedMulti;
		}else return spellAttackSpeedMulti;

	}
	
	/// <summary>
	/// There is no cap here. With mSRMultiPerLevel 0.1, level 3 gives 1.3.
	/// </summary>
	public virtual float GetMoveSpeedRageMulti () {
		if (canMoveSpeedRage) {
			return 1 + mSRMultiPerLevel * rageLevel;
		}else return 1;
	}
	
	public virtual IEnumerator DoRageUpSound () {
		// Pitch rises with rage level, so level 1 gives 0.8 and level 3 gives 1.0. It goes back to
		// 1 after the clip's length.
		vocalsAudioSource.pitch = 0.7f + (rageLevel*0.1f);
		vocalsAudioSource.PlayOneShot(globalGameControls.sounds.rageUp);
		yield return new WaitForSeconds(globalGameControls.sounds.rageUp.length);
		vocalsAudioSource.pitch = 1;
	}
	
	
	/// <summary>
	/// Returns true only on the call that brings rageLevel to maxRageLevel. It returns false and
	/// changes nothing while disengaged or already at maximum. For example, with maxRageLevel 3 and
	/// aSRAmountPerLevel 0.2, the first two calls raise attackSpeedRageMulti to 1.4, and the third
	/// call returns true without raising it further.
	/// </summary>
	public virtual bool Rage () {
		if (disengaged) {
			return false;
		} else if (rageLevel == maxRageLevel) return false;
		else {
			GameObject particleFX = null;
			rageLevel++;
			
			// Reaching the maximum takes this branch, so the last level adds neither the
			// attack-speed nor the damage increment.
			if (rageLevel >= maxRageLevel) {
				rageLevel = maxRageLevel;
				if (canAttackSpeedRage) {
					for(int i=0;i<aSRFX.Length;i++) {
						(aSRFX[i].GetComponent(typeof(SetParticleAmount)) as SetParticleAmount).DoMaxIntensity();
					}
					globalGameControls.DoKingsSpeech(ConversationKingsSpeechType.RageA);
					globalGameControls.DoKingsSpeech(ConversationKingsSpeechType.RageB);
					if (isBoss) magicAudio.Play();
				}
				particleFX = Instantiate(globalGameControls.nMEExtraParticlePrefabs[1],transform.position,transform.rotation) as GameObject;
				particleFX.transform.parent = transform;
				return true;
			} else {
				// Below the maximum, the first level switches the attack-speed effects on and
				// later levels make them more intense.
				if (canAttackSpeedRage) {
					attackSpeedRageMulti = attackSpeedRageMulti + aSRAmountPerLevel;
					if (rageLevel == 1) {
						for(int i=0;i<aSRFX.Length;i++) {
							aSRFX[i].SetActive(true);
						}
					}else {
						for(int i=0;i<aSRFX.Length;i++) {
							(aSRFX[i].GetComponent(typeof(SetParticleAmount)) as SetParticleAmount).Increase();
						}
						
					}
					particleFX = Instantiate(globalGameControls.nMEExtraParticlePrefabs[0],transform.position,transform.rotation) as GameObject;
					particleFX.transform.parent = transform;
					StartCoroutine(DoRageUpSound());
					globalGameControls.DoKingsSpeech(ConversationKingsSpeechType.RageUp);
				}
				if (canDmgRage) {
					dmgRageMulti = dmgRageMulti + dRAmountPerLevel;
				}
				return false;
			}
		}
		
	}	
	
	
	/// <summary>
	/// Puts rage back to level 0 with both multipliers at 1. It resets and hides every effect and
	/// stops magicAudio whether or not this enemy is a boss.
	/// </summary>
	public virtual void ResetRage () {
		rageLevel = 0;
		attackSpeedRageMulti = 1;
		dmgRageMulti = 1;
		for(int i=0;i<aSRFX.Length;i++) {
			(aSRFX[i].GetComponent(typeof(SetParticleAmount)) as SetParticleAmount).Reset();
			aSRFX[i].SetActive(false);
		}
		magicAudio.Stop();
	}
	
	/// <summary>
	/// A disarm happens only when this parry is the one that brings rage to its maximum.
	/// </summary>
	public virtual void TakeParryRage(Vector3 pos, bool left) {
    	if (Rage()) StartCoroutine(Disarm(left));
	}

	/// <summary>
	/// Disarms on every parry while rage is already at its maximum.
	/// </summary>
	public virtual void TakeParryDisarm(Vector3 pos, bool left) {
    	if (rageLevel == maxRageLevel) StartCoroutine(Disarm(left));
	}

	

	/// <summary>
	/// Ignores Rage's result, so reaching maximum rage by hitting never disarms.
	/// </summary>
	public virtual void HitRage() {
    	Rage();
	}
	
	public virtual void TakeHitRage() {
    	Rage();
	}
	
	/// <summary>
	/// Both checks run in order. When both flags are set and this parry reaches maximum rage, the
	/// second check also sees the maximum level, so Disarm starts twice.
	/// </summary>
	public virtual void TakeParryProcs(Vector3 pos , bool left) {
    	if (isTakeParryRager) TakeParryRage(pos , left);
    	if (canBeDisarmedWhenEnraged) TakeParryDisarm(pos , left);
	}
	
	public virtual void ParryProcs(Vector3 pos) {
	}
	
	public virtual void HitProcs(Vector3 pos) {
	}



	/// <summary>
	/// Clears the chosen hand and spawns a visual weapon copy near that hand. It plays its swingup
	/// animation, then launches a physics copy away from the player and toward a landing spot, and
	/// finally destroys the visual copy. plyrInSight is read once at the start, before the wait.
	/// </summary>
	public virtual IEnumerator Disarm (bool left) {
		bool disarmedHandR = armedRight;
		bool disarmedHandL = armedLeft;
		int disarmedWeapon = instance.weaponID;
		
		if (left) armedLeft = false;
		else armedRight = false;
		bool plyrInSight = false;
		if (PlayerInSight()) plyrInSight = true;
		Vector3 dmSpot = transform.position;
		GameObject dmPfb;
		Vector3 landingSpot;
		if (left) {
			// Only the x offset of the hand relative to dmr moves the drop spot.
			dmSpot.x = dmSpot.x + leftHand.position.x - dmr.transform.position.x;
		} else {
			dmSpot.x = dmSpot.x + rightHand.position.x - dmr.transform.position.x;
		}
		// The height offset always uses leftHand, halved, for either hand.
		dmSpot.y = dmSpot.y + (leftHand.position.y - dmr.transform.position.y)/2;
		RaycastHit hit;
		float weaponDropRange = Random.Range(globalGameControls.nmeWeaponDropRangeMinMax.x, globalGameControls.nmeWeaponDropRangeMinMax.y);
		// distBeforeDrop is measured from the enemy's position, not from the drop spot. With a
		// range of 2 and ground 0.5 away, the landing spot is 1.5 below dmSpot plus the drop
		// script's offset.
		if (Physics.Raycast(dmSpot,-transform.up,out hit,weaponDropRange,geometryLayerMask)) { //weapon held in air, drop down
			float distBeforeDrop = Mathf.Abs(Vector3.Distance(transform.position , hit.point));
			float heightToDrop = weaponDropRange - distBeforeDrop;
			landingSpot = dmSpot;
			landingSpot.y = landingSpot.y - heightToDrop;
			landingSpot.y = landingSpot.y + (weaponDrop.GetComponent(typeof(WeaponDropScript))as WeaponDropScript).offset;
			dmSpot.y = dmSpot.y + 0.2f;

		} else {
			// When no ground is found within the range, the landing spot is simply a full range
			// below the drop spot along the enemy's up axis.
			landingSpot = dmSpot - transform.up * weaponDropRange;
			dmSpot.y += 0.2f;
		}
		GameObject weaponDropPrefab = Instantiate(weaponDrop, dmSpot, Quaternion.identity*globalGameControls.itemTurn) as GameObject;

		// The swingup animation plays over dmTime × the attack-speed multiplier. For example, 0.5
		// × 2 makes it last 1 second.
		float thisDMTime = dmTime * GetAttackSpeedMulti();
		AnimationState swingup = weaponDropPrefab.animation["swingup"];
		swingup.speed = 1 / thisDMTime;
		swingup.weight = 2;
		yield return new WaitForSeconds(thisDMTime);

		bool lrand;
		if ( (disarmedHandR && disarmedHandL) || instance.enemyType.ambidextrous ) {
			if (Random.value > 0.5f) lrand = true;else lrand = false;
		} else if (disarmedHandL) lrand = true;
		else lrand = false;
		
		int camCount = 0;	
		audio.PlayOneShot(globalGameControls.sounds.disarmed);
		characterData.DisarmParticlesCamCount = 0;
		// The body runs exactly once, because camCount becomes 1 and the break follows.
		for (;;) {
			weaponDropPrefab.transform.Translate(Vector3.up*(Time.deltaTime / weaponDropPrefab.rigidbody.drag));
			yield return new WaitForEndOfFrame();
			// The physics copy is cloned from the visual copy and placed at dmSpot. It is made
			// non-kinematic and set to ignore this enemy's collider so that it doesn't bounce off
			// its owner.
			dmPfb = Instantiate(weaponDropPrefab, dmSpot, Quaternion.identity*globalGameControls.itemTurn) as GameObject;
			dmPfb.rigidbody.isKinematic = false;
			Physics.IgnoreCollision(dmPfb.collider,collider);
			(dmPfb.GetComponent(typeof(WeaponDropScript))as WeaponDropScript).launched = false;
			// Near the player, sentries keep the default launch speed. Others that saw the player
			// at the start scale it by their distance to the player times a random factor.
			float launchSpeed = globalGameControls.nmeWeaponLaunchSpeed;
			if (Vector3.Distance(transform.position , player.transform.position) < globalGameControls.nmeWeaponLaunchSpeedMaxDist) {
				if (isSentry) {
					//do nothing!
				} else if (plyrInSight) {
					launchSpeed = (player.transform.position - transform.position).magnitude * Random.Range(globalGameControls.nmeWeaponLaunchSpeedMinMax.x,globalGameControls.nmeWeaponLaunchSpeedMinMax.y);
				}
			}
			// The spin axis points away from the player, with 0.3 of random jitter added.
			Vector3 rand = (transform.position - player.transform.position).normalized + (Random.insideUnitSphere * 0.3f);
		    dmPfb.rigidbody.velocity = Vector3.zero;
		    dmPfb.rigidbody.AddTorque (rand  * 8 , ForceMode.VelocityChange);
		    dmPfb.rigidbody.AddForce ((landingSpot - transform.position) * 5 , ForceMode.VelocityChange);
		    // camCount is always 0 at this point, so the magnitude works out to 100 / mass.
		    Vector3 lSMultiT = rand * (100 + camCount*5) / dmPfb.rigidbody.mass;
		    Vector3 lSMultiNT = ((transform.position - player.transform.position).normalized + Random.insideUnitSphere ) * 8 / dmPfb.rigidbody.mass;
		    // Within 10 units both launch forces are scaled by InverseLerp(10, 0, distance), so 4
		    // units gives 0.6 and 9.9 gives 0.01. At 10 units or more they are not scaled.
		    if( Vector3.Distance(dmPfb.transform.position , player.transform.position) < 10) {
				lSMultiT = lSMultiT	* Mathf.InverseLerp(10 , 0 , Vector3.Distance(dmPfb.transform.position , player.transform.position) );
			   	lSMultiNT = lSMultiNT	* Mathf.InverseLerp(10 , 0 , Vector3.Distance(dmPfb.transform.position , player.transform.position) );
		    }
		    dmPfb.rigidbody.AddForce(lSMultiT * 2 * launchSpeed, ForceMode.VelocityChange);
		    dmPfb.rigidbody.AddForce(lSMultiNT * launchSpeed, ForceMode.VelocityChange);
			
		    (dmPfb.GetComponent(typeof(WeaponDropScript))as WeaponDropScript).unholsteredSelf = false;
    		(dmPfb.GetComponent(typeof(WeaponDropScript))as WeaponDropScript).holder = null;
		    (dmPfb.GetComponent(typeof(WeaponDropScript))as WeaponDropScript).launched = true;
		    if (camCount == 0) characterData.DisarmParticles(dmPfb.transform.position);
		    else characterData.DisarmParticlesDropsCount++;
		    camCount++;
		    if (camCount > 0) break;
		}
		// Only the visual copy is destroyed. The launched copy stays in the scene.
		Destroy(weaponDropPrefab.gameObject);
	}

	/// <summary>
	/// The attack interval is rebuilt from instance.weaponID, not from itemID, and is then applied
	/// to the hand given.
	/// </summary>
	public virtual void Arm(bool left, int itemID) {
		instance.attackInterval = instance.enemyType.baseAttackInterval + GlobalGameControls.armMove.GetStandardSSRuntimeTotal(itemArrays.FindWorldItem(instance.weaponID).type);
		if (left) armedLeft = true;
		else armedRight = true;
		SetWeapon();
	}
	
	public virtual void UseObject(GameObject gO) {
		print ("USING OBJECT");
		if (alreadyUsingObject) {
			print("already using object");
		} else {
			alreadyUsingObject = true;
			objectBeingUsed = gO;
			if (orcCombatBehaviour) {
				// !(!armedRight || !armedLeft) is true only when both hands are armed.
				if (ambidextrous) {
					orcCombatBehaviour.MechanimUse(!(!armedRight || !armedLeft));
				} else {
					orcCombatBehaviour.MechanimUse(armedRight);
				}
			}
			animat.SetTrigger("Use");
			MaybeTellArmStop();
		}
	}
}
