/*
 * Plays attack vocals and weapon sounds, and moves the arm between poses by writing upper arm,
 * forearm, hand and weapon angles through SetAngles at each step. Each sound picks a random clip
 * from the active character's race arrays. The move coroutines take GetAngles as the start, work
 * out per-step or per-second rates from Differences against the target, and share the
 * moveToRunning flag. They set it on entry and check it every step, so code elsewhere can halt a
 * move by clearing it.
 */
using UnityEngine;
using System.Collections;

public partial class ArmMove : MonoBehaviour{
	
	//------------------------------------------------------------
	// Public Functions
	//------------------------------------------------------------
	public virtual void PlayLungeSound()
	{
		// play vocal cords
		AudioClip heavyBreathingClip = (characterData as CharacterData).activeCharacter.race.sounds.lunge[Random.Range(0, (characterData as CharacterData).activeCharacter.race.sounds.lunge.Length)];
		(keyboardInterface as KeyboardInterface).ResetHeavyBreathing();
		// Turning off looping and stopping the source cuts any clip already playing on it before
		// the one-shot starts. Random.Range with ints excludes the upper bound, so the index is
		// valid for any non-empty array.
		vocalsAudioSource.loop = false;
		vocalsAudioSource.Stop();
		vocalsAudioSource.PlayOneShot(heavyBreathingClip);
		
		// play weapon
		AudioClip fireSwooshClip = (globalGameControls as GlobalGameControls).sounds.fireSwoosh;
		weaponAudioSource.Stop();
		// The random pitch varies each swoosh, and it stays on the source for the clips that
		// follow.
		weaponAudioSource.pitch = Random.Range(0.8f, 1.2f);
		weaponAudioSource.PlayOneShot(fireSwooshClip);
	}
	
	public virtual IEnumerator PlayWhirlwindSound()
	{
		// The vocal is delayed by lungeSoundDelay seconds so it plays after the whirlwind starts
		// rather than at once.
		yield return new WaitForSeconds(lungeSoundDelay);
		AudioClip heavyBreathingClip = (characterData as CharacterData).activeCharacter.race.sounds.whirlwind[Random.Range(0, (characterData as CharacterData).activeCharacter.race.sounds.whirlwind.Length)];
		(keyboardInterface as KeyboardInterface).ResetHeavyBreathing();
		vocalsAudioSource.loop = false;
		vocalsAudioSource.Stop();
		vocalsAudioSource.PlayOneShot(heavyBreathingClip);
	}
	
	public virtual void PlayChargeSwingSound()
	{
		// play vocal cords
		AudioClip heavyBreathingClip = (characterData as CharacterData).activeCharacter.race.sounds.chargeSwing[Random.Range(0, (characterData as CharacterData).activeCharacter.race.sounds.chargeSwing.Length)];
		(keyboardInterface as KeyboardInterface).ResetHeavyBreathing();
		vocalsAudioSource.loop = false;
		vocalsAudioSource.Stop();
		vocalsAudioSource.PlayOneShot(heavyBreathingClip);
	}
	
	
	//------------------------------------------------------------
	// State Movement Functions
	//------------------------------------------------------------
	
	// Effects: seed angles When Just Turned Back To Idle From Whirlwind/Charge/Lunge
	IEnumerator RunningIdleArmsGenome(ArmAngles angles, float speed)
	{
		// speed is a step count. In slow motion, unless a static animation is running, the count
		// is divided by slowMoMulti. For example, 10 with multi 0.5 gives 20 steps.
		float speedUsed = speed;
		if (((globalGameControls as GlobalGameControls).slowMo) && (!(runningStaticAnim)))
			speedUsed *= 1/(globalGameControls as GlobalGameControls).slowMoMulti;
		ArmAngles anglesStart = GetAngles();
		ArmAngles anglesDifference = new ArmAngles();
		ArmAngles anglesTarget = new ArmAngles();

		ArmAngles anglesSpeed = new ArmAngles();
		anglesTarget = MakeRightAngles(angles);
		anglesDifference = Differences(anglesStart, anglesTarget);
		
		ArmAngles changeSigns = new ArmAngles();
		changeSigns.upperArm = new Vector3(Mathf.Sign(angles.upperArm.x), Mathf.Sign(angles.upperArm.y), Mathf.Sign(angles.upperArm.z));
		changeSigns.forearm = new Vector3(Mathf.Sign(angles.forearm.x), Mathf.Sign(angles.forearm.y), Mathf.Sign(angles.forearm.z));
		changeSigns.hand = new Vector3(Mathf.Sign(angles.hand.x), Mathf.Sign(angles.hand.y), Mathf.Sign(angles.hand.z));
		changeSigns.weapon = new Vector3(Mathf.Sign(angles.weapon.x), Mathf.Sign(angles.weapon.y), Mathf.Sign(angles.weapon.z));
		
		anglesSpeed.upperArm = anglesDifference.upperArm / speedUsed;
		anglesSpeed.forearm = anglesDifference.forearm / speedUsed;
		anglesSpeed.hand = anglesDifference.hand / speedUsed;
		anglesSpeed.weapon = anglesDifference.weapon / speedUsed;

		ArmAngles workingAngles = new ArmAngles();
		moveToRunning = true;
		// Step i writes anglesStart minus i/speedUsed of the difference, and each step waits for a
		// fixed update. A fractional count ends early: 10.5 stops at i=10, about 95% of the way.
		// If moveToRunning is cleared, the remaining passes neither write nor yield.
		for (int i = 0; i <= speedUsed; i++) {
			if (moveToRunning) {
				// With a static animation in slow motion the step writes nothing but still waits,
				// so the arm holds still for the steps.
				if ((!(runningStaticAnim)) || (!((globalGameControls as GlobalGameControls).slowMo)))
				{
					workingAngles.upperArm = anglesStart.upperArm - anglesSpeed.upperArm*i;
					workingAngles.forearm = anglesStart.forearm - anglesSpeed.forearm*i;
					workingAngles.hand = anglesStart.hand - anglesSpeed.hand*i;
					workingAngles.weapon = anglesStart.weapon - anglesSpeed.weapon*i;
					SetAngles(workingAngles);
				}
				yield return new WaitForFixedUpdate();
			}
		}
		moveToRunning = false;
	}

