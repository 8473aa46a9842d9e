/*
 * Changes the sprite to emptySprite and spawns a splash once the object spins too fast or tilts
 * too far from upright. It then destroys its own component, so the spill happens once.
 */
using System;
using UnityEngine;

[Serializable()]
public class HPStaffSpiller : MonoBehaviour
{
    public GameObject splashPrefab;
    public Sprite emptySprite;
    public SpriteRenderer spriteRenderer;
    public Transform splashHere;
    private float angularVelocityThreshold;
    private float angleThreshold;

    public HPStaffSpiller()
    {
        angularVelocityThreshold = 22500;
        angleThreshold = 80;
    }

    public virtual void Update()
    {
        GameObject splashInstance;
        // Comparing sqrMagnitude avoids a square root, so 22500 means an angular speed above 150.
        // The tilt is the angle between world up and this object's up, and it trips past 80
        // degrees.
        if (rigidbody.angularVelocity.sqrMagnitude > angularVelocityThreshold || !(Vector3.Angle(Vector3.up, transform.TransformDirection(Vector3.up)) <= angleThreshold))
        {
            spriteRenderer.sprite = emptySprite;
            splashInstance = (GameObject)(GameObject.Instantiate(splashPrefab, splashHere.position, splashHere.rotation));
            // The splash gets this object's parent rather than this object, so it does not inherit
            // the spin.
            splashInstance.transform.parent = transform.parent;
            UnityEngine.Object.Destroy(splashHere.gameObject);
            // Removing this component ends the Update checks, which keeps the spill from
            // repeating.
            UnityEngine.Object.Destroy(this);
        }
    }

    public virtual void Main()
    {}
}
