/*
 * Voices a boss-fight narrator. It plays one-shot clips, picked by the player's race or at random,
 * on aS. A talking flag is held for each clip's length so that the Maybe lines and the periodic
 * state lines do not overlap. SayOpening plays the greeting and opening line, then either starts
 * the fight or hands over to SayInterrupted once InterruptOpening sets the interrupt flag. The
 * static state picks which line Update repeats on a timer: 0 is silent, 1 gives parry lines and 2
 * gives safe-up-here lines.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TheKingsSpeech : MonoBehaviour
{
    private GlobalGameControls gGC;
    /// <summary>
    /// Interval in seconds for each state, indexed by SwitchState, so a new state must be 0, 1 or
    /// 2.
    /// </summary>
    private float[] times = {
        100.0f,
        4f, 5f
    };
    /// <summary>
    /// Interval used before any SwitchState call.
    /// </summary>
    private float time = 5;
   
    public Transform princeFalling;
    public Transform princeFleeing;

    public AudioClip[] greetingsByRace;

    public AudioClip[] openingMlgsByRace;
	public AudioClip openingInterrupted;
    public AudioClip[] fleeingByRace;
    public AudioClip dying;
    public AudioClip scream;
    public AudioClip[] youreMakingHerAngry;
    public AudioClip[] nowEnraged;
    public AudioClip[] youMustParry;
    public AudioClip[] rejoicing;
    public AudioClip[] no;
    public AudioClip playerDeath;
    public AudioClip[] youCantPush;
    public AudioClip[] avaDisarmed;
    public AudioClip[] imSafeUpHere;
    public AudioClip[] leaveBalconyAlone;

    private bool talking;
    private AudioClip clip;
    private bool sayingOpening;
    private int playerRace;
    private bool interrupt;

    public Transform baseTrans;
    private float timer;
    public AudioSource aS;

    /// <summary>
    /// Static, so it is shared by all instances. Awake, Start, Die, Flee and SayPlayerDeath all
    /// reset it to 0.
    /// </summary>
    [System.NonSerialized]
    public static int state;

    // Use this for initialization
    virtual public void Start()
    {
        gGC = (GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
        GlobalGameControls.theKingsSpeech = this;
        state = 0;
    }

    virtual public void Awake()
    {
        state = 0;
    }

    virtual public void MaybeRejoice()
    {
        if (talking)
            return;

        // 20 percent chance per call. A failed roll leaves talking false, so the next call can try
        // again.
        if (Random.value <= 0.2f)
        {
            talking = true;
            clip = rejoicing[Random.Range(0, rejoicing.Length)];
            aS.PlayOneShot(clip);
            StartCoroutine(WaitThenSetTalkingFalse(clip.length));
        }
    }

    virtual public void MaybeCurse()
    {
        if (talking)
            return;

        if (Random.value <= 0.2f)
        {
            talking = true;
            clip = no[Random.Range(0, no.Length)];
            aS.PlayOneShot(clip);
            StartCoroutine(WaitThenSetTalkingFalse(clip.length));
        }
    }

    virtual public void MaybeSayAngry()
    {
        if (talking)
            return;

        // During the opening an angry line is not played; instead the interrupt flag is set, and
        // SayOpening picks it up within a frame.
        if (Random.value <= 0.3333f)
        {
            if (sayingOpening)
            {
                InterruptOpening();
            }
            else
            {
                talking = true;
                clip = youreMakingHerAngry[Random.Range(0, youreMakingHerAngry.Length)];
                aS.PlayOneShot(clip);
                StartCoroutine(WaitThenSetTalkingFalse(clip.length));
            }
        }
    }

    virtual public void MaybeSayCantPush()
    {
        if (talking)
            return;

        if (Random.value <= 0.66f)
        {
            talking = true;
			clip = youCantPush[Random.Range(0, youCantPush.Length)];
            aS.PlayOneShot(clip);
            StartCoroutine(WaitThenSetTalkingFalse(clip.length));
        }
    }

	virtual public void MaybeSayLeaveBalconyAlone ()
	{
		if (talking)
            return;

        if (Random.value <= 0.66f)
        {
            talking = true;
			clip = leaveBalconyAlone[Random.Range(0, leaveBalconyAlone.Length)];
            aS.PlayOneShot(clip);
            StartCoroutine(WaitThenSetTalkingFalse(clip.length));
        }
	}

    virtual public IEnumerator SayOpening (int race)
    {
        sayingOpening = true;
        playerRace = race;
        float t = 0;
        // race indexes greetingsByRace, openingMlgsByRace and later fleeingByRace, so it must be
        // in range for each of them.
        clip = greetingsByRace[race];
		yield return new WaitForSeconds(0.8f);
        
        aS.PlayOneShot(clip);
		
		gGC.ChangeMusicTrack(gGC.sounds.musicFinalBoss);
		
		// Polls the flag each frame for 2 seconds after the greeting starts, so an interrupt cuts
		// in before the opening line.
		while (t < 2 && !interrupt)
		{
			t += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		if (interrupt)
		{
			// sayingOpening is cleared before SayInterrupted runs, so MaybeSayAngry goes back to
			// playing angry lines.
			sayingOpening = false;
			StartCoroutine(SayInterrupted());
			yield break;
		}
		
		clip = openingMlgsByRace[race];
		aS.PlayOneShot(clip);
		
		t = 0;
		while (t < clip.length && !interrupt)
		{
			t += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		sayingOpening = false;
		if (interrupt)
			StartCoroutine(SayInterrupted());
		else
            StartFight();
    }

	virtual public void InterruptOpening ()
	{
		interrupt = true;
	}

	virtual public IEnumerator SayInterrupted ()
	{
		// If another clip holds talking, the interrupted line is skipped entirely.
		if (talking)
			yield break;
		talking = true;
		aS.Stop();
		
		yield return new WaitForSeconds(0.6f);
		
		clip = openingInterrupted;
		aS.PlayOneShot(clip);
		// Keeps talking set 0.6 seconds past the clip's end.
		StartCoroutine(WaitThenSetTalkingFalse(clip.length + 0.6f));
	}

    virtual public void StartFight()
    {
        gGC.WakeUpBoss(false);
    }

    virtual public IEnumerator Die()
    {
		gGC.musicAudioSource.loop = false;
        aS.Stop();
        talking = true;
        // State 0 stops Update's periodic lines. Talking is left true, so no Maybe line plays
        // afterwards.
        state = 0;
        clip = dying;
        aS.PlayOneShot(clip);

        // The scream starts 0.4 seconds into the dying clip and overlaps it, since PlayOneShot
        // does not cut earlier one-shots.
        yield return new WaitForSeconds(0.4f);
        clip = scream;
        aS.PlayOneShot(clip);
    }

    virtual public void ReparentToFalling()
    {
        transform.parent = princeFalling;
    }

    virtual public IEnumerator Flee()
    {
		gGC.musicAudioSource.loop = false;
		
		yield return new WaitForEndOfFrame();
        transform.parent = baseTrans;
        aS.Stop();
        talking = true;
        state = 0;
        clip = fleeingByRace[playerRace];
		yield return new WaitForSeconds(1);
        aS.PlayOneShot(clip);
        yield return new WaitForSeconds(clip.length);
        // Disabling aS after the fleeing line silences any later PlayOneShot.
        aS.enabled = false;
    }

    virtual public void ReparentToFleeing()
    {
    }
	
	virtual public void SayNowEnraged ()
	{
		aS.Stop();
		talking = true;
		clip = nowEnraged[Random.Range(0, nowEnraged.Length)];
		aS.PlayOneShot(clip);
		StartCoroutine(WaitThenSetTalkingFalse(clip.length));
	}

    virtual public IEnumerator SayPlayerDeath ()
    {
        // Unlike Die and Flee, this clears talking, so later lines can still play.
        talking = false;
        state = 0;
        aS.Stop();
        
        yield return new WaitForSeconds(0.5f);
        clip = playerDeath;
        aS.PlayOneShot(clip);
    }

    virtual public IEnumerator SayAvaDisarmed ()
    {
        aS.Stop();
        // State 2 makes Update start the safe-up-here lines. Talking covers the 0.4 second delay
        // plus the clip.
        SwitchState(2);
        talking = true;
        yield return new WaitForSeconds(0.4f);
        clip = avaDisarmed[Random.Range(0, avaDisarmed.Length)];
        aS.PlayOneShot(clip);
        StartCoroutine(WaitThenSetTalkingFalse(clip.length + 0.4f));
    }

    virtual public void SayCurrentState ()
    {
        if (talking)
            return;

        if (state == 0)
            return;
        if (state == 1)
        {
            if (Random.value <= 0.6f)
                clip = youMustParry[Random.Range(0, youMustParry.Length)];
            else
                return;
        }
        else if (state == 2)
        {
            if (Random.value <= 0.75f)
                clip = imSafeUpHere[Random.Range(0, imSafeUpHere.Length)];
            else
                return;
        }

        talking = true;
        aS.PlayOneShot(clip);
        StartCoroutine(WaitThenSetTalkingFalse(clip.length));
    }

    virtual public IEnumerator WaitThenSetTalkingFalse(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        talking = false;
    }
	
	/// <summary>
	/// Resetting the timer makes the first line of the new state wait a full interval; for example,
	/// SwitchState(1) waits 4 seconds.
	/// </summary>
	virtual public void SwitchState (int newState)
	{
		state = newState;
		timer = 0;
		time = times[newState];
	}

    // Update is called once per frame
    virtual public void Update()
    {
        // A line is tried every time seconds, and a failed roll still waits a full interval before
        // the next try.
        if (timer > time)
        {
            timer = 0;
            SayCurrentState();
        }
        timer += Time.deltaTime;
    }

    virtual public void Main () {}
}
