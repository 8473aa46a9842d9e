/*
 * Runs CharacterData's timed effects as generator and enumerator pairs: jellyman transformation,
 * level-up, invulnerability, firewalking, stamina supercharge, thorns, gradual HP/MP change and
 * hazard damage. Each generator stores its arguments and hands them to a new enumerator. That
 * enumerator's MoveNext switches on _state: the default case runs first, Yield(n, …) resumes in
 * case n, and YieldDefault(1) ends the run. Shared flags on self, such as isInvulnerable,
 * isFirewalking, stamSupercharged and doingThornsFX, let a second start extend an effect that is
 * already running instead of starting a duplicate loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

public partial class CharacterData : MonoBehaviour
{
	/// <summary>
	/// Reads skillArrays.trees[tree].skills[skill].&lt;stagesKey&gt;[stage] through late-bound
	/// slicing and returns the stage object; callers then call GetValue on it or read minSkillLevel
	/// from it.
	/// </summary>
	private object LookUpSkillStage(int tree, int skill, string stagesKey, int stage)
	{
		object treeEntry = RuntimeServices.GetSlice(skillArrays, "trees", new object[] { tree });
		object skillEntry = RuntimeServices.GetSlice(treeEntry, "skills", new object[] { skill });
		return RuntimeServices.GetSlice(skillEntry, stagesKey, new object[] { stage });
	}

	internal sealed partial class TransformIntoJellymanGenerator : GenericGenerator<WaitForEndOfFrame>
	{
		internal CharacterData self;

		public TransformIntoJellymanGenerator(CharacterData self_)
		{
			self = self_;
		}

		public override IEnumerator<WaitForEndOfFrame> GetEnumerator()
		{
			return new TransformIntoJellymanEnumerator(self);
		}

		internal sealed partial class TransformIntoJellymanEnumerator : GenericGeneratorEnumerator<WaitForEndOfFrame>, IEnumerator
		{
			/// <summary>
			/// Seconds accumulated from Time.deltaTime during the current wait; it is reset to zero
			/// before each of the two waits.
			/// </summary>
			internal float elapsed;

			internal CharacterData self;

			public TransformIntoJellymanEnumerator(CharacterData self_)
			{
				self = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					elapsed += Time.deltaTime;
					return WaitBeforeTransform();
				case 3:
					elapsed += Time.deltaTime;
					return WaitAfterTransform();
				default:
					// Before the race changes, the current race and color are saved so they can
					// still be found after the swap.
					self.activeCharacter.notActualRaceIndex = self.activeCharacter.raceIndex;
					self.activeCharacter.notActualColorIndex = self.activeCharacter.colorIndex;
					self.jellymanTransformScreenFX.SetActive(true);
					self.jellymanTransformAnimat.SetTrigger("DoEet");
					elapsed = 0f;
					return WaitBeforeTransform();
				}
			}

			private bool WaitBeforeTransform()
			{
				// On the first check elapsed is 0, and each later frame adds deltaTime before the
				// test, so the swap comes after about 1.5 seconds of frames.
				if (elapsed < 1.5f)
				{
					return Yield(2, new WaitForEndOfFrame());
				}
				self.globalGameControls.UnlockRace(RaceIndex.Jellyman);
				// Index 3 is used both as the new raceIndex and to pick the race from self.races,
				// so the two stay in step; the color is reset to the first entry.
				self.activeCharacter.raceIndex = 3;
				self.activeCharacter.colorIndex = 0;
				self.activeCharacter.race = self.races[3];
				self.SetRandomRacial();
				self.ApplyCharacterGraphics();
				elapsed = 0f;
				return WaitAfterTransform();
			}

			private bool WaitAfterTransform()
			{
				// A second wait of about 1.7 seconds lets the transformation effect play out
				// before the screen effect is hidden.
				if (elapsed < 1.7f)
				{
					return Yield(3, new WaitForEndOfFrame());
				}
				self.jellymanTransformScreenFX.SetActive(false);
				// YieldDefault(1) puts the enumerator in state 1, so any later MoveNext hits case
				// 1 and keeps returning false.
				YieldDefault(1);
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class DoLevelUpGenerator : GenericGenerator<WaitForSeconds>
	{
		internal int attPoints;

		internal CharacterData self;

		public DoLevelUpGenerator(int attPoints, CharacterData self_)
		{
			this.attPoints = attPoints;
			self = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new DoLevelUpEnumerator(attPoints, self);
		}

		[Serializable]
		internal sealed class DoLevelUpEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal Vector2 skillBonus;

			internal float randZOffset;

			internal Vector3 locPos;

			internal int attPoints;

			internal CharacterData self;

			public DoLevelUpEnumerator(int attPoints, CharacterData self_)
			{
				this.attPoints = attPoints;
				self = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					// The particle object is created at the hands camera and then parented to it,
					// so it follows the camera while it plays.
					self.lvlUpGfxParticles = (GameObject)UnityEngine.Object.Instantiate(self.lvlUpGfxParticlesPrefab, self.handscamTransform.position, self.handscamTransform.rotation);
					self.lvlUpGfxParticles.transform.parent = self.handscamTransform;
					// A fixed value, despite the field's name; only the local z coordinate is
					// changed, and the other axes keep the positions they had when the object was
					// parented.
					randZOffset = 0.2394485f;
					locPos = self.lvlUpGfxParticles.transform.localPosition;
					locPos.z = randZOffset;
					self.lvlUpGfxParticles.transform.localPosition = locPos;
					return Yield(3, new WaitForSeconds(1.4f));
				case 3:
					// This step starts after 0.1 s plus 1.4 s of waits. It shows the popup with
					// the attribute points gained and refreshes the HUD counters.
					UnityRuntimeServices.Invoke(self.keyboardInterface, "ShowPopUp", new object[] { 4, string.Empty, new Vector2(attPoints, 0f), false }, typeof(MonoBehaviour));
					self.UpdateHUDPointsToSpend();
					self.globalGameControls.AddHint(14);
					// With skillRewardForLevelInterval 5, levels 5, 10 and 15 give a skill,
					// because 10 % 5 == 0, while level 7 gives none. An interval of 0 would throw
					// DivideByZeroException.
					if (self.activeCharacter.level % self.globalGameControls.skillRewardForLevelInterval == 0)
					{
						skillBonus = self.AwardRandomSkill(false);
						self.activeCharacter.skillsGainedByLevel.Push(new Vector3(skillBonus.x, skillBonus.y, self.activeCharacter.level));
						self.globalGameControls.AddHint(15);
					}
					return Yield(4, new WaitForSeconds(1f));
				case 4:
					// Runs one second after the popup and removes the particles spawned in state
					// 2.
					UnityEngine.Object.Destroy(self.lvlUpGfxParticles);
					YieldDefault(1);
					return false;
				default:
					// The trigger is reset before it is set, so a trigger still pending from an
					// earlier level-up cannot leave the animation in a doubled state.
					self.lvlUpGfxAnim.ResetTrigger("Do");
					self.lvlUpGfxAnim.SetTrigger("Do");
					return Yield(2, new WaitForSeconds(0.1f));
				}
			}
		}
	}

	[Serializable]
	internal sealed class UpdateInvulFXGenerator : GenericGenerator<WaitForEndOfFrame>
	{
		internal float duration;

		internal CharacterData self;

		public UpdateInvulFXGenerator(float duration, CharacterData self_)
		{
			this.duration = duration;
			self = self_;
		}

		public override IEnumerator<WaitForEndOfFrame> GetEnumerator()
		{
			return new UpdateInvulFXEnumerator(duration, self);
		}

		[Serializable]
		internal sealed class UpdateInvulFXEnumerator : GenericGeneratorEnumerator<WaitForEndOfFrame>, IEnumerator
		{
			internal float temp;

			internal float savedDur;

			internal int iBarPos;

			internal Vector3 locPos;

			internal float val;

			internal Vector3 newLocPos;

			internal float duration;

			internal CharacterData self;

			public UpdateInvulFXEnumerator(float duration, CharacterData self_)
			{
				this.duration = duration;
				self = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					return UpdateBar();
				default:
					temp = 0f;
					savedDur = 0f;
					// Extra duration is added to any time already left, and savedDur records the
					// new total that the bar is scaled against.
					self.activeCharacter.invulnerable = self.activeCharacter.invulnerable + duration;
					savedDur = self.activeCharacter.invulnerable;
					iBarPos = 0;
					locPos = self.invulBar.transform.localPosition;
					locPos.y = iBarPos;
					self.invulBar.transform.localPosition = locPos;
					self.SetInvulEffectsActive(true);
					// When an invulnerability loop is already running, it keeps decrementing the
					// shared counter and so covers the added time; this run only resets the bar
					// and ends.
					if (self.isInvulnerable)
					{
						YieldDefault(1);
						return false;
					}
					self.isInvulnerable = true;
					// The invulnerable look is set by swapping every body part's material and then
					// its texture; when the effect ends, ApplyCharacterGraphics reapplies the
					// character's normal graphics.
					self.spriteHead.renderer.material = self.matInvulHead;
					self.spriteBody.renderer.material = self.matInvulBody;
					self.spriteUprArm.renderer.material = self.matInvulUprArm;
					self.spriteForearm.renderer.material = self.matInvulForearm;
					self.spriteHand.renderer.material = self.matInvulHand;
					self.spriteHead.renderer.material.mainTexture = self.texInvulHead;
					self.spriteBody.renderer.material.mainTexture = self.texInvulBody;
					self.spriteUprArm.renderer.material.mainTexture = self.texInvulUprArm;
					self.spriteForearm.renderer.material.mainTexture = self.texInvulForearm;
					self.spriteHand.renderer.material.mainTexture = self.texInvulHand;
					return UpdateBar();
				}
			}

			private bool UpdateBar()
			{
				if (self.activeCharacter.invulnerable > 0)
				{
					// The countdown and the bar move only while inGameControls is true, so time
					// spent outside game control does not use up invulnerability.
					if (GlobalGameControls.inGameControls)
					{
						self.activeCharacter.invulnerable = self.activeCharacter.invulnerable - Time.deltaTime;
						// Each frame the bar moves down by invulBarLength × deltaTime / savedDur,
						// so it covers its full length over savedDur seconds; with savedDur 4 and
						// deltaTime 0.02 a step is one two-hundredth of the length.
						val = self.invulBar.transform.localPosition.y - self.invulBarLength / (savedDur / Time.deltaTime);
						newLocPos = self.invulBar.transform.localPosition;
						newLocPos.y = val;
						self.invulBar.transform.localPosition = newLocPos;
					}
					return Yield(2, new WaitForEndOfFrame());
				}
				// The last decrement can take the counter slightly below zero, so it is clamped
				// back to 0 before the effect is cleared.
				if (!(self.activeCharacter.invulnerable >= 0f))
				{
					self.activeCharacter.invulnerable = 0f;
				}
				self.isInvulnerable = false;
				self.SetInvulEffectsActive(false);
				self.ApplyCharacterGraphics();
				YieldDefault(1);
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class UpdateEmpowerFXGenerator : GenericGenerator<WaitForEndOfFrame>
	{
		internal float duration;

		internal CharacterData self;

		public UpdateEmpowerFXGenerator(float duration, CharacterData self_)
		{
			this.duration = duration;
			self = self_;
		}

		public override IEnumerator<WaitForEndOfFrame> GetEnumerator()
		{
			return new UpdateEmpowerFXEnumerator(duration, self);
		}

		[Serializable]
		internal sealed class UpdateEmpowerFXEnumerator : GenericGeneratorEnumerator<WaitForEndOfFrame>, IEnumerator
		{
			internal float temp;

			internal Vector3 screenPos;

			internal float duration;

			internal CharacterData self;

			public UpdateEmpowerFXEnumerator(float duration, CharacterData self_)
			{
				this.duration = duration;
				self = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					return UpdateFirewalking();
				default:
					temp = 0f;
					self.activeCharacter.firewalking = self.activeCharacter.firewalking + duration;
					temp = self.activeCharacter.firewalking;
					screenPos = default(Vector3);
					// Viewport (0.5, 0.5) is the middle of the screen; it is converted to pixel
					// coordinates for the rising text.
					screenPos.x = 0.5f;
					screenPos.y = 0.5f;
					screenPos = Camera.main.ViewportToScreenPoint(screenPos);
					UnityRuntimeServices.Invoke(self.messageText, "SpawnRisingText", new object[] { new Vector2(screenPos.x, screenPos.y), "FLAMEWALKING", 3, false, 100 }, typeof(MonoBehaviour));
					self.PlayStartFirewalkingSound();
					// As with invulnerability, an already running firewalking loop keeps counting
					// down the extended shared timer, so only the first start enters the loop.
					if (self.isFirewalking)
					{
						YieldDefault(1);
						return false;
					}
					self.isFirewalking = true;
					return UpdateFirewalking();
				}
			}

			private bool UpdateFirewalking()
			{
				// The countdown is paused while inGameControls is false, and the loop ends once
				// the remaining time reaches zero or less.
				if (self.activeCharacter.firewalking > 0)
				{
					if (GlobalGameControls.inGameControls)
					{
						self.activeCharacter.firewalking = self.activeCharacter.firewalking - Time.deltaTime;
					}
					return Yield(2, new WaitForEndOfFrame());
				}
				if (!(self.activeCharacter.firewalking >= 0f))
				{
					self.activeCharacter.firewalking = 0f;
				}
				self.isFirewalking = false;
				YieldDefault(1);
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class UpdateEmpowermentFXGenerator : GenericGenerator<WaitForEndOfFrame>
	{
		internal CharacterData self;

		public UpdateEmpowermentFXGenerator(CharacterData self_)
		{
			self = self_;
		}

		public override IEnumerator<WaitForEndOfFrame> GetEnumerator()
		{
			return new UpdateEmpowermentFXEnumerator(self);
		}

		[Serializable]
		internal sealed class UpdateEmpowermentFXEnumerator : GenericGeneratorEnumerator<WaitForEndOfFrame>, IEnumerator
		{
			internal float supercDuration;

			internal float timer;

			internal CharacterData self;

			public UpdateEmpowermentFXEnumerator(CharacterData self_)
			{
				self = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					return UpdateSupercharge();
				default:
					supercDuration = 0f;
					// The supercharge length depends on the attack mode: it reads stage 0 of
					// "simpleStages" or stage 2 of "stages" for tree 0 skill 3, and passes the
					// skill's level and 1 to GetValue.
					if (self.globalGameControls.simpleAttacks)
					{
						supercDuration = RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(self.LookUpSkillStage(0, 3, "simpleStages", 0), "GetValue", new object[] { self.activeCharacter.skills[0].y[3], 1 }, typeof(MonoBehaviour)));
					}
					else
					{
						supercDuration = RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(self.LookUpSkillStage(0, 3, "stages", 2), "GetValue", new object[] { self.activeCharacter.skills[0].y[3], 1 }, typeof(MonoBehaviour)));
					}
					self.stamSupercharged = true;
					// The stamina graphics colour is set from whether stamina is exactly at
					// maxStamina, both here and again when the supercharge ends.
					UnityRuntimeServices.Invoke(self.staminaGraphics, "SetColor", new object[] { self.activeCharacter.stam == self.globalGameControls.maxStamina }, typeof(MonoBehaviour));
					// Plays the charged particles at the index that armMove.GetWTIndex returns for
					// the current weapon.
					self.chargedWeaponParticles[RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(self.armMove, "GetWTIndex", new object[0], typeof(MonoBehaviour)))].Play();
					timer = 0f;
					return UpdateSupercharge();
				}
			}

			private bool UpdateSupercharge()
			{
				// The loop ends when the timer reaches the duration or when other code clears
				// stamSupercharged; the timer runs only while stamina is full, so time spent below
				// maximum does not count toward the duration.
				if (!(timer >= supercDuration) && self.stamSupercharged)
				{
					if (GlobalGameControls.inGameControls && self.activeCharacter.stam == self.globalGameControls.maxStamina)
					{
						timer += Time.deltaTime;
					}
					return Yield(2, new WaitForEndOfFrame());
				}
				self.StopChargedWeaponParticles();
				UnityRuntimeServices.Invoke(self.staminaGraphics, "SetColor", new object[] { self.activeCharacter.stam == self.globalGameControls.maxStamina }, typeof(MonoBehaviour));
				self.stamSupercharged = false;
				YieldDefault(1);
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class ApplyThornsDmgGenerator : GenericGenerator<WaitForEndOfFrame>
	{
		internal EnemyGeneralBehaviour eGB;

		internal float dmg;

		internal CharacterData self;

		public ApplyThornsDmgGenerator(EnemyGeneralBehaviour eGB, float dmg, CharacterData self_)
		{
			this.eGB = eGB;
			this.dmg = dmg;
			self = self_;
		}

		public override IEnumerator<WaitForEndOfFrame> GetEnumerator()
		{
			return new ApplyThornsDmgEnumerator(eGB, dmg, self);
		}

		[Serializable]
		internal sealed class ApplyThornsDmgEnumerator : GenericGeneratorEnumerator<WaitForEndOfFrame>, IEnumerator
		{
			internal bool alreadyDoing;

			internal float thornDmg;

			internal float timer;

			internal EnemyGeneralBehaviour eGB;

			internal float dmg;

			internal CharacterData self;

			public ApplyThornsDmgEnumerator(EnemyGeneralBehaviour eGB, float dmg, CharacterData self_)
			{
				this.eGB = eGB;
				this.dmg = dmg;
				self = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					timer += Time.deltaTime;
					return ShowThornsFX();
				default:
					// With no points in tree 5 skill 2, the enumerator stops before doing
					// anything, so no damage is reflected and no effect is shown.
					if (self.activeCharacter.skills[5].y[2] == 0)
					{
						return false;
					}
					// alreadyDoing is read before doingThornsFX is set, so only the first of
					// several overlapping hits starts the visual effect and its 0.5 s timer.
					alreadyDoing = self.doingThornsFX;
					self.doingThornsFX = true;
					if (!alreadyDoing)
					{
						self.thornsFXGO.SetActive(true);
						self.thornsAnimat.SetTrigger("DoEet");
					}
					thornDmg = dmg;
					// The incoming damage is scaled by the thorns stage value; for example, dmg 10
					// with a value of 0.5 gives 5.
					thornDmg = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", thornDmg, UnityRuntimeServices.Invoke(self.LookUpSkillStage(5, 2, "stages", 0), "GetValue", new object[] { self.activeCharacter.skills[5].y[2], 0 }, typeof(MonoBehaviour))));
					// When tree 1 skill 1 has at least stage 1's minSkillLevel, its value is added
					// as a bonus; for example, 5 × (1 + 0.2) gives 6.
					if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", self.activeCharacter.skills[1].y[1], UnityRuntimeServices.GetProperty(self.LookUpSkillStage(1, 1, "stages", 1), "minSkillLevel"))))
					{
						thornDmg = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", thornDmg, RuntimeServices.InvokeBinaryOperator("op_Addition", 1, UnityRuntimeServices.Invoke(self.LookUpSkillStage(1, 1, "stages", 1), "GetValue", new object[] { self.activeCharacter.skills[1].y[1], 0 }, typeof(MonoBehaviour)))));
					}
					eGB.TakeThornDmg(thornDmg);
					// Damage is dealt on every hit, but only the run that started the effect waits
					// to hide it.
					if (alreadyDoing)
					{
						YieldDefault(1);
						return false;
					}
					timer = 0f;
					return ShowThornsFX();
				}
			}

			private bool ShowThornsFX()
			{
				if (timer < 0.5f)
				{
					return Yield(2, new WaitForEndOfFrame());
				}
				self.thornsFXGO.SetActive(false);
				self.doingThornsFX = false;
				YieldDefault(1);
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class ApplyHPandMPChangeGenerator : GenericGenerator<WaitForEndOfFrame>
	{
		internal float hP;

		internal float mP;

		internal float time;

		internal CharacterData self;

		public ApplyHPandMPChangeGenerator(float hP, float mP, float time, CharacterData self_)
		{
			this.hP = hP;
			this.mP = mP;
			this.time = time;
			self = self_;
		}

		public override IEnumerator<WaitForEndOfFrame> GetEnumerator()
		{
			return new ApplyHPandMPChangeEnumerator(hP, mP, time, self);
		}

		[Serializable]
		internal sealed class ApplyHPandMPChangeEnumerator : GenericGeneratorEnumerator<WaitForEndOfFrame>, IEnumerator
		{
			internal float hPTotal;

			internal float mPTotal;

			internal float hPChange;

			internal float mPChange;

			internal float timer;

			internal float hP;

			internal float mP;

			internal float time;

			internal CharacterData self;

			public ApplyHPandMPChangeEnumerator(float hP, float mP, float time, CharacterData self_)
			{
				this.hP = hP;
				this.mP = mP;
				this.time = time;
				self = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					timer += Time.deltaTime;
					return ApplyChange();
				default:
					hPTotal = hP;
					mPTotal = mP;
					hPChange = 0f;
					mPChange = 0f;
					timer = 0f;
					return ApplyChange();
				}
			}

			private bool ApplyChange()
			{
				// The change stops after time seconds or as soon as HP is zero or less; a time of
				// 0 makes the first check fail, so nothing is applied.
				if (!(timer >= time) && self.activeCharacter.hP > 0f)
				{
					// The total is spread evenly over the duration: hP 30 over 2 s at deltaTime
					// 0.05 adds 0.75 per frame. The first portion is applied on the first call,
					// before any time has passed.
					hPChange = hPTotal * (Time.deltaTime / time);
					mPChange = mPTotal * (Time.deltaTime / time);
					self.activeCharacter.hP = Mathf.Min(self.activeCharacter.hP + hPChange, self.GetMaxHP());
					// HP is clamped between 1 and GetMaxHP, so a negative total can drain HP but
					// never kills the character; MP is clamped between 0 and GetMaxMP.
					self.activeCharacter.hP = Mathf.Max(self.activeCharacter.hP, 1f);
					self.activeCharacter.mP = Mathf.Min(self.activeCharacter.mP + mPChange, self.GetMaxMP());
					self.activeCharacter.mP = Mathf.Max(self.activeCharacter.mP, 0f);
					self.UpdateHPGraphics();
					self.UpdateMPGraphics();
					return Yield(2, new WaitForEndOfFrame());
				}
				YieldDefault(1);
				return false;
			}
		}
	}

	[Serializable]
	internal sealed class PlaySpikeDmgGenerator : GenericGenerator<WaitForSeconds>
	{
		internal CharacterData self;

		public PlaySpikeDmgGenerator(CharacterData self_)
		{
			self = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new PlaySpikeDmgEnumerator(self);
		}

		[Serializable]
		internal sealed class PlaySpikeDmgEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal float dmg;

			internal CharacterData self;

			public PlaySpikeDmgEnumerator(CharacterData self_)
			{
				self = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					dmg = 0f;
					if (self.lavaHurtingInstead)
					{
						// The damage comes from the global damage curve applied to the base
						// floor-spike value, and is dealt 0.15 s after the sound starts.
						dmg = self.globalGameControls.GetCurveAt(self.globalGameControls.basePlayerFloorSpikeDmg);
					}
					else
					{
						dmg = self.globalGameControls.GetCurveAt(self.globalGameControls.basePlayerFloorSpikeDmg);
					}
					self.TakeDmg(dmg, false, 0);
					YieldDefault(1);
					return false;
				default:
					self.PlaySpikeSound();
					return Yield(2, new WaitForSeconds(0.15f));
				}
			}
		}
	}

	[Serializable]
	internal sealed class PlayAcidDmgGenerator : GenericGenerator<WaitForSeconds>
	{
		internal CharacterData self;

		public PlayAcidDmgGenerator(CharacterData self_)
		{
			self = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new PlayAcidDmgEnumerator(self);
		}

		[Serializable]
		internal sealed class PlayAcidDmgEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal float dmg;

			internal CharacterData self;

			public PlayAcidDmgEnumerator(CharacterData self_)
			{
				self = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					dmg = 0f;
					// lavaHurtingInstead chooses the lava base value instead of the acid one; both
					// go through the same curve and are dealt 0.15 s after the sound starts.
					if (self.lavaHurtingInstead)
					{
						dmg = self.globalGameControls.GetCurveAt(self.globalGameControls.basePlayerLavaDmg);
					}
					else
					{
						dmg = self.globalGameControls.GetCurveAt(self.globalGameControls.basePlayerAcidDmg);
					}
					self.TakeDmg(dmg, false, 0);
					YieldDefault(1);
					return false;
				default:
					self.PlayAcidSound();
					return Yield(2, new WaitForSeconds(0.15f));
				}
			}
		}
	}
}
