/*
 * Fires and rotates a turret on a repeating interval. Update advances a timer; the first frame
 * past half the interval calls Shoot once, and once the timer passes the full interval it resets
 * and starts the Turn coroutine. Turn plays the spin sound for turretType, eases the top's local Y
 * angle by turnDegrees along the curve over turnTime, then snaps to the exact end angle. Shoot
 * spawns one projectile per shooter, all sharing one damage payload, each moving forward at the
 * base shadow speed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Turret : MonoBehaviour {

	public int turretType;

	public Transform[] shooters;
	public ParticleSystem particles;
	public GameObject shotPrefab;

	public float interval;
	public float turnTime;
	public float turnDegrees;
	public AnimationCurve curve;

	public Transform top;
	public AudioSource audioSource;

	private Component globalGameControls;

	private float timer;
	private bool shotYet;






	public void  Start (){
		globalGameControls = GameObject.Find ("GlobalFunctions").GetComponent (typeof(GlobalGameControls)) as Component;
	}






	public void  Update (){
		timer += Time.deltaTime;

		// With an interval of 4, the shot fires on the first frame after 2 seconds and the turn
		// starts after 4 seconds.
		if (timer > interval/2) {
			if (timer <= interval) {
				if (!shotYet) {
					Shoot();
					shotYet = true;
				}
			} else {
				timer = 0;
				shotYet = false;
				StartCoroutine("Turn"); 
			}
		}



	}





	public IEnumerator Turn (){
		audioSource.pitch = 1;

		audioSource.PlayOneShot(((GlobalGameControls)(globalGameControls)).sounds.turretSpin[turretType]);

		var original = top.localEulerAngles.y;

		var t = 0f;
		while (t < turnTime) {
			Vector3 turnAngles = top.localEulerAngles;
			// Each turn adds to the angle read at its own start, so repeated turns keep
			// accumulating.
			turnAngles.y = original + turnDegrees * (curve.Evaluate(t/turnTime));
			top.localEulerAngles = turnAngles;

			yield return new WaitForEndOfFrame();

			t += Time.deltaTime;
		}

		Vector3 finalAngles = top.localEulerAngles;
		finalAngles.y = original + turnDegrees;
		top.localEulerAngles = finalAngles;
	}






	public void  Shoot (){
		DmgData dmgData =  new DmgData();

		dmgData.dmg = new float[1];
		dmgData.crit = new bool[1];
		dmgData.type = new int[1];
		dmgData.dmg [0] = ((GlobalGameControls)(globalGameControls)).GetCurveAt (((GlobalGameControls)(globalGameControls)).baseShadowDmg);
		dmgData.crit [0] = false;
		dmgData.type [0] = 2;

		particles.Play();

		audioSource.pitch = Random.Range(0.8f, 1.2f);
		audioSource.PlayOneShot(((GlobalGameControls)(globalGameControls)).sounds.fireballBounce);
		for (int i = 0; i < shooters.Length; i++) {
			var shotClone = (GameObject)Instantiate (shotPrefab, shooters [i].position, shooters [i].rotation);
			var cloneScript = ((NMEProjectilePayload)(shotClone.GetComponent(typeof(NMEProjectilePayload))));
			cloneScript.dmgData = dmgData;
			
			var cloneForward = shooters [i].TransformDirection (Vector3.forward);
			shotClone.GetComponent<Rigidbody>().velocity = cloneForward * ((GlobalGameControls)(globalGameControls)).baseShadowSpeed;
		}
	}}
