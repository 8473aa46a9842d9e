/*
 * Lets a body be disposed of. Awake caches the CharacterData and EnemyFunctions components of the
 * GlobalFunctions object, and both later calls depend on this. Start spawns a blood pool under the
 * body unless the marker's typeIndex is 1, 3, 4 or 6. Interact asks CharacterData for a disposal
 * result.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ConsumeScript : MonoBehaviour
{
    public WorldNMEMarker marker;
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
        if (marker.typeIndex != 1 && marker.typeIndex != 3 && marker.typeIndex != 4 && marker.typeIndex != 6)
            UnityRuntimeServices.Invoke(enemyFunctions, "SpawnBloodPool", new object[3] { marker.bloodPoolIndex, baseTransform.position, baseTransform.eulerAngles.y }, typeof(MonoBehaviour));
    }

    public virtual void Interact()
    {
        int num;
        num = 0;
        num = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(characterData, "BodyDisposalEffects", new object[1] { baseTransform.position }, typeof(MonoBehaviour)));
        // A result of -1 leaves the body untouched. Any other value indexes splashes, so it must
        // lie within that array. The marker keeps the final pose and the consumed flag after the
        // object is destroyed.
        if (num != -1)
        {
            marker.position = baseTransform.position;
            marker.eulerAngles = baseTransform.eulerAngles;
            marker.consumed = true;
            UnityEngine.Object.Instantiate(splashes[num], baseTransform.position, baseTransform.rotation);
            UnityEngine.Object.Destroy(baseTransform.gameObject);
        }
    }

    public virtual void Main()
    {
    }

}
