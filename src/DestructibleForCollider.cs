/*
 * Forwards damage taken by this collider to a shared DestructibleUniversal.
 */
using System;
using UnityEngine;

[Serializable]
public class DestructibleForCollider : MonoBehaviour
{
    public DestructibleUniversal mainScript;

    public virtual void OnCollisionEnter(Collision collision)
    {
        // Only impacts faster than 40 units per second (squared 1600) count, and the squared speed
        // is what gets passed on.
        if (!(collision.relativeVelocity.sqrMagnitude <= 1600))
            mainScript.TakePhysicsHit(collision.relativeVelocity.sqrMagnitude);
    }


    public virtual void TakeDmg(float dmg)
    {
        mainScript.TakeDmg(dmg);
    }
}
