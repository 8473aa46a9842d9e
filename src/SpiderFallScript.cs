/*
 * Drops a Cockroach with physics and sets it back down on the floor. StartFalling makes the
 * rigidbody dynamic, adds a random spin, moves the grandparent under roomArchitecture and records
 * a stop height 2 above the ground. Update calls StopFalling when that height is reached.
 * StopFalling lands the object, re-enables and restarts cR, then removes the rigidbody and this
 * script.
 */
using UnityEngine;

[System.Serializable]
public class SpiderFallScript : MonoBehaviour
{
	public Rigidbody rB;
	public Cockroach cR;
	
	float groundY;
	WorldFunctions wF;
	
	public void StartFalling()
	{
		wF = GameObject.Find("GlobalFunctions").GetComponent<WorldFunctions>();
		groundY = 2 + wF.GetWorldGroundY(transform.position);
		rB.isKinematic = false;
		rB.AddTorque(new Vector3 (0, 0, Random.Range (-20, 20)));
		this.transform.parent.parent = wF.roomArchitecture;
	}
	
	public void StopFalling()
	{
		Transform parent;
		Vector3 position = transform.position;
		position.y = groundY + 1;
		transform.position = position;
		transform.rotation = Quaternion.identity;
		parent = this.transform.parent;
		transform.parent = parent.parent;
		parent.position = wF.GetSnappedToGrid(transform.position);
		position = parent.position;
		// Snapping to the grid and then shifting by 45 on x and z puts the snapped point in the
		// middle of the 90 by 90 area passed to SetConstraints.
		position.y = groundY + 1;
		parent.position = position;
		position = parent.position;
		position.x -= 45;
		parent.position = position;
		position = parent.position;
		position.z -= 45;
		parent.position = position;
		parent.rotation = Quaternion.identity;
		transform.parent = parent;
		cR.enabled = true;
		cR.squashable = true;
		cR.SetConstraints(new Vector2 (90, 90));
		cR.StopPlease();
		Destroy(rB);
		DestroyObject(this);
	}
	
	public void Update()
	{
		if (transform.position.y <= groundY)
		{
			StopFalling ();
		}
	}
}
