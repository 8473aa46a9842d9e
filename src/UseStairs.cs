/*
 * Moves to the floor above or below when the stairs are used, with the up flag choosing the
 * direction.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class UseStairs : MonoBehaviour
{
    Component worldFunctions;
    GameObject globalFunctions;
    public bool up;

    public virtual void Start()
    {
        globalFunctions = GameObject.Find("GlobalFunctions");
        worldFunctions = (WorldFunctions)globalFunctions.GetComponent(typeof(WorldFunctions));
    }


    public virtual void Interact()
    {
        // the floor change shows the loading screen and then the floor's notice (LoadingScreenOn had no caller)
        ((GlobalGameControls)globalFunctions.GetComponent(typeof(GlobalGameControls))).LoadingScreenOn();
        // GlobalGameControls is fetched from globalFunctions on every call, and FloorUp or
        // FloorDown is then invoked on WorldFunctions by name.
        if (up)
            UnityRuntimeServices.Invoke(worldFunctions, "FloorUp", new object[0], typeof(MonoBehaviour));
        else
            UnityRuntimeServices.Invoke(worldFunctions, "FloorDown", new object[0], typeof(MonoBehaviour));
    }
}
