/*
 * Keeps hit points for a breakable object and reacts to melee swings and physics impacts. A layer
 * 17 collision during an arm swing goes through TakeMeleeHitMaybe, which plays a thud, pushes and
 * chips the object and calls TakeDmg. WaitForHitToEnd then blocks further hits until the swing
 * ends. TakeDmg either moves to a more damaged model stage or calls GetDestroyed, and Start must
 * run first so the shared controls reference is set.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class DestructibleUniversal : MonoBehaviour
{
	public float hP = 500;

	private float maxHP;

	private Component armMove;

	private Component gGC;

	public Component otherScript = null;

	public Rigidbody rigidbodyX;

	public AudioSource audioSource;

	public GameObject chipParticlesPrefab;

	public float meleeForce = 50;

	public bool takeProjectileDamage = true;

	public GameObject[]modelStageGOs;

	public Collider colliderOfThis;

	public bool isBossPillar;

	private bool tookAHitThisSwing;

	public float collisionMaxDmg = 30;

	private float maxRelativeVelocity = 4900;

	private bool hasntTakenDmgYet = true;

	public Transform rotateThisABitWhenHit;

	private int currentStage = 0;

	private bool isDestroyed = false;

	public virtual void Start ()
	{
		// Every later call into the shared controls goes through this reference, found on the
		// object named GlobalFunctions.
		gGC = (GlobalGameControls)GameObject.Find ("GlobalFunctions").GetComponent (typeof(GlobalGameControls));
		armMove = GlobalGameControls.armMove;
	}

	public virtual void OnCollisionEnter (Collision collision)
	{
		// Layers 12 and 21 never count; only layer 17 during a swing reaches the hit logic.
		if(collision.gameObject.layer==12||collision.gameObject.layer==21){return;}
		if (collision.gameObject.layer == 17) {
			if (ArmMove.swinging) {
				TakeMeleeHitMaybe (collision);
			}
		}
	}

	/// <summary>
	/// Stay is handled as well, so a swing that begins while already touching still lands; the
	/// per-swing flag keeps it to one hit.
	/// </summary>
	public virtual void OnCollisionStay (Collision collision)
	{
		if(collision.gameObject.layer==12||collision.gameObject.layer==21){return;}
		if (collision.gameObject.layer == 17) {
			if (ArmMove.swinging) {
				TakeMeleeHitMaybe (collision);
			}
		}
	}

	public virtual void TakeMeleeHitMaybe (Collision collision)
	{
		if (!tookAHitThisSwing) {
			if(isBossPillar){
				((dynamic)gGC).WakeUpBoss(true);
				((dynamic)gGC).DoKingsSpeech(7);
			}
			audioSource.PlayOneShot ((AudioClip)((dynamic)gGC).sounds.woodThud [Random.Range (0, (int)((dynamic)gGC).sounds.woodThud.Length)]);
			Vector3 rBPointOfContact;
			if (rigidbodyX) {

				// The impulse points away from the camera and is applied at the bounds point
				// nearest the camera.
				rBPointOfContact = rigidbodyX.ClosestPointOnBounds (Camera.main.transform.position);
				rigidbodyX.AddForceAtPosition ((transform.position - Camera.main.transform.position).normalized * meleeForce, rBPointOfContact, ForceMode.Impulse);
				Instantiate (chipParticlesPrefab, rigidbodyX.ClosestPointOnBounds (collision.collider.transform.position), Quaternion.identity);
			} else if (colliderOfThis) {
				Instantiate (chipParticlesPrefab, colliderOfThis.ClosestPointOnBounds (collision.collider.transform.position), Quaternion.identity);
			}
			float dmg = (float)((dynamic)gGC).characterData.GetMeleeDmg ().dmg [0];
			TakeDmg (dmg);
			StartCoroutine (WaitForHitToEnd ());
		}
	}

	public virtual void GetDestroyed ()
	{
		if (isDestroyed) {
			return;
		}
		isDestroyed = true;
		if (otherScript) {
			((dynamic)otherScript).DoTheThing ();
		}
		// Only this component is removed, not the game object, and isDestroyed stops a second
		// call, such as from TakePhysicsHit after TakeDmg, from running otherScript again.
		Destroy(this);
	}

	public virtual void TakePhysicsHit (float relativeVelocity)
	{
		// Velocity is scaled against 4900 up to collisionMaxDmg before the curve: 2450 with the
		// default 30 gives 15.
		TakeDmg ((float)((dynamic)gGC).GetCurveAt (relativeVelocity / maxRelativeVelocity * collisionMaxDmg));
		if (hP <= 0) {
			GetDestroyed ();
		}
	}

	public virtual void TakeDmg (float dmg)
	{
		// The first hit replaces hP with its curved value and stores it as maxHP, which
		// UpdateModelStage needs.
		if (hasntTakenDmgYet) {
			hP = (float)((dynamic)gGC).GetCurveAt (hP);
			maxHP = hP;
			hasntTakenDmgYet = false;
		}
		hP -= dmg;
		if (hP <= 0) {
			GetDestroyed ();
		} else {
			UpdateModelStage ();
		}
	}

	public virtual IEnumerator WaitForHitToEnd ()
	{
		tookAHitThisSwing = true;
		// Caps the wait at five seconds in case the swing flag never clears.
		float safetyTimer = 5;
		while (ArmMove.swinging) {
			yield return new WaitForEndOfFrame ();
			safetyTimer -= Time.deltaTime;
			if (safetyTimer <= 0) {
				break;
			}
		}
		tookAHitThisSwing = false;
	}

	public virtual void UpdateModelStage ()
	{
		if (modelStageGOs.Length == 0 && !rotateThisABitWhenHit) {
			return;
		}
		if (rotateThisABitWhenHit) {
			// Integer Random.Range excludes its maximum, so tilts run from -22 to 21 degrees.
			int xx = Random.Range (-22, 22);
			Vector3 angles = rotateThisABitWhenHit.localEulerAngles;
			angles.x = xx;
			rotateThisABitWhenHit.localEulerAngles = angles;
			int zz = Random.Range (-22, 22);
			angles = rotateThisABitWhenHit.localEulerAngles;
			angles.z = zz;
			rotateThisABitWhenHit.localEulerAngles = angles;
		} else {
			float perc = hP / maxHP;
			// With 4 stages and maxHP 100, hP 60 gives 4 - round(2.4) = 2, full hP gives 0, and hP
			// 10 gives 4, clamped to 3.
			int newStageNumber = Mathf.Clamp (modelStageGOs.Length - Mathf.RoundToInt (hP / (maxHP / modelStageGOs.Length)), 0, modelStageGOs.Length - 1);
			if (newStageNumber != currentStage) {
				modelStageGOs [currentStage].SetActive (false);
				modelStageGOs [newStageNumber].SetActive (true);
				currentStage = newStageNumber;
			}
		}
	}
}
