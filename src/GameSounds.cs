/*
 * Groups every audio clip reference in the game into one plain serializable class with no methods.
 * It is meant to be nested as a field inside a Unity component and filled in the inspector.
 * Single-clip fields hold one sound, while array fields hold several variants of the same sound
 * for callers elsewhere to choose among. The class keeps no state beyond these references, so
 * adding a sound means adding a public field and assigning it in the editor.
 */
using System;

/// <summary>
/// Without this attribute, Unity would not serialize the nested instance, so none of these fields
/// would show in the inspector or keep their assigned clips.
/// </summary>
[System.Serializable]
public class GameSounds
{
    /// <summary>
    /// Unity serializes an array left unassigned in the inspector as an empty array, so any pick of
    /// one element has to cope with a length of zero.
    /// </summary>
    public UnityEngine.AudioClip[] musicAmbience;
    public UnityEngine.AudioClip musicMenu;
    public UnityEngine.AudioClip musicFinalBoss;

    /// <summary>
    /// Unity stores assigned clips by field name, so renaming a field here loses its inspector
    /// assignments unless the old name is mapped with FormerlySerializedAs.
    /// </summary>
    public UnityEngine.AudioClip[] swing;
    public UnityEngine.AudioClip[] clang;
    public UnityEngine.AudioClip[] sharpHit;
    public UnityEngine.AudioClip[] bluntHit;
    public UnityEngine.AudioClip[] stab;
    public UnityEngine.AudioClip sackSmackHit;

    public UnityEngine.AudioClip[] steps;

    public UnityEngine.AudioClip[] openChest;
    public UnityEngine.AudioClip openDoor;
    public UnityEngine.AudioClip[] openDoorCreak;
    public UnityEngine.AudioClip[] closeDoorCreak;
    public UnityEngine.AudioClip unlock;
    public UnityEngine.AudioClip[] turretSpin;
    public UnityEngine.AudioClip altarGong;
    public UnityEngine.AudioClip levelUp;
    public UnityEngine.AudioClip craft;

    public UnityEngine.AudioClip menuButton;
    public UnityEngine.AudioClip menuChains;
    public UnityEngine.AudioClip menuOpenWindow;
    public UnityEngine.AudioClip menuSlider;

    public UnityEngine.AudioClip[] loadShot;

    public UnityEngine.AudioClip spectralBlades;

    public UnityEngine.AudioClip[] arcaneShot;
    public UnityEngine.AudioClip arcaneChargeLoop;
    public UnityEngine.AudioClip[] lightningShot;

    public UnityEngine.AudioClip[] kineticBlast;
    public UnityEngine.AudioClip kineticPickUp;
    public UnityEngine.AudioClip kineticDrop;

    public UnityEngine.AudioClip[] fireShot;
    public UnityEngine.AudioClip explosion;
    public UnityEngine.AudioClip fireballLoop;
    public UnityEngine.AudioClip fireballBounce;
    public UnityEngine.AudioClip fireSwoosh;

    public UnityEngine.AudioClip[] iceShot;
    public UnityEngine.AudioClip[] icicleShatter;

    public UnityEngine.AudioClip[] piercingShot;

    public UnityEngine.AudioClip[] impactWood;
    public UnityEngine.AudioClip[] impactStone;
    public UnityEngine.AudioClip[] impactMetal;
    public UnityEngine.AudioClip[] impactFlesh;

    public UnityEngine.AudioClip stoneSlideLoop;
    public UnityEngine.AudioClip woodSlideLoop;
    public UnityEngine.AudioClip metalSlideLoop;
    public UnityEngine.AudioClip[] stoneThud;
    public UnityEngine.AudioClip[] woodThud;
    public UnityEngine.AudioClip woodBreak;
    public UnityEngine.AudioClip[] metalThud;
    public UnityEngine.AudioClip metalSlideDown;
    public UnityEngine.AudioClip metalSlideUp;

    public UnityEngine.AudioClip[] shopGreeting;
    public UnityEngine.AudioClip[] shopGoodbye;
    public UnityEngine.AudioClip[] shopBuy;
    public UnityEngine.AudioClip[] shopSell;

    public UnityEngine.AudioClip[] shopKnownGreeting;
    public UnityEngine.AudioClip[] acidSizzle;

    public UnityEngine.AudioClip doorClosed;
    public UnityEngine.AudioClip learnSkill;

    public UnityEngine.AudioClip fallingCeilingFall;
    public UnityEngine.AudioClip fallingCeilingRise;
    public UnityEngine.AudioClip fallingCeilingStop;

    public UnityEngine.AudioClip questFaceLoop;
    public UnityEngine.AudioClip[] questFaceGods;
    /// <summary>
    /// These are four separate arrays, so each state's set can hold a different number of clips.
    /// </summary>
    public UnityEngine.AudioClip[] questFaceState1;
    public UnityEngine.AudioClip[] questFaceState2;
    public UnityEngine.AudioClip[] questFaceState3;
    public UnityEngine.AudioClip[] questFaceState4;

    public UnityEngine.AudioClip[] protrudingBoard;

    public UnityEngine.AudioClip rageUp;
    public UnityEngine.AudioClip curseBroken;
    public UnityEngine.AudioClip disarmed;
    public UnityEngine.AudioClip nmeDodge;

    /// <summary>
    /// The same zero-length case applies here, since this array is assigned in the editor like the
    /// rest.
    /// </summary>
    public UnityEngine.AudioClip[] sackSmackBangByEncumberance;

    public UnityEngine.AudioClip[] nom;
    public UnityEngine.AudioClip nomSpit;
    public UnityEngine.AudioClip slurp;
}
