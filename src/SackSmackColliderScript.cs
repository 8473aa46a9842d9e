/*
 * Applies a sack smack once to each enemy (layer 16) touching this collider, keeping hit enemy IDs
 * in nmesHit, which Awake starts empty and this code never clears.
 */
using UnityEngine;

[System.Serializable]
public class SackSmackColliderScript : MonoBehaviour
{
	public UnityScript.Lang.Array nmesHit  ;

	public virtual void  Awake ()
	{
		nmesHit = new UnityScript.Lang.Array();
	}

	public virtual void  OnCollisionStay ( Collision collision  )
	{
		if (collision.gameObject.layer == 16)
		{
			var enemy = (EnemyColliderScript)collision.gameObject.GetComponent(typeof(EnemyColliderScript));
			int iD = (int)enemy.enemyGeneralBehaviour.instance.iD;
			var alreadyHit = false  ;
			// Linear scan; Equals compares the int with each boxed list entry by value.
			for (int i = 0;i < nmesHit.length;i++)
				if (iD.Equals(nmesHit[i]))
					alreadyHit = true;
			if (!(alreadyHit == true))
			{
				enemy.enemyGeneralBehaviour.TakeSackSmack();
				nmesHit.Push(enemy.enemyGeneralBehaviour.instance.iD);
			}
		}
	}
}
