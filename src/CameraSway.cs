/*
 * Drives first-person camera and arm motion by writing rotations and offsets onto a stack of
 * transforms: cameraRotator, cameraRotator2, armRotator, the main camera, the hand, and the two
 * MouseLook components. Sway and head bob run on the physics step, while recoil tilt, parry tilt
 * and landing detection run every frame in Update. Attack jerks, shakes, spins, boosts and recoil
 * run as coroutines that write the same transforms, so whichever writes last in a frame wins.
 * Shared flags such as tilting, tiltingBack, parryTilting, slashBobbing, noLandBob and
 * breakJerkNow coordinate them. References are resolved in Awake, so the inspector fields it reads
 * must be assigned first.
 */
using UnityEngine;
using System.Collections;

public class CameraSway : MonoBehaviour
{
	/// <summary>
	/// This class only reads this value: x drives side sway and positive z drives head bob. Being
	/// static, it is shared by every instance.
	/// </summary>
	static public Vector3 inputLocalDirection;
	CharacterController controller;
	
	//Side Sway
	static public float sideSwayRotation = 0;
	MouseLook mouselook;
	MouseLook mouselook2;
	/// <summary>
	/// When true, FixedUpdate and Update skip both side sway and head bob.
	/// </summary>
	static public bool sneaking = false;
	/// <summary>
	/// SetRotation captures only x and y of these; ResetRotation writes the whole vector back, so z
	/// keeps whatever value is stored here.
	/// </summary>
	public Vector3 cameraOriginalRotation;
	public Vector3 armOriginalRotation;
	public GameObject globalFunctions;
	public GameObject arm_Structure;
	public GameObject armRotator;
	ArmMove armMove;
	CharacterData characterData;
	MagicShooter magicShooter;
	CharacterMotor characterMotor;
	GlobalGameControls globalGameControls;
	Steps stepsScript;
	Inventory inventory;
	
	//Camera Rotator (Mouse Look's counter from sidesway, plus other general camera motion)
	public GameObject cameraRotator;
	public GameObject cameraRotator2;
	
	//Variables
	public int sideSwayAmount = 10;
	public float sideSwaySpeed = 0.1f;

	 /// <summary>
	 /// Integer step count pinned to ±sideSwayAmount; with the defaults 10 and 0.1 the applied roll
	 /// ranges over ±1 degree.
	 /// </summary>
	 static public int sideSwayCounter;

	/// <summary>
	/// Phase speed in degrees per second at a maxForwardSpeed of 100, scaled linearly by the real
	/// speed in HeadBob.
	/// </summary>
	public float headBobStep = 0;
	public float headBobStrength = 0.1f;
	float headBobCounter;
	float headBobRotation;
	float headBobStepActual;
	
	/// <summary>
	/// Every lookup depends on globalFunctions and arm_Structure already being assigned, because
	/// the other methods use these references without checks.
	/// </summary>
	public virtual void Awake ()
	{
		//Declaration
		characterData = (CharacterData)globalFunctions.GetComponent(typeof(CharacterData));
		inventory = (Inventory)globalFunctions.GetComponent(typeof(Inventory));
		magicShooter = (MagicShooter)arm_Structure.GetComponent(typeof(MagicShooter));
		armMove = (ArmMove)arm_Structure.GetComponent(typeof(ArmMove));
		characterMotor = (CharacterMotor)GetComponent(typeof(CharacterMotor));
		globalGameControls = (GlobalGameControls)globalFunctions.GetComponent(typeof(GlobalGameControls));
		stepsScript = (Steps)GetComponent(typeof(Steps));
		// One MouseLook sits on the main camera and one on this object; sway, lunge and whirlwind
		// write both, while recoil only feeds the camera's one.
		mouselook = (MouseLook)Camera.main.GetComponent("MouseLook");
		mouselook2 = (MouseLook)GetComponent("MouseLook");
		controller = (CharacterController)GetComponent(typeof(CharacterController));
	}

	//AIR CONTROL CHECK (to fix over-tilting bug)
	static public bool previousFrameGrounded = true;

	//SIDE-TO-SIDE SWAY
	public virtual void SideSway ()
	{
		if (controller.isGrounded)
		{
			//Restrict side sway
			if (inputLocalDirection.x != 0)
			{
				// Fractional input is truncated toward zero by the int cast: from a counter of 0,
				// an x of 0.5 gives (int)(-0.5) = 0 and the counter does not move. Holding x = 1
				// takes it to -10 in ten ticks.
				if (Mathf.Abs(sideSwayCounter) < sideSwayAmount)
					sideSwayCounter = (int)(sideSwayCounter + -inputLocalDirection.x);
				else
				{
					// Pins the counter at exactly ±sideSwayAmount, and also pulls it back if a
					// step overshot the limit.
					if (sideSwayCounter < 0)
						sideSwayCounter = -sideSwayAmount;
					if (sideSwayCounter > 0)
						sideSwayCounter = sideSwayAmount;
				}
			} else {
				// With no sideways input the counter decays by one per tick, so returning from 10
				// to 0 takes ten physics steps.
				if (sideSwayCounter < 0)
					sideSwayCounter += 1;
				if (sideSwayCounter > 0)
					sideSwayCounter -= 1;
			}
	
		sideSwayRotation = sideSwayCounter*sideSwaySpeed;
		//Rotate camera RotationZ accordingly
		mouselook.rotationZ = sideSwayRotation;
		mouselook2.rotationZ = sideSwayRotation;
		} else {
			// In the air the roll is dropped to zero at once instead of decaying.
			mouselook.rotationZ = 0;
			mouselook2.rotationZ = 0;
		}
	}

	//HEAD BOB
	public virtual void HeadBob()
	{
		if (controller.isGrounded)
		{
			if(inputLocalDirection.z > 0)
			{
				// Example: headBobStep 720 with maxForwardSpeed 50 gives 360 degrees of phase per
				// second.
				headBobStepActual = headBobStep*(characterMotor.movement.maxForwardSpeed/100);
				headBobCounter = Mathf.Repeat(headBobCounter + headBobStepActual*Time.deltaTime, 360);
				
				headBobRotation = Mathf.Sin(Mathf.Deg2Rad*headBobCounter);
			} 
			else 
			{
				// When not moving forward the offset halves on each call until it is within ±0.02,
				// then snaps to 0: starting from 1 it reaches 0.015625 after six halvings and 0 on
				// the seventh call.
				if(headBobRotation > 0.02f)
				{
					headBobRotation /= 2;
				}else if (headBobRotation < -0.02f) 
				{
					headBobRotation /= 2;
				}else {
					headBobRotation = 0;
				}
			}
			// Replaces only the y of the main camera's local position, so the bob spans
			// ±headBobStrength around 0. While airborne the last offset is left in place.
			Vector3 cameraLocal = Camera.main.transform.localPosition;
			cameraLocal.y = headBobRotation*headBobStrength;
			Camera.main.transform.localPosition = cameraLocal;
		}
	}

