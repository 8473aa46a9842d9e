/*
 * Counts a material's _Timer float down from 1 by multiplier units per second. With the default
 * 0.5, it reaches 0 after 2 seconds and keeps falling below 0, since nothing clamps it.
 */
using System;
using UnityEngine;

[Serializable]
public class ShaderSetTimer : MonoBehaviour
{
    public float multiplier;

    public ShaderSetTimer()
    {
        multiplier = 0.5f;
    }

    public virtual void Awake()
    {
        base.transform.gameObject.renderer.material.SetFloat("_Timer", 1);
    }

    public virtual void Update()
    {
        base.transform.gameObject.renderer.material.SetFloat("_Timer", base.transform.gameObject.renderer.material.GetFloat("_Timer") - Time.deltaTime * multiplier);
    }

    public virtual void Main()
    {
    }

}
