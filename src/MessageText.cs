/*
 * Spawns and animates floating screen text. Jumping and rising texts live in four index-aligned
 * lists: the text object, an optional physics object whose height the text mirrors, a sideways
 * direction, and the text's starting y. Rising text fills the last three with null. Notices sit in
 * a separate list and stack downward. Every spawned object gets a self-destruct lifetime and a
 * scale-jiggle coroutine. Update moves live texts and drops destroyed ones from all four lists at
 * once so the indices stay matched. Awake must run before any spawn, and Start before spawns for
 * the width correction.
 */
using UnityScript.Lang;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class MessageText : MonoBehaviour
{
    public GameObject textObjectPrefab;

    public GameObject objectPrefab;

    public GameObject noticePrefab;

    public Camera hUDCam;

    public Texture2D[] fonts;

    public Texture2D[] criticalFonts;

    public float criticalScaling = 1.5f;

    /// <summary>
    /// Spawned text objects; the entries at the same index in textObjects, directions and
    /// textObjectsOriginalYs belong to the same text.
    /// </summary>
    private Array texts;

    private Array textObjects;

    private Array directions;

    private Array textObjectsOriginalYs;

    private Array notices;

    public float jumpSpeed = 1;

    public float riseSpeed = 0.0006f;

    public GameObject textParentObject;

    public float textScaling = 1;

    public Vector2 noticeTextPos = new Vector2(0.5f, 0.93f);

    public float noticeTextSpacing = 0.037f;

    private float sidewaysMulti = 0.5f;

    public AnimationCurve jiggleCurveX;

    public AnimationCurve jiggleCurveY;

    public float jiggleTime = 0.3f;

    public virtual void Awake()
    {
        texts = new Array();
        textObjects = new Array();
        directions = new Array();
        textObjectsOriginalYs = new Array();
        notices = new Array();
    }

    public virtual void Start()
    {
        // Widens text to suit the HUD camera's aspect: an aspect of 1.7777778 gives 1, and an
        // aspect of 1.25 gives about 1.42.
        textScaling = 1.7777778f / hUDCam.aspect;
    }

    public virtual void SpawnJumpingText(Vector2 position, float direction, string text, int font, bool critical, int framesToLive)
    {
        texts.Push(((GameObject)(Object.Instantiate(textObjectPrefab, Vector3.zero, Quaternion.identity))));
        ((GameObject)texts[texts.length - 1]).transform.parent = textParentObject.transform;
        Vector3 scale = ((GameObject)texts[texts.length - 1]).transform.localScale;
        scale.x = scale.x * textScaling;
        ((GameObject)texts[texts.length - 1]).transform.localScale = scale;
        ((GameObject)texts[texts.length - 1]).transform.position = hUDCam.ScreenToViewportPoint(new Vector3(position.x, position.y, 0));
        // The lifetime is set by name on the SelfDestruct component at run time; the physics
        // object below gets the same count.
        RuntimeServices.SetProperty(((MonoBehaviour)(((GameObject)texts[texts.length - 1]).GetComponent(typeof(SelfDestruct)))), "framesToLive", framesToLive);
        ((GameObject)texts[texts.length - 1]).guiText.text = text;
        if (!critical)
        {
            ((GameObject)texts[texts.length - 1]).guiText.material.mainTexture = fonts[font];
        }
        else
        {
            ((GameObject)texts[texts.length - 1]).guiText.material.mainTexture = criticalFonts[font];
            ((GameObject)texts[texts.length - 1]).transform.localScale = ((GameObject)texts[texts.length - 1]).transform.localScale * criticalScaling;
        }
        // The jiggle starts after the critical enlargement, so it treats the enlarged scale as the
        // rest scale to return to.
        StartCoroutine_Auto(JiggleObject((GameObject)(texts[texts.length - 1])));
        // This starting local y is the base to which Update adds the physics object's height.
        textObjectsOriginalYs.Push(((GameObject)texts[texts.length - 1]).transform.localPosition.y);
        textObjects.Push(((GameObject)(Object.Instantiate(objectPrefab, Vector3.zero, Quaternion.identity))));
        ((GameObject)textObjects[textObjects.length - 1]).transform.parent = textParentObject.transform;
        RuntimeServices.SetProperty(((MonoBehaviour)(((GameObject)textObjects[textObjects.length - 1]).GetComponent(typeof(SelfDestruct)))), "framesToLive", framesToLive);
        ((GameObject)textObjects[textObjects.length - 1]).rigidbody.velocity = Vector3.up * jumpSpeed;
        directions.Push(direction);
    }

    public virtual void SpawnRisingText(Vector2 position, string text, int font, bool critical, int framesToLive)
    {
        texts.Push(((GameObject)(Object.Instantiate(textObjectPrefab, Vector3.zero, Quaternion.identity))));
        ((GameObject)texts[texts.length - 1]).transform.parent = textParentObject.transform;
        Vector3 scale = ((GameObject)texts[texts.length - 1]).transform.localScale;
        scale.x = scale.x * textScaling;
        ((GameObject)texts[texts.length - 1]).transform.localScale = scale;
        ((GameObject)texts[texts.length - 1]).transform.position = hUDCam.ScreenToViewportPoint(new Vector3(position.x, position.y, 0));
        RuntimeServices.SetProperty(((MonoBehaviour)(((GameObject)texts[texts.length - 1]).GetComponent(typeof(SelfDestruct)))), "framesToLive", framesToLive);
        ((GameObject)texts[texts.length - 1]).guiText.text = text;
        if (!critical)
        {
            ((GameObject)texts[texts.length - 1]).guiText.material.mainTexture = fonts[font];
        }
        else
        {
            ((GameObject)texts[texts.length - 1]).guiText.material.mainTexture = criticalFonts[font];
            ((GameObject)texts[texts.length - 1]).transform.localScale = ((GameObject)texts[texts.length - 1]).transform.localScale * criticalScaling;
        }
        StartCoroutine_Auto(JiggleObject((GameObject)(texts[texts.length - 1])));
        // Null placeholders keep the four lists aligned and send this text down Update's rising
        // branch.
        textObjects.Push(null);
        directions.Push(null);
        textObjectsOriginalYs.Push(null);
    }

    public virtual void SpawnNoticeText(string text, int framesToLive)
    {
        notices.Push(((GameObject)(Object.Instantiate(noticePrefab, new Vector3(noticeTextPos.x, noticeTextPos.y, 0), Quaternion.identity))));
        RuntimeServices.SetProperty(((MonoBehaviour)(((GameObject)notices[notices.length - 1]).GetComponent(typeof(SelfDestruct)))), "framesToLive", framesToLive);
        Vector3 position = ((GameObject)notices[notices.length - 1]).transform.position;
        // Walks back from the previous notice to the newest one still alive, skipping dead
        // entries.
        int j = notices.length - 2;
        while (j >= 0 && !RuntimeServices.ToBool(notices[j]))
        {
            j--;
        }
        if (j >= 0)
        {
            // For example, a live notice at y 0.93 with a spacing of 0.037 puts the new one at
            // 0.893; if none are alive, it stays at noticeTextPos.y.
            position.y = ((GameObject)notices[j]).transform.position.y - noticeTextSpacing;
        }
        ((GameObject)notices[notices.length - 1]).transform.position = position;
        ((GameObject)notices[notices.length - 1]).guiText.text = text;
        Vector3 scale = ((GameObject)notices[notices.length - 1]).transform.localScale;
        scale.x = scale.x * textScaling;
        ((GameObject)notices[notices.length - 1]).transform.localScale = scale;
        StartCoroutine_Auto(JiggleObject((GameObject)(notices[notices.length - 1])));
    }

    public virtual IEnumerator JiggleObject(GameObject gO)
    {
        // The starting scale is the rest scale. Each frame, x and y become that scale times their
        // curves at timer / jiggleTime; for example, 0.15 of 0.3 samples both curves at 0.5.
        Vector3 originalScale = gO.transform.localScale;
        float timer = 0;
        while (timer < jiggleTime)
        {
            // Stops early if the object has been destroyed, since its lifetime can end mid-jiggle.
            if (!(bool)(gO))
            {
                break;
            }
            {
                Vector3 scale = gO.transform.localScale;
                scale.x = originalScale.x * jiggleCurveX.Evaluate(timer / jiggleTime);
                gO.transform.localScale = scale;
                scale = gO.transform.localScale;
                scale.y = originalScale.y * jiggleCurveY.Evaluate(timer / jiggleTime);
                gO.transform.localScale = scale;
                yield return new WaitForEndOfFrame();
                timer += Time.deltaTime;
            }
        }
        // Restores the rest scale so the last curve sample does not remain.
        if ((bool)(gO))
        {
            gO.transform.localScale = originalScale;
        }
    }

    public virtual void Update()
    {
        int i = 0;
        if (texts.length > 0)
        {
            for (i = 0; i < texts.length; i++)
            {
                if (RuntimeServices.ToBool(texts[i]))
                {
                    if (RuntimeServices.ToBool(textObjects[i]))
                    {
                        Vector3 localPosition = ((GameObject)texts[i]).transform.localPosition;
                        // For example, a starting y of 0.4 and a physics y of 20 give 0.4 + 20 /
                        // 200 = 0.5.
                        localPosition.y = (float)textObjectsOriginalYs[i] + ((GameObject)textObjects[i]).transform.position.y / 200;
                        ((GameObject)texts[i]).transform.localPosition = localPosition;
                        localPosition = ((GameObject)texts[i]).transform.localPosition;
                        // The sideways step is added every frame, so drift accumulates: a
                        // direction of 0.01 moves 0.005 per frame.
                        localPosition.x = localPosition.x + (float)directions[i] * sidewaysMulti;
                        ((GameObject)texts[i]).transform.localPosition = localPosition;
                    }
                    else
                    {
                        Vector3 localPosition = ((GameObject)texts[i]).transform.localPosition;
                        // Rising text moves by riseSpeed per frame, not scaled by frame time.
                        localPosition.y = localPosition.y + riseSpeed;
                        ((GameObject)texts[i]).transform.localPosition = localPosition;
                    }
                }
                else
                {
                    // All four lists drop the same index, and i-- revisits the slot now filled by
                    // the next entry.
                    texts.RemoveAt(i);
                    textObjects.RemoveAt(i);
                    directions.RemoveAt(i);
                    textObjectsOriginalYs.RemoveAt(i);
                    i--;
                }
            }
        }
        for (i = 0; i < notices.length; i++)
        {
            // Only the notices list is purged here; the stacking in SpawnNoticeText skips dead
            // entries anyway.
            if (RuntimeServices.EqualityOperator(notices[i], null))
            {
                notices.RemoveAt(i);
                i--;
            }
        }
    }
}
