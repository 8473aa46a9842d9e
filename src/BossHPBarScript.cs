/*
 * Drives a boss health bar made of a fill transform, whose x scale tracks health, and a bar
 * transform that slides vertically between local y 0 (shown) and barYGone (hidden). GoTo sets a
 * clamped target, and each Update eases the displayed amount toward it and rescales the fill, so
 * health changes animate instead of jumping. Appear is a coroutine the caller must start itself,
 * while Disappear starts its own; Start hides the bar first.
 */
using System;
using UnityEngine;

[Serializable]
public class BossHPBarScript : MonoBehaviour
{
    public Transform juiceHolder;
    public float barScaleFull;
    public Transform bar;
    public float barYGone;
    /// <summary>
    /// Displayed health fraction, eased toward amountToGoTo; both start at 1, so the bar begins
    /// full.
    /// </summary>
    private float currentAmount;
    private float amountToGoTo;
    /// <summary>
    /// SmoothDamp reads and writes this between frames, so it must persist across Update calls.
    /// </summary>
    private float currentVelocity;
    public BossHPBarScript()
    {
        this.barYGone = 16.3f;
        this.currentAmount = 1;
        this.amountToGoTo = 1;
    }

    public virtual void Start()
    {
        this.SetGone();
    }

    public virtual void Update()
    {
        this.currentAmount = Mathf.SmoothDamp(this.currentAmount, this.amountToGoTo, ref this.currentVelocity, 0.25f);
        this.Set(this.currentAmount);
    }

    public virtual System.Collections.IEnumerator Appear()
    {
        this.bar.localPosition =
            new Vector3(this.bar.localPosition.x, this.barYGone,
                this.bar.localPosition.z);
        this.bar.gameObject.SetActive(true);
        // Slides in over 0.6 seconds with y = barYGone * (t / 0.6); with the default 16.3 the bar
        // is at 8.15 halfway through.
        float t = (float) 0.6;
        while (t > 0)
        {
            this.bar.localPosition =
                new Vector3(this.bar.localPosition.x, this.barYGone*(t/0.6f),
                    this.bar.localPosition.z);
            yield return new WaitForEndOfFrame();
            t -= UnityEngine.Time.deltaTime;
        }
        // Snaps to exactly 0 because the last step usually carries t past zero.
        this.bar.localPosition =
            new Vector3(this.bar.localPosition.x, 0, this.bar.localPosition.z);
    }

    public virtual System.Collections.IEnumerator DisappearActual()
    {
        this.bar.localPosition =
            new Vector3(this.bar.localPosition.x, 0, this.bar.localPosition.z);
        float t = (float) 0;
        // Mirror of Appear: y climbs from 0 to barYGone over 0.6 seconds, and the bar is
        // deactivated only once it is fully off.
        while (t < 0.6f)
        {
            this.bar.localPosition =
                new Vector3(this.bar.localPosition.x, this.barYGone*(t/0.6f),
                    this.bar.localPosition.z);
            yield return new WaitForEndOfFrame();
            t += UnityEngine.Time.deltaTime;
        }
        this.bar.localPosition =
            new Vector3(this.bar.localPosition.x, this.barYGone, this.bar.localPosition.z);
        this.bar.gameObject.SetActive(false);
    }

    public virtual void Disappear()
    {
        this.StartCoroutine(this.DisappearActual());
    }

    public virtual void SetGone()
    {
        this.bar.localPosition =
            new Vector3(this.bar.localPosition.x, this.barYGone, this.bar.localPosition.z);
        this.bar.gameObject.SetActive(false);
    }

    public virtual void GoTo(float amount)
    {
        // Out-of-range fractions are clamped, so 1.4 becomes 1 and -0.2 becomes 0.
        this.amountToGoTo = Mathf.Clamp01(amount);
    }

    public virtual void Set(float amount)
    {
        // Only x is scaled, so with barScaleFull 10 and amount 0.5 the fill is 5 wide.
        this.juiceHolder.localScale =
            new Vector3(this.barScaleFull*amount, this.juiceHolder.localScale.y,
                this.juiceHolder.localScale.z);
    }

    public virtual void Main()
    {
    }
}
