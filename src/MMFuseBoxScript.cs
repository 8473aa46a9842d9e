/*
 * Drives a hold-to-pull lever: Interact starts pulling, and each Update lowers the lever level
 * while the button is held and the raycast still hits this object, then lets it spring back three
 * times faster on release. The dial level trails the lever through SmoothStep, and Adjust turns
 * both transforms to match. Once the lever reaches zero, finishing keeps the dial falling even
 * after release, and when the dial reaches 0.01 or below TurnOff completes the chest and removes
 * this component.
 */
using UnityEngine;

public class MMFuseBoxScript : MonoBehaviour
{
	float leverLevel = 1;
	float dialLevel = 1;
	float leverSpeed = 0.35f;
	bool pulling;
	bool finishing;

	public AudioSource a;
	public AudioSource machineLoopA;
	public ChestBaseScript chestBaseScript;
	public AudioClip clipTurnOff;
	public Transform leverT;
	public Transform dialT;

	float dialFollowSpeed = 10f;

	InteractionRaycast iRC;
	
	void Start ()
	{
		iRC = (InteractionRaycast)GameObject.Find("GlobalFunctions").GetComponent(typeof(InteractionRaycast));		
	}

	public void Interact ()
	{
		pulling = true;
	}

	void Update ()
	{
		if (pulling || finishing)
		{
			// At 0.35 per second, a full pull from 1 to 0 takes about 2.9 seconds of holding.
			leverLevel = Mathf.Clamp01(leverLevel - leverSpeed*Time.deltaTime);
			dialLevel = Mathf.SmoothStep(dialLevel, leverLevel, Time.deltaTime*dialFollowSpeed);
			
			if (Input.GetButtonUp("Interact") || InteractionRaycast.hitObject != gameObject)
				pulling = false;
			
			if(leverLevel<=0)
			{
				a.loop = false;
				finishing = true;
			}
			else
			{
				a.pitch = 0.7f;
				if(!a.isPlaying)
					a.Play();
			}
		}
		else
		{
			if(dialLevel<1)
			{
				if(!finishing)
				{
					leverLevel = Mathf.Clamp01(leverLevel + leverSpeed*3*Time.deltaTime);
					a.pitch = 1;
				}
				dialLevel = Mathf.SmoothStep(dialLevel, leverLevel, Time.deltaTime*dialFollowSpeed);
			}
			if(leverLevel>=1)
				a.Stop();
		}

		if(dialLevel < 1 && dialLevel > 0.01f)
			Adjust();
		else
			if(dialLevel <= 0.01f)
				TurnOff();
	}

	public void PlaySoundTurnOff()
	{
		a.pitch = 1;
		a.PlayOneShot(clipTurnOff);
	}

	public void Adjust ()
	{
		//Lever
		var angle = Mathf.LerpAngle(80, 280, leverLevel);
		var leverLocalEuler = leverT.localEulerAngles;
		leverLocalEuler.z = angle;
		leverT.localEulerAngles = leverLocalEuler;
		
		//Dial
		var dialAngle = Mathf.LerpAngle(320, 43.3f, dialLevel);
		var dialLocalEuler = dialT.localEulerAngles;
		dialLocalEuler.z = dialAngle;
		dialT.localEulerAngles = dialLocalEuler;
	}

	public void TurnOff(){
		chestBaseScript.SetUsed();
		chestBaseScript.TriggerWOIs();
		
		gameObject.tag = "";
		
		Destroy(machineLoopA);
		PlaySoundTurnOff ();

		((Animator)(GetComponent(typeof(Animator)))).SetTrigger("TurnOff");
		
		Destroy(this);
	}
}
