/*
 * Opens a secret door on Interact. It clears the tag and InteractionHandler, spawns particles at
 * the grandparent, destroys the cobwebs and stops the sparkles. It then swings the parent about y
 * toward openAngle over openTime and destroys itself.
 */
using System;
using System.Collections;

using UnityEngine;

[Serializable]
public class SecretSwitchDoor : MonoBehaviour
{
	public GameObject particles;

	public GameObject cobwebs;

	private float openAngle;

	private float openTime;

	public ParticleSystem sparkleParticles;

	public SecretSwitchDoor()
	{
		openAngle = 81.8579f;
		openTime = 0.5f;
	}

	public virtual IEnumerator Interact()
	{
		gameObject.tag = string.Empty;
		UnityEngine.Object.Destroy((InteractionHandler)gameObject.GetComponent(typeof(InteractionHandler)));
		UnityEngine.Object.Instantiate(particles, transform.parent.parent.position, transform.parent.parent.rotation);
		UnityEngine.Object.Destroy(cobwebs);
		sparkleParticles.Stop();
		float timer = 0f;
		while (timer < openTime)
		{
			Vector3 angles = transform.parent.localEulerAngles;
			// The angle grows linearly from 0, and with no snap afterwards the door rests at the
			// last value set, just under openAngle.
			angles.y = timer / openTime * openAngle;
			transform.parent.localEulerAngles = angles;
			yield return new WaitForEndOfFrame();
			timer += Time.deltaTime;
		}
		UnityEngine.Object.Destroy(this);
	}
}
