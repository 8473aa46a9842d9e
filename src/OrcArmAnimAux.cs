/*
 * Exposes parameterless methods that turn the linked OrcCombatBehaviour's swinging and
 * parry-taking flags on or off and pass on its cue call, plus one that restores the Animator's
 * playback speed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Image = UnityEngine.UI.RawImage;

[Serializable]
public class OrcArmAnimAux : MonoBehaviour
{
	public Animator animat;
	public OrcCombatBehaviour orcCombatBehaviour;

	public void ResetSpeed ()
	{
		// A speed of 1 is the normal playback rate.
		animat.speed = 1;
	}

	public void SetSwinging ()
	{	
		orcCombatBehaviour.SetSwinging (true);
	}

	public void SetNotSwinging ()
	{	
		orcCombatBehaviour.SetSwinging (false);
	}

	public void SetTakingParry ()
	{
		orcCombatBehaviour.SetTakingParry (true);
	}

	public void SetNotTakingParry ()
	{
		orcCombatBehaviour.SetTakingParry (false);
	}

	public void UseCue ()
	{
		orcCombatBehaviour.UseCue ();
	}

	public void Main ()
	{
	}
}
