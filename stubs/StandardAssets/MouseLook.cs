// Stand-in for Unity's standard-asset mouse look script (MouseLook), as the game uses it: one on the
// player turning it about y ("Mouse X"), one on the camera tilting it about x ("Mouse Y"). Written
// from its callers in src/: rotationZ is a roll that CameraSway writes, SetAdditionalRotationY a
// per-frame extra tilt (recoil).
using UnityEngine;

public class MouseLook : MonoBehaviour
{
    public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }

    public RotationAxes axes = RotationAxes.MouseXAndY;
    public float sensitivityX = 15f;
    public float sensitivityY = 15f;
    public float minimumY = -60f;
    public float maximumY = 60f;
    public float rotationZ = 0f;

    private float rotationY = 0f;
    private float additionalRotationY = 0f;

    // Added to the tilt every frame until set again.
    public virtual void SetAdditionalRotationY(float value)
    {
        additionalRotationY = value;
    }

    public virtual void Start()
    {
        float x = transform.localEulerAngles.x;
        rotationY = -(x > 180f ? x - 360f : x);
    }

    public virtual void Update()
    {
        Vector3 angles = transform.localEulerAngles;
        if (axes != RotationAxes.MouseY)
            angles.y += Input.GetAxis("Mouse X") * sensitivityX;
        if (axes != RotationAxes.MouseX)
        {
            rotationY += Input.GetAxis("Mouse Y") * sensitivityY + additionalRotationY;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
            angles.x = -rotationY;
        }
        angles.z = rotationZ;
        transform.localEulerAngles = angles;
    }
}