	//LAND BOB
	public virtual IEnumerator NoLandBobForABit()
	{
		yield return new WaitForSeconds(0.5f);
		noLandBob = false;
	}
	
	/// <summary>
	/// Starts a land bob on the frame the controller becomes grounded. previousFrameGrounded is
	/// refreshed even while the bob is suppressed.
	/// </summary>
	public virtual void LandBob()
	{
		if(controller.isGrounded && !previousFrameGrounded && !noLandBob)
			StartCoroutine(DoLandBob());
		
		previousFrameGrounded = controller.isGrounded;
	}
	bool noLandBob = false;
	static public bool landing = false;
	static public float landBobMovement = 0;
	/// <summary>
	/// Sampled on normalized time 0..1; its value scales both the downward drop and the pitch.
	/// </summary>
	public AnimationCurve landBobCurve;
	public float landBobTime = 0.5f;
	public float landBobStrength = 5;
	public float landBobMaxAngle = 7;
	public GameObject hand;
	
	/// <summary>
	/// Over landBobTime seconds, sets cameraRotator2's local y to -landBobStrength times the curve
	/// and its pitch to landBobMaxAngle times the curve. For example, a curve value of 1 with the
	/// defaults gives a 5 unit drop and 7 degrees of pitch. Only those two components are touched.
	/// </summary>
	public virtual IEnumerator DoLandBob()
	{
		float timer = 0;
		while(timer < landBobTime)
		{
			Vector3 rotatorPosition = cameraRotator2.transform.localPosition;
			rotatorPosition.y = -landBobStrength*landBobCurve.Evaluate(timer/landBobTime);
			cameraRotator2.transform.localPosition = rotatorPosition;
			Vector3 rotatorAngles = cameraRotator2.transform.localEulerAngles;
			rotatorAngles.x = landBobMaxAngle*landBobCurve.Evaluate(timer/landBobTime);
			cameraRotator2.transform.localEulerAngles = rotatorAngles;
			
			// Time is added after the yield, so the first sample is at 0 and the last at the final
			// time still below landBobTime. The explicit zeroing after the loop is what returns
			// the rotator home.
			yield return new WaitForEndOfFrame();
			timer += Time.deltaTime;
		}
		
		Vector3 finalAngles = cameraRotator2.transform.localEulerAngles;
		finalAngles.x = 0;
		cameraRotator2.transform.localEulerAngles = finalAngles;
		Vector3 finalPosition = cameraRotator2.transform.localPosition;
		finalPosition.y = 0;
		cameraRotator2.transform.localPosition = finalPosition;
	}

	//ROTATION RESET
	public virtual void ResetRotators()
	{
		// Snaps both rotators to identity; any coroutine still running writes its own value again
		// on its next frame.
		cameraRotator2.transform.localRotation = Quaternion.identity;
		cameraRotator.transform.localRotation = Quaternion.identity;
	}
	
	//MOUSE DIRECTION CATCHER
	Vector2 previousMousePosition = Vector2.zero;
	/// <summary>
	/// Returns the cursor's pixel delta since previousMousePosition, which FixedUpdate refreshes at
	/// the end of every physics step, or zero if the cursor has not moved.
	/// </summary>
	public virtual Vector2 MouseDirection()
	{
		if(Input.mousePosition != (Vector3)previousMousePosition)
			return (Vector2)Input.mousePosition-previousMousePosition;
		else
			return Vector2.zero;
	}
	
	//ROTATION FEATURES	
	public virtual IEnumerator MoveToRotation(Vector3 rotation, float speed)
	{
		Vector3 differences = rotation-Camera.main.transform.localEulerAngles;
		Vector2 mouseDirection = MouseDirection();
		Vector3 speeds = new Vector3(mouseDirection.normalized.y/speed, mouseDirection.normalized.x/-speed,0);
	
		// Example: rotation magnitude 3 and speed 1 give steps = 9. The loop runs ten times: four
		// pushes of -speeds, because i runs from -1 while below 9/3, then six returns of speeds/2,
		// leaving a net of one step of -speeds on the camera.
		int steps = Mathf.RoundToInt(Mathf.Abs(rotation.magnitude/speed)*3);
		for(int i = -1; i < steps; i++)
		{
			if(i < steps/3)
			{
				Camera.main.transform.Rotate(-speeds);
				hand.transform.Rotate(speeds);
			}
			else
			{
				Camera.main.transform.Rotate(speeds/2);
				hand.transform.Rotate(-speeds/2);
			}
			yield return new WaitForFixedUpdate();
		}
		// The final snap happens only when all three components of rotation are nonzero; otherwise
		// the accumulated rotation stays.
		if(rotation.x != 0 && rotation.y != 0 && rotation.z != 0)
		{
			Camera.main.transform.localEulerAngles = rotation;
			hand.transform.localEulerAngles = -1*rotation;
		}
	}
	
	/// <summary>
	/// Adds pitch to cameraRotator and yaw to this transform once per physics step for steps + 1
	/// steps, and never rotates back. rotation.y drives the pitch and rotation.x drives the yaw,
	/// each normalized by the magnitude, so each step moves 1/speed degrees in total and the
	/// magnitude only sets how many steps run.
	/// </summary>
	public virtual IEnumerator MoveToFinalRotation(Vector3 rotation, float speed)
	{
		Vector3 differences = rotation-cameraRotator.transform.localEulerAngles;
		Vector3 speeds = new Vector3(rotation.y/rotation.magnitude/speed, rotation.x/rotation.magnitude/-speed,0);
		int steps = Mathf.RoundToInt(Mathf.Abs(rotation.magnitude/speed));
		for(int i = -1; i < steps; i++)
		{
			cameraRotator.transform.Rotate(new Vector3(-speeds.x,0,0));
			transform.Rotate(new Vector3(0,-speeds.y,0));
			yield return new WaitForFixedUpdate();
		}
	}
	
	//QUATERNION TILT
	float minTiltLimit = 100;
	Vector3 tiltRotation;
	Vector3 tiltOriginalRotation;
	float tiltSpeed;
	bool tiltingBack;
	bool tilting;
	/// <summary>
	/// Clearing tilting ends a running QuaternionTiltTo at its next check and stops Update from
	/// calling QuaternionTilt.
	/// </summary>
	public virtual void StopQuaternionTilt()
	{
		tilting = false;
	}
	/// <summary>
	/// Turns cameraRotator toward the given pitch and yaw at speed degrees per second until it is
	/// close enough or tilting is cleared. Because it sets the shared tilting flag, Update also
	/// runs QuaternionTilt on cameraRotator2 while this runs.
	/// </summary>
	public virtual IEnumerator QuaternionTiltTo(Vector3 rotation,float speed)
	{
		var tiltAroundY = rotation.y;
		var tiltAroundX = rotation.x;
		var target = Quaternion.Euler(tiltAroundX,tiltAroundY,0);
		tilting = true;
		while(tilting && (cameraRotator.transform.localEulerAngles-new Vector3(tiltAroundX,tiltAroundY,0)).sqrMagnitude > minTiltLimit)
		{
			cameraRotator.transform.localRotation = Quaternion.RotateTowards(cameraRotator.transform.localRotation,target,Time.deltaTime*speed);
			yield return new WaitForEndOfFrame();
		}
		tilting = false;
	}
	
