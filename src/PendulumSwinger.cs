/*
 * Drives a blade's swing angle from an animation curve over a repeating period of two cycles. It
 * plays a swing sound near fixed points in that period.
 */
using UnityEngine;

[System.Serializable]
public class PendulumSwinger : MonoBehaviour {
	public Transform blade;
	public AudioSource audioSource;
	public AnimationCurve swingCurve;
	private GlobalGameControls globalGameControls;
	public int delays;
	private float cycleTime = 1;
	private float maxAngle = 55;
	private float timer;

	public void Start (){
		delays = UnityEngine.Random.Range(0, 4);
		// Adds a random offset of 0 to 3 half-cycles, which is 0 to 1.5 s here, so blades placed
		// together fall out of step.
		timer += cycleTime/2 * delays;
		globalGameControls = (GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
	}

	public void Update ()
	{
		Vector3 bladeAngles = blade.localEulerAngles;
		bladeAngles.z = swingCurve.Evaluate(timer / cycleTime) * maxAngle;
		blade.localEulerAngles = bladeAngles;
		if (timer > cycleTime * 2)
			timer = 0;
		else
			timer += Time.deltaTime;
		// Fires when the phase is within one frame's step of 0.25 or 1.25 cycles; the isPlaying
		// check stops a repeat within one window.
		if ((timer / cycleTime <= 0.25f + Time.deltaTime/cycleTime && timer / cycleTime >= 0.25f - Time.deltaTime/cycleTime) || (timer / cycleTime >= 1.25f - Time.deltaTime/cycleTime && timer / cycleTime <= 1.25f + Time.deltaTime/cycleTime)){
			if (!audioSource.isPlaying){
				audioSource.pitch = UnityEngine.Random.Range(0.6f, 0.9f);
				audioSource.PlayOneShot(globalGameControls.sounds.swing[UnityEngine.Random.Range(0, globalGameControls.sounds.swing.Length)]);
			}
		}
	}

	public void Main () {}
}
