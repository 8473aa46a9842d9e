/*
 * Sets the base light range of a RangeSpazOut component once, in Start, to toWhat, which defaults
 * to 400.
 */
using System;
using UnityEngine;

[Serializable]
public class OnlySetBaseRangeTo : MonoBehaviour
{
    public RangeSpazOut rso;
    public float toWhat;

    public OnlySetBaseRangeTo()
    {
        toWhat = 400;
    }

    public virtual void Start()
    {
        rso.SetBaseRange(toWhat);
    }

    public virtual void Main()
    {
    }

}
