/*
 * One frame after Start, every child of debrisHolder gets an explosion force. SetPos may set the
 * centre and strength first; otherwise this object's position and a force of 260 are used.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DebrisScript : MonoBehaviour
{
    private float force;
	private Vector4 explodeFromPos;

    public Transform debrisHolder;
	private bool posNotSet = true;

    virtual public void SetPos (Vector4 pos)
	{
		posNotSet = false;
	    // w carries the strength, so a w of 2 gives a force of 70.
	    this.force = pos.w * 35;
	    this.explodeFromPos = pos;
	}

    virtual public void Start ()
	{
		StartCoroutine(WaitThen());
	}
	
	virtual public IEnumerator WaitThen ()
	{
		yield return new WaitForEndOfFrame();
		if (posNotSet)
		{
			this.explodeFromPos = transform.position;
			this.force = 260;
		}
	    foreach (Transform child in debrisHolder)
	    {
	        child.rigidbody.AddExplosionForce(force, explodeFromPos, 0, 5);
	    }
	}

    virtual public void Main () {}
}