	/// <summary>
	/// Steps cameraRotator2 toward the recoil target at recoilUpSpeed degrees per second, which is
	/// 1 degree per frame at 60 fps. Once the step lands on the target it hands over to tiltingBack
	/// without writing that final step.
	/// </summary>
	public virtual void QuaternionTilt()
	{
		var target = Quaternion.Euler(-tiltRotation.x,tiltRotation.y,0);
		var rotationRotator = Quaternion.RotateTowards(cameraRotator2.transform.localRotation,target,Time.deltaTime*recoilUpSpeed);
		
		if(Mathf.Approximately(Quaternion.Dot(target,rotationRotator),1))
		{
			tilting = false;
			tiltingBack = true;
		}
		else
			cameraRotator2.transform.localRotation = rotationRotator;
	}

	/// <summary>
	/// Covers a fraction deltaTime*recoilBackSpeed of the remaining angle each frame, about 8% at
	/// 60 fps, so the return eases out until it is within Mathf.Approximately of identity.
	/// </summary>
	public virtual void QuaternionTiltBack()
	{
		var backRotation = Quaternion.Slerp(cameraRotator2.transform.localRotation, Quaternion.identity,Time.deltaTime*recoilBackSpeed);
	
		if(Mathf.Approximately(Quaternion.Dot(Quaternion.identity,backRotation),1))
			tiltingBack = false;
		else
			cameraRotator2.transform.localRotation = backRotation;
	}
	 
	//ROTATION RESET
	public virtual void ResetRotation()
	{
			Camera.main.transform.localEulerAngles = cameraOriginalRotation;
			hand.transform.localEulerAngles = armOriginalRotation;
	}
	public virtual void SetRotation()
	{
			cameraOriginalRotation.x = Camera.main.transform.localEulerAngles.x;
			cameraOriginalRotation.y = Camera.main.transform.localEulerAngles.y;
			
			armOriginalRotation.x = hand.transform.localEulerAngles.x;
			armOriginalRotation.y = hand.transform.localEulerAngles.y;
	}
	
	//MELEE BOB
	public float baseShakeTime = 1.5f;
	float shakeTimer = 0;
	public float baseShakeStrength = 0.4f;
	public float shakeSpeed = 10;
	Vector3 shakeTarget = Vector3.zero;
	/// <summary>
	/// Reads the mouse axes as a unit direction, eases cameraRotator toward a tilt of
	/// maxSlashBobAngle opposite to that direction, then eases back to identity at half speed.
	/// slashBobbing stays true meanwhile, which holds off ParryTiltBack in Update.
	/// </summary>
	public virtual IEnumerator SlashBob()
	{
		var mouseDirection = new Vector2(-Input.GetAxis("Mouse X"),Input.GetAxis("Mouse Y"));
		var amountX = 0f;
		var amountY = 0f;
		amountX = mouseDirection.normalized.x;
		amountY = mouseDirection.normalized.y;
		var to = Quaternion.Euler(maxSlashBobAngle*amountY, maxSlashBobAngle*amountX,0);
		var negativeTo = Quaternion.Euler(-maxSlashBobAngle*amountY, -maxSlashBobAngle*amountX,0);
		Quaternion rotationRotator = new Quaternion();
		slashBobbing = true;
		// Slerp covers only a fraction of the remaining angle per frame, so each loop ends when
		// the rotation is within Mathf.Approximately of its target.
		while(!Mathf.Approximately(Quaternion.Dot(rotationRotator,negativeTo),1))
		{
			rotationRotator = Quaternion.Slerp(cameraRotator.transform.localRotation,negativeTo,Time.deltaTime*slashBobSpeed);
			cameraRotator.transform.localRotation = rotationRotator;
			yield return new WaitForEndOfFrame();
		}
		
		while(!Mathf.Approximately(Quaternion.Dot(rotationRotator,Quaternion.identity),1))
		{
			rotationRotator = Quaternion.Slerp(cameraRotator.transform.localRotation,Quaternion.identity,Time.deltaTime*slashBobSpeed*0.5f);
			cameraRotator.transform.localRotation = rotationRotator;
			yield return new WaitForEndOfFrame();
		}
		slashBobbing = false;
	}
	
	/// <summary>
	/// Compared with squared distances, so 0.5 means about 0.707 units.
	/// </summary>
	float shakeDeltaThreshold = 0.5f;
	float slashBobStrength = 5;
	float slashBobSpeed = 10;
	float maxSlashBobAngle = 20;
	bool slashBobbing;
	
	/// <summary>
	/// Moves cameraRotator's local position toward a random point in a square of ±shakeStrength. It
	/// picks a new point whenever it is within the threshold, then eases back to zero after
	/// shakeTime. shakeTimer is a field, so starting another shake resets the timer that a running
	/// shake also reads.
	/// </summary>
	public virtual IEnumerator Shake(float shakeStrength, float shakeTime)
	{
		shakeTimer = 0;
		while(shakeTimer < shakeTime)
		{
			if((shakeTarget-cameraRotator.transform.localPosition).sqrMagnitude <= shakeDeltaThreshold*shakeStrength*shakeStrength)
				shakeTarget = new Vector3(Random.Range(-shakeStrength,shakeStrength),Random.Range(-shakeStrength,shakeStrength),0);
			else
				cameraRotator.transform.localPosition = Vector3.Slerp(cameraRotator.transform.localPosition,shakeTarget,Time.deltaTime*shakeSpeed);
			yield return new WaitForEndOfFrame();
			shakeTimer += Time.deltaTime;
		}
		// With strength 0.4 the position's magnitude never exceeds the square's corner (squared
		// 0.32, below 0.5), so this loop is skipped and the snap below returns it. At 0.8 (squared
		// 1.28) the loop does run.
		while(cameraRotator.transform.localPosition.sqrMagnitude > shakeDeltaThreshold)
		{
			cameraRotator.transform.localPosition = Vector3.Slerp(cameraRotator.transform.localPosition,Vector3.zero,Time.deltaTime*shakeSpeed);
			yield return new WaitForEndOfFrame();
		}
		cameraRotator.transform.localPosition = Vector3.zero;
	}
	
	/// <summary>
	/// Default shake: strength 0.4 for 1.5 seconds.
	/// </summary>
	public virtual void StartShake()
	{
		StartCoroutine(Shake(baseShakeStrength, baseShakeTime));
	}
	
	public virtual void StartLittleShake()
	{
		// Twice the strength for half the time: 0.8 for 0.75 seconds.
		StartCoroutine(Shake(baseShakeStrength*2, baseShakeTime*0.5f));
	}
	
