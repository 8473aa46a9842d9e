/*
 * Stores one rectangle size that Cockroach reads as its wander area.
 */
using UnityEngine;

[System.Serializable]
public class ConstraintsHolder : MonoBehaviour
{
	public Vector2 constraints;
}
