/*
 * Moves the object along a random direction in the local XY plane, starting startDist out from its
 * parent's origin and adding one unit per cycle. It then snaps back and picks a new direction.
 * speedMulti scales both the Animator and the cycle length.
 */
using UnityEngine;

[System.Serializable]
public class GoRandomDirRepeat_variable : MonoBehaviour
{
	
	private float time = 0.367f;
	public float timer = 0;
	public float speedMulti = 1;
	private float max = 1;
	private Vector3 currentDir;
	public float startDist;
	
	
	// Use this for initialization
	void Start ()
	{
		GetComponent<Animator>().speed = speedMulti;
		time /= speedMulti;
		int randomAngle = Random.Range(0, 360);
		Vector3 la = transform.localEulerAngles;
		la.z = randomAngle;
		transform.localEulerAngles = la;
		
		currentDir = transform.up;
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.localPosition=Vector3.zero;
		// startDist shifts the whole path outward. With startDist 2, each cycle runs from 2 to
		// about 3 units along the direction.
		transform.position += currentDir * max * (timer / time)+currentDir*startDist;
		
		timer += Time.deltaTime;
		
		if (timer > time) {
			timer = 0;
			transform.localPosition=Vector3.zero;
			int randomAngle = Random.Range(0, 360);
			Vector3 la = transform.localEulerAngles;
			la.z = randomAngle;
			transform.localEulerAngles = la; 
			currentDir = transform.up;
		}
		
	}
}
