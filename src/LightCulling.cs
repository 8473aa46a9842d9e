/*
 * Holds per-light data: a corridor flag, an array index, a 2D position and the light object. On
 * Awake it caches the WorldFunctions component of the GlobalFunctions object.
 */
using System;
using UnityEngine;

[Serializable]
public class LightCulling : MonoBehaviour
{
    public bool isCorridor;
    public int arrayIndex;
    public Vector2 position;
    public GameObject lightObject;
    private Component worldFunctions;

    public virtual void Awake()
    {
        worldFunctions = (WorldFunctions)GameObject.Find("GlobalFunctions").GetComponent(typeof(WorldFunctions));
    }

    public virtual void Main()
    {
    }

}
