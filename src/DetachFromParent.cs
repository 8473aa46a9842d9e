/*
 * Moves this object up one level, under its grandparent, at start.
 */
using UnityEngine;

[System.Serializable]
public partial class DetachFromParent : MonoBehaviour
{
	public virtual void Start ()
	{
		transform.parent = transform.parent.parent;
	}
}
