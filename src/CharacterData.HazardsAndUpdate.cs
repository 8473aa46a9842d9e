/*
 * Keeps the player's combo state, skill- and race-based stat modifiers, healing from food over
 * time and floor-hazard damage, and advances their timers each frame. Most getters start from a
 * base value on globalGameControls. They adjust it when the active character has points in a skill
 * slot (skills[tree].y[index] > 0), reading the amount from the matching SkillArrays stage through
 * GetValue. A racial bonus applies only when both raceIndex and racialSkillIndex match. Update
 * counts down the mana-regen delay, the acid timers, three special-move cooldowns and comboTime,
 * calling the display updaters and ResetComboLevel as they run out. Initiate must run first, since
 * it fetches globalGameControls and the HUD components the other methods use.
 */
using UnityEngine;
using System.Collections;

public partial class CharacterData : MonoBehaviour {

/********************* 	Automatic Calculations **********************/

	public virtual void IncComboLevel()
	{
		// Each call counts one kill and refills comboTime to the full window.
		killStreak ++;
		comboTime = GetMaxComboTime();
		
		// comboTime was just refilled, so in practice this depends on killStreak and a positive
		// base combo time. The first kill gives killStreak 1 and leaves comboLevel at 0. The
		// second gives killStreak 2 and comboLevel 1.
		if (killStreak >= 2 && comboTime > 0)
		{
			// SendMessage finds Appear and SetStage by name on the combo object's components at
			// runtime.
			comboGraphics.SendMessage ("Appear");
			
			comboLevel ++;
			UpdateComboText ();
			comboGraphics.SendMessage ("SetStage", comboLevel);
		}
	}
	
	/// <summary>
	/// Update calls this when comboTime runs out. It clears both counters and pushes stage 0 and
	/// the zeroed text to the HUD.
	/// </summary>
	public virtual void ResetComboLevel()
	{
		comboLevel = 0;
		killStreak = 0;
		UpdateComboText ();
		comboGraphics.SendMessage ("SetStage", comboLevel);
	}
	
	public virtual void UpdateComboText()
	{
		comboTextKill.text = killStreak.ToString () + " KILL";
		comboTextXP.text = "x " + GetComboMultiXP();
		// The damage-multiplier line is shown only once tree 0 skill 0 has a point.
		// GetComboMultiDMG reads that same skill's stage 0.
		if (activeCharacter.skills[0].y[0] > 0)
		{
			comboGraphics.SendMessage ("SetDmgVisible", true);
			comboTextSPD.text = "x " + GetComboMultiDMG();
		}
		else
		{
			comboGraphics.SendMessage ("SetDmgVisible", false);
		}
	}
	
	/// <summary>
	/// IncComboLevel, AddComboJuice and Update use this to refill the window, and
	/// UpdateComboDisplay divides by it to scale the bar. Overriding it therefore changes both the
	/// refill and the bar scale together.
	/// </summary>
	public virtual float GetMaxComboTime()
	{
		return globalGameControls.baseComboTime;
	}

/************************************************************/
/**********************  PLAYER ATTACKS  ********************/
/************************************************************/

	public virtual void AddComboJuice( float amount ) 
	{
		// Mathf.Repeat wraps the juice into [0, 1): 0.8 + 0.3 gives 0.1 rather than 1.1, so any
		// overflow is dropped, not carried. Adding juice also refills the combo timer.
		comboJuiceAmount = Mathf.Repeat ((comboJuiceAmount + amount), 1);
		
		comboTime = GetMaxComboTime();
	
		UpdateComboDisplay();
	}

/*****	CHARGING AND SWING PROPERTIES  ******/

	public virtual bool CanChargeSwing()
	{
		// Tree 0 skill 6 unlocks charged swings; GetSwingChargeTime reads the same slot.
		return (activeCharacter.skills[0].y[6] > 0);
	} 
	
	public virtual float GetSwingChargeTime()
	{
		float aTime;
		aTime = globalGameControls.baseSwingChargeTime;
		
		// Each skill level shortens the charge by its stage value. With a base of 1.0 s and a
		// value of 0.25, the charge takes 0.75 s.
		if (activeCharacter.skills[0].y[6] > 0)
		{
			aTime *= (1 - ((SkillArrays)skillArrays).trees[0].skills[6].stages[0].GetValue (activeCharacter.skills[0].y[6], 0));
		}
			
		return aTime;
	}

/*************************  RANGED ATTACKS  **************************/

