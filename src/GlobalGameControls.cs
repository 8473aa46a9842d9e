/*
 * Acts as the game's central MonoBehaviour: it holds many inspector-tuned balance, generation and
 * audio values, publishes shared component references through static fields, and drives the
 * session lifecycle. Awake caches sibling components and initiates them, and Start loads user
 * options and then either prepares the menu or boots a test character. LoadArraysInSequence
 * instantiates the item, enemy, skill and world database prefabs and hands each to its consumers
 * before the level lookup table is filled. The curve methods turn player level and floor depth
 * into scaling factors, and coroutines sequence new games, loading screens, death restarts,
 * endings and returns to the menu. Most calls into other components go through UnityScript late
 * binding, so their member names are resolved only at run time.
 */
using UnityEngine;
using UnityScript.Lang;
using System;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class GlobalGameControls : MonoBehaviour{
	/// <summary>
	/// Each of the four Loaded flags is set only after its Load coroutine has handed the database
	/// to every consumer and the asset unload has finished; ArraysAreLoaded requires all four.
	/// </summary>
	private bool itemArraysLoaded;
	private bool nMEArraysLoaded;
	private bool worldArraysLoaded;
	private bool skillArraysLoaded;
	public float gameVersion = 0.5f;
	public float lastCompatibleVersion = 0.5f;
	public float needsNewFloorFromThisVersionDown = 0.5f;
	/// <summary>
	/// Passed to character data's TakeAwaySkillsAndStuffBecauseDeath call in RestartFromDeath.
	/// </summary>
	public float deathRestartMulti = 0.5f;
	public bool doDeathRestart;
	/// <summary>
	/// noAttack and noMove start as true and are cleared only at the end of Awake, so anything
	/// reading them before Awake finishes sees input as blocked.
	/// </summary>
	[NonSerialized]
	public static bool noAttack = true;
	[NonSerialized]
	public static bool noMove = true;
	public bool generateRandomWorld;
	public bool tieredNMESpawn;
	public bool simpleAttacks;
	public bool simpleParrying;
	public bool quicksaveEnabled;
	public int fixedNMEType = -1;
	public int fixedFloorType = -1;
	public bool skipMainMenu;
	/// <summary>
	/// Derived in ApplyActiveUserOptions as the look-sensitivity percentage times the matching
	/// default; SetMouseSensToNormal falls back to these when no previous value is stored.
	/// </summary>
	public float mouseSensitivityX;
	public float mouseSensitivityY;
	public float mouseSensXDefault = 10;
	public float mouseSensYDefault = 10;
	public bool skipStoryScreen;
	public UserOptions defaultUserOptions;
	/// <summary>
	/// Built in LoadUserOptions either from PlayerPrefs or as a clone of defaultUserOptions;
	/// ApplyActiveUserOptions reads it and SaveActiveUserOptions writes it back key by key.
	/// </summary>
	[NonSerialized]
	public static UserOptions activeUserOptions;
	/// <summary>
	/// Product of the music and master option percentages; a value of 0 makes ChangeMusicTrack and
	/// ApplyActiveUserOptions stop the music source instead of playing it.
	/// </summary>
	public float musicVol = 1;
	public float fXVol = 1;
	public bool noMinFloorsMode;
	public bool invulCheat;
	public bool forceBossRoom;
	public bool disableMusic;
	public bool enableCheats;
	/// <summary>
	/// Toggled by F3, F4 and F5 in Update when enableCheats is on; the two floor-type flags are
	/// kept mutually exclusive there.
	/// </summary>
	[NonSerialized]
	public static bool cheatItemsInStartChest;
	[NonSerialized]
	public static bool cheatWandsInStartChest;
	[NonSerialized]
	public static bool cheatFloorTypeFancyDungeon;
	[NonSerialized]
	public static bool cheatFloorTypeManagementDungeon;
	/// <summary>
	/// Every child of these transforms is destroyed by ClearDevObjects, which Start calls when a
	/// random world is generated.
	/// </summary>
	public Transform[] transformsToClearOut;
	/// <summary>
	/// Remembered even while music is muted, so ApplyActiveUserOptions can resume the last
	/// requested track once the volume is raised again.
	/// </summary>
	private AudioClip currentMusicTrack;
	public AudioSource musicAudioSource;
	public AudioSource vocalsAudioSource;
	public AudioSource invulAudioSource;
	public AudioSource stepsAudioSource;
	public AudioSource weaponAudioSource;
	public AudioSource sackSmackAudioSource;
	public GameSounds sounds;
	public float desperateAttackSoundThreshold = 0.15f;
	public Transform dungeonOrigin;
	public GameObject mainMenu;
	public GameObject mainMenuText;
	public GameObject hUD;
	public GameObject tinySkillbookText;
	public GameObject tinyCharsheetText;
	public Camera hUDCam;
	public Camera uberHUDCam;
	public Camera handsCam;
	public Camera skyboxCam;
	public GameObject armStructure;
	public GameObject[] weaponPoints;
	public GameObject player;
	public GameObject databases;
	public PlayerDamageColliderScript playerDamageColliderScript;
	/// <summary>
	/// Component references published as statics in Awake so other scripts can reach them without a
	/// lookup; each holds whatever the most recent Awake assigned.
	/// </summary>
	[NonSerialized]
	public static Component enemyFunctions;
	[NonSerialized]
	public static Inventory inventory;
	[NonSerialized]
	public static Component comboGraphics;
	public KeyboardInterface keyboardInterface;
	[NonSerialized]
	public static Component mouselook1;
	[NonSerialized]
	public static Component mouselook2;
	[NonSerialized]
	public static EnemyGeneralBehaviour bossEGB;
	[NonSerialized]
	public static ArmMove armMove;
	[NonSerialized]
	public static MessageText messageText;
	public BossHPBarScript bossHPBarScript;
	/// <summary>
	/// Found on the HUD object in Awake; BreakHint checks it for null, while AddHint and
	/// BreakHintSwing call into it directly.
	/// </summary>
	private Component hintsFunctions;
	[NonSerialized]
	public static MainMenu mainMenuFunctions;
	public AnimationCurve universalCurve;
	public AnimationCurve universalCurveLesser;
	/// <summary>
	/// Curves are sampled at level / evaluationMax, so a level equal to evaluationMax lands on
	/// curve time 1; levels above it switch the curve methods to the power formula in
	/// GetUniScaledCustomLevel.
	/// </summary>
	public float evaluationMax = 100;
	/// <summary>
	/// Estimated player level indexed by dungeon level, built by FillPLDLLookupTable once the enemy
	/// database exists; index 0 always holds 1.
	/// </summary>
	private int[] estPLevelForDLevelLookupTable;
	public AnimationCurve levelXPCurve;
	public float nMEXPMulti = 1;
	public float difficultyCurveMulti = 5;
	public AnimationCurve difficultyCurve;
	public float difficultyExponent = 1.4f;
	public float universalExponent = 1.3f;
	public float universalExponentLesser = 1.2f;
	public float levelXPReqExponent = 2;
	public float xPYieldExponent = 1.2f;
	public float universalMultiplier = 0.1f;
	public float dungeonLevelMultiplier = 2;
	/// <summary>
	/// Weight of the player-level term in every blended value in this class; the dungeon-depth term
	/// gets 1 minus it, so 0.6 gives a 60/40 split.
	/// </summary>
	public float playerLevelImportance = 0.6f;
	/// <summary>
	/// Kills assumed per dungeon level when FillPLDLLookupTable simulates XP gain.
	/// </summary>
	public int estNMEsPerDungeonLevel = 20;
	public AnimationCurve attackTimeCurve;
	public AnimationCurve attackIntervalCurve;
	public AnimationCurve moveSpeedCurve;
	public ItemArrays itemArrays;
	public EnemyArrays enemyArrays;
	public WorldArrays worldArrays;
	public SkillArrays skillArrays;
	public float meleeSpeedMultiplier = 1;
	public float meleeDmgMultiplier = 1;
	public float baseMeleeKnockback = 5;
	public float meleeBaseDmg = 10;
	public float nMEBaseHP = 40;
	public float dmgVarianceShortsword = 0.09f;
	public float dmgVarianceLongsword = 0.1f;
	public float dmgVarianceAxe = 0.14f;
	public float dmgVarianceMace = 0.2f;
	public int itemlevelReqMinus = 2;
	[NonSerialized]
	public static bool gamePaused;
	public float interactionRange = 200;
	/// <summary>
	/// Cleared while the loading screen, a reset or the menu is up, and set again by SaveWhenLoaded
	/// and timedLoadingScreenRuntime; ShowHintWhenLoaded also reads it.
	/// </summary>
	[NonSerialized]
	public static bool inGameControls;
	[NonSerialized]
	public static bool lungeDmgActive;
	[NonSerialized]
	public static bool whirlwindDmgActive;
	[NonSerialized]
	public static bool swingCharged;
	[NonSerialized]
	public static bool mediumSwingCharged;
	[NonSerialized]
	public static bool whirlwindCharged;
	[NonSerialized]
	public static bool superlungeCharged;
	public float baseSwingChargeTime = 2;
	public float baseSuperlungeChargeTime = 2.5f;
	public float baseWhirlwindChargeTime = 2.5f;
	[NonSerialized]
	public static bool swingMedium;
	public float baseSwingMediumChargeTime = 0.5f;
	public float baseSwingChargeAnimationTimeShortsword = 0.3f;
	public float baseSwingChargeAnimationTimeLongsword = 0.5f;
	public float baseSwingChargeAnimationTimeAxe = 0.75f;
	public float baseSwingChargeAnimationTimeMace = 0.95f;
	public float baseSwingSpeedShortsword = 0.7f;
	public float baseSwingSpeedLongsword = 1;
	public float baseSwingSpeedAxe = 1.2f;
	public float baseSwingSpeedMace = 1.3f;
	public float[] lightSwingDmgMultis;
	public float[] lightSwingKnockbackMultis;
	public float[] hookKnockbackMultis;
	public float[] lungeDmgMultis;
	public float heavySwingVirtualRuntimeMulti = 1.3f;
	public Vector2[] sSRightMouseDirections;
	public Vector2[] sSLeftMouseDirections;
	public Vector2[] sSStage2MouseDirections;
	public Vector2[] sSStage3MouseDirections;
	public Vector2[] sSMediumMouseDirections;
	public Vector2[] sSMediumRightMouseDirections;
	public Vector2[] sSMediumLeftMouseDirections;
	public Vector2[] sSHookMouseDirections;
	public Vector2 sSHeavyMouseDirection = new Vector2(0, -1);
	public Vector2 sSHookMouseDirection = new Vector2(-1, 1);
	public Vector2 whirlwindMouseDirection = new Vector2(-1, 0);
	public float baseComboTime = 4;
	public float comboTimeSpeedMulti = 1.1f;
	public float maxComboTimeSpeedMulti = 6;
	public float baseComboXP = 0.2f;
	public float baseNMEHitIgnoreChance = 0.5f;
	[NonSerialized]
	public static int[] itemsBaseDmgMin;
	[NonSerialized]
	public static int[] itemsBaseDmgMax;
	public float dmgExtraMultiMace = 1.15f;
	public float[] basicMeleeDmgMultiByType;
	public float baseComponentDmgMulti = 1.2f;
	[NonSerialized]
	public static bool textInput;
	[NonSerialized]
	public static bool showHints = true;
	[NonSerialized]
	public static bool hintShowingNow;
	[NonSerialized]
	public static bool breakHint;
	public float maxStamina = 100;
	public int baseQuestRewardMoney = 50;
	public int baseQuestXP = 150;
	public int baseQuestAttributePoints = 5;
	public float baseSaleMulti = 0.1f;
	public int baseShopItemAmount = 7;
	[NonSerialized]
	public static bool[] racesUnlocked = new bool[]{
	true,
	true,
	true,
	true,
	true,
	true};
	public float baseMinDmgTaken = 1;
	public float walkSpeed = 100;
	public float sidewaysSpeed = 100;
	public float backwardsSpeed = 70;
	public float runSpeed = 180;
	public float lockOnWalkSpeed = 30;
	public float lockOnSidewaysSpeed = 30;
	public float lockOnBackwardsSpeed = 21;
	public float lockOnRunSpeed = 54;
	/// <summary>
	/// The base speeds are the unmodified values; UpdateMovementSpeed recomputes the matching
	/// unprefixed fields from them, so tuning belongs on these base values.
	/// </summary>
	public float baseWalkSpeed = 100;
	public float baseSidewaysSpeed = 100;
	public float baseBackwardsSpeed = 70;
	public float baseRunSpeed = 180;
	public float baseLockOnWalkSpeed = 30;
	public float baseLockOnSidewaysSpeed = 30;
	public float baseLockOnBackwardsSpeed = 21;
	public float baseLockOnRunSpeed = 54;
	public float runAttackChargeTime = 2.7f;
	public float runAttackMulti = 1.3f;
	public float runAttackExtraKnockback = 5;
	public float stealthHitModifier = 1.3f;
	public float baseSheatheSpeed = 10;
	public float difficultyModifier = 1;
	public float baseZoomFOV = 60;
	public float walkAccuracyLoss = 0.03f;
	public float runAccuracyLoss = 0.06f;
	public float sightsAccuracyLossMultiplier = 0.2f;
	public float walkMaxSpread = 0.5f;
	public float runMaxSpread = 0.9f;
	public float sightsSpeedMultiplier = 0.5f;
	public float piercingProjectileBaseSpeed = 3;
	public float icicleBaseSpeed = 3;
	public float icicleBaseTorque = 10;
	public int icicleBaseAmount = 10;
	public float icicleBaseSpread = 10;
	public float arcaneProjectileBaseSpeed = 1;
	public float fireballBaseSpeed = 20;
	public float fireballBaseLifetime = 4.3f;
	public float fireballBaseSplash = 130;
	public float fireProcDuration = 5;
	public GameObject headExploderPrefab;
	public GameObject[] bloodSpattersLight;
	public float baseItemProcChance = 0.25f;
	public float baseElementalDamageMulti = 2.5f;
	public float chainLightningBaseRange = 300;
	public float baseManaRegMaxPercent = 0.2f;
	public float baseManaRegDelay = 2.5f;
	public int inventorySlotAmount = 35;
	public float kineticBlastBaseRange = 100;
	public float kineticBlastBaseForce = 40;
	public float kineticGrabBaseMaxWeight = 2;
	public int maxDecals = 100;
	public float[] itemTierGoodness;
	public float[] categorySkillsChance;
	public float randomModifierVariance = 0.1f;
	public float maxRandomModifiers = 5;
	public float specialModifierBaseChance = 0.05f;
	public float[] chestQualityModifiers;
	public float[] chestMinQualities;
	public int startItemsMin = 2;
	public int startItemsMax = 4;
	public float lootCrateFromWOMRate = 0.2f;
	public float invulPotProbability = 0.1f;
	public float manaPotProbability = 0.3f;
	public float statPotionRate = 0.035f;
	public float potionStage = 10;
	public float potMoneyRate = 0.4f;
	public float potPotionRate = 0.2f;
	public float potTrinketRate = 0.035f;
	public float playerPhysicsForce = 2;
	public float nmeBasePhysicsForce = 1.5f;
	public float baseSpikeDmg = 10;
	public float basePlayerSpikeDmg = 30;
	public float basePlayerFloorSpikeDmg = 15;
	public float baseNMEFloorSpikeDmg = 15;
	public float basePlayerAcidDmg = 5;
	public float basePlayerLavaDmg = 12.5f;
	public float basePlayerFlamestrikeDmg = 15;
	public float playerFreezeTime = 3;
	public float playerFreezeSlowdown = 0.1f;
	public Vector2 iceBeamFreezeDurationAndAmount;
	public float playerFreezeAttackSpeedMulti = 0.5f;
	public float baseBarrelExplosionDmg = 30;
	public float baseBarrelExplosionKnockback = 30;
	public float baseFirewalkDmg = 5;
	public float baseNMELavaDmg = 12.5f;
	public float firewalkStepLifetime = 3;
	public AnimationCurve firewalkStepAnimCurve;
	public float baseSpikeTrapDmg = 50;
	public float baseShadowDmg = 15;
	public float baseShadowSpeed = 200;
	public float maxShadowSpeed = 400;
	public float basePendulumDmg = 50;
	public float tarPuddleSlowdown = 0.3f;
	public float cobwebSlowdown = 0.1f;
	public float baseAltarDmg = 60;
	public int altarMaxLevelDifference = 7;
	public float bloodAltarBaseHPDrain = 25;
	public float orcLeftSwingRate = 0.3f;
	public float orcLeftSwingMulti = 0.6f;
	public float orcSidestepSpeed = 30;
	public float bloodmothSidestepSpeed = 60;
	public float attackIntervalVariance = 0.4f;
	public float decapitationRate = 0.3f;
	public float afterParryIdleAttackRate = 0.6f;
	public float zombieParryDmgMulti = 0.2f;
	public float nmeBurstRate = 0.23f;
	public float burstIntervalMulti = 0.3f;
	public float nMECallRadius = 200;
	public float playerTrackTime = 3;
	public float blockBreakerRate = 0.2f;
	public float blockBreakerRateNoParry = 0.2f;
	public float chargerStunTime = 4;
	public Vector2 nmeWeaponDropRangeMinMax;
	public float nmeWeaponLaunchSpeed;
	public float nmeWeaponLaunchSpeedMaxDist;
	public Vector2 nmeWeaponLaunchSpeedMinMax;
	public Quaternion itemTurn = Quaternion.identity;
	public float chargerKnockback = 30;
	public float chargerRoomRate = 0.4f;
	public float chargerCorridorRate = 0.2f;
	public float enclaverUsageRate = 0.3f;
	public float exploderHPThreshold = 0.5f;
	public float nMEExplosionRadius = 100;
	public float spectralBladesRadius = 150;
	public float rangedHitRecoveryMulti = 1.6f;
	/// <summary>
	/// Base of the level XP requirement that FillPLDLLookupTable passes to
	/// GetLevelXPReqForCustomLevel.
	/// </summary>
	public int baseXPPerLevel = 100;
	public int baseAttributePointsPerLevel = 3;
	public int baseSkillPointsPerLevel = 1;
	public int skillRewardForLevelInterval = 1;
	public float itemMultiReqChance = 0.333f;
	public float baseParryStamPenalty = 0.5f;
	public int baseMaxCraftingParts = 4;
	public int[] variantMinFloors;
	public int[] skullTypeMinFloors;
	public int[] mageTypeMinFloors;
	public float barrelStandRate = 0.2f;
	public float caveIslandRate = 0.8f;
	public float semiFreeCaveIslandRate = 0.5f;
	public float exitLockedRate = 1;
	public int gridBaseSizeX = 66;
	public int gridBaseSizeY = 66;
	public int roomSizeAbsoluteMin = 3;
	public float baseLightsPerSquare = 0.111f;
	public float boxSize = 100;
	public float lightSpacingMultiplier = 1.6f;
	public float maxLightHeight = 2.5f;
	public float baseEntrancesPerSquare = 0.065f;
	public float baseCorridorBendiness = 0.5f;
	public int baseCorridorMaxLength = 12;
	public int corridorLightSpacing = 7;
	public int lightWalkerBaseSteps = 8;
	public float lightCullingDistance = 800;
	public float lightCullingInvisDistance = 400;
	public float lightCullingInvisDistanceCorr = 300;
	public float lightCullingInterval = 1;
	public bool cullLightsBehindCam = true;
	public float corridorLightYDecrease = 20;
	public float universalWOProbability = 0.5f;
	public int spikeTrapMinFloor = 3;
	public int shadowShooterMinFloor;
	public int shadowShooterMinCorridorLength = 3;
	public int pendulumMinFloor;
	public int tarPuddleMinFloor;
	public int turretMinFloor;
	public float explosiveBarrelsPerSquare = 0.1111f;
	public float explosiveBarrelsInRoomRate = 0.35f;
	public float explosiveBarrelsInCorridorRate = 0.3f;
	public AnimationCurve[] spikeRoomAnimCurves;
	public float cCLaneIsWaterRate = 0.2f;
	public float cCBigIsWaterRate = 0.5f;
	public float cCSmallIsWaterRate = 0.2f;
	public float cCLaneLavaSpoutRate = 0.4f;
	public float cCScreenRate = 0.4f;
	public float chestRoomRateCCBig = 0.75f;
	public float cobwebRateCorridor = 0.05f;
	public float cobwebsPerArcadeSquare = 0.15f;
	public float corridorCockroachRate = 0.08f;
	public float cockroachesPerRoomTileMax = 0.33333f;
	public float altarFloorRate = 1;
	public int altarMinFloor;
	public int bloodAltarMinFloor = 3;
	public float bloodAltarRate = 0.3333f;
	public float questFaceFloorRate = 0.4f;
	public float comboRoomRate = 0.3333f;
	public float upperArcadeRate = 0.3f;
	public float shrineInvulDuration = 30;
	public float shrineRoomRate = 0.066f;
	public float hpShrineRate = 0.45f;
	public float mpShrineRate = 0.35f;
	public float invulShrineRate = 0.2f;
	public float artificialSecretRoomRate = 1;
	public float artificialSecretExitRate = 0.1f;
	public float challengeRoomRate = 0.1f;
	public float optionalPowerWOIRate = 0.3f;
	public float miniMazeBendiness = 0.5f;
	public float minRedundantCTilesForExitRemoval = 4;
	public float noRailRate = 0.2f;
	public float chasmsNoRailRate = 0.5f;
	public float noRailRateMR = 0.1f;
	public float corridorAlcoveRate = 0.2f;
	public float corridorCandleRate = 0.1f;
	public float chestRoomRate = 0.0333f;
	public float rareMobRate = 0.028f;
	public float[] forceABigRoomRate;
	public float rangedOnlyBigRoomRate = 0.4f;
	public float dualGridRate = 0.25f;
	public float spikesRoomSideShaftRate = 0.3f;
	public float grateRoomSideShaftRate = 0.5f;
	public float spikeRowRate = 0.3f;
	public float studyInnerRoomRate = 1;
	public float studyRoofEntryRate = 1;
	public float seeThroughPaintingRate = 1;
	public float studyUpperPaintingRate = 0.4f;
	public float libraryPodiumsPerSquare = 0.222222f;
	public float sasquatchPodiumRate = 0.03f;
	public float nmeSpawnDistance = 800;
	public float nmeSpawnInvisDistance = 200;
	public float spawnCullingInterval = 0.7f;
	public int worldInfiniteReferenceHeight = 100;
	public int dungeonDepthMin = 14;
	public int dungeonDepthMax = 300;
	public bool showPointsToSpendInHud = true;
	public float fallingCeilingBaseSpeed = 5;
	public float fallingCeilingMaxSpeed = 20;
	public GameObject[] hUDElementsRight;
	public GameObject[] hUDElementsLeft;
	public GameObject[] hUDElementsBottom;
	public GameObject[] hUDElementsTop;
	public Transform[] textTransforms;
	public Vector3[] textOrigPositions;
	public Vector2 origHUDCamPixels;
	public Transform textBaseTransform;
	public Camera skillIconCam;
	/// <summary>
	/// Only the z component is read, in MoveHUDElements, as the skill icon camera's viewport width
	/// at a 16:9 aspect.
	/// </summary>
	private Vector4 skillIconCamOrig = new Vector4(0.505f, 0.2f, 0.29f, 0.75f);
	public GameObject[] nMEExtraParticlePrefabs;
	public bool playerInBossKickZone;
	public bool playerFrozen;
	public bool puddleWalking;
	public Component characterMotor;
	public CameraSway cameraSway;
	/// <summary>
	/// Two independent slowdown factors multiplied into every speed: the extra one is shared by the
	/// tar and cobweb effects, the freeze one belongs to the freeze coroutine, so a freeze on a tar
	/// puddle stacks to 0.1 × 0.3 = 0.03.
	/// </summary>
	private float movementSpeedMultiExtra = 1;
	private float movementSpeedMultiFreeze = 1;
	public GameObject combo;
	[NonSerialized]
	public static ItemFunctions itemFunctions;
	public PopUpScroll popUpScroll;
	public CharacterData characterData;
	public CharacterCreation characterCreation;
	public WorldFunctions worldFunctions;
	public Component waypointPathfinder;
	public Character testCharacter;
	public WorldParameters testWorldParameters;
	public SaveLoad saveLoad;
	private Component crafting;
	public SkillButtonHandler skillButtonHandler;
	/// <summary>
	/// Length of the decimal string GenerateCharID builds; nine digits keep the parsed value below
	/// int.MaxValue.
	/// </summary>
	private int charIDDigits = 9;
	[NonSerialized]
	public static bool dungeonDepthSliderEnabled;
	public int defaultDungeonDepth = 10;
	/// <summary>
	/// Set by StartVeteranCharCreation and cleared at the end of StartGame's veteran path;
	/// InitiateGame resets the floor to 0 while it is true.
	/// </summary>
	[NonSerialized]
	public static bool doingVeteranStart;
	/// <summary>
	/// Cleared by InitiateGame and read by StartGameFromLoadGame to decide between scheduling a
	/// save and resetting the arm.
	/// </summary>
	[NonSerialized]
	public static bool mustMakeNewFloorForOldSavegame;
	public GameObject blackScreen;
	private float previousVolume;
	/// <summary>
	/// Together with changeMusicToJailerThisTime this lets the second ambience track play on only
	/// one loading screen per session, following a death restart past floor 3.
	/// </summary>
	private bool haveListenedToJailerAlready;
	private bool changeMusicToJailerThisTime;
	private float timeOnFloorStart;
	private float takenTime;
	[NonSerialized]
	public static bool lookingAtDeathScreen;
	public GameObject loadingScreen;
	public GameObject[] loadingDots;
	/// <summary>
	/// Count of loading dots currently lit; reset to 0 when the runtime loading screen starts.
	/// </summary>
	private int loadingDotsActive;
	/// <summary>
	/// Physics step captured in Awake and again at the start of each SlowMo, and restored when slow
	/// motion ends.
	/// </summary>
	private float origFixedDeltaTime;
	public float slowMoMulti = 0.05f;
	public bool slowMo;
	/// <summary>
	/// Real seconds of slow motion per HitSlowMo; private, so only this class sets it.
	/// </summary>
	private float hitSlowMoDuration = 1;
	/// <summary>
	/// −1 marks that no sensitivity has been saved; SetMouseSensToNormal then uses
	/// mouseSensitivityX and mouseSensitivityY instead.
	/// </summary>
	private float previousSensX = -1;
	private float previousSensY = -1;
	public Cheever cheever;
	public float jellymanFlaskBlueRate = 0.03f;
	public float jellymanFlaskGreenRate = 0.05f;

	public float stillApparatusFloorRate = 0.2f;
	/// <summary>
	/// Boss-room objects published as statics; the boss methods near the end of this class call
	/// into them without null checks, except DoKingsSpeech, which returns when theKingsSpeech is
	/// missing.
	/// </summary>
	[NonSerialized]
	public static BossShadowBeam bossRoomShadowBeam;
	[NonSerialized]
	public static BossroomBalconyBreak bossroomBalconyBreak;
	[NonSerialized]
	public static bool bossIsDead;
	[NonSerialized]
	public static Animator princeBaseAnimat;
	[NonSerialized]
	public static TheKingsSpeech theKingsSpeech;
	[NonSerialized]
	public static Renderer princeRenderer;
	[NonSerialized]
	public static Renderer princeFallingRenderer;

	public GameObject aggroColliderPrefab;
	public GameObject sasquatchPawPrefab;
	public Transform worldItemsParent;
	public Texture2D[] orcCATextures;
	public GameObject[] mageStaffPrefabs;
	public GameObject[] mageStaffPrefabsDropped;
	public GameObject[] mageSpellFX;
	public float[] spellcastTimeByMageType;
	public AnimationCurve nMEDodgeCurve;
	public AnimationCurve nMETakeHitJumpCurve;
	public float nMETakeHitJumpTime = 0.5f;

	/// <summary>
	/// Returns at once when already loaded. Otherwise it instantiates the item database prefab from
	/// Resources unless one is assigned in the inspector, hands the ItemArrays component to every
	/// consumer, and waits for the asset unload before setting the flag, so two overlapping runs
	/// would both reach the hand-off.
	/// </summary>
	public virtual IEnumerator LoadItemArrays() {
		if (itemArraysLoaded)	yield break;
		if (!itemArrays)					itemArrays = (ItemArrays)((GameObject)UnityEngine.Object.Instantiate((GameObject)UnityEngine.Resources.Load("DBs/DB-ItemArrays", typeof(GameObject)))).GetComponent(typeof(ItemArrays));
		// UnityRuntimeServices.Invoke resolves SetItemArrays by name on the stored component at
		// run time; a renamed method fails only when this line runs.
		UnityScript.Lang.UnityRuntimeServices.Invoke(crafting, "SetItemArrays", new object[]{
		itemArrays
		}, typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(inventory, "SetItemArrays", new object[]{
		itemArrays
		}, typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "SetItemArrays", new object[]{
		itemArrays
		}, typeof(MonoBehaviour));
		saveLoad.SetItemArrays(itemArrays);
		UnityScript.Lang.UnityRuntimeServices.Invoke(enemyFunctions, "SetItemArrays", new object[]{
		itemArrays
		}, typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(itemFunctions, "SetItemArrays", new object[]{
		itemArrays
		}, typeof(MonoBehaviour));
		characterCreation.SetItemArrays(itemArrays);
		playerDamageColliderScript.SetItemArrays(itemArrays);
		// Yielding the AsyncOperation suspends this coroutine until the unload completes; the
		// loaded flag is set only afterwards.
		yield return UnityEngine.Resources.UnloadUnusedAssets();
		itemArraysLoaded = true;
	}



	/// <summary>
	/// Same pattern as LoadItemArrays for the enemy database, handed to worldFunctions,
	/// enemyFunctions and saveLoad. FillPLDLLookupTable reads enemyArrays, so this must finish
	/// before the table is filled.
	/// </summary>
	public virtual IEnumerator LoadNMEArrays() {
		if (nMEArraysLoaded)	yield break;
		if (!enemyArrays)			enemyArrays = (EnemyArrays)((GameObject)UnityEngine.Object.Instantiate((GameObject)UnityEngine.Resources.Load("DBs/DB-NMEArrays", typeof(GameObject)))).GetComponent(typeof(EnemyArrays));
		UnityScript.Lang.UnityRuntimeServices.Invoke(worldFunctions, "SetNMEArrays", new object[]{
		enemyArrays
		}, typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(enemyFunctions, "SetNMEArrays", new object[]{
		enemyArrays
		}, typeof(MonoBehaviour));
		saveLoad.SetNMEArrays(enemyArrays);
		yield return UnityEngine.Resources.UnloadUnusedAssets();
		nMEArraysLoaded = true;
	}



	/// <summary>
	/// Same pattern for the world database, which reaches only worldFunctions and saveLoad.
	/// </summary>
	public virtual IEnumerator LoadWorldArrays() {
		if (worldArraysLoaded)	yield break;
		if (!worldArrays)			worldArrays = (WorldArrays)((GameObject)UnityEngine.Object.Instantiate((GameObject)UnityEngine.Resources.Load("DBs/DB-WorldArrays", typeof(GameObject)))).GetComponent(typeof(WorldArrays));
		UnityScript.Lang.UnityRuntimeServices.Invoke(worldFunctions, "SetWorldArrays", new object[]{
		worldArrays
		}, typeof(MonoBehaviour));
		saveLoad.SetWorldArrays(worldArrays);
		yield return UnityEngine.Resources.UnloadUnusedAssets();
		worldArraysLoaded = true;
	}



	/// <summary>
	/// Same pattern for the skill database, which reaches item functions, character data, the skill
	/// buttons, the pop-up scroll and the keyboard interface.
	/// </summary>
	public virtual IEnumerator LoadSkillArrays() {
		if (skillArraysLoaded)	yield break;
		if (!skillArrays)			skillArrays = (SkillArrays)((GameObject)UnityEngine.Object.Instantiate((GameObject)UnityEngine.Resources.Load("DBs/DB-SkillArrays", typeof(GameObject)))).GetComponent(typeof(SkillArrays));
		UnityScript.Lang.UnityRuntimeServices.Invoke(itemFunctions, "SetSkillArrays", new object[]{
		skillArrays
		}, typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "SetSkillArrays", new object[]{
		skillArrays
		}, typeof(MonoBehaviour));
		skillButtonHandler.SetSkillArrays(skillArrays);
		popUpScroll.SetSkillArrays(skillArrays);
		keyboardInterface.SetSkillArrays(skillArrays);
		yield return UnityEngine.Resources.UnloadUnusedAssets();
		skillArraysLoaded = true;
	}



	/// <summary>
	/// Fire-and-forget entry point; callers that must wait for the databases should yield on
	/// LoadArraysInSequence or poll ArraysAreLoaded.
	/// </summary>
	public virtual void LoadArrays() {
		StartCoroutine_Auto(LoadArraysInSequence());
	}

	/// <summary>
	/// Loads the four databases one after another with an end-of-frame pause between them, then
	/// runs the steps that need all of them: world initialisation, skill button setup, the level
	/// lookup table and the armor lookup table. If all four are already loaded none of the
	/// follow-up steps run again; if only some are, the loaded ones skip themselves and the
	/// follow-up steps still run.
	/// </summary>
	public virtual IEnumerator LoadArraysInSequence() {
		if (ArraysAreLoaded())	yield break;
		yield return StartCoroutine_Auto(LoadItemArrays());
		yield return new WaitForEndOfFrame();
		yield return StartCoroutine_Auto(LoadNMEArrays());
		yield return new WaitForEndOfFrame();
		yield return StartCoroutine_Auto(LoadSkillArrays());
		yield return new WaitForEndOfFrame();
		yield return StartCoroutine_Auto(LoadWorldArrays());
		UnityScript.Lang.UnityRuntimeServices.Invoke(worldFunctions, "Initialize", new object[0], typeof(MonoBehaviour));
		skillButtonHandler.SetDo();
		print("Arrays loaded.");
		// Must come after LoadNMEArrays, because the table uses the baseXP of the first premade
		// enemy type.
		FillPLDLLookupTable();
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "FillArmorMaxLookUpTable", new object[0], typeof(MonoBehaviour));
	}



	/// <summary>
	/// True only when all four databases have finished loading, including their asset unloads.
	/// </summary>
	public virtual bool ArraysAreLoaded() {
		return nMEArraysLoaded && itemArraysLoaded && skillArraysLoaded && worldArraysLoaded;
	}



	/// <summary>
	/// Zeroes every minimum-floor threshold, scalar fields and per-type arrays alike, so all trap,
	/// altar and enemy variants may appear from the first floor. Nothing restores the previous
	/// values; Start and the F11 cheat call it.
	/// </summary>
	public virtual void SetMinFloorsZero() {
		altarMinFloor = 0;
		bloodAltarMinFloor = 0;
		spikeTrapMinFloor = 0;
		shadowShooterMinFloor = 0;
		pendulumMinFloor = 0;
		tarPuddleMinFloor = 0;
		turretMinFloor = 0;
		int index = 0;
		while (index < variantMinFloors.Length) {
			variantMinFloors[index] = 0;
			index += 1;
		}
		index = 0;
		while (index < skullTypeMinFloors.Length) {
			skullTypeMinFloors[index] = 0;
			index += 1;
		}
		index = 0;
		while (index < mageTypeMinFloors.Length) {
			mageTypeMinFloors[index] = 0;
			index += 1;
		}
	}



	/// <summary>
	/// Stops the vocals, invulnerability and footstep sources but leaves the music, weapon and
	/// sack-smack sources playing.
	/// </summary>
	public virtual void StopPlayerSounds() {
		vocalsAudioSource.Stop();
		invulAudioSource.Stop();
		stepsAudioSource.Stop();
	}



	/// <summary>
	/// Blends a player-level term and a dungeon-depth term for base value x. At or below
	/// evaluationMax the player term is x + universalCurve(level / evaluationMax) ×
	/// universalMultiplier × x × evaluationMax^universalExponent; above it GetUniScaled takes over.
	/// With the defaults 100, 0.1 and 1.3, 100^1.3 is about 398, so level 50 and x = 10 give 10 +
	/// 398 × c, where c is the curve's value at 0.5. The result is 0.6 of that plus 0.4 of
	/// GetCurveForDungeonLevel(x).
	/// </summary>
	public virtual float GetCurveAt(float x) {
		float playerCurve = !RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "level"), evaluationMax)) ? (x + universalCurve.Evaluate(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Division", UnityScript.Lang.UnityRuntimeServices.Invoke(typeof(UnityScript.Lang.UnityBuiltins), "parseFloat", new object[]{UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "level")}, typeof(MonoBehaviour)), evaluationMax))) * universalMultiplier * x * UnityEngine.Mathf.Pow(evaluationMax, universalExponent)) : GetUniScaled(x);
		float dungeonCurve = GetCurveForDungeonLevel(x);
		return playerCurve * playerLevelImportance + dungeonCurve * (1 - playerLevelImportance);
	}



	/// <summary>
	/// Same player term as GetCurveAt without the dungeon blend. The argument is used as the base
	/// value, while the branch choice and the curve sample still come from the active character's
	/// level.
	/// </summary>
	public virtual float GetCurveForPlayerLevel(int x) {
		return !RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "level"), evaluationMax)) ? (x + universalCurve.Evaluate(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Division", UnityScript.Lang.UnityRuntimeServices.Invoke(typeof(UnityScript.Lang.UnityBuiltins), "parseFloat", new object[]{UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "level")}, typeof(MonoBehaviour)), evaluationMax))) * universalMultiplier * x * UnityEngine.Mathf.Pow(evaluationMax, universalExponent)) : GetUniScaled((float)x);
	}



	/// <summary>
	/// Player term for an explicit level cpl instead of the active character's; levels above
	/// evaluationMax go to GetUniScaledCustomLevel.
	/// </summary>
	public virtual float GetCurveForCustomPlayerLevel(int x, int cpl) {
		return cpl <= evaluationMax ? (x + universalCurve.Evaluate(UnityScript.Lang.UnityBuiltins.parseFloat(cpl) / evaluationMax) * universalMultiplier * x * UnityEngine.Mathf.Pow(evaluationMax, universalExponent)) : GetUniScaledCustomLevel((float)x, cpl);
	}



	/// <summary>
	/// Blended curve for an explicit level. Above evaluationMax the power formula is returned
	/// alone, without the dungeon blend that the other branch applies.
	/// </summary>
	public virtual float GetCurveAtCustomLevel(float x, int customLevel) {
		float result;
		if (!(customLevel <= evaluationMax))	result = GetUniScaledCustomLevel(x, customLevel);
		else {
			float playerCurve = x + universalCurve.Evaluate(UnityScript.Lang.UnityBuiltins.parseFloat(customLevel) / evaluationMax) * universalMultiplier * x * UnityEngine.Mathf.Pow(evaluationMax, universalExponent);
			float dungeonCurve = GetCurveForDungeonLevel(x);
			result = playerCurve * playerLevelImportance + dungeonCurve * (1 - playerLevelImportance);
		}
		return result;
	}



	/// <summary>
	/// Player-only term using universalExponentLesser in both branches; with its default 1.2,
	/// 100^1.2 is about 251 instead of 398, so values grow more slowly than with
	/// GetCurveForPlayerLevel.
	/// </summary>
	public virtual float GetLesserCurveAt(float x) {
		return !RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "level"), evaluationMax)) ? (x + universalCurve.Evaluate(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Division", UnityScript.Lang.UnityRuntimeServices.Invoke(typeof(UnityScript.Lang.UnityBuiltins), "parseFloat", new object[]{UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "level")}, typeof(MonoBehaviour)), evaluationMax))) * universalMultiplier * x * UnityEngine.Mathf.Pow(evaluationMax, universalExponentLesser)) : GetUniScaledLesser(x);
	}



	/// <summary>
	/// Power-formula branch evaluated at the active character's level.
	/// </summary>
	public virtual float GetUniScaled(float x) {
		return GetUniScaledCustomLevel(x, RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "level")));
	}



	/// <summary>
	/// Returns x + (x × (level − 1))^universalExponent × universalMultiplier. For x = 10 and level
	/// 101 that is 10 + 1000^1.3 × 0.1 ≈ 10 + 794 = 804; at level 1 the power term is 0 and x comes
	/// back unchanged.
	/// </summary>
	public virtual float GetUniScaledCustomLevel(float x, int customLevel) {
		return x + UnityEngine.Mathf.Pow(x * (UnityScript.Lang.UnityBuiltins.parseFloat(customLevel) - 1), universalExponent) * universalMultiplier;
	}



	/// <summary>
	/// Same shape with universalExponentLesser and the active character's level: x = 10 at level
	/// 101 gives 10 + 1000^1.2 × 0.1 ≈ 10 + 398 = 408.
	/// </summary>
	public virtual float GetUniScaledLesser(float x) {
		return x + UnityEngine.Mathf.Pow(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", x, RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.Invoke(typeof(UnityScript.Lang.UnityBuiltins), "parseFloat", new object[]{UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "level")}, typeof(MonoBehaviour)), 1))), universalExponentLesser) * universalMultiplier;
	}



	/// <summary>
	/// Returns 1 + (floor + accumDLevel + 1)^universalExponent × dungeonLevelMultiplier. Floor 4
	/// with no accumulated depth gives 1 + 5^1.3 × 2 ≈ 1 + 8.1 × 2 ≈ 17.2; the + 1 keeps floor 0
	/// from reducing the power term to zero.
	/// </summary>
	public virtual float GetDungeonLevelMulti() {
		float multi = 1;
		multi = multi + UnityEngine.Mathf.Pow(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "floor"), UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "accumDLevel")), 1)), universalExponent) * dungeonLevelMultiplier;
		return multi;
	}



	/// <summary>
	/// Samples attackTimeCurve at (level − 1) / evaluationMax and at (estimated level for floor +
	/// accumDLevel, minus 1) / evaluationMax, then blends the two with playerLevelImportance.
	/// Subtracting 1 maps level 1 to curve time 0; levels past evaluationMax + 1 sample beyond time
	/// 1, where the curve's own wrap mode decides the value.
	/// </summary>
	public virtual float GetAttackTimeCurveAtCurrent() {
		int playerLevel = RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "level"), 1));
		int estimatedLevel = GetEstimatedPlayerLevelFromDungeonLevel(RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "floor"), UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "accumDLevel")))) - 1;
		float playerValue = attackTimeCurve.Evaluate(UnityScript.Lang.UnityBuiltins.parseFloat(playerLevel) / evaluationMax);
		float dungeonValue = attackTimeCurve.Evaluate(UnityScript.Lang.UnityBuiltins.parseFloat(estimatedLevel) / evaluationMax);
		return playerValue * playerLevelImportance + dungeonValue * (1 - playerLevelImportance);
	}



	/// <summary>
	/// Same blend as GetAttackTimeCurveAtCurrent, sampling attackIntervalCurve.
	/// </summary>
	public virtual float GetAttackIntervalCurveAtCurrent() {
		int playerLevel = RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "level"), 1));
		int estimatedLevel = GetEstimatedPlayerLevelFromDungeonLevel(RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "floor"), UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "accumDLevel")))) - 1;
		float playerValue = attackIntervalCurve.Evaluate(UnityScript.Lang.UnityBuiltins.parseFloat(playerLevel) / evaluationMax);
		float dungeonValue = attackIntervalCurve.Evaluate(UnityScript.Lang.UnityBuiltins.parseFloat(estimatedLevel) / evaluationMax);
		return playerValue * playerLevelImportance + dungeonValue * (1 - playerLevelImportance);
	}



	/// <summary>
	/// Same blend as GetAttackTimeCurveAtCurrent, sampling moveSpeedCurve.
	/// </summary>
	public virtual float GetMoveSpeedCurveAtCurrent() {
		int playerLevel = RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "level"), 1));
		int estimatedLevel = GetEstimatedPlayerLevelFromDungeonLevel(RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "floor"), UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "accumDLevel")))) - 1;
		float playerValue = moveSpeedCurve.Evaluate(UnityScript.Lang.UnityBuiltins.parseFloat(playerLevel) / evaluationMax);
		float dungeonValue = moveSpeedCurve.Evaluate(UnityScript.Lang.UnityBuiltins.parseFloat(estimatedLevel) / evaluationMax);
		return playerValue * playerLevelImportance + dungeonValue * (1 - playerLevelImportance);
	}



	/// <summary>
	/// Dungeon term for an explicit depth: the depth becomes an estimated player level through the
	/// lookup table and is then scaled like a player level.
	/// </summary>
	public virtual float GetCurveForCustomDungeonLevel(float x, int customDLevel) {
		int estimatedLevel = GetEstimatedPlayerLevelFromDungeonLevel(customDLevel);
		return estimatedLevel <= evaluationMax ? (x + universalCurve.Evaluate(UnityScript.Lang.UnityBuiltins.parseFloat(estimatedLevel) / evaluationMax) * universalMultiplier * x * UnityEngine.Mathf.Pow(evaluationMax, universalExponent)) : GetUniScaledCustomLevel(x, estimatedLevel);
	}



	/// <summary>
	/// Dungeon term for the active character's floor + accumDLevel, used by GetCurveAt and
	/// GetCurveAtCustomLevel as the part weighted by 1 − playerLevelImportance.
	/// </summary>
	public virtual float GetCurveForDungeonLevel(float x) {
		int estimatedLevel = GetEstimatedPlayerLevelFromDungeonLevel(RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "floor"), UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "accumDLevel"))));
		return estimatedLevel <= evaluationMax ? (x + universalCurve.Evaluate(UnityScript.Lang.UnityBuiltins.parseFloat(estimatedLevel) / evaluationMax) * universalMultiplier * x * UnityEngine.Mathf.Pow(evaluationMax, universalExponent)) : GetUniScaledCustomLevel(x, estimatedLevel);
	}



	/// <summary>
	/// Simulates a run to estimate the player level reached at each dungeon level. For each of
	/// indices 1 to 199 it adds the XP of estNMEsPerDungeonLevel kills of premade enemy 0, scaled
	/// by GetXPYieldForCustomLevel at the simulated level, then levels up while the pool covers the
	/// requirement. If that enemy's baseXP were 10 with a combo multiplier of 1, level 1 earns 200,
	/// pays 100 for level 2 and keeps 100, short of the 400 level 2 needs, so entry 1 is 2. The
	/// combo multiplier is read at fill time and baked into every entry.
	/// </summary>
	public virtual void FillPLDLLookupTable() {
		estPLevelForDLevelLookupTable = new int[200];
		int level = 1;
		float accumulatedXP = 0;
		float requiredXP;
		estPLevelForDLevelLookupTable[0] = 1;
		int dungeonLevel = 1;
		while (dungeonLevel < estPLevelForDLevelLookupTable.Length) {
			accumulatedXP = accumulatedXP + GetXPYieldForCustomLevel((float)(estNMEsPerDungeonLevel * enemyArrays.enemyTypesPremade[0].baseXP), level);
			// One dungeon level can raise several levels; requiredXP is recomputed after each
			// raise because the requirement grows with level^levelXPReqExponent.
			for (requiredXP = GetLevelXPReqForCustomLevel((float)baseXPPerLevel, level); accumulatedXP >= requiredXP; requiredXP = GetLevelXPReqForCustomLevel((float)baseXPPerLevel, level)) {
				accumulatedXP = accumulatedXP - requiredXP;
				level = level + 1;
			}
			estPLevelForDLevelLookupTable[dungeonLevel] = level;
			dungeonLevel += 1;
		}
	}



	/// <summary>
	/// Negative depths clamp to 0. Depths up to 199 read the table directly and larger ones are
	/// extrapolated by EstimatePlayerLevelFromDungeonLevel. The table must be filled first, since
	/// its length is read here.
	/// </summary>
	public virtual int GetEstimatedPlayerLevelFromDungeonLevel(int dungeonLevel) {
		int clampedLevel = UnityEngine.Mathf.Max(0, dungeonLevel);
		return clampedLevel <= estPLevelForDLevelLookupTable.Length - 1 ? estPLevelForDLevelLookupTable[clampedLevel] : EstimatePlayerLevelFromDungeonLevel(clampedLevel);
	}



	/// <summary>
	/// Extends the last table entry linearly: last + dungeonLevelMultiplier × max(0, depth − 200),
	/// truncated to int. With the default multiplier 2, depth 210 gives the last entry + 20, while
	/// depths 199 and 200 both give the last entry.
	/// </summary>
	public virtual int EstimatePlayerLevelFromDungeonLevel(int dungeonLevel) {
		return (int)(estPLevelForDLevelLookupTable[estPLevelForDLevelLookupTable.Length - 1] + dungeonLevelMultiplier * UnityEngine.Mathf.Max(0, dungeonLevel - estPLevelForDLevelLookupTable.Length));
	}



	/// <summary>
	/// Scaled level for the active character from level − 1 and floor + accumDLevel − 1, rounded to
	/// the nearest int.
	/// </summary>
	public virtual int GetScaledLevelFromChar() {
		return UnityEngine.Mathf.RoundToInt(GetScaledLevel(RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "level"), 1)), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "floor"), UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "accumDLevel")), 1))));
	}



	/// <summary>
	/// Weights the given player level against the estimated level for the depth and truncates:
	/// player level 10 and an estimate of 15 give (int)(6 + 6) = 12.
	/// </summary>
	public virtual int GetScaledLevel(int playerlevel, int dungeonLevel) {
		return (int)(UnityScript.Lang.UnityBuiltins.parseFloat(playerlevel) * playerLevelImportance + UnityScript.Lang.UnityBuiltins.parseFloat(GetEstimatedPlayerLevelFromDungeonLevel(dungeonLevel)) * (1 - playerLevelImportance));
	}



	/// <summary>
	/// XP requirement at the active character's level.
	/// </summary>
	public virtual float GetLevelXPReq(float x) {
		return GetLevelXPReqForCustomLevel(x, RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "level")));
	}



	/// <summary>
	/// Returns x × level^levelXPReqExponent: with baseXPPerLevel 100 and the default exponent 2,
	/// level 3 needs 900.
	/// </summary>
	public virtual float GetLevelXPReqForCustomLevel(float x, int customLevel) {
		return x * UnityEngine.Mathf.Pow(UnityScript.Lang.UnityBuiltins.parseFloat(customLevel), levelXPReqExponent);
	}



	/// <summary>
	/// Scales xp by level^xPYieldExponent and by character data's combo XP multiplier; with the
	/// default exponent 1.2, level 10 multiplies by about 15.8.
	/// </summary>
	public virtual float GetXPYield(float xp) {
		return RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", xp * UnityEngine.Mathf.Pow(RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.Invoke(typeof(UnityScript.Lang.UnityBuiltins), "parseFloat", new object[]{UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "level")}, typeof(MonoBehaviour))), xPYieldExponent), UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "GetComboMultiXP", new object[0], typeof(MonoBehaviour))));
	}



	/// <summary>
	/// Same as GetXPYield for an explicit level; the combo multiplier still comes from the current
	/// character data.
	/// </summary>
	public virtual float GetXPYieldForCustomLevel(float xp, int customLevel) {
		return RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", xp * UnityEngine.Mathf.Pow(UnityScript.Lang.UnityBuiltins.parseFloat(customLevel), xPYieldExponent), UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "GetComboMultiXP", new object[0], typeof(MonoBehaviour))));
	}



	/// <summary>
	/// Difficulty factor for the current depth's estimated level. Up to evaluationMax it is 1 +
	/// difficultyCurve(level / evaluationMax) × difficultyCurveMulti. Above it the curve is held at
	/// time 1 and (level / evaluationMax)^difficultyExponent is added, so an estimate of 200 adds
	/// 2^1.4 ≈ 2.64 to 1 + 5 × curve(1).
	/// </summary>
	public virtual float GetDifficultyMulti() {
		int estimatedLevel = GetEstimatedPlayerLevelFromDungeonLevel(RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "floor"), UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "accumDLevel"))));
		float multi;
		if (!(estimatedLevel <= evaluationMax))	multi = 1 + (difficultyCurve.Evaluate(1) * difficultyCurveMulti + UnityEngine.Mathf.Pow(UnityScript.Lang.UnityBuiltins.parseFloat(estimatedLevel) / evaluationMax, difficultyExponent));
		else						multi = 1 + (difficultyCurve.Evaluate(UnityScript.Lang.UnityBuiltins.parseFloat(estimatedLevel) / evaluationMax) * difficultyCurveMulti);
		return multi;
	}



	/// <summary>
	/// Rebuilds both static damage tables, sized to the template item count, and fills fixed index
	/// pairs from meleeBaseDmg, a per-type multiplier and a per-type variance: max uses 1 +
	/// variance, min 1 − variance, and the int cast truncates. Indices 16 and 11 take type
	/// multiplier 3 with the longsword variance, 1 and 20 type 0 with shortsword, 2 and 22 type 1
	/// with axe, 3 and 23 type 2 with mace and dmgExtraMultiMace. With multiplier 1 the mace gets
	/// (int)13.8 = 13 and (int)9.2 = 9. templateItems needs at least 24 entries and
	/// basicMeleeDmgMultiByType at least 4.
	/// </summary>
	public virtual void SetWeaponsBaseDamage() {
		itemsBaseDmgMin = new int[RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(itemFunctions, "templateItems"), "length"))];
		itemsBaseDmgMax = new int[RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(itemFunctions, "templateItems"), "length"))];
		itemsBaseDmgMax[16] = (int)(meleeBaseDmg * basicMeleeDmgMultiByType[3] * (1 + dmgVarianceLongsword));
		itemsBaseDmgMin[16] = (int)(meleeBaseDmg * basicMeleeDmgMultiByType[3] * (1 - dmgVarianceLongsword));
		itemsBaseDmgMin[11] = itemsBaseDmgMin[16];
		itemsBaseDmgMax[11] = itemsBaseDmgMax[16];
		itemsBaseDmgMax[1] = (int)(meleeBaseDmg * basicMeleeDmgMultiByType[0] * (1 + dmgVarianceShortsword));
		itemsBaseDmgMin[1] = (int)(meleeBaseDmg * basicMeleeDmgMultiByType[0] * (1 - dmgVarianceShortsword));
		itemsBaseDmgMin[20] = itemsBaseDmgMin[1];
		itemsBaseDmgMax[20] = itemsBaseDmgMax[1];
		itemsBaseDmgMax[2] = (int)(meleeBaseDmg * basicMeleeDmgMultiByType[1] * (1 + dmgVarianceAxe));
		itemsBaseDmgMin[2] = (int)(meleeBaseDmg * basicMeleeDmgMultiByType[1] * (1 - dmgVarianceAxe));
		itemsBaseDmgMin[22] = itemsBaseDmgMin[2];
		itemsBaseDmgMax[22] = itemsBaseDmgMax[2];
		itemsBaseDmgMax[3] = (int)(meleeBaseDmg * basicMeleeDmgMultiByType[2] * (1 + dmgVarianceMace) * dmgExtraMultiMace);
		itemsBaseDmgMin[3] = (int)(meleeBaseDmg * basicMeleeDmgMultiByType[2] * (1 - dmgVarianceMace) * dmgExtraMultiMace);
		itemsBaseDmgMin[23] = itemsBaseDmgMin[3];
		itemsBaseDmgMax[23] = itemsBaseDmgMax[3];
	}



	/// <summary>
	/// Forwards only while hints are enabled and one is on screen; whether the swing dismisses it
	/// is left to the hints component's MaybeBreakHintSwing.
	/// </summary>
	public virtual void BreakHintSwing() {
		if (!showHints)	return;
		if (!hintShowingNow)	return;
		UnityScript.Lang.UnityRuntimeServices.Invoke(hintsFunctions, "MaybeBreakHintSwing", new object[0], typeof(MonoBehaviour));
	}



	/// <summary>
	/// Requests a break with type 6; BreakHint ignores it unless the active hint's breakType is 6.
	/// </summary>
	public virtual void BreakHintEquip() {
		BreakHint(6);
	}



	/// <summary>
	/// Requests a break with type 3; BreakHint ignores it unless the active hint's breakType is 3.
	/// </summary>
	public virtual void BreakHintUse() {
		BreakHint(3);
	}



	/// <summary>
	/// Sets the static breakHint flag only when hints are on, a hints component exists, it has an
	/// active hint, and that hint's breakType equals the argument. This method only ever sets the
	/// flag, never clears it.
	/// </summary>
	public virtual void BreakHint(int breakType) {
		if (showHints && hintsFunctions && RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(hintsFunctions, "activeHint")) && RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(hintsFunctions, "activeHint"), "breakType"), breakType))	breakHint = true;
	}



	/// <summary>
	/// Shows each hint index at most once per character: the index is marked in the character's
	/// hintsSeen before the hints component is asked to show it. Index 1 first raises a type 11
	/// break for whatever hint is active.
	/// </summary>
	public virtual void AddHint(int hintIndex) {
		if (showHints && !RuntimeServices.ToBool(RuntimeServices.GetSlice(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "hintsSeen", new object[]{hintIndex})))
		{
			if (hintIndex == 1)	BreakHint(11);
			RuntimeServices.SetSlice(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "hintsSeen", new object[]{hintIndex, true});
			UnityScript.Lang.UnityRuntimeServices.Invoke(hintsFunctions, "AddHint", new object[]{hintIndex}, typeof(MonoBehaviour));
		}
	}



	/// <summary>
	/// Unconditional break request, used when hints are being switched off.
	/// </summary>
	public virtual void BreakHint() {
		if (showHints)	breakHint = true;
	}



	/// <summary>
	/// Flips the hints option, mirrors it into activeUserOptions and PlayerPrefs at once, and shows
	/// a notice. Turning hints off breaks the current hint first, while showHints is still true,
	/// because BreakHint does nothing once it is false.
	/// </summary>
	public virtual void ToggleHints() {
		if (showHints)
		{
			BreakHint();
			showHints = false;
			activeUserOptions.showHints = 0;
			UnityEngine.PlayerPrefs.SetInt("showHints", activeUserOptions.showHints);
			UnityEngine.PlayerPrefs.Save();
			UnityScript.Lang.UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]{
				"HINTS DISABLED.",
				40
			}, typeof(MonoBehaviour));
		}
		else
		{
			showHints = true;
			activeUserOptions.showHints = 1;
			UnityEngine.PlayerPrefs.SetInt("showHints", activeUserOptions.showHints);
			UnityEngine.PlayerPrefs.Save();
			UnityScript.Lang.UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]{
				"HINTS ENABLED.",
				40
			}, typeof(MonoBehaviour));
		}
	}



	/// <summary>
	/// Adapts the HUD to the HUD camera's aspect with 16:9 as reference: aspectScale = (16/9) /
	/// aspect, so 4:3 gives about 1.33 and 21:9 about 0.76. The skill icon camera width becomes
	/// 0.29 × aspectScale, each text transform gets a new x and a scaled x size, and the right and
	/// left elements are pinned to the screen edges in their parents' local space.
	/// </summary>
	public virtual void MoveHUDElements() {
		float aspectScale = 1.7777778f / hUDCam.aspect;
		Vector3 origPoint = Vector3.zero;
		Rect iconRect = skillIconCam.rect;
		iconRect.width = skillIconCamOrig.z * aspectScale;
		skillIconCam.rect = iconRect;
		for (int textIndex = 0; textIndex < textTransforms.Length; textIndex++) {
			origPoint.x = textOrigPositions[textIndex].x;
			// Only x of origPoint is set; y and z stay 0, and the resulting viewport x, 0 at the
			// left edge and 1 at the right, is written as the transform's position x.
			float viewportX = hUDCam.WorldToViewportPoint(origPoint).x;
			Vector3 position = textTransforms[textIndex].position;
			position.x = viewportX;
			textTransforms[textIndex].position = position;
			// The scale is multiplied onto the current value rather than a stored original, so
			// each further call multiplies again; Start calls this once.
			float scaleX = textTransforms[textIndex].localScale.x * aspectScale;
			Vector3 scale = textTransforms[textIndex].localScale;
			scale.x = scaleX;
			textTransforms[textIndex].localScale = scale;
		}
		for (int rightIndex = 0; rightIndex < hUDElementsRight.Length; rightIndex++) {
			// Screen.width at screen y 0 is the right edge; converting it through the parent's
			// inverse transform gives the local x that puts the element's pivot on that edge.
			float rightX = hUDElementsRight[rightIndex].transform.parent.InverseTransformPoint(hUDCam.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0))).x;
			Vector3 localPosition = hUDElementsRight[rightIndex].transform.localPosition;
			localPosition.x = rightX;
			hUDElementsRight[rightIndex].transform.localPosition = localPosition;
		}
		for (int leftIndex = 0; leftIndex < hUDElementsLeft.Length; leftIndex++) {
			// Vector3.zero is the bottom-left screen corner, which gives the left edge in the same
			// way.
			float leftX = hUDElementsLeft[leftIndex].transform.parent.InverseTransformPoint(hUDCam.ScreenToWorldPoint(Vector3.zero)).x;
			Vector3 localPosition = hUDElementsLeft[leftIndex].transform.localPosition;
			localPosition.x = leftX;
			hUDElementsLeft[leftIndex].transform.localPosition = localPosition;
		}
	}



	public virtual void SetPlayerInBossKickZone(bool state) {
		playerInBossKickZone = state;
	}



	/// <summary>
	/// Applies the freeze factor, waits playerFreezeTime scaled seconds and lifts it. A second call
	/// during a running freeze starts another timer, and whichever ends first clears the freeze.
	/// </summary>
	public virtual IEnumerator StartPlayerFreezeSlow() {
		playerFrozen = true;
		movementSpeedMultiFreeze = playerFreezeSlowdown;
		UpdateMovementSpeed();
		yield return new WaitForSeconds(playerFreezeTime);
		StopPlayerFreezeSlow();
	}



	/// <summary>
	/// Resets only the freeze factor, so a tar or cobweb slowdown stays in force; character data is
	/// told to unfreeze as well.
	/// </summary>
	public virtual void StopPlayerFreezeSlow() {
		playerFrozen = false;
		movementSpeedMultiFreeze = 1;
		UpdateMovementSpeed();
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "UnfreezePlayer", new object[0], typeof(MonoBehaviour));
	}



	/// <summary>
	/// Sets the shared extra factor to tarPuddleSlowdown, 0.3 by default, replacing any cobweb
	/// factor rather than stacking with it.
	/// </summary>
	public virtual void StartPlayerTarSlow() {
		puddleWalking = true;
		movementSpeedMultiExtra = tarPuddleSlowdown;
		UpdateMovementSpeed();
	}



	/// <summary>
	/// Resets the shared extra factor to 1, which also ends a cobweb slowdown because both use the
	/// same field.
	/// </summary>
	public virtual void StopPlayerTarSlow() {
		puddleWalking = false;
		movementSpeedMultiExtra = 1;
		UpdateMovementSpeed();
	}



	/// <summary>
	/// Writes the same factor as the tar slowdown; StopPlayerTarSlow is what restores it.
	/// </summary>
	public virtual void StartPlayerCobwebSlow() {
		movementSpeedMultiExtra = cobwebSlowdown;
		UpdateMovementSpeed();
	}



	/// <summary>
	/// Recomputes all eight current speeds as base × character movement multiplier × extra factor ×
	/// freeze factor; base walk 100 with multiplier 1, tar 0.3 and freeze 0.1 gives 3. Only the
	/// walk, sideways and backwards speeds are written to the character motor; the run and lock-on
	/// values are only stored in this class's fields.
	/// </summary>
	public virtual void UpdateMovementSpeed() {
		walkSpeed = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", baseWalkSpeed, UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "GetMovementSpeedMulti", new object[0], typeof(MonoBehaviour))), movementSpeedMultiExtra), movementSpeedMultiFreeze));
		sidewaysSpeed = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", baseSidewaysSpeed, UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "GetMovementSpeedMulti", new object[0], typeof(MonoBehaviour))), movementSpeedMultiExtra), movementSpeedMultiFreeze));
		backwardsSpeed = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", baseBackwardsSpeed, UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "GetMovementSpeedMulti", new object[0], typeof(MonoBehaviour))), movementSpeedMultiExtra), movementSpeedMultiFreeze));
		runSpeed = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", baseRunSpeed, UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "GetMovementSpeedMulti", new object[0], typeof(MonoBehaviour))), movementSpeedMultiExtra), movementSpeedMultiFreeze));
		lockOnWalkSpeed = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", baseLockOnWalkSpeed, UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "GetMovementSpeedMulti", new object[0], typeof(MonoBehaviour))), movementSpeedMultiExtra), movementSpeedMultiFreeze));
		lockOnSidewaysSpeed = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", baseLockOnSidewaysSpeed, UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "GetMovementSpeedMulti", new object[0], typeof(MonoBehaviour))), movementSpeedMultiExtra), movementSpeedMultiFreeze));
		lockOnBackwardsSpeed = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", baseLockOnBackwardsSpeed, UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "GetMovementSpeedMulti", new object[0], typeof(MonoBehaviour))), movementSpeedMultiExtra), movementSpeedMultiFreeze));
		lockOnRunSpeed = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", baseLockOnRunSpeed, UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "GetMovementSpeedMulti", new object[0], typeof(MonoBehaviour))), movementSpeedMultiExtra), movementSpeedMultiFreeze));
		// The motor's movement member is fetched, changed and written back through
		// PropagateValueTypeChanges, which keeps the change if movement is a value type; it is
		// fetched again before each write so every change starts from the stored value.
		object movement = UnityScript.Lang.UnityRuntimeServices.GetProperty(characterMotor, "movement");
		RuntimeServices.SetProperty(movement, "maxForwardSpeed", walkSpeed);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{
				new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(characterMotor, "movement", movement)
			});
		movement = UnityScript.Lang.UnityRuntimeServices.GetProperty(characterMotor, "movement");
		RuntimeServices.SetProperty(movement, "maxSidewaysSpeed", sidewaysSpeed);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{
				new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(characterMotor, "movement", movement)
			});
		movement = UnityScript.Lang.UnityRuntimeServices.GetProperty(characterMotor, "movement");
		RuntimeServices.SetProperty(movement, "maxBackwardsSpeed", backwardsSpeed);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{
				new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(characterMotor, "movement", movement)
			});
	}



	/// <summary>
	/// Runs before Start: caches sibling and child components into static and instance fields,
	/// points character data at testCharacter, and initiates crafting, inventory, character data,
	/// keyboard, arm, menu, save and stat systems in that order. SetWeaponsBaseDamage runs last
	/// because it needs itemFunctions' templateItems, and noAttack and noMove are cleared only
	/// after all of this.
	/// </summary>
	public virtual void Awake() {
		itemFunctions = (ItemFunctions)GetComponent(typeof(ItemFunctions));
		armMove = (ArmMove)armStructure.GetComponent(typeof(ArmMove));
		enemyFunctions = (EnemyFunctions)GetComponent(typeof(EnemyFunctions));
		hintsFunctions = (Hints)hUD.GetComponent(typeof(Hints));
		messageText = (MessageText)GetComponent(typeof(MessageText));
		inventory = (Inventory)GetComponent(typeof(Inventory));
		comboGraphics = (ComboGraphics)combo.GetComponent(typeof(ComboGraphics));
		// Recorded here as well as in SlowMo so HitSlowMo has a value to restore before any slow
		// motion has run.
		origFixedDeltaTime = UnityEngine.Time.fixedDeltaTime;
		characterMotor = (CharacterMotor)player.GetComponent(typeof(CharacterMotor));
		worldFunctions = (WorldFunctions)GetComponent(typeof(WorldFunctions));
		// MouseLook is looked up by type name, once on the player and once on the main camera; the
		// sensitivity methods read X from the first and Y from the second.
		mouselook1 = player.GetComponent("MouseLook");
		mouselook2 = UnityEngine.Camera.main.gameObject.GetComponent("MouseLook");
		mainMenuFunctions = (MainMenu)mainMenu.GetComponent(typeof(MainMenu));
		characterData = (CharacterData)GetComponent(typeof(CharacterData));
		crafting = (Crafting)GetComponent(typeof(Crafting));
		RuntimeServices.SetProperty(characterData, "activeCharacter", testCharacter);
		waypointPathfinder = GetComponent("WaypointPathfinder");
		UnityScript.Lang.UnityRuntimeServices.Invoke(crafting, "Initiate", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(inventory, "Initiate", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "Initiate", new object[0], typeof(MonoBehaviour));
		keyboardInterface.Initiate();
		UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "Initiate", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(mainMenuFunctions, "Initiate", new object[0], typeof(MonoBehaviour));
		saveLoad.Initialize();
		cheever.Initialize();
		SetWeaponsBaseDamage();
		noAttack = false;
		noMove = false;
	}



	/// <summary>
	/// Starts a fresh session: shows the HUD, resets the floor to 0 for a veteran start, hides the
	/// menu once the story screen closes and runs the loading screen alongside. With
	/// generateRandomWorld it attaches the generated world, then updates speeds, arms the first
	/// save and the first hint, and clears the inventory.
	/// </summary>
	public virtual IEnumerator InitiateGame() {
		// Cleared for every new game, so StartGameFromLoadGame only sees a value set by a later
		// load.
		mustMakeNewFloorForOldSavegame = false;
		hUD.SetActive(true);
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "UpdateAllCooldownDisplays", new object[0], typeof(MonoBehaviour));
		if (doingVeteranStart)
		{
			object character = UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter");
			RuntimeServices.SetProperty(character, "floor", 0);
			UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{
					new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(characterData, "activeCharacter", character)
				});
		}
		StartCoroutine_Auto(SetMainMenuInactiveWhenReady());
		mainMenuText.SetActive(false);
		StartCoroutine(timedLoadingScreenRuntime());
		if (generateRandomWorld)
		{
			// The new world is attached only after this yield returns.
			yield return UnityScript.Lang.UnityRuntimeServices.Invoke(worldFunctions, "GenerateNewWorld", new object[]{
					testWorldParameters
				}, typeof(MonoBehaviour));
			// With skipMainMenu the world is written onto testCharacter directly; otherwise onto
			// the active character through late binding.
			if (skipMainMenu)
			{
				object activeWorld = UnityScript.Lang.UnityRuntimeServices.GetProperty(worldFunctions, "activeWorld");
				if (!(activeWorld is World)) activeWorld = RuntimeServices.Coerce(activeWorld, typeof(World));
				testCharacter.world = (World)activeWorld;
			}
			else
			{
				object activeWorld = UnityScript.Lang.UnityRuntimeServices.GetProperty(worldFunctions, "activeWorld");
				object character = UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter");
				RuntimeServices.SetProperty(character, "world", activeWorld);
				UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{
						new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(characterData, "activeCharacter", character)
					});
			}
		}
		UpdateMovementSpeed();
		StartCoroutine_Auto(SaveWhenLoaded());
		StartCoroutine_Auto(ShowHintWhenLoaded(0));
		UnityScript.Lang.UnityRuntimeServices.Invoke(inventory, "ClearInventory", new object[0], typeof(MonoBehaviour));
	}



	/// <summary>
	/// Lighter set-up used when a save is loaded: no world generation, inventory clearing or hints,
	/// and any spike-walking state carried over is stopped.
	/// </summary>
	public virtual void InitializeGameForLoading() {
		hUD.SetActive(true);
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "UpdateAllCooldownDisplays", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "StopPlayerWalkOnSpikes", new object[0], typeof(MonoBehaviour));
		StartCoroutine_Auto(SetMainMenuInactiveWhenReady());
		mainMenuText.SetActive(false);
		UpdateMovementSpeed();
	}



	/// <summary>
	/// Polls once per frame, so the menu object stays active for as long as the story screen is
	/// shown.
	/// </summary>
	public virtual IEnumerator SetMainMenuInactiveWhenReady() {
		while (RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(mainMenuFunctions, "storyScreenActive")))
			yield return new WaitForEndOfFrame();
		mainMenu.SetActive(false);
	}



	/// <summary>
	/// Waits while the floor is still loading behind an active loading screen without in-game
	/// controls, or while the story screen is up, then one more second before AddHint; AddHint
	/// still drops the hint if the character has already seen it.
	/// </summary>
	public virtual IEnumerator ShowHintWhenLoaded(int hintIndex) {
		while (!RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(worldFunctions, "floorLoaded")) && loadingScreen.activeInHierarchy && !inGameControls || RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(mainMenuFunctions, "storyScreenActive")))
			yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(1);
		AddHint(hintIndex);
	}



	/// <summary>
	/// Builds a charIDDigits-long decimal string and parses it. Random.Range with int bounds
	/// excludes the maximum, so the first digit is 1 to 8 and the others 0 to 8; the leading
	/// non-zero digit keeps all nine digits, and the largest possible value, 888888888, fits in an
	/// int.
	/// </summary>
	public virtual int GenerateCharID() {
		string digits = UnityEngine.Random.Range(1, 9).ToString();
		int digitIndex;
		digitIndex = 1;
		while (digitIndex < charIDDigits)
		{
			digits = digits + UnityEngine.Random.Range(0, 9).ToString();
			digitIndex += 1;
		}
		return int.Parse(digits);
	}



	/// <summary>
	/// Closes any open scrolls and hands off to the veteran creation coroutine.
	/// </summary>
	public virtual void CloseLoadGameAndOpenCharCreationForVet(string fileName) {
		popUpScroll.DisableScrolls();
		StartCoroutine_Auto(StartVeteranCharCreation(fileName));
	}



	/// <summary>
	/// Hides the load list, shows the loading screen and waits two end-of-frames before loading the
	/// chosen file. Only after the load finishes is doingVeteranStart set and character creation
	/// shown, so StartGame then takes its veteran branch.
	/// </summary>
	public virtual IEnumerator StartVeteranCharCreation(string fileName) {
		UnityScript.Lang.UnityRuntimeServices.Invoke(mainMenuFunctions, "HideLoadGame", new object[0], typeof(MonoBehaviour));
		UnityEngine.Camera.main.gameObject.audio.PlayOneShot(sounds.menuButton);
		loadingScreen.SetActive(true);
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return StartCoroutine_Auto(saveLoad.LoadFromFile(fileName));
		loadingScreen.SetActive(false);
		doingVeteranStart = true;
		UnityScript.Lang.UnityRuntimeServices.Invoke(mainMenuFunctions, "ShowCharacterCreation", new object[0], typeof(MonoBehaviour));
	}



	/// <summary>
	/// Copies the creation choices onto testCharacter, gives it a new random ID and starting
	/// attributes from the chosen race, and sets world depth: a positive dungeonDepth fixes the
	/// world height and bracket, 0 or less leaves it free. The active character is then set to
	/// testCharacter.Clone(), whose race supplies the sprint loop for the vocals source before
	/// graphics and HUD are refreshed.
	/// </summary>
	public virtual void SetNewCharacterData(NewCharData newCharData) {
		testCharacter.iD = GenerateCharID();
		testCharacter.raceIndex = newCharData.raceIndex;
		object race = RuntimeServices.GetSlice(characterData, "races", new object[]{newCharData.raceIndex});
		if (!(race is PlayerRace)) race = RuntimeServices.Coerce(race, typeof(PlayerRace));
		testCharacter.race = (PlayerRace)race;
		testCharacter.head = newCharData.headIndex;
		testCharacter.colorIndex = newCharData.colorIndex;
		testCharacter.name = newCharData.name;
		// Permadeath arrives as an int; only the value 1 enables it.
		testCharacter.permadeath = newCharData.permadeath == 1;
		testCharacter.homeland = newCharData.homeland;
		testCharacter.nemesis = newCharData.nemesis;
		testCharacter.father = newCharData.father;
		testCharacter.mother = newCharData.mother;
		testCharacter.objective = newCharData.objective;
		testCharacter.skillsGainedByLevel = new UnityScript.Lang.Array();
		// With the forceBossRoom flag, story progress is set to 9.
		if (forceBossRoom)	testCharacter.storyProgress = 9;
		testCharacter.baseStr = RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(characterData, "races", new object[]{testCharacter.raceIndex}), "startStr"));
		testCharacter.baseDex = RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(characterData, "races", new object[]{testCharacter.raceIndex}), "startDex"));
		testCharacter.baseInt = RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(characterData, "races", new object[]{testCharacter.raceIndex}), "startInt"));
		if (newCharData.dungeonDepth > 0)
		{
			testWorldParameters.fixedHeight = true;
			testWorldParameters.height = newCharData.dungeonDepth;
			testWorldParameters.depthBracket = newCharData.depthBracket;
		}
		else
		{
			testWorldParameters.fixedHeight = false;
		}
		RuntimeServices.SetProperty(characterData, "activeCharacter", testCharacter.Clone());
		object sprintLoop = UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "race"), "sounds"), "sprintLoop");
		if (!(sprintLoop is AudioClip)) sprintLoop = RuntimeServices.Coerce(sprintLoop, typeof(AudioClip));
		vocalsAudioSource.clip = (AudioClip)sprintLoop;
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "SetRandomRacial", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "ApplyCharacterGraphics", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "UpdateCharsheet", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "UpdateHUDPointsToSpend", new object[0], typeof(MonoBehaviour));
	}



	/// <summary>
	/// Enables the black screen and drives its material's _Cutoff from 1 down to 0 over time
	/// seconds of scaled time: with time 1, a frame at t = 0.25 writes 0.75. The final write sets
	/// exactly 0, since the last loop frame stops short of it.
	/// </summary>
	public virtual IEnumerator FadeToBlackCutoff(float time) {
		blackScreen.SetActive(true);
		float t = 0;
		while (t < time)
		{
			blackScreen.renderer.material.SetFloat("_Cutoff", 1 - t / time);
			yield return new WaitForEndOfFrame();
			t += Time.deltaTime;
		}
		blackScreen.renderer.material.SetFloat("_Cutoff", 0);
	}



	/// <summary>
	/// Hides the black screen, which FadeToBlackCutoff leaves active.
	/// </summary>
	public virtual void Unblack() {
		blackScreen.SetActive(false);
	}



	/// <summary>
	/// Waits until the main camera's AudioSource stops, then restores or mutes the listener. Muting
	/// stores the current volume in previousVolume; enabling writes previousVolume back, which is
	/// still its initial 0 if no mute came first.
	/// </summary>
	public virtual IEnumerator SetSoundEnabled(bool state) {
		while (UnityEngine.Camera.main.audio.isPlaying)
			yield return new WaitForEndOfFrame();
		if (state)
		{
			AudioListener.volume = previousVolume;
		}
		else
		{
			previousVolume = AudioListener.volume;
			AudioListener.volume = 0;
		}
	}



	/// <summary>
	/// Death restart: flags the menu, waits 0.75 s, fades to black, shows the story screen, strips
	/// skills through character data with deathRestartMulti, resets and sheathes the arm, clears
	/// inventory, saved floors and the world's floor list, and sets story progress and floor to −1.
	/// After the menu reports startLoadingNow it calls FloorUp and hides the menu once the story
	/// screen closes.
	/// </summary>
	public virtual IEnumerator RestartFromDeath() {
		RuntimeServices.SetProperty(mainMenuFunctions, "restartingFromDeath", true);
		yield return new WaitForSeconds(0.75f);
		yield return StartCoroutine_Auto(FadeToBlackCutoff(1));
		mainMenu.SetActive(true);
		mainMenuFunctions.JustShowStoryScreen();
		UnityScript.Lang.UnityRuntimeServices.Invoke(comboGraphics, "SetInvisible", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "TakeAwaySkillsAndStuffBecauseDeath", new object[]{
		deathRestartMulti
		}, typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "SetBackToDotReticule", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "StopAllCoroutines", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "ResetStates", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "StartSheathe", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(inventory, "ClearInventory", new object[0], typeof(MonoBehaviour));
		saveLoad.ClearFloors();
		keyboardInterface.PopDownHotkeyNumbers();
		// The floor list is cleared and then replaced with a new empty array, so any holder of the
		// old array also sees it empty.
		UnityScript.Lang.UnityRuntimeServices.Invoke(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(worldFunctions, "activeWorld"), "floors"), "Clear", new object[0], typeof(MonoBehaviour));
		object activeWorld = UnityScript.Lang.UnityRuntimeServices.GetProperty(worldFunctions, "activeWorld");
		RuntimeServices.SetProperty(activeWorld, "floors", new UnityScript.Lang.Array());
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{
				new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(worldFunctions, "activeWorld", activeWorld)
			});
		// Decided before the floor is reset to −1, since it reads the floor reached at death: past
		// floor 3, and only if the second ambience track has not played yet.
		changeMusicToJailerThisTime = RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "floor"), 3)) && !haveListenedToJailerAlready;
		object character = UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter");
		RuntimeServices.SetProperty(character, "storyProgress", -1);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{
				new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(characterData, "activeCharacter", character)
			});
		character = UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter");
		RuntimeServices.SetProperty(character, "floor", -1);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{
				new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(characterData, "activeCharacter", character)
			});
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "StopPlayerWalkOnSpikes", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "StopPlayerAcidHurt", new object[0], typeof(MonoBehaviour));
		StopPlayerTarSlow();
		// Polls once per frame; FloorUp must not run before the menu reports startLoadingNow.
		while (!RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(mainMenuFunctions, "startLoadingNow"))) {
			yield return new WaitForEndOfFrame();
		}
		UnityScript.Lang.UnityRuntimeServices.Invoke(worldFunctions, "FloorUp", new object[0], typeof(MonoBehaviour));
		StartCoroutine_Auto(SetMainMenuInactiveWhenReady());
	}



	/// <summary>
	/// Two paths. A new character clears items, applies the creation data, starts InitiateGame and
	/// counts stats, with race 0 and race 5 each having their own first-game stat. A veteran start
	/// copies permadeath and depth onto the saved creation data, loads the active save, runs an
	/// inventory removal step and then initiates. Both wait for the story screen to close before
	/// enabling the hands camera and mouse look.
	/// </summary>
	public virtual IEnumerator StartGame(NewCharData newCharData) {
		if (!doingVeteranStart)
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(inventory, "ClearAllCurrentInventoryItems", new object[0], typeof(MonoBehaviour));
			SetNewCharacterData(newCharData);
			StartCoroutine_Auto(InitiateGame());
			if (newCharData.raceIndex == 0)
			{
				cheever.IncStat(StatVonSteam.STT_FIRSTGAMESTARTMAN, 1);
			}
			else if (newCharData.raceIndex == 5)
			{
				cheever.IncStat(StatVonSteam.STT_FIRSTGAMESTARTLADY, 1);
			}
			cheever.IncStat(StatVonSteam.STT_FIRSTCHARSTOTAL, 1);
			cheever.IncStat(StatVonSteam.STT_CHARSCREATED, 1);
		}
		else
		{
			// The save's creation data is fetched and its permadeath overwritten with the new
			// choice; the depth settings go to testWorldParameters as in SetNewCharacterData.
			NewCharData nCDActual = saveLoad.GetActiveNewCharData();
			nCDActual.permadeath = newCharData.permadeath;
			if (newCharData.dungeonDepth > 0)
			{
				testWorldParameters.fixedHeight = true;
				testWorldParameters.height = newCharData.dungeonDepth;
				testWorldParameters.depthBracket = newCharData.depthBracket;
			}
			else
			{
				testWorldParameters.fixedHeight = false;
			}
			object sprintLoop = UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "race"), "sounds"), "sprintLoop");
			if (!(sprintLoop is AudioClip)) sprintLoop = RuntimeServices.Coerce(sprintLoop, typeof(AudioClip));
			vocalsAudioSource.clip = (AudioClip)sprintLoop;
			cheever.Unlock(Cheeve.ACH_VETERANSTART_1_8);
			// Started, not yielded, so InitiateGame begins as soon as the load coroutine reaches
			// its first yield.
			StartCoroutine_Auto(saveLoad.LoadActiveSavegame());
			UnityScript.Lang.UnityRuntimeServices.Invoke(inventory, "FindAndRemoveAmazonQueen", new object[0], typeof(MonoBehaviour));
			StartCoroutine_Auto(InitiateGame());
		}
		while (RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(mainMenuFunctions, "storyScreenActive")))
			yield return new WaitForEndOfFrame();
		handsCam.enabled = true;
		keyboardInterface.EnableMouseLook();
		// doingVeteranStart is cleared only after the save loader's veteran-start inventory step
		// has run.
		if (doingVeteranStart)
		{
			saveLoad.DoInvShitForVetStart();
			doingVeteranStart = false;
		}
	}



	/// <summary>
	/// Continues a saved game: starts the save load, sets up the HUD and speeds, then either
	/// schedules a save for a save that needs a new floor or resets the arm to a sheathed state.
	/// mustMakeNewFloorForOldSavegame is read right after the load coroutine is started, so only a
	/// value set before that coroutine's first yield is seen here.
	/// </summary>
	public virtual IEnumerator StartGameFromLoadGame() {
		StartCoroutine_Auto(saveLoad.LoadActiveSavegame());
		InitializeGameForLoading();
		if (mustMakeNewFloorForOldSavegame)
		{
			StartCoroutine_Auto(SaveWhenLoaded());
		}
		else
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "StopAllCoroutines", new object[0], typeof(MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "ResetStates", new object[0], typeof(MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "StartSheathe", new object[0], typeof(MonoBehaviour));
		}
		while (RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(mainMenuFunctions, "storyScreenActive")))
			yield return new WaitForEndOfFrame();
		handsCam.enabled = true;
		keyboardInterface.EnableMouseLook();
	}



	/// <summary>
	/// Converts seconds since timeOnFloorStart to hours, so 5400 s adds 1.5 to the total-time stat,
	/// and raises the beaten count by one.
	/// </summary>
	public virtual void RecordTimeOnFloorOne() {
		float hoursOnFloor = (UnityEngine.Time.time - timeOnFloorStart) / 60f / 60f;
		cheever.IncStat(StatVonSteam.STT_1STTIMETOTALONFLOOR1, hoursOnFloor);
		cheever.IncStat(StatVonSteam.STT_1STTIMEBEATENFLOOR1, 1);
	}

	/// <summary>
	/// Marks the start of the span that RecordCharPlayTime adds to playTime.
	/// </summary>
	public virtual void TakeTime() {
		takenTime = UnityEngine.Time.time;
	}



	/// <summary>
	/// Adds the seconds since the last TakeTime to the character's playTime; takenTime is not reset
	/// here, so a second call without TakeTime counts the same span again.
	/// </summary>
	public virtual void RecordCharPlayTime() {
		float elapsed = UnityEngine.Time.time - takenTime;
		object newPlayTime = RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "playTime"), elapsed);
		object character = UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter");
		RuntimeServices.SetProperty(character, "playTime", newPlayTime);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{
				new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(characterData, "activeCharacter", character)
			});
	}



	/// <summary>
	/// Waits for the floor to be loaded with no story screen, then for a held input, before
	/// enabling in-game controls, refreshing character graphics and HUD, clearing hazard effects,
	/// setting weapon-slot state, zeroing completedEnding, starting the floor and play-time clocks,
	/// and saving.
	/// </summary>
	public virtual IEnumerator SaveWhenLoaded() {
		while (!RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(worldFunctions, "floorLoaded")) || RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(mainMenuFunctions, "storyScreenActive"))) {
			yield return new WaitForEndOfFrame();
		}
		// Input.anyKey is true while any key or mouse button is held, so play resumes on the first
		// input after loading.
		while (!Input.anyKey) {
			yield return new WaitForEndOfFrame();
		}
		inGameControls = true;
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "ApplyCharacterGraphics", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "UpdateCharsheet", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "UpdateHUDPointsToSpend", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "StopPlayerWalkOnSpikes", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "StopPlayerAcidHurt", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(inventory, "SetMeleeWeaponSlotType", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(inventory, "SetFireAndIceActiveAsNeeded", new object[0], typeof(MonoBehaviour));
		object character = UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter");
		RuntimeServices.SetProperty(character, "completedEnding", 0);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{
				new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(characterData, "activeCharacter", character)
			});
		timeOnFloorStart = UnityEngine.Time.time;
		TakeTime();
		StartCoroutine_Auto(saveLoad.SaveConsole());
	}



	/// <summary>
	/// Reports world functions' floorLoaded flag as a bool.
	/// </summary>
	public virtual bool GetGameLoaded() {
		return RuntimeServices.UnboxBoolean(UnityScript.Lang.UnityRuntimeServices.GetProperty(worldFunctions, "floorLoaded"));
	}



	/// <summary>
	/// Tears down a running session in this order: controls and arm coroutines stop, pop-ups, pause
	/// menu and mouse look go, effects and the death prompt are hidden, the HUD gives way to the
	/// menu, the world reverts to empty, the inventory is cleared and the menu track starts.
	/// </summary>
	public virtual void BackToMainMenu() {
		inGameControls = false;
		StopPlayerTarSlow();
		UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "StopAllCoroutines", new object[0], typeof(MonoBehaviour));
		// Sheathing is started only when the arm reports sheathed as −1.
		if (RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(armMove, "sheathed"), -1))	UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "StartSheathe", new object[0], typeof(MonoBehaviour));
		keyboardInterface.DestroyPopUps();
		keyboardInterface.DisablePauseMenu();
		keyboardInterface.DisableMouseLook();
		tinyCharsheetText.SetActive(false);
		tinySkillbookText.SetActive(false);
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "SetInvulEffectsActive", new object[]{
		false
		}, typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "HideDeathPrompt", new object[0], typeof(MonoBehaviour));
		hUD.SetActive(false);
		mainMenu.SetActive(true);
		UnityScript.Lang.UnityRuntimeServices.Invoke(worldFunctions, "RevertToEmpty", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(mainMenuFunctions, "BackToHere", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(inventory, "ClearInventory", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(inventory, "ClearAllCurrentInventoryItems", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(comboGraphics, "SetInvisible", new object[0], typeof(MonoBehaviour));
		ChangeMusicTrack(sounds.musicMenu);
	}



	/// <summary>
	/// Early-exit ending: raises the veteran level, marks completedEnding 5, records the world's
	/// depth bracket, unlocks beaten-depth entry 0, holsters weapons and starts a save. The three
	/// end-of-frames let the save coroutine run before BackToMainMenu reverts the world and the
	/// exit screen is shown.
	/// </summary>
	public virtual IEnumerator SimpleExitScreen() {
		object character = UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter");
		RuntimeServices.SetProperty(character, "veteranLevel", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(character, "veteranLevel"), 1));
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{
				new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(characterData, "activeCharacter", character)
			});
		character = UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter");
		RuntimeServices.SetProperty(character, "completedEnding", 5);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{
				new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(characterData, "activeCharacter", character)
			});
		UnityScript.Lang.UnityRuntimeServices.Invoke(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "veteranDepthBrackets"), "Push", new object[]{
				UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(worldFunctions, "activeWorld"), "parameters"), "depthBracket")
			}, typeof(MonoBehaviour));
		cheever.UnlockBeatenDepth(0);
		UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "Sheathe", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "HolsterWand", new object[0], typeof(MonoBehaviour));
		StartCoroutine_Auto(saveLoad.SaveConsole());
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		BackToMainMenu();
		UnityScript.Lang.UnityRuntimeServices.Invoke(mainMenuFunctions, "ShowSimpleExitScreen", new object[0], typeof(MonoBehaviour));
	}



	/// <summary>
	/// Runs after every Awake: applies no-min-floors mode, lays out the HUD, sets the menu track,
	/// loads options and clears dev objects for random worlds. With skipMainMenu a random race,
	/// head and name are chosen and a fixed test character starts at once; otherwise the hands
	/// camera and tiny texts are switched off for the menu.
	/// </summary>
	public virtual void Start() {
		if (noMinFloorsMode)	SetMinFloorsZero();
		MoveHUDElements();
		currentMusicTrack = sounds.musicMenu;
		// Music then keeps its own musicVol while AudioListener.volume carries the master ×
		// effects level.
		musicAudioSource.ignoreListenerVolume = true;
		if (disableMusic)	musicAudioSource.enabled = false;
		LoadUserOptions();
		if (generateRandomWorld)	ClearDevObjects();
		testCharacter.skillsGainedByLevel = new UnityScript.Lang.Array();
		if (skipMainMenu)
		{
			// Random.Range with int bounds excludes the maximum, so the race and head indices stay
			// within their arrays.
			testCharacter.raceIndex = UnityEngine.Random.Range(0, RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "races"), "length")));
			testCharacter.head = UnityEngine.Random.Range(0, RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(characterData, "races", new object[]{testCharacter.raceIndex}), "texHeads"), "length")));
			// Race 5 takes a name from WordsWomen and every other race from WordsMen; itemArrays
			// must be set before this line, as it is read directly.
			if (testCharacter.raceIndex == 5)	testCharacter.name = itemArrays.WordsWomen[UnityEngine.Random.Range(0, itemArrays.WordsWomen.Length)];
			else	testCharacter.name = itemArrays.WordsMen[UnityEngine.Random.Range(0, itemArrays.WordsMen.Length)];
			RuntimeServices.SetProperty(characterData, "activeCharacter", testCharacter);
			UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "SetRandomRacial", new object[0], typeof(MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "UpdateCharsheet", new object[0], typeof(MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "UpdateHUDPointsToSpend", new object[0], typeof(MonoBehaviour));
			StartCoroutine_Auto(LetHUDWakeUp());
			NewCharData testCharData = new NewCharData();
			testCharData.name = "Ypassul";
			testCharData.raceIndex = 0;
			testCharData.headIndex = 1;
			testCharData.colorIndex = 0;
			testCharData.dungeonDepth = 48;
			testCharData.depthBracket = 3;
			testCharData.permadeath = 0;
			testCharData.veteranIndex = 0;
			// The fixed test data is handed to the menu component's own StartGame coroutine.
			StartCoroutine_Auto(((MainMenu)mainMenu.GetComponent(typeof(MainMenu))).StartGame(testCharData));
		}
		else
		{
			RuntimeServices.SetProperty(characterData, "activeCharacter", testCharacter);
			handsCam.enabled = false;
			tinyCharsheetText.SetActive(false);
			tinySkillbookText.SetActive(false);
			StartCoroutine_Auto(LetHUDWakeUp());
		}
	}



	/// <summary>
	/// Keeps both HUD cameras off for two end-of-frames, then deactivates the HUD and turns the
	/// cameras back on, so nothing HUD-related is drawn during those frames.
	/// </summary>
	public virtual IEnumerator LetHUDWakeUp() {
		hUDCam.enabled = false;
		uberHUDCam.enabled = false;
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		hUD.SetActive(false);
		hUDCam.enabled = true;
		uberHUDCam.enabled = true;
	}



	/// <summary>
	/// Blocks in-game controls, waits three seconds and reloads scene 0.
	/// </summary>
	public virtual IEnumerator DEVResetScreen() {
		inGameControls = false;
		yield return new WaitForSeconds(3);
		Application.LoadLevel(0);
	}



	/// <summary>
	/// Hides the loading screen once Time.frameCount passes 3.
	/// </summary>
	public virtual IEnumerator timedLoadingScreen() {
		while (Time.frameCount <= 3)
			yield return new WaitForEndOfFrame();
		loadingScreen.SetActive(false);
	}



	/// <summary>
	/// Starts the runtime loading screen without waiting on it.
	/// </summary>
	public virtual void LoadingScreenOn() {
		StartCoroutine(timedLoadingScreenRuntime());
	}



	/// <summary>
	/// Shows the loading screen for at least 40 frames, then, for random worlds, waits for
	/// floorLoaded, asking world functions for a new floor every 150 counted frames. Afterwards it
	/// refreshes the character image and camera sway, hides the screen, waits out the story screen,
	/// announces the floor, re-enables controls and mouse look, and picks the ambience track.
	/// </summary>
	public virtual IEnumerator timedLoadingScreenRuntime() {
		bossHPBarScript.SetGone();
		bossHPBarScript.enabled = false;
		loadingScreen.SetActive(true);
		keyboardInterface.DisableMouseLook();
		inGameControls = false;
		for (int dotIndex = 0; dotIndex < loadingDots.Length; dotIndex++)
			loadingDots[dotIndex].SetActive(false);
		loadingDotsActive = 0;
		int frame = 0;
		while (frame < 40)
		{
			yield return new WaitForEndOfFrame();
			frame += 1;
		}
		int waitedFrames = 0;
		int retries = 0;
		while (!RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(worldFunctions, "floorLoaded")) && generateRandomWorld)
		{
			yield return new WaitForEndOfFrame();
			waitedFrames += 1;
			// Frames spent on the death screen are cancelled out, so they do not count toward the
			// 150-frame timeout.
			if (lookingAtDeathScreen)	waitedFrames -= 1;
			if (waitedFrames > 150)
			{
				print("floor seems to not load. making new");
				UnityScript.Lang.UnityRuntimeServices.Invoke(worldFunctions, "MakeNewFloorBecauseErrorExtra", new object[0], typeof(MonoBehaviour));
				waitedFrames = 0;
				retries += 1;
				// retries passes 20 on the 21st rebuild, about 21 × 150 counted frames after the
				// first 40; the loop then gives up with a notice and the screen closes anyway.
				if (retries > 20)
				{
					print("failed to make new floor.");
					UnityScript.Lang.UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]{
					"I'VE FAILED.",
					100
				}, typeof(MonoBehaviour));
					break;
				}
			}
		}
		UnityScript.Lang.UnityRuntimeServices.Invoke(inventory, "UpdateCharacterImage", new object[0], typeof(MonoBehaviour));
		cameraSway.ResetRotators();
		loadingScreen.SetActive(false);
		while (RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(mainMenuFunctions, "storyScreenActive")))
			yield return new WaitForEndOfFrame();
		if (generateRandomWorld)
		{
			// With a fixed world height the announced number counts down: height 48 on floor 5
			// shows DUNGEON FLOOR 43; otherwise the raw floor index is shown.
			if (RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(worldFunctions, "activeWorld"), "parameters"), "fixedHeight")))
				UnityScript.Lang.UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]{
				RuntimeServices.InvokeBinaryOperator("op_Addition", "DUNGEON FLOOR ", RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(worldFunctions, "activeWorld"), "parameters"), "height"), UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "floor"))),
				200
			}, typeof(MonoBehaviour));
			else
				UnityScript.Lang.UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]{
				RuntimeServices.InvokeBinaryOperator("op_Addition", "DUNGEON FLOOR ", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "floor")),
				200
			}, typeof(MonoBehaviour));
		}
		inGameControls = true;
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "UpdateHPGraphics", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "UpdateMPGraphics", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(characterData, "ResetAggroedNMEs", new object[0], typeof(MonoBehaviour));
		keyboardInterface.PlaceCharacterOverGround();
		keyboardInterface.EnableMouseLook();
		// The second ambience track is used once, on the first load after a qualifying death
		// restart; both flags then keep it from playing again this session.
		if (changeMusicToJailerThisTime)
		{
			ChangeMusicTrack(sounds.musicAmbience[1]);
			haveListenedToJailerAlready = true;
			changeMusicToJailerThisTime = false;
		}
		else
		{
			ChangeMusicTrack(sounds.musicAmbience[0]);
		}
	}



	/// <summary>
	/// Lights the next dot and stops once all dots are on; timedLoadingScreenRuntime turns them all
	/// off again.
	/// </summary>
	public virtual void IncLoadingDots() {
		if (loadingDotsActive < loadingDots.Length)
		{
			loadingDots[loadingDotsActive].SetActive(true);
			loadingDotsActive = loadingDotsActive + 1;
		}
	}



	/// <summary>
	/// Destroys every child of each listed transform; Object.Destroy takes effect at the end of the
	/// frame, so the transforms being iterated keep their children during the loop.
	/// </summary>
	public virtual void ClearDevObjects() {
		for (int parentIndex = 0; parentIndex < transformsToClearOut.Length; parentIndex++)
		{
			foreach (Transform child in transformsToClearOut[parentIndex]) {
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
	}



	/// <summary>
	/// Scales time by slowMoMulti and the physics step with it, so physics keeps the same number of
	/// steps per real second. WaitForSeconds counts scaled time, so duration × slowMoMulti scaled
	/// seconds last duration real seconds: 1 s at 0.05 is 0.05 scaled seconds. A call while slowMo
	/// is already true does nothing.
	/// </summary>
	public virtual IEnumerator SlowMo(float duration) {
		if (!slowMo)
		{
			slowMo = true;
			origFixedDeltaTime = UnityEngine.Time.fixedDeltaTime;
			UnityEngine.Time.timeScale = slowMoMulti;
			UnityEngine.Time.fixedDeltaTime = UnityEngine.Time.fixedDeltaTime * slowMoMulti;
			yield return new WaitForSeconds(duration * slowMoMulti);
			UnityEngine.Time.timeScale = 1;
			UnityEngine.Time.fixedDeltaTime = origFixedDeltaTime;
			slowMo = false;
		}
	}



	/// <summary>
	/// Skipped with simpleAttacks. It restores normal time before starting SlowMo; if one is
	/// already running, the new SlowMo returns at once and the running one resets time when its
	/// wait ends.
	/// </summary>
	public virtual void HitSlowMo() {
		if (!simpleAttacks)
		{
			UnityEngine.Time.timeScale = 1;
			UnityEngine.Time.fixedDeltaTime = origFixedDeltaTime;
			StartCoroutine(SlowMo(hitSlowMoDuration));
		}
	}



	/// <summary>
	/// Saves the current sensitivities, then multiplies both by baseZoomFOV / current field of
	/// view: at 30° with a base of 60, sensitivity doubles. X is read from and written to the
	/// player's MouseLook, Y to the camera's.
	/// </summary>
	public virtual void SetMouseSensToAim() {
		previousSensX = RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(mouselook1, "sensitivityX"));
		previousSensY = RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(mouselook2, "sensitivityY"));
		float zoomFactor = baseZoomFOV / UnityEngine.Camera.main.fieldOfView;
		RuntimeServices.SetProperty(mouselook1, "sensitivityX", RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityScript.Lang.UnityRuntimeServices.GetProperty(mouselook1, "sensitivityX"), zoomFactor));
		RuntimeServices.SetProperty(mouselook2, "sensitivityY", RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityScript.Lang.UnityRuntimeServices.GetProperty(mouselook2, "sensitivityY"), zoomFactor));
	}



	/// <summary>
	/// Restores the sensitivities saved by SetMouseSensToAim or ApplyActiveUserOptions; the −1
	/// sentinel falls back to mouseSensitivityX and mouseSensitivityY.
	/// </summary>
	public virtual void SetMouseSensToNormal() {
		if (previousSensX == -1 || previousSensY == -1)
		{
			RuntimeServices.SetProperty(mouselook1, "sensitivityX", mouseSensitivityX);
			RuntimeServices.SetProperty(mouselook2, "sensitivityY", mouseSensitivityY);
		}
		else
		{
			RuntimeServices.SetProperty(mouselook1, "sensitivityX", previousSensX);
			RuntimeServices.SetProperty(mouselook2, "sensitivityY", previousSensY);
		}
	}



	/// <summary>
	/// Turns option percentages into live settings: look sensitivity 50 with default 10 gives 5;
	/// master 80 and effects 50 give AudioListener.volume 0.4; music 60 at master 80 gives 0.48.
	/// previousSens is set to the new values first so SetMouseSensToNormal applies them. Music
	/// restarts on the current track when musicVol is above 0 and stops otherwise; saveToPrefs then
	/// writes the options back.
	/// </summary>
	public virtual void ApplyActiveUserOptions(bool saveToPrefs) {
		mouseSensitivityX = activeUserOptions.lookSensX / 100 * mouseSensXDefault;
		mouseSensitivityY = activeUserOptions.lookSensY / 100 * mouseSensYDefault;
		previousSensX = mouseSensitivityX;
		previousSensY = mouseSensitivityY;
		SetMouseSensToNormal();
		UnityEngine.Camera.main.fieldOfView = activeUserOptions.fOV;
		handsCam.fieldOfView = activeUserOptions.fOV;
		skyboxCam.fieldOfView = activeUserOptions.fOV;
		simpleAttacks = activeUserOptions.simpleAttacks == 1;
		simpleParrying = activeUserOptions.simpleParrying == 1;
		showHints = activeUserOptions.showHints == 1;
		fXVol = activeUserOptions.volFX / 100;
		AudioListener.volume = activeUserOptions.volMaster / 100 * fXVol;
		musicVol = activeUserOptions.volMusic / 100 * (activeUserOptions.volMaster / 100);
		if (musicVol > 0)
		{
			musicAudioSource.Pause();
			musicAudioSource.clip = currentMusicTrack;
			musicAudioSource.volume = musicVol;
			musicAudioSource.Play();
		}
		else
		{
			musicAudioSource.Stop();
		}
		if (saveToPrefs)	SaveActiveUserOptions();
	}



	/// <summary>
	/// Records the track even when music is silent, so a later volume change resumes it; when
	/// playing, the source restarts from the beginning with looping on.
	/// </summary>
	public virtual void ChangeMusicTrack(AudioClip newTrack) {
		currentMusicTrack = newTrack;
		if (musicVol > 0)
		{
			musicAudioSource.Stop();
			musicAudioSource.clip = newTrack;
			musicAudioSource.volume = musicVol;
			musicAudioSource.loop = true;
			musicAudioSource.Play();
		}
		else
		{
			musicAudioSource.Stop();
		}
	}



	/// <summary>
	/// Replaces the active options with a clone of the defaults, applies them and saves them.
	/// </summary>
	public virtual void RevertToDefaultUserOptions() {
		activeUserOptions = defaultUserOptions.Clone();
		ApplyActiveUserOptions(true);
	}



	/// <summary>
	/// Writes every option under its own PlayerPrefs key and flushes with Save; LoadUserOptions
	/// reads the same keys.
	/// </summary>
	public virtual void SaveActiveUserOptions() {
		UnityEngine.PlayerPrefs.SetFloat("lookSensX", activeUserOptions.lookSensX);
		UnityEngine.PlayerPrefs.SetFloat("lookSensY", activeUserOptions.lookSensY);
		UnityEngine.PlayerPrefs.SetFloat("fOV", activeUserOptions.fOV);
		UnityEngine.PlayerPrefs.SetFloat("volMaster", activeUserOptions.volMaster);
		UnityEngine.PlayerPrefs.SetFloat("volMusic", activeUserOptions.volMusic);
		UnityEngine.PlayerPrefs.SetFloat("volFX", activeUserOptions.volFX);
		UnityEngine.PlayerPrefs.SetInt("speakerModeIndex", activeUserOptions.speakerModeIndex);
		UnityEngine.PlayerPrefs.SetInt("simpleAttacks", activeUserOptions.simpleAttacks);
		UnityEngine.PlayerPrefs.SetInt("simpleParrying", activeUserOptions.simpleParrying);
		UnityEngine.PlayerPrefs.SetInt("showHints", activeUserOptions.showHints);
		UnityEngine.PlayerPrefs.Save();
	}



	/// <summary>
	/// The lookSensX key alone decides whether saved options exist: with it, every key is read,
	/// PlayerPrefs returning 0 for any missing one, and applied without saving; without it, the
	/// defaults are cloned, applied and saved, which creates the keys for next time.
	/// </summary>
	public virtual void LoadUserOptions() {
		bool hasSavedOptions = false;
		if (UnityEngine.PlayerPrefs.HasKey("lookSensX"))	hasSavedOptions = true;
		if (hasSavedOptions)
		{
			activeUserOptions = new UserOptions();
			activeUserOptions.lookSensX = UnityEngine.PlayerPrefs.GetFloat("lookSensX");
			activeUserOptions.lookSensY = UnityEngine.PlayerPrefs.GetFloat("lookSensY");
			activeUserOptions.fOV = UnityEngine.PlayerPrefs.GetFloat("fOV");
			activeUserOptions.volMaster = UnityEngine.PlayerPrefs.GetFloat("volMaster");
			activeUserOptions.volMusic = UnityEngine.PlayerPrefs.GetFloat("volMusic");
			activeUserOptions.volFX = UnityEngine.PlayerPrefs.GetFloat("volFX");
			activeUserOptions.speakerModeIndex = UnityEngine.PlayerPrefs.GetInt("speakerModeIndex");
			activeUserOptions.simpleAttacks = UnityEngine.PlayerPrefs.GetInt("simpleAttacks");
			activeUserOptions.simpleParrying = UnityEngine.PlayerPrefs.GetInt("simpleParrying");
			activeUserOptions.showHints = UnityEngine.PlayerPrefs.GetInt("showHints");
			ApplyActiveUserOptions(false);
		}
		else
		{
			activeUserOptions = defaultUserOptions.Clone();
			ApplyActiveUserOptions(true);
		}
	}



	/// <summary>
	/// Maps four races to their unlock achievements; any other race returns before anything
	/// happens. An unlock also shows a notice with the race's name in upper case.
	/// </summary>
	public virtual void UnlockRace(RaceIndex raceIndex) {
		Cheeve cheeve = Cheeve.INVALID;
		switch (raceIndex) {
			case RaceIndex.Demon:
				cheeve = Cheeve.ACH_UNLOCK_DEMON_1_23;
				break;
			case RaceIndex.Undead:
				cheeve = Cheeve.ACH_UNLOCK_UNDEAD_1_21;
				break;
			case RaceIndex.Jellyman:
				cheeve = Cheeve.ACH_UNLOCK_JELLYMAN_1_24;
				break;
			case RaceIndex.Sasquatch:
				cheeve = Cheeve.ACH_UNLOCK_SASQUATCH_1_22;
				break;
		}
		if (cheeve == Cheeve.INVALID)		return;
		cheever.Unlock(cheeve);
		print("Race " + raceIndex + " unlocked.");
		UnityScript.Lang.UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]{
				RuntimeServices.InvokeBinaryOperator("op_Addition", "YOU HAVE UNLOCKED A NEW CHARACTER: ", UnityScript.Lang.UnityRuntimeServices.Invoke(UnityScript.Lang.UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(characterData, "races", new object[]{raceIndex}), "name"), "ToUpper", new object[0], typeof(MonoBehaviour))),
				300
			}, typeof(MonoBehaviour));
	}



	public virtual bool GetRaceUnlockerPlaced(RaceIndex raceIndex) {
		return false;
	}



	public virtual void SetRaceUnlockerPlaced(RaceIndex raceIndex, bool state) {
	}



	/// <summary>
	/// Enables the boss-room beam and gives it its start anchor; ReparentShadowBeamAnchor later
	/// moves that anchor under a new parent.
	/// </summary>
	public virtual void ActivateBossRoomShadowBeam(Transform startAnchor) {
		bossRoomShadowBeam.enabled = true;
		bossRoomShadowBeam.startAnchor = startAnchor;
	}



	public virtual void ReparentShadowBeamAnchor(Transform newParent) {
		bossRoomShadowBeam.startAnchor.parent = newParent;
	}



	/// <summary>
	/// Triggers the prince's Flee animation and starts the beam's Terminate and the speech's Flee
	/// coroutines.
	/// </summary>
	public virtual void MakePrinceFlee() {
		princeBaseAnimat.SetTrigger("Flee");
		StartCoroutine_Auto(bossRoomShadowBeam.Terminate());
		StartCoroutine_Auto(theKingsSpeech.Flee());
	}



	/// <summary>
	/// Each call advances world functions' bossroomCollapseStage and leaves the kick zone. From
	/// stage 2 on, the balcony break starts on every call; while the boss is alive the kill
	/// achievement is unlocked, the beam ends, the speech's Die runs and the boss faints.
	/// </summary>
	public virtual void DoBossroomCollapseMaybe() {
		RuntimeServices.SetProperty(worldFunctions, "bossroomCollapseStage", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(worldFunctions, "bossroomCollapseStage"), 1));
		SetPlayerInBossKickZone(false);
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", UnityScript.Lang.UnityRuntimeServices.GetProperty(worldFunctions, "bossroomCollapseStage"), 2)))
		{
			if (!bossIsDead)
			{
				cheever.Unlock(Cheeve.ACH_KILLBINDRICK_1_26);
				StartCoroutine_Auto(bossRoomShadowBeam.Terminate());
				StartCoroutine_Auto(theKingsSpeech.Die());
			}
			StartCoroutine_Auto(bossroomBalconyBreak.Break());
			if (!bossIsDead)	bossEGB.Faint();
		}
	}



	/// <summary>
	/// Spawns a paw under worldItemsParent and launches it with an impulse of 50 upward and a
	/// random −50 to 49 on x and z, since the int Random.Range excludes 50.
	/// </summary>
	public virtual void DropSasquatchPaw(Vector3 pos) {
		GameObject paw = (GameObject)UnityEngine.Object.Instantiate(sasquatchPawPrefab, pos, Quaternion.identity);
		paw.transform.parent = worldItemsParent;
		paw.rigidbody.AddForce(new UnityEngine.Vector3((float)UnityEngine.Random.Range(-50,50),(float)50,(float)UnityEngine.Random.Range(-50,50)), ForceMode.Impulse);
	}



	/// <summary>
	/// Starts the opening speech with the character's race index, or with notActualRaceIndex when
	/// that is 0 or more, which also overrides the colour index. Only when the actual race index is
	/// 0 are both prince renderers tinted with the race colour at that colour index.
	/// </summary>
	public virtual void StartBossroom() {
		int speechRaceIndex = RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "raceIndex"));
		int colorIndex = RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "colorIndex"));
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "notActualRaceIndex"), 0)))
		{
			speechRaceIndex = RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "notActualRaceIndex"));
			colorIndex = RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "notActualColorIndex"));
		}
		StartCoroutine_Auto(theKingsSpeech.SayOpening(speechRaceIndex));
		if (RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "raceIndex"), 0))
		{
			princeRenderer.material.SetColor("_Color", (Color)RuntimeServices.GetSlice(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "race"), "colors", new object[]{colorIndex}));
			princeFallingRenderer.material.SetColor("_Color", (Color)RuntimeServices.GetSlice(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "race"), "colors", new object[]{colorIndex}));
		}
	}



	/// <summary>
	/// Wakes the boss and, when the wake interrupts the speech, cuts the opening short.
	/// </summary>
	public virtual void WakeUpBoss(bool interruptingSpeech) {
		bossEGB.WakeUpBoss(interruptingSpeech);
		if (interruptingSpeech)	theKingsSpeech.InterruptOpening();
	}



	public virtual void ReparentKingsSpeechToFalling() {
		theKingsSpeech.ReparentToFalling();
	}



	/// <summary>
	/// Dispatches numbered speech events: 1 and 2 switch the speech state, 3 to 8 call the matching
	/// line, 9 and 10 start coroutines. Any other number, or a missing speech object, does nothing.
	/// </summary>
	public virtual void DoKingsSpeech(int speechIndex) {
		if (!theKingsSpeech)	return;
		switch (speechIndex) {
			case 1:
				theKingsSpeech.SwitchState(TKSStates.FULL);
				break;
			case 2:
				theKingsSpeech.SwitchState(TKSStates.FALLING);
				break;
			case 3:
				theKingsSpeech.MaybeRejoice();
				break;
			case 4:
				theKingsSpeech.MaybeCurse();
				break;
			case 5:
				theKingsSpeech.MaybeSayAngry();
				break;
			case 6:
				theKingsSpeech.MaybeSayCantPush();
				break;
			case 7:
				theKingsSpeech.MaybeSayLeaveBalconyAlone();
				break;
			case 8:
				theKingsSpeech.SayNowEnraged();
				break;
			case 9:
				StartCoroutine_Auto(theKingsSpeech.SayPlayerDeath());
				break;
			case 10:
				StartCoroutine_Auto(theKingsSpeech.SayAvaDisarmed());
				break;
		}
	}



	/// <summary>
	/// Ending sequence: raises the veteran level, records the depth bracket, adds the reached floor
	/// to accumDLevel, unlocks achievements, picks completedEnding, sets story progress to the
	/// race's story text count, records play time and stats, and shows the epilogue. After the
	/// story screen closes it saves and, three frames later, returns to the menu.
	/// </summary>
	public virtual IEnumerator FinishGame() {
		object character = UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter");
		RuntimeServices.SetProperty(character, "veteranLevel", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(character, "veteranLevel"), 1));
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{
				new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(characterData, "activeCharacter", character)
			});
		UnityScript.Lang.UnityRuntimeServices.Invoke(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "veteranDepthBrackets"), "Push", new object[]{
				UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(worldFunctions, "activeWorld"), "parameters"), "depthBracket")
			}, typeof(MonoBehaviour));
		character = UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter");
		RuntimeServices.SetProperty(character, "accumDLevel", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(character, "accumDLevel"), UnityScript.Lang.UnityRuntimeServices.GetProperty(character, "floor")));
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{
				new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(characterData, "activeCharacter", character)
			});
		print(RuntimeServices.InvokeBinaryOperator("op_Addition", "veteranLevel = ", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "veteranLevel")));
		print(RuntimeServices.InvokeBinaryOperator("op_Addition", "depthBrackets.length = ", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "veteranDepthBrackets"), "length")));
		if (dungeonDepthSliderEnabled)
			cheever.UnlockBeatenDepth(RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(worldFunctions, "activeWorld"), "parameters"), "depthBracket")));
		cheever.Unlock(Cheeve.ACH_BEATGAME_1_0);
		cheever.UnlockStoryComplete(RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "raceIndex")));
		UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "Sheathe", new object[0], typeof(MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(armMove, "HolsterWand", new object[0], typeof(MonoBehaviour));
		int amazonQueenIfTrue = RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.Invoke(inventory, "HasAmazonQueen", new object[]{
					true
				}, typeof(MonoBehaviour)));
		int amazonQueenIfFalse = RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.Invoke(inventory, "HasAmazonQueen", new object[]{
					false
				}, typeof(MonoBehaviour)));
		int completedEnding;
		// Boss dead gives ending 1 when the inventory query with true returns anything but −1000,
		// else 2; boss alive gives 3 when the query with false returns anything but −1000, else 4.
		if (bossIsDead)
		{
			if (amazonQueenIfTrue != -1000)	completedEnding = 1;
			else							completedEnding = 2;
		}
		else if (amazonQueenIfFalse != -1000)
		{
			cheever.Unlock(Cheeve.ACH_SAVEAVA_1_25);
			completedEnding = 3;
		}
		else
		{
			completedEnding = 4;
		}
		character = UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter");
		RuntimeServices.SetProperty(character, "completedEnding", completedEnding);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{
				new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(characterData, "activeCharacter", character)
			});
		// Setting storyProgress to the number of story texts places it one past the last text
		// index.
		object storyLength = UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(characterData, "races", new object[]{UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "raceIndex")}), "storyTexts"), "length");
		character = UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter");
		RuntimeServices.SetProperty(character, "storyProgress", storyLength);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{
				new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(characterData, "activeCharacter", character)
			});
		cheever.SetStoryProgressStat(RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "raceIndex")), RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "storyProgress")));
		// Play time is recorded before IncBeatenGameStat reads playTime.
		RecordCharPlayTime();
		cheever.IncBeatenGameStat(RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "level")), RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "playTime")), RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "deathCounter")));
		mainMenu.SetActive(true);
		UnityScript.Lang.UnityRuntimeServices.Invoke(mainMenuFunctions, "ShowEpilogueScreen", new object[0], typeof(MonoBehaviour));
		while (RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(mainMenuFunctions, "storyScreenActive")))
		{
			yield return new WaitForEndOfFrame();
		}
		StartCoroutine_Auto(saveLoad.SaveConsole());
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		BackToMainMenu();
	}



	/// <summary>
	/// Debug keys, read only when enableCheats is on. The else-if chain handles at most one key per
	/// frame, checked in the order F3, F4, F5, F2, F10, F8, F11, F7.
	/// </summary>
	public virtual void Update() {
		if (enableCheats)
		{
			if (Input.GetKeyDown(KeyCode.F3))
			{
				if (!cheatItemsInStartChest)
				{
					cheatItemsInStartChest = true;
					UnityScript.Lang.UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]{
					"EXTRA ITEMS IN START CHEST ENABLED.",
					100
				}, typeof(MonoBehaviour));
				}
				else
				{
					cheatItemsInStartChest = false;
					UnityScript.Lang.UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]{
					"EXTRA ITEMS IN START CHEST DISABLED.",
					100
				}, typeof(MonoBehaviour));
				}
			}
			else if (Input.GetKeyDown(KeyCode.F4))
			{
				// F4 and F5 select mutually exclusive floor types; pressing the active one's key
				// again returns both flags to the regular dungeon.
				if (!cheatFloorTypeFancyDungeon)
				{
					cheatFloorTypeFancyDungeon = true;
					cheatFloorTypeManagementDungeon = false;
					UnityScript.Lang.UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]{
					"FLOOR TYPE SET TO FANCY DUNGEON.",
					100
				}, typeof(MonoBehaviour));
				}
				else
				{
					cheatFloorTypeFancyDungeon = false;
					cheatFloorTypeManagementDungeon = false;
					UnityScript.Lang.UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]{
					"FLOOR TYPE SET TO REGULAR DUNGEON.",
					100
				}, typeof(MonoBehaviour));
				}
			}
			else if (Input.GetKeyDown(KeyCode.F5))
			{
				if (!cheatFloorTypeManagementDungeon)
				{
					cheatFloorTypeManagementDungeon = true;
					cheatFloorTypeFancyDungeon = false;
					UnityScript.Lang.UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]{
					"FLOOR TYPE SET TO MANAGEMENT DUNGEON.",
					100
				}, typeof(MonoBehaviour));
				}
				else
				{
					cheatFloorTypeManagementDungeon = false;
					cheatFloorTypeFancyDungeon = false;
					UnityScript.Lang.UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]{
					"FLOOR TYPE SET TO REGULAR DUNGEON.",
					100
				}, typeof(MonoBehaviour));
				}
			}
			else if (Input.GetKeyDown(KeyCode.F2))
			{
				if (!forceBossRoom)
				{
					forceBossRoom = true;
					UnityScript.Lang.UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]{
					"FORCING BOSS ROOM.",
					100
				}, typeof(MonoBehaviour));
				}
				else
				{
					forceBossRoom = false;
					UnityScript.Lang.UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]{
					"NOT FORCING BOSS ROOM.",
					100
				}, typeof(MonoBehaviour));
				}
			}
			else if (Input.GetKeyDown(KeyCode.F10))
			{
				// Adds 100 to the character's money through late binding and writes the character
				// back.
				object newMoney = RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "money"), 100);
				object character = UnityScript.Lang.UnityRuntimeServices.GetProperty(characterData, "activeCharacter");
				RuntimeServices.SetProperty(character, "money", newMoney);
				UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[]{
				new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(characterData, "activeCharacter", character)
			});
				UnityScript.Lang.UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]{
				"100 MONEY ADDED.",
				100
			}, typeof(MonoBehaviour));
			}
			else if (Input.GetKeyDown(KeyCode.F8))
			{
				invulCheat = !invulCheat;
				if (invulCheat)
				{
					UnityScript.Lang.UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]{
					"GOD MODE ACTIVATED.",
					100
				}, typeof(MonoBehaviour));
				}
				else
				{
					UnityScript.Lang.UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]{
					"GOD MODE DEACTIVATED.",
					100
				}, typeof(MonoBehaviour));
				}
			}
			else if (Input.GetKeyDown(KeyCode.F11))
			{
				// One-way: nothing in this class turns noMinFloorsMode off or restores the zeroed
				// thresholds.
				noMinFloorsMode = true;
				SetMinFloorsZero();
				UnityScript.Lang.UnityRuntimeServices.Invoke(messageText, "SpawnNoticeText", new object[]{
				"NO MIN FLOORS MODE ACTIVATED. RESTART GAME TO DEACTIVATE",
				100
			}, typeof(MonoBehaviour));
			}
			else if (Input.GetKeyDown(KeyCode.F7))
			{
				// Delegates wand creation to item functions; no notice is shown.
				UnityScript.Lang.UnityRuntimeServices.Invoke(itemFunctions, "MakeWandsForTesting", new object[0], typeof(MonoBehaviour));
			}
		}
	}
}
