/*
 * While inGameControls is true, casts two rays each frame from the screen centre and stores their
 * hits in static fields that other code can read. The item ray sees only layer 15. The interaction
 * ray decides whether the static or the spinning gear crosshair shows, and pressing Interact while
 * the gear shows calls the hit object's InteractionHandler. The range comes from
 * GlobalGameControls on this same object.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class InteractionRaycast : MonoBehaviour
{
    [NonSerialized]
    public static Ray interactionRay;
    [NonSerialized]
    public static RaycastHit interactionHit;
    [NonSerialized]
    public static Ray itemRay;
    [NonSerialized]
    public static RaycastHit itemRayHit;
    /// <summary>
    /// 32768 is 1 &lt;&lt; 15, so the item ray hits only layer 15.
    /// </summary>
    int itemMask = 32768;
    int layerMask = -150861824;
    public float range;
    public GameObject dot;
    public GameObject staticDot;
    public GameObject gearDot;
    public float gearDotSpeed = 20f;
    Component globalGameControls;
    [NonSerialized]
    public static GameObject hitItem;
    [NonSerialized]
    public static GameObject hitObject;
    bool yesCan = true;

    public virtual void Awake()
    {
        globalGameControls = (GlobalGameControls)GetComponent(typeof(GlobalGameControls));
        range = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(globalGameControls, "interactionRange"));
        // Inverting the mask turns the stored bits into an exclusion list, so the interaction ray
        // hits every layer whose bit was clear.
        layerMask = ~layerMask;
    }


    public virtual void Update()
    {
        if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "inGameControls")))
        {
            itemRay = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f));
            if (Physics.Raycast(itemRay, out itemRayHit, range, itemMask))
                hitItem = itemRayHit.transform.gameObject;
            else
                hitItem = null;
            interactionRay = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f));
            if (Physics.Raycast(interactionRay, out interactionHit, range, layerMask))
            {
                hitObject = interactionHit.transform.gameObject;
                // An object counts as usable when tagged "use" or on layer 15; anything else shows
                // the static dot.
                if ((!hitObject.CompareTag("use") && hitObject.layer != 15))
                {
                    staticDot.SetActive(true);
                    gearDot.SetActive(false);
                }
                else
                {
                    // For objects with a ConsumeScript, the gear shows only if
                    // characterData.CanConsumeCorpse returns true; every other usable object
                    // qualifies.
                    if ((bool)hitObject.GetComponent(typeof(ConsumeScript)))
                        yesCan = RuntimeServices.UnboxBoolean(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(globalGameControls, "characterData"), "CanConsumeCorpse", new object[0], typeof(MonoBehaviour)));
                    else
                        yesCan = true;
                    if (yesCan)
                    {
                        staticDot.SetActive(false);
                        gearDot.SetActive(true);
                        gearDot.transform.Rotate(0f, 0f, gearDotSpeed * Time.deltaTime);
                        // Fires only on the frame the button goes down, and only if the hit object
                        // has an InteractionHandler, even though the gear shows without one.
                        if ((Input.GetButtonDown("Interact") && (bool)hitObject.GetComponent(typeof(InteractionHandler))))
                            ((InteractionHandler)hitObject.GetComponent(typeof(InteractionHandler))).Interact();
                    }
                    else
                    {
                        staticDot.SetActive(true);
                        gearDot.SetActive(false);
                    }
                }
            }
            else
            {
                hitObject = null;
                // On a miss the dots are reset only while dot is active in the hierarchy;
                // otherwise they keep their last state.
                if (dot.activeInHierarchy)
                {
                    staticDot.SetActive(true);
                    gearDot.SetActive(false);
                }
            }
        }
    }

    public virtual bool InRange()
    {
        // Uses the distance from the latest interaction raycast, which is not refreshed while
        // inGameControls is false.
        return interactionHit.distance <= range ? true : false;
    }
}
