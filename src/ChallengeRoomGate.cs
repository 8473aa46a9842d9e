/*
 * Moves a gate's bars between local y 100 (open) and 0 (closed) while playing sounds from the
 * shared sound bank. Close and Open are coroutines a caller must start, and both rely on Start
 * having already cached GlobalGameControls. Open ends by destroying the bars, while SetOpen
 * removes the bars and this component at once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ChallengeRoomGate : MonoBehaviour {
	
	private GlobalGameControls globalGameControls;
	public Transform bars;
	public AudioSource audioSource;
	private float time = 0.3f;
	private float timeUp = 1;

	public void Start (){
		globalGameControls = (GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
	}
	
	public IEnumerator Close (){
		AudioClip clip;
			float timer = 0;
			clip = globalGameControls.sounds.metalSlideDown;
			audioSource.Stop();
			audioSource.pitch = 1;
			audioSource.PlayOneShot(clip);
			timer = 0;
			while (timer < time){
				Vector3 barsPos = bars.localPosition;
				// The bars drop linearly over time seconds: with time 0.3, at timer 0.15 they sit
				// at y 50.
				barsPos.y = (1 - timer / time) * 100;
				bars.localPosition = barsPos;
				yield return new WaitForEndOfFrame();
				timer += Time.deltaTime;
			}

			clip = globalGameControls.sounds.clang[Random.Range(0, globalGameControls.sounds.clang.Length)];
			audioSource.Stop();
			audioSource.pitch = Random.Range(0.25f, 0.4f);
			audioSource.PlayOneShot(clip);
			// The loop ends before y reaches 0, so the bars are snapped shut here.
			Vector3 closedPos = bars.localPosition;
			closedPos.y = 0;
			bars.localPosition = closedPos;
	}

	public IEnumerator Open (){
		float timer = 0;
		AudioClip clip;
			clip = globalGameControls.sounds.metalSlideUp;
			audioSource.Stop();
			audioSource.pitch = 1;
			audioSource.PlayOneShot(clip);
			timer = 0;
			while (timer < timeUp){
				Vector3 barsPos = bars.localPosition;
				barsPos.y = timer / timeUp * 100;
				bars.localPosition = barsPos;
				yield return new WaitForEndOfFrame();
				timer += Time.deltaTime;
			}
			Vector3 openPos = bars.localPosition;
			openPos.y = 100;
			bars.localPosition = openPos;

			// Waits the slide clip's full length before the bars are destroyed.
			yield return new WaitForSeconds(clip.length);
			Destroy(bars.gameObject);
	}
	
	public void SetOpen (){
		Destroy(bars.gameObject);
		Destroy(this);
	}
	
	public void Main (){}
}
