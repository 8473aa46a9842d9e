/*
 * Slows whatever stands in the puddle: while a layer 9 collider stays in the trigger, it calls the
 * global player tar slow each physics step, and on exit it stops it. Other colliders are slowed
 * only if they carry an EnemyColliderScript, whose enemy behaviour gets the matching start and
 * stop calls; anything else is ignored.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class TarPuddle : MonoBehaviour {

	private Component globalGameControls;






	public void  Start (){
		globalGameControls = GameObject.Find ("GlobalFunctions").GetComponent(typeof(GlobalGameControls)) as Component;
	}






	/// <summary>
	/// Runs every physics step while the collider is inside, so the start call repeats rather than
	/// firing once.
	/// </summary>
	public void  OnTriggerStay ( Collider other  ){
		if (other.gameObject.layer == 9)
			UnityRuntimeServices.Invoke (globalGameControls, "StartPlayerTarSlow", new object[0], typeof(MonoBehaviour));
		else {
			var enemyCollider = (EnemyColliderScript)(other.gameObject.GetComponent(typeof(EnemyColliderScript)));
			if (enemyCollider == null)
				return;
			var data = enemyCollider.enemyGeneralBehaviour;
			UnityRuntimeServices.Invoke (data, "StartTarSlow", new object[0], typeof(MonoBehaviour));
		}
	}






	public void  OnTriggerExit ( Collider other  ){
		if (other.gameObject.layer == 9)
			UnityRuntimeServices.Invoke (globalGameControls, "StopPlayerTarSlow", new object[0], typeof(MonoBehaviour));
		else {
			var enemyCollider = (EnemyColliderScript)(other.gameObject.GetComponent(typeof(EnemyColliderScript)));
			if (enemyCollider == null)
				return;
			var data = enemyCollider.enemyGeneralBehaviour;
			UnityRuntimeServices.Invoke (data, "StopTarSlow", new object[0], typeof(MonoBehaviour));
		}
	}}
