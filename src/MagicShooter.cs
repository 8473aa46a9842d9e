/*
 * Drives the player's wand. It turns attack input into one of six spell behaviours chosen by the
 * active character's rangedDmgTyp, spawns and aims the projectiles, bolts and effects, and keeps
 * the crosshair, recoil, cooldown and reload feedback in step. StartShot checks mana and cooldown,
 * then runs a charge loop, a held-button repeat loop or a single Fire. Fire routes to
 * StraightShot, KineticBlast, Fireball, LightningShot or IcicleShotgun, then applies recoil,
 * sound, mana drain and a muzzle flash. Most numbers come from CharacterData and
 * GlobalGameControls, reached by member name at run time through the UnityScript runtime helpers.
 * Update advances the shared cooldownTimer and clamps currentAccuracy, while FixedUpdate adds
 * movement spread and eases the crosshair back each physics step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

/// <summary>
/// Awake looks up ArmMove on this same GameObject, so the component has to sit beside an ArmMove.
/// </summary>
[Serializable]
public class MagicShooter : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Awake reads MessageText, CharacterData, GlobalGameControls, Inventory and InteractionRaycast
	/// from this object, so all five must be on it.
	/// </summary>
	public UnityEngine.GameObject globalFunctions;

	/// <summary>
	/// Awake takes the CharacterController and CameraSway from this object, and Fire uses its
	/// position to place the kinetic flash on the ground below.
	/// </summary>
	public UnityEngine.GameObject player;

	/// <summary>
	/// Fire reparents each muzzle flash under this object after orienting it to the camera, so the
	/// flash stays where it was fired instead of following the view.
	/// </summary>
	public UnityEngine.GameObject worldGeometry;

	public UnityEngine.GameObject staminaBar;

	private UnityEngine.CharacterController playerController;

	/// <summary>
	/// These cached components are typed as plain Component, so every member access below goes
	/// through the UnityScript runtime helpers by name instead of typed calls.
	/// </summary>
	private UnityEngine.Component characterData;

	private UnityEngine.Component armMove;

	private UnityEngine.Component globalGameControls;

	private UnityEngine.Component cameraSway;

	private UnityEngine.Component staminaGraphics;

	private UnityEngine.Component messageText;

	private UnityEngine.Component interactionRaycast;

	private UnityEngine.Component inventory;

	/// <summary>
	/// Projectiles, muzzle flashes, load particles and the straight-shot anchor are all placed at
	/// this transform's position.
	/// </summary>
	public UnityEngine.Transform wandMuzzle;

	/// <summary>
	/// Shot prefabs by slot. StraightShot instantiates slot 0 or 2 by its type argument,
	/// KineticBlast slot 1, Fireball slot 3, LightningShot slot 4 for the bolt, Icicle and
	/// IcicleShotgun slot 5, and Starburst slot 2.
	/// </summary>
	public UnityEngine.GameObject[] shotPrefabs;

	/// <summary>
	/// Effect sets indexed by rangedDmgTyp. Fire and LightningShot pick a random prefab from the
	/// set's array, and StartShot uses the first prefab of set 2 as the charging effect.
	/// </summary>
	public gameObjects[] muzzleFlashPrefabs;

	/// <summary>
	/// Fire uses this single flash for rangedDmgTyp 2 instead of a random one from
	/// muzzleFlashPrefabs.
	/// </summary>
	public UnityEngine.GameObject arcaneMuzzleFlash;

	/// <summary>
	/// Next slot of the worldDecals ring. SpawnDecal advances it after each decal and wraps it to 0
	/// at the array length.
	/// </summary>
	private int currentDecalIndex;

	/// <summary>
	/// Ring of live decals, sized in Start. When a slot is reused, SpawnDecal destroys the old
	/// decal, so at most that many decals exist at once.
	/// </summary>
	private UnityEngine.GameObject[] worldDecals;

	/// <summary>
	/// Each material's decal set is indexed by damage type. SpawnDecal picks stone, wood, black
	/// marble or white marble from its materialType argument 0 to 3.
	/// </summary>
	public gameObjects[] decalsStone;

	public gameObjects[] decalsWood;

	public gameObjects[] decalsBlackMarble;

	public gameObjects[] decalsWhiteMarble;

	public UnityEngine.GameObject decalDent;

	public gameObjects[] impactsStone;

	public gameObjects[] impactsWood;

	public UnityEngine.GameObject crosshairThingTop;

	public UnityEngine.GameObject crosshairThingBottom;

	public UnityEngine.GameObject crosshairThingLeft;

	public UnityEngine.GameObject crosshairThingRight;

	/// <summary>
	/// Start records the rest positions of the four crosshair pieces. Spread is measured outward
	/// from these values and recovery snaps back to them.
	/// </summary>
	private float crosshairThingTopOriginal;

	private float crosshairThingBottomOriginal;

	private float crosshairThingLeftOriginal;

	private float crosshairThingRightOriginal;

	/// <summary>
	/// Spread amount: 0 is a tight crosshair. Shots and movement raise it, FixedUpdate lowers it by
	/// recoil.y each step, Update clamps it to 0..1, and GetShotDirection scales the aim error by
	/// it.
	/// </summary>
	public float currentAccuracy;

	/// <summary>
	/// The alternate reticule pieces, used while armMove.altReticuleOn is set. They only move along
	/// x, away from the centre on the side given by the sign of their rest position.
	/// </summary>
	public UnityEngine.GameObject[] crosshairAltGOs;

	/// <summary>
	/// Rest x positions of crosshairAltGOs, filled in Start in the same order as the GameObjects.
	/// </summary>
	private float[] crosshairAltOriginals;

	/// <summary>
	/// x is the spread one shot adds and y is the recovery per physics step. Fire overwrites both
	/// from CharacterData on every shot.
	/// </summary>
	public UnityEngine.Vector2 recoil;

	/// <summary>
	/// Charging effect created in StartShot and destroyed by StartChargedShot when the button is
	/// released.
	/// </summary>
	private UnityEngine.GameObject muzzleCharge;

	private float arcaneMaxProjectileSize;

	/// <summary>
	/// Counted up by StartChargedShot and read by StraightShot through GetArcaneCharge. Fire resets
	/// it to 0 after the spell routine has run, so the count reaches the shot before it is cleared.
	/// </summary>
	private int framesCharged;

	private int maxChargeFrames;

	private float shotSize;

	private float minSize;

	/// <summary>
	/// Set by StartChargedShot from the fraction charged: 0 up to a third, 1 up to two thirds, 2
	/// above.
	/// </summary>
	public int chargeStage;

	/// <summary>
	/// At release, StartChargedShot stores the charge particle's accumulated start rotation here,
	/// and StraightShot copies it onto the type-2 projectile's particles.
	/// </summary>
	private float starAngularVelocity;

	/// <summary>
	/// Scales how fast the charge particle's start rotation grows with charge in StartChargedShot.
	/// </summary>
	private float rotationIncreaseRate;

	public UnityEngine.AudioSource muzzleAudioSource;

	public UnityEngine.AudioSource weaponAudioSource;

	/// <summary>
	/// Length of the current cooldown in seconds. StartShot sets it from GetRangedSpeed after each
	/// shot, and ResumeLoadFX divides by it.
	/// </summary>
	private float currentCooldown;

	/// <summary>
	/// 0 means ready to fire. StartShot makes it non-zero by adding one frame's deltaTime, Update
	/// keeps adding time, and Update sets it back to 0 once it reaches currentCooldown.
	/// </summary>
	private float cooldownTimer;

	/// <summary>
	/// Aim computed once per Fire by GetShotDirection. StraightShot, Icicle and LightningShot all
	/// use this value, so they share the same recoil offset.
	/// </summary>
	private UnityEngine.Vector3 currentShotDirection;

	private int currentMuzzleFlashIndex;

	/// <summary>
	/// Five-slot ring of muzzle flashes. Fire destroys whatever occupies the current slot before
	/// writing a new flash into it.
	/// </summary>
	private UnityEngine.GameObject[] currentMuzzleFlashes;

	/// <summary>
	/// Fire passes this as the speed to CrosshairSpreadBy. Fire also sets instamove, which takes a
	/// branch that does not use speed.
	/// </summary>
	private float crosshairQuickSpreadSpeed;

	/// <summary>
	/// True while an object is held. MoveObjectToGrabPosition loops on it, and KineticBlast and
	/// GrabObject clear it to let go.
	/// </summary>
	private bool holdingObject;

	private UnityEngine.GameObject objectHeld;

	public UnityEngine.GameObject kineticBlastFXGO;

	public UnityEngine.Animator kineticBlastAnimat;

	public float objectGrabSmoothTime;

	public UnityEngine.Transform objectGrabPoint;

	/// <summary>
	/// Shared raycast result written by the shot raycasts. LightningShot reads it again when aiming
	/// and spacing the bolt, so the latest raycast decides those.
	/// </summary>
	private UnityEngine.RaycastHit hit;

	/// <summary>
	/// Layer mask for the aim raycasts in StraightShot, LightningShot, Icicle, IcicleShotgun and
	/// Starburst.
	/// </summary>
	private UnityEngine.LayerMask layerMask;

	/// <summary>
	/// Bolt vertex density. For example, a 250-unit shot gets round(250 / 100 × 10) = 25 vertices.
	/// </summary>
	private int lightningSegmentsPerHundred;

	private float segmentDisplacerMaxStep;

	private float segmentMaxDisplacement;

	/// <summary>
	/// Only one anchor exists at a time. StraightShot and LightningShot destroy the previous anchor
	/// before making a new one, which also removes any bolt parented under it.
	/// </summary>
	private UnityEngine.GameObject currentMuzzlePosition;

	private float mDMultiPerHundred;

	private UnityEngine.GameObject lightningBolt;

	private UnityEngine.GameObject lightningImpactA;

	private float lightningForce;

	/// <summary>
	/// Number of physics steps VanishBoltOverTime takes to thin the bolt.
	/// </summary>
	private float boltVanishFrames;

	/// <summary>
	/// Seconds ChainLightning waits before each jump.
	/// </summary>
	private float chainLightningDelay;

	/// <summary>
	/// Layer mask for the OverlapSphere that finds chain-lightning targets.
	/// </summary>
	private UnityEngine.LayerMask nmeLayerMask;

	/// <summary>
	/// Degrees of upward aim error at full spread. GetShotDirection multiplies it by
	/// currentAccuracy.
	/// </summary>
	private float maxRecoilAngleUp;

	private float decalDisplacement;

	/// <summary>
	/// Largest distance a crosshair piece may move from its rest position. Spread fractions are
	/// multiplied by it, so 0.1 moves the pieces 0.9 units.
	/// </summary>
	private float crosshairMaxSpread;

	/// <summary>
	/// True only while the animated, non-instamove branch of CrosshairSpreadBy is running.
	/// FixedUpdate checks it before stepping the pieces back.
	/// </summary>
	private bool crosshairSpreading;

	/// <summary>
	/// Update sets this cap each frame from movement and stance. FixedUpdate stops adding movement
	/// spread once currentAccuracy reaches it.
	/// </summary>
	private float currentMaxSpread;

	public UnityEngine.AudioSource muzzleAudioSource2;

	/// <summary>
	/// Set when the load sound starts. It stays true after an interruption, so ResumeLoadFX knows
	/// there is a load to restart.
	/// </summary>
	private bool loadingShot;

	/// <summary>
	/// Tells the running PlaySoundLoad loop to stop at its next check. BreakLoadFX and
	/// StopAudioSource2 set it.
	/// </summary>
	private bool breakLoadSoundNow;

	private UnityEngine.GameObject loadParticles;

	/// <summary>
	/// Fraction of the load sound already played when it was interrupted, saved by PlaySoundLoad.
	/// StopAudioSource2 clears it.
	/// </summary>
	private float loadSoundInset;

	/// <summary>
	/// Duration of the interrupted load sound, saved by PlaySoundLoad. ResumeLoadFX passes it back
	/// when restarting.
	/// </summary>
	private float loadSoundCurrentDuration;

	public UnityEngine.GameObject[] loadParticlePrefabs;

	/// <summary>
	/// Seconds between a shot and the start of its load sound and particles in DoLoadFXAndSound.
	/// The same value is subtracted from their duration.
	/// </summary>
	private float loadFXDelay;

	public MagicShooter()
	{
		// Field defaults. Unity's serialized Inspector values replace the ones for public fields.
		recoil = new UnityEngine.Vector2(0f, 0.02f);
		arcaneMaxProjectileSize = 15f;
		minSize = 2f;
		starAngularVelocity = 150f;
		rotationIncreaseRate = 10f;
		currentCooldown = 3f;
		crosshairQuickSpreadSpeed = 5f;
		objectGrabSmoothTime = 0.5f;
		layerMask = 81920;
		lightningSegmentsPerHundred = 10;
		segmentDisplacerMaxStep = 1f;
		segmentMaxDisplacement = 60f;
		mDMultiPerHundred = 1f;
		lightningForce = 100f;
		boltVanishFrames = 15f;
		chainLightningDelay = 0.3f;
		nmeLayerMask = 65536;
		maxRecoilAngleUp = 30f;
		decalDisplacement = 0.01f;
		crosshairMaxSpread = 9f;
		loadSoundCurrentDuration = 3f;
		loadFXDelay = 0.3f;
	}

	public virtual void Awake()
	{
		// Every private component reference is fetched here, so Awake must have run before any
		// shot, Update or FixedUpdate uses them.
		playerController = (UnityEngine.CharacterController)((UnityEngine.Component)this.player.GetComponent(typeof(UnityEngine.CharacterController)));
		messageText = (UnityEngine.Component)((MessageText)this.globalFunctions.GetComponent(typeof(MessageText)));
		characterData = (UnityEngine.Component)((CharacterData)this.globalFunctions.GetComponent(typeof(CharacterData)));
		armMove = (UnityEngine.Component)((ArmMove)((UnityEngine.Component)this).GetComponent(typeof(ArmMove)));
		globalGameControls = (UnityEngine.Component)((GlobalGameControls)this.globalFunctions.GetComponent(typeof(GlobalGameControls)));
		inventory = (UnityEngine.Component)((Inventory)this.globalFunctions.GetComponent(typeof(Inventory)));
		cameraSway = (UnityEngine.Component)((CameraSway)this.player.GetComponent(typeof(CameraSway)));
		staminaGraphics = (UnityEngine.Component)((StaminaGraphics)this.staminaBar.GetComponent(typeof(StaminaGraphics)));
		interactionRaycast = (UnityEngine.Component)((InteractionRaycast)this.globalFunctions.GetComponent(typeof(InteractionRaycast)));
	}

	public virtual void Start()
	{
		// Fixed at five slots. Fire wraps currentMuzzleFlashIndex with this length.
		currentMuzzleFlashes = new UnityEngine.GameObject[5];
		// Sized one less than GlobalGameControls.maxDecals. For example, a maxDecals of 50 gives a
		// ring of 49 decals.
		worldDecals = new UnityEngine.GameObject[(int)RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "maxDecals"), (object)(int)1))];
		// Rest positions must be read before any spread moves the pieces, because every later
		// clamp and reset is measured from them.
		crosshairThingTopOriginal = (float)this.crosshairThingTop.transform.localPosition.y;
		crosshairThingBottomOriginal = (float)this.crosshairThingBottom.transform.localPosition.y;
		crosshairThingLeftOriginal = (float)this.crosshairThingLeft.transform.localPosition.x;
		crosshairThingRightOriginal = (float)this.crosshairThingRight.transform.localPosition.x;
		// One rest value per alternate piece. The loop below copies their current x positions in
		// array order.
		crosshairAltOriginals = new float[Extensions.get_length(this.crosshairAltGOs)];
		for (int i = 0; i < Extensions.get_length(crosshairAltOriginals); i++)
		{
			crosshairAltOriginals[i] = (float)this.crosshairAltGOs[i].transform.localPosition.x;
		}
	}

	public virtual void Reset()
	{
		// Clears any load-sound state through StopAudioSource2. As a MonoBehaviour message, Unity
		// also calls this in the editor when the component is reset.
		StopAudioSource2();
	}

	/// <summary>
	/// Coroutine entry point for an attack press. It refuses with a notice when mp is below
	/// rangedManaCost. Otherwise chargeable spells charge then fire, rangedDmgTyp 0 repeats while
	/// Attack is held, and every other type fires once if the cooldown is ready. altFire only
	/// reaches Fire on the uncharged paths.
	/// </summary>
	public virtual IEnumerator StartShot(bool altFire)
	{
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)characterData, "activeCharacter"), "mP"), (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)characterData, "activeCharacter"), "rangedManaCost"))))
		{
			// Chargeable spells ignore altFire: the charge path ends in Fire(false).
			if (RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetShotIsChargable", new object[0], typeof(UnityEngine.MonoBehaviour))))
			{
				if (cooldownTimer == 0)
				{
					// Only type 2 creates the charging effect here. StartChargedShot then reads
					// muzzleCharge, so it depends on an instance from this step.
					if (RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)characterData, "activeCharacter"), "rangedDmgTyp"), 2))
					{
						muzzleCharge = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)muzzleFlashPrefabs[2].array[0], ((UnityEngine.Component)wandMuzzle).transform.position, UnityEngine.Quaternion.identity);
						muzzleCharge.transform.parent = ((UnityEngine.Component)wandMuzzle).transform;
					}
					// Waits until the button is released and the charged shot has fired before the
					// cooldown starts.
					yield return this.StartCoroutine((IEnumerator)StartChargedShot());
					// Adding deltaTime to a zero timer makes it non-zero, which is the signal
					// Update needs to start counting toward currentCooldown.
					currentCooldown = RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetRangedSpeed", new object[0], typeof(UnityEngine.MonoBehaviour)));
					cooldownTimer = cooldownTimer + UnityEngine.Time.deltaTime;
				}
			}
			else
			{
				// Uncharged shots use the minimum projectile size. StraightShot reads shotSize for
				// type 2.
				shotSize = minSize;
				if (RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)characterData, "activeCharacter"), "rangedDmgTyp"), 0))
				{
					// Repeat fire for type 0: each physics step while Attack is held, it fires if
					// the cooldown has returned to 0 and checks mana again for every shot.
					while (UnityEngine.Input.GetButton("Attack"))
					{
						if (cooldownTimer == 0)
						{
							if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)characterData, "activeCharacter"), "mP"), (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)characterData, "activeCharacter"), "rangedManaCost"))))
							{
								Fire(altFire);
								currentCooldown = RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetRangedSpeed", new object[0], typeof(UnityEngine.MonoBehaviour)));
								cooldownTimer = cooldownTimer + UnityEngine.Time.deltaTime;
							}
							else
							{
								UnityScript.Lang.UnityRuntimeServices.Invoke((object)messageText, "SpawnNoticeText", new object[]
								{
									(object)"NOT ENOUGH MANA.",
									(object)60
								}, typeof(UnityEngine.MonoBehaviour));
								// Leaves the repeat loop on the first shot that lacks mana, so
								// holding the button does not spam the notice.
								break;
							}
						}
						// The loop yields every physics step even while cooling down, so a held
						// button fires again on the first step after Update resets the timer.
						yield return new UnityEngine.WaitForFixedUpdate();
					}
				}
				else if (cooldownTimer == 0)
				{
					// Single shot for types 1 to 5 when not chargeable. A press during cooldown
					// does nothing.
					Fire(altFire);
					currentCooldown = RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetRangedSpeed", new object[0], typeof(UnityEngine.MonoBehaviour)));
					cooldownTimer = cooldownTimer + UnityEngine.Time.deltaTime;
				}
			}
		}
		else
		{
			// Shown when mana is short at the moment of the press, before any charge or repeat
			// begins.
			UnityScript.Lang.UnityRuntimeServices.Invoke((object)messageText, "SpawnNoticeText", new object[]
			{
				(object)"NOT ENOUGH MANA.",
				(object)60
			}, typeof(UnityEngine.MonoBehaviour));
		}
	}

	/// <summary>
	/// Grows the charge while Attack is held, one step per physics update up to GetMaxChargeFrames.
	/// It raises particle size and sound pitch with the charge fraction, then sets chargeStage,
	/// removes the effect and fires. For example, with 60 max frames, releasing after 45 gives
	/// 0.75, so stage 2.
	/// </summary>
	public virtual IEnumerator StartChargedShot()
	{
		// initialSize is the prefab's own start size, and the charge scales it on top of minSize.
		UnityEngine.ParticleSystem pS = (UnityEngine.ParticleSystem)this.muzzleCharge.GetComponent(typeof(UnityEngine.ParticleSystem));
		float initialSize = (float)pS.startSize;
		maxChargeFrames = RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetMaxChargeFrames", new object[0], typeof(UnityEngine.MonoBehaviour)));
		chargeStage = 0;
		// Restarts the muzzle source as a loop. PlaySoundShoot later turns looping off before the
		// shot sound.
		muzzleAudioSource.Stop();
		muzzleAudioSource.loop = true;
		UnityEngine.AudioSource audioSource = muzzleAudioSource;
		// The clip is fetched by name from GlobalGameControls.sounds and coerced to AudioClip when
		// the runtime returns another type.
		object obj = UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sounds"), "arcaneChargeLoop");
		if (!(obj is UnityEngine.AudioClip))
		{
			obj = RuntimeServices.Coerce(obj, typeof(UnityEngine.AudioClip));
		}
		audioSource.clip = (UnityEngine.AudioClip)obj;
		muzzleAudioSource.Play();
		float chargeAmount = 0f;
		while (UnityEngine.Input.GetButton("Attack"))
		{
			// Past the maximum the charge holds steady, but the particle keeps restarting and
			// spinning below for as long as the button is held.
			if (framesCharged < maxChargeFrames)
			{
				framesCharged = framesCharged + 1;
				// For example, with maxChargeFrames 60 and initialSize 3, after 30 frames the
				// fraction is 0.5, shotSize is 2 + 3 × 0.5 = 3.5 and the pitch is 0.6 + 0.5 × 0.4
				// = 0.8.
				chargeAmount = UnityBuiltins.parseFloat(framesCharged) / UnityBuiltins.parseFloat(maxChargeFrames);
				shotSize = minSize + initialSize * chargeAmount;
				muzzleAudioSource.pitch = 0.6f + chargeAmount * 0.4f;
			}
			// Clearing, stopping and replaying each step makes the particle re-emit with the new
			// start size straight away.
			pS.Clear();
			pS.Stop();
			pS.Play();
			pS.startSize = shotSize;
			// Rotation builds faster with charge. At full charge and a 0.02 fixed step it gains 1
			// × 10 × 0.02 = 0.2 per step.
			pS.startRotation = (float)pS.startRotation + chargeAmount * rotationIncreaseRate * UnityEngine.Time.fixedDeltaTime;
			yield return new UnityEngine.WaitForFixedUpdate();
		}
		// Saved so StraightShot can give the fired projectile the same spin the charge reached.
		starAngularVelocity = (float)pS.startRotation;
		// Thresholds use a strict greater-than: exactly one third of the maximum stays at stage 0.
		if (!(UnityBuiltins.parseFloat(framesCharged) / UnityBuiltins.parseFloat(maxChargeFrames) <= 0.3333f))
		{
			chargeStage = 1;
			if (!(UnityBuiltins.parseFloat(framesCharged) / UnityBuiltins.parseFloat(maxChargeFrames) <= 0.6666f))
			{
				chargeStage = 2;
			}
		}
		// The effect is removed before Fire, so the shot's own muzzle flash does not overlap it.
		UnityEngine.Object.Destroy((UnityEngine.Object)this.muzzleCharge);
		Fire(false);
	}

	/// <summary>
	/// Fires one shot of the active rangedDmgTyp. The spell routine runs first, then framesCharged
	/// is cleared. Recoil is then loaded from CharacterData and pushed to the crosshair, arm and
	/// camera. The load effects start, mana is drained, and a muzzle flash is placed in the ring.
	/// </summary>
	public virtual void Fire(bool altFire)
	{
		// The aim is computed before recoil below raises currentAccuracy, so a shot is deflected
		// only by spread built up before it.
		currentShotDirection = GetShotDirection();
		object dmgType = UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)characterData, "activeCharacter"), "rangedDmgTyp");
		// Mapping: 0 and 2 are StraightShot of that type, 1 KineticBlast, 3 Fireball with altFire
		// as explode-on-impact, 4 LightningShot from the wand, 5 IcicleShotgun. Other values fire
		// no spell but still get sound, recoil and mana drain.
		if (RuntimeServices.EqualityOperator(dmgType, 0))
		{
			StraightShot(0);
			currentMuzzleFlashIndex = 0;
		}
		else if (RuntimeServices.EqualityOperator(dmgType, 1))
		{
			this.StartCoroutine((IEnumerator)KineticBlast());
		}
		else if (RuntimeServices.EqualityOperator(dmgType, 2))
		{
			StraightShot(2);
		}
		else if (RuntimeServices.EqualityOperator(dmgType, 3))
		{
			Fireball(altFire);
		}
		else if (RuntimeServices.EqualityOperator(dmgType, 4))
		{
			LightningShot(wandMuzzle.position, currentShotDirection, UnityEngine.Vector3.zero, false);
		}
		else if (RuntimeServices.EqualityOperator(dmgType, 5))
		{
			IcicleShotgun();
		}
		// The sound list is chosen by the same rangedDmgTyp, through PlaySoundShoot.
		PlaySoundShoot(RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)characterData, "activeCharacter"), "rangedDmgTyp")));
		framesCharged = 0;
		// Both recoil values are replaced each shot, so FixedUpdate's recovery rate follows the
		// last spell fired.
		recoil = new UnityEngine.Vector2(RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetRecoilAmount", new object[0], typeof(UnityEngine.MonoBehaviour))), RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetRecoilRecovery", new object[0], typeof(UnityEngine.MonoBehaviour))));
		// Spread is added only while below 1. Update clamps the result to 1 anyway.
		if (!(currentAccuracy >= 1f))
		{
			this.StartCoroutine((IEnumerator)CrosshairSpreadBy(recoil.x, crosshairQuickSpreadSpeed, true));
			currentAccuracy = currentAccuracy + recoil.x;
		}
		UnityScript.Lang.UnityRuntimeServices.Invoke((object)armMove, "magicRecoil", new object[0], typeof(UnityEngine.MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke((object)cameraSway, "RecoilBob", new object[]
		{
			(object)recoil.x,
			(object)recoil.y
		}, typeof(UnityEngine.MonoBehaviour));
		// The load effect starts after every shot. DoLoadFXAndSound itself skips type 0.
		this.StartCoroutine((IEnumerator)DoLoadFXAndSound(RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)characterData, "activeCharacter"), "rangedDmgTyp"))));
		UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "DrainRangedMana", new object[0], typeof(UnityEngine.MonoBehaviour));
		// Removes whatever still occupies this ring slot before it is reused.
		if ((bool)(UnityEngine.Object)currentMuzzleFlashes[currentMuzzleFlashIndex])
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)currentMuzzleFlashes[currentMuzzleFlashIndex]);
		}
		UnityEngine.Vector3 muzzlePos = wandMuzzle.position;
		// Type 1 flashes at the player's feet: the ground point from a downward raycast of up to
		// 700 units, or the player's position lowered by the controller height when nothing is
		// hit.
		if (RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)characterData, "activeCharacter"), "rangedDmgTyp"), 1))
		{
			UnityEngine.RaycastHit groundHit = default(UnityEngine.RaycastHit);
			if (UnityEngine.Physics.Raycast(player.transform.position, UnityEngine.Vector3.down, out groundHit, 700f, 16384))
			{
				muzzlePos = groundHit.point;
			}
			else
			{
				muzzlePos = player.transform.position;
				muzzlePos.y = muzzlePos.y - playerController.height;
			}
		}
		if (RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)characterData, "activeCharacter"), "rangedDmgTyp"), 2))
		{
			currentMuzzleFlashes[currentMuzzleFlashIndex] = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)arcaneMuzzleFlash, muzzlePos, UnityEngine.Quaternion.identity);
		}
		else
		{
			currentMuzzleFlashes[currentMuzzleFlashIndex] = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)muzzleFlashPrefabs[RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)characterData, "activeCharacter"), "rangedDmgTyp"))].array[UnityEngine.Random.Range(0, Extensions.get_length(muzzleFlashPrefabs[RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)characterData, "activeCharacter"), "rangedDmgTyp"))].array))], muzzlePos, UnityEngine.Quaternion.identity);
		}
		// Parenting to the camera and zeroing local angles copies the camera's orientation.
		// Reparenting to worldGeometry then keeps that world pose but detaches the flash from the
		// view.
		currentMuzzleFlashes[currentMuzzleFlashIndex].transform.parent = ((UnityEngine.Component)UnityEngine.Camera.main).transform;
		currentMuzzleFlashes[currentMuzzleFlashIndex].transform.localEulerAngles = UnityEngine.Vector3.zero;
		currentMuzzleFlashes[currentMuzzleFlashIndex].transform.parent = this.worldGeometry.transform;
		// For type 1 only the yaw survives: x and z angles relative to worldGeometry are zeroed,
		// so the ground flash lies level.
		if (RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)characterData, "activeCharacter"), "rangedDmgTyp"), 1))
		{
			UnityEngine.Vector3 flashAngles = currentMuzzleFlashes[currentMuzzleFlashIndex].transform.localEulerAngles;
			flashAngles.x = 0f;
			currentMuzzleFlashes[currentMuzzleFlashIndex].transform.localEulerAngles = flashAngles;
			flashAngles = currentMuzzleFlashes[currentMuzzleFlashIndex].transform.localEulerAngles;
			flashAngles.z = 0f;
			currentMuzzleFlashes[currentMuzzleFlashIndex].transform.localEulerAngles = flashAngles;
		}
		// A type-0 flash is pinned to the wand and its slot is not advanced, so each repeat shot
		// replaces the previous one and DestroyLastMuzzleFlashMB can find it.
		if (RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)characterData, "activeCharacter"), "rangedDmgTyp"), 0))
		{
			currentMuzzleFlashes[currentMuzzleFlashIndex].transform.parent = wandMuzzle;
		}
		else
		{
			// Other types step through the ring. After the fifth such shot the index wraps to 0,
			// and the next Fire destroys the oldest flash.
			currentMuzzleFlashIndex = currentMuzzleFlashIndex + 1;
		}
		currentMuzzleFlashIndex = currentMuzzleFlashIndex % Extensions.get_length(currentMuzzleFlashes);
	}

	/// <summary>
	/// Removes the pinned type-0 flash from the current ring slot. For any other type it does
	/// nothing.
	/// </summary>
	public virtual void DestroyLastMuzzleFlashMB()
	{
		if (RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)characterData, "activeCharacter"), "rangedDmgTyp"), 0))
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)currentMuzzleFlashes[currentMuzzleFlashIndex]);
		}
	}

	/// <summary>
	/// Fires one icicle from the wand toward the point the aim ray hits, using the ranged damage
	/// and spinning it about the player's right axis. Nothing spawns when the ray misses.
	/// </summary>
	public virtual void Icicle()
	{
		if (UnityEngine.Physics.Raycast(((UnityEngine.Component)UnityEngine.Camera.main).transform.position, currentShotDirection, out hit, float.PositiveInfinity, (int)this.layerMask))
		{
			UnityEngine.GameObject pointHitObject = new UnityEngine.GameObject();
			pointHitObject.transform.position = hit.point;
			// The prefab starts with camera rotation and is then turned toward a temporary object
			// placed at the hit point, which is destroyed right after.
			UnityEngine.GameObject prefab = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)shotPrefabs[5], wandMuzzle.position, ((UnityEngine.Component)UnityEngine.Camera.main).transform.rotation);
			prefab.transform.LookAt(pointHitObject.transform);
			UnityEngine.Object.Destroy((UnityEngine.Object)pointHitObject);
			// The direction is measured from the wand, not the camera, so the icicle converges on
			// the aimed point.
			UnityEngine.Vector3 dir = (hit.point - wandMuzzle.position).normalized;
			UnityEngine.Vector3 velocity = (UnityEngine.Vector3)RuntimeServices.InvokeBinaryOperator("op_Multiply", (object)dir, (object)UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetIcicleSpeed", new object[0], typeof(UnityEngine.MonoBehaviour)));
			UnityEngine.Component projData = (UnityEngine.Component)((ProjectilePayload)prefab.GetComponent(typeof(ProjectilePayload)));
			RuntimeServices.SetProperty((object)projData, "dmgData", UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetRangedDmg", new object[0], typeof(UnityEngine.MonoBehaviour)));
			RuntimeServices.SetProperty((object)projData, "magicShooter", (object)this);
			prefab.rigidbody.velocity = velocity;
			// Torque about the player's right axis scaled by GetIcicleTorque gives an end-over-end
			// spin.
			UnityEngine.Vector3 torque = (UnityEngine.Vector3)RuntimeServices.InvokeBinaryOperator("op_Multiply", (object)player.transform.TransformDirection(UnityEngine.Vector3.right), (object)UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetIcicleTorque", new object[0], typeof(UnityEngine.MonoBehaviour)));
			prefab.rigidbody.AddTorque(torque);
		}
	}

	/// <summary>
	/// Shotgun of icicles in a random cone around the view. It is gated on a forward raycast
	/// hitting something; if that misses, nothing is fired. Ranged damage is split evenly across
	/// GetIcicleAmount pellets, and each pellet is resolved by its own raycast before a visual
	/// projectile is launched along it.
	/// </summary>
	public virtual void IcicleShotgun()
	{
		if (UnityEngine.Physics.Raycast(((UnityEngine.Component)UnityEngine.Camera.main).transform.position, ((UnityEngine.Component)UnityEngine.Camera.main).transform.forward, out hit, float.PositiveInfinity, (int)this.layerMask))
		{
			UnityEngine.GameObject prefab = null;
			UnityEngine.Vector3 tempPos = default(UnityEngine.Vector3);
			UnityEngine.Vector3 tempVelocity = default(UnityEngine.Vector3);
			UnityEngine.Component tempData = null;
			object amountOfIcicles = UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetIcicleAmount", new object[0], typeof(UnityEngine.MonoBehaviour));
			UnityEngine.RaycastHit tempHit = default(UnityEngine.RaycastHit);
			DmgData dmgData = null;
			object dmgObj = UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetRangedDmg", new object[0], typeof(UnityEngine.MonoBehaviour));
			if (!(dmgObj is DmgData))
			{
				dmgObj = RuntimeServices.Coerce(dmgObj, typeof(DmgData));
			}
			dmgData = (DmgData)dmgObj;
			// Per-pellet damage. For example, 40 damage and 8 icicles gives 5 per icicle.
			dmgData.dmg[0] = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Division", (object)dmgData.dmg[0], amountOfIcicles));
			float speed = RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetIcicleSpeed", new object[0], typeof(UnityEngine.MonoBehaviour)));
			UnityEngine.GameObject fireOrigin = new UnityEngine.GameObject();
			fireOrigin.transform.position = ((UnityEngine.Component)UnityEngine.Camera.main).transform.position;
			UnityEngine.Quaternion rot = default(UnityEngine.Quaternion);
			float maxSpread = RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetMaxIcicleSpread", new object[0], typeof(UnityEngine.MonoBehaviour)));
			// The count comes back untyped, so the comparison runs through the runtime operator
			// helper.
			for (int i = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", (object)i, amountOfIcicles)); i++)
			{
				fireOrigin.transform.rotation = ((UnityEngine.Component)UnityEngine.Camera.main).transform.rotation;
				// A random roll about the view axis (integer Range gives 0 to 359) followed by a
				// pitch of up to maxSpread degrees puts each pellet somewhere in a cone of that
				// half-angle.
				fireOrigin.transform.Rotate(new UnityEngine.Vector3(0f, 0f, UnityEngine.Random.Range(0, 360)), UnityEngine.Space.Self);
				fireOrigin.transform.Rotate(new UnityEngine.Vector3(UnityEngine.Random.Range(0f, maxSpread), 0f, 0f), UnityEngine.Space.Self);
				UnityEngine.Vector3 dir = fireOrigin.transform.forward;
				if (UnityEngine.Physics.Raycast(((UnityEngine.Component)UnityEngine.Camera.main).transform.position, dir, out tempHit, float.PositiveInfinity, (int)this.layerMask))
				{
					// Hits on layer 16 are applied at once through the enemy's behaviour: a
					// headshot when the collider is flagged as head, otherwise a normal ranged
					// hit.
					if (RuntimeServices.EqualityOperator(((UnityEngine.Component)tempHit.transform).gameObject.layer, 16))
					{
						UnityEngine.Component enemyCollider = (UnityEngine.Component)((EnemyColliderScript)((UnityEngine.Component)tempHit.transform).gameObject.GetComponent(typeof(EnemyColliderScript)));
						if (RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)enemyCollider, "head")))
						{
							UnityScript.Lang.UnityRuntimeServices.Invoke((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)enemyCollider, "enemyGeneralBehaviour"), "TakeRangedHeadshot", new object[]
							{
								tempHit.point,
								-dir,
								dmgData
							}, typeof(UnityEngine.MonoBehaviour));
						}
						else
						{
							UnityScript.Lang.UnityRuntimeServices.Invoke((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)enemyCollider, "enemyGeneralBehaviour"), "TakeRangedHit", new object[]
							{
								tempHit.point,
								-dir,
								dmgData,
								true
							}, typeof(UnityEngine.MonoBehaviour));
						}
					}
					// The projectile keeps the pellet's offset from the view direction, applied as
					// a rotation from camera forward to the pellet direction.
					rot = UnityEngine.Quaternion.FromToRotation(((UnityEngine.Component)UnityEngine.Camera.main).transform.forward, dir);
					prefab = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)shotPrefabs[5], wandMuzzle.position, rot);
					tempData = (UnityEngine.Component)((ProjectilePayload)prefab.GetComponent(typeof(ProjectilePayload)));
					// Each projectile gets a fresh GetRangedDmg result, and its first damage entry
					// is then overwritten with the per-icicle share.
					RuntimeServices.SetProperty((object)tempData, "dmgData", UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetRangedDmg", new object[0], typeof(UnityEngine.MonoBehaviour)));
					RuntimeServices.SetSlice((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)tempData, "dmgData"), "dmg", new object[]
					{
						0,
						dmgData.dmg[0]
					});
					RuntimeServices.SetProperty((object)tempData, "magicShooter", (object)this);
					// For hits on a rigidbody the impact point is stored local to the collider, so
					// the projectile can track a moving target. Otherwise the world point is
					// stored.
					if ((bool)(UnityEngine.Object)tempHit.rigidbody)
					{
						RuntimeServices.SetProperty((object)tempData, "projectedImpactPoint", (object)((UnityEngine.Component)tempHit.collider).transform.InverseTransformPoint(tempHit.point));
					}
					else
					{
						RuntimeServices.SetProperty((object)tempData, "projectedImpactPoint", (object)tempHit.point);
					}
					// Velocity magnitude equals GetIcicleSpeed along the pellet direction. Pellets
					// whose ray hits nothing are not spawned at all.
					tempVelocity = (UnityEngine.Vector3)RuntimeServices.InvokeBinaryOperator("op_Multiply", (object)dir, (object)UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetIcicleSpeed", new object[0], typeof(UnityEngine.MonoBehaviour)));
					prefab.rigidbody.velocity = tempVelocity;
				}
			}
			UnityEngine.Object.Destroy((UnityEngine.Object)fireOrigin);
		}
	}

	/// <summary>
	/// Launches a fireball from the wand along the camera's forward axis at GetFireballSpeed, with
	/// lifetime, splash radius and ranged damage from CharacterData.
	/// </summary>
	public virtual void Fireball(bool explodeOnImpact)
	{
		UnityEngine.GameObject prefab = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)shotPrefabs[3], wandMuzzle.position, ((UnityEngine.Component)UnityEngine.Camera.main).transform.rotation);
		prefab.rigidbody.velocity = (UnityEngine.Vector3)RuntimeServices.InvokeBinaryOperator("op_Multiply", (object)((UnityEngine.Component)UnityEngine.Camera.main).transform.TransformDirection(UnityEngine.Vector3.forward), (object)UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetFireballSpeed", new object[0], typeof(UnityEngine.MonoBehaviour)));
		UnityEngine.Component fireballData = (UnityEngine.Component)((FireballPayload)prefab.GetComponent(typeof(FireballPayload)));
		RuntimeServices.SetProperty((object)fireballData, "lifetime", UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetFireballLifetime", new object[0], typeof(UnityEngine.MonoBehaviour)));
		RuntimeServices.SetProperty((object)fireballData, "splashRadius", UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetFireballSplash", new object[0], typeof(UnityEngine.MonoBehaviour)));
		// Set from Fire's altFire argument, so the alternate attack picks whether the fireball
		// explodes on contact.
		RuntimeServices.SetProperty((object)fireballData, "explodeOnImpact", (object)explodeOnImpact);
		RuntimeServices.SetProperty((object)fireballData, "dmgData", UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetRangedDmg", new object[0], typeof(UnityEngine.MonoBehaviour)));
	}

	/// <summary>
	/// Coroutine for rangedDmgTyp 1. It throws the held object if there is one, otherwise spawns
	/// the blast prefab at the camera, then shows the blast effect for two seconds.
	/// </summary>
	public virtual IEnumerator KineticBlast()
	{
		float range = RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetKineticBlastRange", new object[0], typeof(UnityEngine.MonoBehaviour)));
		float force = RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetKineticBlastForce", new object[0], typeof(UnityEngine.MonoBehaviour)));
		// Throwing releases the hold first. With holdingObject false, MoveObjectToGrabPosition
		// stops on its next step; it has not resumed yet, so objectHeld is still set for the lines
		// below.
		if (holdingObject)
		{
			holdingObject = false;
			objectHeld.rigidbody.useGravity = true;
			// Flags the object as thrown when it has PhysicsObjectBehaviour; objects without one
			// are still thrown.
			if ((bool)(UnityEngine.Object)(PhysicsObjectBehaviour)((UnityEngine.Component)objectHeld.rigidbody).gameObject.GetComponent(typeof(PhysicsObjectBehaviour)))
			{
				((PhysicsObjectBehaviour)((UnityEngine.Component)objectHeld.rigidbody).gameObject.GetComponent(typeof(PhysicsObjectBehaviour))).beingThrown = true;
			}
			// Throw speed equals GetKineticBlastForce along camera forward.
			objectHeld.rigidbody.velocity = (UnityEngine.Vector3)RuntimeServices.InvokeBinaryOperator("op_Multiply", (object)((UnityEngine.Component)UnityEngine.Camera.main).transform.forward, (object)UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetKineticBlastForce", new object[0], typeof(UnityEngine.MonoBehaviour)));
		}
		else
		{
			UnityEngine.Object.Instantiate((UnityEngine.Object)shotPrefabs[1], ((UnityEngine.Component)UnityEngine.Camera.main).transform.position, ((UnityEngine.Component)UnityEngine.Camera.main).transform.rotation);
		}
		kineticBlastFXGO.SetActive(true);
		kineticBlastAnimat.SetTrigger("Blast");
		float t = 0f;
		// About two seconds of frames before the effect object is switched off again.
		while (t < 2f)
		{
			yield return new UnityEngine.WaitForEndOfFrame();
			t += UnityEngine.Time.deltaTime;
		}
		kineticBlastFXGO.SetActive(false);
	}

	/// <summary>
	/// Toggles telekinetic holding. With nothing held it tries to pick up what InteractionRaycast
	/// points at; with something held it drops it with gravity restored. Each change plays its own
	/// one-shot sound on the muzzle source.
	/// </summary>
	public virtual void GrabObject()
	{
		if (!holdingObject)
		{
			// A pickup needs a hit object with a rigidbody, on layer 14, with gravity on. Held
			// objects have gravity off, so one already floating fails this test.
			if (RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)interactionRaycast, "hitObject")) && RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)interactionRaycast, "hitObject"), "rigidbody")) && RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)interactionRaycast, "hitObject"), "layer"), 14) && RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)interactionRaycast, "hitObject"), "rigidbody"), "useGravity")))
			{
				// The object also needs PhysicsObjectBehaviour and a mass below GetMaxGrabWeight.
				// Otherwise the too-heavy notice is shown.
				if (RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.Invoke((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)interactionRaycast, "hitObject"), "rigidbody"), "gameObject"), "GetComponent", new object[]
				{
					typeof(PhysicsObjectBehaviour)
				}, typeof(UnityEngine.MonoBehaviour))) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)interactionRaycast, "hitObject"), "rigidbody"), "mass"), (object)UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetMaxGrabWeight", new object[0], typeof(UnityEngine.MonoBehaviour)))))
				{
					MagicShooter magicShooter = this;
					object obj = UnityScript.Lang.UnityRuntimeServices.GetProperty((object)interactionRaycast, "hitObject");
					if (!(obj is UnityEngine.GameObject))
					{
						obj = RuntimeServices.Coerce(obj, typeof(UnityEngine.GameObject));
					}
					magicShooter.objectHeld = (UnityEngine.GameObject)obj;
					// Gravity is turned off so the pull in MoveObjectToGrabPosition is not fought
					// by falling.
					objectHeld.rigidbody.useGravity = false;
					holdingObject = true;
					// Started after holdingObject is set, because the coroutine loops only while
					// that flag is true.
					this.StartCoroutine(MoveObjectToGrabPosition());
					muzzleAudioSource.loop = false;
					muzzleAudioSource.Stop();
					UnityEngine.AudioSource audioSource = muzzleAudioSource;
					object obj2 = UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sounds"), "kineticPickUp");
					if (!(obj2 is UnityEngine.AudioClip))
					{
						obj2 = RuntimeServices.Coerce(obj2, typeof(UnityEngine.AudioClip));
					}
					audioSource.PlayOneShot((UnityEngine.AudioClip)obj2);
				}
				else
				{
					UnityScript.Lang.UnityRuntimeServices.Invoke((object)messageText, "SpawnNoticeText", new object[]
					{
						(object)"TOO HEAVY TO LIFT",
						(object)100
					}, typeof(UnityEngine.MonoBehaviour));
				}
			}
		}
		else
		{
			// Only the flag and gravity are reset here. The coroutine clears objectHeld on its
			// next step.
			holdingObject = false;
			objectHeld.rigidbody.useGravity = true;
			muzzleAudioSource.loop = false;
			muzzleAudioSource.Stop();
			UnityEngine.AudioSource audioSource2 = muzzleAudioSource;
			object obj3 = UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sounds"), "kineticDrop");
			if (!(obj3 is UnityEngine.AudioClip))
			{
				obj3 = RuntimeServices.Coerce(obj3, typeof(UnityEngine.AudioClip));
			}
			audioSource2.PlayOneShot((UnityEngine.AudioClip)obj3);
		}
	}

	/// <summary>
	/// Pulls the held object toward objectGrabPoint each physics step while holdingObject is true,
	/// then clears objectHeld once the hold ends.
	/// </summary>
	public virtual IEnumerator MoveObjectToGrabPosition()
	{
		while (holdingObject)
		{
			// Interpolating by objectGrabSmoothTime (0.5 by default) every step closes a large
			// part of the remaining gap each time, so the object settles quickly and follows the
			// grab point as it moves.
			objectHeld.transform.position = UnityEngine.Vector3.Slerp(objectHeld.transform.position, this.objectGrabPoint.position, objectGrabSmoothTime);
			yield return new UnityEngine.WaitForFixedUpdate();
		}
		// Runs only after the hold flag has dropped, so the release and throw code above can still
		// use objectHeld first.
		objectHeld = null;
	}

	/// <summary>
	/// Bursts ten arcane projectiles from pos in random directions, each carrying a tenth of dmg
	/// multiplied by GetMagicDmgMulti(2). Only directions whose raycast hits something spawn a
	/// projectile.
	/// </summary>
	public virtual void Starburst(UnityEngine.Vector3 pos, float dmg)
	{
		int numberOfShots = 10;
		UnityEngine.GameObject prefab = null;
		UnityEngine.Component projData = null;
		UnityEngine.Vector3 shotDir = default(UnityEngine.Vector3);
		UnityEngine.RaycastHit tempHit = default(UnityEngine.RaycastHit);
		UnityEngine.Vector3 tempShotVelocity = default(UnityEngine.Vector3);
		UnityEngine.ParticleSystem pS = null;
		// Plays the type-2 shot on the muzzle source and a second arcaneShot clip on the weapon
		// source, each at a random pitch.
		PlaySoundShoot(2);
		object soundObj = RuntimeServices.GetSlice((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sounds"), "arcaneShot", new object[]
		{
			UnityEngine.Random.Range(0, RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sounds"), "arcaneShot"), "length")))
		});
		if (!(soundObj is UnityEngine.AudioClip))
		{
			soundObj = RuntimeServices.Coerce(soundObj, typeof(UnityEngine.AudioClip));
		}
		UnityEngine.AudioClip soundClip = (UnityEngine.AudioClip)soundObj;
		weaponAudioSource.pitch = UnityEngine.Random.Range(0.85f, 1.15f);
		weaponAudioSource.PlayOneShot(soundClip);
		for (int i = 0; i < numberOfShots; i++)
		{
			// Each component is drawn from -1 to 1, so directions are spread over a cube around
			// pos.
			shotDir = new UnityEngine.Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
			if (UnityEngine.Physics.Raycast(pos, shotDir, out tempHit, float.PositiveInfinity, (int)layerMask))
			{
				prefab = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)shotPrefabs[2], pos, UnityEngine.Quaternion.identity);
				projData = (UnityEngine.Component)((ProjectilePayload)prefab.GetComponent(typeof(ProjectilePayload)));
				// Each projectile gets a new DmgData built field by field instead of the
				// character's ranged damage.
				RuntimeServices.SetProperty((object)projData, "dmgData", (object)new DmgData());
				float[] dmgValues = new float[1];
				object dmgDataForDmg = UnityScript.Lang.UnityRuntimeServices.GetProperty((object)projData, "dmgData");
				RuntimeServices.SetProperty(dmgDataForDmg, "dmg", dmgValues);
				// After each field write, this helper writes the updated dmgData back onto
				// projData so the change sticks.
				UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]
				{
					new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(projData, "dmgData", dmgDataForDmg)
				});
				// For example, dmg 50 gives 5 per projectile before GetMagicDmgMulti(2) is
				// applied.
				RuntimeServices.SetSlice((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)projData, "dmgData"), "dmg", new object[]
				{
					0,
					RuntimeServices.InvokeBinaryOperator("op_Multiply", (object)(dmg / numberOfShots), (object)UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetMagicDmgMulti", new object[]
					{
						2
					}, typeof(UnityEngine.MonoBehaviour)))
				});
				int[] typeValues = new int[1];
				object dmgDataForType = UnityScript.Lang.UnityRuntimeServices.GetProperty((object)projData, "dmgData");
				RuntimeServices.SetProperty(dmgDataForType, "type", typeValues);
				UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]
				{
					new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(projData, "dmgData", dmgDataForType)
				});
				RuntimeServices.SetSlice((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)projData, "dmgData"), "type", new object[]
				{
					0,
					2
				});
				bool[] critValues = new bool[1];
				object dmgDataForCrit = UnityScript.Lang.UnityRuntimeServices.GetProperty((object)projData, "dmgData");
				RuntimeServices.SetProperty(dmgDataForCrit, "crit", critValues);
				UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]
				{
					new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(projData, "dmgData", dmgDataForCrit)
				});
				RuntimeServices.SetSlice((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)projData, "dmgData"), "crit", new object[]
				{
					0,
					false
				});
				int knockbackValue = 0;
				object dmgDataForKnockback = UnityScript.Lang.UnityRuntimeServices.GetProperty((object)projData, "dmgData");
				RuntimeServices.SetProperty(dmgDataForKnockback, "knockback", knockbackValue);
				UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]
				{
					new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(projData, "dmgData", dmgDataForKnockback)
				});
				bool sprintingValue = false;
				object dmgDataForSprinting = UnityScript.Lang.UnityRuntimeServices.GetProperty((object)projData, "dmgData");
				RuntimeServices.SetProperty(dmgDataForSprinting, "sprinting", sprintingValue);
				UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]
				{
					new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(projData, "dmgData", dmgDataForSprinting)
				});
				bool spikedValue = false;
				object dmgDataForSpiked = UnityScript.Lang.UnityRuntimeServices.GetProperty((object)projData, "dmgData");
				RuntimeServices.SetProperty(dmgDataForSpiked, "spiked", spikedValue);
				UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]
				{
					new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(projData, "dmgData", dmgDataForSpiked)
				});
				// The shooter reference lets the projectile call back into this component.
				RuntimeServices.SetProperty((object)projData, "magicShooter", (object)this);
				// Moving rigidbody targets get a collider-local impact point; static hits keep the
				// world point.
				if ((bool)(UnityEngine.Object)tempHit.rigidbody)
				{
					RuntimeServices.SetProperty((object)projData, "projectedImpactPoint", (object)((UnityEngine.Component)tempHit.collider).transform.InverseTransformPoint(tempHit.point));
				}
				else
				{
					RuntimeServices.SetProperty((object)projData, "projectedImpactPoint", (object)tempHit.point);
				}
				tempShotVelocity = (UnityEngine.Vector3)RuntimeServices.InvokeBinaryOperator("op_Multiply", (object)shotDir, (object)UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetArcaneProjectileSpeed", new object[0], typeof(UnityEngine.MonoBehaviour)));
				pS = (UnityEngine.ParticleSystem)((UnityEngine.Component)prefab.transform.FindChild("Particle System")).GetComponent(typeof(UnityEngine.ParticleSystem));
				pS.Play();
				prefab.rigidbody.velocity = tempShotVelocity;
			}
		}
	}

	/// <summary>
	/// Fires a projectile from the wand toward the aim raycast's hit point. Damage is scaled by the
	/// charge frames, and the projectile stores its projected impact point and a link back here.
	/// Type 0 uses the piercing speed, and type 2 the arcane speed plus the charged size and spin.
	/// Nothing spawns when the ray misses.
	/// </summary>
	public virtual void StraightShot(int type)
	{
		if (UnityEngine.Physics.Raycast(((UnityEngine.Component)UnityEngine.Camera.main).transform.position, currentShotDirection, out hit, float.PositiveInfinity, (int)this.layerMask))
		{
			// Replaces the single shared anchor object, which also removes a lightning bolt still
			// parented to the old one.
			UnityEngine.Object.Destroy((UnityEngine.Object)currentMuzzlePosition);
			currentMuzzlePosition = new UnityEngine.GameObject("Current Muzzle Position");
			currentMuzzlePosition.transform.position = wandMuzzle.position;
			UnityEngine.GameObject prefab = null;
			prefab = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)shotPrefabs[type], currentMuzzlePosition.transform.position, UnityEngine.Quaternion.identity);
			UnityEngine.GameObject pointHitObject = new UnityEngine.GameObject();
			pointHitObject.transform.position = hit.point;
			// Aims the prefab by looking at a temporary object at the hit point, then discards
			// that object.
			prefab.transform.LookAt(pointHitObject.transform);
			UnityEngine.Object.Destroy((UnityEngine.Object)pointHitObject);
			UnityEngine.Component projData = (UnityEngine.Component)((ProjectilePayload)prefab.GetComponent(typeof(ProjectilePayload)));
			RuntimeServices.SetProperty((object)projData, "dmgData", UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetRangedDmg", new object[0], typeof(UnityEngine.MonoBehaviour)));
			// Multiplies the first damage entry by GetArcaneCharge(framesCharged). For uncharged
			// fire the count is 0, since only StartChargedShot raises it and Fire clears it.
			RuntimeServices.SetSlice((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)projData, "dmgData"), "dmg", new object[]
			{
				0,
				RuntimeServices.InvokeBinaryOperator("op_Multiply", (object)RuntimeServices.GetSlice((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)projData, "dmgData"), "dmg", new object[]
				{
					0
				}), (object)UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetArcaneCharge", new object[]
				{
					framesCharged
				}, typeof(UnityEngine.MonoBehaviour)))
			});
			// For rigidbody hits the target point is stored local to the collider, so a moving
			// target can still be met. Otherwise it is the world point.
			if ((bool)(UnityEngine.Object)hit.rigidbody)
			{
				RuntimeServices.SetProperty((object)projData, "projectedImpactPoint", (object)((UnityEngine.Component)hit.collider).transform.InverseTransformPoint(hit.point));
			}
			else
			{
				RuntimeServices.SetProperty((object)projData, "projectedImpactPoint", (object)hit.point);
			}
			RuntimeServices.SetProperty((object)projData, "magicShooter", (object)this);
			UnityEngine.Vector3 shotVelocity = default(UnityEngine.Vector3);
			// Only types 0 and 2 set a speed. Any other type would leave the velocity at zero.
			if (RuntimeServices.EqualityOperator(type, 0))
			{
				shotVelocity = (UnityEngine.Vector3)RuntimeServices.InvokeBinaryOperator("op_Multiply", (object)(hit.point - ((UnityEngine.Component)wandMuzzle).transform.position).normalized, (object)UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetPiercingProjectileSpeed", new object[0], typeof(UnityEngine.MonoBehaviour)));
			}
			else if (RuntimeServices.EqualityOperator(type, 2))
			{
				shotVelocity = (UnityEngine.Vector3)RuntimeServices.InvokeBinaryOperator("op_Multiply", (object)(hit.point - ((UnityEngine.Component)wandMuzzle).transform.position).normalized, (object)UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetArcaneProjectileSpeed", new object[0], typeof(UnityEngine.MonoBehaviour)));
				// Re-emits the trail particles with the charged size and the stored spin, and sets
				// the trail width to match.
				UnityEngine.ParticleSystem pS = (UnityEngine.ParticleSystem)((UnityEngine.Component)prefab.transform.FindChild("Particle System")).GetComponent(typeof(UnityEngine.ParticleSystem));
				pS.startSize = shotSize;
				pS.startRotation = starAngularVelocity;
				pS.Stop();
				pS.Clear();
				pS.Play();
				((UnityEngine.TrailRenderer)prefab.GetComponent(typeof(UnityEngine.TrailRenderer))).startWidth = shotSize;
			}
			prefab.rigidbody.velocity = shotVelocity;
		}
	}

	/// <summary>
	/// Instant lightning hit plus bolt graphic. In normal mode it raycasts from the camera, applies
	/// damage or force to what it hits, may start a chain, then draws a jagged line from
	/// graphicStartPos. In chain mode it skips the hit logic and draws from graphicStartPos toward
	/// targetPos.
	/// </summary>
	public virtual void LightningShot(UnityEngine.Vector3 graphicStartPos, UnityEngine.Vector3 shotDirection, UnityEngine.Vector3 targetPos, bool chainLightning)
	{
		// The raycast runs first in both modes. Chain mode carries on whatever its result.
		if (UnityEngine.Physics.Raycast(((UnityEngine.Component)UnityEngine.Camera.main).transform.position, shotDirection, out hit, float.PositiveInfinity, (int)this.layerMask) || chainLightning)
		{
			float distanceOfShot = 0f;
			if (!chainLightning)
			{
				DmgData lightningDmg = null;
				// Layer 16 hits go to the enemy behaviour as a headshot or a normal hit, and then
				// may roll to chain.
				if (RuntimeServices.EqualityOperator(((UnityEngine.Component)hit.transform).gameObject.layer, 16))
				{
					UnityEngine.Component enemyCollider = (UnityEngine.Component)((EnemyColliderScript)((UnityEngine.Component)hit.transform).gameObject.GetComponent(typeof(EnemyColliderScript)));
					object dmgObj = UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetRangedDmg", new object[0], typeof(UnityEngine.MonoBehaviour));
					if (!(dmgObj is DmgData))
					{
						dmgObj = RuntimeServices.Coerce(dmgObj, typeof(DmgData));
					}
					lightningDmg = (DmgData)dmgObj;
					if (RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)enemyCollider, "head")))
					{
						UnityScript.Lang.UnityRuntimeServices.Invoke((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)enemyCollider, "enemyGeneralBehaviour"), "TakeRangedHeadshot", new object[]
						{
							hit.point,
							-shotDirection,
							lightningDmg
						}, typeof(UnityEngine.MonoBehaviour));
					}
					else
					{
						UnityScript.Lang.UnityRuntimeServices.Invoke((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)enemyCollider, "enemyGeneralBehaviour"), "TakeRangedHit", new object[]
						{
							hit.point,
							-shotDirection,
							lightningDmg,
							true
						}, typeof(UnityEngine.MonoBehaviour));
					}
					// Chains when a uniform 0..1 roll is below GetChainLightningChance. The struck
					// enemy's ID is passed so it is not jumped to again.
					if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", (object)UnityEngine.Random.value, (object)UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetChainLightningChance", new object[0], typeof(UnityEngine.MonoBehaviour)))))
					{
						this.StartCoroutine(ChainLightning(hit.point, RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)enemyCollider, "enemyGeneralBehaviour"), "instance"), "iD")), lightningDmg));
					}
				}
				else if ((bool)(UnityEngine.Object)hit.rigidbody)
				{
					// Non-kinematic bodies get an impulse of lightningForce along the shot, 100 by
					// default. Damage to PhysicsObjectBehaviour and DestructibleUniversal targets
					// is handled independently below.
					if (!hit.rigidbody.isKinematic)
					{
						hit.rigidbody.AddForceAtPosition(lightningForce * shotDirection, hit.point, UnityEngine.ForceMode.Impulse);
					}
					if ((bool)(UnityEngine.Object)(PhysicsObjectBehaviour)((UnityEngine.Component)hit.transform).gameObject.GetComponent(typeof(PhysicsObjectBehaviour)))
					{
						PhysicsObjectBehaviour physObj = (PhysicsObjectBehaviour)((UnityEngine.Component)hit.transform).gameObject.GetComponent(typeof(PhysicsObjectBehaviour));
						if (physObj.destructible)
						{
							object dmgObj = UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetRangedDmg", new object[0], typeof(UnityEngine.MonoBehaviour));
							if (!(dmgObj is DmgData))
							{
								dmgObj = RuntimeServices.Coerce(dmgObj, typeof(DmgData));
							}
							lightningDmg = (DmgData)dmgObj;
							physObj.TakeDmg(lightningDmg.dmg[0]);
						}
					}
					if ((bool)(UnityEngine.Object)(DestructibleUniversal)((UnityEngine.Component)hit.transform).gameObject.GetComponent(typeof(DestructibleUniversal)))
					{
						DestructibleUniversal destObj = (DestructibleUniversal)((UnityEngine.Component)hit.transform).gameObject.GetComponent(typeof(DestructibleUniversal));
						if (destObj.takeProjectileDamage)
						{
							if (lightningDmg == null)
							{
								object dmgObj = UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetRangedDmg", new object[0], typeof(UnityEngine.MonoBehaviour));
								if (!(dmgObj is DmgData))
								{
									dmgObj = RuntimeServices.Coerce(dmgObj, typeof(DmgData));
								}
								lightningDmg = (DmgData)dmgObj;
							}
							destObj.TakeDmg(lightningDmg.dmg[0]);
						}
					}
				}
				// The bolt length in normal mode is the raycast distance.
				distanceOfShot = hit.distance;
			}
			else
			{
				// In chain mode the length is the straight distance between the two given points.
				distanceOfShot = (targetPos - graphicStartPos).magnitude;
			}
			// The new anchor takes the camera's rotation, and the bolt is parented under it. The
			// next shot destroys the anchor and the bolt with it.
			UnityEngine.Object.Destroy((UnityEngine.Object)currentMuzzlePosition);
			currentMuzzlePosition = new UnityEngine.GameObject();
			currentMuzzlePosition.transform.position = graphicStartPos;
			currentMuzzlePosition.transform.rotation = ((UnityEngine.Component)UnityEngine.Camera.main).transform.rotation;
			lightningBolt = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)shotPrefabs[4], graphicStartPos, UnityEngine.Quaternion.identity);
			lightningBolt.transform.parent = currentMuzzlePosition.transform;
			// For example, a 250-unit shot gives round(2.5 × 10) = 25 vertices.
			int segments = (int)UnityEngine.Mathf.Round(distanceOfShot / 100f * lightningSegmentsPerHundred);
			UnityEngine.LineRenderer line = (UnityEngine.LineRenderer)lightningBolt.GetComponent(typeof(UnityEngine.LineRenderer));
			line.SetVertexCount(segments);
			line.SetPosition(0, UnityEngine.Vector3.zero);
			// The bolt prefab's displacer child is random-walked each segment, and its local
			// position becomes the next vertex.
			UnityEngine.Transform myTransform = lightningBolt.transform.Find("displacer");
			UnityEngine.GameObject endPoint = new UnityEngine.GameObject();
			endPoint.transform.position = hit.point;
			lightningBolt.transform.LookAt(endPoint.transform);
			UnityEngine.Object.Destroy((UnityEngine.Object)endPoint);
			// Spacing of vertices along the bolt's forward axis. With 250 units and 25 segments
			// each step is 10 units.
			float maxHeight = hit.distance / segments;
			float angleXStep = 180 / segments;
			UnityEngine.Vector3 pos = UnityEngine.Vector3.zero;
			// Longer bolts may wander further: at 250 units mDMulti is 1 + 2.5 × 1 = 3.5, so the
			// sideways limit is 60 × 3.5 = 210.
			float mDMulti = 1f + distanceOfShot / 100f * mDMultiPerHundred;
			// Vertex 0 stays at the origin and the rest are placed in order.
			for (int i = 1; i < segments; i++)
			{
				// The z of the walk is set directly, so vertex i sits i × maxHeight along the
				// bolt.
				float addToVar = maxHeight * i;
				UnityEngine.Vector3 displacerPos = myTransform.localPosition;
				displacerPos.z = addToVar;
				myTransform.localPosition = displacerPos;
				// Each axis takes a random step of up to ±segmentDisplacerMaxStep, ±1 by default.
				float newX = myTransform.localPosition.x + UnityEngine.Random.Range(-segmentDisplacerMaxStep, segmentDisplacerMaxStep);
				displacerPos = myTransform.localPosition;
				displacerPos.x = newX;
				myTransform.localPosition = displacerPos;
				float newY = myTransform.localPosition.y + UnityEngine.Random.Range(-segmentDisplacerMaxStep, segmentDisplacerMaxStep);
				displacerPos = myTransform.localPosition;
				displacerPos.y = newY;
				myTransform.localPosition = displacerPos;
				// Past the limit, a step of half to one full max step back toward the centre is
				// applied, so the walk drifts back instead of being clamped.
				if (myTransform.localPosition.x > segmentMaxDisplacement * mDMulti)
				{
					newX = myTransform.localPosition.x - UnityEngine.Random.Range(segmentDisplacerMaxStep / 2, segmentDisplacerMaxStep);
					displacerPos = myTransform.localPosition;
					displacerPos.x = newX;
					myTransform.localPosition = displacerPos;
				}
				else if (myTransform.localPosition.x < -segmentMaxDisplacement * mDMulti)
				{
					newX = myTransform.localPosition.x + UnityEngine.Random.Range(segmentDisplacerMaxStep / 2, segmentDisplacerMaxStep);
					displacerPos = myTransform.localPosition;
					displacerPos.x = newX;
					myTransform.localPosition = displacerPos;
				}
				if (myTransform.localPosition.y > segmentMaxDisplacement * mDMulti)
				{
					newY = myTransform.localPosition.y - UnityEngine.Random.Range(segmentDisplacerMaxStep / 2, segmentDisplacerMaxStep);
					displacerPos = myTransform.localPosition;
					displacerPos.y = newY;
					myTransform.localPosition = displacerPos;
				}
				else if (myTransform.localPosition.y < -segmentMaxDisplacement * mDMulti)
				{
					newY = myTransform.localPosition.y + UnityEngine.Random.Range(segmentDisplacerMaxStep / 2, segmentDisplacerMaxStep);
					displacerPos = myTransform.localPosition;
					displacerPos.y = newY;
					myTransform.localPosition = displacerPos;
				}
				// The walk position is copied and its x and y are scaled by the sine of i ×
				// angleXStep before use, so the displacer itself keeps its unscaled walk.
				pos = myTransform.localPosition;
				pos.x = pos.x * UnityEngine.Mathf.Sin(i * angleXStep);
				pos.y = pos.y * UnityEngine.Mathf.Sin(i * angleXStep);
				line.SetPosition(i, pos);
			}
			if ((bool)(UnityEngine.Object)lightningImpactA)
			{
				UnityEngine.Object.Destroy((UnityEngine.Object)lightningImpactA);
			}
			// The impact effect replaces the previous one, and its prefab is picked at random from
			// the active type's set. Range −0.499 to length − 0.501, rounded, gives each index 0
			// to length − 1 about an equal share.
			lightningImpactA = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)muzzleFlashPrefabs[RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)characterData, "activeCharacter"), "rangedDmgTyp"))].array[(int)UnityEngine.Mathf.Round(UnityEngine.Random.Range(-0.499f, (int)Extensions.get_length(muzzleFlashPrefabs[RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)characterData, "activeCharacter"), "rangedDmgTyp"))].array) - 0.501f))], hit.point, UnityEngine.Quaternion.identity);
			// Fading runs on its own coroutine, so the shot returns at once.
			StartCoroutine(VanishBoltOverTime(lightningBolt));
		}
	}

	/// <summary>
	/// Thins the bolt's line and shrinks its x and y scale over boltVanishFrames physics steps,
	/// then removes the LineRenderer.
	/// </summary>
	public virtual IEnumerator VanishBoltOverTime(UnityEngine.GameObject bolt)
	{
		UnityEngine.LineRenderer line = (UnityEngine.LineRenderer)bolt.GetComponent(typeof(UnityEngine.LineRenderer));
		float width = 1f;
		for (int i = 0; i < boltVanishFrames; i++)
		{
			yield return new UnityEngine.WaitForFixedUpdate();
			// With 15 frames the width runs from 1 down to 1 − 14/15 ≈ 0.07, and the scale from 1
			// down to about 0.53.
			width = 1f - i / boltVanishFrames;
			line.SetWidth(width, width);
			UnityEngine.Vector3 boltScale = bolt.transform.localScale;
			boltScale.x = 0.5f + width * 0.5f;
			bolt.transform.localScale = boltScale;
			boltScale = bolt.transform.localScale;
			boltScale.y = 0.5f + width * 0.5f;
			bolt.transform.localScale = boltScale;
		}
		// Only the LineRenderer component is destroyed. The bolt GameObject stays under
		// currentMuzzlePosition until the next shot destroys that anchor.
		UnityEngine.Object.Destroy((UnityEngine.Object)line);
	}

	/// <summary>
	/// Coroutine that hops lightning between nearby enemies. Every chainLightningDelay seconds, up
	/// to GetChainLightningJumps times, it looks for an enemy not yet struck near the last
	/// position. It draws a chain bolt to that enemy, applies reduced damage, and searches again
	/// around it.
	/// </summary>
	public virtual IEnumerator ChainLightning(UnityEngine.Vector3 origin, int nmeID, DmgData initialDmg)
	{
		int jumps = RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetChainLightningJumps", new object[0], typeof(UnityEngine.MonoBehaviour)));
		float range = RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetChainLightningRange", new object[0], typeof(UnityEngine.MonoBehaviour)));
		// Enemies are searched only on nmeLayerMask, within GetChainLightningRange of the first
		// hit.
		UnityEngine.Collider[] nearbyColliders = UnityEngine.Physics.OverlapSphere(origin, range, (int)nmeLayerMask);
		UnityEngine.Component enemyCollider = null;
		// IDs of enemies already struck, starting with the first target's ID.
		UnityScript.Lang.Array hitIDs = new UnityScript.Lang.Array();
		hitIDs.Push(nmeID);
		UnityEngine.Vector3 lastPos = origin;
		UnityEngine.Vector3 targetPos = default(UnityEngine.Vector3);
		bool alreadyHit = false;
		DmgData chainDmg = initialDmg;
		// chainDmg is the same object as initialDmg, so this multiplication changes the first
		// shot's DmgData in place after its hit was already applied. For example, 20 × 0.5 gives
		// 10 per jump.
		chainDmg.dmg[0] = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", (object)chainDmg.dmg[0], (object)UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetChainLightningDmgAmount", new object[0], typeof(UnityEngine.MonoBehaviour))));
		bool foundTarget = false;
		// Each jump iteration costs a delay even when no target is found, and the collider list is
		// kept until a jump succeeds.
		for (int jump = 0; jump < jumps; jump++)
		{
			yield return new UnityEngine.WaitForSeconds(chainLightningDelay);
			foundTarget = false;
			// After this scan, enemyCollider and alreadyHit hold the values from the last live
			// collider in the array, and foundTarget is true when at least one collider survived.
			for (int c = 0; c < Extensions.get_length(nearbyColliders); c++)
			{
				if ((bool)(UnityEngine.Object)nearbyColliders[c])
				{
					enemyCollider = (UnityEngine.Component)((EnemyColliderScript)nearbyColliders[c].transform.gameObject.GetComponent(typeof(EnemyColliderScript)));
					alreadyHit = false;
					for (int k = 0; k < hitIDs.length; k++)
					{
						if (RuntimeServices.EqualityOperator(hitIDs[k], UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)enemyCollider, "enemyGeneralBehaviour"), "instance"), "iD")))
						{
							alreadyHit = true;
						}
					}
					if (!alreadyHit)
					{
						enemyCollider = (UnityEngine.Component)((EnemyColliderScript)nearbyColliders[c].transform.gameObject.GetComponent(typeof(EnemyColliderScript)));
					}
					foundTarget = true;
				}
			}
			// A jump happens only when that last examined enemy's ID is not in hitIDs.
			if (!alreadyHit && foundTarget)
			{
				targetPos = (UnityEngine.Vector3)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)enemyCollider, "enemyGeneralBehaviour"), "instance"), "gameObject"), "transform"), "position");
				// Aims 30 units above the enemy's transform position.
				targetPos.y = targetPos.y + 30f;
				LightningShot(lastPos, (targetPos - lastPos).normalized, targetPos, true);
				UnityScript.Lang.UnityRuntimeServices.Invoke((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)enemyCollider, "enemyGeneralBehaviour"), "TakeRangedHit", new object[]
				{
					targetPos,
					(targetPos - lastPos).normalized,
					chainDmg,
					true
				}, typeof(UnityEngine.MonoBehaviour));
				// The next search centres on this target, and its ID is recorded so it is skipped
				// later.
				lastPos = targetPos;
				hitIDs.Push(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)enemyCollider, "enemyGeneralBehaviour"), "instance"), "iD"));
				nearbyColliders = UnityEngine.Physics.OverlapSphere(targetPos, range, (int)nmeLayerMask);
			}
		}
	}

	/// <summary>
	/// Builds the aim direction in camera space from currentAccuracy and returns it in world space.
	/// For example, at accuracy 0.5 the base lift is 15°. With GetAccuracy 4, recovery is 2, so the
	/// lift lands between 13° and 17° and the sideways offset between 0° and 2° either way.
	/// </summary>
	public virtual UnityEngine.Vector3 GetShotDirection()
	{
		// At accuracy 0 the base lift and the random range below are both zero, so the shot
		// follows camera forward exactly.
		float recoilAngleUp = maxRecoilAngleUp * currentAccuracy;
		// The random range grows with both the character's GetAccuracy value and the current
		// spread.
		float recovery = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", (object)UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetAccuracy", new object[0], typeof(UnityEngine.MonoBehaviour)), (object)currentAccuracy));
		float randomZ = UnityEngine.Random.Range(0f, recovery);
		float randomX = UnityEngine.Random.Range(-recovery, recovery);
		recoilAngleUp = recoilAngleUp + randomX;
		UnityEngine.Vector3 shotDir = default(UnityEngine.Vector3);
		shotDir.z = 1f;
		// Angles become offsets on a unit-forward vector through their tangents. For example, tan
		// 15° ≈ 0.27.
		shotDir.y = UnityEngine.Mathf.Tan(recoilAngleUp * UnityEngine.Mathf.Deg2Rad);
		shotDir.x = UnityEngine.Mathf.Tan(randomZ * UnityEngine.Mathf.Deg2Rad);
		// A coin flip gives the sideways offset its side, since randomZ itself is never negative.
		if (UnityEngine.Random.value > 0.5f)
		{
			shotDir.x = shotDir.x * -1;
		}
		shotDir.Normalize();
		// Normalised before transforming, so the world direction is unit length.
		shotDir = ((UnityEngine.Component)UnityEngine.Camera.main).transform.TransformDirection(shotDir);
		return shotDir;
	}

	/// <summary>
	/// Places a decal at a hit, oriented to the surface normal and picked at random from the set
	/// for the material and damage type. It reuses the oldest ring slot and parents the decal to
	/// the hit transform so it moves with it.
	/// </summary>
	public virtual void SpawnDecal(UnityEngine.Vector3 position, UnityEngine.Vector3 normal, int dmgType, int materialType, UnityEngine.Transform hitTransform)
	{
		// Damage type 5 leaves no decal.
		if (dmgType != 5)
		{
			// Integer Random.Range excludes its upper bound, so each component is −1 or 0. This
			// varies the up hint and so the decal's roll about the normal.
			UnityEngine.Vector3 rotUp = new UnityEngine.Vector3((float)UnityEngine.Random.Range(-1, 1), (float)UnityEngine.Random.Range(-1, 1), 0f);
			UnityEngine.Quaternion newDecalPlacement = UnityEngine.Quaternion.LookRotation(normal, rotUp);
			UnityEngine.GameObject newDecalPrefab = null;
			// The ring slot is cleared before reuse, which keeps the decal count within the array
			// length.
			if ((bool)(UnityEngine.Object)worldDecals[currentDecalIndex])
			{
				UnityEngine.Object.Destroy((UnityEngine.Object)worldDecals[currentDecalIndex]);
			}
			int materialTypeFinal = materialType;
			switch (materialTypeFinal)
			{
				case 0:
				{
					// Rounding a range from −0.499 to length − 0.501 picks each index about
					// equally. For example, length 3 gives a range of −0.499 to 2.499, which
					// rounds to 0, 1 or 2.
					newDecalPrefab = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)decalsStone[dmgType].array[UnityEngine.Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, (int)Extensions.get_length(decalsStone[dmgType].array) - 0.501f))], position, newDecalPlacement);
					break;
				}
				case 1:
				{
					newDecalPrefab = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)decalsWood[dmgType].array[UnityEngine.Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, (int)Extensions.get_length(decalsWood[dmgType].array) - 0.501f))], position, newDecalPlacement);
					break;
				}
				case 2:
				{
					newDecalPrefab = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)decalsBlackMarble[dmgType].array[UnityEngine.Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, (int)Extensions.get_length(decalsBlackMarble[dmgType].array) - 0.501f))], position, newDecalPlacement);
					break;
				}
				case 3:
				{
					newDecalPrefab = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)decalsWhiteMarble[dmgType].array[UnityEngine.Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, (int)Extensions.get_length(decalsWhiteMarble[dmgType].array) - 0.501f))], position, newDecalPlacement);
					break;
				}
			}
			worldDecals[currentDecalIndex] = newDecalPrefab;
			// Parenting to the hit transform makes the decal follow moving objects.
			newDecalPrefab.transform.parent = hitTransform;
			newDecalPrefab.transform.localPosition = newDecalPrefab.transform.localPosition + normal * decalDisplacement;
			// Advances the ring index and wraps it at the array length. For example, with 49 slots
			// the index goes 48 then 0.
			currentDecalIndex = currentDecalIndex + 1;
			if (currentDecalIndex >= Extensions.get_length(worldDecals))
			{
				currentDecalIndex = 0;
			}
		}
	}

	/// <summary>
	/// Pushes the crosshair outward by amountOfMax × crosshairMaxSpread, either at once (instamove)
	/// or animated by speed per physics step, and never past the max spread from rest. The
	/// alternate reticule is handled only in the instamove branch.
	/// </summary>
	public virtual IEnumerator CrosshairSpreadBy(float amountOfMax, float speed, bool instamove)
	{
		// For example, a recoil of 0.1 gives 0.9 units of movement, and the cap is 9 units from
		// rest.
		float amountSpread = amountOfMax * crosshairMaxSpread;
		float spreadSoFar = 0f;
		UnityEngine.Vector4 startPositions = default(UnityEngine.Vector4);
		float[] altStartPositions = null;
		int i = 0;
		UnityEngine.Vector3 thingPos;
		// Start positions are read from whichever reticule is active.
		if (RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)armMove, "altReticuleOn")))
		{
			altStartPositions = new float[Extensions.get_length(this.crosshairAltGOs)];
			for (i = 0; i < Extensions.get_length(this.crosshairAltGOs); i++)
			{
				altStartPositions[i] = (float)this.crosshairAltGOs[i].transform.localPosition.x;
			}
		}
		else
		{
			startPositions = new UnityEngine.Vector4(this.crosshairThingTop.transform.localPosition.y, this.crosshairThingBottom.transform.localPosition.y, this.crosshairThingLeft.transform.localPosition.x, this.crosshairThingRight.transform.localPosition.x);
		}
		if (instamove)
		{
			if (RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)armMove, "altReticuleOn")))
			{
				// The cap is judged on the first alternate piece. Going past it snaps every
				// alternate piece to rest ± max spread.
				if (UnityEngine.Mathf.Abs(altStartPositions[0]) + amountSpread > UnityEngine.Mathf.Abs(this.crosshairAltOriginals[0]) + crosshairMaxSpread)
				{
					for (i = 0; i < Extensions.get_length(this.crosshairAltGOs); i++)
					{
						// Sign of the rest position keeps each piece moving away from the centre
						// on its own side.
						float newX = this.crosshairAltOriginals[i] + crosshairMaxSpread * UnityEngine.Mathf.Sign(this.crosshairAltOriginals[i]);
						thingPos = this.crosshairAltGOs[i].transform.localPosition;
						thingPos.x = newX;
						this.crosshairAltGOs[i].transform.localPosition = thingPos;
					}
				}
				else
				{
					for (i = 0; i < Extensions.get_length(this.crosshairAltGOs); i++)
					{
						// Below the cap each alternate piece moves out by amountSpread from where
						// it currently is.
						float newX = altStartPositions[i] + amountSpread * UnityEngine.Mathf.Sign(this.crosshairAltOriginals[i]);
						thingPos = this.crosshairAltGOs[i].transform.localPosition;
						thingPos.x = newX;
						this.crosshairAltGOs[i].transform.localPosition = thingPos;
					}
				}
			}
			else if (startPositions.x + amountSpread > crosshairThingTopOriginal + crosshairMaxSpread)
			{
				// The top piece decides the cap. Past it, all four pieces snap to rest ± max
				// spread.
				thingPos = this.crosshairThingTop.transform.localPosition;
				thingPos.y = crosshairThingTopOriginal + crosshairMaxSpread;
				this.crosshairThingTop.transform.localPosition = thingPos;
				thingPos = this.crosshairThingBottom.transform.localPosition;
				thingPos.y = crosshairThingBottomOriginal - crosshairMaxSpread;
				this.crosshairThingBottom.transform.localPosition = thingPos;
				thingPos = this.crosshairThingLeft.transform.localPosition;
				thingPos.x = crosshairThingLeftOriginal - crosshairMaxSpread;
				this.crosshairThingLeft.transform.localPosition = thingPos;
				thingPos = this.crosshairThingRight.transform.localPosition;
				thingPos.x = crosshairThingRightOriginal + crosshairMaxSpread;
				this.crosshairThingRight.transform.localPosition = thingPos;
			}
			else
			{
				// Top and right move by +amountSpread and bottom and left by −amountSpread, so all
				// four spread from the centre.
				thingPos = this.crosshairThingTop.transform.localPosition;
				thingPos.y = startPositions.x + amountSpread;
				this.crosshairThingTop.transform.localPosition = thingPos;
				thingPos = this.crosshairThingBottom.transform.localPosition;
				thingPos.y = startPositions.y - amountSpread;
				this.crosshairThingBottom.transform.localPosition = thingPos;
				thingPos = this.crosshairThingLeft.transform.localPosition;
				thingPos.x = startPositions.z - amountSpread;
				this.crosshairThingLeft.transform.localPosition = thingPos;
				thingPos = this.crosshairThingRight.transform.localPosition;
				thingPos.x = startPositions.w + amountSpread;
				this.crosshairThingRight.transform.localPosition = thingPos;
			}
			yield break;
		}
		// The flag stays set for the whole animation and is cleared at the end.
		crosshairSpreading = true;
		// The loop steps by speed until at least amountSpread is covered, so it can overshoot by
		// part of a step. The snap afterwards corrects that.
		while (spreadSoFar < amountSpread)
		{
			yield return new UnityEngine.WaitForFixedUpdate();
			float newTop = this.crosshairThingTop.transform.localPosition.y + speed;
			thingPos = this.crosshairThingTop.transform.localPosition;
			thingPos.y = newTop;
			this.crosshairThingTop.transform.localPosition = thingPos;
			float newBottom = this.crosshairThingBottom.transform.localPosition.y - speed;
			thingPos = this.crosshairThingBottom.transform.localPosition;
			thingPos.y = newBottom;
			this.crosshairThingBottom.transform.localPosition = thingPos;
			float newLeft = this.crosshairThingLeft.transform.localPosition.x - speed;
			thingPos = this.crosshairThingLeft.transform.localPosition;
			thingPos.x = newLeft;
			this.crosshairThingLeft.transform.localPosition = thingPos;
			float newRight = this.crosshairThingRight.transform.localPosition.x + speed;
			thingPos = this.crosshairThingRight.transform.localPosition;
			thingPos.x = newRight;
			this.crosshairThingRight.transform.localPosition = thingPos;
			spreadSoFar += speed;
		}
		// After animating, the pieces end either at the cap or exactly at start + amountSpread.
		if (this.crosshairThingTop.transform.localPosition.y > crosshairThingTopOriginal + crosshairMaxSpread)
		{
			thingPos = this.crosshairThingTop.transform.localPosition;
			thingPos.y = crosshairThingTopOriginal + crosshairMaxSpread;
			this.crosshairThingTop.transform.localPosition = thingPos;
			thingPos = this.crosshairThingBottom.transform.localPosition;
			thingPos.y = crosshairThingBottomOriginal - crosshairMaxSpread;
			this.crosshairThingBottom.transform.localPosition = thingPos;
			thingPos = this.crosshairThingLeft.transform.localPosition;
			thingPos.x = crosshairThingLeftOriginal - crosshairMaxSpread;
			this.crosshairThingLeft.transform.localPosition = thingPos;
			thingPos = this.crosshairThingRight.transform.localPosition;
			thingPos.x = crosshairThingRightOriginal + crosshairMaxSpread;
			this.crosshairThingRight.transform.localPosition = thingPos;
		}
		else
		{
			thingPos = this.crosshairThingTop.transform.localPosition;
			thingPos.y = startPositions.x + amountSpread;
			this.crosshairThingTop.transform.localPosition = thingPos;
			thingPos = this.crosshairThingBottom.transform.localPosition;
			thingPos.y = startPositions.y - amountSpread;
			this.crosshairThingBottom.transform.localPosition = thingPos;
			thingPos = this.crosshairThingLeft.transform.localPosition;
			thingPos.x = startPositions.z - amountSpread;
			this.crosshairThingLeft.transform.localPosition = thingPos;
			thingPos = this.crosshairThingRight.transform.localPosition;
			thingPos.x = startPositions.w + amountSpread;
			this.crosshairThingRight.transform.localPosition = thingPos;
		}
		crosshairSpreading = false;
	}

	/// <summary>
	/// Sets the spread to an absolute fraction of the max, measured from rest, and stores that
	/// fraction as currentAccuracy.
	/// </summary>
	public virtual void CrosshairSpreadTo(float amount)
	{
		float amountSpread = amount * crosshairMaxSpread;
		if (RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)armMove, "altReticuleOn")))
		{
			for (int i = 0; i < Extensions.get_length(this.crosshairAltGOs); i++)
			{
				// For example, amount 0.5 puts each alternate piece 4.5 units further from the
				// centre than its rest position.
				float newX = (float)this.crosshairAltOriginals[i] + amountSpread * UnityEngine.Mathf.Sign((float)this.crosshairAltOriginals[i]);
				UnityEngine.Vector3 altPos = this.crosshairAltGOs[i].transform.localPosition;
				altPos.x = newX;
				this.crosshairAltGOs[i].transform.localPosition = altPos;
			}
		}
		else
		{
			float newTop = crosshairThingTopOriginal + amountSpread;
			UnityEngine.Vector3 topPos = this.crosshairThingTop.transform.localPosition;
			topPos.y = newTop;
			this.crosshairThingTop.transform.localPosition = topPos;
			float newBottom = crosshairThingBottomOriginal - amountSpread;
			UnityEngine.Vector3 bottomPos = this.crosshairThingBottom.transform.localPosition;
			bottomPos.y = newBottom;
			this.crosshairThingBottom.transform.localPosition = bottomPos;
			float newLeft = crosshairThingLeftOriginal - amountSpread;
			UnityEngine.Vector3 leftPos = this.crosshairThingLeft.transform.localPosition;
			leftPos.x = newLeft;
			this.crosshairThingLeft.transform.localPosition = leftPos;
			float newRight = crosshairThingRightOriginal + amountSpread;
			UnityEngine.Vector3 rightPos = this.crosshairThingRight.transform.localPosition;
			rightPos.x = newRight;
			this.crosshairThingRight.transform.localPosition = rightPos;
		}
		// currentAccuracy is replaced, not added to, unlike in Fire and FixedUpdate.
		currentAccuracy = amount;
	}

	/// <summary>
	/// Per physics step during gameplay: moving adds walk or run spread up to currentMaxSpread.
	/// Then the crosshair steps back toward rest by recoil.y × crosshairMaxSpread, or snaps to rest
	/// and zeroes currentAccuracy once it is already there.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if (RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "inGameControls")))
		{
			// Counts as moving when local input is forward, or sideways in either direction.
			// Backward-only input falls to the branch that sets the cap to 1.
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)cameraSway, "inputLocalDirection"), "z"), (object)0)) || RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", (object)UnityScript.Lang.UnityRuntimeServices.Invoke((object)typeof(UnityEngine.Mathf), "Abs", new object[]
			{
				UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)cameraSway, "inputLocalDirection"), "x")
			}, typeof(UnityEngine.MonoBehaviour)), (object)0)))
			{
				// Running uses the run loss, and otherwise the walk loss applies. A sheathed value
				// of −3 scales either by sightsAccuracyLossMultiplier, and other sheathed values
				// add nothing.
				if (UnityEngine.Input.GetButton("Run"))
				{
					if (RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)armMove, "sheathed"), -2))
					{
						// The cap comes from Update, so spread stops growing once it reaches the
						// current stance's maximum.
						if (!(currentAccuracy >= currentMaxSpread))
						{
							this.StartCoroutine((IEnumerator)CrosshairSpreadBy(RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "runAccuracyLoss")), RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "runAccuracyLoss")), true));
							currentAccuracy = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", (object)currentAccuracy, (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "runAccuracyLoss")));
						}
					}
					else if (RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)armMove, "sheathed"), -3))
					{
						if (!(currentAccuracy >= currentMaxSpread))
						{
							// The same product is used for the crosshair fraction, the step and
							// the accuracy increase.
							this.StartCoroutine((IEnumerator)CrosshairSpreadBy(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "runAccuracyLoss"), (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sightsAccuracyLossMultiplier"))), RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "runAccuracyLoss"), (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sightsAccuracyLossMultiplier"))), true));
							currentAccuracy = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", (object)currentAccuracy, (object)RuntimeServices.InvokeBinaryOperator("op_Multiply", (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "runAccuracyLoss"), (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sightsAccuracyLossMultiplier"))));
						}
					}
				}
				else if (RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)armMove, "sheathed"), -2))
				{
					if (!(currentAccuracy >= currentMaxSpread))
					{
						this.StartCoroutine((IEnumerator)CrosshairSpreadBy(RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "walkAccuracyLoss")), RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "walkAccuracyLoss")), true));
						currentAccuracy = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", (object)currentAccuracy, (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "walkAccuracyLoss")));
					}
				}
				else if (RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)armMove, "sheathed"), -3))
				{
					if (!(currentAccuracy >= currentMaxSpread))
					{
						this.StartCoroutine((IEnumerator)CrosshairSpreadBy(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "walkAccuracyLoss"), (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sightsAccuracyLossMultiplier"))), RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "walkAccuracyLoss"), (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sightsAccuracyLossMultiplier"))), true));
						currentAccuracy = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", (object)currentAccuracy, (object)RuntimeServices.InvokeBinaryOperator("op_Multiply", (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "walkAccuracyLoss"), (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sightsAccuracyLossMultiplier"))));
					}
				}
			}
			else
			{
				// Standing still resets the cap, and the recovery below pulls the spread back
				// down.
				currentMaxSpread = 1f;
			}
			// Recovery runs in the same step as any movement spread, so while moving the net
			// change per step is the loss minus recoil.y.
			if (RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)armMove, "altReticuleOn")))
			{
				// The alternate reticule's first piece is compared with its rest position by
				// magnitude to decide whether to step back or snap.
				if (!(UnityEngine.Mathf.Abs((float)this.crosshairAltGOs[0].transform.localPosition.x) <= UnityEngine.Mathf.Abs((float)this.crosshairAltOriginals[0])) && !crosshairSpreading)
				{
					for (int j = 0; j < Extensions.get_length(this.crosshairAltGOs); j++)
					{
						// Each step moves the piece inward by recoil.y × crosshairMaxSpread. For
						// example, 0.02 recovery moves it 0.18 units.
						float newX = (float)this.crosshairAltGOs[j].transform.localPosition.x - recoil.y * crosshairMaxSpread * UnityEngine.Mathf.Sign((float)this.crosshairAltOriginals[j]);
						UnityEngine.Vector3 altPos = this.crosshairAltGOs[j].transform.localPosition;
						altPos.x = newX;
						this.crosshairAltGOs[j].transform.localPosition = altPos;
					}
					currentAccuracy = currentAccuracy - recoil.y;
				}
				else
				{
					// At or inside rest, or while an animated spread is flagged, the pieces are
					// set exactly to rest and the spread is zeroed.
					for (int k = 0; k < Extensions.get_length(this.crosshairAltGOs); k++)
					{
						float originalX = (float)this.crosshairAltOriginals[k];
						UnityEngine.Vector3 altPos = this.crosshairAltGOs[k].transform.localPosition;
						altPos.x = originalX;
						this.crosshairAltGOs[k].transform.localPosition = altPos;
					}
					currentAccuracy = 0f;
				}
			}
			else if (!(this.crosshairThingTop.transform.localPosition.y <= crosshairThingTopOriginal) && !crosshairSpreading)
			{
				// Each piece moves inward by recoil.y × 9 per step and the spread drops by
				// recoil.y. At 0.02, a spread of 0.5 takes 25 steps to clear.
				float newTop = this.crosshairThingTop.transform.localPosition.y - recoil.y * crosshairMaxSpread;
				UnityEngine.Vector3 topPos = this.crosshairThingTop.transform.localPosition;
				topPos.y = newTop;
				this.crosshairThingTop.transform.localPosition = topPos;
				float newBottom = this.crosshairThingBottom.transform.localPosition.y + recoil.y * crosshairMaxSpread;
				UnityEngine.Vector3 bottomPos = this.crosshairThingBottom.transform.localPosition;
				bottomPos.y = newBottom;
				this.crosshairThingBottom.transform.localPosition = bottomPos;
				float newLeft = this.crosshairThingLeft.transform.localPosition.x + recoil.y * crosshairMaxSpread;
				UnityEngine.Vector3 leftPos = this.crosshairThingLeft.transform.localPosition;
				leftPos.x = newLeft;
				this.crosshairThingLeft.transform.localPosition = leftPos;
				float newRight = this.crosshairThingRight.transform.localPosition.x - recoil.y * crosshairMaxSpread;
				UnityEngine.Vector3 rightPos = this.crosshairThingRight.transform.localPosition;
				rightPos.x = newRight;
				this.crosshairThingRight.transform.localPosition = rightPos;
				currentAccuracy = currentAccuracy - recoil.y;
			}
			else
			{
				// Once the top piece is back at or inside its rest position, all four snap to rest
				// and the spread is zeroed.
				float newTop = crosshairThingTopOriginal;
				UnityEngine.Vector3 topPos = this.crosshairThingTop.transform.localPosition;
				topPos.y = newTop;
				this.crosshairThingTop.transform.localPosition = topPos;
				float newBottom = crosshairThingBottomOriginal;
				UnityEngine.Vector3 bottomPos = this.crosshairThingBottom.transform.localPosition;
				bottomPos.y = newBottom;
				this.crosshairThingBottom.transform.localPosition = bottomPos;
				float newLeft = crosshairThingLeftOriginal;
				UnityEngine.Vector3 leftPos = this.crosshairThingLeft.transform.localPosition;
				leftPos.x = newLeft;
				this.crosshairThingLeft.transform.localPosition = leftPos;
				float newRight = crosshairThingRightOriginal;
				UnityEngine.Vector3 rightPos = this.crosshairThingRight.transform.localPosition;
				rightPos.x = newRight;
				this.crosshairThingRight.transform.localPosition = rightPos;
				currentAccuracy = 0f;
			}
		}
	}

	/// <summary>
	/// Plays a random clip from the sound list for the given type (0 piercing, 1 kinetic, 2 arcane,
	/// 3 fire, 4 lightning, 5 ice) on the muzzle source at a random pitch. Any other type leaves
	/// the clip null.
	/// </summary>
	public virtual void PlaySoundShoot(int type)
	{
		UnityEngine.AudioClip clip = null;
		switch (type)
		{
			case 0:
			{
				// Integer Random.Range excludes the list length, so any clip index from 0 to
				// length − 1 can come up.
				object soundObj = RuntimeServices.GetSlice((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sounds"), "piercingShot", new object[]
				{
					UnityEngine.Random.Range(0, RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sounds"), "piercingShot"), "length")))
				});
				if (!(soundObj is UnityEngine.AudioClip))
				{
					soundObj = RuntimeServices.Coerce(soundObj, typeof(UnityEngine.AudioClip));
				}
				clip = (UnityEngine.AudioClip)soundObj;
				break;
			}
			case 1:
			{
				object soundObj = RuntimeServices.GetSlice((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sounds"), "kineticBlast", new object[]
				{
					UnityEngine.Random.Range(0, RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sounds"), "kineticBlast"), "length")))
				});
				if (!(soundObj is UnityEngine.AudioClip))
				{
					soundObj = RuntimeServices.Coerce(soundObj, typeof(UnityEngine.AudioClip));
				}
				clip = (UnityEngine.AudioClip)soundObj;
				break;
			}
			case 2:
			{
				object soundObj = RuntimeServices.GetSlice((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sounds"), "arcaneShot", new object[]
				{
					UnityEngine.Random.Range(0, RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sounds"), "arcaneShot"), "length")))
				});
				if (!(soundObj is UnityEngine.AudioClip))
				{
					soundObj = RuntimeServices.Coerce(soundObj, typeof(UnityEngine.AudioClip));
				}
				clip = (UnityEngine.AudioClip)soundObj;
				break;
			}
			case 3:
			{
				object soundObj = RuntimeServices.GetSlice((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sounds"), "fireShot", new object[]
				{
					UnityEngine.Random.Range(0, RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sounds"), "fireShot"), "length")))
				});
				if (!(soundObj is UnityEngine.AudioClip))
				{
					soundObj = RuntimeServices.Coerce(soundObj, typeof(UnityEngine.AudioClip));
				}
				clip = (UnityEngine.AudioClip)soundObj;
				break;
			}
			case 4:
			{
				object soundObj = RuntimeServices.GetSlice((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sounds"), "lightningShot", new object[]
				{
					UnityEngine.Random.Range(0, RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sounds"), "lightningShot"), "length")))
				});
				if (!(soundObj is UnityEngine.AudioClip))
				{
					soundObj = RuntimeServices.Coerce(soundObj, typeof(UnityEngine.AudioClip));
				}
				clip = (UnityEngine.AudioClip)soundObj;
				break;
			}
			case 5:
			{
				object soundObj = RuntimeServices.GetSlice((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sounds"), "iceShot", new object[]
				{
					UnityEngine.Random.Range(0, RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sounds"), "iceShot"), "length")))
				});
				if (!(soundObj is UnityEngine.AudioClip))
				{
					soundObj = RuntimeServices.Coerce(soundObj, typeof(UnityEngine.AudioClip));
				}
				clip = (UnityEngine.AudioClip)soundObj;
				break;
			}
		}
		// A loop left running by the charge or grab sounds is stopped first, so the shot is not
		// played over it.
		if (muzzleAudioSource.loop)
		{
			muzzleAudioSource.loop = false;
			muzzleAudioSource.Stop();
		}
		// The pitch varies from 0.85 to 1.15 per shot.
		muzzleAudioSource.pitch = UnityEngine.Random.Range(0.85f, 1.15f);
		muzzleAudioSource.PlayOneShot(clip);
	}

	/// <summary>
	/// Interrupts the load effect. The running PlaySoundLoad loop saves its progress and stops at
	/// its next check, and the particles are removed now.
	/// </summary>
	public virtual void BreakLoadFX()
	{
		breakLoadSoundNow = true;
		UnityEngine.Object.Destroy((UnityEngine.Object)loadParticles);
	}

	/// <summary>
	/// Restarts an interrupted load effect. If the cooldown is already over it cleans up instead.
	/// Otherwise sound and particles resume from how far the cooldown has run.
	/// </summary>
	public virtual void ResumeLoadFX()
	{
		if (loadingShot)
		{
			// A zero timer means the cooldown ended during the interruption, so nothing is left to
			// resume.
			if (UnityEngine.Mathf.Approximately(cooldownTimer, (float)0))
			{
				loadingShot = false;
				breakLoadSoundNow = false;
				muzzleAudioSource2.Stop();
				UnityEngine.Object.Destroy((UnityEngine.Object)loadParticles);
			}
			else
			{
				// Progress as a fraction. For example, 0.8 s into a 2 s cooldown gives an inset of
				// 0.4.
				float inset = cooldownTimer / currentCooldown;
				StartCoroutine(PlaySoundLoad(RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)characterData, "activeCharacter"), "rangedDmgTyp")), loadSoundCurrentDuration, inset));
				SpawnLoadParticles(RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)characterData, "activeCharacter"), "rangedDmgTyp")), loadSoundCurrentDuration, inset);
			}
		}
	}

	/// <summary>
	/// Plays the type's looping load clip on the second muzzle source and raises its pitch from 0.7
	/// to 1.3 across duration, starting inset of the way through. It stops early when
	/// breakLoadSoundNow is set, saving its progress.
	/// </summary>
	public virtual IEnumerator PlaySoundLoad(int type, float duration, float inset)
	{
		// Here the sounds.loadShot list is indexed directly by type, not picked at random.
		object obj = RuntimeServices.GetSlice((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sounds"), "loadShot", new object[]
		{
			type
		});
		if (!(obj is UnityEngine.AudioClip))
		{
			obj = RuntimeServices.Coerce(obj, typeof(UnityEngine.AudioClip));
		}
		UnityEngine.AudioClip clip = (UnityEngine.AudioClip)obj;
		muzzleAudioSource2.clip = clip;
		muzzleAudioSource2.loop = true;
		muzzleAudioSource2.pitch = 0.7f;
		muzzleAudioSource2.Play();
		loadingShot = true;
		// Time starts partway in. For example, an inset of 0.4 over 2 s starts at 0.8 s.
		float t = inset * duration;
		while (t < duration)
		{
			// On an interruption the progress and duration are saved for ResumeLoadFX, and
			// loadingShot stays true.
			if (breakLoadSoundNow)
			{
				loadSoundInset = t / duration;
				loadSoundCurrentDuration = duration;
				break;
			}
			// For example, halfway through gives 0.7 + 0.6 × 0.5 = 1.0.
			muzzleAudioSource2.pitch = 0.7f + 0.6f * (t / duration);
			yield return new UnityEngine.WaitForEndOfFrame();
			t += UnityEngine.Time.deltaTime;
		}
		// loadingShot is cleared only when the sound ran to its end. The break flag is always
		// reset, so the next load starts clean.
		if (!breakLoadSoundNow)
		{
			loadingShot = false;
		}
		breakLoadSoundNow = false;
		muzzleAudioSource2.loop = false;
		muzzleAudioSource2.Stop();
	}

	/// <summary>
	/// Stops the load sound for good. It sets the break flag so a running PlaySoundLoad exits, and
	/// clears loadingShot and the saved inset so ResumeLoadFX has nothing to restart.
	/// </summary>
	public virtual void StopAudioSource2()
	{
		muzzleAudioSource2.loop = false;
		breakLoadSoundNow = true;
		loadingShot = false;
		loadSoundInset = 0f;
		muzzleAudioSource2.Stop();
	}

	/// <summary>
	/// Replaces the load particles with the prefab for this type, attached to the wand, and
	/// advances their playback so the part still to play fits duration.
	/// </summary>
	public virtual void SpawnLoadParticles(int type, float duration, float inset)
	{
		if ((bool)(UnityEngine.Object)loadParticles)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)loadParticles);
		}
		loadParticles = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)loadParticlePrefabs[type], wandMuzzle.position, UnityEngine.Quaternion.identity);
		loadParticles.transform.parent = wandMuzzle;
		UnityEngine.ParticleSystem pS = (UnityEngine.ParticleSystem)loadParticles.GetComponent(typeof(UnityEngine.ParticleSystem));
		// The start time leaves duration minus the played part. For example, with a 3 s system, a
		// 1.7 s load and inset 0, time is 1.3. With inset 0.5 it is 2.15, leaving 0.85 s.
		pS.time = pS.duration - duration + inset * duration;
	}

	/// <summary>
	/// Starts the load sound and particles after a shot, loadFXDelay seconds later. Type 0 gets
	/// none.
	/// </summary>
	public virtual IEnumerator DoLoadFXAndSound(int type)
	{
		if (type != 0)
		{
			// For example, GetRangedSpeed 2 gives 1.7 s. The 0.3 s wait plus 1.7 s of effects
			// spans the same value StartShot uses as currentCooldown.
			float duration = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", (object)UnityScript.Lang.UnityRuntimeServices.Invoke((object)characterData, "GetRangedSpeed", new object[0], typeof(UnityEngine.MonoBehaviour)), (object)loadFXDelay));
			yield return new UnityEngine.WaitForSeconds(loadFXDelay);
			StartCoroutine(PlaySoundLoad(type, duration, 0f));
			SpawnLoadParticles(type, duration, 0f);
		}
	}

	/// <summary>
	/// Each frame during gameplay: it sets the spread cap from movement and stance, clamps
	/// currentAccuracy to 0..1, and advances the shot cooldown.
	/// </summary>
	public virtual void Update()
	{
		if (RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "inGameControls")))
		{
			// Same movement test as FixedUpdate. Running caps at runMaxSpread and walking at
			// walkMaxSpread, each scaled by sightsAccuracyLossMultiplier when sheathed is −3.
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)cameraSway, "inputLocalDirection"), "z"), (object)0)) || RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", (object)UnityScript.Lang.UnityRuntimeServices.Invoke((object)typeof(UnityEngine.Mathf), "Abs", new object[]
			{
				UnityScript.Lang.UnityRuntimeServices.GetProperty((object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)cameraSway, "inputLocalDirection"), "x")
			}, typeof(UnityEngine.MonoBehaviour)), (object)0)))
			{
				if (UnityEngine.Input.GetButton("Run"))
				{
					if (RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)armMove, "sheathed"), -2))
					{
						currentMaxSpread = RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "runMaxSpread"));
					}
					else if (RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)armMove, "sheathed"), -3))
					{
						currentMaxSpread = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "runMaxSpread"), (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sightsAccuracyLossMultiplier")));
					}
				}
				else if (RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)armMove, "sheathed"), -2))
				{
					currentMaxSpread = RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "walkMaxSpread"));
				}
				else if (RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty((object)armMove, "sheathed"), -3))
				{
					currentMaxSpread = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "walkMaxSpread"), (object)UnityScript.Lang.UnityRuntimeServices.GetProperty((object)globalGameControls, "sightsAccuracyLossMultiplier")));
				}
			}
			else
			{
				currentMaxSpread = 1f;
			}
			// Clamping here keeps the spread within 0..1 even after Fire and FixedUpdate push it
			// outside.
			currentAccuracy = UnityEngine.Mathf.Clamp01(currentAccuracy);
			// A timer of exactly 0 means ready and is left alone. Any positive value is a running
			// cooldown.
			if (!(cooldownTimer <= 0f))
			{
				cooldownTimer = cooldownTimer + UnityEngine.Time.deltaTime;
				// For example, with currentCooldown 0.5 the timer climbs from about one frame's
				// time until it reaches 0.5, then returns to 0 and StartShot may fire again.
				if (!(cooldownTimer < currentCooldown))
				{
					cooldownTimer = 0f;
				}
			}
		}
	}
}
