/*
 * Makes an object instantly lethal to anything on layer 13 it touches for lifetime seconds. After
 * that it re-enables the PhysicsObjectBehaviour component, untags childObj and removes itself.
 */
using System;
using UnityEngine;
[Serializable]
public class PhysicsObjectSuperLethal : MonoBehaviour
{
	public Component physicsObjectBehaviour;
	private float timer;
	public float lifetime = 5;
	public GameObject childObj;
	
	public	void Update()
	{
		timer += Time.deltaTime;
		if(timer > lifetime)
		{
			((Behaviour)physicsObjectBehaviour).enabled = true;
			childObj.tag = "Untagged";
			Destroy(this);
		}
	}
	
	public	void OnCollisionStay(Collision collision)
	{
		
		if(collision.gameObject.layer == 13 && !rigidbody.isKinematic && rigidbody.useGravity)
		{
			EnemyGeneralBehaviour enemyGeneralBehaviour = (EnemyGeneralBehaviour)collision.gameObject.GetComponent(typeof(EnemyGeneralBehaviour));
			// The first contact point gives the screen position, and the direction from this
			// object to that contact gives the hit direction.
			enemyGeneralBehaviour.TakeDeadlyDmg(Camera.main.WorldToScreenPoint(collision.contacts[0].point), (collision.contacts[0].point - transform.position).normalized);
		}
		
	}
}
