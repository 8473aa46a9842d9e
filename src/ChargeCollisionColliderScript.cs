/*
 * Passes every collision this object starts or stays in on to eGB.ChargerCollide, so it runs on
 * each physics step of contact.
 */
using System;
using UnityEngine;

[Serializable]
public class ChargeCollisionColliderScript : MonoBehaviour
{
    public EnemyGeneralBehaviour eGB;
    public virtual void OnCollisionEnter(Collision collision)
    {
        eGB.ChargerCollide(collision);
    }

    public virtual void OnCollisionStay(Collision collision)
    {
        eGB.ChargerCollide(collision);
    }

    public virtual void Main()
    {
    }
}
