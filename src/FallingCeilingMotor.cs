/*
 * Drives a ceiling trap. Entering the trigger lowers ceilingTrans at speed. Leaving the trigger,
 * or reaching bottomY, makes it rise at recedeSpeed back to originalY, where it stops with a stop
 * sound. Update moves the ceiling according to the falling and receding flags. Each change of
 * state swaps the looping clip on the ceiling's audio source, using clips from gGC's sounds.
 */
using UnityEngine;

[System.Serializable]
public class FallingCeilingMotor : MonoBehaviour
{
    public float speed = 5;
    /// <summary>
    /// Local y the ceiling is placed at in Start and returns to when receding ends.
    /// </summary>
    public float originalY;
    public Transform ceilingTrans;

    /// <summary>
    /// This is not assigned in this class, so falling ends once local y reaches 0.
    /// </summary>
    private float bottomY;
    private float recedeSpeed = 40;

    private bool falling;
    private bool receding;

    public GlobalGameControls gGC;

    // Use this for initialization
    virtual public void Start()
    {
        ceilingTrans.localPosition = new Vector3(ceilingTrans.localPosition.x,
                                                             originalY,
                                                             ceilingTrans.localPosition.z);
    }

    virtual public void OnTriggerEnter(Collider other)
    {
        StartMoving();
    }

    virtual public void OnTriggerExit(Collider other)
    {
        // Stop clears falling before receding is set; Update checks falling first, so without this
        // the ceiling would keep dropping.
        Stop();
        StartReceding();
    }

    virtual public void StartMoving()
    {
        falling = true;
        ceilingTrans.gameObject.audio.Stop();
        ceilingTrans.gameObject.audio.loop = true;
        ceilingTrans.gameObject.audio.clip = gGC.sounds.fallingCeilingFall;
        ceilingTrans.gameObject.audio.Play();
    }

    virtual public void Stop()
    {
        falling = false;
        receding = false;
    }

    virtual public void StopAndRecede()
    {
        Stop();
        StartReceding();
    }

    virtual public void FinalStop()
    {
        falling = false;
        receding = false;
        // Ends the looping rise sound before the one-shot stop sound plays.
        ceilingTrans.gameObject.audio.loop = false;
        ceilingTrans.gameObject.audio.Stop();
        ceilingTrans.gameObject.audio.PlayOneShot(gGC.sounds.fallingCeilingStop);
    }

    virtual public void StartReceding()
    {
        receding = true;
        ceilingTrans.gameObject.audio.Stop();
        ceilingTrans.gameObject.audio.loop = true;
        ceilingTrans.gameObject.audio.clip = gGC.sounds.fallingCeilingRise;
        ceilingTrans.gameObject.audio.Play();
    }

    // Update is called once per frame
    virtual public void Update ()
    {
        // Falling takes priority, so receding only takes effect once falling is cleared.
        if (falling)
        {
            ceilingTrans.Translate(0, -speed * Time.deltaTime, 0);
            if (ceilingTrans.localPosition.y <= bottomY)
            {
                StopAndRecede();
            }
        }
        else if (receding)
        {
            ceilingTrans.Translate(0, recedeSpeed * Time.deltaTime, 0);
            if (ceilingTrans.localPosition.y >= originalY)
            {
                // The last step usually passes originalY, so y is set back to it exactly before
                // stopping.
                ceilingTrans.localPosition = new Vector3(ceilingTrans.localPosition.x,
                                                             originalY,
                                                             ceilingTrans.localPosition.z);
                FinalStop();
            }
        }
    }

    virtual public void Main () {}
}
