/*
 * Drives a hinged door that swings open and shut when the player interacts with it. Locked doors
 * use up a silver or copper key, and jammed doors or doors locked from the other side show a
 * notice instead. Start finds the shared components on "GlobalFunctions" and links the door
 * collider's InteractionHandler to this script. After that, Interact starts either the Open or the
 * Close coroutine depending on the open flag. Both coroutines animate the local Y rotation
 * relative to the angle captured in Start, and each stops early once the other flips open.
 */
using System.Collections;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class DoorInteractionStandard : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// When true, opening and closing leave WorldFunctions.activeFloor.doorOpenGrid untouched.
    /// </summary>
    public bool dontSaveState;
    public UnityEngine.AudioClip soundClosed;
    /// <summary>
    /// Selects the branch in Open: 2 needs a silver key, 1 a copper key, 12 reports a jam, 22
    /// reports a lock from the other side, and any other value opens freely. A key unlock resets it
    /// to 0, so later opens skip the key check.
    /// </summary>
    public int lockLevel;
    /// <summary>
    /// Index into activeFloor.lockedDoors whose z is set to 0 when a key unlocks this door.
    /// </summary>
    public int lDIndex;
    public UnityEngine.GameObject door_collider;
    private UnityEngine.Component interactionRaycast;
    private UnityEngine.Component globalGameControls;
    private UnityEngine.Component databases;
    private float range;
    private float length;
    private UnityEngine.GameObject globalFunctions;
    /// <summary>
    /// Together with gridY, picks the doorOpenGrid cell that records whether this door is open.
    /// </summary>
    public int gridX;
    public int gridY;
    /// <summary>
    /// Swing offset in degrees from angleClosed for the open pose; set to 252 in the constructor.
    /// </summary>
    private float angleOpen;
    /// <summary>
    /// Shared by Open and Close. Each coroutine sets it at its start, and each animation loop exits
    /// once the other has flipped it, so a second Interact mid-swing takes over.
    /// </summary>
    private bool open;
    /// <summary>
    /// Counts down from openTime in Open and up to it in Close, so one formula gives the matching
    /// pose at either end.
    /// </summary>
    private float timer;
    /// <summary>
    /// Seconds for a full swing.
    /// </summary>
    private float openTime;
    /// <summary>
    /// Local Y rotation read in Start; every pose is an offset from it, so whatever Y the door has
    /// at Start is treated as closed.
    /// </summary>
    private float angleClosed;
    private object hitObject;
    public DoorInteractionStandard()
    {
        this.angleOpen = (float)252;
        this.openTime = (float)0.5;
    }

    public virtual void Start()
    {
        this.globalFunctions = UnityEngine.GameObject.Find("GlobalFunctions");
        this.interactionRaycast = (InteractionRaycast)this.globalFunctions.GetComponent(typeof(InteractionRaycast));
        this.globalGameControls = (GlobalGameControls)this.globalFunctions.GetComponent(typeof(GlobalGameControls));
        this.databases = (ItemArrays)this.globalGameControls.GetComponent(typeof(ItemArrays));
        ((InteractionHandler)this.door_collider.GetComponent(typeof(InteractionHandler))).iScriptActual = this;
        this.angleClosed = this.transform.localEulerAngles.y;
    }

    public virtual IEnumerator Open()
    {
        if (this.lockLevel == 2)
        {
            // A result of -1000 means no key and leaves the door untouched, with no sound or
            // message; any other value is the ID handed to UseKey.
            int silverKeyID = ((Inventory)this.globalFunctions.GetComponent(typeof(Inventory))).HasSilverKey();
            if (silverKeyID != (int)-1000)
            {
                // The unlock sound runs as its own coroutine, so its 0.1 s wait does not hold up
                // the swing.
                this.StartCoroutine_Auto(this.PlaySoundOpenLocked());
                ((Inventory)this.globalFunctions.GetComponent(typeof(Inventory))).UseKey(silverKeyID);
                // Late-bound write that zeroes z of this door's lockedDoors entry.
                RuntimeServices.SetProperty(WorldFunctions.activeFloor.lockedDoors[this.lDIndex], "z", 0);
                this.open = true;
                if (!this.dontSaveState)
                    WorldFunctions.activeFloor.doorOpenGrid[this.gridX, this.gridY] = true;
                this.lockLevel = 0;
                this.timer = this.openTime;
                while (this.timer > 0)
                {
                    UnityEngine.Vector3 euler1 = this.transform.localEulerAngles;
                    // With angleOpen 252 and openTime 0.5: timer 0.5 gives 252 + 108 = 360, the
                    // closed pose; timer 0.25 gives 306; timer 0 gives 252. So the door turns 108
                    // degrees back from closed as timer falls.
                    euler1.y = this.angleClosed + (this.angleOpen + this.timer / this.openTime * ((float)360 - this.angleOpen));
                    this.transform.localEulerAngles = euler1;
                    // Close has set open to false, so this swing yields to it.
                    if (!this.open)
                        break;
                    yield return new UnityEngine.WaitForEndOfFrame();
                    this.timer -= UnityEngine.Time.deltaTime;
                }
                UnityEngine.Vector3 euler3 = this.transform.localEulerAngles;
                // Snaps to the exact open pose, because the last pose in the loop was drawn with
                // timer still above zero.
                euler3.y = this.angleClosed + this.angleOpen;
                this.transform.localEulerAngles = euler3;
            }
        }
        else if (this.lockLevel == 1)
        {
            // Same flow as the silver-key branch, using the copper key.
            int copperKeyID = ((Inventory)this.globalFunctions.GetComponent(typeof(Inventory))).HasCopperKey();
            if (copperKeyID != (int)-1000)
            {
                this.StartCoroutine_Auto(this.PlaySoundOpenLocked());
                ((Inventory)this.globalFunctions.GetComponent(typeof(Inventory))).UseKey(copperKeyID);
                RuntimeServices.SetProperty(WorldFunctions.activeFloor.lockedDoors[this.lDIndex], "z", 0);
                this.open = true;
                if (!this.dontSaveState)
                    WorldFunctions.activeFloor.doorOpenGrid[this.gridX, this.gridY] = true;
                this.lockLevel = 0;
                this.timer = this.openTime;
                while (this.timer > 0)
                {
                    UnityEngine.Vector3 euler5 = this.transform.localEulerAngles;
                    euler5.y = this.angleClosed + (this.angleOpen + this.timer / this.openTime * ((float)360 - this.angleOpen));
                    this.transform.localEulerAngles = euler5;
                    if (!this.open)
                        break;
                    yield return new UnityEngine.WaitForEndOfFrame();
                    this.timer -= UnityEngine.Time.deltaTime;
                }
                UnityEngine.Vector3 euler7 = this.transform.localEulerAngles;
                euler7.y = this.angleClosed + this.angleOpen;
                this.transform.localEulerAngles = euler7;
            }
        }
        else if (this.lockLevel == 12)
            ((MessageText)this.globalFunctions.GetComponent(typeof(MessageText))).SpawnNoticeText("THE DOOR IS JAMMED.", (int)80);
        else if (this.lockLevel == 22)
            ((MessageText)this.globalFunctions.GetComponent(typeof(MessageText))).SpawnNoticeText("THE DOOR IS LOCKED FROM THE OTHER SIDE.", (int)100);
        else
        {
            // Unlocked doors play only the creak, without the unlock sound.
            this.PlaySoundOpen();
            this.open = true;
            if (!this.dontSaveState)
                WorldFunctions.activeFloor.doorOpenGrid[this.gridX, this.gridY] = true;
            this.timer = this.openTime;
            while (this.timer > 0)
            {
                UnityEngine.Vector3 euler9 = this.transform.localEulerAngles;
                euler9.y = this.angleClosed + (this.angleOpen + this.timer / this.openTime * ((float)360 - this.angleOpen));
                this.transform.localEulerAngles = euler9;
                if (!this.open)
                    break;
                yield return new UnityEngine.WaitForEndOfFrame();
                this.timer -= UnityEngine.Time.deltaTime;
            }
            UnityEngine.Vector3 euler11 = this.transform.localEulerAngles;
            euler11.y = this.angleClosed + this.angleOpen;
            this.transform.localEulerAngles = euler11;
        }
    }

    public virtual void SetOpen()
    {
        UnityEngine.Vector3 euler2 = this.transform.localEulerAngles;
        // Sets Y straight to angleOpen with no angleClosed offset, sound or grid write; only the
        // pose and the flag change.
        euler2.y = (float)this.angleOpen;
        this.transform.localEulerAngles = euler2;
        this.open = true;
    }

    public virtual void PlaySoundOpen()
    {
        object obj1;
        UnityEngine.AudioClip clip;
        obj1 = UnityRuntimeServices.GetProperty(this.globalGameControls, "sounds");
        object obj2;
        object obj3;
        obj3 = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(obj1, "openDoorCreak"), "length");
        // Integer Random.Range excludes its upper bound, so the index runs from 0 to length - 1 of
        // sounds.openDoorCreak, read by late binding.
        obj2 = RuntimeServices.GetSlice(obj1, "openDoorCreak",
            new object[] { (object)(int)UnityEngine.Random.Range(0, RuntimeServices.UnboxInt32(obj3)) });
        if (!(obj2 is UnityEngine.AudioClip))
            obj2 = RuntimeServices.Coerce(obj2, typeof(UnityEngine.AudioClip));
        clip = (UnityEngine.AudioClip)obj2;
        // Slight random pitch between 0.9 and 1.1 so repeated creaks differ.
        this.audio.pitch = (float)UnityEngine.Random.Range((float)0.9, (float)1.1);
        this.audio.PlayOneShot(clip);
    }

    public virtual IEnumerator PlaySoundOpenLocked()
    {
        object obj1;
        UnityEngine.AudioClip clip;
        obj1 = UnityRuntimeServices.GetProperty(this.globalGameControls, "sounds");
        obj1 = UnityRuntimeServices.GetProperty(obj1, "unlock");
        if (!(obj1 is UnityEngine.AudioClip))
            obj1 = RuntimeServices.Coerce(obj1, typeof(UnityEngine.AudioClip));
        clip = (UnityEngine.AudioClip)obj1;
        this.audio.pitch = (float)UnityEngine.Random.Range((float)0.9, (float)1.1);
        this.audio.PlayOneShot(clip);
        // Leaves a 0.1 s gap so the creak starts after the unlock clip rather than with it.
        yield return new UnityEngine.WaitForSeconds((float)0.1);
        this.PlaySoundOpen();
    }

    public virtual IEnumerator Close()
    {
        // Set first so a running Open loop exits on its next check.
        this.open = false;
        if (!this.dontSaveState)
            WorldFunctions.activeFloor.doorOpenGrid[this.gridX, this.gridY] = false;
        UnityEngine.AudioClip clip;
        object obj1 = UnityRuntimeServices.GetProperty(this.globalGameControls, "sounds");
        object obj2;
        object obj3;
        obj3 = UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(obj1, "closeDoorCreak"), "length");
        // Same random pick as PlaySoundOpen, from sounds.closeDoorCreak.
        obj2 = RuntimeServices.GetSlice(obj1, "closeDoorCreak",
            new object[] { (object)(int)UnityEngine.Random.Range(0, RuntimeServices.UnboxInt32(obj3)) });
        if (!(obj2 is UnityEngine.AudioClip))
            obj2 = RuntimeServices.Coerce(obj2, typeof(UnityEngine.AudioClip));
        clip = (UnityEngine.AudioClip)obj2;
        this.audio.pitch = (float)UnityEngine.Random.Range((float)0.9, (float)1.1);
        this.audio.PlayOneShot(clip);
        // Runs timer up from 0, the reverse of Open: 0 gives angleClosed + 252, and openTime gives
        // angleClosed + 360, the closed pose.
        this.timer = (float)0;
        while (this.timer < this.openTime)
        {
            UnityEngine.Vector3 euler2 = this.transform.localEulerAngles;
            euler2.y = this.angleClosed + (this.angleOpen + this.timer / this.openTime * ((float)360 - this.angleOpen));
            this.transform.localEulerAngles = euler2;
            // Open has started again, so this loop stops.
            if (this.open)
                break;
            yield return new UnityEngine.WaitForEndOfFrame();
            this.timer += UnityEngine.Time.deltaTime;
        }
        UnityEngine.Vector3 euler8 = this.transform.localEulerAngles;
        // Written whether the loop finished or was left early, and the doorClosed clip below plays
        // in both cases.
        euler8.y = this.angleClosed;
        this.transform.localEulerAngles = euler8;
        // Narrower pitch range, 0.95 to 1.05, for the final thud.
        this.audio.pitch = (float)UnityEngine.Random.Range((float)0.95, (float)1.05);
        object obj4 = UnityRuntimeServices.GetProperty(this.globalGameControls, "sounds");
        obj4 = UnityRuntimeServices.GetProperty(obj4, "doorClosed");
        if (!(obj4 is UnityEngine.AudioClip))
            obj4 = RuntimeServices.Coerce(obj4, typeof(UnityEngine.AudioClip));
        this.audio.PlayOneShot((UnityEngine.AudioClip)obj4);
    }

    public virtual void Update()
    {
    }

    public virtual void Interact()
    {
        // Toggles on the open flag; calling it during a swing starts the opposite coroutine, which
        // flips open and makes the running one exit.
        if (!this.open)
            this.StartCoroutine(this.Open());
        else
            this.StartCoroutine(this.Close());
    }

    public virtual void Main()
    {
    }
}
