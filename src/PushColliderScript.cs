/*
 * While a layer-16 object stays in this trigger, its EnemyColliderScript's enemyGeneralBehaviour
 * receives the controller's velocity through SetPushVector on every physics step.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PushColliderScript : MonoBehaviour
{
    public CharacterController charCont;

    public virtual void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == 16)
            UnityRuntimeServices.Invoke(((EnemyColliderScript)other.gameObject.GetComponent(typeof(EnemyColliderScript))).enemyGeneralBehaviour, "SetPushVector", new object[] { charCont.velocity }, typeof(MonoBehaviour));
    }
}
