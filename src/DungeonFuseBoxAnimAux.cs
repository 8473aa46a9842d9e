/*
 * Plays the fuse box's one-shot sounds on one shared audio source; the open sound is skipped if
 * anything is already playing, and the shut-down sound also defuses the linked box.
 */
using UnityEngine;

public class DungeonFuseBoxAnimAux : MonoBehaviour {

	public DungeonFuseBoxScript d;
	public AudioSource a;
	public AudioClip clipRattle;
	public AudioClip clipOpen;
	public AudioClip clipDefuse;
	public AudioClip clipShutDown;

	public void PlaySoundRattle()
	{
		a.PlayOneShot(clipRattle);
	}

	public void PlaySoundOpen()
	{
		if(a.isPlaying)
			return;
		else
			a.PlayOneShot(clipOpen);
	}

	public void PlaySoundDefuse()
	{
		a.PlayOneShot(clipDefuse);
	}

	public void PlaySoundShutDown()
	{
		a.PlayOneShot(clipShutDown);
		d.Defuse();
	}
}
