/*
 * Replaces a poster with a broken copy when it is hit by an object on layer 12 or 21, by an object
 * on layer 17 during a swing, or by a fast gravity-driven layer 14 rigidbody.
 */
using UnityEngine;

[System.Serializable]
public class PosterDestroyer : MonoBehaviour {
	public GameObject brokenPoster;
	private Component armMove;
	private Component gGC;
	private bool removed = false;

	public void Start() {
		gGC = (GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
		armMove = GlobalGameControls.armMove;
	}

	public void OnCollisionEnter (Collision collision){
		if (collision.gameObject.layer == 12 || collision.gameObject.layer == 21)
			Remove();
		else if (collision.gameObject.layer == 17)
			if (ArmMove.swinging == true)
				Remove();
	}

	/// <summary>
	/// Also breaks for a layer 14 rigidbody that uses gravity when its velocity sqrMagnitude is
	/// above 10.
	/// </summary>
	public void OnCollisionStay (Collision collision){
		if (collision.gameObject.layer == 12 || collision.gameObject.layer == 21)
			Remove();
		else if (collision.gameObject.layer == 17){
			if (ArmMove.swinging == true)
				Remove();
		}
		else if (collision.gameObject.layer == 14 && collision.rigidbody && collision.rigidbody.useGravity)
			if (collision.rigidbody.velocity.sqrMagnitude > 10)
				Remove();
	}

	public void Remove (){
		// Enter and stay can both fire before the destroy takes effect, so the flag stops a second
		// broken poster from spawning.
		if (removed)
			return;
		removed = true;
		GameObject bPO = (GameObject)Instantiate(brokenPoster, transform.position, transform.rotation);
		bPO.transform.parent = transform.parent;
		Destroy(gameObject);
	}
	
	public void Main (){}
}