	public virtual float GetArcaneCharge(int framesCharged)
	{
		// The multiplier stays 1 unless ranged damage type 2 is in use and tree 1 skill 2 has
		// points.
		float aCharge = 1;
		//arcane charges
		if (activeCharacter.rangedDmgTyp == 2 && activeCharacter.skills[1].y[2] > 0)
		{
			// The bonus grows linearly with the held fraction of GetMaxChargeFrames; both counts
			// are cast to float so integer division cannot truncate it to 0. A stage value of 0.5
			// with half the frames charged gives 1 + 0.5 * 0.5 = 1.25.
			if (activeCharacter.skills[1].y[2] > 0) aCharge *= (1 + (((SkillArrays)skillArrays).trees[1].skills[2].stages[0].GetValue (activeCharacter.skills[1].y[2], 0) * ((float)framesCharged / (float)GetMaxChargeFrames())));
		}
		return aCharge;
	}
	
	public virtual void DrainRangedMana()
	{
		float manaCost = activeCharacter.rangedManaCost;
		// Tree 1 skill 0 cuts the cost by its stage 0 value (column 1): a cost of 10 with a value
		// of 0.2 drains 8. The cost is passed negated to AddMP.
		if (activeCharacter.skills[1].y[0] > 0) manaCost *= ( 1 - ((SkillArrays)skillArrays).trees[1].skills[0].stages[0].GetValue (activeCharacter.skills[1].y[0], 1));
		AddMP (-manaCost, false, true);

		// Falling below the fraction of maxMP that Update regenerates up to calls
		// StartManaRegDelay.
		if (activeCharacter.mP < (activeCharacter.maxMP * GetManaRegMaxPercent())) StartManaRegDelay();
	}
	
	/// <summary>
	/// This is the fraction of maxMP that passive regeneration in Update refills to. It is raised
	/// additively by tree 1 skill 7 and by race 3's racial skill 0. A base of 0.5 plus 0.1 plus
	/// 0.15 lets mana regenerate to 75% of maxMP.
	/// </summary>
	public virtual float GetManaRegMaxPercent()
	{
		float pctValue = globalGameControls.baseManaRegMaxPercent;
		
		if (activeCharacter.skills[1].y[7] > 0) pctValue += ((SkillArrays)skillArrays).trees[1].skills[7].stages[0].GetValue (activeCharacter.skills[1].y[7], 0);
		if (activeCharacter.raceIndex == 3 && activeCharacter.racialSkillIndex == 0) pctValue += activeCharacter.race.skills[0].stages[0].GetValue (1, 0);
		
		return pctValue;
	}
	
	/***	CAMERA EFFECTS   ***/

	public virtual float GetCameraShoveResistance()
	{
		float regularShoveResistance;
		// Resistance is the raw strength total with no scaling; for example, 12 + 8 gives 20.
		regularShoveResistance = activeCharacter.str + activeCharacter.baseStr;
		return regularShoveResistance;
	}


/**************************	Player Passive Stats   ****************************/

	public virtual float GetStealthHitMulti()
	{
		float aMulti = globalGameControls.stealthHitModifier;
		// The bonus is additive: race 0 with racial skill 1 adds its stage value to the global
		// stealth multiplier.
		if (activeCharacter.raceIndex == 0 && activeCharacter.racialSkillIndex == 1) aMulti += activeCharacter.race.skills[1].stages[0].GetValue (1, 0);
		return aMulti;
	}
	
	public virtual float GetRunAttackMulti()
	{
		float aMulti = globalGameControls.runAttackMulti;
		// The same additive pattern applies to race 5 with racial skill 1, on top of the global
		// run-attack multiplier.
		if (activeCharacter.raceIndex == 5 && activeCharacter.racialSkillIndex == 1) aMulti += activeCharacter.race.skills[1].stages[0].GetValue (1, 0);
		return aMulti;
	}
	
/****************************	Player Crafting   *******************************/

