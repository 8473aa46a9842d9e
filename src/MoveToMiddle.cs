/*
 * Moves this object to the centre of the screen as seen by the HUD camera, in x and y, once on
 * Start, keeping its z.
 */
using System;
using UnityEngine;

[Serializable]
public class MoveToMiddle : MonoBehaviour
{
    public MoveToMiddle()
    {
    }

    public virtual void Start()
    {
        // Screen.width / 2 is integer division, so a 1921-pixel screen uses pixel 960. x comes
        // from the bottom row and y from the left column, each converted through the camera of the
        // object named "HUDCam".
        this.transform.position =
            new Vector3(
                GameObject.Find("HUDCam")
                    .camera.ScreenToWorldPoint(new Vector3((float) (Screen.width/2), (float) 0, (float) 0)).x,
                this.transform.position.y, this.transform.position.z);
        this.transform.position =
            new Vector3(this.transform.position.x,
                GameObject.Find("HUDCam")
                    .camera.ScreenToWorldPoint(new Vector3((float) 0, (float) (Screen.height/2), (float) 0)).y,
                this.transform.position.z);
    }

    public virtual void Main()
    {
    }
}
