/*
 * Trigger on the spikes that starts, keeps and stops the spike-walking state for the player on
 * layer 9 through CharacterData. For any other collider it does the same through the
 * enemyGeneralBehaviour of its EnemyColliderScript. Damage is dealt once on entry, while stay only
 * renews the walking state.
 */
using System;

using UnityEngine;

using UnityScript.Lang;

[Serializable]
public class FloorSpikesDamager : MonoBehaviour
{
	private CharacterData characterData;

	public FloorSpikesDamager()
	{
	}

	public virtual void Start()
	{
		characterData = (CharacterData)GameObject.Find("GlobalFunctions").GetComponent(typeof(CharacterData));
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == 9)
		{
			characterData.StartPlayerWalkOnSpikes();
			// The coroutine is started on this component, so it is tied to this component's
			// lifetime rather than to CharacterData's.
			StartCoroutine(characterData.TakeFloorSpikeDmg());
		}
		else
		{
			// Any collider not on layer 9 must carry an EnemyColliderScript, because its
			// enemyGeneralBehaviour is read without a check.
			Component enemyGeneralBehaviour = ((EnemyColliderScript)other.gameObject.GetComponent(typeof(EnemyColliderScript))).enemyGeneralBehaviour;
			UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "StartWalkOnSpikes", new object[0], typeof(MonoBehaviour));
			UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "TakeFloorSpikeDmg", new object[0], typeof(MonoBehaviour));
		}
	}

	public virtual void OnTriggerStay(Collider other)
	{
		if (other.gameObject.layer == 9)
		{
			// This is repeated every physics step, so the walking state stays renewed while the
			// player remains on the spikes.
			characterData.StartPlayerWalkOnSpikes();
			return;
		}
		Component enemyGeneralBehaviour = ((EnemyColliderScript)other.gameObject.GetComponent(typeof(EnemyColliderScript))).enemyGeneralBehaviour;
		UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "StartWalkOnSpikes", new object[0], typeof(MonoBehaviour));
	}

	public virtual void OnTriggerExit(Collider other)
	{
		if (other.gameObject.layer == 9)
		{
			characterData.StopPlayerWalkOnSpikes();
			return;
		}
		Component enemyGeneralBehaviour = ((EnemyColliderScript)other.gameObject.GetComponent(typeof(EnemyColliderScript))).enemyGeneralBehaviour;
		UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "StopWalkOnSpikes", new object[0], typeof(MonoBehaviour));
	}
}
