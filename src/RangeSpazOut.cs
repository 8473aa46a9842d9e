/*
 * Makes a Light's range flicker around a base value. Each physics tick steps a counter up and down
 * and sets the range to base plus counter times a random step.
 */
using System;
using UnityEngine;

[Serializable]
public class RangeSpazOut : MonoBehaviour
{
    private float @base;
    private float newrange;
    public float amount;
    public int interval;
    private int counter;
    private bool ascending;

    public RangeSpazOut()
    {
        @base = 400;
        amount = 100;
        interval = 5;
        ascending = true;
    }

    public virtual void Awake()
    {
        // Scales the inspector amount by a tenth, so the default 100 gives random steps between
        // -10 and 10.
        amount *= 0.1f;
    }

    public virtual void FixedUpdate()
    {
        if (ascending)
        {
            counter++;
            ((Light)GetComponent(typeof(Light))).range = @base + (newrange * counter);
        }
        else
        {
            counter--;
            ((Light)GetComponent(typeof(Light))).range = @base + (newrange * counter);
        }
        if (counter > interval && ascending)
            ascending = false;
        // A new step is drawn only when the counter drops below 0, and newrange starts at 0, so
        // the first cycle leaves the range at base. With interval 5, a cycle takes 13 ticks: 6
        // rising and 7 falling. With a step of 8, the range peaks at base + 48 and dips to base -
        // 8.
        if (counter < 0 && !ascending)
        {
            ascending = true;
            newrange = UnityEngine.Random.Range(-amount, amount);
        }
    }

    public virtual void SetBaseRange(float to)
    {
        @base = to;
    }

    public virtual void Main()
    {
    }

}
