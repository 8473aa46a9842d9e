/*
 * Interacting passes blueOrGreen, 1 or 2, to the still's RemoveFlask.
 */
using System;

using UnityEngine;

[Serializable]
public class TakeBackOrb : MonoBehaviour
{
	public int blueOrGreen;

	public UseStill uS;

	public TakeBackOrb()
	{
		blueOrGreen = 1;
	}

	public virtual void Interact()
	{
		uS.RemoveFlask(blueOrGreen);
	}
}
