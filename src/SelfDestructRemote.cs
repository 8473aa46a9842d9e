/*
 * Destroys its object after a countdown that starts only when StartCountdown is called; when
 * particle systems are assigned, the countdown is timed by the first system's duration.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SelfDestructRemote : MonoBehaviour
{
    public float secondsToLive = 3;
    public ParticleSystem[] particleSystems;
    
    public virtual void StartCountdown()
    {
        StartCoroutine(Countdown());
    }

    public virtual IEnumerator Countdown()
    {
        if(particleSystems.Length >0)
        {
            for(int i = 0; i < particleSystems.Length; i++)
                particleSystems[i].loop = false;
            // Looping is switched off on every system first, and then the first system's duration
            // replaces secondsToLive.
            secondsToLive = particleSystems[0].duration;
        }
        float elapsedTime = 0;
        while(elapsedTime < secondsToLive)
        {
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        Destroy(gameObject);
    }
}
