/*
 * Plays material-specific impact sounds on collisions and a looping slide sound while the object
 * is pushed. Awake finds the audio source and GlobalGameControls, sets a mass-based pitch and
 * starts TimedEnable, which keeps impacts silent for the first three seconds. DoPushSound starts
 * the loop through AssignPushSound and stops it once the object slows down or spins. Any impact
 * that passes the speed checks clears beingPushed, which also ends that loop.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PhysicsSound : MonoBehaviour
{
	public AudioSource audioSource;
	public int materialType;
	public float semiFixedPitch = -1; 
	private float minSoundVelocity = 2;
	private Component globalGameControls;
	private bool on;
	private bool beingPushed;
	
	public	void Awake()
	{
		if(!audioSource)
		{audioSource = (AudioSource)GetComponent(typeof(AudioSource));}
		
		globalGameControls = (GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
		
		audioSource.pitch = GetPitch();
		
		StartCoroutine(TimedEnable());
	}
	
	public	IEnumerator TimedEnable()
	{
		yield return new WaitForSeconds(3);
		on = true;
	}

	public	void OnCollisionEnter(Collision collision)
	{
		if(on)
		{
			if(collision.gameObject.layer != 9 && collision.gameObject.layer != 11)
			{
				// Slow impacts stay silent unless the body is also spinning with squared angular
				// speed above 1.
				if(rigidbody.velocity.sqrMagnitude < minSoundVelocity * minSoundVelocity)
				{
					if(rigidbody.angularVelocity.sqrMagnitude <= 1)
					{
						return;
					}
				}
				beingPushed = false;
				// The pitch is a random 0.9–1.1 multiple of the mass-based pitch, so repeated
				// thuds sound slightly different.
				audioSource.pitch = Random.Range(0.9f, 1.1f);
				audioSource.pitch = audioSource.pitch * GetPitch();
				
				if(materialType == 0)
				{
					// materialType 0, 1 and 2 choose wood, stone and metal clips. Any other value
					// plays no impact sound.
					audioSource.PlayOneShot(((GlobalGameControls)globalGameControls).sounds.woodThud[Random.Range(0, System.Convert.ToInt32(((GlobalGameControls)globalGameControls).sounds.woodThud.Length))]);
				}
				else if(materialType == 1)
				{
					audioSource.PlayOneShot(((GlobalGameControls)globalGameControls).sounds.stoneThud[Random.Range(0, System.Convert.ToInt32(((GlobalGameControls)globalGameControls).sounds.stoneThud.Length))]);
				}
				else if(materialType == 2)
				{
					audioSource.PlayOneShot(((GlobalGameControls)globalGameControls).sounds.metalThud[Random.Range(0, System.Convert.ToInt32(((GlobalGameControls)globalGameControls).sounds.metalThud.Length))]);
				}
			}
		}
	}
	public	IEnumerator DoPushSound()
	{
		if(!beingPushed)
		{
			beingPushed = true;
			AssignPushSound();
			while(beingPushed)
			{
				// The slide loop ends once squared speed drops below 3 or the object rotates with
				// squared angular speed above 1.
				if(rigidbody.velocity.sqrMagnitude < 3 || rigidbody.angularVelocity.sqrMagnitude > 1)
				{
					beingPushed = false;
					break;
				}
				yield return new WaitForEndOfFrame();
			}
			
			if(audioSource)
			{
				audioSource.loop = false;
				audioSource.Stop();
			}
		}
	}
	
	public	float GetPitch()
	{
		// Without a positive semiFixedPitch, the pitch is 1/mass clamped to 0.4–2. For example,
		// mass 0.5 gives 2, and mass 4 gives 0.25, which is clamped to 0.4.
		return semiFixedPitch <= 0 ? Mathf.Clamp(1/(rigidbody.mass/1), 0.4f, 2) : semiFixedPitch;
	}
	
	public	void AssignPushSound()
	{
		audioSource.loop = true;
		audioSource.pitch = GetPitch();
		// A clip that is already playing is left alone, so repeated calls only update the loop
		// flag and pitch.
		if(!audioSource.isPlaying)
		{
			if(materialType == 0)
			{
				audioSource.clip = ((GlobalGameControls)globalGameControls).sounds.woodSlideLoop;
			}
			else if(materialType == 1)
			{
				audioSource.clip = ((GlobalGameControls)globalGameControls).sounds.stoneSlideLoop;
			}
			else if(materialType == 2)
			{
				audioSource.clip = ((GlobalGameControls)globalGameControls).sounds.metalSlideLoop;
			}
			audioSource.Play();
		}
	}
}
