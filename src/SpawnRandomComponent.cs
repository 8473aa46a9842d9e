/*
 * Spawns one randomized component item near this object on each interaction, using the
 * ItemFunctions on the assigned globalFunctions object.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class SpawnRandomComponent : MonoBehaviour
{
    public GameObject globalFunctions;
    Component itemFunctions;
    Vector3 pos;


    public virtual void Start()
    {
        itemFunctions = (ItemFunctions)globalFunctions.GetComponent(typeof(ItemFunctions));
    }


    public virtual void Interact()
    {
        // Float Range includes both ends, so the offset is 30 to 130 along x and 0 to 100 toward
        // negative z, at this object's height.
        pos = transform.position + new Vector3(UnityEngine.Random.Range(30f, 130f), 0, -UnityEngine.Random.Range(0f, 100f));
        // Integer Range excludes its maximum, which gives a valid componentTypes index and a
        // CreateRandomized argument of 1 to 4; the created item is then passed to Spawn.
        UnityRuntimeServices.Invoke(itemFunctions, "Spawn", new object[]
        { pos, UnityRuntimeServices.Invoke(itemFunctions, "CreateRandomized", new object[]
        { RuntimeServices.GetSlice(itemFunctions, "componentTypes", new object[] { UnityEngine.Random.Range(0, RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(itemFunctions, "componentTypes"), "length"))) }), UnityEngine.Random.Range(1, 5) }, typeof(MonoBehaviour)) }, typeof(MonoBehaviour));
    }
}
