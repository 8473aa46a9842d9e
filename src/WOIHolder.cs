using System;
using UnityEngine;

// This script is attached to every WorldObjectInstance gameObject in any scene
// It allows the game to hold the actual data about the WorldObject itself.

/// Holds the WorldObjectInstance that this gameObject represents.
[System.Serializable]
public class WOIHolder : MonoBehaviour {
	public WorldObjectInstance wOI;

    public WOIHolder()
    {
    }
}