	//SACK SMACK JERK (do not create garbage in this function!!)
	public AnimationCurve jerkCurveX;
	public AnimationCurve jerkCurveY;
	public Vector2 jerkMaxRotations;
	float durationMultiplier = 0.7f;
	/// <summary>
	/// Plays the pitch and yaw curves, scaled by jerkMaxRotations, over duration*0.7, then snaps
	/// cameraRotator to identity. For example, a duration of 1 plays over 0.7 s, sampling each
	/// curve at durationNow/0.7.
	/// </summary>
	public virtual IEnumerator SackSmackJerk(float duration)
	{
		var rotations = Vector3.zero;
		var durationNow = 0f;
		rotations.y = 0;
		durationNow = 0;
		while(durationNow <= duration*durationMultiplier)
		{
			rotations.x = jerkCurveX.Evaluate(durationNow/(duration*durationMultiplier))*jerkMaxRotations.x;
			rotations.y = jerkCurveY.Evaluate(durationNow/(duration*durationMultiplier))*jerkMaxRotations.y;
			cameraRotator.transform.localRotation = Quaternion.Euler(rotations);
			yield return new WaitForEndOfFrame();
			durationNow += Time.deltaTime;
		}
		cameraRotator.transform.localRotation = Quaternion.identity;
	}
	
	//LUNGE JERK (do not create garbage in this function!!)
	public AnimationCurve lungeJerkCurveX;
	public AnimationCurve lungeJerkCurveY;
	public AnimationCurve lungeJerkCurveZ;
	public AnimationCurve lungeJerkCurveFOV;
	public AnimationCurve lungeMoveCurve;
	public Vector3 lungeJerkMaxRotations;
	public Camera handsCam;
	public CharacterController playerCC;
	public float lungeCCMaxMove;
	float lungeDurationMultiplier = 1;
	float lungeMouseSensMulti = 0.1f;
	
	public float lungeFOVVariance;
	/// <summary>
	/// During the lunge, cameraRotator follows the curves, armRotator takes the inverse angles, and
	/// both cameras' field of view is offset from the main camera's starting value. Mouse
	/// sensitivity is cut to lungeMouseSensMulti of the stored pair and written back from that pair
	/// at the end.
	/// </summary>
	public virtual IEnumerator LungeJerk(float duration)
	{
		var initialFOV = Camera.main.fieldOfView;
		var rotations = Vector3.zero;
		var initialSens = new Vector2(mouselook2.sensitivityX, mouselook.sensitivityY);
		mouselook.sensitivityY = initialSens.y*lungeMouseSensMulti;
		mouselook2.sensitivityX = initialSens.x*lungeMouseSensMulti;
		
		var durationNow = 0f;
		rotations.y = 0;
		armRotator.transform.localRotation = Quaternion.identity;
		durationNow = 0;
		while(durationNow <= duration*lungeDurationMultiplier)
		{
			rotations.x = lungeJerkCurveX.Evaluate(durationNow/(duration*lungeDurationMultiplier))*lungeJerkMaxRotations.x;
			rotations.y = lungeJerkCurveY.Evaluate(durationNow/(duration*lungeDurationMultiplier))*lungeJerkMaxRotations.y;
			rotations.z = lungeJerkCurveZ.Evaluate(durationNow/(duration*lungeDurationMultiplier))*lungeJerkMaxRotations.z;
			
			cameraRotator.transform.localRotation = Quaternion.Euler(rotations);
			armRotator.transform.localRotation = Quaternion.Euler(-rotations);
			Camera.main.fieldOfView = lungeJerkCurveFOV.Evaluate(durationNow/(duration*lungeDurationMultiplier))*lungeFOVVariance+initialFOV;
			// handsCam is driven from the main camera's starting FOV, so both cameras hold that
			// same value once the lunge ends.
			handsCam.fieldOfView = lungeJerkCurveFOV.Evaluate(durationNow/(duration*lungeDurationMultiplier))*lungeFOVVariance+initialFOV;
			yield return new WaitForEndOfFrame();
			durationNow += Time.deltaTime;
		}
		cameraRotator.transform.localRotation = Quaternion.identity;
		armRotator.transform.localRotation = Quaternion.identity;
		Camera.main.fieldOfView = initialFOV;
		handsCam.fieldOfView = initialFOV;
		
		mouselook.sensitivityY = initialSens.y;
		mouselook2.sensitivityX = initialSens.x;
	}
	
	//WHIRLWIND SPIN (do not create garbage in this function!!)
	public AnimationCurve whirlwindSpinCurve;
	public AnimationCurve whirlwindJerkCurveX;
	public AnimationCurve whirlwindJerkCurveZ;
	public Vector3 whirlwindJerkMaxRotations;
	float whirlwindDurationMultiplier = 1;
	public float whirlwindDuration = 2;
	/// <summary>
	/// Turns off both MouseLooks and drives cameraRotator's yaw by the spin curve times -360, so a
	/// curve value of 1 is one full turn, with x and z wobble added. Under simpleAttacks, attacks
	/// are blocked for the duration; everything is restored after the loop.
	/// </summary>
	public virtual IEnumerator WhirlwindSpin(float duration)
	{
		var rotations = Vector3.zero;
		if(globalGameControls.simpleAttacks)
			GlobalGameControls.noAttack = true;
		mouselook.enabled = false;
		mouselook2.enabled = false;
		var durationNow = 0f;
		durationNow = 0;
		while(durationNow <= duration*whirlwindDurationMultiplier)
		{
			rotations.x = whirlwindJerkCurveX.Evaluate(durationNow/(duration*whirlwindDurationMultiplier))*whirlwindJerkMaxRotations.x;
			rotations.z = whirlwindJerkCurveZ.Evaluate(durationNow/(duration*whirlwindDurationMultiplier))*whirlwindJerkMaxRotations.z;
			rotations.y = whirlwindSpinCurve.Evaluate(durationNow/(duration*whirlwindDurationMultiplier))*-360f;
			cameraRotator.transform.localRotation = Quaternion.Euler(rotations);
			
			yield return new WaitForEndOfFrame();
			durationNow += Time.deltaTime;
		}
		cameraRotator.transform.localRotation = Quaternion.identity;
		mouselook.enabled = true;
		mouselook2.enabled = true;
		if(globalGameControls.simpleAttacks)
			GlobalGameControls.noAttack = false;
	}
	
	public AnimationCurve boostCurveLungeHook;
	public AnimationCurve boostCurveSuperlunge;
	public float boostSpeedLungeHook = 500;
	public float boostSpeedSuperlunge = 700;
	public float boostDurationLungeHook = 0.2f;
	public float boostDurationSuperlunge = 0.5f;
	
	public GameObject superlungeFXParent;
	public GameObject superlungeFX;
	public AnimationCurve superlungeFXCurve;
	public float superlungeFXDuration = 0.5f;
	/// <summary>
	/// Lunge and hook boost: 500 units per second at the curve's peak, for 0.2 s.
	/// </summary>
	public virtual void DoLungeHookBoost()
	{
		StartCoroutine(DoForwardBoost(boostSpeedLungeHook, boostCurveLungeHook, boostDurationLungeHook));
	}
	
