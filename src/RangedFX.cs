/*
 * Runs the charge-up and firing effects for a ranged enemy. StartChargedShot starts a coroutine
 * that, on each fixed step while the enemy is attacking, grows the muzzle particles, spins them
 * faster and raises the loop pitch over 1.5 seconds. It then fires, returns the arm to idle if the
 * attack stopped, or removes itself if the enemy is dying. Fire shoots at the camera, spawns a
 * muzzle flash and ramps a sound over the attack interval before resetting the arm. Both
 * coroutines need gGC, which is set in Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Image = UnityEngine.UI.RawImage;

[Serializable]
public class RangedFX : MonoBehaviour
{
	public ParticleSystem pS;
	public ParticleSystem reloadPS;
	public AudioSource muzzleAudioSource;
	public EnemyGeneralBehaviour eGB;
	public OrcCombatBehaviour oCB;
	public GameObject muzzleFlashPrefab;
	GlobalGameControls gGC;
	public bool charging = false;
	float timeCharged;
	float chargeTime = 1.5f;
	float rotationIncreaseRate = 10f;
	float starAngularVelocity = 150f;
	float minSize = 2f;


	public void Start ()
	{
		gGC = (GlobalGameControls)(object)EnemyGeneralBehaviour.globalGameControls;
	}

	public virtual bool StartChargedShot ()
	{
		StartCoroutine_Auto (StartChargedShotActual ());
		// The charge runs in the coroutine; this returns false at once without waiting for it.
		return false;
	}

	public virtual IEnumerator StartChargedShotActual ()
	{
		charging = true;
		float initialSize = 5f;
		muzzleAudioSource.Stop ();
		muzzleAudioSource.loop = true;
		muzzleAudioSource.clip = gGC.sounds.arcaneChargeLoop;
		muzzleAudioSource.Play ();
				
		float chargeAmount = default(float);
		float shotSize = default(float);
		timeCharged = 0;
		chargeAmount = 0;
		reloadPS.Clear ();
		reloadPS.Stop ();
		while (eGB.attacking && charging) {
			if (timeCharged < chargeTime) {
				timeCharged += Time.fixedDeltaTime;
				chargeAmount = timeCharged / chargeTime;
				// After 0.75 s, chargeAmount is 0.5, so the size is 2 + 5 × 0.5 = 4.5 and the
				// pitch is 0.8; at full charge they are 7 and 1.0.
				shotSize = minSize + initialSize * chargeAmount;
				muzzleAudioSource.pitch = 0.6f + chargeAmount * 0.4f;
			} else {
				// This ends the loop at its next check, leading to Fire if the enemy is still
				// attacking.
				charging = false;
			}
			eGB.UpdateWandCharge (timeCharged / chargeTime);
			pS.Clear ();
			pS.Stop ();
			pS.Play ();
			pS.startSize = shotSize;
			pS.startRotation += chargeAmount * rotationIncreaseRate * Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate ();
		}

		if (eGB.dying) {
			pS.Stop ();
			// This removes only this component, not its GameObject.
			Destroy (this);
		} else if (!eGB.attacking) {
			StartCoroutine_Auto (oCB.ResetRightArmPointingGradually ());
			oCB.GoBackToIdleRight ();
			muzzleAudioSource.Stop ();
			pS.Clear ();
			pS.Stop ();
		} else {
			starAngularVelocity = pS.startRotation;
			StartCoroutine_Auto (Fire ());
		}
	}

	public virtual IEnumerator Fire ()
	{
		muzzleAudioSource.Stop ();
		pS.Clear ();
		pS.Stop ();

		eGB.attacking = false;
		eGB.Fire (Camera.main.transform.position);
		Instantiate (eGB.instance.enemyType.muzzleFlashPrefab, transform.position, Quaternion.LookRotation (Camera.main.transform.position - transform.position, Vector3.up));

		reloadPS.Play ();

		muzzleAudioSource.PlayOneShot (gGC.sounds.arcaneShot [Random.Range (0, gGC.sounds.arcaneShot.Length)]);

		muzzleAudioSource.loop = true;
		muzzleAudioSource.clip = gGC.sounds.arcaneChargeLoop;
		muzzleAudioSource.Play ();
		// The wait is 0.9 s capped by currentAttackInterval: an interval of 0.5 gives 0.5, and an
		// interval of 2 gives 0.9.
		float attackInterval = Mathf.Clamp (0.9f, 0f, eGB.currentAttackInterval);
		float attackTimer = 0;
		while (attackTimer < attackInterval) {
			if (eGB.dying) {
				pS.Stop ();
				Destroy (this);
			}
			// The pitch rises from 0.7 to 1.3 across the wait.
			muzzleAudioSource.pitch = 0.7f + 0.6f * (attackTimer / attackInterval);
			yield return new WaitForEndOfFrame ();
			attackTimer += Time.deltaTime;
		}
		StartCoroutine_Auto (oCB.ResetRightArmPointingGradually ());
		muzzleAudioSource.Stop ();
		reloadPS.Stop ();
	}

	public void Main ()
	{
	}
}
