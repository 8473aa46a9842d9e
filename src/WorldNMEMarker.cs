using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class WorldNMEMarker
{
	public int typeIndex;
	public bool isRareMob;
	public EnemyType enemyType;
	public int mageType;
	public Vector3 position;
	public Vector3 eulerAngles;
	public int keyHolder;
	public bool born;
	public bool dead;
	public bool headless;
	public bool spiked;
	public bool consumed;
	public int bloodPoolIndex;
	public int nMEInstanceIndex;
	// the room it stands in, as it is queued for spawning (0 in corridors): its enemy comes only while the room is active
	public int roomIndex;
	[NonSerialized]
	public EnemyInstance nMEInstance;
	[NonSerialized]
	public GameObject boundsObject;
}
