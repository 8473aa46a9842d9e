/*
 * Acts as a save point. Start caches the SaveLoad component of the GlobalFunctions object, and
 * each Interact calls its SaveConsole method by name, so Interact needs Start to have run.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SaveConsole : MonoBehaviour
{
    private Component saveload;

    public virtual void Start()
    {
        saveload = (SaveLoad)GameObject.Find("GlobalFunctions").GetComponent(typeof(SaveLoad));
    }

    public virtual void Interact()
    {
        UnityRuntimeServices.Invoke(saveload, "SaveConsole", new object[0], typeof(MonoBehaviour));
    }

    public virtual void Main()
    {
    }

}
