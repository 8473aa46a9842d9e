/*
 * Serializable data holder grouping four Vector3 values for arm segments and weapon.
 */
using UnityEngine;

[System.Serializable]
public class ArmAngles {
public Vector3 upperArm;
public Vector3 forearm;
public Vector3 hand;
public Vector3 weapon;
}