	public virtual void DoSuperlungeBoost()
	{
		// Superlunge boost: 700 units per second at peak, for 0.5 s, with its visual effect
		// running alongside.
		StartCoroutine(DoForwardBoost(boostSpeedSuperlunge, boostCurveSuperlunge, boostDurationSuperlunge));
		StartCoroutine(DoSuperlungeFX());
	}
	/// <summary>
	/// Shows the effect parent and drives the material's _Cutoff from 1 down to 0 as the curve
	/// rises from 0 to 1. Since this is the shared material, every renderer using it sees the
	/// value, and the last one written stays after the parent is hidden.
	/// </summary>
	public virtual IEnumerator DoSuperlungeFX()
	{
		superlungeFXParent.SetActive(true);
		var t = 0f;
		while(t < superlungeFXDuration)
		{
			superlungeFX.renderer.sharedMaterial.SetFloat("_Cutoff",Mathf.Clamp01(1-superlungeFXCurve.Evaluate(t/superlungeFXDuration)));
			yield return new WaitForEndOfFrame();
			t += Time.deltaTime;
		}
		superlungeFXParent.SetActive(false);
	}
	
	public ParticleSystem whirlwindFXActual;
	public virtual void StartWhirlwindFX()
	{
		whirlwindFXActual.Play();
	}
	
	/// <summary>
	/// Does nothing unless the controller is grounded when it starts. While it runs, noMove also
	/// suspends sway and head bob, and noLandBob suppresses the landing dip.
	/// </summary>
	public virtual IEnumerator DoForwardBoost(float topSpeed, AnimationCurve speedCurve, float duration)
	{
		if(controller.isGrounded)
		{
			var origSO = controller.stepOffset;
			// stepOffset is zeroed for the dash and restored from origSO afterwards.
			controller.stepOffset = 0;
			float baseSpeed = 0;
			// Walk or run speed is kept under the boost only while forward input is held;
			// otherwise the boost starts from 0.
			if(Input.GetAxis("Vertical") > 0)
			{
				baseSpeed = globalGameControls.walkSpeed;
				if(Input.GetButton("Run"))
					baseSpeed = globalGameControls.runSpeed;
			}
			GlobalGameControls.noMove = true;
			GlobalGameControls.noAttack = true;
			noLandBob = true;
			var t = 0f;
			while(t < duration)
			{
				// Example: walkSpeed 6, topSpeed 500 and a curve value of 1 at 60 fps move 506/60,
				// about 8.4 units that frame. transform.forward is read every frame, so turning
				// steers the dash.
				controller.Move(transform.forward*(baseSpeed+topSpeed*speedCurve.Evaluate(t/duration))*Time.deltaTime);
				
				yield return new WaitForEndOfFrame();
				t += Time.deltaTime;
			}
			// noMove and noAttack are cleared here whatever they held before the boost.
			StartCoroutine(NoLandBobForABit());
			GlobalGameControls.noMove = false;
			GlobalGameControls.noAttack = false;
			controller.stepOffset = origSO;
		}
	}
	
	//SIDESWING JERKS
	//SIDE SWING JERK INFO CLASS
	[System.Serializable]
	public class JerkData
	{
		public AnimationCurve curveX;
		public AnimationCurve curveY;
		public AnimationCurve curveZ;
		public Vector3 maxRotations;
		public float durationMultiplier;
	}
	public JerkData sSJerkSideswingRightData;
	public JerkData sSJerkSideswingLeftData;
	public JerkData sSJerkSuperlungeData;
	public JerkData sSJerkLungeData;
	public JerkData sSJerkWhirlwindData;
	public JerkData sSJerkHookData;
	public JerkData sSJerkMData;
	public JerkData sSJerkAAxeData;
	public JerkData sSJerkBAxeData;
	public JerkData sSJerkCAxeData;
	public JerkData sSJerkDAxeData;
	public JerkData sSJerkMAxeData;
	public JerkData sSJerkAMaceData;
	public JerkData sSJerkBMaceData;
	public JerkData sSJerkCMaceData;
	public JerkData sSJerkMMaceData;
	/// <summary>
	/// Indexed by weapon slot type in GetJerkData: entry 0 for types 1 and 16, 1 for type 2, and 2
	/// for type 3, so both arrays need at least three entries.
	/// </summary>
	public JerkData[] sSJerkMRightDatas;
	public JerkData[] sSJerkMLeftDatas;

	/// <summary>
	/// Maps an attack type and the equipped melee slot type to jerk data. Types 401, 400, 300 and
	/// 50 apply for any weapon. The rest depend on meleeWeaponSlotType. For slot types 2 and 3, and
	/// for any other slot type, an unlisted type leaves the result null. Types 300 and 0/1 on slot
	/// types 1 and 16 build a new object on each call; the others return the shared inspector
	/// instance.
	/// </summary>
	public virtual JerkData GetJerkData(int sSType)
	{
		JerkData jD = null;
		if(sSType == 401)
			jD = sSJerkSuperlungeData;
		else if (sSType == 400)
			jD = sSJerkWhirlwindData;

		else
		{
			if(sSType == 300) //heavy version of these types
			{
				jD = new JerkData();
				jD.curveX = sSJerkHeavyCurveX;
				jD.curveY = sSJerkHeavyCurveY;
				jD.curveZ = sSJerkHeavyCurveZ;
				jD.maxRotations = sSJerkHeavyMaxRotations;
				jD.durationMultiplier = sSJerkHeavyDurationMultiplier;
			}
		
		else if(sSType == 50)
			jD = sSJerkHookData;
		else if(inventory.meleeWeaponSlotType == 1 || inventory.meleeWeaponSlotType == 16)
		{
			jD = new JerkData();
			
			if(sSType == 0)
			{
				jD.curveX = sSJerkACurveX;
				jD.curveY = sSJerkACurveY;
				jD.curveZ = sSJerkACurveZ;
				jD.maxRotations = sSJerkAMaxRotations;
				jD.durationMultiplier = sSJerkADurationMultiplier;
				
				// Slot type 1 gets this factor here and shortswordMaxRotMulti again in SSJerkAll.
				// For example, 0.5 and 0.8 give 0.4 of the base rotation.
				if(inventory.meleeWeaponSlotType == 1) //shortsword
					jD.maxRotations *= shortswordMaxRotMultiSmall;
			}
			else if(sSType == 1)
			{
				jD.curveX = sSJerkBCurveX;
				jD.curveY = sSJerkBCurveY;
				jD.curveZ = sSJerkBCurveZ;
				jD.maxRotations = sSJerkBMaxRotations;
				jD.durationMultiplier = sSJerkBDurationMultiplier;
				
				if(inventory.meleeWeaponSlotType == 1) //shortsword
					jD.maxRotations *= shortswordMaxRotMultiSmall;
			}
			else if(sSType == 200) //mobius
				jD = sSJerkMData;
			else if(sSType == 201) // mobius right down
				jD = sSJerkMRightDatas[0];
			else if(sSType == 202) // mobius left down
				jD = sSJerkMLeftDatas[0];
			else if(sSType == 203)
				jD = sSJerkLungeData;
		}
		else if(inventory.meleeWeaponSlotType == 2)
		{
			if(sSType == 0)
				jD = sSJerkAAxeData;
			else if(sSType == 1)
				jD = sSJerkBAxeData;
			else if(sSType == 2)
				jD = sSJerkCAxeData;
			else if(sSType == 3)
				jD = sSJerkDAxeData;
			else if(sSType == 200) //mobius
				jD = sSJerkMAxeData;
			else if(sSType == 201) // mobius right down
				jD = sSJerkMRightDatas[1];
			else if(sSType == 202) // mobius left down
				jD = sSJerkMLeftDatas[1];
			else if(sSType == 204)
				jD = sSJerkHookData;
		}
		else if(inventory.meleeWeaponSlotType == 3)
		{
			if(sSType == 0)
				jD = sSJerkAMaceData;
			else if(sSType == 1)
				jD = sSJerkBMaceData;
			else if(sSType == 2)
				jD = sSJerkCMaceData;
			else if(sSType == 200) //mobius
				jD = sSJerkMMaceData;
			else if(sSType == 201) // mobius right down
				jD = sSJerkMRightDatas[2];
			else if(sSType == 202) // mobius left down
				jD = sSJerkMLeftDatas[2];
			else if(sSType == 204)
				jD = sSJerkHookData;
		}
		}
		return jD;
	}
	
