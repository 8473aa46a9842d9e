/*
 * Acid projectile: on its first collision it drops a puddle at ground level under the contact
 * point, with a random yaw and parented to the bomb's parent, then destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class SkullAcidBomb : MonoBehaviour{

public GameObject puddlePrefab;
public WorldFunctions worldFunctions;

public virtual void  OnCollisionEnter (Collision  collision){
	Vector3 pos = collision.contacts[0].point;
	pos.y = worldFunctions.GetWorldGroundY(pos);
	GameObject puddle = (GameObject)Instantiate(puddlePrefab, pos, Quaternion.Euler(0, Random.Range(0, 360), 0));
	puddle.transform.parent = transform.parent;
	Destroy(gameObject);
	}

} /*class SkullAcidBomb*/
