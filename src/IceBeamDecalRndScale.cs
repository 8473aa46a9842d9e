/*
 * At start, draws one random value between 0.75 and 1.25 and assigns it to scaleThis's local x and
 * y scale, leaving z unchanged. The result is a uniformly resized flat decal.
 */
using System;
using UnityEngine;

[Serializable()]
public class IceBeamDecalRndScale : MonoBehaviour
{
    public Transform scaleThis;
    private float rnd;

    public IceBeamDecalRndScale() { }

    public virtual void Start()
    {
        rnd = UnityEngine.Random.Range(0.75f, 1.25f);
        Vector3 localScale = scaleThis.localScale;
        localScale.y = rnd;
        scaleThis.localScale = localScale;
        localScale = scaleThis.localScale;
        localScale.x = rnd;
        scaleThis.localScale = localScale;
    }

    public virtual void Main()
    {}
}
