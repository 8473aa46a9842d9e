/*
 * Jitters an object's local position around the position it had at Awake. Each physics tick steps
 * a counter up past interval and back below 0, offsetting the position by counter times a random
 * vector.
 */
using System;
using UnityEngine;

[Serializable]
public class SpazOut : MonoBehaviour
{
    private Vector3 @base;
    private Vector3 newposition;
    public float amount;
    public int interval;
    private int counter;
    private bool ascending;

    public SpazOut()
    {
        amount = 0.1f;
        interval = 30;
        ascending = true;
    }

    public virtual void Awake()
    {
        @base = transform.localPosition;
    }

    public virtual void FixedUpdate()
    {
        if (ascending)
        {
            counter++;
            transform.localPosition = @base + (newposition * counter);
        }
        else
        {
            counter--;
            transform.localPosition = @base + (newposition * counter);
        }
        if (counter > interval && ascending)
            ascending = false;
        // A new offset, within plus or minus amount on each axis, is drawn only when a descent
        // ends, so the first cycle does not move the object. With interval 30, one cycle spans 63
        // ticks: 31 rising and 32 falling.
        if (counter < 0 && !ascending)
        {
            ascending = true;
            newposition = new Vector3(UnityEngine.Random.Range(-amount, amount), UnityEngine.Random.Range(-amount, amount), UnityEngine.Random.Range(-amount, amount));
        }
    }

    public virtual void Main()
    {
    }

}
