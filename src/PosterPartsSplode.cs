/*
 * On spawn, pushes each part away from the Player object with an impulse of 5 within a radius of
 * 50.
 */
using UnityEngine;

[System.Serializable]
public class PosterPartsSplode : MonoBehaviour {
	public Rigidbody[] parts;
	private Transform player;

	public void Start ()
	{
		player = GameObject.Find("Player").transform;
		for (int i=0; i<parts.Length; i++){
			parts[i].AddExplosionForce(5.0f, player.position, 50, 0, ForceMode.Impulse);
		}
	}
	
	public void Main (){}
}
