/*
 * Deals damage in four equal parts to whatever collider on layer 9 is inside this trigger, one
 * part per tick of a timed sequence. Awake looks up CharacterData on the GlobalFunctions object
 * and starts the sequence immediately. The trigger callbacks keep playerIn current. Each tick
 * passes its share only if playerIn is true at that moment.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[Serializable()]
public class Flamestrike : MonoBehaviour
{
    private CharacterData cD;
    private bool playerIn;
    public Flamestrike() { }

    public virtual void Awake()
    {
        cD = (CharacterData)(GameObject.Find("GlobalFunctions").GetComponent(typeof(CharacterData)));
        StartCoroutine_Auto(StartSequence());
    }

    public virtual void Start()
    {}

    public virtual IEnumerator StartSequence()
    {
        // With steps = 4, each call passes 1/4 = 0.25, so the parts sum to 1 only if the collider
        // is inside for all ticks. The ticks fall at about 0.17, 0.42, 0.67 and 0.92 seconds.
        int steps = 4;
        yield return new WaitForSeconds(0.16666F);
        for (int i = 0; i < steps; ++i)
        {
            HurtPlayer(1f / UnityBuiltins.parseFloat(steps));
            yield return new WaitForSeconds(0.25f);
        }
    }

    public virtual void HurtPlayer(float segment)
    {
        // A tick missed here is lost, not carried over to later ticks.
        if (!playerIn)
            return;
        cD.DoFlamestrikeHurt(segment);
    }

    public virtual void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == 9)
        {
            playerIn = true;
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == 9)
        {
            playerIn = false;
        }
    }

    public virtual void Main()
    {}
}
