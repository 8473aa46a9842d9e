/*
 * Disposes of a body the same way as ConsumeScript, but with no world marker. Awake caches
 * CharacterData and EnemyFunctions from the GlobalFunctions object. Start spawns blood pool 0 at
 * the body's position and yaw. Interact spawns a splash and destroys the body when the disposal
 * result is not -1.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ConsumeScript_prince : MonoBehaviour
{
    public Transform baseTransform;
    private Component characterData;
    private Component enemyFunctions;
    private GameObject globalFunctions;
    public GameObject[] splashes;

    public virtual void Awake()
    {
        globalFunctions = GameObject.Find("GlobalFunctions");
        characterData = (CharacterData)globalFunctions.GetComponent(typeof(CharacterData));
        enemyFunctions = (EnemyFunctions)globalFunctions.GetComponent(typeof(EnemyFunctions));
    }

    public virtual void Start()
    {
        UnityRuntimeServices.Invoke(enemyFunctions, "SpawnBloodPool", new object[3] { 0, baseTransform.position, baseTransform.eulerAngles.y }, typeof(MonoBehaviour));
    }

    public virtual void Interact()
    {
        int num;
        num = 0;
        num = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(characterData, "BodyDisposalEffects", new object[1] { baseTransform.position }, typeof(MonoBehaviour)));
        // The returned value selects the splash prefab, so any result other than -1 must be a
        // valid index into splashes. Nothing about the body is recorded before it is destroyed.
        if (num != -1)
        {
            UnityEngine.Object.Instantiate(splashes[num], baseTransform.position, baseTransform.rotation);
            UnityEngine.Object.Destroy(baseTransform.gameObject);
        }
    }

    public virtual void Main()
    {
    }

}
