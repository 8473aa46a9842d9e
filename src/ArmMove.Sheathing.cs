/*
 * Moves the first-person arm between poses and maps the mouse onto melee aim poses. A pose is an
 * ArmAngles value with upperArm, forearm, hand and weapon Euler-angle fields. Scripted coroutines
 * ease the arm toward a target while the animator is off. The sheath, unsheathe, holster and draw
 * coroutines switch reticules, GameObjects, animator state and hints. They share the integer
 * sheathed (set here to -2, -1, 0, 1 or 12) and the flags sheathing, unsheathing,
 * holsterAndUnsheathing and moveToRunning, which they check to refuse or abandon overlapping
 * transitions. Other components are reached through UnityRuntimeServices by member-name strings.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

public partial class ArmMove : MonoBehaviour
{
    /// <summary>
    /// Eases the arm from its current pose to angles over frames. Each joint's rate is its
    /// difference divided by speed, so speed acts as seconds at a multiplier of 1: a 90° difference
    /// with speed 0.5 gives 180°/s, about 3° per frame at 60 fps. That rate is scaled by
    /// smoothMoveCurve, which is sampled at the upper arm's x progress. The loop stops when the
    /// upper arm's x equals the target, when moveToRunning is cleared elsewhere, or after 500
    /// frames.
    /// </summary>
    public virtual IEnumerator SmoothMoveTo(ArmAngles angles, float speed)
    {
        ArmAngles startAngles = GetAngles();
        ArmAngles differences = new ArmAngles();
        ArmAngles endAngles = new ArmAngles();
        endAngles = MakeRightAngles(angles);
        differences = Differences(startAngles, endAngles);
        ArmAngles speeds = new ArmAngles();
        speeds.upperArm = differences.upperArm / speed;
        speeds.forearm = differences.forearm / speed;
        speeds.hand = differences.hand / speed;
        speeds.weapon = differences.weapon / speed;
        // Steps start from the pose read at the beginning and are advanced from their own last
        // value, not re-read from the arm each frame.
        ArmAngles stepAngles = new ArmAngles();
        stepAngles.upperArm = startAngles.upperArm;
        stepAngles.forearm = startAngles.forearm;
        stepAngles.hand = startAngles.hand;
        stepAngles.weapon = startAngles.weapon;
        moveToRunning = true;
        float smoothMultiplier = 0;
        // The remaining upper-arm x angle at the start is the denominator for progress. Progress 0
        // is the start and 1 is the arrival, e.g. 30° left of 120° gives 1 - 0.25 = 0.75.
        float startDelta = Mathf.DeltaAngle(GetAngles().upperArm.x, angles.upperArm.x);
        int safety = 0;
        // MoveTowardsAngle snaps exactly onto its target once within one step, which is what lets
        // this exact float comparison end the loop.
        while (GetAngles().upperArm.x != angles.upperArm.x && (moveToRunning && safety < 500))
        {
            smoothMultiplier = smoothMoveCurve.Evaluate(1 - Mathf.Clamp01(Mathf.DeltaAngle(GetAngles().upperArm.x, angles.upperArm.x) / startDelta));
            print(Mathf.DeltaAngle(GetAngles().upperArm.x, angles.upperArm.x) + "  /  " + startDelta);
            safety++;
            stepAngles.upperArm = new Vector3(Mathf.MoveTowardsAngle(stepAngles.upperArm.x, angles.upperArm.x, speeds.upperArm.x * Time.deltaTime * smoothMultiplier), Mathf.MoveTowardsAngle(stepAngles.upperArm.y, angles.upperArm.y, speeds.upperArm.y * Time.deltaTime * smoothMultiplier), Mathf.MoveTowardsAngle(stepAngles.upperArm.z, angles.upperArm.z, speeds.upperArm.z * Time.deltaTime * smoothMultiplier));
            stepAngles.forearm = new Vector3(Mathf.MoveTowardsAngle(stepAngles.forearm.x, angles.forearm.x, speeds.forearm.x * Time.deltaTime * smoothMultiplier), Mathf.MoveTowardsAngle(stepAngles.forearm.y, angles.forearm.y, speeds.forearm.y * Time.deltaTime * smoothMultiplier), Mathf.MoveTowardsAngle(stepAngles.forearm.z, angles.forearm.z, speeds.forearm.z * Time.deltaTime * smoothMultiplier));
            stepAngles.hand = new Vector3(Mathf.MoveTowardsAngle(stepAngles.hand.x, angles.hand.x, speeds.hand.x * Time.deltaTime * smoothMultiplier), Mathf.MoveTowardsAngle(stepAngles.hand.y, angles.hand.y, speeds.hand.y * Time.deltaTime * smoothMultiplier), Mathf.MoveTowardsAngle(stepAngles.hand.z, angles.hand.z, speeds.hand.z * Time.deltaTime * smoothMultiplier));
            stepAngles.weapon = new Vector3(Mathf.MoveTowardsAngle(stepAngles.weapon.x, angles.weapon.x, speeds.weapon.x * Time.deltaTime * smoothMultiplier), Mathf.MoveTowardsAngle(stepAngles.weapon.y, angles.weapon.y, speeds.weapon.y * Time.deltaTime * smoothMultiplier), Mathf.MoveTowardsAngle(stepAngles.weapon.z, angles.weapon.z, speeds.weapon.z * Time.deltaTime * smoothMultiplier));
            SetAngles(stepAngles);
            yield return new WaitForEndOfFrame();
        }
        moveToRunning = false;
    }

    /// <summary>
    /// Drives the arm along a sine-shaped curve toward angles, then starts MoveTo toward
    /// reboundToAngles. Here speed is a step count, each step lasting one physics update. Each step
    /// sets start minus differences times sin(i·90/speed degrees). The multiplier climbs quickly
    /// and flattens near the end, e.g. with speed 10, step 5 is at 45° and gives about 0.707.
    /// </summary>
    public virtual IEnumerator ReboundTo(ArmAngles angles, ArmAngles reboundToAngles, float speed)
    {
        ArmAngles startAngles = GetAngles();
        ArmAngles differences = new ArmAngles();
        ArmAngles endAngles = new ArmAngles();
        endAngles = MakeRightAngles(angles);
        differences = Differences(startAngles, endAngles);
        ArmAngles speeds = new ArmAngles();
        speeds.upperArm = differences.upperArm / speed;
        speeds.forearm = differences.forearm / speed;
        speeds.hand = differences.hand / speed;
        speeds.weapon = differences.weapon / speed;
        ArmAngles stepAngles = new ArmAngles();
        moveToRunning = true;
        float multiplier;
        multiplier = default(float);
        float degreeStep = 90 / speed;
        int i = 0;
        // For a non-integer speed such as 2.5, the last step is i = 2 (72°). The sine then stays
        // below 1 and the rebound call below is never reached.
        while (i <= speed)
        {
            if (!moveToRunning)
            {
                break;
            }
            // 0.017453292 converts degrees to radians for Mathf.Sin.
            multiplier = Mathf.Sin(i * degreeStep * 0.017453292f);
            // Once the sine reaches 1, the pose is handed to MoveTo for the rebound and this
            // routine ends without setting that final step itself.
            if (!(multiplier < 1))
            {
                StartCoroutine(MoveTo(reboundToAngles, speed));
                break;
            }
            stepAngles.upperArm = startAngles.upperArm - (differences.upperArm * multiplier);
            stepAngles.forearm = startAngles.forearm - (differences.forearm * multiplier);
            stepAngles.hand = startAngles.hand - (differences.hand * multiplier);
            stepAngles.weapon = startAngles.weapon - (differences.weapon * multiplier);
            SetAngles(stepAngles);
            yield return new WaitForFixedUpdate();
            i++;
        }
    }

    /// <summary>
    /// Entry point that starts the sheath coroutine without the caller having to start it.
    /// </summary>
    public virtual void Sheathe()
    {
        StartCoroutine_Auto(StartSheathe());
    }

    /// <summary>
    /// Sheathes the melee weapon through the animator's Sheathe trigger. It only proceeds from the
    /// melee ready animation when no sheath or unsheathe is in progress. sheathed is 0 for the half
    /// second the animation is given, then becomes 1.
    /// </summary>
    public virtual IEnumerator StartSheathe()
    {
        if (unsheathing) yield break;
        if (!isInMeleeReadyAnimation) yield break;
        if (sheathing) yield break;
        sheathing = true;
        UnityRuntimeServices.Invoke(characterData, "StopChargedWeaponParticles", new object[0], typeof(MonoBehaviour));
        runAttack = false;
        runTimer = 0;
        sheathed = 0;
        // Any lock-on held through keyboardInterface is released before sheathing.
        if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(keyboardInterface, "lockedOn"))) UnityRuntimeServices.Invoke(keyboardInterface, "LockOff", new object[0], typeof(MonoBehaviour));
        animator.SetTrigger("Sheathe");
        yield return new WaitForSeconds(0.5f);
        // If an unsheathe or holster-and-unsheathe started during the wait, the sheath is
        // abandoned without marking sheathed = 1 or clearing the flags. SheatheAndDraw relies on
        // this by setting holsterAndUnsheathing before it waits on this routine.
        if (unsheathing) yield break;
        if (holsterAndUnsheathing) yield break;
        sheathed = 1;
        sheathing = false;
        unsheathing = false;
        holsterAndUnsheathing = false;
        animator.ResetTrigger("Sheathe");
    }

    /// <summary>
    /// Draws the melee weapon with the armAnim_Unsheathe animation and, after 0.5 s, puts the arm
    /// into the ready state. It is refused while a sheath or another unsheathe is running. The hint
    /// calls pick ids by the simpleAttacks and simpleParrying settings in globalGameControls.
    /// </summary>
    public virtual IEnumerator Unsheathe()
    {
        if (sheathing) yield break;
        if (unsheathing) yield break;
        unsheathing = true;
        sheathed = 0;
        targeting = false;
        SetTrailRenderersEnabled(false);
        if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleAttacks"))) UnityRuntimeServices.Invoke(globalGameControls, "AddHint", new object[] { 8 }, typeof(MonoBehaviour));
        else UnityRuntimeServices.Invoke(globalGameControls, "AddHint", new object[] { 5 }, typeof(MonoBehaviour));
        if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleParrying"))) UnityRuntimeServices.Invoke(globalGameControls, "AddHint", new object[] { 9 }, typeof(MonoBehaviour));
        else UnityRuntimeServices.Invoke(globalGameControls, "AddHint", new object[] { 6 }, typeof(MonoBehaviour));
        if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleAttacks"))) UnityRuntimeServices.Invoke(globalGameControls, "AddHint", new object[] { 7 }, typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(globalGameControls, "AddHint", new object[] { 17 }, typeof(MonoBehaviour));
        SetRangedReticuleActive(false);
        dotReticule.SetActive(true);
        upperArmStructure.SetActive(true);
        weaponStructure.SetActive(true);
        wandStructure.SetActive(false);
        UnityRuntimeServices.Invoke(inventory, "UpdateCharacterImage", new object[0], typeof(MonoBehaviour));
        // The arm is put at the sheathed pose and the animator re-enabled before the animation
        // plays, so the animation starts from that pose.
        SetAngles(anglesMeleeSheathed);
        SetAnimatorActive(true);
        // Triggers and bools left from earlier sheaths or charges are cleared so they don't fire
        // once the animator runs again.
        animator.ResetTrigger("Sheathe");
        animator.ResetTrigger("StartChargeMace");
        animator.ResetTrigger("StartChargeAxe");
        animator.ResetTrigger("StartChargeLongsword");
        animator.SetBool("DontGoToReadyNow", false);
        animator.SetBool("LetGoOfButton", false);
        sheathed = -1;
        animator.Play("armAnim_Unsheathe");
        yield return new WaitForSeconds(0.5f);
        // A sheath begun during the wait wins and the ready setup below is skipped.
        if (sheathing) yield break;
        // sheathed is set to -1 again after the wait, and isInMeleeReadyAnimation is set, which
        // StartSheathe and SheatheAndDraw require before they will run.
        sheathed = -1;
        holsterAndUnsheathing = false;
        RuntimeServices.SetProperty(globalGameControls, "noAttack", false);
        dontBeDoingSimpleSwingAnymore = true;
        isInMeleeReadyAnimation = true;
        ResetStates();
        ParryOrSwingAfterSwingIfPressingButton();
        unsheathing = false;
        sheathing = false;
        animator.ResetTrigger("Sheathe");
    }

    /// <summary>
    /// Shows one of two ranged reticules by the active character's rangedDmgTyp: 5 or 1 shows the
    /// alternate and sets altReticuleOn, while 0, 2, 3 or 4 shows the main one. Any other value
    /// leaves both reticules and altReticuleOn as they were. Passing false hides both and leaves
    /// altReticuleOn unchanged.
    /// </summary>
    public virtual void SetRangedReticuleActive(bool state)
    {
        if (state)
        {
            object damageType = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "rangedDmgTyp");
            if (RuntimeServices.EqualityOperator(damageType, 5) || RuntimeServices.EqualityOperator(damageType, 1))
            {
                rangedReticule.SetActive(false);
                rangedReticuleAlt.SetActive(true);
                altReticuleOn = true;
            }
            else if (RuntimeServices.EqualityOperator(damageType, 0) || RuntimeServices.EqualityOperator(damageType, 2) || RuntimeServices.EqualityOperator(damageType, 3) || RuntimeServices.EqualityOperator(damageType, 4))
            {
                rangedReticule.SetActive(true);
                rangedReticuleAlt.SetActive(false);
                altReticuleOn = false;
            }
        }
        else
        {
            rangedReticule.SetActive(false);
            rangedReticuleAlt.SetActive(false);
        }
    }

    /// <summary>
    /// Swaps any ranged reticule for the dot reticule used outside wand aiming.
    /// </summary>
    public virtual void SetBackToDotReticule()
    {
        SetRangedReticuleActive(false);
        dotReticule.SetActive(true);
    }

    /// <summary>
    /// Moves the wand arm from hip-fire down to the holstered pose and then hides the arm
    /// structure. It only runs when sheathed is -2, the value DrawWandActual leaves when a draw
    /// completes. The move's duration is the sheathe speed read from characterData, and sheathed
    /// stays 12 while it runs.
    /// </summary>
    public virtual IEnumerator HolsterWand()
    {
        if (sheathed != -2) yield break;
        UnityRuntimeServices.Invoke(magicShooter, "DestroyLastMuzzleFlashMB", new object[0], typeof(MonoBehaviour));
        Single sheatheSpeedActual = RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(characterData, "GetSheatheSpeed", new object[0], typeof(MonoBehaviour)));
        SetAnimatorActive(false);
        sheathed = 12;
        UnityRuntimeServices.Invoke(staminaGraphics, "StartDisappearRanged", new object[0], typeof(MonoBehaviour));
        SetRangedReticuleActive(false);
        dotReticule.SetActive(true);
        yield return StartCoroutine(MoveTo(anglesRangedHolstered, sheatheSpeedActual));
        // The final SetAngles pins the exact holstered pose after the eased move.
        SetAngles(anglesRangedHolstered);
        sheathed = 1;
        upperArmStructure.SetActive(false);
        UnityRuntimeServices.Invoke(magicShooter, "BreakLoadFX", new object[0], typeof(MonoBehaviour));
    }

    /// <summary>
    /// Stops every coroutine on this behaviour, including sheaths, unsheathes and moves in
    /// progress, whose flags stay as they were left, then draws the wand.
    /// </summary>
    public virtual void DrawWand()
    {
        StopAllCoroutines();
        StartCoroutine_Auto(DrawWandActual());
    }

    /// <summary>
    /// Raises the wand from the holstered pose to hip-fire at the sheathe speed read from
    /// characterData, then enables the ranged reticule. It finishes with sheathed = -2, which
    /// HolsterWand and HolsterAndUnsheatheActual require. The hint id depends on whether
    /// rangedDmgTyp equals 1.
    /// </summary>
    public virtual IEnumerator DrawWandActual()
    {
        Single sheatheSpeedActual = RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(characterData, "GetSheatheSpeed", new object[0], typeof(MonoBehaviour)));
        if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterData, "activeCharacter"), "rangedDmgTyp"), 1)) UnityRuntimeServices.Invoke(globalGameControls, "AddHint", new object[] { 11 }, typeof(MonoBehaviour));
        else UnityRuntimeServices.Invoke(globalGameControls, "AddHint", new object[] { 10 }, typeof(MonoBehaviour));
        upperArmStructure.SetActive(true);
        wandStructure.SetActive(true);
        UnityRuntimeServices.Invoke(inventory, "UpdateCharacterImage", new object[0], typeof(MonoBehaviour));
        sheathed = 12;
        SetAngles(anglesRangedHolstered);
        UnityRuntimeServices.Invoke(armSway, "Reset", new object[0], typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(magicShooter, "ResumeLoadFX", new object[0], typeof(MonoBehaviour));
        yield return StartCoroutine(MoveTo(anglesRangedHipfire, sheatheSpeedActual));
        SetRangedReticuleActive(true);
        dotReticule.SetActive(false);
        SetAngles(anglesRangedHipfire);
        sheathed = -2;
        SetAnimatorActive(false);
        // holsterAndUnsheathing is cleared here because SheatheAndDraw sets it before handing over
        // to this draw.
        holsterAndUnsheathing = false;
        ResetStates();
        UnityRuntimeServices.Invoke(inventory, "UpdateCharacterImage", new object[0], typeof(MonoBehaviour));
    }

    /// <summary>
    /// Same stop-everything pattern as DrawWand, used to switch from wand to melee weapon.
    /// </summary>
    public virtual void HolsterAndUnsheathe()
    {
        StopAllCoroutines();
        StartCoroutine_Auto(HolsterAndUnsheatheActual());
    }

    /// <summary>
    /// Switches from a drawn wand to the melee weapon by overlapping both transitions. HolsterWand
    /// is started without waiting, and after 0.3 s the weapon structure replaces the wand and
    /// Unsheathe begins while the holster move may still be running. It does nothing unless the
    /// wand is drawn (sheathed == -2).
    /// </summary>
    public virtual IEnumerator HolsterAndUnsheatheActual()
    {
        if (sheathed != -2) yield break;
        StartCoroutine_Auto(HolsterWand());
        SetRangedReticuleActive(false);
        dotReticule.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        weaponStructure.SetActive(true);
        wandStructure.SetActive(false);
        // Setting holsterAndUnsheathing before Unsheathe makes any StartSheathe still waiting drop
        // out at its post-wait check.
        holsterAndUnsheathing = true;
        StartCoroutine_Auto(Unsheathe());
    }

    /// <summary>
    /// Switches from the melee weapon to the wand. It has the same guards as StartSheathe and waits
    /// for that sheath to finish. Because holsterAndUnsheathing is set first, the sheath exits
    /// after its 0.5 s without marking sheathed = 1. The wand is then placed at the holstered pose
    /// with sheathed = 12, and after another 0.3 s DrawWand stops all coroutines and raises it.
    /// </summary>
    public virtual IEnumerator SheatheAndDraw()
    {
        if (unsheathing) yield break;
        if (!isInMeleeReadyAnimation) yield break;
        if (sheathing) yield break;
        runAttack = false;
        runTimer = 0;
        Single sheatheSpeedActual = RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(characterData, "GetSheatheSpeed", new object[0], typeof(MonoBehaviour)));
        FlipWeaponBackToNormal();
        holsterAndUnsheathing = true;
        yield return StartCoroutine_Auto(StartSheathe());
        upperArmStructure.SetActive(true);
        wandStructure.SetActive(true);
        SetAnimatorActive(false);
        SetAngles(anglesRangedHolstered);
        UnityRuntimeServices.Invoke(armSway, "Reset", new object[0], typeof(MonoBehaviour));
        sheathed = 12;
        UnityRuntimeServices.Invoke(inventory, "UpdateCharacterImage", new object[0], typeof(MonoBehaviour));
        yield return new WaitForSeconds(0.3f);
        DrawWand();
    }

    /// <summary>
    /// Returns the arm to the melee ready pose with a scripted move at the sheathe speed, then
    /// hands control back to the animator at the start of armAnim_MeleeReady, on layer 0 at
    /// normalized time 0. StopMoveTo is called before the new move is started. sheathed is 0 during
    /// the move and -1 after it.
    /// </summary>
    public virtual IEnumerator BackToReady()
    {
        Single sheatheSpeedActual = RuntimeServices.UnboxSingle(UnityRuntimeServices.Invoke(characterData, "GetSheatheSpeed", new object[0], typeof(MonoBehaviour)));
        SetAnimatorActive(false);
        FlipWeaponBackToNormal();
        sheathed = 0;
        StopMoveTo();
        yield return StartCoroutine(MoveTo(anglesMeleeReady, sheatheSpeedActual));
        SetAngles(anglesMeleeReady);
        sheathed = -1;
        SetAnimatorActive(true);
        animator.Play("armAnim_MeleeReady", 0, 0f);
        // A new charged swing is only started when in-game controls are on and attacks aren't
        // blocked by noAttack.
        if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "inGameControls")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "noAttack"))) StartCoroutine_Auto(ChargeSwingAgainIfButtonDown());
    }

    /// <summary>
    /// Classifies the mouse into one of eight regions. The screen is first split into quadrants at
    /// the half width and height. Each quadrant is then cut by a screen diagonal, comparing
    /// normalized y with normalized x or 1 - x. For example, on 1920×1080 the point (1800, 1000) is
    /// top-right with y/h 0.926 ≤ x/w 0.9375, which gives 2. A point exactly on the vertical
    /// midline counts as left. Every branch assigns, so 0 is never returned.
    /// </summary>
    public virtual int MousedArea()
    {
        int area = 0;
        Vector2 mouse = Input.mousePosition;
        if (!(mouse.x <= Screen.width / 2))
            if (!(mouse.y <= Screen.height / 2))
                if (!(mouse.y / Screen.height <= mouse.x / Screen.width))
                    area = 1;
                else
                    area = 2;
            else if (!(mouse.y / Screen.height <= 1 - mouse.x / Screen.width))
                area = 4;
            else
                area = 5;
        else if (!(mouse.y >= Screen.height / 2))
            if (!(mouse.y / Screen.height >= mouse.x / Screen.width))
                area = 7;
            else
                area = 8;
        else if (!(mouse.y / Screen.height >= 1 - mouse.x / Screen.width))
            area = 10;
        else
            area = 11;
        return area;
    }

    /// <summary>
    /// Returns the mouse's distance to each of the three points divided by the mean of the three,
    /// so the components add up to 3. For example, distances 10, 20 and 30 give (0.5, 1, 1.5). If
    /// all three distances are 0, the 0/0 divisions give NaN. The mouse is clamped to the screen
    /// first.
    /// </summary>
    public virtual Vector3 Amounts(Vector2 point1, Vector2 point2, Vector2 point3)
    {
        Vector2 mouse = Input.mousePosition;
        mouse.x = Mathf.Clamp(mouse.x, 0, Screen.width);
        mouse.y = Mathf.Clamp(mouse.y, 0, Screen.height);
        Vector3 distances = new Vector3(Vector2.Distance(mouse, point1), Vector2.Distance(mouse, point2), Vector2.Distance(mouse, point3));
        float average = (distances.x + distances.y + distances.z) / 3;
        Vector3 result;
        result = default(Vector3);
        result = new Vector3(Mathf.Abs(distances.x / average), Mathf.Abs(distances.y / average), Mathf.Abs(distances.z / average));
        return result;
    }

    /// <summary>
    /// Sets eight independent weights, one for each edge midpoint and corner of the screen, from
    /// the clamped mouse position. Each weight is 1 at its anchor and falls linearly to 0 at half
    /// the screen width for edges, or half the screen diagonal for corners. Negative values are
    /// clamped to 0, and the weights aren't normalized to sum to 1. On 1920×1080 with the mouse at
    /// the centre, top and bottom are each 1 - 540/960 = 0.4375 and all the others are 0.
    /// </summary>
    public virtual void SetAmountsAll()
    {
        Vector2 mouse = Input.mousePosition;
        mouse.x = Mathf.Clamp(mouse.x, 0, Screen.width);
        mouse.y = Mathf.Clamp(mouse.y, 0, Screen.height);
        float distTop = Vector2.Distance(mouse, new Vector2(Screen.width / 2, Screen.height));
        float distTopRight = Vector2.Distance(mouse, new Vector2(Screen.width, Screen.height));
        float distRight = Vector2.Distance(mouse, new Vector2(Screen.width, Screen.height / 2));
        float distBottomRight = Vector2.Distance(mouse, new Vector2(Screen.width, 0));
        float distBottom = Vector2.Distance(mouse, new Vector2(Screen.width / 2, 0));
        float distBottomLeft = Vector2.Distance(mouse, new Vector2(0, 0));
        float distLeft = Vector2.Distance(mouse, new Vector2(0, Screen.height / 2));
        float distTopLeft = Vector2.Distance(mouse, new Vector2(0, Screen.height));
        // The half diagonal uses (height, width), which has the same length as (width, height),
        // e.g. about 1101.5 on 1920×1080. Screen.width / 2 in these divisors is integer division.
        float halfDiagonal = Vector2.Distance(Vector2.zero, new Vector2(Screen.height, Screen.width)) / 2;
        amountTop = 1 - distTop / (Screen.width / 2);
        amountTopRight = 1 - distTopRight / halfDiagonal;
        amountRight = 1 - distRight / (Screen.width / 2);
        amountBottomRight = 1 - distBottomRight / halfDiagonal;
        amountBottom = 1 - distBottom / (Screen.width / 2);
        amountBottomLeft = 1 - distBottomLeft / halfDiagonal;
        amountLeft = 1 - distLeft / (Screen.width / 2);
        amountTopLeft = 1 - distTopLeft / halfDiagonal;
        // Left and right are lowered by 0.8, so they only become non-zero within a tenth of the
        // screen width of their side midpoints.
        amountLeft -= 0.8f;
        amountRight -= 0.8f;
        if (!(amountTop >= 0)) amountTop = 0;
        if (!(amountTopRight >= 0)) amountTopRight = 0;
        if (!(amountRight >= 0)) amountRight = 0;
        if (!(amountBottomRight >= 0)) amountBottomRight = 0;
        if (!(amountBottom >= 0)) amountBottom = 0;
        if (!(amountBottomLeft >= 0)) amountBottomLeft = 0;
        if (!(amountLeft >= 0)) amountLeft = 0;
        if (!(amountTopLeft >= 0)) amountTopLeft = 0;
    }

    /// <summary>
    /// Blends the eight directional melee poses around anglesMeleeMiddle by the weights from
    /// SetAmountsAll, which must run first because the weights are fields. For each direction,
    /// Differences between the middle and that pose is scaled by its weight, and the sum is
    /// subtracted from the middle pose. With the mouse at the top-centre of 1920×1080, top has
    /// weight 1 and both top corners about 1 - 960/1101.5 ≈ 0.128, so the result is not exactly the
    /// top pose.
    /// </summary>
    public virtual ArmAngles FindMousedAnglesMelee()
    {
        SetAmountsAll();
        ArmAngles top = Differences(anglesMeleeMiddle, anglesMeleeTop);
        ArmAngles topRight = Differences(anglesMeleeMiddle, anglesMeleeTopRight);
        ArmAngles right = Differences(anglesMeleeMiddle, anglesMeleeRight);
        ArmAngles bottomRight = Differences(anglesMeleeMiddle, anglesMeleeBottomRight);
        ArmAngles bottom = Differences(anglesMeleeMiddle, anglesMeleeBottom);
        ArmAngles bottomLeft = Differences(anglesMeleeMiddle, anglesMeleeBottomLeft);
        ArmAngles left = Differences(anglesMeleeMiddle, anglesMeleeLeft);
        ArmAngles topLeft = Differences(anglesMeleeMiddle, anglesMeleeTopLeft);
        top = MultiplyAngles(top, amountTop);
        topRight = MultiplyAngles(topRight, amountTopRight);
        right = MultiplyAngles(right, amountRight);
        bottomRight = MultiplyAngles(bottomRight, amountBottomRight);
        bottom = MultiplyAngles(bottom, amountBottom);
        bottomLeft = MultiplyAngles(bottomLeft, amountBottomLeft);
        left = MultiplyAngles(left, amountLeft);
        topLeft = MultiplyAngles(topLeft, amountTopLeft);
        ArmAngles sum = new ArmAngles();
        sum.upperArm = top.upperArm + topRight.upperArm + right.upperArm + bottomRight.upperArm + bottom.upperArm + bottomLeft.upperArm + left.upperArm + topLeft.upperArm;
        sum.forearm = top.forearm + topRight.forearm + right.forearm + bottomRight.forearm + bottom.forearm + bottomLeft.forearm + left.forearm + topLeft.forearm;
        sum.hand = top.hand + topRight.hand + right.hand + bottomRight.hand + bottom.hand + bottomLeft.hand + left.hand + topLeft.hand;
        sum.weapon = top.weapon + topRight.weapon + right.weapon + bottomRight.weapon + bottom.weapon + bottomLeft.weapon + left.weapon + topLeft.weapon;
        ArmAngles result = new ArmAngles();
        result.upperArm = anglesMeleeMiddle.upperArm - sum.upperArm;
        result.forearm = anglesMeleeMiddle.forearm - sum.forearm;
        result.hand = anglesMeleeMiddle.hand - sum.hand;
        result.weapon = anglesMeleeMiddle.weapon - sum.weapon;
        // Both MakeRightAngles passes are applied, in this order, to the blended pose before it is
        // returned.
        result = MakeRightAngles(result);
        result = MakeRightAngles2(result);
        return result;
    }

    /// <summary>
    /// Same weighted blend as FindMousedAnglesMelee, built on the anglesMeleeTarget pose set.
    /// </summary>
    public virtual ArmAngles FindMousedAnglesMeleeTarget()
    {
        SetAmountsAll();
        ArmAngles top = Differences(anglesMeleeTargetMiddle, anglesMeleeTargetTop);
        ArmAngles topRight = Differences(anglesMeleeTargetMiddle, anglesMeleeTargetTopRight);
        ArmAngles right = Differences(anglesMeleeTargetMiddle, anglesMeleeTargetRight);
        ArmAngles bottomRight = Differences(anglesMeleeTargetMiddle, anglesMeleeTargetBottomRight);
        ArmAngles bottom = Differences(anglesMeleeTargetMiddle, anglesMeleeTargetBottom);
        ArmAngles bottomLeft = Differences(anglesMeleeTargetMiddle, anglesMeleeTargetBottomLeft);
        ArmAngles left = Differences(anglesMeleeTargetMiddle, anglesMeleeTargetLeft);
        ArmAngles topLeft = Differences(anglesMeleeTargetMiddle, anglesMeleeTargetTopLeft);
        top = MultiplyAngles(top, amountTop);
        topRight = MultiplyAngles(topRight, amountTopRight);
        right = MultiplyAngles(right, amountRight);
        bottomRight = MultiplyAngles(bottomRight, amountBottomRight);
        bottom = MultiplyAngles(bottom, amountBottom);
        bottomLeft = MultiplyAngles(bottomLeft, amountBottomLeft);
        left = MultiplyAngles(left, amountLeft);
        topLeft = MultiplyAngles(topLeft, amountTopLeft);
        ArmAngles sum = new ArmAngles();
        sum.upperArm = top.upperArm + topRight.upperArm + right.upperArm + bottomRight.upperArm + bottom.upperArm + bottomLeft.upperArm + left.upperArm + topLeft.upperArm;
        sum.forearm = top.forearm + topRight.forearm + right.forearm + bottomRight.forearm + bottom.forearm + bottomLeft.forearm + left.forearm + topLeft.forearm;
        sum.hand = top.hand + topRight.hand + right.hand + bottomRight.hand + bottom.hand + bottomLeft.hand + left.hand + topLeft.hand;
        sum.weapon = top.weapon + topRight.weapon + right.weapon + bottomRight.weapon + bottom.weapon + bottomLeft.weapon + left.weapon + topLeft.weapon;
        ArmAngles result = new ArmAngles();
        result.upperArm = anglesMeleeTargetMiddle.upperArm - sum.upperArm;
        result.forearm = anglesMeleeTargetMiddle.forearm - sum.forearm;
        result.hand = anglesMeleeTargetMiddle.hand - sum.hand;
        result.weapon = anglesMeleeTargetMiddle.weapon - sum.weapon;
        result = MakeRightAngles(result);
        result = MakeRightAngles2(result);
        return result;
    }
}
