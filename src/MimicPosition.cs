/*
 * Copies another transform's world position onto this object each frame in LateUpdate, after that
 * frame's Update calls have run.
 */
using System;
using UnityEngine;

[Serializable]
public class MimicPosition : MonoBehaviour
{
    public Transform transToMimic;

    public virtual void LateUpdate()
    {
        transform.position = transToMimic.position;
    }

    public virtual void Main()
    {
    }

}
