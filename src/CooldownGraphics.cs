/*
 * Animates a row of cooldown bars: each bar's height shows progress, its texture switches from
 * yellow to green when full, and a matching transform slides horizontally along a curve. Initiate
 * must be called first to size the per-bar arrays and record each bar's starting height and
 * position. Sliding is a per-index toggle, started from Initiate and from SetBar whenever a bar is
 * reported full.
 */
using System;
using UnityEngine;

[Serializable]
public class CooldownGraphics : MonoBehaviour
{
    /// <summary>
    /// Indexed in step with bars, so it needs at least bars.Length entries.
    /// </summary>
    public Transform[] transforms;
    public float structureWidth;
    public AnimationCurve curve;
    /// <summary>
    /// Number of animation steps; one slide takes steps + 1 fixed updates.
    /// </summary>
    public float steps;
    private bool[] visible;
    public Texture2D texYellow;
    public Texture2D texGreen;
    public GameObject[] bars;
    private float[] barStarts;
    private float[] barStartSizes;
    /// <summary>
    /// Local x of transforms[0], used as the base for every transform's slide.
    /// </summary>
    private float startPos;
    public GameObject frontSS;
    public CooldownGraphics()
    {
        this.steps = 10;
    }

    public virtual System.Collections.IEnumerator AppearDisappear(int transformNumber)
    {
        if (!this.visible[transformNumber])
        {
            this.visible[transformNumber] = true;
            // With steps 10 the curve is sampled at 0, 0.1, up to 1 (int over float divides as
            // float), so x moves from startPos - structureWidth * curve(0) to startPos -
            // structureWidth * curve(1).
            for (int i = 0; i <= this.steps; i++)
            {
                this.transforms[transformNumber].localPosition =
                    new Vector3(
                        this.startPos - this.structureWidth*this.curve.Evaluate(i/this.steps),
                        this.transforms[transformNumber].localPosition.y,
                        this.transforms[transformNumber].localPosition.z);
                yield return new WaitForFixedUpdate();
            }
        }
        else
        {
            this.visible[transformNumber] = false;
            // The reverse path samples from 1 back to 0, ending at startPos - structureWidth *
            // curve(0).
            for (int j = 0; j <= this.steps; j++)
            {
                this.transforms[transformNumber].localPosition =
                    new Vector3(
                        this.startPos - this.structureWidth*this.curve.Evaluate((this.steps - j)/this.steps),
                        this.transforms[transformNumber].localPosition.y,
                        this.transforms[transformNumber].localPosition.z);
                yield return new WaitForFixedUpdate();
            }
        }
    }

    public virtual void SetBar(int number, float amount)
    {
        // An amount of 1 or more restores the recorded height and position, turns the bar green
        // and toggles the slide; every such call toggles it again.
        if (!(amount < 1))
        {
            this.bars[number].transform.localPosition =
                new Vector3(this.bars[number].transform.localPosition.x,
                    this.barStarts[number],
                    this.bars[number].transform.localPosition.z);
            this.bars[number].transform.localScale =
                new Vector3(this.bars[number].transform.localScale.x,
                    this.barStartSizes[number],
                    this.bars[number].transform.localScale.z);
            this.bars[number].renderer.material.mainTexture = this.texGreen;
            this.StartCoroutine(this.AppearDisappear(number));
        }
        else
        {
            // Partial amounts shrink the bar and lower it by the missing part: start y 5, start
            // height 2 and amount 0.5 give height 1 at y 4.
            this.bars[number].transform.localScale =
                new Vector3(this.bars[number].transform.localScale.x,
                    amount*this.barStartSizes[number],
                    this.bars[number].transform.localScale.z);
            this.bars[number].transform.localPosition =
                new Vector3(this.bars[number].transform.localPosition.x,
                    this.barStarts[number] - (1 - amount)*this.barStartSizes[number],
                    this.bars[number].transform.localPosition.z);
            this.bars[number].renderer.material.mainTexture = this.texYellow;
        }
    }

    public virtual void SetStartPositions()
    {
        for (int i = 0; i < this.bars.Length; i++)
        {
            this.barStarts[i] = this.bars[i].transform.localPosition.y;
            this.barStartSizes[i] = this.bars[i].transform.localScale.y;
        }
    }

    public virtual void Initiate()
    {
        // Arrays are sized by bars.Length, so SetBar and AppearDisappear need indexes below that.
        this.visible = new bool[this.bars.Length];
        this.barStarts = new float[this.bars.Length];
        this.barStartSizes = new float[this.bars.Length];
        this.startPos = this.transforms[0].localPosition.x;
        this.SetStartPositions();
        for (int i = 0; i < this.bars.Length; i++)
        {
            // Marking each bar visible first makes AppearDisappear take its reverse path, so every
            // transform starts by sliding to the curve(0) end and finishes with visible false.
            this.visible[i] = true;
            this.StartCoroutine(this.AppearDisappear(i));
        }
    }

    public virtual void Main()
    {
    }
}