	// Effects: seed angles When Just Turned Back To Idle From Whirlwind/Charge/Lunge
	// Effects: find speed when starting running animation 
	IEnumerator RunningIdleArms(ArmAngles angles, float speed)
	{
		ArmAngles anglesStart = GetAngles();
		ArmAngles anglesDifference = new ArmAngles();
		ArmAngles anglesTarget = new ArmAngles();

		ArmAngles anglesSpeed = new ArmAngles();
		anglesTarget = MakeRightAngles(angles);
		anglesDifference = Differences(anglesStart, anglesTarget);
		anglesSpeed.upperArm = anglesDifference.upperArm / speed;
		anglesSpeed.forearm = anglesDifference.forearm / speed;
		anglesSpeed.hand = anglesDifference.hand / speed;
		anglesSpeed.weapon = anglesDifference.weapon / speed;

		ArmAngles workingAngles = new ArmAngles();
		moveToRunning = true;
		for (int i = 0; i <= speed; i++) {
			if (moveToRunning) {
				workingAngles.upperArm = anglesStart.upperArm - anglesSpeed.upperArm*i;
				workingAngles.forearm = anglesStart.forearm - anglesSpeed.forearm*i;
				workingAngles.hand = anglesStart.hand - anglesSpeed.hand*i;
				workingAngles.weapon = anglesStart.weapon - anglesSpeed.weapon*i;
				SetAngles(workingAngles);

				yield return new WaitForEndOfFrame();
			}
		}
		moveToRunning = false;
	}
	
	
	// Effects: Moves between any arm angles at varying speed
	IEnumerator MoveToSmart(ArmAngles angles, float speed)
	{
		ArmAngles anglesStart = GetAngles();
		ArmAngles anglesDifference = new ArmAngles();
		ArmAngles anglesTarget = new ArmAngles();
		
		ArmAngles changeSigns = new ArmAngles();
		changeSigns.upperArm = new Vector3(Mathf.Sign(angles.upperArm.x), Mathf.Sign(angles.upperArm.y), Mathf.Sign(angles.upperArm.z));
		changeSigns.forearm = new Vector3(Mathf.Sign(angles.forearm.x), Mathf.Sign(angles.forearm.y), Mathf.Sign(angles.forearm.z));
		changeSigns.hand = new Vector3(Mathf.Sign(angles.hand.x), Mathf.Sign(angles.hand.y), Mathf.Sign(angles.hand.z));
		changeSigns.weapon = new Vector3(Mathf.Sign(angles.weapon.x), Mathf.Sign(angles.weapon.y), Mathf.Sign(angles.weapon.z));
		anglesTarget = MakeRightAngles(angles);
		anglesDifference = Differences(anglesStart, anglesTarget);
		ArmAngles anglesSpeed = new ArmAngles();
		anglesSpeed.upperArm = anglesDifference.upperArm / speed;
		anglesSpeed.forearm = anglesDifference.forearm / speed;
		anglesSpeed.hand = anglesDifference.hand / speed;
		anglesSpeed.weapon = anglesDifference.weapon / speed;
		float moveToSpeed = 0;
		float startAngle = Mathf.DeltaAngle(GetAngles().upperArm.x, angles.upperArm.x);
		ArmAngles workingAngles = GetAngles();
		moveToRunning = true;
		int i = 0;
		// Ends when upper-arm x equals the target exactly, when moveToRunning is cleared, or after
		// 500 frames. If the curve evaluates to 0 at progress 0 the arm never moves, and only the
		// 500-frame cap ends it.
		while (GetAngles().upperArm.x != angles.upperArm.x && moveToRunning && i < 500)
		{
			moveToSpeed = smoothMoveCurve.Evaluate(1-Mathf.Clamp01(Mathf.DeltaAngle(GetAngles().upperArm.x, angles.upperArm.x)/startAngle));
			print(Mathf.DeltaAngle(GetAngles().upperArm.x, angles.upperArm.x)+"  /  "+startAngle);
			i++;
			workingAngles.upperArm = new Vector3(Mathf.MoveTowardsAngle(workingAngles.upperArm.x, angles.upperArm.x, anglesSpeed.upperArm.x*Time.deltaTime*moveToSpeed),
			                                     Mathf.MoveTowardsAngle(workingAngles.upperArm.y, angles.upperArm.y, anglesSpeed.upperArm.y*Time.deltaTime*moveToSpeed),
			                                     Mathf.MoveTowardsAngle(workingAngles.upperArm.z, angles.upperArm.z, anglesSpeed.upperArm.z*Time.deltaTime*moveToSpeed));
			workingAngles.forearm = new Vector3(Mathf.MoveTowardsAngle(workingAngles.forearm.x, angles.forearm.x, anglesSpeed.forearm.x*Time.deltaTime*moveToSpeed),
			                                    Mathf.MoveTowardsAngle(workingAngles.forearm.y, angles.forearm.y, anglesSpeed.forearm.y*Time.deltaTime*moveToSpeed),
			                                    Mathf.MoveTowardsAngle(workingAngles.forearm.z, angles.forearm.z, anglesSpeed.forearm.z*Time.deltaTime*moveToSpeed));
			workingAngles.hand = new Vector3(Mathf.MoveTowardsAngle(workingAngles.hand.x, angles.hand.x, anglesSpeed.hand.x*Time.deltaTime*moveToSpeed),
			                                 Mathf.MoveTowardsAngle(workingAngles.hand.y, angles.hand.y, anglesSpeed.hand.y*Time.deltaTime*moveToSpeed),
			                                 Mathf.MoveTowardsAngle(workingAngles.hand.z, angles.hand.z, anglesSpeed.hand.z*Time.deltaTime*moveToSpeed));
			workingAngles.weapon = new Vector3(Mathf.MoveTowardsAngle(workingAngles.weapon.x, angles.weapon.x, anglesSpeed.weapon.x*Time.deltaTime*moveToSpeed),
			                                   Mathf.MoveTowardsAngle(workingAngles.weapon.y, angles.weapon.y, anglesSpeed.weapon.y*Time.deltaTime*moveToSpeed),
			                                   Mathf.MoveTowardsAngle(workingAngles.weapon.z, angles.weapon.z, anglesSpeed.weapon.z*Time.deltaTime*moveToSpeed));
			SetAngles(workingAngles);

			yield return new WaitForEndOfFrame();
		}
		moveToRunning = false;
	}
	