	public virtual int GetMaxCraftingParts()
	{
		int newMax = globalGameControls.baseMaxCraftingParts;
		
		if (activeCharacter.skills[2].y[1] > 0)
		{
			// The skill bonus is rounded to the nearest integer, while the racial bonus below is
			// truncated by the int cast. A base of 4 plus 1.6 gives 6, then plus 1.6 gives 7.
			newMax = Mathf.RoundToInt (newMax + ((SkillArrays)skillArrays).trees[2].skills[1].stages[0].GetValue (activeCharacter.skills[2].y[1], 0));
		}
		if (activeCharacter.raceIndex == 0 && activeCharacter.racialSkillIndex == 0) newMax = (int)(newMax + activeCharacter.race.skills[0].stages[0].GetValue (1, 0));
		
		return newMax;
	}
	
	public virtual bool CanDisassemble()
	{
		return true;
	}
	
	public virtual float GetCraftingDmgMulti()
	{
		float aMouMulti = 1;
		
		if (activeCharacter.skills[2].y[2] > 0)
		{
			// The multiplier starts at 1 and adds tree 2 skill 2's stage value, so 0.3 gives 1.3.
			aMouMulti = aMouMulti + ((SkillArrays)skillArrays).trees[2].skills[2].stages[0].GetValue (activeCharacter.skills[2].y[2], 0);
		}
		
		return aMouMulti;
	}
	
	
	/*******************************	Player Defenses  *******************************/
	
	public virtual int BodyDisposalEffects( Vector3 position )
	{
		bool anEffect = false;
		bool anotherEffect = false;
		bool yetAnotherEffect = false;
		
		// The result is -1 when nothing applies, 0 when the corpse skill or race 2's heal applies,
		// and 1 when race 3's mana gain applies. The mana branch runs last, so it decides the
		// result alongside the corpse skill.
		int returnValue = -1;
		
		if (activeCharacter.skills[2].y[3] > 0)
		{
			// Random.value in [0, 1] compared with the stage value acts as a probability: 0.25
			// spawns a component for about one corpse in four. A failed roll still returns 0.
			if (Random.value <= ((SkillArrays)skillArrays).trees[2].skills[3].stages[0].GetValue (activeCharacter.skills[2].y[3], 0))
			{
				anEffect = true;
				returnValue = 0;
				
				((ItemFunctions)itemFunctions).SpawnRandomComponent (position, 2);
			}
			else
			{
				anEffect = false;
				returnValue = 0;
			}
		}
		
		if (activeCharacter.raceIndex == 2 && activeCharacter.racialSkillIndex == 0)
		{
			yetAnotherEffect = true;
			returnValue = 0;
			
			// The heal is a fraction of max HP; for example, 0.1 of 200 heals 20.
			AddHP (GetMaxHP() * activeCharacter.race.skills[0].stages[0].GetValue (1, 0), false);
		}
		if (activeCharacter.raceIndex == 3 && activeCharacter.racialSkillIndex == 1)
		{
			anotherEffect = true;
			returnValue = 1;
			
			// The mana gain is a fraction of max MP, passed to AddMP the same way DrainRangedMana
			// passes its cost.
			AddMP (GetMaxMP() * activeCharacter.race.skills[1].stages[0].GetValue (1, 0), false, true);
		}
		
		return returnValue;
	}
	
	public virtual bool CanConsumeCorpse()
	{
		// This is true exactly when BodyDisposalEffects would do something: the corpse skill, race
		// 2 with racial skill 0, or race 3 with racial skill 1.
		bool doContinue;
		doContinue = activeCharacter.skills[2].y[3] > 0;
		
		if (!doContinue)
		{
			doContinue = activeCharacter.raceIndex == 2;
			if (doContinue)
			{
				doContinue = activeCharacter.racialSkillIndex == 0;
			}
		}
		
		if (!doContinue)
		{
			doContinue = activeCharacter.raceIndex == 3;
			if (doContinue)
			{
				doContinue = activeCharacter.racialSkillIndex == 1;
			}
		}
		
		return doContinue;
	}
	
