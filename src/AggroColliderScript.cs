/*
 * When a collider on layer 9 enters this trigger, starts the assigned enemy's StartAggroNoGroup
 * coroutine, hosted on this component rather than on the enemy.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable()]
public class AggroColliderScript : MonoBehaviour
{
    public EnemyGeneralBehaviour eGBToAggro;
    public AggroColliderScript() { }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 9)
            StartCoroutine_Auto(eGBToAggro.StartAggroNoGroup());
    }

    public virtual void Main()
    {}
}
