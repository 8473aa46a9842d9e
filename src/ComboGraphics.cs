/*
 * Runs a combo HUD panel that slides in and out horizontally, two vertical fill bars (juice and
 * time), and GUIText labels whose materials change with the combo stage. Initiate must run first:
 * it records the bar height that SetJuice and SetTime scale by and the multiplier label scales
 * that jiggles return to, widens the labels for the camera aspect, and leaves the panel hidden.
 * Appear slides the panel in through AppearDisappear, and SetTime slides it out again once the
 * time bar reaches zero. SetStage swaps materials and jiggles the multiplier labels one after the
 * other.
 */
using System;
using UnityEngine;

[Serializable]
public class ComboGraphics : MonoBehaviour
{
    public Transform textMiddleTransform;
    public Camera hUDCam;
    public GameObject txtXP;
    public GameObject txtXPMulti;
    public GameObject txtDMG;
    public GameObject txtDMGMulti;
    public GameObject txtKill;
    public GameObject txtStreak;
    public Transform displayTransform;
    public GameObject barJuice;
    public GameObject barTime;
    /// <summary>
    /// Full height of both bars, read from the juice bar's y scale; it stays 0 until Initiate runs.
    /// </summary>
    private float barSize;
    public float popInTime;
    public AnimationCurve popInCurve;
    public bool visible;
    /// <summary>
    /// Panel local x when shown and when hidden; slides interpolate between these two values.
    /// </summary>
    private float visibleX;
    private float invisibleX;
    public Transform allTexts;
    public Material[] xpMats;
    public Material[] dmgMats;
    public AnimationCurve jiggleCurveX;
    public AnimationCurve jiggleCurveY;
    /// <summary>
    /// Length of one jiggle in seconds, used to normalise time for both jiggle curves.
    /// </summary>
    private float jiggleTime;
    private bool jigglingXP;
    private bool jigglingDMG;
    private Vector3 xPOrigScale;
    private Vector3 dMGOrigScale;
    private float startPos;
    private float textDisplacement;
    private float textStart;
    public ComboGraphics()
    {
        this.popInTime = (float) 0.3;
        this.visibleX = 109.2063f;
        this.invisibleX = 76.7f;
        this.jiggleTime = (float) 1.5;
        this.textDisplacement = (float) 0.07;
    }

    public virtual System.Collections.IEnumerator AppearDisappear()
    {
        float t = default(float);
        // The flag flips at the start of the slide, not the end, so calls arriving mid-slide
        // already see the new state and Appear will not start a second slide-in.
        if (!this.visible)
        {
            this.visible = true;
            t = (float) 0;
            // x = invisibleX + (visibleX - invisibleX) * popInCurve(t / popInTime); with a linear
            // curve the panel is at about 92.95 after 0.15 seconds.
            while (t < this.popInTime)
            {
                this.displayTransform.localPosition =
                    new Vector3(
                        this.invisibleX +
                        (this.visibleX - this.invisibleX)*this.popInCurve.Evaluate(t/this.popInTime),
                        this.displayTransform.localPosition.y,
                        this.displayTransform.localPosition.z);
                yield return new WaitForEndOfFrame();
                t += UnityEngine.Time.deltaTime;
            }
            this.displayTransform.localPosition =
                new Vector3(this.visibleX,
                    this.displayTransform.localPosition.y,
                    this.displayTransform.localPosition.z);
            // Labels are placed and shown only after the panel arrives; on hide they are switched
            // off before it moves.
            this.PositionTexts();
            this.allTexts.gameObject.SetActive(true);
        }
        else
        {
            this.visible = false;
            this.allTexts.gameObject.SetActive(false);
            t = this.popInTime;
            // Plays the same curve backward from popInTime to 0 on fixed-update steps, then snaps
            // to invisibleX.
            while (t >= 0)
            {
                this.displayTransform.localPosition =
                    new Vector3(
                        this.invisibleX +
                        (this.visibleX - this.invisibleX)*this.popInCurve.Evaluate(t/this.popInTime),
                        this.displayTransform.localPosition.y,
                        this.displayTransform.localPosition.z);
                yield return new WaitForFixedUpdate();
                t -= UnityEngine.Time.deltaTime;
            }
            this.displayTransform.localPosition =
                new Vector3(this.invisibleX,
                    this.displayTransform.localPosition.y,
                    this.displayTransform.localPosition.z);
        }
    }

    public virtual void Appear()
    {
        // Keeps repeated calls from toggling a visible panel back out.
        if (!this.visible)
            this.StartCoroutine(this.AppearDisappear());
    }

    public virtual void PositionTexts()
    {
        // Converts the anchor into the HUD camera's viewport, where x runs from 0 to 1 left to
        // right, and uses that x as the label group's x.
        this.allTexts.position =
            new Vector3(this.hUDCam.WorldToViewportPoint(this.textMiddleTransform.position).x, this.allTexts.position.y,
                this.allTexts.position.z);
    }

    public virtual void SetInvisible()
    {
        this.visible = false;
        this.displayTransform.localPosition =
            new Vector3(this.invisibleX,
                this.displayTransform.localPosition.y, this.displayTransform.localPosition.z);
        this.allTexts.gameObject.SetActive(false);
    }

    public virtual void SetTime(float amount)
    {
        // Height is amount * barSize and y is (1 - amount) * barSize, so amount 0.25 with barSize
        // 2 gives height 0.5 at y 1.5.
        this.barTime.transform.localScale =
            new Vector3(this.barTime.transform.localScale.x, amount*this.barSize,
                this.barTime.transform.localScale.z);
        this.barTime.transform.localPosition =
            new Vector3(this.barTime.transform.localPosition.x,
                (1 - amount)*this.barSize,
                this.barTime.transform.localPosition.z);
        // Time at or below zero hides a visible panel; AppearDisappear clears the flag at once, so
        // later zero calls start no further slide.
        if (!(amount > 0) && this.visible)
            this.StartCoroutine(this.AppearDisappear());
    }

