/*
 * Breakable crystal attached to a reload station. Melee hits arrive through the trigger, once per
 * player swing; TakePhysicsHit handles impacts scaled by relative velocity. Both feed TakeDmg,
 * which scales the base HP by the global curve on the first hit and then shows damage by tilting a
 * transform or shifting a texture. When HP reaches zero, Explode marks the world object used and
 * tells the ReloadStation to break.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ReloadStationCrystal : MonoBehaviour{

public ReloadStation reloadStation;
ArmMove armMove;
GlobalGameControls gGC;
public WOIHolder wOIHolder;

/// <summary>
/// Damage a physics hit at maxRelativeVelocity would deal before the curve is applied.
/// </summary>
public float collisionMaxDmg = 30f;
float maxRelativeVelocity = 4900f;

public AudioSource audioSource;

public Rigidbody rigidbodyX;

public float meleeForce = 50f;
public GameObject chipParticlesPrefab;

/// <summary>
/// Raw base value; it is passed through GetCurveAt on the first hit only, and maxHP stays zero
/// until then.
/// </summary>
float hP = 35f; // per level curve

public GameObject baseObject;

/// <summary>
/// Set by WaitForHitToEnd so one swing deals at most one melee hit.
/// </summary>
bool tookAHitThisSwing;
bool hasntTakenDmgYet = true;

// gfx
public Transform rotateThisOnHit;

/// <summary>
/// TakeDmg picks an entry by damage fraction, clamped to indices 1 to 3.
/// </summary>
Vector2[] uvShiftsByStage = new Vector2[]{
	new Vector2(0, 0.5f),
	new Vector2(0.5f, 0.5f),
	new Vector2(0, 0.0f),
	new Vector2(0.5f, 0.0f)};
public Renderer shiftThisRenderer;
float maxHP;


public virtual void  Start (){
	gGC = (GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
	armMove = (ArmMove)GlobalGameControls.armMove;
}

public virtual void  OnTriggerEnter (Collider  other){
	if(other.gameObject.layer == 17/*WEAPONS*/
		&& ArmMove.swinging
		&& !tookAHitThisSwing){

		audioSource.PlayOneShot(gGC.sounds.woodThud[Random.Range(0, gGC.sounds.woodThud.Length)]);

		// The impulse acts at the crystal surface nearest the camera and pushes directly away from
		// it.
		Vector3 hitPos = rigidbodyX.ClosestPointOnBounds(Camera.main.transform.position);
		rigidbodyX.AddForceAtPosition((transform.position - Camera.main.transform.position).normalized * meleeForce,
		hitPos,
		ForceMode.Impulse);
		
		// Chips spawn at the crystal surface nearest the weapon.
		Instantiate(chipParticlesPrefab, rigidbodyX.ClosestPointOnBounds(other.transform.position), Quaternion.identity);
		
		// Melee damage is the first entry of the player's melee damage array.
		float dmg = gGC.characterData.GetMeleeDmg().dmg[0];
		TakeDmg(dmg);

		if(hP <= 0) Explode();
		
		// Locks out further melee hits until the swing ends.
		StartCoroutine(WaitForHitToEnd());
		} /*if in weapons layer, and swinging*/
	}

/// <summary>
/// Example: relative velocity 2450 gives 2450/4900 × 30 = 15, which is then passed through
/// GetCurveAt.
/// </summary>
public virtual void  TakePhysicsHit (float relativeVelocity){
	TakeDmg(gGC.GetCurveAt((relativeVelocity/maxRelativeVelocity)*collisionMaxDmg));

	if(hP <= 0) Explode();
	}

public virtual void  TakeDmg (float dmg){
	if(hasntTakenDmgYet){
		// First damage converts raw HP through the curve and records it as maxHP, which the UV
		// stage uses later.
		hP = gGC.GetCurveAt(hP);
		maxHP = hP;
		hasntTakenDmgYet = false;
		}

	hP -= dmg;
	if(rotateThisOnHit){
		Vector3 hitAngles = rotateThisOnHit.localEulerAngles;
		// Integer Random.Range excludes the max, so each tilt is -22 to 21 degrees.
		hitAngles.x = Random.Range(-22, 22);
		rotateThisOnHit.localEulerAngles = hitAngles;
		hitAngles = rotateThisOnHit.localEulerAngles;
		hitAngles.z = Random.Range(-22, 22);
		rotateThisOnHit.localEulerAngles = hitAngles;
		}
	else if(shiftThisRenderer){
		/*
		4 UV coordinate shifts for: 
		(1) baby sun. UV offset by (0.5, 0.5)
		(2) mild sun. UV offset by (0.0, 0.5)
		(3) angry sun. UV offset by (0.5, 0.0)
		(4) molten sun. UV offset by (0.0, 0.0)
		This is for the sun crystal in the heart and anywhere else.
		*/
		float damageStatus = 1-(hP/maxHP);
		// Example: HP at 30% of max gives 0.7 × 3 = 2.1, which rounds to 2 and selects offset (0,
		// 0).
		int index = Mathf.Clamp(Mathf.RoundToInt(damageStatus*3), 1, 3);
		shiftThisRenderer.material.mainTextureOffset = uvShiftsByStage[index];
		}
	}

/// <summary>
/// Releases the lock when ArmMove.swinging clears, or after about 5 seconds of frames so it cannot
/// stay locked.
/// </summary>
public virtual IEnumerator  WaitForHitToEnd (){
	tookAHitThisSwing = true;
	float safetyTimer = 5f;
	while(ArmMove.swinging){
		yield return new WaitForEndOfFrame();
		safetyTimer-=Time.deltaTime;
		
		if(safetyTimer <= 0) break;
		}
	tookAHitThisSwing = false;
	}

/// <summary>
/// The WOIHolder is optional; the ReloadStation must be assigned.
/// </summary>
public virtual void  Explode (){
	if(wOIHolder != null) wOIHolder.wOI.used = true;
	reloadStation.DoTheThing();
	}

} /*class ReloadStationCrystal*/
