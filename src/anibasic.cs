/*
 * Serializable settings for one basic sprite-sheet animation: facing side, name, material, frame
 * count and rate.
 */
using UnityEngine;

[System.Serializable]
public class anibasic {
	public BillboardSide side ;
	public string name ;
	public Material textureMaterial ;
	public int resolution ;
	public int frames ;
	public int fps ;
	public Vector2 ColliderScale ;
	public int[] SoundCues ;
}
