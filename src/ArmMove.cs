/*
 * Drives an arm rig by writing local Euler angles onto four transforms (upper arm, forearm, hand
 * and weapon), which travel together as one ArmAngles value. The class also holds many serialized
 * ArmAngles poses, AnimationCurves, audio clips and tuning numbers that these methods do not read.
 * GetAngles reads the current pose, and MakeRightAngles and MakeRightAngles2 shift single
 * components by one full turn. Differences turns a start-minus-end gap into the shortest signed
 * offset per axis. The coroutines MoveTo, UpdateMoveTo and UpdateMoveTo2 use those helpers to ease
 * the rig from its current pose toward a target, stepping per physics step, per rendered frame or
 * by delta time, and all of them write through SetAngles. They share the moveToRunning flag: each
 * sets it when it starts and clears it when it exits, and StopMoveTo clears it so a running one
 * stops at its next check.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public partial class ArmMove : global::UnityEngine.MonoBehaviour
{
	public ExtraRaycastStuff[] xRCStuffsShortword;

	public ExtraRaycastStuff[] xRCStuffsAxe;

	public ExtraRaycastStuff[] xRCStuffsMace;

	public ExtraRaycastStuff[] xRCStuffsLongsword;

	public ExtraRaycastStuff xRCStuffHeavySwing;

	/// <summary>
	/// Static, so one value is shared by every ArmMove instance and by any other code that names
	/// the class; the same holds for the other static flags below.
	/// </summary>
	[NonSerialized]
	public static bool swinging;

	[NonSerialized]
	public static bool parrying;

	[NonSerialized]
	public static bool targeting;

	[NonSerialized]
	public static bool parryPushback;

	[NonSerialized]
	public static bool takeParryPushback;

	[NonSerialized]
	public static bool takingParry;

	private Animator animator;

	public GameObject upperArmStructure;

	public GameObject forearmStructure;

	public GameObject handStructure;

	public GameObject weaponStructure;

	public GameObject wandStructure;

	public GameObject rangedReticule;

	public GameObject rangedReticuleAlt;

	public GameObject dotReticule;

	private ArmAngles takeParryReboundAngles;

	private Vector2 recoil;

	public GameObject player;

	public GameObject[] points;

	public GameObject staminaBar;

	private StaminaGraphics staminaGraphics;

	public GameObject hUD;

	public GameObject globalFunctions;

	/// <summary>
	/// MoveTo reads the slowMo and slowMoMulti properties of this object by name through the Boo
	/// runtime, so renaming those properties breaks MoveTo only at run time.
	/// </summary>
	private GlobalGameControls globalGameControls;

	private CharacterData characterData;

	private ArmSway armSway;

	private CameraSway cameraSway;

	private Inventory inventory;

	public MagicShooter magicShooter;

	public AudioClip[] soundsSwing;

	public AudioClip[] soundsParry;

	public AudioClip[] soundsHitSword;

	public AudioClip[] soundsHitAxe;

	public AudioClip[] soundsHitMace;

	public GameObject[] weaponSprites;

	public GameObject bloodSparks;

	private KeyboardInterface keyboardInterface;

	public Texture2D texCursorParry;

	public Texture2D texCursorParrySuccess;

	public Texture2D texCursorAttack;

	public Texture2D texCursorTarget;

	public GameObject cursorGameObject;

	public Camera hUDCam;

	public Camera handsCam;

	public ArmAngles anglesRangedHipfire;

	public ArmAngles anglesRangedHipfireRecoil;

	public ArmAngles anglesRangedSights;

	public ArmAngles anglesRangedSightsRecoil;

	public ArmAngles anglesRangedHolstered;

	public ArmAngles anglesTakingParry;

	public float sheatheSpeed = 30f;

	public ArmAngles anglesMeleeReady;

	public ArmAngles anglesMeleeSheathed;

	public ArmAngles anglesMeleeLeft;

	public ArmAngles anglesMeleeRight;

	public ArmAngles anglesMeleeTop;

	public ArmAngles anglesMeleeBottom;

	public ArmAngles anglesMeleeTopLeft;

	public ArmAngles anglesMeleeTopRight;

	public ArmAngles anglesMeleeBottomLeft;

	public ArmAngles anglesMeleeBottomRight;

	public ArmAngles anglesMeleeMiddle;

	public ArmAngles anglesMeleeTargetLeft;

	public ArmAngles anglesMeleeTargetRight;

	public ArmAngles anglesMeleeTargetTop;

	public ArmAngles anglesMeleeTargetBottom;

	public ArmAngles anglesMeleeTargetTopLeft;

	public ArmAngles anglesMeleeTargetTopRight;

	public ArmAngles anglesMeleeTargetBottomLeft;

	public ArmAngles anglesMeleeTargetBottomRight;

	public ArmAngles anglesMeleeTargetMiddle;

	public ArmAngles anglesMeleeParryLeft;

	public ArmAngles anglesMeleeParryRight;

	public ArmAngles anglesMeleeParryTop;

	public ArmAngles anglesMeleeParryBottom;

	public ArmAngles anglesMeleeParryTopLeft;

	public ArmAngles anglesMeleeParryTopRight;

	public ArmAngles anglesMeleeParryBottomLeft;

	public ArmAngles anglesMeleeParryBottomRight;

	public ArmAngles anglesMeleeParryMiddle;

	public ArmAngles anglesSimpleParry;

	public ArmAngles anglesSimpleParryPushback;

	public ArmAngles[] animationLunge;

	public ArmAngles[] animationWhirlwind;

	public ArmAngles[] animationSimpleSwingA;

	public AnimationCurve simpleSwingAAnimGraph;

	public ArmAngles[] animationSimpleSwingB;

	public AnimationCurve simpleSwingBAnimGraph;

	public ArmAngles[] animationSimpleSwingMCharge;

	public AnimationCurve simpleSwingMChargeAnimGraph;

	public ArmAngles[] animationSimpleSwingM;

	public AnimationCurve simpleSwingMAnimGraph;

	public ArmAngles[] animationSimpleHeavy;

	public AnimationCurve simpleHeavyAnimGraph;

	public ArmAngles[] animationSimpleSwingMLongsword;

	public AnimationCurve simpleSwingMLongswordAnimGraph;

	public ArmAngles[] animationSimpleSwingAChargeAxe;

	public AnimationCurve simpleSwingAChargeAxeAnimGraph;

	public ArmAngles[] animationSimpleSwingAAxe;

	public AnimationCurve simpleSwingAAxeAnimGraph;

	public ArmAngles[] animationSimpleSwingBAxe;

	public AnimationCurve simpleSwingBAxeAnimGraph;

	public ArmAngles[] animationSimpleSwingMChargeAxe;

	public AnimationCurve simpleSwingMChargeAxeAnimGraph;

	public ArmAngles[] animationSimpleSwingMAxe;

	public AnimationCurve simpleSwingMAxeAnimGraph;

	public ArmAngles[] animationSimpleHeavyAxe;

	public AnimationCurve simpleHeavyAxeAnimGraph;

	public ArmAngles[] animationSimpleSwingAChargeMace;

	public AnimationCurve simpleSwingAChargeMaceAnimGraph;

	public ArmAngles[] animationSimpleSwingAMace;

	public AnimationCurve simpleSwingAMaceAnimGraph;

	public ArmAngles[] animationSimpleSwingBMace;

	public AnimationCurve simpleSwingBMaceAnimGraph;

	public ArmAngles[] animationSimpleSwingMChargeMace;

	public AnimationCurve simpleSwingMChargeMaceAnimGraph;

	public ArmAngles[] animationSimpleSwingMMace;

	public AnimationCurve simpleSwingMMaceAnimGraph;

	public ArmAngles[] animationSimpleHeavyMace;

	public AnimationCurve simpleHeavyMaceAnimGraph;

	/// <summary>
	/// Set by each MoveTo-style coroutine on start and cleared on exit or by StopMoveTo; every
	/// running coroutine polls it, so a coroutine that finishes also ends any other one still
	/// looping.
	/// </summary>
	private bool moveToRunning;

	private bool startingMoveTo;

	public AnimationCurve smoothMoveCurve;

	private bool sheathing;

	private bool unsheathing;

	public bool altReticuleOn;

	public bool holsterAndUnsheathing;

	private float amountTop;

	private float amountTopLeft;

	private float amountLeft;

	private float amountBottomLeft;

	private float amountBottom;

	private float amountBottomRight;

	private float amountRight;

	private float amountTopRight;

	private float parryTopRightAmountMultiplier = 1.2f;

	private float parryRightAmountMultiplier = 1.15f;

	private float parryBottomRightAmountMultiplier = 1.2f;

	private float parryBottomLeftAmountMultiplier = 0.9f;

	private float parryTopLeftAmountMultiplier = 1f;

	private float parryLeftAmountMultiplier = 1f;

	private float parryTopAmountMultiplier = 1f;

	private float parryBottomAmountMultiplier = 1f;

	private bool weaponFlipped;

	private float sweepTestInterval = 0.025f;

	private Vector3 previousColliderPosition;

	private int sweepsThisSwing;

	public GameObject[] weaponColliders;

	public int[] typeToWeaponColliderIndex;

	private GameObject activeWeaponColliderGO;

	private RaycastHit sweepTestHit;

	private Vector2 previousMousePosition = Vector2.zero;

	private ArmAngles mousedAngles;

	private float meleeSpeed;

	public float swingingThreshold = 30f;

	/// <summary>
	/// Upper bound of the counter window in SetAngles; with the default 100, the weapon rotation is
	/// left untouched while the counter is from 20 through 100.
	/// </summary>
	public int swingingFrames = 100;

	/// <summary>
	/// Compared in SetAngles against 20 and swingingFrames to decide whether the weapon transform
	/// gets written.
	/// </summary>
	private float swingingFrameCounter;

	private float mouseSpeed;

	private bool buttonUpBlock = true;

	private bool superchargeSwing;

	private bool chargeSwing;

	public Texture2D texChargedTrail;

	public Texture2D texTrail;

	public Texture2D texRiposteTrail;

	private int parrySuccessFrames;

	private int parrySuccessMaxFrames = 20;

	private int parryPushbackMaxFrames = 5;

	private int parryPushbackFrames;

	private int parryPushbackWeakness = 4;

	private int simpleParryBounceStepsTo = 3;

	private int simpleParryBounceStepsBack = 8;

	private string currentChargedAnim;

	private int takeParryPushbackMaxFrames = 10;

	private int takeParryPushbackFrames;

	private int takeParryPushbackWeakness = 1;

	public bool crossfading;

	public string currentTakeParryAnimName = "takeParryTop";

	/// <summary>
	/// When set, MoveTo does not stretch its step count for slow motion, and during slow motion it
	/// skips pose writes while still counting steps.
	/// </summary>
	[NonSerialized]
	public static bool runningStaticAnim;

	/// <summary>
	/// Cleared together with moveToRunning by StopMoveTo.
	/// </summary>
	private bool runningAnim;

	public AnimationCurve lungeAnimGraph;

	public AnimationCurve whirlwindAnimGraph;

	private bool sSLetGoOfButton;

	private bool simpleSwingInProgress;

	[NonSerialized]
	public static int sheathed = -1;

	[NonSerialized]
	public static int simpleSwingType;

	private int sSInitialSteps = 8;

	private float simpleSwingRuntime = 1f;

	private float sSRuntimeMultiShortsword = 0.7f;

	private float sSRuntimeMultiLongsword = 1f;

	private float sSRuntimeMultiAxe = 1.2f;

	private float sSRuntimeMultiMace = 1.4f;

	private float sSRuntimeMultiShortswordInit = 1.3f;

	private float sSRuntimeMultiLongswordInit = 2f;

	private float sSRuntimeMultiAxeInit = 2.8f;

	private float sSRuntimeMultiMaceInit = 3.2f;

	public int[] swingEndFrameA;

	public int[] swingEndFrameB;

	public int[] swingEndFrameM;

	public int[] swingEndFrameH;

	public int[] swingStartFrameA;

	public int[] swingStartFrameB;

	public int[] swingStartFrameM;

	public int[] swingStartFrameH;

	public GameObject stabExtraCollLong;

	public GameObject sdShiv;

	public GameObject otherArmInst;

	private bool hurtingOthers;

	private int currentAnimationIndex;

	private bool doingXCT;

	private int ssstagePrev = -1;

	public float[] swingStartTimeA;

	public float[] swingStartTimeB;

	public float[] swingStartTimeM;

	public float[] swingStartTimeH;

	public float[] swingEndTimeA;

	public float[] swingEndTimeB;

	public float[] swingEndTimeM;

	public float[] swingEndTimeH;

	public Booleans[] flipWeaponForThisSwing;

	public GameObject whiteDotInMiddle;

	private bool justDidLeftSwing;

	private bool justDidRightSwing;

	private float lastSwingTimer;

	private float lastSwingConnectionTime = 0.25f;

	private bool mediumChargeSwing;

	public int ssstage;

	public bool canDoConnectionSwing;

	public bool dontBeDoingSimpleSwingAnymore;

	public bool isRightSwing = true;

	public bool isInChargeAnimation;

	public bool isInChargedState;

	public bool isInMeleeReadyAnimation = true;

	public bool doingConnectionSwing;

	public bool justStoppedCharging;

	private int simpleSwingsRunning;

	private bool firstSwingDone;

	private bool doConnectionSwing;

	private bool beenSwingingForABit;

	private int simpleParrySteps = 7;

	private bool waitingToBreakHint;

	public GameObject[] chargeDots;

	public Texture2D texCursorTargetCharged;

	private bool chargeBreak;

	private bool charging;

	private bool mediumCharging;

	private bool mediumChargeBreak;

	public bool previousFrameTargeting;

	private bool failsafeButtonPressed;

	private int parryOverhangFrames;

	private int parryOverhangMax = 5;

	public bool runAttack;

	private float runTimer;

	private float runOverhang;

	private bool clickedWhileSwinging;

	private float runTimerOverhang = 0.5f;

	public bool rebounding;

	private int recoilSpeed = 8;

	private float normalFOV;

	private float ironSightsFOVSpeed = 2f;

	private bool justTookBlockBreaker;

	public AudioSource vocalsAudioSource;

	public AudioSource weaponAudioSource;

	private float lungeSoundDelay = 0.1f;

	private float wWSoundDelay = 0.1f;

	/// <summary>
	/// Writes a full pose directly, with no easing. The upper arm, forearm and hand are always
	/// overwritten; the weapon is overwritten only outside the swingingFrameCounter window below.
	/// </summary>
	public virtual void SetAngles(ArmAngles rotations)
	{
		upperArmStructure.transform.localEulerAngles = rotations.upperArm;
		forearmStructure.transform.localEulerAngles = rotations.forearm;
		handStructure.transform.localEulerAngles = rotations.hand;
		// The weapon is skipped only when 20 <= swingingFrameCounter <= swingingFrames; for
		// example, with swingingFrames 100, a counter of 5 or 150 writes the weapon, while 50
		// leaves whatever rotation it already has.
		if (swingingFrameCounter < 20 || !(swingingFrameCounter <= (float)swingingFrames))
			weaponStructure.transform.localEulerAngles = rotations.weapon;
	}

	/// <summary>
	/// Adds the given per-axis rotations to each transform's current rotation in its own local
	/// space, because Transform.Rotate defaults to Space.Self. Calling it once per frame turns the
	/// rig at a steady rate. Unlike SetAngles, it always rotates the weapon.
	/// </summary>
	public virtual void RotateAngles(ArmAngles speeds)
	{
		upperArmStructure.transform.Rotate(speeds.upperArm);
		forearmStructure.transform.Rotate(speeds.forearm);
		handStructure.transform.Rotate(speeds.hand);
		weaponStructure.transform.Rotate(speeds.weapon);
	}

	/// <summary>
	/// Snapshots the current local rotations into a new ArmAngles. Unity reports localEulerAngles
	/// in the 0 to 360 range, so a component written as -30 reads back as 330, and the triple read
	/// back may differ from the one written while describing the same rotation.
	/// </summary>
	public virtual ArmAngles GetAngles()
	{
		ArmAngles armAngles = new ArmAngles();
		armAngles.upperArm = upperArmStructure.transform.localEulerAngles;
		armAngles.forearm = forearmStructure.transform.localEulerAngles;
		armAngles.hand = handStructure.transform.localEulerAngles;
		armAngles.weapon = weaponStructure.transform.localEulerAngles;
		return armAngles;
	}

	/// <summary>
	/// Adds 360 once to each negative component and copies the rest unchanged, so -30 becomes 330
	/// and 45 stays 45. A single addition only covers values from -360 upward; -400 becomes -40 and
	/// stays negative.
	/// </summary>
	public virtual ArmAngles MakeRightAngles(ArmAngles angles)
	{
		ArmAngles armAngles = new ArmAngles();
		armAngles.upperArm.x = ((!(angles.upperArm.x >= (float)0)) ? (360f + angles.upperArm.x) : angles.upperArm.x);
		armAngles.upperArm.y = ((!(angles.upperArm.y >= (float)0)) ? (360f + angles.upperArm.y) : angles.upperArm.y);
		armAngles.upperArm.z = ((!(angles.upperArm.z >= (float)0)) ? (360f + angles.upperArm.z) : angles.upperArm.z);
		armAngles.forearm.x = ((!(angles.forearm.x >= (float)0)) ? (360f + angles.forearm.x) : angles.forearm.x);
		armAngles.forearm.y = ((!(angles.forearm.y >= (float)0)) ? (360f + angles.forearm.y) : angles.forearm.y);
		armAngles.forearm.z = ((!(angles.forearm.z >= (float)0)) ? (360f + angles.forearm.z) : angles.forearm.z);
		armAngles.hand.x = ((!(angles.hand.x >= (float)0)) ? (360f + angles.hand.x) : angles.hand.x);
		armAngles.hand.y = ((!(angles.hand.y >= (float)0)) ? (360f + angles.hand.y) : angles.hand.y);
		armAngles.hand.z = ((!(angles.hand.z >= (float)0)) ? (360f + angles.hand.z) : angles.hand.z);
		armAngles.weapon.x = ((!(angles.weapon.x >= (float)0)) ? (360f + angles.weapon.x) : angles.weapon.x);
		armAngles.weapon.y = ((!(angles.weapon.y >= (float)0)) ? (360f + angles.weapon.y) : angles.weapon.y);
		armAngles.weapon.z = ((!(angles.weapon.z >= (float)0)) ? (360f + angles.weapon.z) : angles.weapon.z);
		return armAngles;
	}

	/// <summary>
	/// Mirror of MakeRightAngles for large values: subtracts 360 once from each component above
	/// 360, so 370 becomes 10. Exactly 360 is kept, and 800 only drops to 440.
	/// </summary>
	public virtual ArmAngles MakeRightAngles2(ArmAngles angles)
	{
		ArmAngles armAngles = new ArmAngles();
		armAngles.upperArm.x = ((!(angles.upperArm.x <= 360f)) ? (angles.upperArm.x - 360f) : angles.upperArm.x);
		armAngles.upperArm.y = ((!(angles.upperArm.y <= 360f)) ? (angles.upperArm.y - 360f) : angles.upperArm.y);
		armAngles.upperArm.z = ((!(angles.upperArm.z <= 360f)) ? (angles.upperArm.z - 360f) : angles.upperArm.z);
		armAngles.forearm.x = ((!(angles.forearm.x <= 360f)) ? (angles.forearm.x - 360f) : angles.forearm.x);
		armAngles.forearm.y = ((!(angles.forearm.y <= 360f)) ? (angles.forearm.y - 360f) : angles.forearm.y);
		armAngles.forearm.z = ((!(angles.forearm.z <= 360f)) ? (angles.forearm.z - 360f) : angles.forearm.z);
		armAngles.hand.x = ((!(angles.hand.x <= 360f)) ? (angles.hand.x - 360f) : angles.hand.x);
		armAngles.hand.y = ((!(angles.hand.y <= 360f)) ? (angles.hand.y - 360f) : angles.hand.y);
		armAngles.hand.z = ((!(angles.hand.z <= 360f)) ? (angles.hand.z - 360f) : angles.hand.z);
		armAngles.weapon.x = ((!(angles.weapon.x <= 360f)) ? (angles.weapon.x - 360f) : angles.weapon.x);
		armAngles.weapon.y = ((!(angles.weapon.y <= 360f)) ? (angles.weapon.y - 360f) : angles.weapon.y);
		armAngles.weapon.z = ((!(angles.weapon.z <= 360f)) ? (angles.weapon.z - 360f) : angles.weapon.z);
		return armAngles;
	}

	/// <summary>
	/// Scales all twelve components by the same factor and returns a new ArmAngles; the input is
	/// left as it was.
	/// </summary>
	public virtual ArmAngles MultiplyAngles(ArmAngles angles, float factor)
	{
		ArmAngles armAngles = new ArmAngles();
		armAngles.upperArm = angles.upperArm * factor;
		armAngles.forearm = angles.forearm * factor;
		armAngles.hand = angles.hand * factor;
		armAngles.weapon = angles.weapon * factor;
		return armAngles;
	}

	/// <summary>
	/// Returns start minus end per component, wrapped into -180 to 180 so it describes the shorter
	/// way round. Callers then subtract a fraction of it from the start pose to approach the end
	/// pose.
	/// </summary>
	public virtual ArmAngles Differences(ArmAngles startAngles, ArmAngles endAngles)
	{
		ArmAngles armAngles = new ArmAngles();
		armAngles.upperArm = startAngles.upperArm - endAngles.upperArm;
		armAngles.forearm = startAngles.forearm - endAngles.forearm;
		armAngles.hand = startAngles.hand - endAngles.hand;
		armAngles.weapon = startAngles.weapon - endAngles.weapon;
		// Over 180 subtracts 360: start 350 and end 10 give 340, which becomes -20, so stepping
		// start minus the difference moves forward through 360 to 10. Under -180 adds 360: start
		// 10 and end 350 give -340, which becomes 20. Each of the twelve checks below works the
		// same way.
		if (!(armAngles.upperArm.x <= 180f))
			armAngles.upperArm.x = 0f - (360f - armAngles.upperArm.x);
		else if (!(armAngles.upperArm.x >= -180f))
			armAngles.upperArm.x = 0f - (0f - 360f + Mathf.Abs(armAngles.upperArm.x));
		if (!(armAngles.upperArm.y <= 180f))
			armAngles.upperArm.y = 0f - (360f - armAngles.upperArm.y);
		else if (!(armAngles.upperArm.y >= -180f))
			armAngles.upperArm.y = 0f - (0f - 360f + Mathf.Abs(armAngles.upperArm.y));
		if (!(armAngles.upperArm.z <= 180f))
			armAngles.upperArm.z = 0f - (360f - armAngles.upperArm.z);
		else if (!(armAngles.upperArm.z >= -180f))
			armAngles.upperArm.z = 0f - (0f - 360f + Mathf.Abs(armAngles.upperArm.z));
		if (!(armAngles.forearm.x <= 180f))
			armAngles.forearm.x = 0f - (360f - armAngles.forearm.x);
		else if (!(armAngles.forearm.x >= -180f))
			armAngles.forearm.x = 0f - (0f - 360f + Mathf.Abs(armAngles.forearm.x));
		if (!(armAngles.forearm.y <= 180f))
			armAngles.forearm.y = 0f - (360f - armAngles.forearm.y);
		else if (!(armAngles.forearm.y >= -180f))
			armAngles.forearm.y = 0f - (0f - 360f + Mathf.Abs(armAngles.forearm.y));
		if (!(armAngles.forearm.z <= 180f))
			armAngles.forearm.z = 0f - (360f - armAngles.forearm.z);
		else if (!(armAngles.forearm.z >= -180f))
			armAngles.forearm.z = 0f - (0f - 360f + Mathf.Abs(armAngles.forearm.z));
		if (!(armAngles.hand.x <= 180f))
			armAngles.hand.x = 0f - (360f - armAngles.hand.x);
		else if (!(armAngles.hand.x >= -180f))
			armAngles.hand.x = 0f - (0f - 360f + Mathf.Abs(armAngles.hand.x));
		if (!(armAngles.hand.y <= 180f))
			armAngles.hand.y = 0f - (360f - armAngles.hand.y);
		else if (!(armAngles.hand.y >= -180f))
			armAngles.hand.y = 0f - (0f - 360f + Mathf.Abs(armAngles.hand.y));
		if (!(armAngles.hand.z <= 180f))
			armAngles.hand.z = 0f - (360f - armAngles.hand.z);
		else if (!(armAngles.hand.z >= -180f))
			armAngles.hand.z = 0f - (0f - 360f + Mathf.Abs(armAngles.hand.z));
		if (!(armAngles.weapon.x <= 180f))
			armAngles.weapon.x = 0f - (360f - armAngles.weapon.x);
		else if (!(armAngles.weapon.x >= -180f))
			armAngles.weapon.x = 0f - (0f - 360f + Mathf.Abs(armAngles.weapon.x));
		if (!(armAngles.weapon.y <= 180f))
			armAngles.weapon.y = 0f - (360f - armAngles.weapon.y);
		else if (!(armAngles.weapon.y >= -180f))
			armAngles.weapon.y = 0f - (0f - 360f + Mathf.Abs(armAngles.weapon.y));
		if (!(armAngles.weapon.z <= 180f))
			armAngles.weapon.z = 0f - (360f - armAngles.weapon.z);
		else if (!(armAngles.weapon.z >= -180f))
			armAngles.weapon.z = 0f - (0f - 360f + Mathf.Abs(armAngles.weapon.z));
		return armAngles;
	}

	/// <summary>
	/// Clearing moveToRunning makes MoveTo, UpdateMoveTo and UpdateMoveTo2 leave their loops at
	/// their next check, so the rig stays at its last written step instead of reaching the target.
	/// </summary>
	public virtual void StopMoveTo()
	{
		moveToRunning = false;
		runningAnim = false;
	}

	/// <summary>
	/// Eases the rig linearly from its current pose to angles over a number of physics steps given
	/// by speed, so a larger speed means a slower move. Run it as a coroutine. Starting it sets
	/// moveToRunning again, which cancels the effect of an earlier StopMoveTo.
	/// </summary>
	public virtual IEnumerator MoveTo(ArmAngles angles, float speed)
	{
		float value = speed;
		// During slow motion, the step count is multiplied by 1 / slowMoMulti; if slowMoMulti
		// evaluates to 0.5, a speed of 10 becomes 20 steps. Static animations keep their normal
		// step count.
		if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "slowMo")) && !runningStaticAnim)
		{
			value = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", value, RuntimeServices.InvokeBinaryOperator("op_Division", 1, UnityRuntimeServices.GetProperty(globalGameControls, "slowMoMulti"))));
		}
		// The target is normalised with MakeRightAngles so it lies in the same 0 to 360 range as
		// the angles GetAngles returns before Differences compares them.
		ArmAngles startAngles = GetAngles();
		ArmAngles differences = new ArmAngles();
		ArmAngles endAngles = new ArmAngles();
		endAngles = MakeRightAngles(angles);
		differences = Differences(startAngles, endAngles);
		ArmAngles speeds = new ArmAngles();
		ArmAngles signs = new ArmAngles();
		signs.upperArm = new Vector3(Mathf.Sign(angles.upperArm.x), Mathf.Sign(angles.upperArm.y), Mathf.Sign(angles.upperArm.z));
		signs.forearm = new Vector3(Mathf.Sign(angles.forearm.x), Mathf.Sign(angles.forearm.y), Mathf.Sign(angles.forearm.z));
		signs.hand = new Vector3(Mathf.Sign(angles.hand.x), Mathf.Sign(angles.hand.y), Mathf.Sign(angles.hand.z));
		signs.weapon = new Vector3(Mathf.Sign(angles.weapon.x), Mathf.Sign(angles.weapon.y), Mathf.Sign(angles.weapon.z));
		// Per-step increment for each component. At step n the pose is start - speeds * n, so it
		// reaches start - differences, the target, when n equals value.
		speeds.upperArm = differences.upperArm / value;
		speeds.forearm = differences.forearm / value;
		speeds.hand = differences.hand / value;
		speeds.weapon = differences.weapon / value;
		ArmAngles stepAngles = new ArmAngles();
		moveToRunning = true;
		int count = 0;
		// Runs for counts 0 through floor(value), so step 0 rewrites the start pose. With a
		// non-integer value such as 7.5, the last step is 7 and the arm stops 7/7.5 of the way to
		// the target.
		while ((float)count <= value)
		{
			if (!moveToRunning)
			{
				break;
			}
			// A static animation during slow motion holds its current pose, but the count still
			// advances, so those steps are used up without movement.
			if (!runningStaticAnim || !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "slowMo")))
			{
				stepAngles.upperArm = startAngles.upperArm - speeds.upperArm * (float)count;
				stepAngles.forearm = startAngles.forearm - speeds.forearm * (float)count;
				stepAngles.hand = startAngles.hand - speeds.hand * (float)count;
				stepAngles.weapon = startAngles.weapon - speeds.weapon * (float)count;
				SetAngles(stepAngles);
			}
			// One step per physics step, so the duration follows the fixed timestep rather than
			// the frame rate.
			yield return new WaitForFixedUpdate();
			int num = count + 1;
			count = num;
		}
		// Clears the shared flag even when the loop ended by itself, which also stops any other
		// move coroutine that is still looping.
		moveToRunning = false;
	}

	/// <summary>
	/// Same linear interpolation as MoveTo, but it steps once per rendered frame and ignores slow
	/// motion and runningStaticAnim. Here speed is a count of frames, so the real duration depends
	/// on the frame rate.
	/// </summary>
	public virtual IEnumerator UpdateMoveTo(ArmAngles angles, float speed)
	{
		float speedActual = speed;
		ArmAngles startAngles = GetAngles();
		ArmAngles differences = new ArmAngles();
		ArmAngles endAngles = new ArmAngles();
		endAngles = MakeRightAngles(angles);
		differences = Differences(startAngles, endAngles);
		ArmAngles speeds = new ArmAngles();
		speeds.upperArm = differences.upperArm / speedActual;
		speeds.forearm = differences.forearm / speedActual;
		speeds.hand = differences.hand / speedActual;
		speeds.weapon = differences.weapon / speedActual;
		ArmAngles stepAngles = new ArmAngles();
		moveToRunning = true;
		// Checks the shared flag before every step; count 0 rewrites the start pose and count
		// floor(speed) is the last step.
		for (int count = 0; !((float)count > speed) && moveToRunning; count++)
		{
			stepAngles.upperArm = startAngles.upperArm - speeds.upperArm * (float)count;
			stepAngles.forearm = startAngles.forearm - speeds.forearm * (float)count;
			stepAngles.hand = startAngles.hand - speeds.hand * (float)count;
			stepAngles.weapon = startAngles.weapon - speeds.weapon * (float)count;
			SetAngles(stepAngles);
			// Waits for the end of the current frame, so each step is applied after that frame's
			// rendering rather than on a fixed physics tick.
			yield return new WaitForEndOfFrame();
		}
		moveToRunning = false;
	}

	/// <summary>
	/// Moves each component toward angles at a constant angular rate scaled by Time.deltaTime, so
	/// runtime acts roughly as a duration in seconds rather than a step count. The loop can stop
	/// early, before the target is reached.
	/// </summary>
	public virtual IEnumerator UpdateMoveTo2(ArmAngles angles, float runtime)
	{
		ArmAngles startAngles = GetAngles();
		ArmAngles differences = new ArmAngles();
		ArmAngles endAngles = new ArmAngles();
		float speedActual = runtime;
		endAngles = MakeRightAngles(angles);
		differences = Differences(startAngles, endAngles);
		// The wrapped difference is shifted into 0 to 360 so that every rate passed to
		// MoveTowardsAngle is non-negative; a negative maxDelta would push away from the target. A
		// start-minus-end difference of 10 stays 10, while -20 becomes 340, so with a runtime of 2
		// that axis moves at 170 degrees per second.
		differences = MakeRightAngles(differences);
		ArmAngles speeds = new ArmAngles();
		speeds.upperArm = differences.upperArm / speedActual;
		speeds.forearm = differences.forearm / speedActual;
		speeds.hand = differences.hand / speedActual;
		speeds.weapon = differences.weapon / speedActual;
		// The pose advances from its own previous step rather than being re-read from the
		// transforms each frame, so rotations applied by other code in between are overwritten.
		ArmAngles stepAngles = GetAngles();
		moveToRunning = true;
		int safety = 0;
		// Only upperArm.x is compared, with exact float equality, against the raw target. Because
		// localEulerAngles read back in 0 to 360, a target x outside that range never matches, and
		// the loop ends only at the 300-iteration cap or a stop. The other components may still be
		// short of their targets when the loop exits.
		while (GetAngles().upperArm.x != angles.upperArm.x && (moveToRunning && safety < 300))
		{
			safety++;
			// MoveTowardsAngle takes the shorter way round and does not overshoot, so a component
			// that has arrived stays at its target while the others keep moving.
			stepAngles.upperArm = new Vector3(Mathf.MoveTowardsAngle(stepAngles.upperArm.x, angles.upperArm.x, speeds.upperArm.x * Time.deltaTime), Mathf.MoveTowardsAngle(stepAngles.upperArm.y, angles.upperArm.y, speeds.upperArm.y * Time.deltaTime), Mathf.MoveTowardsAngle(stepAngles.upperArm.z, angles.upperArm.z, speeds.upperArm.z * Time.deltaTime));
			stepAngles.forearm = new Vector3(Mathf.MoveTowardsAngle(stepAngles.forearm.x, angles.forearm.x, speeds.forearm.x * Time.deltaTime), Mathf.MoveTowardsAngle(stepAngles.forearm.y, angles.forearm.y, speeds.forearm.y * Time.deltaTime), Mathf.MoveTowardsAngle(stepAngles.forearm.z, angles.forearm.z, speeds.forearm.z * Time.deltaTime));
			stepAngles.hand = new Vector3(Mathf.MoveTowardsAngle(stepAngles.hand.x, angles.hand.x, speeds.hand.x * Time.deltaTime), Mathf.MoveTowardsAngle(stepAngles.hand.y, angles.hand.y, speeds.hand.y * Time.deltaTime), Mathf.MoveTowardsAngle(stepAngles.hand.z, angles.hand.z, speeds.hand.z * Time.deltaTime));
			stepAngles.weapon = new Vector3(Mathf.MoveTowardsAngle(stepAngles.weapon.x, angles.weapon.x, speeds.weapon.x * Time.deltaTime), Mathf.MoveTowardsAngle(stepAngles.weapon.y, angles.weapon.y, speeds.weapon.y * Time.deltaTime), Mathf.MoveTowardsAngle(stepAngles.weapon.z, angles.weapon.z, speeds.weapon.z * Time.deltaTime));
			SetAngles(stepAngles);
			yield return new WaitForEndOfFrame();
		}
		// Same exit rule as the other coroutines: the shared flag is cleared however the loop
		// ended.
		moveToRunning = false;
	}
}
