/*
 * Declares a component whose Start, Update and Main methods all have empty bodies.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable()]
public class MageStuff : MonoBehaviour
{
    public MageStuff() { }
    public virtual void Start()
    {}

    public virtual void Update()
    {}

    public virtual void Main()
    {}
}
