/*
 * Holds the data for one corridor and has no behaviour of its own. It stores its indices and
 * detail type, its grid origin, end and size, and its direction and collider-position arrays. It
 * keeps untyped UnityScript Arrays of adjacent corridors and rooms, with objects and indices in
 * separate lists, and of spawned objects, lights and enemy markers. It also has charting and
 * walker flags and the root GameObject.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class Corridor
{
	public int arrayIndex;
	public int systemIndex;
	public RoomDetailType detailType;
	public int detailTypeIndex;

	public int originX;
	public int originY;
	public int endX;
	public int endY;
	public int length;
	public int height;
	public Vector2[] directions;
	public Vector2[] colliderPositions;

	public UnityScript.Lang.Array adjacentCorridors;
	public UnityScript.Lang.Array adjacentCorridorIndices;
	public UnityScript.Lang.Array adjacentRooms;
	public UnityScript.Lang.Array adjacentRoomIndices;

	public UnityScript.Lang.Array worldObjectInstances;
	public UnityScript.Lang.Array lights;
	public UnityScript.Lang.Array lightWOIs;
	public UnityScript.Lang.Array worldNMEMarkers;

	public bool charted;

	public bool exitWalkerThrough;
	public int exitWalkerThroughAmount;
	public bool targetWalkerThrough;

	public GameObject baseGO;
}
