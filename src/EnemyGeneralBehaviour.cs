/*
 * Links one enemy object to its stored EnemyInstance record and handles that enemy's equipment, HP
 * and MP changes, floor hazards, waypoint-area membership and mage spellcasting. SetArrayIndex
 * needs instance to be set already: it uses that instance's iD to find the matching record on the
 * active floor and swaps it in. Most later methods read and write that record. Many helper objects
 * are reached through late-bound calls by member name, so a renamed member there fails only at run
 * time. Spellcasting runs as the StartSpellcast coroutine, which calls CastSpell and ends in
 * StopSpellcast, unless another path sets stoppingSpellcast first.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public partial class EnemyGeneralBehaviour : MonoBehaviour
{
    public bool tookAHitThisSwing;
    public Transform jumpStructure;
    public bool isSentry;
    public MageStuff mageStuff;
    public bool isMage;
    public bool isSkull;
    public bool useMechanim;
    public ImpAnimAux impAnimAux;
    public Animator animat;
    public bool isCharger;
    public bool ambidextrous;
    bool stunned;
    bool chargingCharge;
    bool charging;
    GameObject player;
    GameObject armStructure;
    public ArmMove armMove;
    GameObject globalFunctions;
    [NonSerialized]
    public static CharacterData characterData;
    public GameObject bloodSpatter;
    public int instanceID;
    public GameObject billboardStructure;
    BillboardCharacter billboardCharacter;
    public GameObject orcArmStructure;
    GameObject databases;
    ItemArrays itemArrays;
    EnemyArrays enemyArrays;
    WorldFunctions worldFunctions;
    JSPath jSPath;
    anim_character anim;
    MessageText messageText;
    CharacterController characterController;
    public bool disengaged;
    public bool isOrc;
    public bool isSidestepper;
    public bool isBackoffer;
    public bool canBeDisarmedWhenEnraged;
    public bool isIntoSpikesPusher;
    public bool isTakeParryRager;
    public bool isTakeHitRager;
    public bool isHitRager;
    public bool canAttackSpeedRage;
    public bool canMoveSpeedRage;
    public bool canDmgRage;
    float sidestepSpeed;
    public bool isBlob;
    public bool isRareMob;
    public bool isZombie;
    public bool mechanimArmSwinger;
    public bool flying;
    public bool immuneToAcid;
    public bool blind;
    public bool acidTouch;
    public GameObject headColliderObject;
    public GameObject[] colliderObjects;
    public GameObject[] weaponColliderObjects;
    public GameObject[] weaponColliderObjectsL;
    OrcCombatBehaviour orcCombatBehaviour;
    SkullBehaviour skullBehaviour;
    public GameObject pointer;
    KeyboardInterface keyboardInterface;
    public GameObject hUD;
    ItemFunctions itemFunctions;
    [NonSerialized]
    public static GlobalGameControls globalGameControls;
    public RangedFX rangedFX;
    public AudioSource weaponAudioSource;
    public AudioSource vocalsAudioSource;
    public AudioSource stepsAudioSource;

    /// <summary>
    /// A value of -1 marks a non-casting enemy. SetWeapon builds a staff only for values of 0 and
    /// up. CastSpell branches on 5, 4 and 3, and IsBufferMage treats 0 to 2 as buffer mages.
    /// MageGoInactive resets it to -1.
    /// </summary>
    public int mageType = -1;
    public GameObject staffStructure;
    public Collider waypointAreaCollider;
    public GameObject[] weaponObjects;
    public GameObject[] weaponSprites;
    public GameObject[] weaponSprites2;
    public GameObject[] iceParticles;
    public GameObject[] fireParticles;
    public GameObject[] weaponObjectsL;
    public GameObject[] weaponSpritesL;
    public GameObject[] weaponSpritesL2;
    public GameObject[] iceParticlesL;
    public GameObject[] fireParticlesL;
    /// <summary>
    /// Holds the first two entries of the staff's PointToChildren list. SetWeapon fills it for
    /// casters only, so it is null for enemies with mageType below zero.
    /// </summary>
    GameObject[] staffFX;
    GameObject[] underSpellFX;
    public GameObject sprite;
    /// <summary>
    /// The spell multipliers start at 1, the neutral value for a multiplier.
    /// </summary>
    float spellAttackSpeedMulti = 1;
    float spellDamageMulti = 1;
    float spellHealAmountPerSecond = 1;
    bool underSpellHeal;
    AudioSource healSpellAudio;
    bool lookAtPlayer;
    public bool attacking;
    public bool parrying;
    public bool takingHit;
    float lavaHurtTimer = -1;
    float lavaHurtInterval = 0.3F;
    bool lavaHurting;
    float firewalkHurtTimer = -1;
    float firewalkHurtInterval = 0.5F;
    bool firewalkHurting;
    float acidHurtTimer = -1;
    float acidHurtInterval = 0.5F;
    bool acidHurting;

    bool ignoringHit;
    bool exploding;
    public float dodgeRate = 0.3F;
    public float dodgeCooldown = 3F;
    public bool isDodger;
    public float runAnimTime;

    public Vector2 overrideFreezeData = new Vector2(-1, -1);
    public GameObject frozenParticles;

    Vector2 frozenByIceBeam;
    public GameObject burningParticles;
    float currentFreezeDuration;
    float currentBurnDuration;
    float currentBurnDamage;
    float burnInterval = 1;
    float currentBurnIntervals = 5;
    float movementSpeedUnfrozen;
    float attackTimeUnfrozen;
    float blockReactionUnfrozen;
    float attackIntervalUnfrozen;

    public GameObject leftWing;
    public GameObject rightWing;
    float wingSpeedUnfrozen;

    int index;
    public EnemyInstance instance;
    float simpleMoveMultiLol = 0.04F;

    public float deathKnockbackStrength = 25;
    public int baseKnockbackSteps = 20;
    public bool dying;
    bool isInPitCollider;
    Vector3 safeItemDropPos;
    int waypointArea = -1;

    bool walkingOnSpikes;

    public bool beingKnockedBack;
    public bool spikedThisKnockback;
    Vector3 beingKnockedBackDirection;

    float fallspeed;
    bool stoppingSpellcast;
    /// <summary>
    /// Rebuilt by each buffer cast in CastSpell and holds only the targets whose GetEnchanted call
    /// returned true.
    /// </summary>
    UnityScript.Lang.Array enchantedEGBs;

    public bool lungesWhenAttacking;
    public AnimationCurve[] lungeStepCurves;
    public float[] lungeStepSpeeds;
    public float[] lungeStepTimeMultis;

    bool lunging;

    Vector3 deadlyRangedKnockbackDir;

    bool gettingSpikedToDeathRightNow;
    Vector3 gettingSpikedDirection;
    GameObject deadParentObject;
    GameObject objectStuckTo;
    float chargerMaxCollideAngle = 45;
    float pushSpeed = 40;

    float pushSpeedMulti = 1;

    bool beingPushed;

    Vector3 pushVector;

    public GameObject dropThisOnStep;
    public GameObject deathSplash;
    bool dyingFromDeadlyRanged;
    public GameObject headCollider;
    float headSpeed = 1500;
    public float dieAnimTime;
    int attacksUntilSpellcast;
    Vector3 weaponDropPosition;
    public GameObject weaponDrop;
    public GameObject dmr;
    public Transform leftHand;
    public Transform rightHand;
    public float dmTime = 0.5F;
    /// <summary>
    /// One bit shifted to position 14, so it selects layer 14 and no other.
    /// </summary>
    int geometryLayerMask = 1<<14;
    /// <summary>
    /// Holds the same value as layerMask further down.
    /// </summary>
    int playersNonPlayersLayerMask = 134300160;

    public bool isChallengeRoomNME;
    public int challengeRoomIndex;
    bool didExplosionAlready;
    GameObject debugLine;
    Vector3 wAExitPoint;
    Vector2 xAndZEulers;
    int layerMask = 134300160;
    int startAggroFrames = 10;
    int nmesLayerMask = 1<<16;

    public bool noGroupAggro;
    public Transform muzzleTransform;
    Vector3 currentMoveInDir;

    public GameObject stunnedParticles;

    float wallCollideKnockBackStrength = 100;
    float wallCollideKnockbackDistance = 5;
    float setNotAttackingTimer = -1;
    bool fLATimerRunning;
    float attackForceLookAtTime;
    public float forceLookAtForThisMuchOfAttackTime = 0.1512605F;
    Vector3 rngdTarget;
    float targetingDisplacement = 2;

    bool doingBlockBreaker;
    bool swingingLeft;
    public bool alternatingLeftRight;
    public float animationAttackTime = 1.4F;
    public float blockBreakerAnimationAttackTime = 1.2F;
    float actualAnimParam = 1;
    bool swungLeftLastTime = true;

    public float attackSpeedSupermulti = 1;
    float attackSpeedRageMulti = 1;
    float dmgRageMulti = 1;

    public float dRAmountPerLevel = 0.2F;
    int rageLevel;
    public float aSRAmountPerLevel = 0.1F;
    public float aSRIntervalMultiDecreasePerLevel = 0.1F;
    public float mSRMultiPerLevel = 0.2F;
    public int maxRageLevel = 5;
    int parryDisarmLevel;
    public GameObject[] aSRFX;

    public AudioSource magicAudio;

    public bool armedLeft;
    public bool armedRight;
    public GameObject tempDisableColliderPrefab;

    GameObject objectBeingUsed;
    bool alreadyUsingObject;
    GameObject desiredObject;
    bool wantingToUseSomething;
    float useDistance = 40;
    float scanDistance = 1000;
    /// <summary>
    /// Single-layer mask for layer 15, as propMask is for layer 24 and nmesLayerMask for layer 16.
    /// </summary>
    int itemsMask = 1<<15;
    bool wantingToOpenChestOrSomething;
    int propMask = 1<<24;

    bool stuck;
    public bool survivesSpikes;
    float spikedTime = 5;
    public float spikedAliveDmg = 50;

    public bool immuneToKnockbackWhenEngaged;
    public bool canNotSpikeSelf;
    public bool immuneToKnockback;

    public bool isBoss;
    BossHPBarScript bossHPBarScript;
    bool bossAwake;
    Ray intoSpikesRay;
    RaycastHit intoSpikesHit;
    public float pushPlayerIntoSpikesRange = 350;

    bool forceLookAtPlayer;
    public bool doesAfterAttackIdle;
    float afterAttackIdleTime = 0.6F;
    bool doingAfterAttackIdle;

    SimpleMeleeAttackBoxScript attackBoxScript;
    int previousAnimFrame;
    public bool takingSimpleParry;
    Vector3 speedVector = Vector3.zero;
    float maxDelta = 20;

    float safetyDistanceActual;
    float movementSpeedMulti = 1;
    float immobilizationMultiplier = 1;

    float prevVeloSqrMag;
    int chargeFailsafeCounter;
    Vector3 posBefore;
    Vector3 previousStopPosition;

    float mARAMMinDistActual;
    bool aRAMTimerRunning;

    public bool hasAllRunAnims;

    bool moving;
    Vector3 currentDestination;
    Vector3 currentFinalDestination;

    int wGMask = 1<<14;
    Ray interactionRay;
    RaycastHit interactionHit;

    float sidestepRate = 0.3F;
    bool sidestepping;
    bool sidestepside = true;
    float sidesteptime;
    float sidestepduration = 0.4F;

    float backoffRate = 0.7F;
    bool backingOff;
    Vector3 currentBackoffVector;
    float dodgeSpeed = 7000;
    float backofftime;
    float backoffduration = 0.4F;

    float minBackoffDistance = 50;

    bool dodgeReady = true;
    bool triedDodgingThisConsideration;
    float minProwlDistance = 100;
    float maxProwlDistance = 600;
    float safetyDistance = 20;

    public Collider blockCollider;
    public Collider dmgCollider;
    bool parryOnset;
    float parryOnsetTime = 0.5F;
    float afterParryTime = 2.3F;
    bool waitingToStopParry;
    public OrcWeaponColliderBlockScript blockCollScript;

    float sideKnockbackDisplacement = 30;
    GameObject[] bloodSpatters;
    int maxBloodSpatters = 5;
    int bloodSpatterIndex;

    float currentHitRecovery;

    int hitCounter;
    int hitDelay = 30;

    bool rangedRecovery;
    bool doingTakeHitJump;

    public float takeHitJumpHeight = 5;

    bool tookIceDmgThisFrame;
    float iceDmgTakenThisFrame;
    bool iceDmgCritThisFrame;

    public GameObject aSPrefab;
    public bool usesAttackBoxScript;

    Vector2 origRanges;
    float aITickTimer;
    float aITickInterval = 0.5F;
    int playerInRange;
    bool playerInSight;
    Vector3 lastKnownPlayerPosition;

    bool trackingPlayer;
    bool doingPathfinding;
    float trackingTimer;
    float trackingInterval = 0.1F;
    float trackingMaxTimer;

    UnityScript.Lang.Array path;
    UnityScript.Lang.Array waypointPath;

    int unAggroCounter;
    int unAggroTicks = 20;
    float attackTimer = 124;
    float hitRecoveryTimer = 213;
    int maxParryOnsetTicks = 1;
    int parryOnsetTicks;
    float consideringParry;
    float considerParrySpeed = 2;
    float consideringStopParry;
    float considerStopParrySpeed = 0.4F;
    int maxAfterParryTicks = 1;
    float maxAfterParryTime = 0.3F;
    int afterParryTicks;

    float maxMouseMileage = 500;
    float mouseMileage;

    bool playerPreviousTickTargeting;
    bool playerPreviousFrameSwinging;
    float maxParryIdleTime = 3;
    float parryIdleTime;
    float maxProwlIdleTime = 3;
    float prowlIdleTime;

    Vector3 lastTransformPosition;
    float sqrMinMoveDistance = 25;
    float groundLevel;

    public float currentAttackInterval;
    public bool nextIsBlockBreaker;
    bool delayAttack;
    bool TEST;
    int bursting;
    bool trackingFinished = true;
    bool previousTickAttacking;

    int pathWaypointsToCheck = -1;
    bool previousFrameAttacking;
    /// <summary>
    /// Points straight down, with no X or Z part.
    /// </summary>
    Vector3 downwardForce = new Vector3(0, -98.1F, 0);
    bool mayParryThisTick;


    /// <summary>
    /// Asks enemyArrays by name for the index whose ID matches the current instance. It then
    /// replaces instance with the entry at that index in the active floor's worldEnemies.
    /// Afterwards instance refers to the record held in the floor's list, not the one it held
    /// before.
    /// </summary>
    public virtual void SetArrayIndex()
    {
        index = RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(enemyArrays, "FindEnemyIndex", new object[] { this.instance.iD }, typeof(MonoBehaviour)));
        // Both lookups are late-bound calls by name. If the result is not of the expected type,
        // the unbox or cast throws.
        instance = ((EnemyInstance)(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldEnemies", new object[] { index })));
    }

    /// <summary>
    /// Builds the staff for casters, then shows the right-hand weapon model that matches the
    /// equipped item. It then shows the left-hand one when the enemy is ambidextrous and armed on
    /// the left, and otherwise tells orcCombatBehaviour to go idle unarmed on the left.
    /// </summary>
    public virtual void SetWeapon()
    {
        if (mageType >= 0)
        {
            // The staff prefab is picked by mageType from the global table and created at
            // staffStructure's position and rotation.
            GameObject structure = ((GameObject)(UnityEngine.Object.Instantiate((UnityEngine.Object)(RuntimeServices.GetSlice(globalGameControls, "mageStaffPrefabs", new object[] { mageType })), staffStructure.transform.position, staffStructure.transform.rotation)));
            structure.transform.parent = staffStructure.transform;
            // Setting transform.parent keeps the world scale by changing localScale. Resetting it
            // to one makes the staff take on the parent's scale.
            structure.transform.localScale = new Vector3(1, 1, 1);
            staffFX = new GameObject[2];
            PointToChildren pTCs = structure.GetComponent<PointToChildren>();
            staffFX[0] = pTCs.things[0];
            staffFX[1] = pTCs.things[1];
            // Both staff effects start hidden. During a cast, StartSpellcast calls
            // SetStaffFXActive(true) once the half-second wind-up is over.
            staffFX[0].SetActive(false);
            staffFX[1].SetActive(false);
        }
        Item t = null;
        if (armedRight)
        {
            // Every right-hand model is hidden first, so at most one is visible after the switch
            // below.
            for (int i = 0; i < weaponObjects.Length; i++)
            {
                weaponObjects[i].SetActive(false);
            }
            t = ((Item)(UnityRuntimeServices.Invoke(itemArrays, "FindWorldItem", new object[] { instance.weaponID }, typeof(MonoBehaviour))));
            // Item type picks the model slot. Types 1, 2 and 3 use slots 0, 1 and 2 (type minus
            // one, so type 2 uses slot 1). Type 16 uses slot 3 and type 4 uses slot 4. Any other
            // type leaves every right-hand model hidden.
            switch (t.type)
            {
                case 1:
                case 2:
                case 3:
                    weaponObjects[t.type - 1].SetActive(true);
                    // Ice and fire particles are set both on and off, because the same objects are
                    // reused and may still be on from a weapon shown earlier.
                    if (t.iceDamageMin > 0)
                        iceParticles[t.type - 1].SetActive(true);
                    else
                        iceParticles[t.type - 1].SetActive(false);
                    if (t.fireDamageMin > 0)
                        fireParticles[t.type - 1].SetActive(true);
                    else
                        fireParticles[t.type - 1].SetActive(false);
                    // Both sprite layers of the chosen slot get the item's first texture.
                    weaponSprites[t.type - 1].renderer.material.mainTexture = (Texture)t.textures[0];
                    weaponSprites2[t.type - 1].renderer.material.mainTexture = (Texture)t.textures[0];
                    break;
                case 16:
                    weaponObjects[3].SetActive(true);
                    if (t.iceDamageMin > 0)
                        iceParticles[3].SetActive(true);
                    else
                        iceParticles[3].SetActive(false);
                    if (t.fireDamageMin > 0)
                        fireParticles[3].SetActive(true);
                    else
                        fireParticles[3].SetActive(false);
                    weaponSprites[3].renderer.material.mainTexture = (Texture)t.textures[0];
                    weaponSprites2[3].renderer.material.mainTexture = (Texture)t.textures[0];
                    break;
                // The type 4 slot only gets its model and textures; its ice and fire particles are
                // not touched.
                case 4:
                    weaponObjects[4].SetActive(true);
                    weaponSprites[4].renderer.material.mainTexture = (Texture)t.textures[0];
                    weaponSprites2[4].renderer.material.mainTexture = (Texture)t.textures[0];
                    break;
            }
        }
        // The left hand is handled only for ambidextrous enemies that are armed on the left. Every
        // other case hides all left-hand models and sends GoIdleUnarmedLeft.
        if (ambidextrous)
        {
            if (armedLeft)
            {
                for (int i = 0; i < weaponObjectsL.Length; i++)
                {
                    weaponObjectsL[i].SetActive(false);
                }
                t = ((Item)(UnityRuntimeServices.Invoke(itemArrays, "FindWorldItem", new object[] { instance.weapon2ID }, typeof(MonoBehaviour))));
                // When the second weapon ID finds no item, a message is printed and the enemy goes
                // idle unarmed on the left. The left models were already hidden just above.
                if (t == null)
                {
                    print("WEAPON 2 NOT FOUND");
                    UnityRuntimeServices.Invoke(orcCombatBehaviour, "GoIdleUnarmedLeft", new object[] { }, typeof(MonoBehaviour));
                }
                else
                {
                    // The left-hand switch covers types 1 to 3 and 16 with the same slot mapping
                    // as the right. Any other type, 4 included, leaves all left-hand models
                    // hidden.
                    switch (t.type)
                    {
                        case 1:
                        case 2:
                        case 3:
                            weaponObjectsL[t.type - 1].SetActive(true);
                            if (t.iceDamageMin > 0)
                                iceParticlesL[t.type - 1].SetActive(true);
                            else
                                iceParticlesL[t.type - 1].SetActive(false);
                            if (t.fireDamageMin > 0)
                                fireParticlesL[t.type - 1].SetActive(true);
                            else
                                fireParticlesL[t.type - 1].SetActive(false);
                            weaponSpritesL[t.type - 1].renderer.material.mainTexture = (Texture)t.textures[0];
                            weaponSpritesL2[t.type - 1].renderer.material.mainTexture = (Texture)t.textures[0];
                            break;
                        case 16:
                            weaponObjectsL[3].SetActive(true);
                            if (t.iceDamageMin > 0)
                                iceParticlesL[3].SetActive(true);
                            else
                                iceParticlesL[3].SetActive(false);
                            if (t.fireDamageMin > 0)
                                fireParticlesL[3].SetActive(true);
                            else
                                fireParticlesL[3].SetActive(false);
                            weaponSpritesL[3].renderer.material.mainTexture = (Texture)t.textures[0];
                            weaponSpritesL2[3].renderer.material.mainTexture = (Texture)t.textures[0];
                            break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < weaponObjectsL.Length; i++)
                {
                    weaponObjectsL[i].SetActive(false);
                }
                UnityRuntimeServices.Invoke(orcCombatBehaviour, "GoIdleUnarmedLeft", new object[] { }, typeof(MonoBehaviour));
            }
        }
        else
        {
            for (int i = 0; i < weaponObjectsL.Length; i++)
            {
                weaponObjectsL[i].SetActive(false);
            }
            UnityRuntimeServices.Invoke(orcCombatBehaviour, "GoIdleUnarmedLeft", new object[] { }, typeof(MonoBehaviour));
        }
    }

    /// <summary>
    /// Adds hp to the instance's HP, so a negative value deals damage. Damage to an enemy whose
    /// aggro is 0 starts the StartAggro coroutine, while zero or positive amounts never do.
    /// </summary>
    public virtual void AddHP(float hp)
    {
        instance.hP = instance.hP + hp;
        if (!(hp >= 0) && instance.aggro == 0) this.StartCoroutine(StartAggro());
        // Every HP change, healing included, calls WakeUpBoss on a boss and moves its bar to the
        // HP fraction. For example, 300 of 1000 HP gives 0.3. The float casts keep the ratio
        // fractional.
        if (isBoss)
        {
            WakeUpBoss(true);
            bossHPBarScript.GoTo((float)instance.hP / (float)instance.maxHP);
        }
        // While under the heal spell, any HP change starts the heal sound unless it is already
        // playing.
        if (underSpellHeal && !healSpellAudio.isPlaying) healSpellAudio.Play();
    }

    public virtual void AddMP(float mp) => instance.mP = instance.mP + mp;

    /// <summary>
    /// Copies the instance's current speed values into the unfrozen fields as a baseline. Attack
    /// time is copied only for orcs and zombies. Wing speed is read from the left wing's rotation
    /// animation only when enemyTypeID is 1.
    /// </summary>
    public virtual void SetSpeedValues()
    {
        movementSpeedUnfrozen = instance.movementSpeed;
        if (isOrc || isZombie) attackTimeUnfrozen = instance.attackTime;
        blockReactionUnfrozen = instance.blockReaction;
        attackIntervalUnfrozen = instance.attackInterval;
        if (instance.enemyType.typeID == 1) wingSpeedUnfrozen = ((curveRotationAnimation)leftWing.GetComponent(typeof(curveRotationAnimation))).speed;
    }

    /// <summary>
    /// The tar slowdown replaces the movement multiplier rather than multiplying it. Calling this
    /// again gives the same value, and StopTarSlow sets it back to 1.
    /// </summary>
    public virtual void StartTarSlow() => movementSpeedMulti = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(globalGameControls, "tarPuddleSlowdown"));

    public virtual void StopTarSlow() => movementSpeedMulti = 1;

    /// <summary>
    /// The first call after entering a pit only marks the enemy as inside and records a safe drop
    /// point. Later calls may kill it.
    /// </summary>
    public virtual void PitColliderStay(BoxCollider pitColl)
    {
        if (isInPitCollider)
        {
            // Blobs, flying enemies and skulls never die here, and neither does any enemy while it
            // is grounded. A knocked-back enemy dies at once. Others die only when falling faster
            // than 40 units per second downward, so a Y velocity of -50 kills and -30 does not.
            if (!isBlob && !flying && !isSkull && !characterController.isGrounded)
                if (!beingKnockedBack)
                    if (!(characterController.velocity.y >= -40F)) Die((float)0, false);
                    else
                    { }
                else Die((float)0, false);
        }
        else
        {
            isInPitCollider = true;
            // This is the direction from the pit collider's nearest bound point to the enemy. If
            // the enemy is inside the bounds, that point is its own position, the normalized
            // vector is zero and the drop point equals the enemy's position.
            Vector3 fromColliderToEGB = (transform.position - pitColl.ClosestPointOnBounds(transform.position)).normalized;
            // Points 20 units farther out along that direction.
            safeItemDropPos = transform.position + fromColliderToEGB * 20;
        }
    }

    /// <summary>
    /// Clearing the flag makes the next PitColliderStay call record a new safe drop point and skip
    /// the death check.
    /// </summary>
    public virtual void PitColliderExit() => isInPitCollider = false;

    public virtual int GetWaypointArea() => waypointArea;

    public virtual void SetWaypointArea(int newRoomIndex, Collider coll)
    {
        waypointArea = newRoomIndex;
        waypointAreaCollider = coll;
    }

    /// <summary>
    /// A value of -1 with no collider marks the enemy as outside every waypoint area. This matches
    /// the field's starting value.
    /// </summary>
    public virtual void ResetWaypointArea()
    {
        waypointArea = -1;
        waypointAreaCollider = null;
    }

    public virtual void StartWalkOnSpikes() => walkingOnSpikes = true;

    public virtual void StopWalkOnSpikes() => walkingOnSpikes = false;

    /// <summary>
    /// Damage comes from the global curve at the base floor spike damage value. It is applied
    /// through TakeAcidDmg with 1 and false.
    /// </summary>
    public virtual void TakeFloorSpikeDmg()
    {
        float dmg = RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(globalGameControls, "GetCurveAt", new object[] { UnityRuntimeServices.GetProperty(globalGameControls, "baseNMEFloorSpikeDmg") }, typeof(MonoBehaviour)));
        TakeAcidDmg(dmg, 1, false);
    }

    /// <summary>
    /// Type 3 mages cast after every attack. All other enemies use their type's blockBreakerFrame.
    /// </summary>
    public virtual int GetAttacksUntilSpellcast() => mageType != 3 ? instance.enemyType.blockBreakerFrame : 1;

    /// <summary>
    /// Buffer mages gather targets first. With none, they go inactive and end before any animation
    /// starts.
    /// </summary>
    public virtual System.Collections.IEnumerator StartSpellcast()
    {
        UnityScript.Lang.Array targets = null;
        if (IsBufferMage())
        {
            targets = GetSpelltargets();
            if (targets.length == 0)
            {
                MageGoInactive();
                yield break;
            }
        }
        // Pending triggers are cleared before StartSpellcast is set again, so an earlier queued
        // Dodge, spellcast or return to idle cannot fire in its place.
        animat.ResetTrigger("Dodge");
        animat.ResetTrigger("StartSpellcast");
        animat.ResetTrigger("GoBackToIdle");
        animat.SetTrigger("StartSpellcast");
        UnityRuntimeServices.Invoke(orcCombatBehaviour, "StartSpellcast", new object[] { }, typeof(MonoBehaviour));
        attacking = true;
        stoppingSpellcast = false;
        float t = 0;
        float time = 0.5F;
        // This is a half-second wind-up, counted with Time.deltaTime after each end of frame. If
        // stoppingSpellcast is set during it, the coroutine ends without calling StopSpellcast or
        // casting.
        while (!stoppingSpellcast && t < time)
        {
            yield return new WaitForEndOfFrame();
            t = t + Time.deltaTime;
        }
        if (stoppingSpellcast) yield break;
        SetStaffFXActive(true);
        // Non-buffer mages pass an empty list, which only the buffer branch of CastSpell reads.
        if (targets == null) targets = new UnityScript.Lang.Array();
        bool castSuccessful = CastSpell(targets);
        // Only a successful cast waits for the mage type's spell time. A failed cast goes straight
        // to StopSpellcast, and by then MageGoInactive has set mageType to -1, so the time table
        // is never indexed with it.
        if (castSuccessful)
        {
            t = 0;
            time = RuntimeServices.UnboxSingle((RuntimeServices.GetSlice(globalGameControls, "spellcastTimeByMageType", new object[] { mageType })));
            while (!stoppingSpellcast && t < time)
            {
                yield return new WaitForEndOfFrame();
                t = t + Time.deltaTime;
            }
            if (stoppingSpellcast) yield break;
        }
        StopSpellcast();
    }

    /// <summary>
    /// Returns whether the cast counts as done. Types 5, 4 and 3 always succeed. Buffer mages
    /// succeed whenever the target list is not empty, even if no target accepts the enchantment.
    /// </summary>
    public virtual bool CastSpell(UnityScript.Lang.Array targetEGBs)
    {
        if (mageType == 5)
        {
            // The ice beam lives on the first staff effect. It gets this enemy's transform and
            // component, then starts on this component aimed at the player's current position. The
            // last argument is the type's spell time minus 5, so a spell time of 8 passes 3.
            IceBeam structure = (IceBeam)staffFX[0].GetComponent(typeof(IceBeam));
            structure.nmeBaseTransform = transform;
            structure.eGB = this;
            this.StartCoroutine(structure.Ice(player.transform.position, 5, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.GetSlice(globalGameControls, "spellcastTimeByMageType", new object[] { mageType }), 5))));
            return true;
        }
        else if (mageType == 4)
        {
            // Type 4 does nothing here and still reports success, so StartSpellcast waits out its
            // spell time.
            return true;
        }
        else if (mageType == 3)
        {
            Vector3 pos = default(Vector3);
            // The spawn point is 50 units ahead of the player along the player's forward, snapped
            // to the room's ground grid by the world functions.
            pos = (Vector3)(UnityRuntimeServices.Invoke(worldFunctions, "GetSnappedToGridGroundRoom", new object[]{
                          player.transform.position + player.transform.forward * 50,
                          player.transform.forward}, typeof(MonoBehaviour)));
            GameObject structure2 = ((GameObject)(UnityEngine.Object.Instantiate((UnityEngine.Object)(RuntimeServices.GetSlice(globalGameControls, "mageSpellFX", new object[] { 3 })), pos, Quaternion.identity)));
            // The effect is parented to the enemy's parent, not the enemy, so it stays put while
            // the mage moves.
            structure2.transform.parent = transform.parent;
            return true;
        }
        else
        {

            // Clearing the old list also empties it for anything else that still refers to it,
            // before a new list replaces it.
            if (enchantedEGBs != null) enchantedEGBs.Clear();
            enchantedEGBs = new UnityScript.Lang.Array();
            if (targetEGBs.length > 0)
            {
                // Each target is asked by name to accept this mage type's enchantment, and only
                // those that return true are kept.
                for (int i = 0; i < targetEGBs.length; i++)
                    if (RuntimeServices.ToBool(UnityRuntimeServices.Invoke(targetEGBs[i], "GetEnchanted", new object[] { mageType }, typeof(MonoBehaviour))))
                        enchantedEGBs.Push(targetEGBs[i]);
                return true;
            }
            else
            {
                // With no targets the mage stops casting for good and the cast fails.
                MageGoInactive();
                return false;
            }
        }
    }

    public virtual bool IsBufferMage() => mageType == 0 || mageType == 1 || mageType == 2;

    /// <summary>
    /// Sets mageType to -1 on the component, the instance and the world marker so all three agree.
    /// Non-shooters stop being sentries, and no block breaker stays queued.
    /// </summary>
    public virtual void MageGoInactive()
    {
        mageType = -1;
        instance.mageType = -1;
        instance.worldNMEMarker.mageType = -1;
        if (!instance.enemyType.shooter) isSentry = false;
        nextIsBlockBreaker = false;
    }
}
