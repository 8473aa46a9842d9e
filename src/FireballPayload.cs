/*
 * A projectile that turns into a FireballExplosion and then removes itself. It explodes when its
 * timer reaches lifetime, on hitting layer 16, or on any collision when explodeOnImpact is set.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class FireballPayload : MonoBehaviour
{
	public DmgData dmgData;
	public float splashRadius;
	private float timer;
	private bool exploded;
	public float lifetime;
	public bool explodeOnImpact;
	public GameObject explosionPrefab;

	public virtual void OnCollisionEnter(Collision collision)
	{
		// Layer 16 hits always explode, even when explodeOnImpact is false.
		if (collision.gameObject.layer == 16 || this.explodeOnImpact)
		{
			Explode();
		}
	}

	public virtual void Update()
	{
		timer += Time.deltaTime;
		// With a lifetime of 0 or less, it explodes on its first Update.
		if (timer >= lifetime)
		{
			Explode();
		}
	}
	
	public virtual void Explode()
	{
		if (exploded)
		{
			return;
		}
		exploded = true;
        GameObject explosionObject = (GameObject)UnityEngine.Object.Instantiate(this.explosionPrefab, base.transform.position, Quaternion.identity);
		Component explosion = (FireballExplosion)explosionObject.GetComponent(typeof(FireballExplosion));
        {
            // These are set right after Instantiate, before the explosion's Start reads them.
            RuntimeServices.SetProperty(explosion, "radius", this.splashRadius);
            RuntimeServices.SetProperty(explosion, "dmgData", this.dmgData);
        }
		UnityEngine.Object.Destroy(gameObject);
	}
}
