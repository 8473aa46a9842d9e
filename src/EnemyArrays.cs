/*
 * Holds enemy type references and finds enemies by id. Awake resets the shared randomized list and
 * caches the WorldFunctions component, which FindEnemyIndex reads the active floor's enemies from.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class EnemyArrays : MonoBehaviour
{
    public EnemyType[] enemyTypesPremade;
    public EnemyType goldBlob;
    [NonSerialized]
    public static UnityScript.Lang.Array enemyTypesRandomized;
    [NonSerialized]
    public static int worldEnemyCount;
    private Component worldFunctions;

    public virtual void Awake()
    {
        // The list is static, so every Awake clears it for all instances.
        enemyTypesRandomized = new UnityScript.Lang.Array();
        worldFunctions = (WorldFunctions) GameObject.Find("GlobalFunctions").GetComponent(typeof(WorldFunctions));
    }

    /// <summary>
    /// Scans linearly and reads each element's iD through a runtime property lookup. Returns the
    /// first matching index, or -1 when nothing matches or the array is empty.
    /// </summary>
    public virtual int ArrayFindItem(UnityScript.Lang.Array array, int iD)
    {
        var index = 0;
        for (; index < array.length; ++index)
        {
            if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(array[index], "iD"), iD))
                return index;
        }

        return -1;
    }

    public virtual int FindEnemyIndex(int iD)
    {
        var worldEnemies = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(worldFunctions, "activeFloor"), "worldEnemies");
        var enemies = worldEnemies as UnityScript.Lang.Array ?? (UnityScript.Lang.Array) RuntimeServices.Coerce(worldEnemies, typeof(UnityScript.Lang.Array));
        var enemyIndex = ArrayFindItem(enemies, iD);
        return enemyIndex;
    }
}
