/*
 * Destroys its GameObject at start with probability chance; the default 0.5 gives even odds.
 */
using UnityEngine;

[System.Serializable]
public class MaybeDestroyRightAway : MonoBehaviour
{
	public float chance = 0.5F;
	
	public void Start()
	{
	   if (Random.value < chance) Destroy(this.gameObject);
	}
}
