using UnityEngine;
using System.Collections;

[System.Serializable]
public class SecretBookMain : MonoBehaviour
{
	private int[] code; private int[] codeEntered; private int currentIndex;
	public SecretBookNumberButton[] buttonScripts; private bool entering;
	public AudioSource aS; private WorldFunctions worldFunctions;
	public AudioClip soundOpen;
	public AudioClip[] soundsButtonClick;
	public AudioClip soundSuccess;
	public AudioClip soundFailure;
	
	public virtual void Start ()
	{
		StartCoroutine(Initialize());
	}
	
	
	public virtual IEnumerator Initialize ()
	{
		yield return new WaitForSeconds(0.5f);
		worldFunctions = GameObject.Find("GlobalFunctions").GetComponent(typeof (WorldFunctions)) as WorldFunctions;
		code = worldFunctions.currentSecretCode; 
		codeEntered = new int[code.Length];
	}
	
	public virtual void EnterNumber (int number)
	{
		if(!entering)
		{
			entering = true;
			PlaySoundClick();
			if(code.Length > 0) { codeEntered[currentIndex] = number; }
			currentIndex++;
			if(currentIndex == code.Length) //we've reached the end.  See if there's a match.
			{
				for(var i = 0; i < code.Length; i++)
				{
					if(codeEntered[i] != code[i]) { StartCoroutine(Reset()); entering = false; return; } //failure case.
				}
				//otherwise, match, success!
				StartCoroutine(Activate());
			}
			else if(code.Length == 0) //no code to enter.
			{
				StartCoroutine(Activate());
			}
			else { entering = false; }
		}
	}
	
	public virtual void PlaySoundOpen ()
	{
		aS.PlayOneShot(soundOpen);
	}
	
	public virtual void PlaySoundClick()
	{
		aS.pitch = Random.Range(0.9f, 1.1f);
		aS.PlayOneShot(soundsButtonClick[Random.Range(0, soundsButtonClick.Length)]);
	}
	
	public virtual void PlaySoundFailure ()
	{
		aS.pitch = 1; aS.PlayOneShot(soundFailure);
	}
	
	public virtual void PlaySoundSuccess ()
	{
		aS.pitch = 1; aS.PlayOneShot(soundSuccess);
	}
	
	
	public virtual IEnumerator Reset ()
	{
		PlaySoundFailure();
		currentIndex = 0; //this will simply make the new presses overload themselves, so no need to disable clicks.
		yield return new WaitForSeconds(0.1f); //allow presses to register prior to "failure".
		for(var i = 0; i < buttonScripts.Length; i++) { StartCoroutine(buttonScripts[i].ComeUp()); }
		yield return new WaitForSeconds(0.2f);
		entering = false;
	}
	
	public virtual IEnumerator Activate ()
	{
		PlaySoundSuccess();
		worldFunctions.OpenSecretEntrance();
			yield return new WaitForSeconds(0.2f);
		for(var i = 0; i < buttonScripts.Length; i++) { buttonScripts[i].Disable(); }
		Destroy(this); //so we can't go back and ruin it with more clicks.
	}
}
