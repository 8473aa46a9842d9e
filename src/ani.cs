/*
 * Groups one clip's playback settings and anchor data into a plain class that Unity can serialize,
 * so its public fields can be edited in the Inspector.
 */
using UnityEngine;

/*
Animation framework 
This script contains the basic information about the animation system
*/
[System.Serializable]
public class ani
{
	public string name;				//animation name
	public Material textureMaterial;//animation material
	public int resolution;			// animation texture resolution
	public int frames;				//animation frame length
	public int fps;					//animation playback frame rate
	
	/* Arm and head positional data
	 * for the current animation.
	 */
	public Vector2 ColliderScale;	// animation collider scales
	public int[] SoundCues;								// individual sound cues
	/// <summary>
	/// Nothing here ties the lengths of these arrays to frames.
	/// </summary>
	public Vector2[] armPos;						
	public Vector2[] headPos;	

	/// <summary>
	/// Defaults to false unless set otherwise.
	/// </summary>
	public bool isTransitional = false;
}
