/*
 * While a collider stays inside this trigger, calls FreezePlayer on CharacterData if the collider
 * is on layer 9. Otherwise it calls IceBeamFreeze on the enemy behaviour referenced by the
 * collider's EnemyColliderScript.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable()]
public class IceBeamColliderScript : MonoBehaviour
{
    private Component characterData;

    public IceBeamColliderScript() { }

    public virtual void Start()
    {
        characterData = (CharacterData)(GameObject.Find("GlobalFunctions").GetComponent(typeof(CharacterData)));
    }

    public virtual void OnTriggerStay(Collider other)
    {
        // Both calls are resolved by name at runtime and repeat on every physics step for as long
        // as the contact lasts.
        if (other.gameObject.layer == 9) UnityRuntimeServices.Invoke(characterData, "FreezePlayer", new object[] { }, typeof(MonoBehaviour)); else
        {
            Component enemyGeneralBehaviour = ((EnemyColliderScript)(other.gameObject.GetComponent(typeof(EnemyColliderScript)))).enemyGeneralBehaviour;
            UnityRuntimeServices.Invoke(enemyGeneralBehaviour, "IceBeamFreeze", new object[] { }, typeof(MonoBehaviour));
        }
    }

    public virtual void Main()
    {}
}
