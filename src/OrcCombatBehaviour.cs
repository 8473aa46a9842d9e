/*
 * Animates an enemy's arms for melee combat, either by rotating upper arm, forearm, hand and
 * weapon bones from coroutines or, when useMechanim is set, by setting Animator triggers and
 * floats. A sprite-mode swing blends two adjacent keyframe arrays with a random factor, then
 * runAnimation or runAnimationGraphed chains MoveTo coroutines that step the bones once per fixed
 * update. Parrying blends nine parry poses by mouse position, or by a fixed viewport point per
 * attack stage, re-aimed by FixedUpdate while parrying is true. Game state comes from a sibling
 * EnemyGeneralBehaviour and a global controls object, accessed by member name at runtime.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// The public flags swinging, hitThisSwing, takingHit, takingParry and parrying form the combat
/// state; the swing coroutines below poll takingHit and takingParry between keyframes to cut a
/// swing short.
/// </summary>
[Serializable]
public class OrcCombatBehaviour : MonoBehaviour
{
    /// <summary>
    /// When set, swings use the curve-timed runner, left swings drive the second arm set, the
    /// left-swing rate is fixed at 0.5, and a parried hit may kill the enemy before any rebound
    /// plays.
    /// </summary>
    public bool isZombie;

    /// <summary>
    /// Chooses the Animator path (triggers and floats on animatLeft, animatRight, animatChar) over
    /// the coroutine path that rotates the bone structures directly; Start skips the initial ready
    /// move when it is set.
    /// </summary>
    public bool useMechanim;

    /// <summary>
    /// Animators used in Animator mode: one per arm, plus animatChar, which receives the parry
    /// triggers and parry direction along with the right arm.
    /// </summary>
    public Animator animatLeft;

    public Animator animatRight;

    public Animator animatChar;

    public bool ambidextrous;

    /// <summary>
    /// Keyframe arrays for left swings; SetRandomizedAnimationLeft blends one adjacent pair (1-2,
    /// 2-3 or 3-4) index by index, so each array needs at least as many entries as animationLeft1,
    /// whose length sets the result length.
    /// </summary>
    public ArmAngles[] animationLeft1;

    public ArmAngles[] animationLeft2;

    public ArmAngles[] animationLeft3;

    public ArmAngles[] animationLeft4;

    /// <summary>
    /// Same layout for right swings, read by SetRandomizedAnimationRight with animationRight1
    /// fixing the length.
    /// </summary>
    public ArmAngles[] animationRight1;

    public ArmAngles[] animationRight2;

    public ArmAngles[] animationRight3;

    public ArmAngles[] animationRight4;

    /// <summary>
    /// Rest pose for the primary arm; swings return here, and Start and StopParry move to it over
    /// 10 steps. anglesOrcReady2 is the matching pose for the second arm.
    /// </summary>
    public ArmAngles anglesOrcReady;

    public ArmAngles anglesOrcReady2;

    /// <summary>
    /// Nine parry poses: eight edge and corner poses plus anglesOrcParryMiddle as the hub. The
    /// blending methods add each edge pose's offset from the middle, scaled by its amount weight,
    /// to produce one parry pose.
    /// </summary>
    public ArmAngles anglesOrcParryTop;

    public ArmAngles anglesOrcParryTopRight;

    public ArmAngles anglesOrcParryRight;

    public ArmAngles anglesOrcParryBottomRight;

    public ArmAngles anglesOrcParryBottom;

    public ArmAngles anglesOrcParryBottomLeft;

    public ArmAngles anglesOrcParryLeft;

    public ArmAngles anglesOrcParryTopLeft;

    public ArmAngles anglesOrcParryMiddle;

    /// <summary>
    /// Blend factor in 0..1 drawn per swing; 0 yields the first array of the chosen pair and 1 the
    /// second.
    /// </summary>
    private float randomizedAmount;

    /// <summary>
    /// Which adjacent keyframe pair to blend: 1..3 from SetRandomizedAmount, 1..2 from
    /// SetRandomizedAmountB.
    /// </summary>
    private int randomizedNumber;

    private ArmAngles[] randomizedAnimationDifferences;

    /// <summary>
    /// Keyframes of the current swing, rebuilt before each randomized swing; its fifth-from-last
    /// entry becomes blockReboundAngles.
    /// </summary>
    private ArmAngles[] randomizedAnimation;

    /// <summary>
    /// Pose the arm bounces to when its swing is parried; takeParry moves here first, then to the
    /// ready pose.
    /// </summary>
    private ArmAngles blockReboundAngles;

    private int activeAnimation;

    private float activeInterpolator;

    /// <summary>
    /// Bones of the primary arm, written by SetAngles and read by GetAngles; the set ending in 2 is
    /// the second arm, used by zombie left swings and their rebound.
    /// </summary>
    public GameObject upperArmStructure;

    public GameObject forearmStructure;

    public GameObject handStructure;

    public GameObject weaponStructure;

    /// <summary>
    /// Turned on by StartParry for every accepted parry and off by StopParry.
    /// </summary>
    public GameObject blockCollider;

    public GameObject upperArmStructure2;

    public GameObject forearmStructure2;

    public GameObject handStructure2;

    public GameObject weaponStructure2;

    public GameObject[] blockColliders;

    public GameObject orcSprite;

    /// <summary>
    /// Sprite animation component on orcSprite, driven by name (GoTo, SwitchSet, SetPlayOneShot);
    /// it stays unset if orcSprite is not assigned.
    /// </summary>
    private Component animCharacter;

    /// <summary>
    /// Sibling EnemyGeneralBehaviour, reached through late-bound reads and calls; its armMove
    /// member supplies ssstage, targeting, swinging, simpleSwingType and GetWTIndex, and its
    /// instance member supplies timings such as blockReaction, blockRecovery and attackTime.
    /// </summary>
    private Component enemyGeneralBehaviour;

    /// <summary>
    /// True while a swing runner or SetSwinging(true) holds the arm in a swing.
    /// </summary>
    public bool swinging;

    /// <summary>
    /// Cleared when a swing starts and set when SetSwinging(false) ends one.
    /// </summary>
    public bool hitThisSwing;

    /// <summary>
    /// Polled by the swing runners; when set, the current swing stops at the next keyframe and the
    /// flag is consumed. The randomized swing starters also clear it.
    /// </summary>
    public bool takingHit;

    /// <summary>
    /// Set by takeParry and SetTakingParry; it stops a swing runner at its next keyframe and makes
    /// it skip the return leg.
    /// </summary>
    public bool takingParry;

    /// <summary>
    /// Set by StartParry, cleared by StopParry or a refused parry; FixedUpdate leaves the arm alone
    /// unless it is true.
    /// </summary>
    public bool parrying;

    /// <summary>
    /// True from StartParryPushback until StopParry; while set, FixedUpdate stops re-aiming the arm
    /// and counts parryPushbackFrames up to parryPushbackMaxFrames instead.
    /// </summary>
    private bool parryPushback;

    /// <summary>
    /// Shared by MoveTo and MoveTo2: set while one runs, cleared when any of them ends or
    /// StopMoveTo is called, and checked each step, so clearing it stops every loop still running.
    /// Follow moves only start while it is false.
    /// </summary>
    private bool moveToRunning;

    /// <summary>
    /// Per-direction blend weights, each clamped to be at least 0, written by SetAmountsAll or
    /// SetAmountsByViewportPosition and read by the pose-blending method that called them.
    /// </summary>
    private float amountTop;

    private float amountTopLeft;

    private float amountLeft;

    private float amountBottomLeft;

    private float amountBottom;

    private float amountBottomRight;

    private float amountRight;

    private float amountTopRight;

    /// <summary>
    /// Viewport points (0..1 on each axis, origin bottom-left) that set where the parry aims for
    /// each simple attack stage and weapon index; FindSimpleAngles passes the chosen one to
    /// SetAmountsByViewportPosition, which weights the parry poses as a mouse at that point would.
    /// </summary>
    private Vector2 simpleSwingAParryPos = new Vector2(0.8f, 0.47f);

    private Vector2 simpleSwingBParryPos = new Vector2(0.15f, 0.47f);

    private Vector2 simpleHeavyParryPos = new Vector2(0.5f, 0.8f);

    private Vector2 simpleSwingMParryPos = new Vector2(0.8f, 0.7f);

    private Vector2 simpleSwingMRightParryPos = new Vector2(0.8f, 0.45f);

    private Vector2 simpleSwingMLeftParryPos = new Vector2(0.05f, 0.45f);

    private Vector2 simpleSwingAAxeParryPos = new Vector2(0.6f, 0.8f);

    private Vector2 simpleSwingBAxeParryPos = new Vector2(0.15f, 0.45f);

    private Vector2 simpleSwingCAxeParryPos = new Vector2(0.75f, 0.6f);

    private Vector2 simpleSwingDAxeParryPos = new Vector2(0.15f, 0.2f);

    private Vector2 simpleSwingMAxeParryPos = new Vector2(0.8f, 0.7f);

    private Vector2 simpleSwingMHookParryPos = new Vector2(0.8f, 0.3f);

    private Vector2 simpleSwingAMaceParryPos = new Vector2(0.75f, 0.7f);

    private Vector2 simpleSwingBMaceParryPos = new Vector2(0.15f, 0.45f);

    private Vector2 simpleSwingCMaceParryPos = new Vector2(0.75f, 0.45f);

    private Vector2 simpleSwingMMaceParryPos = new Vector2(0.8f, 0.7f);

    /// <summary>
    /// Last blended parry pose computed by a follow method and handed to MoveTo.
    /// </summary>
    private ArmAngles mousedAngles;

    /// <summary>
    /// Scales enemyType.baseBlockReaction into the step count for simple-attack follow moves; with
    /// a base of 40 the arm takes 10 steps.
    /// </summary>
    private float simpleFollowStepsMulti = 0.25f;

    /// <summary>
    /// Length of the pushback phase in fixed steps; FixedUpdate counts parryPushbackFrames from 1
    /// up to this value, then asks EnemyGeneralBehaviour to stop the parry.
    /// </summary>
    private int parryPushbackMaxFrames = 20;

    private int parryPushbackFrames;

    /// <summary>
    /// Multiplies the pushback length for the return move: 20 * 4 - 1 = 79 steps, so that move
    /// spans about four times the pushback phase.
    /// </summary>
    private int parryPushbackWeakness = 4;

    /// <summary>
    /// When set, StartParryPushback also calls TakeParryDmg on EnemyGeneralBehaviour.
    /// </summary>
    public bool takeParryDmg;

    /// <summary>
    /// Direction fed to the Animators as parryX and parryY; GetSimpleParryAnim writes a unit-axis
    /// vector, or (1, 1) in one case, and leaves it unchanged when it returns an empty name.
    /// </summary>
    private Vector2 currentParryPos;

    public GameObject simpleBlockCollider;

    /// <summary>
    /// Which arm the current swing uses; takeParry picks its Animator and arm set from it, and
    /// runAnimationGraphed clears it when a swing finishes.
    /// </summary>
    private bool swingingLeft;

    /// <summary>
    /// Curve sampled at i / (n + 1) for keyframe i of n to scale each leg's step count in
    /// runAnimationGraphed; it is used for every graphed swing, zombie right swings included.
    /// </summary>
    public AnimationCurve leftSwingGraph;

    /// <summary>
    /// Pivot re-aimed by AdjustRightArmPointing and returned to identity local rotation by the
    /// reset methods.
    /// </summary>
    public Transform rightArmBaseBase;

    /// <summary>
    /// Global settings read by name: simpleAttacks picks the parry mode, slowMo and slowMoMulti
    /// stretch swings, orcLeftSwingRate and orcLeftSwingMulti shape left swings.
    /// </summary>
    private Component globalGameControls;

    public Animator animatSprite;

    /// <summary>
    /// Mouse position written at the end of each fixed step.
    /// </summary>
    private Vector2 previousMousePosition;

    /// <summary>
    /// Set to -1 when a parry starts; otherwise the simpleSwingType last read during a
    /// simple-attack parry step.
    /// </summary>
    private int previousSimpleSwingType = -1;

    /// <summary>
    /// Writes local Euler angles straight to the four primary-arm bones; SetAngles2 does the same
    /// for the second set. Values above 360 or below 0 become the same rotations once Unity
    /// converts them.
    /// </summary>
    public virtual void SetAngles(ArmAngles rotations)
    {
        upperArmStructure.transform.localEulerAngles = rotations.upperArm;
        forearmStructure.transform.localEulerAngles = rotations.forearm;
        handStructure.transform.localEulerAngles = rotations.hand;
        weaponStructure.transform.localEulerAngles = rotations.weapon;
    }

    public virtual void SetAngles2(ArmAngles rotations)
    {
        upperArmStructure2.transform.localEulerAngles = rotations.upperArm;
        forearmStructure2.transform.localEulerAngles = rotations.forearm;
        handStructure2.transform.localEulerAngles = rotations.hand;
        weaponStructure2.transform.localEulerAngles = rotations.weapon;
    }

    /// <summary>
    /// Reads the current bone rotations; Unity reports local Euler angles in 0..360, which is why
    /// moves diff them against targets through Differences instead of subtracting raw values.
    /// </summary>
    public virtual ArmAngles GetAngles()
    {
        ArmAngles armAngle = new ArmAngles();
        armAngle.upperArm = upperArmStructure.transform.localEulerAngles;
        armAngle.forearm = forearmStructure.transform.localEulerAngles;
        armAngle.hand = handStructure.transform.localEulerAngles;
        armAngle.weapon = weaponStructure.transform.localEulerAngles;
        return armAngle;
    }

    public virtual ArmAngles GetAngles2()
    {
        ArmAngles armAngle = new ArmAngles();
        armAngle.upperArm = upperArmStructure2.transform.localEulerAngles;
        armAngle.forearm = forearmStructure2.transform.localEulerAngles;
        armAngle.hand = handStructure2.transform.localEulerAngles;
        armAngle.weapon = weaponStructure2.transform.localEulerAngles;
        return armAngle;
    }

    /// <summary>
    /// Shifts each negative component up by one turn so targets match the 0..360 range GetAngles
    /// returns: -30 becomes 330, 45 stays 45. Only one turn is added, so -400 becomes -40.
    /// </summary>
    public virtual ArmAngles MakeRightAngles(ArmAngles angles)
    {
        ArmAngles armAngle = new ArmAngles();
        if (angles.upperArm.x >= 0)
        {
            armAngle.upperArm.x = angles.upperArm.x;
        }
        else
        {
            armAngle.upperArm.x = 360 + angles.upperArm.x;
        }
        if (angles.upperArm.y >= 0)
        {
            armAngle.upperArm.y = angles.upperArm.y;
        }
        else
        {
            armAngle.upperArm.y = 360 + angles.upperArm.y;
        }
        if (angles.upperArm.z >= 0)
        {
            armAngle.upperArm.z = angles.upperArm.z;
        }
        else
        {
            armAngle.upperArm.z = 360 + angles.upperArm.z;
        }
        if (angles.forearm.x >= 0)
        {
            armAngle.forearm.x = angles.forearm.x;
        }
        else
        {
            armAngle.forearm.x = 360 + angles.forearm.x;
        }
        if (angles.forearm.y >= 0)
        {
            armAngle.forearm.y = angles.forearm.y;
        }
        else
        {
            armAngle.forearm.y = 360 + angles.forearm.y;
        }
        if (angles.forearm.z >= 0)
        {
            armAngle.forearm.z = angles.forearm.z;
        }
        else
        {
            armAngle.forearm.z = 360 + angles.forearm.z;
        }
        if (angles.hand.x >= 0)
        {
            armAngle.hand.x = angles.hand.x;
        }
        else
        {
            armAngle.hand.x = 360 + angles.hand.x;
        }
        if (angles.hand.y >= 0)
        {
            armAngle.hand.y = angles.hand.y;
        }
        else
        {
            armAngle.hand.y = 360 + angles.hand.y;
        }
        if (angles.hand.z >= 0)
        {
            armAngle.hand.z = angles.hand.z;
        }
        else
        {
            armAngle.hand.z = 360 + angles.hand.z;
        }
        if (angles.weapon.x >= 0)
        {
            armAngle.weapon.x = angles.weapon.x;
        }
        else
        {
            armAngle.weapon.x = 360 + angles.weapon.x;
        }
        if (angles.weapon.y >= 0)
        {
            armAngle.weapon.y = angles.weapon.y;
        }
        else
        {
            armAngle.weapon.y = 360 + angles.weapon.y;
        }
        if (angles.weapon.z >= 0)
        {
            armAngle.weapon.z = angles.weapon.z;
        }
        else
        {
            armAngle.weapon.z = 360 + angles.weapon.z;
        }
        return armAngle;
    }

    /// <summary>
    /// Counterpart that pulls components above 360 down by one turn: 370 becomes 10, while exactly
    /// 360 is kept. Callers run it after MakeRightAngles to fold blended results back near 0..360.
    /// </summary>
    public virtual ArmAngles MakeRightAngles2(ArmAngles angles)
    {
        ArmAngles armAngle = new ArmAngles();
        if (angles.upperArm.x <= 360)
        {
            armAngle.upperArm.x = angles.upperArm.x;
        }
        else
        {
            armAngle.upperArm.x = angles.upperArm.x - 360;
        }
        if (angles.upperArm.y <= 360)
        {
            armAngle.upperArm.y = angles.upperArm.y;
        }
        else
        {
            armAngle.upperArm.y = angles.upperArm.y - 360;
        }
        if (angles.upperArm.z <= 360)
        {
            armAngle.upperArm.z = angles.upperArm.z;
        }
        else
        {
            armAngle.upperArm.z = angles.upperArm.z - 360;
        }
        if (angles.forearm.x <= 360)
        {
            armAngle.forearm.x = angles.forearm.x;
        }
        else
        {
            armAngle.forearm.x = angles.forearm.x - 360;
        }
        if (angles.forearm.y <= 360)
        {
            armAngle.forearm.y = angles.forearm.y;
        }
        else
        {
            armAngle.forearm.y = angles.forearm.y - 360;
        }
        if (angles.forearm.z <= 360)
        {
            armAngle.forearm.z = angles.forearm.z;
        }
        else
        {
            armAngle.forearm.z = angles.forearm.z - 360;
        }
        if (angles.hand.x <= 360)
        {
            armAngle.hand.x = angles.hand.x;
        }
        else
        {
            armAngle.hand.x = angles.hand.x - 360;
        }
        if (angles.hand.y <= 360)
        {
            armAngle.hand.y = angles.hand.y;
        }
        else
        {
            armAngle.hand.y = angles.hand.y - 360;
        }
        if (angles.hand.z <= 360)
        {
            armAngle.hand.z = angles.hand.z;
        }
        else
        {
            armAngle.hand.z = angles.hand.z - 360;
        }
        if (angles.weapon.x <= 360)
        {
            armAngle.weapon.x = angles.weapon.x;
        }
        else
        {
            armAngle.weapon.x = angles.weapon.x - 360;
        }
        if (angles.weapon.y <= 360)
        {
            armAngle.weapon.y = angles.weapon.y;
        }
        else
        {
            armAngle.weapon.y = angles.weapon.y - 360;
        }
        if (angles.weapon.z <= 360)
        {
            armAngle.weapon.z = angles.weapon.z;
        }
        else
        {
            armAngle.weapon.z = angles.weapon.z - 360;
        }
        return armAngle;
    }

    /// <summary>
    /// Scales every component by factor to weight an offset; factor 0 gives all zeros.
    /// </summary>
    public virtual ArmAngles MultiplyAngles(ArmAngles angles, float factor)
    {
        ArmAngles armAngle = new ArmAngles();
        armAngle.upperArm = angles.upperArm * factor;
        armAngle.forearm = angles.forearm * factor;
        armAngle.hand = angles.hand * factor;
        armAngle.weapon = angles.weapon * factor;
        return armAngle;
    }

    /// <summary>
    /// Returns start minus end per component, wrapped into -180..180 so moves take the short way
    /// round. Example: start 350, end 10 gives 340, above 180, which becomes -20; start 10, end 350
    /// gives -340, which becomes 20.
    /// </summary>
    public virtual ArmAngles Differences(ArmAngles startAngles, ArmAngles endAngles)
    {
        ArmAngles armAngle = new ArmAngles();
        armAngle.upperArm = startAngles.upperArm - endAngles.upperArm;
        armAngle.forearm = startAngles.forearm - endAngles.forearm;
        armAngle.hand = startAngles.hand - endAngles.hand;
        armAngle.weapon = startAngles.weapon - endAngles.weapon;
        if (armAngle.upperArm.x > 180)
        {
            // Above 180: one turn is subtracted, so 340 becomes -20.
            armAngle.upperArm.x = -(360f - armAngle.upperArm.x);
        }
        else if (armAngle.upperArm.x < -180)
        {
            // Below -180: for negative x, -(-360 + |x|) equals x + 360, so -340 becomes 20.
            armAngle.upperArm.x = -(-360f + Mathf.Abs(armAngle.upperArm.x));
        }
        if (armAngle.upperArm.y > 180)
        {
            armAngle.upperArm.y = -(360f - armAngle.upperArm.y);
        }
        else if (armAngle.upperArm.y < -180)
        {
            armAngle.upperArm.y = -(-360f + Mathf.Abs(armAngle.upperArm.y));
        }
        if (armAngle.upperArm.z > 180)
        {
            armAngle.upperArm.z = -(360f - armAngle.upperArm.z);
        }
        else if (armAngle.upperArm.z < -180)
        {
            armAngle.upperArm.z = -(-360f + Mathf.Abs(armAngle.upperArm.z));
        }
        if (armAngle.forearm.x > 180)
        {
            armAngle.forearm.x = -(360f - armAngle.forearm.x);
        }
        else if (armAngle.forearm.x < -180)
        {
            armAngle.forearm.x = -(-360f + Mathf.Abs(armAngle.forearm.x));
        }
        if (armAngle.forearm.y > 180)
        {
            armAngle.forearm.y = -(360f - armAngle.forearm.y);
        }
        else if (armAngle.forearm.y < -180)
        {
            armAngle.forearm.y = -(-360f + Mathf.Abs(armAngle.forearm.y));
        }
        if (armAngle.forearm.z > 180)
        {
            armAngle.forearm.z = -(360f - armAngle.forearm.z);
        }
        else if (armAngle.forearm.z < -180)
        {
            armAngle.forearm.z = -(-360f + Mathf.Abs(armAngle.forearm.z));
        }
        if (armAngle.hand.x > 180)
        {
            armAngle.hand.x = -(360f - armAngle.hand.x);
        }
        else if (armAngle.hand.x < -180)
        {
            armAngle.hand.x = -(-360f + Mathf.Abs(armAngle.hand.x));
        }
        if (armAngle.hand.y > 180)
        {
            armAngle.hand.y = -(360f - armAngle.hand.y);
        }
        else if (armAngle.hand.y < -180)
        {
            armAngle.hand.y = -(-360f + Mathf.Abs(armAngle.hand.y));
        }
        if (armAngle.hand.z > 180)
        {
            armAngle.hand.z = -(360f - armAngle.hand.z);
        }
        else if (armAngle.hand.z < -180)
        {
            armAngle.hand.z = -(-360f + Mathf.Abs(armAngle.hand.z));
        }
        if (armAngle.weapon.x > 180)
        {
            armAngle.weapon.x = -(360f - armAngle.weapon.x);
        }
        else if (armAngle.weapon.x < -180)
        {
            armAngle.weapon.x = -(-360f + Mathf.Abs(armAngle.weapon.x));
        }
        if (armAngle.weapon.y > 180)
        {
            armAngle.weapon.y = -(360f - armAngle.weapon.y);
        }
        else if (armAngle.weapon.y < -180)
        {
            armAngle.weapon.y = -(-360f + Mathf.Abs(armAngle.weapon.y));
        }
        if (armAngle.weapon.z > 180)
        {
            armAngle.weapon.z = -(360f - armAngle.weapon.z);
        }
        else if (armAngle.weapon.z < -180)
        {
            armAngle.weapon.z = -(-360f + Mathf.Abs(armAngle.weapon.z));
        }
        return armAngle;
    }

    /// <summary>
    /// Clears the shared flag so any running MoveTo or MoveTo2 stops at its next step, leaving the
    /// arm where it is.
    /// </summary>
    public virtual void StopMoveTo()
    {
        moveToRunning = false;
    }

    /// <summary>
    /// Coroutine that eases the primary arm linearly from its current pose to angles over speed
    /// steps, one per fixed update; speed is a step count, not a rate, and must be positive. Step i
    /// sets start - (diff / speed) * i, so at i = speed the pose is start - diff, the target.
    /// Example: start 350, target 10, speed 10 gives diff -20, so 350, 352, ... 370, the same
    /// rotation as 10.
    /// </summary>
    public virtual IEnumerator MoveTo(ArmAngles angles, float speed)
    {
        ArmAngles startAngles = GetAngles();
        ArmAngles differences = new ArmAngles();
        ArmAngles endAngles = new ArmAngles();
        // Target normalized to 0..360 to match GetAngles before diffing.
        endAngles = MakeRightAngles(angles);
        differences = Differences(startAngles, endAngles);
        ArmAngles speeds = new ArmAngles();
        ArmAngles signs = new ArmAngles();
        signs.upperArm = new Vector3(Mathf.Sign(angles.upperArm.x), Mathf.Sign(angles.upperArm.y), Mathf.Sign(angles.upperArm.z));
        signs.forearm = new Vector3(Mathf.Sign(angles.forearm.x), Mathf.Sign(angles.forearm.y), Mathf.Sign(angles.forearm.z));
        signs.hand = new Vector3(Mathf.Sign(angles.hand.x), Mathf.Sign(angles.hand.y), Mathf.Sign(angles.hand.z));
        signs.weapon = new Vector3(Mathf.Sign(angles.weapon.x), Mathf.Sign(angles.weapon.y), Mathf.Sign(angles.weapon.z));
        // Per-step change. The loop runs i = 0 through floor(speed), speed + 1 fixed updates; with
        // a fractional speed such as 12.5 the last step is i = 12 and the arm stops at 12/12.5 of
        // the way.
        speeds.upperArm = differences.upperArm / speed;
        speeds.forearm = differences.forearm / speed;
        speeds.hand = differences.hand / speed;
        speeds.weapon = differences.weapon / speed;
        ArmAngles stepAngles = new ArmAngles();
        moveToRunning = true;
        for (int i = 0; i <= speed; i++)
        {
            // Checked before each step, so StopMoveTo or any other MoveTo or MoveTo2 that finishes
            // ends this loop early.
            if (!moveToRunning)
            {
                break;
            }
            stepAngles.upperArm = startAngles.upperArm - speeds.upperArm * i;
            stepAngles.forearm = startAngles.forearm - speeds.forearm * i;
            stepAngles.hand = startAngles.hand - speeds.hand * i;
            stepAngles.weapon = startAngles.weapon - speeds.weapon * i;
            SetAngles(stepAngles);
            // Paces the motion by physics steps, matching the step counts callers derive from
            // Time.fixedDeltaTime.
            yield return new WaitForFixedUpdate();
        }
        // Cleared on completion, which also makes any other MoveTo loop still running stop at its
        // next step.
        moveToRunning = false;
    }

    /// <summary>
    /// Same stepping as MoveTo but reads and writes the second arm set; it shares moveToRunning
    /// with MoveTo.
    /// </summary>
    public virtual IEnumerator MoveTo2(ArmAngles angles, float speed)
    {
        ArmAngles startAngles = GetAngles2();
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
        speeds.upperArm = differences.upperArm / speed;
        speeds.forearm = differences.forearm / speed;
        speeds.hand = differences.hand / speed;
        speeds.weapon = differences.weapon / speed;
        ArmAngles stepAngles = new ArmAngles();
        moveToRunning = true;
        for (int i = 0; i <= speed; i++)
        {
            if (!moveToRunning)
            {
                break;
            }
            stepAngles.upperArm = startAngles.upperArm - speeds.upperArm * i;
            stepAngles.forearm = startAngles.forearm - speeds.forearm * i;
            stepAngles.hand = startAngles.hand - speeds.hand * i;
            stepAngles.weapon = startAngles.weapon - speeds.weapon * i;
            SetAngles2(stepAngles);
            yield return new WaitForFixedUpdate();
        }
        moveToRunning = false;
    }

    /// <summary>
    /// Random.Range with integer bounds excludes the upper one, so randomizedNumber is 1, 2 or 3;
    /// the float overload includes both ends, so randomizedAmount lies in 0..1.
    /// </summary>
    public virtual void SetRandomizedAmount()
    {
        randomizedAmount = UnityEngine.Random.Range(0f, 1f);
        randomizedNumber = UnityEngine.Random.Range(1, 4);
    }

    /// <summary>
    /// Builds a fresh right-swing keyframe array by picking one adjacent pair of authored arrays
    /// and linearly blending them entry by entry with randomizedAmount.
    /// </summary>
    public virtual void SetRandomizedAnimationRight()
    {
        SetRandomizedAmount();
        // Replaced by references to the authored arrays in each switch case, since
        // randomizedNumber is always 1..3 here.
        ArmAngles[] differences1 = new ArmAngles[Extensions.get_length(animationRight1)];
        ArmAngles[] differences2 = new ArmAngles[Extensions.get_length(animationRight1)];
        int code = randomizedNumber;
        switch (code)
        {
            case 1:
                differences1 = animationRight1;
                differences2 = animationRight2;
                break;
            case 2:
                differences1 = animationRight2;
                differences2 = animationRight3;
                break;
            case 3:
                differences1 = animationRight3;
                differences2 = animationRight4;
                break;
        }
        ArmAngles[] differences = new ArmAngles[Extensions.get_length(animationRight1)];
        for (int i = 0; i < Extensions.get_length(animationRight1); i++)
        {
            differences[i] = new ArmAngles();
            // a - (a - b) * t per component, with the offset first wrapped into -180..180, equals
            // a + (b - a) * t. Example: a = 10, b = 30, t = 0.25 gives offset -20, scaled to -5,
            // result 15.
            differences[i] = Differences(differences1[i], differences2[i]);
            differences[i] = MultiplyAngles(differences[i], randomizedAmount);
            differences[i].upperArm = differences1[i].upperArm - differences[i].upperArm;
            differences[i].forearm = differences1[i].forearm - differences[i].forearm;
            differences[i].hand = differences1[i].hand - differences[i].hand;
            differences[i].weapon = differences1[i].weapon - differences[i].weapon;
            // Folds the blend back to roughly 0..360 before it is stored.
            differences[i] = MakeRightAngles(differences[i]);
            differences[i] = MakeRightAngles2(differences[i]);
        }
        randomizedAnimation = new ArmAngles[Extensions.get_length(animationRight1)];
        for (int j = 0; j < Extensions.get_length(animationRight1); j++)
        {
            randomizedAnimation[j] = new ArmAngles();
        }
        randomizedAnimation = differences;
    }

    /// <summary>
    /// Same as SetRandomizedAmount, but randomizedNumber is only 1 or 2.
    /// </summary>
    public virtual void SetRandomizedAmountB()
    {
        randomizedAmount = UnityEngine.Random.Range(0f, 1f);
        randomizedNumber = UnityEngine.Random.Range(1, 3);
    }

    /// <summary>
    /// Left-hand counterpart of SetRandomizedAnimationRight over animationLeft1..4; it draws with
    /// SetRandomizedAmount, so all three pairs can be chosen.
    /// </summary>
    public virtual void SetRandomizedAnimationLeft()
    {
        SetRandomizedAmount();
        ArmAngles[] differences1 = new ArmAngles[Extensions.get_length(animationLeft1)];
        ArmAngles[] differences2 = new ArmAngles[Extensions.get_length(animationLeft1)];
        int code = randomizedNumber;
        switch (code)
        {
            case 1:
                differences1 = animationLeft1;
                differences2 = animationLeft2;
                break;
            case 2:
                differences1 = animationLeft2;
                differences2 = animationLeft3;
                break;
            case 3:
                differences1 = animationLeft3;
                differences2 = animationLeft4;
                break;
        }
        ArmAngles[] differences = new ArmAngles[Extensions.get_length(animationLeft1)];
        for (int i = 0; i < Extensions.get_length(animationLeft1); i++)
        {
            differences[i] = new ArmAngles();
            differences[i] = Differences(differences1[i], differences2[i]);
            differences[i] = MultiplyAngles(differences[i], randomizedAmount);
            differences[i].upperArm = differences1[i].upperArm - differences[i].upperArm;
            differences[i].forearm = differences1[i].forearm - differences[i].forearm;
            differences[i].hand = differences1[i].hand - differences[i].hand;
            differences[i].weapon = differences1[i].weapon - differences[i].weapon;
            differences[i] = MakeRightAngles(differences[i]);
            differences[i] = MakeRightAngles2(differences[i]);
        }
        randomizedAnimation = new ArmAngles[Extensions.get_length(animationLeft1)];
        for (int j = 0; j < Extensions.get_length(animationLeft1); j++)
        {
            randomizedAnimation[j] = new ArmAngles();
        }
        randomizedAnimation = differences;
    }

    /// <summary>
    /// Turns the mouse position into eight blend weights, one per screen anchor: top middle, the
    /// corners and the edge midpoints. Each weight is 1 at its anchor and falls linearly with
    /// distance, divided by half the screen width for edge anchors and half the diagonal for
    /// corners. Example on 1920x1080 with the mouse at (960, 1080): amountTop = 1, middleMax ≈
    /// 1101, amountTopRight = (1 - 960/1101) * 0.8 ≈ 0.10, amountTopLeft ≈ 0.13, amountLeft clamps
    /// to 0. The weights need not sum to 1.
    /// </summary>
    public virtual void SetAmountsAll()
    {
        Vector2 mousePosition = Input.mousePosition;
        // Screen.width / 2 and Screen.height / 2 are integer divisions, so odd sizes round down by
        // half a pixel.
        float mouseDistToMid = Vector2.Distance(mousePosition, new Vector2(Screen.width / 2, Screen.height));
        float mouseDistToTopRight = Vector2.Distance(mousePosition, new Vector2(Screen.width, Screen.height));
        float mouseDistToRight = Vector2.Distance(mousePosition, new Vector2(Screen.width, Screen.height / 2));
        float mouseDistToBottomRight = Vector2.Distance(mousePosition, new Vector2(Screen.width, 0));
        float mouseDistToBottom = Vector2.Distance(mousePosition, new Vector2(Screen.width / 2, 0));
        float mouseDistToBottomLeft = Vector2.Distance(mousePosition, new Vector2(0, 0));
        float mouseDistToLeft = Vector2.Distance(mousePosition, new Vector2(0, Screen.height / 2));
        float mouseDistToTopLeft = Vector2.Distance(mousePosition, new Vector2(0, Screen.height));
        // Half the screen diagonal; passing (height, width) gives the same length as (width,
        // height).
        float middleMax = Vector2.Distance(Vector2.zero, new Vector2(Screen.height, Screen.width)) / 2;
        amountTop = 1 - mouseDistToMid / (Screen.width / 2);
        amountTopRight = 1 - mouseDistToTopRight / middleMax;
        amountRight = 1 - mouseDistToRight / (Screen.width / 2);
        amountBottomRight = 1 - mouseDistToBottomRight / middleMax;
        amountBottom = 1 - mouseDistToBottom / (Screen.width / 2);
        amountBottomLeft = 1 - mouseDistToBottomLeft / middleMax;
        amountLeft = 1 - mouseDistToLeft / (Screen.width / 2);
        amountTopLeft = 1 - mouseDistToTopLeft / middleMax;
        // Offsets and scales that narrow some zones: left only counts within 30% of its full
        // weight and right within 10%, while bottom and the two right corners are damped. With the
        // mouse on the right edge midpoint, amountRight = 1 - 0.9 = 0.1.
        amountLeft -= 0.7f;
        amountRight -= 0.9f;
        amountBottom *= 0.7f;
        amountTopRight *= 0.8f;
        amountBottomRight *= 0.7f;
        // Negative weights clamp to 0, so anchors farther away than their divisor add nothing
        // instead of pushing the pose the other way.
        if (amountTop < 0)
        {
            amountTop = 0;
        }
        if (amountTopRight < 0)
        {
            amountTopRight = 0;
        }
        if (amountRight < 0)
        {
            amountRight = 0;
        }
        if (amountBottomRight < 0)
        {
            amountBottomRight = 0;
        }
        if (amountBottom < 0)
        {
            amountBottom = 0;
        }
        if (amountBottomLeft < 0)
        {
            amountBottomLeft = 0;
        }
        if (amountLeft < 0)
        {
            amountLeft = 0;
        }
        if (amountTopLeft < 0)
        {
            amountTopLeft = 0;
        }
    }

    /// <summary>
    /// Same weighting as SetAmountsAll, but for a given viewport point scaled to pixels: (0.5, 0.8)
    /// on 1920x1080 becomes (960, 864).
    /// </summary>
    public virtual void SetAmountsByViewportPosition(Vector2 position)
    {
        Vector2 mousePosition = new Vector2(position.x * Screen.width, position.y * Screen.height);
        float mouseDistToMid = Vector2.Distance(mousePosition, new Vector2(Screen.width / 2, Screen.height));
        float mouseDistToTopRight = Vector2.Distance(mousePosition, new Vector2(Screen.width, Screen.height));
        float mouseDistToRight = Vector2.Distance(mousePosition, new Vector2(Screen.width, Screen.height / 2));
        float mouseDistToBottomRight = Vector2.Distance(mousePosition, new Vector2(Screen.width, 0));
        float mouseDistToBottom = Vector2.Distance(mousePosition, new Vector2(Screen.width / 2, 0));
        float mouseDistToBottomLeft = Vector2.Distance(mousePosition, new Vector2(0, 0));
        float mouseDistToLeft = Vector2.Distance(mousePosition, new Vector2(0, Screen.height / 2));
        float mouseDistToTopLeft = Vector2.Distance(mousePosition, new Vector2(0, Screen.height));
        float middleMax = Vector2.Distance(Vector2.zero, new Vector2(Screen.height, Screen.width)) / 2;
        amountTop = 1 - mouseDistToMid / (Screen.width / 2);
        amountTopRight = 1 - mouseDistToTopRight / middleMax;
        amountRight = 1 - mouseDistToRight / (Screen.width / 2);
        amountBottomRight = 1 - mouseDistToBottomRight / middleMax;
        amountBottom = 1 - mouseDistToBottom / (Screen.width / 2);
        amountBottomLeft = 1 - mouseDistToBottomLeft / middleMax;
        amountLeft = 1 - mouseDistToLeft / (Screen.width / 2);
        amountTopLeft = 1 - mouseDistToTopLeft / middleMax;
        amountLeft -= 0.7f;
        amountRight -= 0.9f;
        amountBottom *= 0.7f;
        amountTopRight *= 0.8f;
        amountBottomRight *= 0.7f;
        if (amountTop < 0)
        {
            amountTop = 0;
        }
        if (amountTopRight < 0)
        {
            amountTopRight = 0;
        }
        if (amountRight < 0)
        {
            amountRight = 0;
        }
        if (amountBottomRight < 0)
        {
            amountBottomRight = 0;
        }
        if (amountBottom < 0)
        {
            amountBottom = 0;
        }
        if (amountBottomLeft < 0)
        {
            amountBottomLeft = 0;
        }
        if (amountLeft < 0)
        {
            amountLeft = 0;
        }
        if (amountTopLeft < 0)
        {
            amountTopLeft = 0;
        }
    }

    /// <summary>
    /// Blends the parry poses for the current mouse position. Each edge offset is middle - edge
    /// (wrapped), scaled by its weight and summed; subtracting the sum from the middle gives middle
    /// + Σ w·(edge - middle). With one weight at 1 and the rest 0 the result is exactly that edge
    /// pose; with all weights 0 it is anglesOrcParryMiddle.
    /// </summary>
    public virtual ArmAngles FindMousedAngles()
    {
        SetAmountsAll();
        ArmAngles differenceTop = Differences(anglesOrcParryMiddle, anglesOrcParryTop);
        ArmAngles differenceTopRight = Differences(anglesOrcParryMiddle, anglesOrcParryTopRight);
        ArmAngles differenceRight = Differences(anglesOrcParryMiddle, anglesOrcParryRight);
        ArmAngles differenceBottomRight = Differences(anglesOrcParryMiddle, anglesOrcParryBottomRight);
        ArmAngles differenceBottom = Differences(anglesOrcParryMiddle, anglesOrcParryBottom);
        ArmAngles differenceBottomLeft = Differences(anglesOrcParryMiddle, anglesOrcParryBottomLeft);
        ArmAngles differenceLeft = Differences(anglesOrcParryMiddle, anglesOrcParryLeft);
        ArmAngles differenceTopLeft = Differences(anglesOrcParryMiddle, anglesOrcParryTopLeft);
        differenceTop = MultiplyAngles(differenceTop, amountTop);
        differenceTopRight = MultiplyAngles(differenceTopRight, amountTopRight);
        differenceRight = MultiplyAngles(differenceRight, amountRight);
        differenceBottomRight = MultiplyAngles(differenceBottomRight, amountBottomRight);
        differenceBottom = MultiplyAngles(differenceBottom, amountBottom);
        differenceBottomLeft = MultiplyAngles(differenceBottomLeft, amountBottomLeft);
        differenceLeft = MultiplyAngles(differenceLeft, amountLeft);
        differenceTopLeft = MultiplyAngles(differenceTopLeft, amountTopLeft);
        ArmAngles prototypeTotal = new ArmAngles();
        prototypeTotal.upperArm = differenceTop.upperArm + differenceTopRight.upperArm + differenceRight.upperArm + differenceBottomRight.upperArm + differenceBottom.upperArm + differenceBottomLeft.upperArm + differenceLeft.upperArm + differenceTopLeft.upperArm;
        prototypeTotal.forearm = differenceTop.forearm + differenceTopRight.forearm + differenceRight.forearm + differenceBottomRight.forearm + differenceBottom.forearm + differenceBottomLeft.forearm + differenceLeft.forearm + differenceTopLeft.forearm;
        prototypeTotal.hand = differenceTop.hand + differenceTopRight.hand + differenceRight.hand + differenceBottomRight.hand + differenceBottom.hand + differenceBottomLeft.hand + differenceLeft.hand + differenceTopLeft.hand;
        prototypeTotal.weapon = differenceTop.weapon + differenceTopRight.weapon + differenceRight.weapon + differenceBottomRight.weapon + differenceBottom.weapon + differenceBottomLeft.weapon + differenceLeft.weapon + differenceTopLeft.weapon;
        ArmAngles mousedAngle = new ArmAngles();
        mousedAngle.upperArm = anglesOrcParryMiddle.upperArm - prototypeTotal.upperArm;
        mousedAngle.forearm = anglesOrcParryMiddle.forearm - prototypeTotal.forearm;
        mousedAngle.hand = anglesOrcParryMiddle.hand - prototypeTotal.hand;
        mousedAngle.weapon = anglesOrcParryMiddle.weapon - prototypeTotal.weapon;
        // Weights can sum above 1 and push components out of range, so both normalizers run.
        mousedAngle = MakeRightAngles(mousedAngle);
        mousedAngle = MakeRightAngles2(mousedAngle);
        return mousedAngle;
    }

    /// <summary>
    /// Chooses the parry aim for simple stage 0 by the weapon index from GetWTIndex: 0 and 3 give
    /// the plain A point, 1 the axe point, 2 the mace point, any other value (0, 0).
    /// </summary>
    public virtual Vector2 GetSSParryPosA()
    {
        object weaponIndex = UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "armMove"), "GetWTIndex", new object[0], typeof(MonoBehaviour));
        Vector2 value = default(Vector2);
        return !RuntimeServices.EqualityOperator(weaponIndex, 0) ? !RuntimeServices.EqualityOperator(weaponIndex, 1) ? !RuntimeServices.EqualityOperator(weaponIndex, 2) ? !RuntimeServices.EqualityOperator(weaponIndex, 3) ? value : simpleSwingAParryPos : simpleSwingAMaceParryPos : simpleSwingAAxeParryPos : simpleSwingAParryPos;
    }

    /// <summary>
    /// Same mapping for stage 1 using the B points.
    /// </summary>
    public virtual Vector2 GetSSParryPosB()
    {
        object weaponIndex = UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "armMove"), "GetWTIndex", new object[0], typeof(MonoBehaviour));
        Vector2 value = default(Vector2);
        return !RuntimeServices.EqualityOperator(weaponIndex, 0) ? !RuntimeServices.EqualityOperator(weaponIndex, 1) ? !RuntimeServices.EqualityOperator(weaponIndex, 2) ? !RuntimeServices.EqualityOperator(weaponIndex, 3) ? value : simpleSwingBParryPos : simpleSwingBMaceParryPos : simpleSwingBAxeParryPos : simpleSwingBParryPos;
    }

    /// <summary>
    /// Stage 2 only has aim points for index 1 (axe) and 2 (mace); other indices give (0, 0).
    /// </summary>
    public virtual Vector2 GetSSParryPosC()
    {
        Vector2 value = default(Vector2);
        object weaponIndex = UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "armMove"), "GetWTIndex", new object[0], typeof(MonoBehaviour));
        Vector2 result;
        if (RuntimeServices.EqualityOperator(weaponIndex, 1))
        {
            result = simpleSwingCAxeParryPos;
        }
        else if (RuntimeServices.EqualityOperator(weaponIndex, 2))
        {
            result = simpleSwingCMaceParryPos;
        }
        else
        {
            result = value;
        }
        return result;
    }

    /// <summary>
    /// Stage 3 only has the axe point for index 1; other indices give (0, 0).
    /// </summary>
    public virtual Vector2 GetSSParryPosD()
    {
        Vector2 value = default(Vector2);
        object weaponIndex = UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "armMove"), "GetWTIndex", new object[0], typeof(MonoBehaviour));
        Vector2 result;
        if (RuntimeServices.EqualityOperator(weaponIndex, 1))
        {
            result = simpleSwingDAxeParryPos;
        }
        else
        {
            result = value;
        }
        return result;
    }

    /// <summary>
    /// Stage 200 mapping with the M points: 0 and 3 plain, 1 axe, 2 mace.
    /// </summary>
    public virtual Vector2 GetSSParryPosM()
    {
        object weaponIndex = UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "armMove"), "GetWTIndex", new object[0], typeof(MonoBehaviour));
        Vector2 value = default(Vector2);
        return !RuntimeServices.EqualityOperator(weaponIndex, 0) ? !RuntimeServices.EqualityOperator(weaponIndex, 1) ? !RuntimeServices.EqualityOperator(weaponIndex, 2) ? !RuntimeServices.EqualityOperator(weaponIndex, 3) ? value : simpleSwingMParryPos : simpleSwingMMaceParryPos : simpleSwingMAxeParryPos : simpleSwingMParryPos;
    }

    /// <summary>
    /// Like FindMousedAngles, but the weights come from a fixed viewport point chosen by
    /// attackType, the armMove ssstage value: 0..3 through the weapon-aware getters, 200..202 and
    /// 300 from fixed fields. Any other stage leaves parryPos at (0, 0), the bottom-left corner,
    /// which gives the bottom-left pose a weight of 1.
    /// </summary>
    public virtual ArmAngles FindSimpleAngles(int attackType)
    {
        Vector2 parryPos = default(Vector2);
        int code = attackType;
        switch (code)
        {
            case 0:
                parryPos = GetSSParryPosA();
                break;
            case 1:
                parryPos = GetSSParryPosB();
                break;
            case 2:
                parryPos = GetSSParryPosC();
                break;
            case 3:
                parryPos = GetSSParryPosD();
                break;
            case 200:
                parryPos = GetSSParryPosM();
                break;
            case 201:
                parryPos = simpleSwingMRightParryPos;
                break;
            case 202:
                parryPos = simpleSwingMLeftParryPos;
                break;
            case 300:
                parryPos = simpleHeavyParryPos;
                break;
        }
        SetAmountsByViewportPosition(parryPos);
        ArmAngles differenceTop = Differences(anglesOrcParryMiddle, anglesOrcParryTop);
        ArmAngles differenceTopRight = Differences(anglesOrcParryMiddle, anglesOrcParryTopRight);
        ArmAngles differenceRight = Differences(anglesOrcParryMiddle, anglesOrcParryRight);
        ArmAngles differenceBottomRight = Differences(anglesOrcParryMiddle, anglesOrcParryBottomRight);
        ArmAngles differenceBottom = Differences(anglesOrcParryMiddle, anglesOrcParryBottom);
        ArmAngles differenceBottomLeft = Differences(anglesOrcParryMiddle, anglesOrcParryBottomLeft);
        ArmAngles differenceLeft = Differences(anglesOrcParryMiddle, anglesOrcParryLeft);
        ArmAngles differenceTopLeft = Differences(anglesOrcParryMiddle, anglesOrcParryTopLeft);
        differenceTop = MultiplyAngles(differenceTop, amountTop);
        differenceTopRight = MultiplyAngles(differenceTopRight, amountTopRight);
        differenceRight = MultiplyAngles(differenceRight, amountRight);
        differenceBottomRight = MultiplyAngles(differenceBottomRight, amountBottomRight);
        differenceBottom = MultiplyAngles(differenceBottom, amountBottom);
        differenceBottomLeft = MultiplyAngles(differenceBottomLeft, amountBottomLeft);
        differenceLeft = MultiplyAngles(differenceLeft, amountLeft);
        differenceTopLeft = MultiplyAngles(differenceTopLeft, amountTopLeft);
        ArmAngles prototypeTotal = new ArmAngles();
        prototypeTotal.upperArm = differenceTop.upperArm + differenceTopRight.upperArm + differenceRight.upperArm + differenceBottomRight.upperArm + differenceBottom.upperArm + differenceBottomLeft.upperArm + differenceLeft.upperArm + differenceTopLeft.upperArm;
        prototypeTotal.forearm = differenceTop.forearm + differenceTopRight.forearm + differenceRight.forearm + differenceBottomRight.forearm + differenceBottom.forearm + differenceBottomLeft.forearm + differenceLeft.forearm + differenceTopLeft.forearm;
        prototypeTotal.hand = differenceTop.hand + differenceTopRight.hand + differenceRight.hand + differenceBottomRight.hand + differenceBottom.hand + differenceBottomLeft.hand + differenceLeft.hand + differenceTopLeft.hand;
        prototypeTotal.weapon = differenceTop.weapon + differenceTopRight.weapon + differenceRight.weapon + differenceBottomRight.weapon + differenceBottom.weapon + differenceBottomLeft.weapon + differenceLeft.weapon + differenceTopLeft.weapon;
        ArmAngles mousedAngle = new ArmAngles();
        mousedAngle.upperArm = anglesOrcParryMiddle.upperArm - prototypeTotal.upperArm;
        mousedAngle.forearm = anglesOrcParryMiddle.forearm - prototypeTotal.forearm;
        mousedAngle.hand = anglesOrcParryMiddle.hand - prototypeTotal.hand;
        mousedAngle.weapon = anglesOrcParryMiddle.weapon - prototypeTotal.weapon;
        mousedAngle = MakeRightAngles(mousedAngle);
        mousedAngle = MakeRightAngles2(mousedAngle);
        return mousedAngle;
    }

    /// <summary>
    /// Starts a move toward the mouse-blended parry pose only when no MoveTo is running and
    /// armMove.targeting is true; as FixedUpdate calls this every step, the arm retargets once per
    /// finished move, taking instance.blockReaction steps.
    /// </summary>
    public virtual void FollowPlayerMouse()
    {
        if (!moveToRunning && RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "armMove"), "targeting")))
        {
            mousedAngles = FindMousedAngles();
            StartCoroutine(MoveTo(mousedAngles, RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "instance"), "blockReaction"))));
        }
    }

    /// <summary>
    /// Simple-attack counterpart: it also follows while armMove.swinging is true, aims from the
    /// current ssstage, and moves over baseBlockReaction * 0.25 steps.
    /// </summary>
    public virtual void FollowSimpleAttack()
    {
        if (!moveToRunning && (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "armMove"), "targeting")) || RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "armMove"), "swinging"))))
        {
            mousedAngles = FindSimpleAngles(RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "armMove"), "ssstage")));
            StartCoroutine(MoveTo(mousedAngles, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "instance"), "enemyType"), "baseBlockReaction"), simpleFollowStepsMulti))));
        }
    }

    /// <summary>
    /// Begins the pushback after a successful parry: optional parry damage, then ParryProcs at the
    /// contact point and CounterAttack on EnemyGeneralBehaviour. StopAllCoroutines cancels any
    /// swing or follow move on this component before the 79-step return to the middle parry pose;
    /// the new MoveTo sets moveToRunning again.
    /// </summary>
    public virtual void StartParryPushback(Vector3 pos)
    {
        if (takeParryDmg)
        {
            UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "TakeParryDmg", new object[0], typeof(MonoBehaviour));
        }
        parryPushback = true;
        // Counting starts at 1, so FixedUpdate reaches the limit of 20 after 19 increments.
        parryPushbackFrames = 1;
        UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "ParryProcs", new object[] { pos }, typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "CounterAttack", new object[0], typeof(MonoBehaviour));
        StopAllCoroutines();
        StartCoroutine(MoveTo(anglesOrcParryMiddle, parryPushbackMaxFrames * parryPushbackWeakness - 1));
    }

    /// <summary>
    /// Picks one of four sprite parry sets by splitting the screen along its diagonals: 1 top, 2
    /// right, 3 bottom, 4 left. In the lower half a point below both diagonals (y/h &lt; x/w and
    /// y/h &lt; 1 - x/w) is bottom, otherwise x picks the side; the upper half mirrors this for
    /// top. Example on 1920x1080: (960, 100) gives 0.09 against 0.5 and 0.5, so bottom.
    /// </summary>
    public virtual void AdjustParryAnimation()
    {
        Vector2 mousePosition = Input.mousePosition;
        int direction = 0;
        if (mousePosition.y <= Screen.height / 2)
        {
            if (mousePosition.y / Screen.height < mousePosition.x / Screen.width && mousePosition.y / Screen.height < 1 - mousePosition.x / Screen.width)
            {
                direction = 3;
            }
            else if (mousePosition.x <= Screen.width / 2)
            {
                direction = 4;
            }
            else
            {
                direction = 2;
            }
        }
        else if (mousePosition.y / Screen.height > mousePosition.x / Screen.width && mousePosition.y / Screen.height > 1 - mousePosition.x / Screen.width)
        {
            direction = 1;
        }
        else if (mousePosition.x <= Screen.width / 2)
        {
            direction = 4;
        }
        else
        {
            direction = 2;
        }
        int code = direction;
        switch (code)
        {
            case 1:
                UnityRuntimeServices.Invoke(animCharacter, "GoTo", new object[1] { 1 }, typeof(MonoBehaviour));
                UnityRuntimeServices.Invoke(animCharacter, "SwitchSet", new object[1] { "parryTop" }, typeof(MonoBehaviour));
                break;
            case 2:
                UnityRuntimeServices.Invoke(animCharacter, "GoTo", new object[1] { 1 }, typeof(MonoBehaviour));
                UnityRuntimeServices.Invoke(animCharacter, "SwitchSet", new object[1] { "parryRight" }, typeof(MonoBehaviour));
                break;
            case 3:
                UnityRuntimeServices.Invoke(animCharacter, "GoTo", new object[1] { 1 }, typeof(MonoBehaviour));
                UnityRuntimeServices.Invoke(animCharacter, "SwitchSet", new object[1] { "parryBottom" }, typeof(MonoBehaviour));
                break;
            case 4:
                UnityRuntimeServices.Invoke(animCharacter, "GoTo", new object[1] { 1 }, typeof(MonoBehaviour));
                UnityRuntimeServices.Invoke(animCharacter, "SwitchSet", new object[1] { "parryLeft" }, typeof(MonoBehaviour));
                break;
        }
    }

    /// <summary>
    /// In Animator mode GetSimpleParryAnim runs only to update currentParryPos, whose components
    /// then drive parryX and parryY on the right-arm and character Animators; otherwise its
    /// returned name switches the sprite set.
    /// </summary>
    public virtual void AdjustSimpleParry()
    {
        if (useMechanim)
        {
            GetSimpleParryAnim(RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "armMove"), "ssstage")));
            animatRight.SetFloat("parryX", currentParryPos.x);
            animatRight.SetFloat("parryY", currentParryPos.y);
            animatChar.SetFloat("parryX", currentParryPos.x);
            animatChar.SetFloat("parryY", currentParryPos.y);
        }
        else
        {
            UnityRuntimeServices.Invoke(animCharacter, "GoTo", new object[1] { 1 }, typeof(MonoBehaviour));
            UnityRuntimeServices.Invoke(animCharacter, "SwitchSet", new object[1] { GetSimpleParryAnim(RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "armMove"), "ssstage"))) }, typeof(MonoBehaviour));
        }
    }

    /// <summary>
    /// Maps an ssstage value, with the weapon index for stages 0 and 200, to a sprite parry set and
    /// sets currentParryPos to match: right (1, 0), left (-1, 0), top (0, 1), bottom (0, -1). Stage
    /// 200 with index 3 or 0 uses (1, 1) with the right set. Unmatched stages or indices return an
    /// empty name and leave currentParryPos unchanged.
    /// </summary>
    public virtual string GetSimpleParryAnim(int sSType)
    {
        int code = sSType;
        string result;
        switch (code)
        {
            case 0:
                {
                    object weaponIndex = UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "armMove"), "GetWTIndex", new object[0], typeof(MonoBehaviour));
                    // Stage 0: weapon indices 0, 2 and 3 parry to the right, index 1 to the top.
                    if (RuntimeServices.EqualityOperator(weaponIndex, 0) || RuntimeServices.EqualityOperator(weaponIndex, 3) || RuntimeServices.EqualityOperator(weaponIndex, 2))
                    {
                        currentParryPos = new Vector2(1f, 0f);
                        result = "parryRight";
                        break;
                    }
                    if (RuntimeServices.EqualityOperator(weaponIndex, 1))
                    {
                        currentParryPos = new Vector2(0f, 1f);
                        result = "parryTop";
                        break;
                    }
                    result = string.Empty;
                    break;
                }
            case 1:
                currentParryPos = new Vector2(-1f, 0f);
                result = "parryLeft";
                break;
            case 2:
                currentParryPos = new Vector2(1f, 0f);
                result = "parryRight";
                break;
            case 3:
                currentParryPos = new Vector2(-1f, 0f);
                result = "parryLeft";
                break;
            case 200:
                {
                    object weaponIndex = UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "armMove"), "GetWTIndex", new object[0], typeof(MonoBehaviour));
                    if (RuntimeServices.EqualityOperator(weaponIndex, 1) || RuntimeServices.EqualityOperator(weaponIndex, 2))
                    {
                        currentParryPos = new Vector2(1f, 0f);
                        result = "parryRight";
                        break;
                    }
                    if (RuntimeServices.EqualityOperator(weaponIndex, 3) || RuntimeServices.EqualityOperator(weaponIndex, 0))
                    {
                        currentParryPos = new Vector2(1f, 1f);
                        result = "parryRight";
                        break;
                    }
                    result = string.Empty;
                    break;
                }
            case 201:
                currentParryPos = new Vector2(1f, 0f);
                result = "parryRight";
                break;
            case 202:
                currentParryPos = new Vector2(-1f, 0f);
                result = "parryLeft";
                break;
            case 204:
                currentParryPos = new Vector2(0f, -1f);
                result = "parryBottom";
                break;
            case 300:
                currentParryPos = new Vector2(0f, 1f);
                result = "parryTop";
                break;
            default:
                result = string.Empty;
                break;
        }
        return result;
    }

    /// <summary>
    /// In simple-attack mode, stages above 202 other than 204 (such as 203, 300 or 400) refuse the
    /// parry: parrying is cleared and CancelParry is called before any collider turns on. Otherwise
    /// the block collider is enabled and, in Animator mode, StopParry triggers are reset first so a
    /// pending one cannot end the new parry. Outside simple-attack mode the simple block collider
    /// is turned off.
    /// </summary>
    public virtual void StartParry()
    {
        if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleAttacks")))
        {
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "armMove"), "ssstage"), 202)) && !RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "armMove"), "ssstage"), 204))
            {
                parrying = false;
                UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "CancelParry", new object[0], typeof(MonoBehaviour));
                return;
            }
            blockCollider.SetActive(true);
            // Forgets the last simple swing type at the start of this parry.
            previousSimpleSwingType = -1;
            if (useMechanim)
            {
                animatChar.ResetTrigger("StopParry");
                animatRight.ResetTrigger("StopParry");
                animatChar.SetTrigger("StartParry");
                animatRight.SetTrigger("StartParry");
            }
        }
        else
        {
            blockCollider.SetActive(true);
            simpleBlockCollider.SetActive(false);
        }
        parrying = true;
    }

    /// <summary>
    /// Turns off both block colliders, ends any pushback and returns the visuals to idle. Only when
    /// a parry was active does it cancel running coroutines and move the arm back to the ready pose
    /// over 10 steps, so calling it while not parrying leaves the arm and coroutines alone.
    /// </summary>
    public virtual void StopParry()
    {
        blockCollider.SetActive(false);
        simpleBlockCollider.SetActive(false);
        parryPushback = false;
        if (useMechanim)
        {
            animatChar.SetTrigger("StopParry");
            animatRight.SetTrigger("StopParry");
            animatRight.ResetTrigger("StartParry");
            animatChar.ResetTrigger("StartParry");
        }
        else
        {
            UnityRuntimeServices.Invoke(animCharacter, "SwitchSet", new object[1] { "idle" }, typeof(MonoBehaviour));
        }
        if (parrying)
        {
            parrying = false;
            StopAllCoroutines();
            StartCoroutine(MoveTo(anglesOrcReady, 10));
        }
    }

    /// <summary>
    /// Coroutine run when this enemy's swing is parried. takingParry makes the swing runners stop
    /// between keyframes and skip their return leg, leaving the arm to this routine. In Animator
    /// mode it only sets a speed and a trigger; in sprite mode it retimes the sprite set and moves
    /// the arm to blockReboundAngles and then to the ready pose, each over half of blockRecovery.
    /// </summary>
    public virtual IEnumerator takeParry(Vector3 pos, bool left)
    {
        takingHit = false;
        takingParry = true;
        float runtime = default(float);
        int fps = default(int);
        UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "PlaySoundTakeParry", new object[0], typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "TakeParryProcs", new object[2] { pos, left }, typeof(MonoBehaviour));
        if (useMechanim)
        {
            runtime = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "instance"), "blockRecovery"));
            Animator animat = null;
            // The Animator of the arm that was swinging gets the takeParry trigger, with its speed
            // set to blockRecovery directly.
            animat = ((!swingingLeft) ? animatRight : animatLeft);
            animat.speed = runtime;
            // SetSwinging(false) turns off weapon colliders and sets hitThisSwing; takingParry is
            // set again right after.
            SetSwinging(false);
            animat.SetTrigger("takeParry");
            takingParry = true;
        }
        else
        {
            bool dies = false;
            if (isZombie)
            {
                // For zombies the parry deals damage, and TakeParryDmg's boolean result decides
                // whether the rebound plays; when it reports death nothing else runs and
                // takingParry stays true.
                dies = RuntimeServices.UnboxBoolean(UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "TakeParryDmg", new object[0], typeof(MonoBehaviour)));
                if (!dies)
                {
                    UnityRuntimeServices.Invoke(animCharacter, "SetPlayOneShot", new object[2] { "takeParry", "idle" }, typeof(MonoBehaviour));
                }
            }
            else
            {
                UnityRuntimeServices.Invoke(animCharacter, "SetPlayOneShot", new object[2] { "takeParry", "idle" }, typeof(MonoBehaviour));
            }
            if (!dies)
            {
                runtime = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "instance"), "blockRecovery"));
                // Frames per second so the clip spans blockRecovery seconds: 12 frames over 0.5 s
                // gives 24 fps.
                fps = (int)Mathf.Round(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(animCharacter, "activeAnimation"), "frames"), runtime)));
                changeAnimSetFPS(fps);
                float steps = default(float);
                // Steps per leg so both legs together last blockRecovery: 0.5 / 2 / 0.02 = 12.5
                // steps, which MoveTo runs as i = 0..12.
                steps = runtime / 2 / Time.fixedDeltaTime;
                // Casting a Unity object to bool is false when it is unassigned or destroyed, so
                // enemies without a second arm set rebound with the primary arm.
                if (swingingLeft && (bool)upperArmStructure2)
                {
                    // Each leg is awaited, so the rebound completes before the move to ready
                    // begins.
                    yield return StartCoroutine(MoveTo2(blockReboundAngles, steps));
                    yield return StartCoroutine(MoveTo2(anglesOrcReady2, steps));
                }
                else
                {
                    yield return StartCoroutine(MoveTo(blockReboundAngles, steps));
                    yield return StartCoroutine(MoveTo(anglesOrcReady, steps));
                }
                takingParry = false;
            }
        }
    }

    /// <summary>
    /// Plays a keyframe swing on the primary arm: snaps to startAngles, enables weapon colliders,
    /// moves through each keyframe, disables colliders, then returns to endAngles. Time is split
    /// into n + 2 equal shares, one per keyframe and two for the return leg. Example: runtime 1 s,
    /// 8 keyframes and a 0.02 s step give 1 / 10 / 0.02 = 5 steps per keyframe and 10 for the
    /// return.
    /// </summary>
    public virtual IEnumerator runAnimation(ArmAngles startAngles, ArmAngles[] animation, ArmAngles endAngles, float runtime)
    {
        float moveTime = default(float);
        float stepTime = Time.fixedDeltaTime;
        if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "slowMo")))
        {
            // In slow motion the step time shrinks by slowMoMulti (0.02 / 2 = 0.01 for a
            // multiplier of 2), doubling the step counts so the swing spans more fixed updates.
            stepTime = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", stepTime, RuntimeServices.InvokeBinaryOperator("op_Division", 1, UnityRuntimeServices.GetProperty(globalGameControls, "slowMoMulti"))));
        }
        moveTime = runtime / (Extensions.get_length(animation) + 2) / stepTime;
        SetAngles(startAngles);
        swinging = true;
        UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "SetWeaponCollidersActive", new object[1] { true }, typeof(MonoBehaviour));
        hitThisSwing = false;
        for (int i = 0; i < Extensions.get_length(animation); i++)
        {
            // A hit interrupts the swing: the flag is consumed here and the return leg still
            // plays.
            if (takingHit)
            {
                takingHit = false;
                break;
            }
            // A parry stops the swing and also skips the return leg below; takingParry stays set
            // for takeParry.
            if (takingParry)
            {
                break;
            }
            // Each keyframe move is awaited, so keyframes run strictly in order.
            yield return StartCoroutine(MoveTo(animation[i], moveTime));
        }
        UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "SetWeaponCollidersActive", new object[1] { false }, typeof(MonoBehaviour));
        if (!takingParry)
        {
            yield return StartCoroutine(MoveTo(endAngles, moveTime * 2));
        }
        swinging = false;
    }

    /// <summary>
    /// Same flow as runAnimation, but each keyframe's step count is scaled by graph at i / (n + 1),
    /// shaping the swing's pace, and zombie left swings drive the second arm set. With 8 keyframes,
    /// keyframe 3 uses the curve at 3/9 ≈ 0.33. Unlike runAnimation it also clears swingingLeft
    /// when done.
    /// </summary>
    public virtual IEnumerator runAnimationGraphed(ArmAngles startAngles, ArmAngles[] animation, ArmAngles endAngles, float runtime, AnimationCurve graph, bool leftSwing)
    {
        float moveTime = default(float);
        float stepTime = Time.fixedDeltaTime;
        if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "slowMo")))
        {
            stepTime = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", stepTime, RuntimeServices.InvokeBinaryOperator("op_Division", 1, UnityRuntimeServices.GetProperty(globalGameControls, "slowMoMulti"))));
        }
        moveTime = runtime / (Extensions.get_length(animation) + 2) / stepTime;
        if (isZombie && leftSwing)
        {
            SetAngles2(startAngles);
        }
        else
        {
            SetAngles(startAngles);
        }
        swinging = true;
        UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "SetWeaponCollidersActive", new object[1] { true }, typeof(MonoBehaviour));
        hitThisSwing = false;
        for (int i = 0; i < Extensions.get_length(animation); i++)
        {
            if (takingHit)
            {
                takingHit = false;
                break;
            }
            if (takingParry)
            {
                break;
            }
            if (isZombie && leftSwing)
            {
                yield return StartCoroutine(MoveTo2(animation[i], moveTime * graph.Evaluate(UnityBuiltins.parseFloat(i) / (Extensions.get_length(animation) + 1))));
            }
            else
            {
                yield return StartCoroutine(MoveTo(animation[i], moveTime * graph.Evaluate(UnityBuiltins.parseFloat(i) / (Extensions.get_length(animation) + 1))));
            }
        }
        UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "SetWeaponCollidersActive", new object[1] { false }, typeof(MonoBehaviour));
        if (!takingParry)
        {
            if (isZombie && leftSwing)
            {
                yield return StartCoroutine(MoveTo2(endAngles, moveTime * 2));
            }
            else
            {
                yield return StartCoroutine(MoveTo(endAngles, moveTime * 2));
            }
        }
        swinging = false;
        swingingLeft = false;
    }

    /// <summary>
    /// Sets the new fps on the sprite's active animation and on every animation in its active set,
    /// then asks the sprite component to recompute its frame timing.
    /// </summary>
    public virtual void changeAnimSetFPS(int newFPS)
    {
        int i = 0;
        object activeAnimationObj = UnityRuntimeServices.GetProperty(animCharacter, "activeAnimation");
        RuntimeServices.SetProperty(activeAnimationObj, "fps", newFPS);
        // Writes the changed object back into animCharacter's activeAnimation, so the fps change
        // holds even if that member is a value type handed out as a copy by the late-bound read.
        UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[1] { new UnityRuntimeServices.MemberValueTypeChange(animCharacter, "activeAnimation", activeAnimationObj) });
        // The bound is reread every iteration from activeAnimationSet.animations.length.
        for (; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(animCharacter, "activeAnimationSet"), "animations"), "length"))); i++)
        {
            RuntimeServices.SetProperty(RuntimeServices.GetSlice(UnityRuntimeServices.GetProperty(animCharacter, "activeAnimationSet"), "animations", new object[] { i }), "fps", newFPS);
        }
        UnityRuntimeServices.Invoke(animCharacter, "SetAnimationFrameTime", new object[0], typeof(MonoBehaviour));
    }

    /// <summary>
    /// Starts a randomized right swing in sprite mode: fresh keyframes, the rightSwing clip, sprite
    /// fps retimed so the clip spans runtime = attackTime * GetAttackSpeedMulti, and a rebound pose
    /// taken from the keyframes. Zombies use the curve-timed runner on the primary arm.
    /// </summary>
    public virtual void RandomizedRightSwing()
    {
        if (takingHit)
        {
            takingHit = false;
        }
        SetRandomizedAnimationRight();
        UnityRuntimeServices.Invoke(animCharacter, "SetPlayOneShot", new object[2] { "rightSwing", "idle" }, typeof(MonoBehaviour));
        float runtime = default(float);
        runtime = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "instance"), "attackTime"), UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "GetAttackSpeedMulti", new object[0], typeof(MonoBehaviour))));
        int fps = default(int);
        fps = (int)Mathf.Round(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(animCharacter, "activeAnimation"), "frames"), runtime)));
        changeAnimSetFPS(fps);
        blockReboundAngles = new ArmAngles();
        // Fifth entry from the end: with 12 keyframes that is index 7. The keyframe arrays need at
        // least 5 entries.
        blockReboundAngles = randomizedAnimation[Extensions.get_length(randomizedAnimation) - 5];
        // Cleared before starting, since a takingParry left over from the previous swing would
        // stop the new runner at its first keyframe.
        takingParry = false;
        if (isZombie)
        {
            StartCoroutine_Auto(runAnimationGraphed(GetAngles(), randomizedAnimation, anglesOrcReady, runtime, leftSwingGraph, false));
        }
        else
        {
            StartCoroutine_Auto(runAnimation(GetAngles(), randomizedAnimation, anglesOrcReady, runtime));
        }
    }

    /// <summary>
    /// Left counterpart: marks swingingLeft, and zombies play the rightSwing sprite clip while
    /// animating the second arm set toward anglesOrcReady2. Non-zombies ignore the attack speed
    /// multiplier and use attackTime * orcLeftSwingMulti. Both variants run through
    /// runAnimationGraphed with leftSwing true.
    /// </summary>
    public virtual void RandomizedLeftSwing()
    {
        if (takingHit)
        {
            takingHit = false;
        }
        SetRandomizedAnimationLeft();
        swingingLeft = true;
        if (isZombie)
        {
            UnityRuntimeServices.Invoke(animCharacter, "SetPlayOneShot", new object[2] { "rightSwing", "idle" }, typeof(MonoBehaviour));
        }
        else
        {
            UnityRuntimeServices.Invoke(animCharacter, "SetPlayOneShot", new object[2] { "leftSwing", "idle" }, typeof(MonoBehaviour));
        }
        // runtime stays a boxed object until it is unboxed for the runner.
        object runtime = RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "instance"), "attackTime"), UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "GetAttackSpeedMulti", new object[0], typeof(MonoBehaviour)));
        if (!isZombie)
        {
            runtime = RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "instance"), "attackTime"), UnityRuntimeServices.GetProperty(globalGameControls, "orcLeftSwingMulti"));
        }
        int fps = default(int);
        fps = (int)Mathf.Round(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(animCharacter, "activeAnimation"), "frames"), runtime)));
        changeAnimSetFPS(fps);
        takingParry = false;
        blockReboundAngles = new ArmAngles();
        blockReboundAngles = randomizedAnimation[Extensions.get_length(randomizedAnimation) - 5];
        if (isZombie)
        {
            StartCoroutine_Auto(runAnimationGraphed(GetAngles2(), randomizedAnimation, anglesOrcReady2, RuntimeServices.UnboxSingle(runtime), leftSwingGraph, true));
        }
        else
        {
            StartCoroutine_Auto(runAnimationGraphed(GetAngles(), randomizedAnimation, anglesOrcReady, RuntimeServices.UnboxSingle(runtime), leftSwingGraph, true));
        }
    }

    public virtual void DoDodge()
    {
        animatLeft.SetTrigger("Dodge");
    }

    /// <summary>
    /// These Animator helpers fire named triggers; resetting a trigger first, as here, drops any
    /// copy left pending from an earlier call.
    /// </summary>
    public virtual void StartSpellcast()
    {
        animatLeft.ResetTrigger("StartSpellcast");
        animatLeft.ResetTrigger("goBackToIdle");
        animatLeft.SetTrigger("StartSpellcast");
    }

    public virtual void StopSpellcast()
    {
        // Acts only for enemies whose isMage is true.
        if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "isMage")))
        {
            animatLeft.ResetTrigger("StartSpellcast");
            animatLeft.SetTrigger("goBackToIdle");
        }
    }

    public virtual void MechanimStartShot()
    {
        animatRight.SetTrigger("StartShot");
    }

    public virtual void UpdateWandCharge(float amount)
    {
        animatRight.SetFloat("shotCharge", amount);
    }

    /// <summary>
    /// Turns the arm base so its forward axis points along the line from the camera through the
    /// base, directly away from the camera, with world up as the roll reference.
    /// </summary>
    public virtual void AdjustRightArmPointing()
    {
        Vector3 direction = -(Camera.main.transform.position - rightArmBaseBase.transform.position);
        rightArmBaseBase.rotation = Quaternion.LookRotation(direction, Vector3.up);
    }

    public virtual void ResetRightArmPointing()
    {
        rightArmBaseBase.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Eases the base back to identity over about 0.4 s. Each frame slerps from the already-moved
    /// rotation, so progress compounds and runs ahead of a linear blend; the final assignment snaps
    /// exactly to identity.
    /// </summary>
    public virtual IEnumerator ResetRightArmPointingGradually()
    {
        float t = 0;
        while (t < 0.4f)
        {
            rightArmBaseBase.localRotation = Quaternion.Slerp(rightArmBaseBase.localRotation, Quaternion.identity, t / 0.4f);
            yield return new WaitForEndOfFrame();
            t += Time.deltaTime;
        }
        rightArmBaseBase.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Picks the Animator for the swinging side, sets its speed and a random swingAmount in 0..1,
    /// then fires swing. A right swing also asks the left arm for an idle swing at
    /// speedMultiForIdleArm.
    /// </summary>
    public virtual void MechanimSwing(bool leftSwing, float speedMulti, float speedMultiForIdleArm)
    {
        Animator animat = null;
        swingingLeft = leftSwing;
        if (swingingLeft)
        {
            animat = animatLeft;
        }
        else
        {
            animat = animatRight;
            IdleSwingLeft(speedMultiForIdleArm);
        }
        animat.speed = speedMulti;
        animat.SetFloat("swingAmount", UnityEngine.Random.value);
        animat.SetTrigger("swing");
    }

    /// <summary>
    /// Starting a swing clears hitThisSwing and takingParry and enables weapon colliders; ending
    /// one sets hitThisSwing and disables them.
    /// </summary>
    public virtual void SetSwinging(bool state)
    {
        swinging = state;
        hitThisSwing = !state;
        if (state)
        {
            takingParry = false;
        }
        UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "SetWeaponCollidersActive", new object[1] { state }, typeof(MonoBehaviour));
    }

    /// <summary>
    /// Entering the parried state ends the swing; leaving it starts swinging again with colliders
    /// on.
    /// </summary>
    public virtual void SetTakingParry(bool state)
    {
        takingParry = state;
        SetSwinging(!state);
    }

    /// <summary>
    /// Clears a pending cancelUse on the chosen arm so it cannot cancel the new use straight away.
    /// </summary>
    public virtual void MechanimUse(bool left)
    {
        print(" OCB MECHANIM USE");
        Animator animat = null;
        animat = (left ? animatLeft : animatRight);
        animat.ResetTrigger("cancelUse");
        animat.SetTrigger("use");
    }

    public virtual void UseCue()
    {
        UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "UseObjectCue", new object[0], typeof(MonoBehaviour));
    }

    public virtual void CancelMechanimUse()
    {
        animatLeft.SetTrigger("cancelUse");
        animatRight.SetTrigger("cancelUse");
    }

    /// <summary>
    /// Drops pending triggers on both arm Animators; IdleSwing and Dodge are only cleared on the
    /// left one.
    /// </summary>
    public virtual void ResetTriggers()
    {
        animatLeft.ResetTrigger("cancelUse");
        animatRight.ResetTrigger("cancelUse");
        animatLeft.ResetTrigger("use");
        animatRight.ResetTrigger("use");
        animatLeft.ResetTrigger("swing");
        animatRight.ResetTrigger("swing");
        animatLeft.ResetTrigger("IdleSwing");
        animatLeft.ResetTrigger("Dodge");
    }

    /// <summary>
    /// Waits for the end of the frame, clears pending triggers so a queued swing or use cannot fire
    /// afterwards, then fires getSpiked on both arms.
    /// </summary>
    public virtual IEnumerator GetSpiked()
    {
        yield return new WaitForEndOfFrame();
        ResetTriggers();
        animatLeft.SetTrigger("getSpiked");
        animatRight.SetTrigger("getSpiked");
    }

    /// <summary>
    /// Also snaps the arm base back to its identity local rotation.
    /// </summary>
    public virtual void GoBackToIdle()
    {
        animatLeft.SetTrigger("goBackToIdle");
        animatRight.SetTrigger("goBackToIdle");
        ResetRightArmPointing();
    }

    public virtual void GoBackToIdleRight()
    {
        animatRight.SetTrigger("goBackToIdle");
    }

    /// <summary>
    /// This and GoRunUnarmedLeft each reset the trigger of the state being left before setting the
    /// next.
    /// </summary>
    public virtual void GoIdleUnarmedLeft()
    {
        animatLeft.ResetTrigger("goBackToIdle");
        animatLeft.SetTrigger("GoUnarmed");
    }

    public virtual void GoRunUnarmedLeft()
    {
        animatLeft.ResetTrigger("GoUnarmed");
        animatLeft.SetTrigger("Run");
    }

    /// <summary>
    /// Only for enemies that are neither mages nor armed in the left hand; triggers that could
    /// override the idle swing are cleared first.
    /// </summary>
    public virtual void IdleSwingLeft(float speedMulti)
    {
        if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "isMage")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "armedLeft")))
        {
            animatLeft.speed = speedMulti;
            animatLeft.ResetTrigger("GoUnarmed");
            animatLeft.ResetTrigger("Run");
            animatLeft.ResetTrigger("Dodge");
            animatLeft.SetTrigger("IdleSwing");
        }
    }

    /// <summary>
    /// Zombies move both arm sets at once; the two loops share moveToRunning, and with equal step
    /// counts they finish together.
    /// </summary>
    public virtual void MoveToReady(float steps)
    {
        StartCoroutine(MoveTo(anglesOrcReady, steps));
        if (isZombie)
        {
            StartCoroutine(MoveTo2(anglesOrcReady2, steps));
        }
    }

    /// <summary>
    /// Coroutine that waits 3 s, then for each of times swings once between a 2 s and a 2.5 s
    /// pause: times = 2 takes 3 + 2 × 4.5 = 12 s. In sprite mode each swing is left with
    /// probability orcLeftSwingRate (0.5 for zombies); in Animator mode it is always a left swing
    /// at speed 1.
    /// </summary>
    public virtual IEnumerator swingThisManyTimes(int times)
    {
        yield return new WaitForSeconds(3);
        for (int i = 0; i < times; i++)
        {
            yield return new WaitForSeconds(2);
            if (!useMechanim)
            {
                float leftSwingRateActual = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(globalGameControls, "orcLeftSwingRate"));
                if (isZombie)
                {
                    leftSwingRateActual = 0.5f;
                }
                if (UnityEngine.Random.value < leftSwingRateActual)
                {
                    RandomizedLeftSwing();
                }
                else
                {
                    RandomizedRightSwing();
                }
            }
            else
            {
                MechanimSwing(true, 1, 1);
            }
            yield return new WaitForSeconds(2.5f);
        }
    }

    /// <summary>
    /// Looks up the global controls on the GlobalFunctions object, the sprite animator when
    /// orcSprite is assigned, and the sibling EnemyGeneralBehaviour; the late-bound calls elsewhere
    /// rely on these. Sprite-mode enemies then ease into the ready pose over 10 steps, and weapon
    /// colliders start off.
    /// </summary>
    public virtual void Start()
    {
        globalGameControls = (GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
        if ((bool)orcSprite)
        {
            animCharacter = (anim_character)orcSprite.GetComponent(typeof(anim_character));
        }
        enemyGeneralBehaviour = (EnemyGeneralBehaviour)GetComponent(typeof(EnemyGeneralBehaviour));
        if (!useMechanim)
        {
            MoveToReady(10);
        }
        UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "SetWeaponCollidersActive", new object[1] { false }, typeof(MonoBehaviour));
    }

    /// <summary>
    /// While parrying, re-aims each physics step. Mouse mode updates the sprite parry set, ends the
    /// parry on stages 203, 400 and 401, and otherwise follows the mouse or, during pushback,
    /// counts frames until StopParry is requested. Simple-attack mode does the same without the
    /// stage check and records simpleSwingType.
    /// </summary>
    public virtual void FixedUpdate()
    {
        if (parrying)
        {
            if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleAttacks")))
            {
                AdjustParryAnimation();
                if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "armMove"), "ssstage"), 203) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "armMove"), "ssstage"), 401) || RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "armMove"), "ssstage"), 400))
                {
                    UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "StopParry", new object[0], typeof(MonoBehaviour));
                }
                else if (!parryPushback)
                {
                    FollowPlayerMouse();
                }
                else if (parryPushbackFrames < parryPushbackMaxFrames)
                {
                    parryPushbackFrames++;
                }
                else
                {
                    UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "StopParry", new object[0], typeof(MonoBehaviour));
                }
            }
            else
            {
                AdjustSimpleParry();
                if (!parryPushback)
                {
                    FollowSimpleAttack();
                }
                else if (parryPushbackFrames < parryPushbackMaxFrames)
                {
                    parryPushbackFrames++;
                }
                else
                {
                    UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "StopParry", new object[0], typeof(MonoBehaviour));
                }
                previousSimpleSwingType = RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "armMove"), "simpleSwingType"));
            }
        }
        // Stored every fixed step, whether or not a parry is active.
        previousMousePosition = Input.mousePosition;
    }
}