	public AnimationCurve sSJerkHeavyCurveX;
	public AnimationCurve sSJerkHeavyCurveY;
	public AnimationCurve sSJerkHeavyCurveZ;
	public Vector3 sSJerkHeavyMaxRotations;
	public float sSJerkHeavyDurationMultiplier = 1;
	/// <summary>
	/// Plays the heavy curves on cameraRotator, with their inverse on armRotator, for duration
	/// times the heavy multiplier, then snaps both to identity without blending from any earlier
	/// tilt.
	/// </summary>
	public virtual IEnumerator SSJerkHeavy(float duration)
	{
		var rotations = Vector3.zero;

		var durationNow = 0f;
		armRotator.transform.localRotation = Quaternion.identity;
		durationNow = 0;
		while(durationNow <= duration*sSJerkHeavyDurationMultiplier)
		{
			rotations.x = sSJerkHeavyCurveX.Evaluate(durationNow/(duration*sSJerkHeavyDurationMultiplier))*sSJerkHeavyMaxRotations.x;
			rotations.y = sSJerkHeavyCurveY.Evaluate(durationNow/(duration*sSJerkHeavyDurationMultiplier))*sSJerkHeavyMaxRotations.y;
			rotations.z = sSJerkHeavyCurveZ.Evaluate(durationNow/(duration*sSJerkHeavyDurationMultiplier))*sSJerkHeavyMaxRotations.z;
			cameraRotator.transform.localRotation = Quaternion.Euler(rotations);
			armRotator.transform.localRotation = Quaternion.Euler(-rotations);
			yield return new WaitForEndOfFrame();
			durationNow += Time.deltaTime;
		}
		cameraRotator.transform.localRotation = Quaternion.identity;
		armRotator.transform.localRotation = Quaternion.identity;
	}
	
	public float shortswordMaxRotMulti;
	public float shortswordMaxRotMultiSmall;
	public AnimationCurve sSJerkACurveX;
	public AnimationCurve sSJerkACurveY;
	public AnimationCurve sSJerkACurveZ;
	public Vector3 sSJerkAMaxRotations;
	public float sSJerkADurationMultiplier = 1;
	/// <summary>
	/// Like SSJerkHeavy but blends from cameraRotator's starting angles into the curves, so a jerk
	/// started while another left the rotator tilted does not jump.
	/// </summary>
	public virtual IEnumerator SSJerkA(float duration)
	{
		var rotations = Vector3.zero;

		var durationNow = 0f;
		armRotator.transform.localRotation = Quaternion.identity;
		Vector3 remainders = cameraRotator.transform.localEulerAngles;
		var remAmount = 0f;
		durationNow = 0;
		while(durationNow <= duration*sSJerkADurationMultiplier)
		{
			rotations.x = sSJerkACurveX.Evaluate(durationNow/(duration*sSJerkADurationMultiplier))*sSJerkAMaxRotations.x;
			rotations.y = sSJerkACurveY.Evaluate(durationNow/(duration*sSJerkADurationMultiplier))*sSJerkAMaxRotations.y;
			rotations.z = sSJerkACurveZ.Evaluate(durationNow/(duration*sSJerkADurationMultiplier))*sSJerkAMaxRotations.z;
			
			// The blend weight falls from 1 to 0 over the first 30% of the jerk. With a duration
			// of 1 and multiplier 1 it is 1 at 0 s, 0.5 at 0.15 s, and 0 from 0.3 s onward.
			remAmount = Mathf.Clamp01(1-durationNow/((duration*sSJerkADurationMultiplier)*remainderFadeDurationMulti));
			// LerpAngle takes the short way round, so a remainder of 350 blending with a curve
			// value of 5 passes through 0, not 180.
			rotations.x = Mathf.LerpAngle(rotations.x,remainders.x,remAmount);
			rotations.y = Mathf.LerpAngle(rotations.y,remainders.y,remAmount);
			rotations.z = Mathf.LerpAngle(rotations.z,remainders.z,remAmount);
			
			
			cameraRotator.transform.localRotation = Quaternion.Euler(rotations);
			armRotator.transform.localRotation = Quaternion.Euler(-rotations);
			yield return new WaitForEndOfFrame();
			durationNow += Time.deltaTime;
		}
		cameraRotator.transform.localRotation = Quaternion.identity;
		armRotator.transform.localRotation = Quaternion.identity;
	}
	
	public AnimationCurve sSJerkBCurveX;
	public AnimationCurve sSJerkBCurveY;
	public AnimationCurve sSJerkBCurveZ;
	public Vector3 sSJerkBMaxRotations;
	public float sSJerkBDurationMultiplier = 1;
	float remainderFadeDurationMulti = 0.3f;
	public virtual IEnumerator SSJerkB(float duration)
	{
		var rotations = Vector3.zero;

		var durationNow = 0f;
		armRotator.transform.localRotation = Quaternion.identity;
		Vector3 remainders = cameraRotator.transform.localEulerAngles;
		var remAmount = 0f;
		durationNow = 0;
		while(durationNow <= duration*sSJerkBDurationMultiplier)
		{
			rotations.x = sSJerkBCurveX.Evaluate(durationNow/(duration*sSJerkBDurationMultiplier))*sSJerkBMaxRotations.x;
			rotations.y = sSJerkBCurveY.Evaluate(durationNow/(duration*sSJerkBDurationMultiplier))*sSJerkBMaxRotations.y;
			rotations.z = sSJerkBCurveZ.Evaluate(durationNow/(duration*sSJerkBDurationMultiplier))*sSJerkBMaxRotations.z;
			
			remAmount = Mathf.Clamp01(1-durationNow/((duration*sSJerkBDurationMultiplier)*remainderFadeDurationMulti));
			rotations.x = Mathf.LerpAngle(rotations.x,remainders.x,remAmount);
			rotations.y = Mathf.LerpAngle(rotations.y,remainders.y,remAmount);
			rotations.z = Mathf.LerpAngle(rotations.z,remainders.z,remAmount);
			
			cameraRotator.transform.localRotation = Quaternion.Euler(rotations);
			armRotator.transform.localRotation = Quaternion.Euler(-rotations);
			yield return new WaitForEndOfFrame();
			durationNow += Time.deltaTime;
		}
		cameraRotator.transform.localRotation = Quaternion.identity;
		armRotator.transform.localRotation = Quaternion.identity;
	}
	