    public virtual void SetJuice(float amount)
    {
        // Uses the same mapping as SetTime, on the juice bar with the shared barSize.
        this.barJuice.transform.localScale =
            new Vector3(this.barJuice.transform.localScale.x, amount*this.barSize,
                this.barJuice.transform.localScale.z);
        this.barJuice.transform.localPosition =
            new Vector3(this.barJuice.transform.localPosition.x,
                (1 - amount)*this.barSize,
                this.barJuice.transform.localPosition.z);
    }

    public virtual void SetMats(int protoStage)
    {
        int i = protoStage;
        // Stages past the last material reuse it: with three materials, stage 5 uses index 2. Both
        // arrays share the index, so dmgMats needs at least as many entries as xpMats.
        if (i >= this.xpMats.Length)
            i = this.xpMats.Length - 1;
        this.txtXP.guiText.material = this.xpMats[i];
        this.txtXPMulti.guiText.material = this.xpMats[i];
        this.txtDMG.guiText.material = this.dmgMats[i];
        this.txtDMGMulti.guiText.material = this.dmgMats[i];
    }

    public virtual System.Collections.IEnumerator JiggleObject(GameObject gO, bool xP)
    {
        Vector3 originalScale = default(Vector3);
        // Each jiggle scales from the scale stored in Initiate, not the label's current one, so
        // overlapping jiggles do not compound.
        if (xP)
        {
            this.jigglingXP = true;
            originalScale = this.xPOrigScale;
        }
        else
        {
            this.jigglingDMG = true;
            originalScale = this.dMGOrigScale;
        }
        float timer = (float) 0;
        timer = (float) 0;
        while (timer < this.jiggleTime)
        {
            // x and y follow separate curves over jiggleTime; with the default 1.5 seconds, both
            // are sampled at 0.5 after 0.75 seconds.
            gO.transform.localScale =
                new Vector3(originalScale.x*this.jiggleCurveX.Evaluate(timer/this.jiggleTime),
                    gO.transform.localScale.y, gO.transform.localScale.z);
            gO.transform.localScale =
                new Vector3(gO.transform.localScale.x,
                    originalScale.y*this.jiggleCurveY.Evaluate(timer/this.jiggleTime), gO.transform.localScale.z);
            yield return new WaitForEndOfFrame();
            timer += UnityEngine.Time.deltaTime;
        }
        if (xP)
            this.jigglingXP = false;
        else
            this.jigglingDMG = false;
        // Restores the stored scale exactly once the jiggle ends.
        gO.transform.localScale = originalScale;
    }

    public virtual System.Collections.IEnumerator SetStage(int stage)
    {
        this.SetMats(stage);
        // The damage multiplier jiggles 0.2 seconds after the XP one, and only while the damage
        // label is shown.
        this.StartCoroutine(this.JiggleObject(this.txtXPMulti, true));
        yield return new WaitForSeconds((float) 0.2);
        if (this.txtDMG.activeInHierarchy)
            this.StartCoroutine(this.JiggleObject(this.txtDMGMulti, false));
    }

    public virtual void SetDmgVisible(bool visible)
    {
        this.txtDMG.SetActive(visible);
        this.txtDMGMulti.SetActive(visible);
    }

    public virtual void SetStartPositions()
    {
        // Must run before SetJuice or SetTime, because both scale by barSize.
        this.barSize = this.barJuice.transform.localScale.y;
    }

    public virtual System.Collections.IEnumerator Initiate()
    {
        this.SetStartPositions();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        this.allTexts.localPosition =
            new Vector3(this.textStart, this.allTexts.localPosition.y,
                this.allTexts.localPosition.z);
        this.xPOrigScale = this.txtXPMulti.transform.localScale;
        this.dMGOrigScale = this.txtDMGMulti.transform.localScale;
        // Widens labels by the 16:9 ratio divided by the camera aspect: 1 at 16:9, and about 1.33
        // at 4:3 (1.778 / 1.333).
        float textScaling = 1920f/1080f/this.hUDCam.aspect;
        this.txtXP.transform.localScale =
            new Vector3(this.txtXP.transform.localScale.x*textScaling,
                this.txtXP.transform.localScale.y, this.txtXP.transform.localScale.z);
        this.txtXPMulti.transform.localScale =
            new Vector3(
                this.txtXPMulti.transform.localScale.x*textScaling, this.txtXPMulti.transform.localScale.y,
                this.txtXPMulti.transform.localScale.z);
        this.txtDMG.transform.localScale =
            new Vector3(this.txtDMG.transform.localScale.x*textScaling,
                this.txtDMG.transform.localScale.y, this.txtDMG.transform.localScale.z);
        this.txtDMGMulti.transform.localScale =
            new Vector3(
                this.txtDMGMulti.transform.localScale.x*textScaling, this.txtDMGMulti.transform.localScale.y,
                this.txtDMGMulti.transform.localScale.z);
        this.txtKill.transform.localScale =
            new Vector3(this.txtKill.transform.localScale.x*textScaling,
                this.txtKill.transform.localScale.y, this.txtKill.transform.localScale.z);
        this.txtStreak.transform.localScale =
            new Vector3(this.txtStreak.transform.localScale.x*textScaling,
                this.txtStreak.transform.localScale.y, this.txtStreak.transform.localScale.z);
        // Ends hidden, so the first Appear slides the panel in.
        this.SetInvisible();
    }

    public virtual void Main()
    {
    }
}
