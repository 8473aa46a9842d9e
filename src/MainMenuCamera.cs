/*
 * Drives a looping menu camera that aims at a pivot each frame. The pivot's Y rotation follows one
 * curve over one cycle, and the pivot and its parent shift along other curves over a second cycle.
 * Each timer counts up to its cycle length and then wraps to zero, and every curve samples that
 * timer's normalized ratio.
 */
using UnityEngine;

[System.Serializable]
public class MainMenuCamera : MonoBehaviour
{
    public Transform pivot;

    public AnimationCurve curveYRotation;
    public float yRotationMax = 35;

    public float pivotMoveXMax = 50;

    public AnimationCurve curvePivotY;
    public float pivotMoveYMax = 20;

    public float pivotMoveZMax = 30;
    public AnimationCurve curvePivotZ;

    public float pivotMovementTime = 60;
    public float cameraRotationTime = 30;

    float cameraRotationTimer;
    float pivotMovementTimer;

    public void Update()
    {
        // The timer wraps one frame after reaching the cycle length, so the ratio can exceed 1 for
        // one frame; with a length of 60 and a 0.02 step it can go from 59.99 to 60.01 before
        // dropping to 0.
        if (pivotMovementTimer < pivotMovementTime)
        {
            pivotMovementTimer += Time.deltaTime;
        }
        else
        {
            pivotMovementTimer = 0;
        }

        if (cameraRotationTimer < cameraRotationTime)
        {
            cameraRotationTimer += Time.deltaTime;
        }
        else
        {
            cameraRotationTimer = 0;
        }
        // Aiming happens before this frame's pivot and parent changes, so it uses where the pivot
        // was before this update.
        this.transform.LookAt(this.pivot);
        float newYRotation = this.curveYRotation.Evaluate(cameraRotationTimer / cameraRotationTime) * this.yRotationMax;
        Vector3 temp = this.pivot.transform.localEulerAngles;
        temp.y = newYRotation;
        this.pivot.transform.localEulerAngles = temp;

        // The same curvePivotZ sample drives both the parent's x (scaled by pivotMoveXMax here)
        // and its z (scaled by pivotMoveZMax below).
        float newZOffset = this.curvePivotZ.Evaluate(pivotMovementTimer / pivotMovementTime) * this.pivotMoveXMax;
        Vector3 temp2 = this.pivot.transform.parent.localPosition;
        temp2.x = newZOffset;
        this.pivot.transform.parent.localPosition = temp2;

        float newYOffset = this.curvePivotY.Evaluate(pivotMovementTimer / pivotMovementTime) * this.pivotMoveYMax;
        Vector3 temp3 = this.pivot.transform.localPosition;
        temp3.y = newYOffset;
        this.pivot.transform.localPosition = temp3;

        float newXOffset = this.curvePivotZ.Evaluate(pivotMovementTimer / pivotMovementTime) * this.pivotMoveZMax;
        Vector3 temp4 = this.pivot.transform.parent.localPosition;
        temp4.z = newXOffset;
        this.pivot.transform.parent.localPosition = temp4;
    }
}
