/*
 * Drives a HUD with two stamina bars, a main bar and a ranged bar. Initiate must run before the
 * bar setters: it records each bar's full x position and x scale, caches GlobalGameControls and
 * CharacterData from the GlobalFunctions object, and hides both panels. SetStamina and
 * SetStaminaRanged shrink a bar in proportion to a fill ratio and swap between the loading and
 * full textures. Coroutines slide the main panel (this transform) and the ranged panel
 * (structureRanged) along local y, between 0 when shown and frontHeight when hidden.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class StaminaGraphics : MonoBehaviour
{
    public GameObject front;
    public GameObject bar;
    public Texture2D texLoading;
    public Texture2D texFull;
    public Texture2D texSuper;
    public GameObject barRed;
    public GameObject barBlue;
    /// <summary>
    /// Local y offset of a hidden panel. Every slide coroutine and SetBothDisappeared use this
    /// value for both panels.
    /// </summary>
    private float frontHeight;
    /// <summary>
    /// Full-size x position and x scale of the main bar, captured in Initiate. Every fill ratio is
    /// applied against them.
    /// </summary>
    private float barStartPosX;
    private float barStartSizeX;
    private Component globalGameControls;
    private Component characterData;
    public GameObject structureRanged;
    public GameObject frontRanged;
    public GameObject barRanged;
    private float frontRangedHeight;
    private float barRangedStartPosX;
    private float barRangedStartSizeX;
    public int appearanceSteps;
    /// <summary>
    /// Record the last requested state, not whether a slide has finished. Each slide coroutine sets
    /// its flag on its first step.
    /// </summary>
    private bool visible;
    private bool rangedVisible;
    /// <summary>
    /// Seconds a slide takes. timerAppear and timerAppearRanged count through this span for the
    /// main and ranged panels.
    /// </summary>
    private float appearTime;
    private float timerAppear;
    private float timerAppearRanged;
    /// <summary>
    /// BlueBlink shows barBlue for blinkLength seconds and then hides it for blinkDelay seconds,
    /// repeated blinkTimes times. The defaults give three cycles of 0.2 s each.
    /// </summary>
    public int blinkTimes;
    public float blinkLength;
    public float blinkDelay;

    public StaminaGraphics()
    {
        frontHeight = 19;
        frontRangedHeight = 19;
        appearanceSteps = 10;
        visible = true;
        rangedVisible = true;
        appearTime = 0.2f;
        blinkTimes = 3;
        blinkLength = 0.1f;
        blinkDelay = 0.1f;
    }

    public virtual void SetStamina(float amount)
    {
        float num;
        // maxStamina is read by name from the cached GlobalGameControls, which Initiate must have
        // set. At or above the maximum, the bar returns to its captured full position and scale
        // and gets the full or supercharged texture.
        if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", amount, UnityRuntimeServices.GetProperty(globalGameControls, "maxStamina"))))
        {
            Vector3 vector = bar.transform.localPosition;
            float num2;
            vector.x = num2 = barStartPosX;
            bar.transform.localPosition = vector;
            Vector3 vector2 = bar.transform.localScale;
            float num3;
            vector2.x = num3 = barStartSizeX;
            bar.transform.localScale = vector2;
            SetColor(true);
        }
        else
        {
            // Below the maximum, the ratio sets the x scale, and the bar moves left by the lost
            // fraction of the full scale. Example: full x 0, scale 10, amount 25 of 100. The ratio
            // is 0.25, so the scale becomes 2.5 and x becomes 0 - 0.75 * 10 = -7.5.
            num = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division", amount, UnityRuntimeServices.GetProperty(globalGameControls, "maxStamina")));
            Vector3 vector3 = bar.transform.localScale;
            float num4;
            vector3.x = num4 = num * barStartSizeX;
            bar.transform.localScale = vector3;
            Vector3 vector4 = bar.transform.localPosition;
            float num5;
            vector4.x = num5 = barStartPosX - (1 - num) * barStartSizeX;
            bar.transform.localPosition = vector4;
            SetColor(false);
        }
    }

    public virtual void SetStaminaRanged(float amount, float currentCooldown)
    {
        float num;
        // Same layout as SetStamina, but the ratio is amount over currentCooldown. The negated
        // test sends NaN, and a zero cooldown with a non-negative amount, to the full branch
        // rather than dividing.
        if (!(amount < currentCooldown))
        {
            Vector3 vector = barRanged.transform.localPosition;
            float num2;
            vector.x = num2 = barRangedStartPosX;
            barRanged.transform.localPosition = vector;
            Vector3 vector2 = barRanged.transform.localScale;
            float num3;
            vector2.x = num3 = barRangedStartSizeX;
            barRanged.transform.localScale = vector2;
            SetRangedColor(true);
        }
        else
        {
            // Example: amount 1 of a 4-second cooldown gives a ratio of 0.25. The ranged bar is
            // then scaled and shifted exactly like the main bar.
            num = (amount / currentCooldown);
            Vector3 vector3 = barRanged.transform.localScale;
            float num4;
            vector3.x = num4 = num * barRangedStartSizeX;
            barRanged.transform.localScale = vector3;
            Vector3 vector4 = barRanged.transform.localPosition;
            float num5;
            vector4.x = num5 = barRangedStartPosX - (1 - num) * barRangedStartSizeX;
            barRanged.transform.localPosition = vector4;
            SetRangedColor(false);
        }
    }

    public virtual void AppearDisappear()
    {
        // Toggles the main panel from its flag. The Start variants below act only when the flag
        // differs from the requested state.
        if (visible)
            StartCoroutine(Disappear());
        else
            StartCoroutine(Appear());
    }

    public virtual void AppearDisappearRanged()
    {
        if (rangedVisible)
            StartCoroutine(DisappearRanged());
        else
            StartCoroutine(AppearRanged());
    }

    public virtual void StartAppear()
    {
        if (!visible)
            StartCoroutine(Appear());
    }

    public virtual void StartAppearRanged()
    {
        if (!rangedVisible)
            StartCoroutine(AppearRanged());
    }

    public virtual void StartDisappear()
    {
        if (visible)
            StartCoroutine(Disappear());
    }

    public virtual void StartDisappearRanged()
    {
        if (rangedVisible)
            StartCoroutine(DisappearRanged());
    }

    public virtual IEnumerator Appear()
    {
        visible = true;
        timerAppear = appearTime;
        float num;
        Vector3 vector;
        float num2;
        Vector3 vector2;
        while (timerAppear > 0)
        {
            // y falls from frontHeight toward 0 as timerAppear runs down. With appearTime 0.2 and
            // frontHeight 19, 0.1 s left puts the panel at 9.5.
            float num3 = (num = ((timerAppear / appearTime) * frontHeight));
            Vector3 vector3 = (vector = transform.localPosition);
            Vector3 position = vector3;
            float num4;
            position.y = (num4 = num3);
            transform.localPosition = (vector2 = position);
            yield return new WaitForEndOfFrame();
            timerAppear -= Time.deltaTime;
        }
        int num5;
        // The loop ends before y reaches 0, so the panel is snapped to exactly 0 here.
        int num6 = (num5 = 0);
        Vector3 vector4;
        Vector3 vector5 = (vector4 = transform.localPosition);
        float num7;
        vector5.y = (num7 = num6);
        Vector3 vector6;
        transform.localPosition = (vector6 = vector5);
    }

    public virtual IEnumerator AppearRanged()
    {
        rangedVisible = true;
        timerAppearRanged = appearTime;
        float num;
        Vector3 vector;
        float num2;
        Vector3 vector2;
        while (timerAppearRanged > 0)
        {
            // Uses frontHeight and appearTime like the main panel, so both panels slide the same
            // distance over the same time.
            float num3 = (num = ((timerAppearRanged / appearTime) * frontHeight));
            Vector3 vector3 = (vector = structureRanged.transform.localPosition);
            Vector3 position = vector3;
            float num4;
            position.y = (num4 = num3);
            structureRanged.transform.localPosition = (vector2 = position);
            yield return new WaitForEndOfFrame();
            timerAppearRanged -= Time.deltaTime;
        }
        int num5;
        int num6 = (num5 = 0);
        Vector3 vector4;
        Vector3 vector5 = (vector4 = structureRanged.transform.localPosition);
        float num7;
        vector5.y = (num7 = num6);
        Vector3 vector6;
        structureRanged.transform.localPosition = (vector6 = vector5);
    }

    public virtual IEnumerator Disappear()
    {
        visible = false;
        timerAppear = 0;
        float num;
        Vector3 vector;
        float num2;
        Vector3 vector2;
        while (timerAppear < appearTime)
        {
            // Mirrors Appear: the timer rises from 0, so y climbs from 0 toward frontHeight.
            float num3 = (num = ((timerAppear / appearTime) * frontHeight));
            Vector3 vector3 = (vector = transform.localPosition);
            Vector3 position = vector3;
            float num4;
            position.y = (num4 = num3);
            transform.localPosition = (vector2 = position);
            yield return new WaitForEndOfFrame();
            timerAppear += Time.deltaTime;
        }
        float num5;
        // Snaps to frontHeight because the last loop step stops short of it.
        float num6 = (num5 = frontHeight);
        Vector3 vector4;
        Vector3 vector5 = (vector4 = transform.localPosition);
        float num7;
        vector5.y = (num7 = num6);
        Vector3 vector6;
        transform.localPosition = (vector6 = vector5);
    }

    public virtual IEnumerator DisappearRanged()
    {
        rangedVisible = false;
        timerAppearRanged = 0;
        float num;
        Vector3 vector;
        float num2;
        Vector3 vector2;
        while (timerAppearRanged < appearTime)
        {
            // The ranged panel climbs toward frontHeight on its own timer, independent of the main
            // panel.
            float num3 = (num = ((timerAppearRanged / appearTime) * frontHeight));
            Vector3 vector3 = (vector = structureRanged.transform.localPosition);
            Vector3 position = vector3;
            float num4;
            position.y = (num4 = num3);
            structureRanged.transform.localPosition = (vector2 = position);
            yield return new WaitForEndOfFrame();
            timerAppearRanged += Time.deltaTime;
        }
        float num5;
        float num6 = (num5 = frontHeight);
        Vector3 vector4;
        Vector3 vector5 = (vector4 = structureRanged.transform.localPosition);
        float num7;
        vector5.y = (num7 = num6);
        Vector3 vector6;
        structureRanged.transform.localPosition = (vector6 = vector5);
    }

    public virtual void SetBothDisappeared()
    {
        // Hides both panels instantly, without a slide, and clears both flags so the next toggle
        // slides them in.
        float num = frontHeight;
        Vector3 vector = transform.localPosition;
        float num2;
        Vector3 vector2;
        float num3;
        vector.y = (num3 = num);
        transform.localPosition = (vector2 = vector);
        float num4 = frontHeight;
        Vector3 vector3 = structureRanged.transform.localPosition;
        float num5;
        vector3.y = (num5 = num4);
        structureRanged.transform.localPosition = (vector2 = vector3);
        visible = false;
        rangedVisible = false;
    }

    public virtual void DisplayTranslate(float amount)
    {
        // Moves the main panel by amount relative to its current y. A later slide coroutine
        // overwrites this with absolute values.
        float num = transform.localPosition.y + amount;
        Vector3 vector = transform.localPosition;
        float num2;
        vector.y = (num2 = num);
        Vector3 vector2;
        transform.localPosition = (vector2 = vector);
    }

    public virtual void DisplayRangedTranslate(float amount)
    {
        // Relative nudge for the ranged panel, likewise overwritten by its slide coroutines.
        float num = structureRanged.transform.localPosition.y + amount;
        Vector3 vector = structureRanged.transform.localPosition;
        float num2;
        vector.y = (num2 = num);
        Vector3 vector2;
        structureRanged.transform.localPosition = (vector2 = vector);
    }

    public virtual void SetColor(bool full)
    {
        // stamSupercharged is read by name from the cached CharacterData. SetRangedColor has no
        // supercharged texture.
        if (full)   
            if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(characterData, "stamSupercharged")))
                bar.renderer.material.mainTexture = texSuper;
            else
                bar.renderer.material.mainTexture = texFull;
        else
            bar.renderer.material.mainTexture = texLoading;
    }

    public virtual void SetRangedColor(bool full)
    {
        if (full)
            barRanged.renderer.material.mainTexture = texFull;
        else
            barRanged.renderer.material.mainTexture = texLoading;
    }

    public virtual void SetRedActive(bool state)
    {
        barRed.SetActive(state);
    }

    public virtual void SetBlueActive(bool state)
    {
        barBlue.SetActive(state);
    }

    public virtual void StartBlueBlink()
    {
        // Each call starts its own BlueBlink, so overlapping calls switch barBlue on independent
        // schedules.
        StartCoroutine(BlueBlink());
    }

    public virtual IEnumerator BlueBlink()
    {
        // With the defaults, the blink lasts 0.6 s and leaves barBlue inactive.
        int i = 0;
        while (i < blinkTimes)
        {
            SetBlueActive(true);
            yield return new WaitForSeconds(blinkLength);
            SetBlueActive(false);
            yield return new WaitForSeconds(blinkDelay);
            i++;
        }
    }

    public virtual void Initiate()
    {
        // Must run while both bars are at full size, because these captured values define a full
        // bar.
        barStartPosX = bar.transform.localPosition.x;
        barStartSizeX = bar.transform.localScale.x;
        barRangedStartPosX = barRanged.transform.localPosition.x;
        barRangedStartSizeX = barRanged.transform.localScale.x;
        globalGameControls = (GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
        characterData = (CharacterData)GameObject.Find("GlobalFunctions").GetComponent(typeof(CharacterData));
        // Starts with both panels hidden and the ranged bar showing texFull. The main bar's
        // texture is left as it was.
        SetBothDisappeared();
        SetRangedColor(true);
    }

    public virtual void Start()
    {
    }

    public virtual void FixedUpdate()
    {
    }

    public virtual void Main()
    {
    }

}