	public virtual void ConsumeFood( float baseHPAdded, float baseMPAdded, float time, bool isDrink, bool isSpider)
	{
		// Base amounts are scaled by foodYieldMulti, truncated to int and mapped through the
		// player-level curve. The skill bonus below then multiplies the curved value.
		float hPAdded = globalGameControls.GetCurveForPlayerLevel ((int)(baseHPAdded * foodYieldMulti));
		float mPAdded = globalGameControls.GetCurveForPlayerLevel ((int)(baseMPAdded * foodYieldMulti));
		
		if (activeCharacter.skills[5].y[4] > 0) //foodyield
		{
			// The yield bonus scales only positive base amounts, so harmful food is not made worse
			// by it.
			if (baseHPAdded > 0) hPAdded *= (1 + ((SkillArrays)skillArrays).trees[5].skills[4].stages[0].GetValue (activeCharacter.skills[5].y[4], 0));
			if (baseMPAdded > 0) mPAdded *= (1 + ((SkillArrays)skillArrays).trees[5].skills[4].stages[0].GetValue (activeCharacter.skills[5].y[4], 0));
		}
		if (isSpider && activeCharacter.skills[5].y[5] > 0)
		{
			// Spider food with tree 5 skill 5 replaces the mana amount outright with a fraction of
			// maxMP, ignoring the values above. For example, 0.2 of 150 gives 30.
			mPAdded = ((SkillArrays)skillArrays).trees[5].skills[5].stages[0].GetValue (activeCharacter.skills[5].y[5], 0) * activeCharacter.maxMP;
		}		
	
	
		AudioClip useClip = null;
		// Drinks slurp, and food with non-negative HP plays a random chew clip. Food that would
		// take HP plays a spit clip and spawns particles parented to the camera, 2 units below its
		// centre in local space.
		if ( isDrink )
		{
			useClip = globalGameControls.sounds.slurp;
		}
		else if (hPAdded >= 0)
		{
			useClip = globalGameControls.sounds.nom[Random.Range (0, globalGameControls.sounds.nom.Length)];
		}
		else
		{
			useClip = globalGameControls.sounds.nomSpit;
			GameObject nomSpitParticles = (GameObject)Instantiate (nomSpitParticlesPrefab, Camera.main.transform.position, Camera.main.transform.rotation);
			nomSpitParticles.transform.parent = Camera.main.transform;
			Vector3 locPos = nomSpitParticles.transform.localPosition;
			locPos.y = nomSpitParticles.transform.localPosition.y - 2f;
			nomSpitParticles.transform.localPosition = locPos;
		}
		
		
		keyboardInterface.SendMessage ("ResetHeavyBreathing");
		
		
		// Looping is turned off and the vocal source is stopped so the eating clip replaces
		// whatever was playing on it.
		globalGameControls.vocalsAudioSource.loop = false;
		globalGameControls.vocalsAudioSource.Stop();
		
		globalGameControls.vocalsAudioSource.PlayOneShot( useClip );
		
		// Nothing is applied here; StartHOT spreads the amounts over time seconds.
		StartCoroutine (StartHOT (hPAdded, mPAdded, time));
	}
	
