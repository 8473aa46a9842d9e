/*
 * Shows a footstep that grows along an animation curve and removes itself after the configured
 * lifetime. Enemy behaviours touching the step are told to start firewalk damage and are kept in a
 * list. Each one is told to stop when it leaves or when the step expires.
 */
using UnityEngine;

[System.Serializable]
public class FirewalkFootstep : MonoBehaviour {
	private float timer = 3;
	private GlobalGameControls ggc;
	public Transform stepActual;
	private UnityScript.Lang.Array egbArray;

	public void Start()
	{
		ggc = (GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
		timer = ggc.firewalkStepLifetime;
		egbArray = new UnityScript.Lang.Array();
	}

	public void Update ()
	{
		// The curve is sampled from 0 at spawn up to 1 when the lifetime runs out.
		stepActual.localScale = Vector3.one * ggc.firewalkStepAnimCurve.Evaluate(1-(timer/ggc.firewalkStepLifetime));
        timer -= Time.deltaTime;
		if (timer <= 0){
			StopHurtingNMEs();
			Destroy(gameObject);
		}
	}

	public void OnTriggerStay (Collider other){
		if (other.gameObject.layer != 9){
			Component newEGB = ((EnemyColliderScript)other.gameObject.GetComponent(typeof(EnemyColliderScript))).enemyGeneralBehaviour;
			newEGB.SendMessage("StartFirewalkHurt");
			// Removing before pushing keeps only one entry per behaviour despite repeated stay
			// calls.
			egbArray.Remove(newEGB);
			egbArray.Push(newEGB);
		}
	}

	public void OnTriggerExit (Collider other){
		if (other.gameObject.layer != 9){
			Component newEGB = ((EnemyColliderScript)other.gameObject.GetComponent(typeof(EnemyColliderScript))).enemyGeneralBehaviour;
			int index2Remove = -1;
			for (int i=0; i < egbArray.length; i++){
				if (egbArray[i] == newEGB)
					index2Remove = i;
			}
			if (index2Remove >= 0)
				egbArray.RemoveAt(index2Remove);
			newEGB.SendMessage("StopFirewalkHurt");
		}
	}

	public void StopHurtingNMEs (){
		for (int i=0; i < egbArray.length; i++){
			Component egb = (Component)egbArray[i];
			if (egb != null)
				egb.SendMessage("StopFirewalkHurt");
		}
	}

	public void Main ()	{}
}
