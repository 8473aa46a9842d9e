/*
 * Breaks a lock when a layer 17 collider enters its trigger while ArmMove.swinging is true: sets
 * the animator's unlocked flag, spawns particles and destroys the lock object.
 */
using UnityEngine;

public class LockDestroyScript : MonoBehaviour {
	
	public Animator anim;
	public GameObject particlesPrefab;
	private ArmMove armMove;


	void  Start (){
		armMove= ((ArmMove)(GlobalGameControls.armMove));
	}

	public void  OnTriggerEnter ( Collider other  ){
		if(other.gameObject.layer == 17 && ArmMove.swinging)
			DestroyLock();
	}

	public void DestroyLock(){
		anim.SetBool("unlocked", true);
		Instantiate(particlesPrefab, transform.position, transform.rotation);
		Destroy(gameObject);
	}
}
