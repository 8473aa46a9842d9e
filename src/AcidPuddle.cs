/*
 * Trigger volume that starts and stops acid or lava damage for the player and for enemies standing
 * in it. The player is recognized by layer 9 and handled through the CharacterData component found
 * in Start. Any other collider counts as an enemy only if it has an EnemyColliderScript, and the
 * hurt calls go by name to its enemyGeneralBehaviour. When temporary is set, hurt enemies are
 * tracked in egbArray so StopHurtingNMEs can end their damage later, and StopHurtingPlayer blocks
 * further player hurt starts.
 */
using System;

using UnityEngine;

using UnityScript.Lang;

using Boo.Lang.Runtime;

[Serializable]
public class AcidPuddle : MonoBehaviour
{
	public bool isLava;

	private Component characterData;

	public bool standingInsidePool;

	private UnityScript.Lang.Array egbArray;

	public bool temporary;

	private bool stoppedHurting;

	public AcidPuddle()
	{
	}

	public virtual void Start()
	{
		if (temporary)
		{
			// Only temporary puddles get this list, and StopHurtingNMEs reads it, so calling that
			// method requires temporary to be set.
			egbArray = new UnityScript.Lang.Array();
		}
		characterData = (CharacterData)GameObject.Find("GlobalFunctions").GetComponent(typeof(CharacterData));
	}

	public virtual void OnTriggerStay(Collider other)
	{
		if (other.gameObject.layer == 9)
		{
			if (!stoppedHurting)
			{
				// This runs every physics step while the player stays inside, and isLava picks the
				// kind of damage.
				UnityRuntimeServices.Invoke(characterData, "StartPlayerAcidHurt", new object[] { isLava }, typeof(MonoBehaviour));
				standingInsidePool = true;
			}
		}
		else
		{
			EnemyColliderScript enemyCollider = (EnemyColliderScript)other.gameObject.GetComponent(typeof(EnemyColliderScript));
			if (enemyCollider == null)
			{
				return;
			}
			Component enemyGeneralBehaviour = enemyCollider.enemyGeneralBehaviour;
			object aggro = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(enemyGeneralBehaviour, "instance"), "aggro");
			// Enemies whose aggro is zero or below are skipped entirely; an enemy with aggro 0
			// gets no hurt start and is not tracked.
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", aggro, 0)))
			{
				return;
			}
			if (isLava)
			{
				UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "StartLavaHurt", new object[0], typeof(MonoBehaviour));
			}
			else
			{
				UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "StartAcidHurt", new object[0], typeof(MonoBehaviour));
			}
			if (temporary)
			{
				// Removing before pushing keeps each enemy in the list at most once, even though
				// OnTriggerStay repeats every step.
				egbArray.Remove(enemyGeneralBehaviour);
				egbArray.Push(enemyGeneralBehaviour);
			}
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		if (other.gameObject.layer == 9)
		{
			UnityRuntimeServices.Invoke(characterData, "StopPlayerAcidHurt", new object[0], typeof(MonoBehaviour));
			standingInsidePool = false;
			return;
		}
		EnemyColliderScript enemyCollider = (EnemyColliderScript)other.gameObject.GetComponent(typeof(EnemyColliderScript));
		if (enemyCollider == null)
		{
			return;
		}
		Component enemyGeneralBehaviour = enemyCollider.enemyGeneralBehaviour;
		int num = -1;
		if (temporary)
		{
			// The loop keeps the last matching index, and the remove-then-push in OnTriggerStay
			// leaves at most one match.
			for (int i = 0; i < egbArray.length; i++)
			{
				if (RuntimeServices.EqualityOperator(egbArray[i], enemyGeneralBehaviour))
				{
					num = i;
				}
			}
			if (num >= 0)
			{
				((System.Collections.CollectionBase)egbArray).RemoveAt(num);
			}
		}
		// Every leaving enemy is sent a stop, whether or not it was tracked and whatever its
		// aggro.
		if (isLava)
		{
			UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "StopLavaHurt", new object[0], typeof(MonoBehaviour));
		}
		else
		{
			UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "StopAcidHurt", new object[0], typeof(MonoBehaviour));
		}
	}

	public virtual void StopHurtingNMEs()
	{
		// The list is not cleared here, so enemies stay listed until they leave the trigger.
		for (int i = 0; i < egbArray.length; i++)
		{
			if (isLava)
			{
				UnityRuntimeServices.Invoke(egbArray[i], "StopLavaHurt", new object[0], typeof(MonoBehaviour));
			}
			else
			{
				UnityRuntimeServices.Invoke(egbArray[i], "StopAcidHurt", new object[0], typeof(MonoBehaviour));
			}
		}
	}

	public virtual void StopHurtingPlayer()
	{
		// The flag is set first so later OnTriggerStay calls stop restarting player damage;
		// exiting still sends a stop.
		stoppedHurting = true;
		UnityRuntimeServices.Invoke(characterData, "StopPlayerAcidHurt", new object[0], typeof(MonoBehaviour));
	}
}