	// Effects: Goes somewhere and then bounces around after imparting an acceleration speed ( 2 part coroutine)
	IEnumerator MoveToReboundTo(ArmAngles angles, ArmAngles reboundToAngles, float speed)
	{
		ArmAngles anglesStart = GetAngles();
		ArmAngles anglesDifference = new ArmAngles();
		ArmAngles anglesTarget = new ArmAngles();
		ArmAngles anglesSpeed = new ArmAngles();
		anglesTarget = MakeRightAngles(angles);
		anglesDifference = Differences(anglesStart, anglesTarget);
		ArmAngles changeSigns = new ArmAngles();
		changeSigns.upperArm = new Vector3(Mathf.Sign(angles.upperArm.x), Mathf.Sign(angles.upperArm.y), Mathf.Sign(angles.upperArm.z));
		changeSigns.forearm = new Vector3(Mathf.Sign(angles.forearm.x), Mathf.Sign(angles.forearm.y), Mathf.Sign(angles.forearm.z));
		changeSigns.hand = new Vector3(Mathf.Sign(angles.hand.x), Mathf.Sign(angles.hand.y), Mathf.Sign(angles.hand.z));
		changeSigns.weapon = new Vector3(Mathf.Sign(angles.weapon.x), Mathf.Sign(angles.weapon.y), Mathf.Sign(angles.weapon.z));
		anglesSpeed.upperArm = anglesDifference.upperArm / speed;
		anglesSpeed.forearm = anglesDifference.forearm / speed;
		anglesSpeed.hand = anglesDifference.hand / speed;
		anglesSpeed.weapon = anglesDifference.weapon / speed;

		ArmAngles workingAngles = new ArmAngles();
		moveToRunning = true;
		float interval = 0;
		float divideSpeed = 90/speed; // divide 90 degrees into how many frames we need for smooth convergance on arms
		float scalar = 4;
		for (int i = 0; i <= speed; i++) {
			if (!moveToRunning)
				break;
			interval = Mathf.Sin (i * divideSpeed * Mathf.Deg2Rad);
			if (!(interval < 1)) {
				StartCoroutine(MoveTo(reboundToAngles, speed));
				break;
			}
			workingAngles.upperArm = anglesStart.upperArm - anglesDifference.upperArm*interval;
			workingAngles.forearm = anglesStart.forearm - anglesDifference.forearm*interval;
			workingAngles.hand = anglesStart.hand - anglesDifference.hand*interval;
			workingAngles.weapon = anglesStart.weapon - anglesDifference.weapon*interval;
			SetAngles(workingAngles);

			yield return new WaitForFixedUpdate();
		}
	}

}
