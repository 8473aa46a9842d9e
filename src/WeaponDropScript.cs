using UnityEngine;
using System;

// On the weapon that a disarmed enemy lets fly (EnemyGeneralBehaviour.Disarm).
[Serializable]
public class WeaponDropScript : MonoBehaviour
{
	public float offset;
	public bool launched;
	public bool unholsteredSelf;
	public GameObject holder;
}
