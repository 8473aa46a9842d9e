/*
 * Plays a timed freeze overlay through an Animator and a particle object, then deactivates its own
 * game object. Start FreezeUp as a coroutine.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class ScreenFreezeFX : MonoBehaviour
{
    public GameObject particles;
    public Animator animat;

    public virtual IEnumerator FreezeUp(float duration)
    {
        // Resetting both triggers first clears any pending from an earlier call. For a duration of
        // 3, the particles show from 0.5 s to 3 s, and the object deactivates at 4 s.
        animat.ResetTrigger("Freeze");
        animat.ResetTrigger("Unfreeze");
        animat.SetTrigger("Freeze");
        yield return new WaitForSeconds(0.5f);
        particles.SetActive(true);
        yield return new WaitForSeconds(duration - 0.5f);
        animat.SetTrigger("Unfreeze");
        particles.SetActive(false);
        yield return new WaitForSeconds(1);
        base.gameObject.SetActive(false);
    }

    public virtual void Start()
    {
    }

    public virtual void Main()
    {
    }

}
