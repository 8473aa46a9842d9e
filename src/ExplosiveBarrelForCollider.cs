/*
 * Forwards hits from a separate collider to the barrel script. It passes the squared relative
 * speed only when that exceeds 1600, which is a speed above 40.
 */
using UnityEngine;

[System.Serializable]
public class ExplosiveBarrelForCollider : MonoBehaviour {

	public ExplosiveBarrel explosiveBarrelScript;

	public void OnCollisionEnter (Collision collision){
		if (collision.relativeVelocity.sqrMagnitude <= 1600)
			return;
		explosiveBarrelScript.TakePhysicsHit(collision.relativeVelocity.sqrMagnitude);
	}

	public void TakeDmg (float dmg){
		explosiveBarrelScript.TakeDmg(dmg);
	}
	
	public void Main (){}
}
