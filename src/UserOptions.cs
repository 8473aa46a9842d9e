/*
 * Holds the player's settings as a serializable set of plain number fields, with Clone producing
 * an independent copy.
 */
using System;

[Serializable]
public class UserOptions
{
	public float lookSensX;

	public float lookSensY;

	public float fOV;

	public float volMaster;

	public float volMusic;

	public float volFX;

	public int speakerModeIndex;

	public int simpleAttacks;

	public int simpleParrying;

	public int showHints;

    public virtual UserOptions Clone()
    {
        // Copies all ten fields; since they are all numbers, changing the copy leaves the original
        // untouched.
        UserOptions u = new UserOptions();
        u.lookSensX = lookSensX;
        u.lookSensY = lookSensY;
        u.fOV = fOV;
        u.volMaster = volMaster;
        u.volMusic = volMusic;
        u.volFX = volFX;
        u.speakerModeIndex = speakerModeIndex;
        u.simpleAttacks = simpleAttacks;
        u.simpleParrying = simpleParrying;
        u.showHints = showHints;
        return u;
    }
}