	/// <summary>
	/// The amounts are added in slices proportional to each frame's deltaTime over time seconds. HP
	/// is clamped to [1, GetMaxHP()], so negative food cannot kill, and MP to [0, GetMaxMP()]. The
	/// loop ends early if other damage drops hP to 0 between frames. A time of 0 or less skips the
	/// loop, so nothing is added.
	/// </summary>
	public virtual IEnumerator StartHOT( float hP, float mP, float time )
	{
		float hPActual = hP;
		float mPActual = mP;
		
		float hPPerFrame;
		float mPPerFrame;
		
		float t = 0;
		
		while ( t < time && activeCharacter.hP > 0)
		{
			// For example, 30 HP over 3 s at 0.02 s per frame adds 0.2 per frame.
			hPPerFrame = hPActual * (Time.deltaTime / time);
			mPPerFrame = mPActual * (Time.deltaTime / time);
			
			activeCharacter.hP = Mathf.Min (activeCharacter.hP + hPPerFrame, GetMaxHP());
			activeCharacter.hP = Mathf.Max( activeCharacter.hP, 1 );
			activeCharacter.mP = Mathf.Min (activeCharacter.mP + mPPerFrame, GetMaxMP());
			activeCharacter.mP = Mathf.Max( activeCharacter.mP, 0 );
			
			
			UpdateHPGraphics();
			UpdateMPGraphics();

			yield return new WaitForEndOfFrame();
			
			// t advances after the yield, by the next frame's deltaTime.
			t += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// DoStepProcs reads this flag; every step taken while it is set starts a spike-damage
	/// coroutine.
	/// </summary>
	public virtual void StartPlayerWalkOnSpikes() { walkingOnSpikes = true; }
	public virtual void StopPlayerWalkOnSpikes() { walkingOnSpikes = false; }
	/// <summary>
	/// The sound plays at once and damage lands 0.15 s later, taken from the level curve via
	/// GetCurveAt.
	/// </summary>
	public virtual IEnumerator TakeFloorSpikeDmg()
	{
		PlaySpikeSound();
		yield return new WaitForSeconds (0.15f);
		float dmg;
		if (lavaHurtingInstead)
			dmg = globalGameControls.GetCurveAt (globalGameControls.basePlayerFloorSpikeDmg);
		else
			dmg = globalGameControls.GetCurveAt (globalGameControls.basePlayerFloorSpikeDmg);
		TakeDmg(dmg, false, 0);
	}
	
	public virtual void DoStepProcs()
	{
		if (walkingOnSpikes) StartCoroutine (TakeFloorSpikeDmg());
	}
	
	public virtual void StartPlayerAcidHurt( bool isLava )
	{
		// acidHurting blocks re-entry. Update counts acidHurtTimer up from 0 and calls
		// StopPlayerAcidHurt after acidHurtInterval, so continuous contact hurts at most once per
		// interval.
		if (!acidHurting)
		{
			acidHurting = true;
			
			lavaHurtingInstead = isLava;
			StartCoroutine (DoAcidHurt());
			acidHurtTimer = 0;
		}
	}

	public virtual void StopPlayerAcidHurt()
	{
		acidHurting = false;
		lavaHurtingInstead = false;
		// A value of -1 marks the timer as idle; Update advances it only while it is 0 or more.
		acidHurtTimer = -1;
	}
	
	public virtual IEnumerator DoAcidHurt()
	{
		PlayAcidSound();
				
		yield return new WaitForSeconds (0.15f);

		// lavaHurtingInstead is read after the 0.15 s delay, so its value at that moment decides
		// between lava and acid damage.
		float dmg;
		if (lavaHurtingInstead)
			dmg = globalGameControls.GetCurveAt (globalGameControls.basePlayerLavaDmg);
		else
			dmg = globalGameControls.GetCurveAt (globalGameControls.basePlayerAcidDmg);
		TakeDmg(dmg, false, 0);
	}
	
	public virtual void TakeAcidTouchHit()
	{
		// justTouchedAcidTimer acts as a lockout: -1 means ready. Update counts it up from 0 and
		// returns it to -1 after justTouchedAcidRestraintTime.
		if (justTouchedAcidTimer < 0)
		{
			justTouchedAcidTimer = 0;
			StartCoroutine (DoAcidHurt());
		}
	}
	
	public virtual void StopAcidTouchMan()
	{
		// Clearing the lockout lets the next touch hurt at once.
		justTouchedAcidTimer = -1;
	}
	
	public virtual void FreezePlayer()
	{
		// The call is ignored while globalGameControls reports the player as frozen.
		if (globalGameControls.playerFrozen) return;
		
		float aTime = globalGameControls.playerFreezeTime;
	
		StartCoroutine (globalGameControls.StartPlayerFreezeSlow());
		PlayFreezeSound();
		
		// The attack-speed penalty stays in place until UnfreezePlayer restores 1. The slow and
		// the screen-frost effect run for playerFreezeTime.
		playerFreezeAttackSpeedMulti = globalGameControls.playerFreezeAttackSpeedMulti;
		
		screenFreezeGO.SetActive (true);
		
		StartCoroutine (screenFreezeFX.FreezeUp (aTime));
	}
	
	public virtual void UnfreezePlayer()
	{
		playerFreezeAttackSpeedMulti = 1;
	}
	
	public virtual void DoFlamestrikeHurt( float multi )
	{
		PlayAcidSound();
				
		float dmg;
		// The damage is the curved base scaled by multi, so a multi of 0.5 halves it.
		dmg = globalGameControls.GetCurveAt (globalGameControls.basePlayerFlamestrikeDmg) * multi;
		TakeDmg(dmg, false, 0);
	}
	
	public virtual void PlayAcidSound()
	{
		AudioClip clip = globalGameControls.sounds.acidSizzle[Random.Range (0, globalGameControls.sounds.acidSizzle.Length)];
		// Hazard sounds share stepsAudioSource and randomise its pitch on every play.
		globalGameControls.stepsAudioSource.pitch = Random.Range (.85f, 1.15f);
		globalGameControls.stepsAudioSource.PlayOneShot( clip );
	}
	
	public virtual void PlayStartFirewalkingSound()
	{
		AudioClip clip = globalGameControls.sounds.fireballBounce;
		globalGameControls.stepsAudioSource.pitch = Random.Range (.7f, .85f);
		globalGameControls.stepsAudioSource.PlayOneShot( clip );
	}
	
	public virtual void PlaySpikeSound()
	{
		AudioClip clip = globalGameControls.sounds.stab[Random.Range (0, globalGameControls.sounds.stab.Length)];
		globalGameControls.stepsAudioSource.pitch = Random.Range (.85f, 1.15f);
		globalGameControls.stepsAudioSource.PlayOneShot( clip );
	}
	
	public virtual void PlayFreezeSound()
	{
	}
	
	public virtual void PlayBugSquashSound()
	{
	}

	/// <summary>
	/// Caches component references from globalFunctions, player, armStructure and the HUD objects,
	/// and records the bars' original positions, sizes and scales for later use. The stamina,
	/// cooldown and combo graphics are each sent their own Initiate right after lookup.
	/// </summary>
	public virtual void Initiate()
	{
		invulBarLength =	invulBar.renderer.bounds.size.y;
	
		cameraSway = player.GetComponent<CameraSway> ();
		
		globalGameControls = globalFunctions.GetComponent<GlobalGameControls> ();
		
		inventory = globalFunctions.GetComponent<Inventory> ();

		itemFunctions = globalFunctions.GetComponent<ItemFunctions> ();
	
		xPBarOriginalY = xPBar.transform.localPosition.y;
		xPBarSizeY = xPBar.renderer.bounds.size.y;
		xPBarOriginalScale = xPBar.transform.localScale.y;
		
		xPBarHUDOriginalScale = xPBarHUD.transform.localScale.x;
		
		popUpScroll = globalFunctions.GetComponent<PopUpScroll> ();
		
		// With skipMainMenu set, race is taken from races by raceIndex here, before
		// ApplyCharacterGraphics runs further down.
		if (globalGameControls.skipMainMenu) activeCharacter.race = races[activeCharacter.raceIndex];
	
		armMove = armStructure.GetComponent<ArmMove> ();
		magicShooter = armStructure.GetComponent<MagicShooter> ();
	
		messageText = globalFunctions.GetComponent<MessageText> ();
	
		staminaGraphics = staminaBar.GetComponent<StaminaGraphics> ();
		staminaGraphics.SendMessage ("Initiate");
		
		cooldownGraphics = cooldowns.GetComponent<CooldownGraphics> ();
		cooldownGraphics.SendMessage ("Initiate");
		
		comboGraphics = combo.GetComponent<ComboGraphics> ();
		comboGraphics.SendMessage ("Initiate");
		
		if (globalGameControls.skipMainMenu) ApplyCharacterGraphics();

		keyboardInterface = hUD.GetComponent<KeyboardInterface> ();

		hPBarOriginalY = hPBar.transform.localPosition.y;
		mPBarOriginalY = mPBar.transform.localPosition.y;
		
		mPBarSizeY = mPBar.renderer.bounds.size.y;
		hPBarSizeY = hPBar.renderer.bounds.size.y;
	}

	/**********************	Stat Effect Look-Up Tables ***********************/

	public virtual void FillArmorMaxLookUpTable()
	{
		// itemFunctions must already have been fetched by Initiate.
		armorMaxPerLevel = ((ItemFunctions)itemFunctions).FillArmorMaxLookUpTable ();
	}
	
	public virtual void SetItemArrays (ItemArrays iA) { arrays = iA; }
	
	public virtual void SetSkillArrays ( SkillArrays sA)
	{
		// The skill-based getters read skillArrays, so it must be set before they are called.
		skillArrays = sA;
	}

	/************************************ UPDATE BLOCK ************************************/

	public virtual void Update()
	{
		// Nothing ticks unless the static inGameControls flag is set, so every timer here pauses
		// while it is off.
		if (GlobalGameControls.inGameControls)
		{
			// Mana regenerates only below the regen ceiling, after the delay has run out, and with
			// no aggroed enemies; otherwise the delay counts down. With enemies aggroed and the
			// delay already at 0, neither branch runs.
			if (activeCharacter.mP < (activeCharacter.maxMP * GetManaRegMaxPercent()) && manaRegenDelayCounter <= 0 && aggroedNMEs == 0) RegenMana();
			else if (manaRegenDelayCounter > 0) manaRegenDelayCounter -= Time.deltaTime;
			
			if (acidHurtTimer >= 0)
			{
				acidHurtTimer += Time.deltaTime;
				if (acidHurtTimer > acidHurtInterval)
				{
					acidHurtTimer = 0;
					StopPlayerAcidHurt();
				}
			}
			
			if (justTouchedAcidTimer >= 0)
			{
				justTouchedAcidTimer += Time.deltaTime;
				if (justTouchedAcidTimer > justTouchedAcidRestraintTime) justTouchedAcidTimer = -1;
			}
			
			// Each cooldown snaps to exactly 0 once it falls below one frame's time, because
			// CanSackSmack, CanLunge and CanWhirlwind test for == 0. For example, 0.03 minus 0.016
			// leaves 0.014, which becomes 0.
			if (sackSmackCooldown > 0)
			{
				sackSmackCooldown -= Time.deltaTime;
				if (sackSmackCooldown < Time.deltaTime) sackSmackCooldown = 0;
				UpdateCooldownDisplaySM();
			}
			
			if (lungeCooldown > 0)
			{
				lungeCooldown -= Time.deltaTime;
				if (lungeCooldown < Time.deltaTime) lungeCooldown = 0;
				UpdateCooldownDisplayL();
			}
						
			if (whirlwindCooldown > 0)
			{
				whirlwindCooldown -= Time.deltaTime;
				if (whirlwindCooldown < Time.deltaTime) whirlwindCooldown = 0;
				UpdateCooldownDisplayWW();
			}	
		
			// The window drains faster as GetComboTimeMulti grows with comboLevel. Going below 0
			// clamps it and resets the combo.
			if (comboTime > 0)
			{
				comboTime -= Time.deltaTime * GetComboTimeMulti();
				if (comboTime < 0) 
				{
					comboTime = 0;
					ResetComboLevel();
				}
				UpdateComboDisplay();
			}
		}
	}
	
	/************************************************************/
	
	public virtual IEnumerator HandleAggroedFastStatusRegardlessOfProximity()
	{
		// Only one timer runs at a time: the first call waits 50 seconds of frame time and then
		// calls ResetAggroedNMEs. A call while it runs resets aFSTimer to 0, which extends the
		// wait.
		if (!aggroFSTimerRunning)
		{
			aggroFSTimerRunning = true;
			aFSTimer = 0;
			while (aFSTimer < 50)
			{
				yield return new WaitForEndOfFrame();
				aFSTimer += Time.deltaTime;
			}
			aggroFSTimerRunning = false;
			ResetAggroedNMEs();
		}
		else
		{
			aFSTimer = 0;
		}
	}
	
	public virtual IEnumerator StartQuest(float seconds)
	{
		// The flag is cleared first, then polled every frame until challengeWon is set elsewhere
		// or the seconds elapse. CompleteQuest runs only on a win; a timeout simply ends.
		challengeWon = false;
		float currentChallengeTime = 0;
		
		while (currentChallengeTime < seconds)
		{
			if (challengeWon) break;
			yield return new WaitForEndOfFrame();
			currentChallengeTime += Time.deltaTime;
		}
		if (challengeWon)
		{
			CompleteQuest();
		}
	}
	
}
