/*
 * Links a spawned world object back to its record in WorldFunctions.activeFloor, addressed by
 * roomIndex and wOIIndex. The plain methods look in the rooms list, the Corridor variants in the
 * corridors list. The Set methods either mark the record as used or replace its gameObject with an
 * empty placeholder placed where this object is. The trigger methods read the record's
 * triggeredWOIs addresses and either call Trigger on each target or return the targets'
 * gameObjects. All access is late-bound by property name, so the floor, records and indexes must
 * already exist when these run.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class ChestBaseScript : MonoBehaviour
{
    WorldFunctions worldFunctions;
    /// <summary>
    /// Index into worldObjectInstances of the room or corridor selected by roomIndex.
    /// </summary>
    public int wOIIndex;
    /// <summary>
    /// Treated as a room index by the plain methods and as a corridor index by the Corridor
    /// variants.
    /// </summary>
    public int roomIndex;

    public virtual void Start()
    {
        worldFunctions = (WorldFunctions)GameObject.Find("GlobalFunctions").GetComponent(typeof(WorldFunctions));
    }


    public virtual void SetUsed()
    {
        RuntimeServices.SetProperty(WorldFunctions.activeFloor.rooms[roomIndex].worldObjectInstances[wOIIndex], "used", true);
    }


    public virtual void SetUsedCorridor()
    {
        RuntimeServices.SetProperty(WorldFunctions.activeFloor.corridors[roomIndex].worldObjectInstances[wOIIndex], "used", true);
    }


    public virtual void SetNewGOToo()
    {
        // The new empty GameObject gets this object's world position first and its parent second.
        // Because Unity keeps world position when a parent is assigned, the placeholder ends up
        // exactly where this object is.
        RuntimeServices.SetProperty(WorldFunctions.activeFloor.rooms[roomIndex].worldObjectInstances[wOIIndex], "gameObject", new GameObject());
        Vector3 assignedPos = transform.position;
        object instanceTransform = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(WorldFunctions.activeFloor.rooms[roomIndex].worldObjectInstances[wOIIndex], "gameObject"), "transform");
        RuntimeServices.SetProperty(instanceTransform, "position", assignedPos);
        Transform assignedParent = transform.parent;
        instanceTransform = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(WorldFunctions.activeFloor.rooms[roomIndex].worldObjectInstances[wOIIndex], "gameObject"), "transform");
        RuntimeServices.SetProperty(instanceTransform, "parent", assignedParent);
    }


    public virtual void SetNewGOTooCorridor()
    {
        RuntimeServices.SetProperty(WorldFunctions.activeFloor.corridors[roomIndex].worldObjectInstances[wOIIndex], "gameObject", new GameObject());
        Vector3 assignedPos = transform.position;
        object instanceTransform = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(WorldFunctions.activeFloor.corridors[roomIndex].worldObjectInstances[wOIIndex], "gameObject"), "transform");
        RuntimeServices.SetProperty(instanceTransform, "position", assignedPos);
        Transform assignedParent = transform.parent;
        instanceTransform = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(WorldFunctions.activeFloor.corridors[roomIndex].worldObjectInstances[wOIIndex], "gameObject"), "transform");
        RuntimeServices.SetProperty(instanceTransform, "parent", assignedParent);
    }


    public virtual void TriggerWOIs()
    {
        // The address list is always read from rooms[roomIndex]. In each Vector3, an x of 0 or
        // more selects rooms[x], a negative x selects corridors[y], and z is the instance index.
        // For example, (2, 0, 5) reaches rooms[2].worldObjectInstances[5] and (-1, 3, 0) reaches
        // corridors[3].worldObjectInstances[0].
        Vector3[] triggeredObjects = (Vector3[])RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(WorldFunctions.activeFloor.rooms[roomIndex].worldObjectInstances[wOIIndex], "triggeredWOIs"), typeof(Vector3[]));
        for (int i = 0; i < triggeredObjects.Length; i++)
        {
            // Each target's gameObject must carry a RemoteTriggerScript, whose Trigger is called
            // with no arguments.
            if (!(triggeredObjects[i].x < 0))
                UnityRuntimeServices.Invoke(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(WorldFunctions.activeFloor.rooms[(int)triggeredObjects[i].x].worldObjectInstances[(int)triggeredObjects[i].z], "gameObject"), "GetComponent", new object[] { typeof(RemoteTriggerScript) }, typeof(MonoBehaviour)),
                    "Trigger", new object[0], typeof(MonoBehaviour));
            else
                UnityRuntimeServices.Invoke(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(WorldFunctions.activeFloor.corridors[(int)triggeredObjects[i].y].worldObjectInstances[(int)triggeredObjects[i].z], "gameObject"), "GetComponent", new object[] { typeof(RemoteTriggerScript) }, typeof(MonoBehaviour)),
                    "Trigger", new object[0], typeof(MonoBehaviour));
        }
    }


    /// <summary>
    /// Uses the same addressing as TriggerWOIs but collects the targets' gameObjects in list order;
    /// an empty triggeredWOIs yields an empty array.
    /// </summary>
    public virtual UnityScript.Lang.Array GetTriggeredObjects()
    {
        UnityScript.Lang.Array triggered = new UnityScript.Lang.Array();
        Vector3[] triggeredObjects = (Vector3[])RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(WorldFunctions.activeFloor.rooms[roomIndex].worldObjectInstances[wOIIndex], "triggeredWOIs"), typeof(Vector3[]));
        for (int i = 0; i < triggeredObjects.Length; i++)
        {
            if (!(triggeredObjects[i].x < 0))
                triggered.Push(UnityRuntimeServices.GetProperty(WorldFunctions.activeFloor.rooms[(int)triggeredObjects[i].x].worldObjectInstances[(int)triggeredObjects[i].z], "gameObject"));
            else
                triggered.Push(UnityRuntimeServices.GetProperty(WorldFunctions.activeFloor.corridors[(int)triggeredObjects[i].y].worldObjectInstances[(int)triggeredObjects[i].z], "gameObject"));
        }
        return triggered;
    }


    /// <summary>
    /// Only the first address is resolved, and index 0 is read without a length check, so
    /// triggeredWOIs must hold at least one entry.
    /// </summary>
    public virtual GameObject GetSingleTriggeredObject()
    {
        Vector3[] triggeredObjects = (Vector3[])RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(WorldFunctions.activeFloor.rooms[roomIndex].worldObjectInstances[wOIIndex], "triggeredWOIs"), typeof(Vector3[]));
        GameObject gO;
        if (!(triggeredObjects[0].x < 0))
            gO = (GameObject)RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(WorldFunctions.activeFloor.rooms[(int)triggeredObjects[0].x].worldObjectInstances[(int)triggeredObjects[0].z], "gameObject"), typeof(GameObject));
        else
            gO = (GameObject)RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(WorldFunctions.activeFloor.corridors[(int)triggeredObjects[0].y].worldObjectInstances[(int)triggeredObjects[0].z], "gameObject"), typeof(GameObject));
        return gO;
    }
}
