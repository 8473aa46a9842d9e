/*
 * Pushes objects on layer 9 back along the blade's local backward direction and applies spike trap
 * damage to them. Objects on layer 16 instead have their enemy behaviour take blade damage at the
 * first contact point.
 */
using UnityEngine;

[System.Serializable]
public class PendulumCollider : MonoBehaviour {
	private GameObject globalFunctions;
	private CharacterData characterData;
	private float pushSpeed = 200;

	public void Awake()
	{
		globalFunctions = GameObject.Find("GlobalFunctions");
		characterData = (CharacterData)globalFunctions.GetComponent(typeof(CharacterData));
	}

	public void OnCollisionEnter (Collision collision){
		if (collision.gameObject.layer == 9){
			Vector3 pushDir = transform.TransformDirection(-Vector3.forward);
			// Setting y to 0.3 adds an upward part to the push.
			pushDir.y = 0.3f;
			StartCoroutine(characterData.StartPlayerPush(pushDir, 0.25f, pushSpeed));
			characterData.TakeSpikeTrapDmg(transform.TransformDirection(-Vector3.forward));
		}
		if (collision.gameObject.layer == 16)
			((EnemyGeneralBehaviour)((EnemyColliderScript)collision.gameObject.GetComponent(typeof(EnemyColliderScript))).enemyGeneralBehaviour).TakeSwingBladeDamage(collision.contacts[0].point, collision.contacts[0].normal);
	}

	public void OnCollisionStay (Collision collision){

	}

	public void Main (){}
}
