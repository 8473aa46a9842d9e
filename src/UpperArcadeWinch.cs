/*
 * Runs a hold-to-wind winch: Interact starts winding, and each Update lowers the level by a third
 * per second and spins the spool while the button is held and the raycast still hits this object.
 * Letting go switches to unwinding at twice the speed until the level reaches 1, which resets the
 * spool rotation. The level is fed to the bar animator found on the chest's single triggered
 * object, and at 0.01 or below TurnOff fires the chest's WOIs and removes this component.
 */
using UnityEngine;

public class UpperArcadeWinch : MonoBehaviour
{
	float level=1f;
	float speed=0.33333f;
	
	bool windingUp;
	bool unwinding;
	
	public AudioSource audioSpool;
	public ChestBaseScript chestBaseScript;
	public Transform spoolTransform;
	public AudioClip clipFinish;
	public Animator animatBar;
	
	public float windUpSpeed;

	InteractionRaycast iRC;
	
	void Start ()
	{
		iRC = (InteractionRaycast)GameObject.Find("GlobalFunctions").GetComponent(typeof(InteractionRaycast));
		animatBar = (Animator)(chestBaseScript.GetSingleTriggeredObject().GetComponent(typeof(Animator)));
	}

	public void Interact ()
	{
		windingUp = true;
		PlaySoundWindUp();
	}

	void Update ()
	{
		if(windingUp)
		{
			if(Input.GetButtonUp("Interact") || InteractionRaycast.hitObject != gameObject)
			{
				windingUp = false;
				unwinding = true;
				StopAudio();
				PlaySoundUnwind();
			}
			WindUp();
			animatBar.SetFloat("level", level);
			if(level<=0.01f)
				TurnOff();
		}
		else
			if (unwinding)
		{
			Unwind();
			animatBar.SetFloat("level", level);
			if(level>=1)
			{
				unwinding = false;
				StopAudio();
				spoolTransform.localRotation = Quaternion.identity; //Zeroing this out here
			}
		}
	}

	public void StopAudio()
	{
		audioSpool.Stop();
	}

	public void PlaySoundUnwind()
	{
		if(!audioSpool.isPlaying)
		{
			audioSpool.pitch = 1.2f;
			audioSpool.Play();
		}
	}

	public void PlaySoundWindUp()
	{
		audioSpool.pitch = 1;
		audioSpool.Play();
	}

	public void PlaySoundTurnOff()
	{
		StopAudio();
		audioSpool.loop = false;
		audioSpool.PlayOneShot(clipFinish);
	}

	public void WindUp()
	{
		// At 0.33333 per second, winding from 1 down to 0.01 takes about three seconds.
		level -= speed*Time.deltaTime;
		spoolTransform.Rotate(windUpSpeed*Time.deltaTime, 0,0);
	}

	public void Unwind()
	{
		level += speed*2*Time.deltaTime;
		spoolTransform.Rotate(-windUpSpeed*2*Time.deltaTime, 0,0);
	}

	public void TurnOff(){
		chestBaseScript.TriggerWOIs();
		
		gameObject.tag = "";
		
		PlaySoundTurnOff();
		Destroy(this);
	}
}
