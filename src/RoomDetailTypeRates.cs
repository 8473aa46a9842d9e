using UnityEngine;
using UnityScript.Lang;
using System;

// Per floor type: (detail type index, share) pairs for each room size bracket, sorted by share.
[Serializable]
public class RoomDetailTypeRates
{
	public Vector2[] threeByThrees;
	public Vector2[] threeByFives;
	public Vector2[] fiveByFives;
}
