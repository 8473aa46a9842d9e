/*
 * Drives procedural first-person arm motion: mouse-driven tilt of the hands, a walking bob of
 * their position, a rotational sway of a separate rotator object, and a curve-driven flinch
 * coroutine. Start caches the hands' rest pose and looks up the controller, camera-sway, motor,
 * arm-move and mouse-look components that every other method reads, so it must run first.
 * FixedUpdate gates everything on the global inGameControls flag and picks tilt and bob routines
 * from the arm-move state, while Update runs the per-frame wand sway. The hands' rest position and
 * rotation are the fixed reference that bob, reset and return logic measure against.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ArmSway : MonoBehaviour
{
	public GameObject upperArmStructure;
	public GameObject hands;
	public GameObject armRotator;
	/// <summary>
	/// Filled in Start from the arm-move component's GetAngles result, coerced to ArmAngles when
	/// the call returns another type.
	/// </summary>
	private ArmAngles originalAngles;
	private Component armMove;
	private Component globalGameControls;
	private Component mouseLookY;
	private Component mouseLookX;
	/// <summary>
	/// Accumulated tilt in degrees; x is shared by UpDown and UpDownLesser, y is driven only by
	/// LeftRight, and each value is written straight into the hands' local Euler angles.
	/// </summary>
	private Vector3 rotation;
	public GameObject charsheet;
	public GameObject inventory;
	private Vector3 inputLocalDirection;
	public GameObject player;
	private CharacterController controller;
	private Component cameraSway;
	private Component characterMotor;
	/// <summary>
	/// Rest tilt of the hands (x and y Euler angles only); Reset restores these and leaves z alone.
	/// </summary>
	private Vector2 handsOriginalRotation;
	private Vector3 handsOriginalPosition;
	public Vector2 multiplier;
	public Vector2 maxRotation;
	/// <summary>
	/// Divisor applied to the tilt each call once the mouse stops, so only values above 1 make the
	/// tilt decay; the default of 1 holds the tilt until it is at most 0.1 in size.
	/// </summary>
	public float counterUpDownSpeed;
	public Vector2 multiplierLesser;
	public float counterUpDownSpeedLesser;
	public Vector2 maxRotationLesser;
	public float bobSpeed;
	public float bobStrength;
	private float bobReturnSpeed;
	private float bobReturnThreshold;
	/// <summary>
	/// Whole-degree phase counters for the bob; the second advances twice as fast, and both are
	/// zeroed when a return to rest finishes.
	/// </summary>
	private int armBobCounter;
	private int armBobCounter2;
	private Vector2 armBobSin;
	private Vector2 bob;
	private float actualBobSpeed;
	private float bobSpeedIronSights;
	private float bobStrengthIronSights;
	private float maxWandSwayAngle;
	private float mouseWandSwayThreshold;
	/// <summary>
	/// Signed sway angles in degrees for the rotator, kept within plus or minus maxWandSwayAngle.
	/// </summary>
	private Vector2 currentWandSway;
	private float wandSwaySpeed;
	private float wandSwayToSpeed;
	private float wandSwayBackSnapThreshold;
	public AnimationCurve shyAwayCurveX;
	public AnimationCurve shyAwayCurveY;
	public AnimationCurve shyAwayCurveZ;
	public Vector3 shyAwayMaxRotations;
	/// <summary>
	/// Fraction of the requested duration that ShyAway actually plays for.
	/// </summary>
	private float durationMultiplier;
	/// <summary>
	/// Guards against starting a second ReturnToNormal coroutine while one is already running.
	/// </summary>
	private bool returningToNormal;

    public ArmSway() {
        multiplier = new Vector2(0.4f, 0.4f);
        maxRotation = new Vector2((float) 10, (float) 10);
        counterUpDownSpeed = (float) 1;
        multiplierLesser = new Vector2(0.1f, 0.1f);
        counterUpDownSpeedLesser = (float) 1;
        maxRotationLesser = new Vector2((float) 2, (float) 2);
        bobSpeed = 7f;
        bobStrength = 0.5f;
        bobReturnSpeed = 3f;
        bobReturnThreshold = 0.01f;
        bobSpeedIronSights = 9f;
        bobStrengthIronSights = 0.1f;
        maxWandSwayAngle = 1.7f;
        mouseWandSwayThreshold = 0.4f;
        currentWandSway = Vector2.zero;
        wandSwaySpeed = 10f;
        wandSwayToSpeed = 10f;
        wandSwayBackSnapThreshold = 0.01f;
        durationMultiplier = 0.7f;
    }

    /// <summary>
    /// Captures the rest pose before any bob or tilt moves the hands, so it must run before the
    /// other methods.
    /// </summary>
    public virtual void Start() {
        handsOriginalPosition = hands.transform.localPosition;
        handsOriginalRotation = new Vector2(hands.transform.localEulerAngles.x, hands.transform.localEulerAngles.y);
        globalGameControls = (GlobalGameControls) GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
        controller = (CharacterController) player.GetComponent(typeof(CharacterController));
        cameraSway = (CameraSway) player.GetComponent(typeof(CameraSway));
        characterMotor = (CharacterMotor) player.GetComponent(typeof(CharacterMotor));
        originalAngles = new ArmAngles();
        armMove = (ArmMove) GetComponent(typeof(ArmMove));
        // The arm-move component's GetAngles is called by name, and the result is coerced to
        // ArmAngles if it is not already one.
        object obj = UnityRuntimeServices.Invoke(armMove, "GetAngles", new object[0], typeof(MonoBehaviour));
        if (!(obj is ArmAngles))
            obj = RuntimeServices.Coerce(obj, typeof(ArmAngles));
        originalAngles = (ArmAngles) obj;
        // Vertical sensitivity is read from the main camera's MouseLook and horizontal sensitivity
        // from the object named Player.
        mouseLookY = Camera.main.gameObject.GetComponent("MouseLook");
        mouseLookX = GameObject.Find("Player").GetComponent("MouseLook");
        rotation = new Vector3((float) 0, (float) 0, (float) 0);
    }

    public virtual void UpDown() {
        // Tilt grows with mouse Y scaled by sensitivity and multiplier.x; for example, a product
        // of 15 × 1 × 0.4 adds 6 degrees, and the clamp keeps the total within ±10 by default.
        if (Input.GetAxis("Mouse Y") != 0) {
            rotation.x = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", rotation.x, RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(mouseLookY, "sensitivityY"), Input.GetAxis("Mouse Y")), multiplier.x)));
            rotation.x = Mathf.Clamp(rotation.x, -maxRotation.x, maxRotation.x);
        } else if (!(Mathf.Abs(rotation.x) <= 0.1f))
            rotation.x = rotation.x / counterUpDownSpeed;
        else
            rotation.x = 0;
        float x = rotation.x;
        // Only the x Euler angle is replaced, so any yaw and roll already on the hands are kept.
        Vector3 vector = hands.transform.localEulerAngles;
        float num = x;
        Vector3 vector2 = vector;
        vector2.x = num;
        Vector3 vector3 = vector2;
        hands.transform.localEulerAngles = vector3;
    }

    /// <summary>
    /// Same tilt as UpDown but with the smaller multiplier and clamp (0.1 and ±2 by default); it
    /// shares rotation.x with UpDown.
    /// </summary>
    public virtual void UpDownLesser() {
        if (Input.GetAxis("Mouse Y") != 0) {
            rotation.x = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", rotation.x, RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(mouseLookY, "sensitivityY"), Input.GetAxis("Mouse Y")), multiplierLesser.x)));
            rotation.x = Mathf.Clamp(rotation.x, -maxRotationLesser.x, maxRotationLesser.x);
        } else if (!(Mathf.Abs(rotation.x) <= 0.1f))
            rotation.x = rotation.x / counterUpDownSpeedLesser;
        else
            rotation.x = 0;
        float x = rotation.x;
        Vector3 vector = hands.transform.localEulerAngles;
        float num = x;
        Vector3 vector2 = vector;
        vector2.x = num;
        Vector3 vector3 = vector2;
        hands.transform.localEulerAngles = vector3;
    }

    public virtual void LeftRight() {
        if (Input.GetAxis("Mouse X") != 0) {
            // Mouse X is subtracted rather than added, so the hands yaw against the look
            // direction, using the lesser multiplier, clamp and decay.
            rotation.y = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", rotation.y, RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(mouseLookX, "sensitivityX"), Input.GetAxis("Mouse X")), multiplierLesser.y)));
            rotation.y = Mathf.Clamp(rotation.y, -maxRotationLesser.y, maxRotationLesser.y);
        } else if (!(Mathf.Abs(rotation.y) <= 0.1f))
            rotation.y = rotation.y / counterUpDownSpeedLesser;
        else
            rotation.y = 0;
        float x = rotation.y;
        Vector3 vector = hands.transform.localEulerAngles;
        float num = x;
        Vector3 vector2 = vector;
        vector2.y = num;
        Vector3 vector3 = vector2;
        hands.transform.localEulerAngles = vector3;
    }

    /// <summary>
    /// Restores the rest x and y angles in two separate writes and leaves the z angle untouched.
    /// </summary>
    public virtual void Reset() {
        float x = handsOriginalRotation.x;
        Vector3 vector = hands.transform.localEulerAngles;
        float num = x;
        Vector3 vector2;
        float num2;
        Vector3 vector3 = vector2 = vector;
        vector2.x = num2 = num;
        Vector3 vector4 = vector2;
        hands.transform.localEulerAngles = vector4;
        num = handsOriginalRotation.y;
        vector = hands.transform.localEulerAngles;
        float num3 = num;
        Vector3 vector5;
        float num4;
        vector3 = vector5 = vector;
        vector5.y = num4 = num3;
        Vector3 vector6 = vector5;
        hands.transform.localEulerAngles = vector6;
    }

    public virtual void ResetPosition() {
        hands.transform.localPosition = handsOriginalPosition;
    }

    /// <summary>
    /// Each fixed step moves the hands a fraction (bobReturnSpeed × fixedDeltaTime) of the way back
    /// to rest. The loop exits once the x offset is within bobReturnThreshold or once the camera
    /// sway's forward input stops being zero, and then snaps the hands to rest.
    /// </summary>
    public virtual IEnumerator ReturnToNormal() {
        returningToNormal = true;
        Vector3 position = hands.transform.localPosition;
        while (Mathf.Abs(hands.transform.localPosition.x - handsOriginalPosition.x) > bobReturnThreshold && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(cameraSway, "inputLocalDirection"), "z"), 0)) {
            position = hands.transform.localPosition;
            hands.transform.localPosition = Vector3.Slerp(position, handsOriginalPosition, bobReturnSpeed * Time.fixedDeltaTime);
            yield return new WaitForFixedUpdate();
        }
        ResetPosition();
        armBobCounter = 0;
        armBobCounter2 = 0;
        // Clearing the flag last lets ArmBob start a new return coroutine only after this one has
        // finished.
        returningToNormal = false;
    }

    private void OnDisable() {
        // Clears the guard so that a later bob call can start a new return coroutine.
        returningToNormal = false;
    }

    /// <summary>
    /// Does nothing while airborne; with forward input it advances the bob, and without it it
    /// starts a single return-to-rest coroutine.
    /// </summary>
    public virtual void ArmBob() {
        if (controller.isGrounded) {
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(cameraSway, "inputLocalDirection"), "z"), 0))) {
                // Bob speed scales with the motor's maximum forward speed; for example, 7 × (100 /
                // 100) gives 7 degrees per fixed step.
                actualBobSpeed = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", bobSpeed, RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterMotor, "movement"), "maxForwardSpeed"), 100)));
                // Counters truncate to whole degrees and wrap to 0 instead of passing 360: at
                // speed 7 the first runs 0, 7, …, 357 and then 0, while the second steps by 14.
                if (armBobCounter <= 360 && armBobCounter + actualBobSpeed <= 360)
                    armBobCounter = (int) (armBobCounter + actualBobSpeed);
                else
                    armBobCounter = 0;
                if (armBobCounter2 <= 360 && armBobCounter2 + 2 * actualBobSpeed <= 360)
                    armBobCounter2 = (int) (armBobCounter2 + 2 * actualBobSpeed);
                else
                    armBobCounter2 = 0;
                // The constant converts degrees to radians. The second counter runs at double
                // speed, so the vertical bob completes two cycles for each horizontal one.
                armBobSin.x = Mathf.Sin(0.017453292f * armBobCounter);
                armBobSin.y = Mathf.Sin(0.017453292f * armBobCounter2);
                bob.y = armBobSin.y * bobStrength;
                // Horizontal amplitude is twice the vertical one; with bobStrength 0.5 this gives
                // ±1 sideways and ±0.5 vertically around the rest position.
                bob.x = armBobSin.x * bobStrength * 2;
                float y = handsOriginalPosition.y + bob.y;
                Vector3 vector = hands.transform.localPosition;
                float num = y;
                Vector3 vector2;
                float num2;
                Vector3 vector3 = vector2 = vector;
                vector2.y = num2 = num;
                Vector3 vector4 = vector2;
                hands.transform.localPosition = vector4;
                num = handsOriginalPosition.x + bob.x;
                vector = hands.transform.localPosition;
                float num3 = num;
                Vector3 vector5;
                float num4;
                vector3 = vector5 = vector;
                vector5.x = num4 = num3;
                Vector3 vector6 = vector5;
                hands.transform.localPosition = vector6;
            } else if (!returningToNormal)
                StartCoroutine(ReturnToNormal());
        }
    }

    /// <summary>
    /// Identical to ArmBob but with speed 9 and strength 0.1 (±0.2 sideways, ±0.1 vertically); it
    /// shares the same counters, so switching between the two modes keeps the phase.
    /// </summary>
    public virtual void ArmBobIronSights() {
        if (controller.isGrounded) {
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(cameraSway, "inputLocalDirection"), "z"), 0))) {
                actualBobSpeed = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", bobSpeedIronSights, RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(characterMotor, "movement"), "maxForwardSpeed"), 100)));
                if (armBobCounter <= 360 && armBobCounter + actualBobSpeed <= 360)
                    armBobCounter = (int) (armBobCounter + actualBobSpeed);
                else
                    armBobCounter = 0;
                if (armBobCounter2 <= 360 && armBobCounter2 + 2 * actualBobSpeed <= 360)
                    armBobCounter2 = (int) (armBobCounter2 + 2 * actualBobSpeed);
                else
                    armBobCounter2 = 0;
                armBobSin.x = Mathf.Sin(0.017453292f * armBobCounter);
                armBobSin.y = Mathf.Sin(0.017453292f * armBobCounter2);
                bob.y = armBobSin.y * bobStrengthIronSights;
                bob.x = armBobSin.x * bobStrengthIronSights * 2;
                float y = handsOriginalPosition.y + bob.y;
                Vector3 vector = hands.transform.localPosition;
                float num = y;
                Vector3 vector2;
                float num2;
                Vector3 vector3 = vector2 = vector;
                vector2.y = num2 = num;
                Vector3 vector4 = vector2;
                hands.transform.localPosition = vector4;
                num = handsOriginalPosition.x + bob.x;
                vector = hands.transform.localPosition;
                float num3 = num;
                Vector3 vector5;
                float num4;
                vector3 = vector5 = vector;
                vector5.x = num4 = num3;
                Vector3 vector6 = vector5;
                hands.transform.localPosition = vector6;
            } else if (!returningToNormal)
                StartCoroutine(ReturnToNormal());
        }
    }

    public virtual void WandSway() {
        Vector2 vector = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
        // The non-short-circuit | evaluates both tests. Sway toward the mouse happens only when
        // the mouse moved and there is no forward input; otherwise the rotator relaxes back.
        if (!(Mathf.Abs(vector.x) + Mathf.Abs(vector.y) <= 0 | inputLocalDirection.z > 0)) {
            // The target step is half the sensitivity-scaled mouse delta, with vertical movement
            // negated so that pitch follows mouse Y and yaw follows mouse X.
            Vector2 vector2 = new Vector2(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Division", RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeUnaryOperator("op_UnaryNegation", UnityRuntimeServices.GetProperty(mouseLookY, "sensitivityY")), vector.y), 2)), RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Division", RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(mouseLookX, "sensitivityX"), vector.x), 2)));
            currentWandSway -= vector2;
            if (currentWandSway.x > maxWandSwayAngle)
                currentWandSway.x = maxWandSwayAngle;
            else if (currentWandSway.x < -maxWandSwayAngle)
                currentWandSway.x = -maxWandSwayAngle;
            if (currentWandSway.y > maxWandSwayAngle)
                currentWandSway.y = maxWandSwayAngle;
            else if (currentWandSway.y < -maxWandSwayAngle)
                currentWandSway.y = -maxWandSwayAngle;
            // Eases the rotator toward the clamped target rather than jumping to it, at a rate of
            // wandSwayToSpeed × deltaTime per frame.
            Quaternion rotation = Quaternion.Slerp(armRotator.transform.localRotation, Quaternion.Euler(currentWandSway.x, currentWandSway.y, (float) 0), Time.deltaTime * wandSwayToSpeed);
            armRotator.transform.localRotation = rotation;
            // Unity reports Euler angles from 0 to 360, so readings above the limit are shifted by
            // 360 to get signed values; for example, 359 becomes -1.
            currentWandSway.x = armRotator.transform.localEulerAngles.x;
            currentWandSway.y = armRotator.transform.localEulerAngles.y;
            if (currentWandSway.x > maxWandSwayAngle)
                currentWandSway.x = currentWandSway.x - 360;
            if (currentWandSway.y > maxWandSwayAngle)
                currentWandSway.y = currentWandSway.y - 360;
        } else if (Mathf.Abs(currentWandSway.x) + Mathf.Abs(currentWandSway.y) > wandSwayBackSnapThreshold) {
            Quaternion rotation = Quaternion.Slerp(armRotator.transform.localRotation, Quaternion.identity, Time.deltaTime * wandSwaySpeed);
            armRotator.transform.localRotation = rotation;
            currentWandSway.x = armRotator.transform.localEulerAngles.x;
            currentWandSway.y = armRotator.transform.localEulerAngles.y;
            if (currentWandSway.x > maxWandSwayAngle)
                currentWandSway.x = currentWandSway.x - 360;
            if (currentWandSway.y > maxWandSwayAngle)
                currentWandSway.y = currentWandSway.y - 360;
        } else {
            currentWandSway = Vector2.zero;
            armRotator.transform.localRotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// Plays for duration × 0.7 seconds: for example, a duration of 2 gives 1.4 s, and at 0.7 s
    /// each curve is sampled at 0.5 and scaled by its maximum rotation. It overwrites the rotator
    /// that WandSway also drives, and it ends by resetting that rotator to identity.
    /// </summary>
    public virtual IEnumerator ShyAway(float duration) {
        Vector3 rotations = Vector3.zero;
        float durationNow = 0;
        durationNow = 0;
        while (durationNow <= duration * durationMultiplier) {
            rotations.x = shyAwayCurveX.Evaluate(durationNow / (duration * durationMultiplier)) * shyAwayMaxRotations.x;
            rotations.y = shyAwayCurveY.Evaluate(durationNow / (duration * durationMultiplier)) * shyAwayMaxRotations.y;
            rotations.z = shyAwayCurveZ.Evaluate(durationNow / (duration * durationMultiplier)) * shyAwayMaxRotations.z;
            armRotator.transform.localRotation = Quaternion.Euler(rotations);
            // Time is added after the yield, so the first frame always samples each curve at 0.
            yield return new WaitForEndOfFrame();
            durationNow += Time.deltaTime;
        }
        armRotator.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Tilt and bob run in fixed steps only while in-game controls are active. The sheathed values
    /// -2, -3 and 12 choose the branch exactly as written here.
    /// </summary>
    public virtual void FixedUpdate() {
        if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "inGameControls"))) {
            // Copies the static forward-input vector that WandSway later tests.
            inputLocalDirection = CameraSway.inputLocalDirection;
            // The normal path is taken only when the arms are not swinging, parrying or targeting
            // and the sheathed value is above -2 and not 12; bobbing there is also skipped while
            // noMove is set.
            if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(armMove, "swinging")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(armMove, "parrying")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(armMove, "targeting")) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(armMove, "sheathed"), -2)) && !RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "sheathed"), 12)) {
                UpDown();
                if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "noMove")))
                    ArmBob();
            } else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "sheathed"), -3))
                ArmBobIronSights();
            else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "sheathed"), -2))
                ArmBob();
            // Parrying skips the branch above, so when simpleParrying is set the smaller tilts
            // drive the hands on both axes instead.
            if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "simpleParrying")) && RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(armMove, "parrying"))) {
                LeftRight();
                UpDownLesser();
            }
        }
    }

    /// <summary>
    /// Wand sway runs per frame because it scales its easing by Time.deltaTime, and only when
    /// in-game controls are active and sheathed equals -2.
    /// </summary>
    public virtual void Update() {
        if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "inGameControls"))) {
            if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(armMove, "sheathed"), -2))
                WandSway();
        }
    }
}
