/*
 * Turns an eye texture to follow the player on the horizontal plane by sliding its texture offset
 * each frame. Start caches the player's transform from the global controls, so it must run before
 * Update.
 */
using UnityEngine;

[System.Serializable]
public class CreepyEyes : MonoBehaviour
{
    public GameObject eyeLeft;
    public Transform middle;
    public float max = 50;

    private float amount;
    private Transform playerTransform;
    private Vector3 toPlayerVector;

	// Use this for initialization
	virtual public void Start ()
    {
        playerTransform = ((GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls))).player.transform;
	}
	
	// Update is called once per frame
	virtual public void Update ()
    {
        toPlayerVector = (playerTransform.position - middle.position);
        toPlayerVector.y = 0;
        // The angle from middle's back direction is divided by max and clamped to 0..1, then
        // signed by which side of middle the player is on. For example, an angle of 25 with max 50
        // gives 0.5.
        amount = -Mathf.Clamp(Vector3.Angle(-middle.forward, toPlayerVector) / max, -1, 1) * Mathf.Sign(middle.InverseTransformPoint(playerTransform.position).x);
        // Amount -1..1 maps to an offset x of 0.78..1.22. The shared material is changed, so every
        // renderer using it moves too.
        eyeLeft.renderer.sharedMaterial.mainTextureOffset = new Vector2((amount * 0.22f) + 1, 0);
	}
	
	virtual public void SelfDestruct ()
	{
		Destroy(gameObject);
	}

    virtual public void Main () {}
}
