/*
 * Turns a layer-17 collision into a parry while the arm is swinging and not already taking one. It
 * then sets takingParry, spawns sparks at the first contact point and starts ArmMove's pushback.
 * OnCollisionEnter and OnCollisionStay run identical steps, so a contact that begins before the
 * swing still counts once swinging starts. While takingParry stays true, further contacts do
 * nothing. ArmMove's members are read, set and invoked by name at runtime.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable()]
public class PassiveBlockColliderScript : MonoBehaviour
{
    private Component armMove;
    public GameObject sparks;
    private GameObject sparksGameObject;
    public PassiveBlockColliderScript() { }

    public virtual void Awake()
    {
        // This is resolved once, so armStructure must already reference an object carrying ArmMove
        // when Awake runs.
        armMove = (ArmMove)(((GlobalGameControls)(GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls)))).armStructure.GetComponent(typeof(ArmMove)));
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == 17)
        {
            // Only the first contact point is used to place the sparks.
            ContactPoint hit = collision.contacts[0];
            Vector3 hitPoint = hit.point;
            if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(armMove, "swinging")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(armMove, "takingParry")))
            {
                // Setting the flag first makes any later Enter or Stay callbacks skip this block
                // while the parry is in progress.
                RuntimeServices.SetProperty(armMove, "takingParry", true);
                // Only one spark object is kept alive, and the previous one is destroyed. A
                // destroyed Unity object tests false here.
                if ((GameObject)sparksGameObject)
                {
                    UnityEngine.Object.Destroy(sparksGameObject);
                }

                sparksGameObject = (GameObject)(GameObject.Instantiate(sparks, hitPoint, Quaternion.identity));
                // The sparks are parented to the camera first, so the 315-degree local x angle is
                // measured relative to the camera's orientation.
                sparksGameObject.transform.parent = Camera.main.transform;
                Vector3 localEulerAngles = sparksGameObject.transform.localEulerAngles;
                localEulerAngles.x = 315;
                sparksGameObject.transform.localEulerAngles = localEulerAngles;
                // About half the time the sparks are also turned 180 degrees around the
                // camera-relative y axis.
                if (!(UnityEngine.Random.Range(0f, 1f) <= 0.5f))
                {
                    localEulerAngles = sparksGameObject.transform.localEulerAngles;
                    localEulerAngles.y = 180;
                    sparksGameObject.transform.localEulerAngles = localEulerAngles;
                }

                // Reparenting keeps the world pose computed against the camera, but the sparks now
                // follow this object's root instead.
                sparksGameObject.transform.parent = transform.root;
                UnityRuntimeServices.Invoke(armMove, "startTakeParryPushback", new object[] {}, typeof(MonoBehaviour));
            }
        }
    }

    public virtual void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.layer == 17)
        {
            ContactPoint hit = collision.contacts[0];
            Vector3 hitPoint = hit.point;
            // This is the same check as OnCollisionEnter. It runs on every physics step of a
            // persisting contact, so takingParry alone prevents repeats.
            if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(armMove, "swinging")) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(armMove, "takingParry")))
            {
                RuntimeServices.SetProperty(armMove, "takingParry", true);
                if ((GameObject)sparksGameObject)
                {
                    UnityEngine.Object.Destroy(sparksGameObject);
                }

                sparksGameObject = (GameObject)(GameObject.Instantiate(sparks, hitPoint, Quaternion.identity));
                sparksGameObject.transform.parent = Camera.main.transform;
                Vector3 localEulerAngles = sparksGameObject.transform.localEulerAngles;
                localEulerAngles.x = 315;
                sparksGameObject.transform.localEulerAngles = localEulerAngles;
                if (!(UnityEngine.Random.Range(0f, 1f) <= 0.5f))
                {
                    localEulerAngles = sparksGameObject.transform.localEulerAngles;
                    localEulerAngles.y = 180;
                    sparksGameObject.transform.localEulerAngles = localEulerAngles;
                }

                sparksGameObject.transform.parent = transform.root;
                UnityRuntimeServices.Invoke(armMove, "startTakeParryPushback", new object[] {}, typeof(MonoBehaviour));
            }
        }
    }

    public virtual void Main()
    {}
}
