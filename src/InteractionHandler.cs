/*
 * Relays an interaction on this object to the component in iScriptActual, then calls BreakHintUse
 * on GlobalGameControls.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class InteractionHandler : MonoBehaviour
{
    public Component iScriptActual;
    Component globalGameControls;

    public virtual void Awake()
    {
        globalGameControls = (GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
    }


    public virtual void Interact()
    {
        // The call is resolved by name at run time, so iScriptActual must have a public Interact
        // that takes no arguments.
        UnityRuntimeServices.Invoke(iScriptActual, "Interact", new object[0], typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(globalGameControls, "BreakHintUse", new object[0], typeof(MonoBehaviour));
    }
}