	/// <summary>
	/// Set by BreakSSJerk and read by SSJerkAll's loop. Because it is cleared only when an
	/// SSJerkAll finishes, setting it while none is running makes the next one skip its loop
	/// entirely.
	/// </summary>
	bool breakJerkNow = false;
	/// <summary>
	/// Type 400 hands off to WhirlwindSpin and returns. 203 and 204 start the lunge-hook boost, and
	/// 401 starts the superlunge boost alongside the jerk. The type must map to data for the
	/// current weapon; a null result stops this coroutine with an exception at its first use.
	/// </summary>
	public virtual IEnumerator SSJerkAll(float duration, int sSType)
	{
		if(sSType == 400)
		{
			StartCoroutine(WhirlwindSpin(whirlwindDuration));
			yield break;
		}
		if(sSType == 203 || sSType == 204)
			DoLungeHookBoost();
		else if (sSType == 401)
			DoSuperlungeBoost();

		var jD = GetJerkData(sSType);
		
		var rotations = Vector3.zero;

		var durationNow = 0f;
		armRotator.transform.localRotation = Quaternion.identity;
		Vector3 remainders = cameraRotator.transform.localEulerAngles;
		var remAmount = 0f;
		durationNow = 0;
		
		
		Vector3 maxRotsActual = Vector3.zero;
		// maxRotations is copied into a local before scaling, so the shortsword factor never
		// alters the shared JerkData instances.
		maxRotsActual = jD.maxRotations;
		if(inventory.meleeWeaponSlotType == 1) //shortsword
			maxRotsActual *= shortswordMaxRotMulti;
		while(durationNow <= duration*jD.durationMultiplier && !breakJerkNow)
		{
			rotations.x = jD.curveX.Evaluate(durationNow/(duration*jD.durationMultiplier))*maxRotsActual.x;
			rotations.y = jD.curveY.Evaluate(durationNow/(duration*jD.durationMultiplier))*maxRotsActual.y;
			rotations.z = jD.curveZ.Evaluate(durationNow/(duration*jD.durationMultiplier))*maxRotsActual.z;
			
			remAmount = Mathf.Clamp01(1-durationNow/((duration*jD.durationMultiplier)*remainderFadeDurationMulti));
			rotations.x = Mathf.LerpAngle(rotations.x,remainders.x,remAmount);
			rotations.y = Mathf.LerpAngle(rotations.y,remainders.y,remAmount);
			rotations.z = Mathf.LerpAngle(rotations.z,remainders.z,remAmount);
			
			cameraRotator.transform.localRotation = Quaternion.Euler(rotations);
			armRotator.transform.localRotation = Quaternion.Euler(-rotations);
			yield return new WaitForEndOfFrame();
			durationNow += Time.deltaTime;
		}
		// When interrupted, the rotators are not reset; one QuaternionTiltBack step is taken on
		// cameraRotator2, and the flag is cleared for the next jerk.
		if(breakJerkNow)
		{
			QuaternionTiltBack();
			breakJerkNow = false;
		}
		else
		{
			cameraRotator.transform.localRotation = Quaternion.identity;
			armRotator.transform.localRotation = Quaternion.identity;
		}
	}
	
	public virtual void BreakSSJerk()
	{
		breakJerkNow = true;
	}

	//RECOIL BOB
	float maxRecoilAngleUp = 15;
	float maxRecoilAngleRight = 4;
	float recoilBackSpeed = 5;
	float recoilUpSpeed = 60;
	Vector3 recoilRotation = Vector3.zero;
	Vector2 currentRecoil;
	
	Vector2 currentAmount = Vector2.zero;
	Vector2 recoilAmount;
	float recoilRecoveryRate;
	float recoilRecoveryMultiplier = 2;					
	public float newRecoilTimeDown = 3;
	public float newRecoilTimeUp = 0.1f;
	public float maxRAUPerSecond = 30;
	public float maxRADPerSecond = -15;
	float nRBTimer = 0;
	bool nRBing = false;
	
	float previousRecoilXam = 0;
	/// <summary>
	/// Feeds a per-frame value to the camera MouseLook through SetAdditionalRotationY: a rise phase
	/// of newRecoilTimeUp, then a return phase of newRecoilTimeDown. If one is already running, a
	/// new call only rewinds that one's timer to the start of the rise and exits, so repeated shots
	/// extend it with the original amounts instead of stacking.
	/// </summary>
	public virtual IEnumerator RecoilBobNew(float amountUp, float recoveryRate)
	{
		if(nRBing)
		{
			nRBTimer = -newRecoilTimeUp;
			yield break;
		}
		nRBing = true;
		var val = 0f;
		// PingPong keeps the jittered value in [0,0.75], which is multiplied by currentAmount.y
		// before 0.25 is subtracted. With no recoil running, currentAmount.y is 0, so the first
		// shot gets -0.25.
		var currentRecoilXam = currentAmount.y*Mathf.PingPong(previousRecoilXam+0.25f+Random.Range(-0.2f,0.2f),0.75f)-0.25f;
		nRBTimer = -newRecoilTimeUp;
		while(nRBTimer < newRecoilTimeDown)
		{
				if(nRBTimer < 0)
				{
					// Example at 60 fps with amountUp 1: the rise passes 0.5 per frame for about
					// six frames, and recoveryRate 0.2 then passes -0.05 per frame for three
					// seconds.
					val = amountUp*maxRAUPerSecond*Time.deltaTime;
					// currentAmount.y goes from the full amountUp times the value down to 0 at the
					// peak, then back up over the return phase, before it is zeroed after the
					// loop.
					currentAmount.y = (Mathf.Abs(nRBTimer)/newRecoilTimeUp)*amountUp*currentRecoilXam;
				}
				else
				{
					val = recoveryRate*maxRADPerSecond*Time.deltaTime;
					currentAmount.y = (nRBTimer/newRecoilTimeDown)*amountUp*currentRecoilXam;
				}
				mouselook.SetAdditionalRotationY(val);
				// Stored so the next shot's PingPong continues from this shot's value.
				previousRecoilXam = currentRecoilXam;
			yield return new WaitForEndOfFrame();
			nRBTimer += Time.deltaTime;
			
		}
		
		mouselook.SetAdditionalRotationY(0);
		currentAmount.y = 0;
		nRBing = false;
	}
	 
