/*
 * Probes the ground under a CharacterController every frame with downward raycasts. A ray behind
 * the direction of travel sets allowFall. A ray from the toe raises stepOffset to 10 while the toe
 * is over ground but the centre is not, and restores the starting value once the toe hits nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class HeelScript : MonoBehaviour
{
    public float distance = 10f;
    public Transform toe;
    public bool allowFall;
    public bool blockedFront;
    int layerMask = 1073831936;
    public CharacterController charCont;
    Vector3 direction = new Vector3(0f, 0f, 1f);
    public bool onLedge;
    public float extraYAmount;
    RaycastHit hitFront, hitBack;
    float originalSO;

    public virtual void Start()
    {
        originalSO = charCont.stepOffset;
    }


    public virtual void Update()
    {
        if (!Mathf.Approximately(new Vector2(charCont.velocity.x, charCont.velocity.z).magnitude, 0f))
        {
            // Points one radius opposite the velocity and then drops the vertical part; while the
            // controller is stationary, the last direction is kept.
            direction = -charCont.velocity.normalized * charCont.radius;
            direction.y = 0;
        }

        allowFall = !Physics.Raycast(transform.position + direction, new Vector3(0, -1, 0), charCont.radius, layerMask);


        if (Physics.Raycast(toe.position, new Vector3(0, -1, 0), out hitFront, charCont.radius * 0.75f, layerMask))
        {
            // If the toe ray hits but this test fails, stepOffset keeps its current value.
            if (charCont.isGrounded && !Physics.Raycast(transform.position, new Vector3(0, -1, 0), charCont.radius, layerMask))
                charCont.stepOffset = 10;
        }
        else
        {
            charCont.stepOffset = originalSO;
        }

        Debug.DrawLine(toe.position, toe.position + new Vector3(0, -charCont.radius * 0.75f, 0), Color.red, Time.deltaTime);
    }
}
