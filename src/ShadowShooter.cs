/*
 * Fires paired shadow shots on a fixed cycle: after shooterDowntime seconds the left shooter fires
 * once, then after a further shooterInterval the right one fires and both timers and the left flag
 * reset. With the defaults of 5 and 1, that is a left shot about every six seconds, followed a
 * second later by a right shot. Each Shoot builds a one-entry damage payload from the global
 * controls and launches a projectile along the shooter's forward axis at the base shadow speed.
 */
using UnityEngine;

[System.Serializable]
public class ShadowShooter : MonoBehaviour {

	public Transform shooterLeft;
	public Transform shooterRight;
	private GlobalGameControls globalGameControls;
	public float shooterDowntime = 5;
	public float shooterInterval = 1;

	private float downtimer;
	private float intervalTimer;
	private bool shotLeft;

	public GameObject shotPrefab;
	public ParticleSystem muzzleFlashLeft;
	public ParticleSystem muzzleFlashRight;

	public void  Start (){
		globalGameControls = (GlobalGameControls)GameObject.Find ("GlobalFunctions").GetComponent (typeof(GlobalGameControls));
	}






	public void  Update (){
		if (!(downtimer >= shooterDowntime))
			downtimer += Time.deltaTime;
		else {
			if (!shotLeft) {
				shotLeft = true;
				Shoot (shooterLeft, muzzleFlashLeft);
			}
			if (!(intervalTimer >= shooterInterval))
				intervalTimer += Time.deltaTime;
			else {
				Shoot (shooterRight, muzzleFlashRight);
				shotLeft = false;
				downtimer = 0;
				intervalTimer = 0;
			}
		}
	}






	public void  Shoot ( Transform shooter ,   ParticleSystem muzzleFlash  ){
		DmgData dmgData =  new DmgData();

		dmgData.dmg = new float[1];
		dmgData.crit = new bool[1];
		dmgData.type = new int[1];
		dmgData.dmg[0] = globalGameControls.GetCurveAt(globalGameControls.baseShadowDmg);
		dmgData.crit[0] = false;
		dmgData.type[0] = 2;

		muzzleFlash.Play();

		GameObject shotClone = null;
		shotClone = (GameObject)Instantiate (shotPrefab, shooter.position, shooter.rotation);
		var shotCloneScript = ((NMEProjectilePayload)shotClone.GetComponent(typeof(NMEProjectilePayload)));
		shotCloneScript.dmgData = dmgData;
		var shotCloneForward = shooter.TransformDirection (Vector3.forward);

		shotClone.GetComponent<Rigidbody>().velocity = shotCloneForward * globalGameControls.baseShadowSpeed;
	}}