	/// <summary>
	/// StartCoroutine runs the coroutine up to its first yield, so currentAmount.y is already set
	/// when read below. For example, a first shot with amountUp 1 gives -0.25 and a yaw target of
	/// -1 degree. Only the yaw of tiltRotation is set here, and tilting hands the motion to Update.
	/// </summary>
	public virtual void RecoilBob(float amountUp, float recoveryRate)
	{
		StartCoroutine(RecoilBobNew(amountUp, recoveryRate));
		recoilRecoveryRate = recoveryRate;
		tiltRotation.y = Mathf.Clamp(currentAmount.y, -1, 1)*maxRecoilAngleRight;
		tilting = true;
	}

	//FIXED UPDATE
	
	float fixedToNormalMulti;
	/// <summary>
	/// Runs sway and bob on the physics step unless sneaking or movement is blocked, then records
	/// the cursor for MouseDirection.
	/// </summary>
	public virtual void FixedUpdate ()
	{
		if(!(sneaking || GlobalGameControls.noMove))
		{		
			SideSway();
			HeadBob();
		}

		previousMousePosition = Input.mousePosition;
	}
	
	/// <summary>
	/// Per-frame order: head bob, then recoil tilt or tilt-back (only one per frame), then parry
	/// tilt, then landing detection.
	/// </summary>
	public virtual void Update()
	{
		if(!(sneaking || GlobalGameControls.noMove))
		{	
			HeadBob();
		}
		//Recoil
		if(tilting)
		{
			QuaternionTilt();
		}
		else if(tiltingBack)
		{
			QuaternionTiltBack();
			if(currentAmount.x > 0 || currentAmount.y > 0)
			{
				// Scales the per-step rate to this frame's length. Example: rate 0.1 with
				// multiplier 2, a 0.02 s fixed step and 60 fps removes 0.2 × 0.833, about 0.167,
				// this frame.
				fixedToNormalMulti = Time.deltaTime/Time.fixedDeltaTime;
				currentAmount.x = currentAmount.x-recoilRecoveryRate*recoilRecoveryMultiplier*fixedToNormalMulti;
				if(currentAmount.x < 0)
					currentAmount.x = 0;
			}
		}
		//Parry Tilt
		if((ArmMove.parrying && !globalGameControls.simpleParrying) || (ArmMove.targeting && !globalGameControls.simpleAttacks))
		{
			ParryTilt();
			parryTilting = true;
		}
		else
		{
			// DeltaAngle gives the signed shortest step from the arm's yaw to 0. When it is at
			// most 0.1, the yaw is snapped to 0 once and parryTilting is cleared; otherwise
			// ParryTiltBack eases both rotators home, but not while SlashBob runs.
			if(Mathf.DeltaAngle(armRotator.transform.localEulerAngles.y,0) <= 0.1f)
			{
				if(parryTilting)
				{
					parryTilting = false;
					var newLocal = 0;
					var thisTransformLocal = armRotator.transform.localEulerAngles;
					thisTransformLocal.y = newLocal;
					armRotator.transform.localEulerAngles = thisTransformLocal;
				}
			}else if(parryTilting && !slashBobbing)
			{
				ParryTiltBack();
			}
		}
		if(GlobalGameControls.inGameControls)
			LandBob();
	}
	
	static public bool parryTilting = false;
	float parryTiltMaxAngle = 12;
	float parryTiltSpeed = 5;
	/// <summary>
	/// Turns the cursor's offset from the screen centre into a 0..1 fraction per axis and a sign.
	/// The camera tilts toward the cursor by up to parryTiltMaxAngle, while the arm target uses the
	/// unsigned fractions negated. Example: on a 1920 wide screen a cursor at x = 1440 gives 0.5,
	/// so the camera yaw target is +6 degrees.
	/// </summary>
	public virtual void ParryTilt()
	{
		var x = 0f;
		var y = 0f;
		var rotX = 0f;
		var rotY = 0f;
		if(Input.mousePosition.x <= Screen.width/2)
		{
			x = (Screen.width/2 - Input.mousePosition.x)/(Screen.width/2);
			rotX = -1;
		}
		else
		{
			x = (Input.mousePosition.x - Screen.width/2)/(Screen.width/2);
			rotX = 1;
		}
		if(Input.mousePosition.y <= Screen.height/2)
		{
			y = (Screen.height/2 - Input.mousePosition.y)/(Screen.height/2);
			rotY = 1;
		}
		else
		{
			y = (Input.mousePosition.y - Screen.height/2)/(Screen.height/2);
			rotY = -1;
		}
		var parryTilt = Quaternion.Euler(parryTiltMaxAngle*y*rotY,parryTiltMaxAngle*x*rotX,0);
		var parryTiltHands = Quaternion.Euler(-parryTiltMaxAngle*y,-parryTiltMaxAngle*x,0);
		// Each frame covers deltaTime*5 of the remaining angle, about 8% at 60 fps, so the tilt
		// eases in rather than snapping.
		var rawRot = Quaternion.Slerp(cameraRotator2.transform.localRotation, parryTilt,Time.deltaTime*parryTiltSpeed);
		var rawRotHands = Quaternion.Slerp(armRotator.transform.localRotation, parryTiltHands,Time.deltaTime*parryTiltSpeed);
		cameraRotator2.transform.localRotation = rawRot;
		armRotator.transform.localRotation = rawRotHands;
	}
	
	public virtual void ParryTiltBack()
	{
		// Returns at twice the tilt-in rate.
		var rawRot = Quaternion.Slerp(cameraRotator2.transform.localRotation, Quaternion.identity,Time.deltaTime*parryTiltSpeed*2);
		var rawRotHands = Quaternion.Slerp(armRotator.transform.localRotation, Quaternion.identity,Time.deltaTime*parryTiltSpeed*2);
		cameraRotator2.transform.localRotation = rawRot;
		armRotator.transform.localRotation = rawRotHands;
	}
	
	//Shoving Camera
	float baseShoveStrength = 0.5f;
	float shoveSpeed = 0.15f;
	/// <summary>
	/// The effective strength is (strength - resistance)/(strength + resistance) × 0.5, and nothing
	/// happens unless strength exceeds resistance. For example, 3 against 1 gives 0.25. angle is in
	/// radians, so 0 gives a rotation of (-0.25, 0, 0).
	/// </summary>
	public virtual IEnumerator Shove(float strength, float angle)
	{
		float actualStrength = 0;
		float playerResistance;
		playerResistance = (float)characterData.GetCameraShoveResistance();
		actualStrength = strength-playerResistance;
		if(actualStrength > 0)
		{
			actualStrength = (actualStrength/(strength+playerResistance))*baseShoveStrength;
			var shoveRotation = new Vector3();
			shoveRotation.x = -(Mathf.Cos(angle)*actualStrength);
			shoveRotation.y = Mathf.Sin(angle)*actualStrength;
			// Tracing angle 0 through MoveToFinalRotation: magnitude 0.25 and speed 0.15 give 2
			// steps, so three physics steps of about 6.67 degrees yaw each, -20 degrees in total,
			// with no pitch. A caller yielding on Shove resumes after that finishes.
			yield return StartCoroutine(MoveToFinalRotation(shoveRotation, shoveSpeed));
		}
	}
}
