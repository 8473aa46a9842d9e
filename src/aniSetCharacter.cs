/*
 * A named group of character animations, plus the jump curve and height that anim_character
 * applies while the group is active.
 */
using UnityEngine;

[System.Serializable]
public class aniSetCharacter {
	public string name ;
	public aniCharacter[] animations ;
	public bool jumping ;
	public AnimationCurve jumpCurve ;
	public float jumpHeight ;
	public int[] soundCues ;
}
