/*
 * Tracks a barrel's health and explodes the barrel when health runs out. Melee hits arrive through
 * the trigger and physics hits through TakePhysicsHit, and both go to TakeDmg. TakeDmg starts a
 * single burn coroutine that drains health every frame until Explode runs. With
 * isNotActuallyExplosiveBarrel set, burning never starts, and the explosion instead triggers
 * auxScript and passes the attack position to the spawned debris.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ExplosiveBarrel : MonoBehaviour {
	private ArmMove armMove;
	private GlobalGameControls gGC;
	public bool isNotActuallyExplosiveBarrel = false;
	public WOIHolder wOIHolder;
	public float burnDmgPerSecond = 8;
	public float collisionMaxDmg = 30;
	private float maxRelativeVelocity = 4900;
	public AudioSource audioSource;
	public Rigidbody rigidbodyX;
	public float meleeForce = 50;
	public GameObject burnParticlesGO;
	public GameObject chipParticlesPrefab;
	public float hP = 60.1f;
	public GameObject baseObject;
	public GameObject explodingPrefab;
	private bool tookAHitThisSwing = false;
	/// <summary>
	/// xyz hold where the last melee hit came from and w holds its force; before any hit, w is 25.
	/// </summary>
	private Vector4 attackPos = new Vector4(0, 0, 0, 25);
	private bool hasntTakenDmgYet = true;
	private bool burning = false;
	public Transform modelObjectTransform;
	private bool exploding = false;
	public Component auxScript;

	public void Start ()
	{
		gGC = (GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
		armMove = (ArmMove)GlobalGameControls.armMove;
	}

	public void OnTriggerEnter (Collider other){
		// tookAHitThisSwing allows only one hit per swing, and WaitForHitToEnd clears it.
		if (other.gameObject.layer == 17 && ArmMove.swinging == true && tookAHitThisSwing == false){
			armMove.weaponAudioSource.Stop();
			armMove.weaponAudioSource.pitch = Random.Range(0.9f, 1.1f);
			armMove.weaponAudioSource.PlayOneShot(gGC.sounds.woodThud[Random.Range(0, gGC.sounds.woodThud.Length)]);
			Vector3 colPoint = rigidbodyX.ClosestPointOnBounds(Camera.main.transform.position);
			rigidbodyX.AddForceAtPosition((transform.position-Camera.main.transform.position).normalized * meleeForce, colPoint, ForceMode.Impulse);
			if (chipParticlesPrefab)
				Instantiate(chipParticlesPrefab, rigidbodyX.ClosestPointOnBounds(other.transform.position), Quaternion.identity);
			TakeDmg(((CharacterData)gGC.characterData).GetMeleeDmg().dmg[0]);
			// Assigning the Vector3 sets w to 0, so the force is written in afterwards.
			attackPos = Camera.main.transform.position;
			attackPos.w = meleeForce;
			if (hP <= 0)
				Explode();
			StartCoroutine(WaitForHitToEnd());
		}
	}
	
	public void TakePhysicsHit (float relativeVelocity){
		// An input of 2450 gives 2450 / 4900 * 30 = 15, which GetCurveAt then turns into damage.
		TakeDmg(gGC.GetCurveAt(relativeVelocity / maxRelativeVelocity * collisionMaxDmg));
		if (hP <= 0)
			Explode();
	}

	public void TakeDmg (float dmg){
		// Only the first hit rescales the starting health through GetCurveAt.
		if (hasntTakenDmgYet){
			hP = gGC.GetCurveAt(hP);
			hasntTakenDmgYet = false;
		}
		hP -= dmg;
		// Every hit starts Burn, but Burn exits at once if already burning, including for the
		// per-frame TakeDmg calls Burn makes itself.
		StartCoroutine(Burn());
	}
	
	public IEnumerator WaitForHitToEnd (){
		tookAHitThisSwing = true;
		float safetyTimer = 5;
		while (ArmMove.swinging == true){
			yield return new WaitForEndOfFrame();
			safetyTimer -= Time.deltaTime;
			if (safetyTimer <= 0){ //prevents softlock if the ArmMove.swinging the value was reset wrongly.
				break;
			}
		}
		tookAHitThisSwing = false;
	}

	public IEnumerator Burn (){
		if (isNotActuallyExplosiveBarrel)
			yield break;
		if (burning == true)
			yield break;
		burning = true;
		burnParticlesGO.SetActive(true);
		float burnDmgActual = gGC.GetCurveAt(burnDmgPerSecond);
		// Damage scales with frame time, so about burnDmgActual is lost per second.
		while (hP > 0){
			yield return new WaitForEndOfFrame();
			TakeDmg(burnDmgActual * Time.deltaTime);
		}
		Explode();
	}

	public void Explode (){
		// Both Burn and a direct hit can reach this.
		if (exploding)
			return;
		exploding = true;
		if (isNotActuallyExplosiveBarrel && auxScript)
			auxScript.SendMessage("Trigger");
		GameObject expAux = (GameObject)Instantiate(explodingPrefab, modelObjectTransform.position, modelObjectTransform.rotation);
		expAux.transform.parent = baseObject.transform.parent;
		if (isNotActuallyExplosiveBarrel && expAux.GetComponent(typeof(DebrisScript)))
			((DebrisScript)expAux.GetComponent(typeof(DebrisScript))).SetPos(attackPos);
		if (wOIHolder)
			wOIHolder.wOI.used = true;
		Destroy(baseObject.gameObject);
	}
	
	public void Main (){}
}
