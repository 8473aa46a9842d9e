/*
 * Applies ranged body shots and headshots to an enemy, plays its vocal, weapon and step sounds,
 * and caches references in the Unity Awake and Start callbacks. Both hit handlers follow one flow:
 * interrupt sidestep and parry, start aggro, reset hit recovery, apply damage, and show a floating
 * number styled by damage type. Then they either kill the enemy or play knockback, a hurt sound
 * and a hit animation, and finally call DoTakeHitThings. Ice damage builds up in
 * iceDmgTakenThisFrame, and tookIceDmgThisFrame gates whether an ice hit can still freeze or knock
 * back. Start reads the components Awake caches, which Unity runs first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;

public partial class EnemyGeneralBehaviour : MonoBehaviour {
	//  USEFUL FUNCTIONS  //
	public virtual 	void	TakeRangedHit  (Vector3 position,Vector3 normal,DmgData dmgData,bool userangedRecovery){
		// Hits on a dying enemy are ignored entirely.
		if	(!dying){
			StopSidestep();
			DoGeneralTakeHitStuff();
			StartCoroutine	(StartAggro());
			if	(instance.enemyType.parrier){
				StopParry();
				orcCombatBehaviour.StopParry();
			}
			// Resetting the timer and recovery state restarts hit recovery from this hit.
			hitRecoveryTimer	=	0;
			SetCurrentHitRecovery	(false,false);
			rangedRecovery	=	userangedRecovery;
			SetArrayIndex();
			// Damage is applied before the death check below, so a killing hit still shows its
			// number and effects.
			AddHP(	-dmgData.dmg[0]	);
			
			Vector2	spawnPos;
			spawnPos	=	Camera.main.WorldToScreenPoint(position);
			// Slam, Needle and Ice spawn blood, and Fire may set the enemy burning. Ice shows no
			// number here; its damage builds up in iceDmgTakenThisFrame.
			switch	(dmgData.type[0]){
				case	0: //	Slam
					messageText.SpawnJumpingText(spawnPos	,	0.001f	,	dmgData.dmg[0].ToString("#.0")	,	1	,	dmgData.crit[0],	200	);
					SpawnBloodSpatter(position,normal);
					break;
				case	1: //	Pierce
					messageText.SpawnJumpingText(spawnPos	,	0.001f	,	dmgData.dmg[0].ToString("#.0")	,	1	,	dmgData.crit[0],	200	);
					break;
				case	2: //	Needle
					messageText.SpawnJumpingText(spawnPos	,	0.001f	,	dmgData.dmg[0].ToString("#.0")	,	6	,	dmgData.crit[0],	200	);
					SpawnBloodSpatter(position,normal);
					break;
				case	3: //	Fire
					messageText.SpawnJumpingText(spawnPos	,	0.001f	,	dmgData.dmg[0].ToString("#.0")	,	3	,	dmgData.crit[0],	200	);
					if	(UnityEngine.Random.value	<	characterData.GetBurnChance()){
						SetOnFire(characterData.GetBurnDuration(),characterData.GetBurnDmg());
					}
					break;
				case	4:	//	Holy
					messageText.SpawnJumpingText(spawnPos	,	0.001f	,	dmgData.dmg[0].ToString("#.0")	,	5	,	dmgData.crit[0],	200	);
					break;
				case	5:	//	Ice
					iceDmgTakenThisFrame	+=	dmgData.dmg[0];
					iceDmgCritThisFrame	=	dmgData.crit[0];
					SpawnBloodSpatter(position,normal);	
					// A freeze can only roll when tookIceDmgThisFrame is false.
					if	(!tookIceDmgThisFrame	&&	(UnityEngine.Random.value	<	characterData.GetFreezeChance())	){
						Freeze();
					}
					break;
			}
			if	(instance.hP	<=	0){	//	IF YOU'RE DEAD WHAT ARE YOU DOING
				// A killing fire hit triggers quest 2 and a death directed away from the hit
				// point. Other types use a plain Die with the spiked flag.
				if	(dmgData.type[0]	==	3){
					TriggerPlayerQuest(2);
					directedDie	(dmgData.knockback,position);
				}else{
					Die	(dmgData.knockback,dmgData.spiked);
				}
			}else{
				PlaySoundTakeDmg();
				// For example, knockback 20 over 5 steps pushes 4 per step. Ice knocks back only
				// while tookIceDmgThisFrame is false.
				if	(dmgData.type[0]	==	3){
					StartCoroutine	(directedKnockback(dmgData.knockback/baseKnockbackSteps,dmgData.knockback,position));
				}else if	(dmgData.type[0] == 5){
					if	(!tookIceDmgThisFrame){
						StartCoroutine	(Knockback(dmgData.knockback/baseKnockbackSteps,dmgData.knockback));
					}	
				}else{
					StartCoroutine	(Knockback(dmgData.knockback/baseKnockbackSteps,dmgData.knockback));
				}
				// Blobs skip the hit animation while exploding so the countdown animation is not
				// replaced.
				if	(isBlob){
					if	(!exploding)anim.SetSwitchOneShot	("takeBodyHit",					"idle");
				}else{	//	All else
					if	(useMechanim)	animat.SetTrigger("TakeHit"); else anim.SetPlayOneShot	("takeBodyHit",						"idle");
				}
				if	(isOrc	||	isZombie)	orcCombatBehaviour.takingHit	=	true;
			}
			// Each ice hit starts SetTookIceDmgTrue.
			if	(dmgData.type[0]	==	5)	StartCoroutine(SetTookIceDmgTrue());
			DoTakeHitThings();
		}
	}
	/// <summary>
	/// Damage is the hit times the character's meleeHeadshotMultiplier, for example 10 × 1.5 = 15.
	/// Unlike body shots, HP drops after the effects, Fire shows no number, and death is always a
	/// plain Die with spiked false.
	/// </summary>
	public virtual 	void	TakeRangedHeadshot(Vector3 position,Vector3 normal,DmgData dmgData){
		if	(!dying){
			MaybeTellArmStop();
			StopSidestep();
			DoGeneralTakeHitStuff();
			StartCoroutine	(StartAggro());
			if	(instance.enemyType.parrier){
				StopParry();
				orcCombatBehaviour.StopParry();
			}
			hitRecoveryTimer	=	0;
			SetCurrentHitRecovery	(false,false);
			SetArrayIndex();
			// The multiplied value is used for both the shown number and the HP loss.
			float	hsDmg	=	dmgData.dmg[0]	*	characterData.activeCharacter.meleeHeadshotMultiplier;
			Vector2	spawnPos;
			spawnPos	=	Camera.main.WorldToScreenPoint(position);
			switch	(dmgData.type[0]){
				case	0:	//	Slam
					messageText.SpawnJumpingText(spawnPos	,	0.001f	,	hsDmg.ToString("#.0")	,	1	,	dmgData.crit[0],	200	);
					SpawnBloodSpatter(position,normal);
					break;
				case	1:	//	Pierce
					messageText.SpawnJumpingText(spawnPos	,	0.001f	,	hsDmg.ToString("#.0")	,	1	,	dmgData.crit[0],	200	);
					break;
				case	2: //	Needle
					messageText.SpawnJumpingText(spawnPos	,	0.001f	,	hsDmg.ToString("#.0")	,	6	,	dmgData.crit[0],	200	);
					SpawnBloodSpatter(position,normal);
					break;
				case	3:	//	Fire
					break;
				case	4:	//	Holy
					messageText.SpawnJumpingText(spawnPos	,	0.001f	,	hsDmg.ToString("#.0")	,	5	,	dmgData.crit[0],	200	);
					break;
				case	5:	//	Ice
					iceDmgTakenThisFrame	+=	hsDmg;
					iceDmgCritThisFrame	=	dmgData.crit[0];
					SpawnBloodSpatter(position,normal);	
					if	(!tookIceDmgThisFrame	&&	(UnityEngine.Random.value	<	characterData.GetFreezeChance())	){
						Freeze();
					}
					break;
			}
			AddHP(	-	hsDmg);
			if	(instance.hP	<=	0){	//	IF YOU'RE DEAD WHAT ARE YOU DOING
				Die	(dmgData.knockback,false);	//	No instakilling with adamantite
			}else{
				PlaySoundTakeDmg();
				if	(dmgData.type[0]	==	5){
					if	(!tookIceDmgThisFrame){
						StartCoroutine	(Knockback(dmgData.knockback/baseKnockbackSteps,dmgData.knockback));
					}	
				}else{
					StartCoroutine	(Knockback(dmgData.knockback/baseKnockbackSteps,dmgData.knockback));
				}
				if	(isOrc	||	isZombie){
					if	(useMechanim) animat.SetTrigger("TakeHeadshot"); else anim.SetPlayOneShot	("takeHeadshotMiddle"	,			"idle");
				}else if	(isBlob){
					if	(!exploding)	anim.SetSwitchOneShot	("takeBodyHit",		"idle");
				}else{
					if	(useMechanim) animat.SetTrigger("TakeHeadshot"); else anim.SetPlayOneShot	("takeBodyHit"					,	"idle");
				}
				if	(isOrc	||	isZombie)	orcCombatBehaviour.takingHit	=	true;
			}
			if	(dmgData.type[0]	==	5)	StartCoroutine(SetTookIceDmgTrue());
			DoTakeHitThings();
		}
	}
	/// <summary>
	/// Picks a random hurt clip. Blobs get a pitch between 0.8 and 1.2, others pitch 1, and Stop
	/// cuts the previous vocal.
	/// </summary>
	public virtual	void	PlaySoundTakeDmg(){
		if	(instance.enemyType.sounds.takeDmgVocals.Length	>	0){
			AudioClip	clip	=	null;
			clip	=	instance.enemyType.sounds.takeDmgVocals[UnityEngine.Random.Range(0,instance.enemyType.sounds.takeDmgVocals.Length)];
			if	(isBlob){
				vocalsAudioSource.pitch	=	UnityEngine.Random.Range(0.8f,1.2f);
			}else{
				vocalsAudioSource.pitch	=	1;
			}
			vocalsAudioSource.Stop();
			vocalsAudioSource.PlayOneShot(clip);
		}
	}
	/// <summary>
	/// A melee hit also raises group aggro. dmgType 1 draws from the blunt pool, any other value
	/// from the sharp pool.
	/// </summary>
	public virtual	void	PlaySoundTakeMeleeHit(int	dmgType){
		GroupAggro();
		AudioClip	clip;
		if	(dmgType	==	1){	//	Blunt
			clip	=	globalGameControls.sounds.bluntHit[UnityEngine.Random.Range(0,globalGameControls.sounds.bluntHit.Length)];
		}else{
			clip	=	globalGameControls.sounds.sharpHit[UnityEngine.Random.Range(0,globalGameControls.sounds.sharpHit.Length)];
		}
		globalGameControls.weaponAudioSource.Stop();
		globalGameControls.weaponAudioSource.pitch	=	UnityEngine.Random.Range(0.8f,1.2f);
		globalGameControls.weaponAudioSource.PlayOneShot(clip);
	}
	public virtual	void	PlaySoundTakeSS(){ // This is not tied to the etype.sounds, anymore. Doesn't seem a good solution.
		AudioClip	clip	=	globalGameControls.sounds.sackSmackHit;
		globalGameControls.sackSmackAudioSource.Stop();
		globalGameControls.sackSmackAudioSource.pitch	=	UnityEngine.Random.Range(0.8f,1.2f);
		globalGameControls.sackSmackAudioSource.PlayOneShot(clip);
	}
	public virtual	void	PlaySoundAttack(){	//	NOW THIS IS TIED
		if	(instance.enemyType.sounds.attack.Length	>	0){
			AudioClip	clip	=	null;
			clip	=	instance.enemyType.sounds.attack[UnityEngine.Random.Range(0,instance.enemyType.sounds.attack.Length)];
			if	(isBlob){
				vocalsAudioSource.pitch	=	UnityEngine.Random.Range(0.8f,1.2f);
			}else{
				vocalsAudioSource.pitch	=	1;
			}
			vocalsAudioSource.Stop();
			vocalsAudioSource.PlayOneShot(clip);
		}
	}
	/// <summary>
	/// Leaves the vocal source's pitch as a previous call set it.
	/// </summary>
	public virtual	void	PlaySoundAttackSpecial(){	//	NOW THIS IS TIED
		if	(instance.enemyType.sounds.attackSpecial.Length	>	0){
			AudioClip	clip	=	null;
			clip	=	instance.enemyType.sounds.attackSpecial[UnityEngine.Random.Range(0,instance.enemyType.sounds.attackSpecial.Length)];
			vocalsAudioSource.Stop();
			vocalsAudioSource.PlayOneShot(clip);
		}
	}
	public virtual	void	PlaySoundSwing(){
		AudioClip	clip	=	globalGameControls.sounds.swing[UnityEngine.Random.Range(0,globalGameControls.sounds.swing.Length)];
		weaponAudioSource.Stop();
		weaponAudioSource.pitch	=	UnityEngine.Random.Range(0.9f,1.1f);
		weaponAudioSource.PlayOneShot(clip);
	}
	public virtual	void	PlaySoundTakeParry(){	//	NOW THIS IS TIED
		if	(instance.enemyType.sounds.takeParry.Length	>	0){
			AudioClip	clip	=	null;
			clip	=	instance.enemyType.sounds.takeParry[UnityEngine.Random.Range(0,instance.enemyType.sounds.takeParry.Length)];
			vocalsAudioSource.Stop();
			vocalsAudioSource.PlayOneShot(clip);
		}
	}
	/// <summary>
	/// Blobs never play a death vocal.
	/// </summary>
	public virtual	void	PlaySoundDie(){	//	NOW THIS IS TIED
		if	(instance.enemyType.sounds.die.Length	>	0	&&	!isBlob){
			AudioClip	clip	=	null;
			clip	=	instance.enemyType.sounds.die[UnityEngine.Random.Range(0,instance.enemyType.sounds.die.Length)];
			vocalsAudioSource.Stop();
			vocalsAudioSource.PlayOneShot(clip);
		}
	}
	public virtual	void	PlaySoundDodge(){
		AudioClip	clip	=	globalGameControls.sounds.nmeDodge;
		stepsAudioSource.pitch	=	UnityEngine.Random.Range(0.85f,1.15f);
		stepsAudioSource.Stop();
		stepsAudioSource.PlayOneShot(clip);
	}
	public virtual	void	PlaySoundStep(){	//	THIS IS TIED
		if	(instance.enemyType.sounds.step.Length	>	0){
			AudioClip	clip	=	null;
			clip	=	instance.enemyType.sounds.step[UnityEngine.Random.Range(0,instance.enemyType.sounds.step.Length)];
			stepsAudioSource.pitch	=	UnityEngine.Random.Range(0.85f,1.15f);
			stepsAudioSource.Stop();
			stepsAudioSource.PlayOneShot(clip);
		}
	}
	/// <summary>
	/// Draws from the attackSpecial pool but plays on the steps source.
	/// </summary>
	public virtual	void	PlaySoundHoofScratch(){	//	This relies on the tethys sound pack in general being broken
		if	(instance.enemyType.sounds.attackSpecial.Length	>	0){
			AudioClip	clip	=	null;
			clip	=	instance.enemyType.sounds.attackSpecial[UnityEngine.Random.Range(0,instance.enemyType.sounds.attackSpecial.Length)];
			stepsAudioSource.pitch	=	UnityEngine.Random.Range(0.85f,1.15f);
			stepsAudioSource.Stop();
			stepsAudioSource.PlayOneShot(clip);
		}
	}
	/// <summary>
	/// Returns early when the type has no parry clips.
	/// </summary>
	public virtual 	void	SpawnSoundTakeParry(){	//	THIS IS THE ONLY ONE NOT REALTIMER
		if	(instance.enemyType.sounds.takeParry.Length	==	0)	return;
		SpawnAudioSource	(instance.enemyType.sounds.takeParry[UnityEngine.Random.Range(0,instance.enemyType.sounds.takeParry.Length)]);
	}
	/// <summary>
	/// Plays on a new instance of aSPrefab at the enemy's position, not on one of the enemy's own
	/// sources.
	/// </summary>
	public virtual	void	SpawnAudioSource(AudioClip	clip){
		GameObject	newAS	=	(GameObject)GameObject.Instantiate(aSPrefab	,	transform.position	,	transform.rotation);
		((AudioSource)newAS.GetComponent(typeof	(AudioSource))).PlayOneShot(clip);
	}

	//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	//	STANDARD FUNCTIONS	//
	public virtual	void	Awake(){
		currentHitRecovery	=	RecoveryTime.FullyRecovered;	//	Probably not ever needed, but, just in case it makes colliders do nasty stuff, i put it in..
		// Needs scene objects named GlobalFunctions and Player, and most other references come
		// from the GlobalGameControls found here.
		globalFunctions			=	GameObject.Find	("GlobalFunctions");
		globalGameControls	=	(GlobalGameControls)globalFunctions.GetComponent(typeof	(GlobalGameControls));
		player					=	GameObject.Find	("Player");
		hUD	=	globalGameControls.hUD;
		armStructure	=	globalGameControls.armStructure;
		enemyArrays		=	globalGameControls.enemyArrays;
		characterData									=	(CharacterData)globalFunctions.GetComponent(typeof	(CharacterData));
		armMove											=	(ArmMove)armStructure		.GetComponent(typeof	(ArmMove));
		worldFunctions									=	(WorldFunctions)globalFunctions		.GetComponent(typeof	(WorldFunctions));
		jSPath											=	(JSPath)GetComponent(typeof	(JSPath));
		waypointPath	=	new	UnityScript.Lang.Array();
		// Skulls have no billboard, and Mechanim enemies have no legacy animator.
		if	(!isSkull){
			billboardCharacter							=	(BillboardCharacter)billboardStructure	.GetComponent(typeof	(BillboardCharacter));
			if	(!useMechanim)	anim											=	(anim_character)sprite			 	.GetComponent(typeof	(anim_character));
		}
		messageText										=	(MessageText)globalFunctions.GetComponent(typeof	(MessageText));
		characterController								=	(CharacterController)GetComponent(typeof	(CharacterController));
		keyboardInterface								=	(KeyboardInterface)hUD				.GetComponent(typeof	(KeyboardInterface));
		// Orcs and zombies take the attack box only when usesAttackBoxScript is set. Other
		// non-shooters take it whenever their first weapon collider exists, and shooting skulls
		// take it too.
		if	(isOrc	||	isZombie){
			orcCombatBehaviour							=	(OrcCombatBehaviour)GetComponent(typeof	(OrcCombatBehaviour));
			if	(usesAttackBoxScript)	attackBoxScript								=	(SimpleMeleeAttackBoxScript)weaponColliderObjects[0].GetComponent(typeof	(SimpleMeleeAttackBoxScript));
		}else{
			if	(!instance.enemyType.shooter){
				if	(weaponColliderObjects[0])	attackBoxScript						=	(SimpleMeleeAttackBoxScript)weaponColliderObjects[0].GetComponent(typeof	(SimpleMeleeAttackBoxScript));
			}
			if	(isSkull){
				skullBehaviour							=	(SkullBehaviour)GetComponent(typeof	(SkullBehaviour));
				if	(instance.enemyType.shooter){
					if	(weaponColliderObjects[0])	attackBoxScript						=	(SimpleMeleeAttackBoxScript)weaponColliderObjects[0].GetComponent(typeof	(SimpleMeleeAttackBoxScript));
				}
			}
		}	
		itemFunctions			=	(ItemFunctions)globalFunctions.	GetComponent(typeof	(ItemFunctions));
		itemArrays				=	globalGameControls.itemArrays;
		safetyDistanceActual	=	safetyDistance;
	}
	public virtual	void	Start(){
		// previousStopPosition starts at the spawn point.
		previousStopPosition	=	transform.position;
		if	(isSkull)	downwardForce	=	Vector3.zero;
		// A boss registers itself, saves its sight and earshot ranges, starts blind with a tiny
		// earshotRange, and attaches the shadow beam to its sprite's beamAnchor.
		if	(isBoss){
			bossHPBarScript												=	globalGameControls.bossHPBarScript;
			bossHPBarScript.enabled	=	true;
			GlobalGameControls.bossEGB=	this;
			origRanges													=	new	Vector2(instance.enemyType.sightRange,instance.enemyType.earshotRange);
			blind		=		true;	//	Kind of obsolete 
			instance.enemyType.earshotRange	=	0.1f; //	so close !!! so close!
			globalGameControls.ActivateBossRoomShadowBeam(sprite.transform.Find("beamAnchor"));
			GlobalGameControls.bossIsDead = false;
		}
		// Varies each non-blob's interval by attackIntervalVariance. An interval of 2 with
		// variance 0.2 gives 1.6 to 2.4.
		if	(!isBlob)	currentAttackInterval	=	instance.attackInterval*(UnityEngine.Random.Range((1-globalGameControls.attackIntervalVariance),(1+globalGameControls.attackIntervalVariance)));
			else	currentAttackInterval	=	instance.attackInterval;
		if	(isSidestepper){
			if	(isOrc)	sidestepSpeed	=	globalGameControls.orcSidestepSpeed;
			else	sidestepSpeed	=	globalGameControls.bloodmothSidestepSpeed;
		}
		underSpellFX	=	new	GameObject[globalGameControls.mageSpellFX.Length];
		if	(staffFX	==	null)	staffFX	=	new	GameObject[0];
		if	(useMechanim){
			actualAnimParam	=	SpeedToLength	(1	,	runAnimTime	,	0.01f*runAnimTime	,	10*runAnimTime	,	0.01f,10);
			animat.SetFloat	("movementSpeedMulti",actualAnimParam);
		}
		path						=	new	UnityScript.Lang.Array();
		frozenParticles	.SetActive	(false);
		burningParticles.SetActive	(false);
		SetArrayIndex();
		if	(blockCollider)		blockCollider	.enabled						=	false;
		bloodSpatters			=	new	GameObject[maxBloodSpatters];
		// Ground height is the dungeon origin's y minus half the box size, plus half the scaled
		// controller height. For example, origin 0, box 100 and height 40 at scale 1 give -30.
		groundLevel				=	globalGameControls.dungeonOrigin.position.y	-	(globalGameControls.boxSize/2)	+	((characterController.height/2)	*	transform.localScale.y);
		SetSpeedValues();
		if	(impAnimAux)	impAnimAux.SetMarker(instance.worldNMEMarker);
		// Sentries and mages get a world aggro collider at their spawn and take a third of the
		// push speed.
		if	(isSentry	||	isMage){
			worldFunctions.CreateAggroCollider(transform.position	,	this);
			pushSpeedMulti	=	0.333f;
		}
		if	(useMechanim)	attackSpeedSupermulti	*=	instance.atkTimeMulti;
	}
	public virtual	IEnumerator	FreezeAfterSeconds(float seconds) {
		yield return new WaitForSeconds(seconds);
		Freeze();
	}
	/// <summary>
	/// Only when the timer already exceeds aITickInterval does it reset to 0 and return true; the
	/// true call adds no time. With an interval of 0.2 and 0.05-second frames, it fires on about
	/// the sixth call.
	/// </summary>
	public virtual	bool	aITick(){	//	returns true if should tick, false if NoOP
		bool	shouldTick;
		if	(aITickTimer	>	aITickInterval){
			aITickTimer	=	0;
			shouldTick	=	true;
		}else{
			aITickTimer	+=	Time.deltaTime;
			shouldTick = false;
		}
		return	shouldTick;
	}
}
