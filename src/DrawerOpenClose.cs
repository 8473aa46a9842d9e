/*
 * Slides moveThis along local z between zIn and zOut over 0.4 seconds with smoothing. Each
 * Interact flips the direction. A call while the drawer is moving only reverses the running
 * coroutine and does not start a second one.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DrawerOpenClose : MonoBehaviour
{
    public float zIn, zOut;
    private float t;
    private float time = 0.4f;
    public Transform moveThis;
	public AudioSource aS;
    private bool moving;
    /// <summary>
    /// Starts at -1 so the first Interact makes it +1 and opens toward zOut.
    /// </summary>
    private float sign = -1;

    virtual public void Interact()
    {
        sign *= -1;
        
        if (!moving)
        {
			aS.pitch = 1+Random.Range(-0.15f, 0.15f);
			aS.Play();
            StartCoroutine(Move());
        }

    }

    virtual public IEnumerator Move()
    {
        moving = true;
        // This first step moves t off the 0 or 0.4 endpoint; without it the loop condition would
        // fail at once.
        t += Time.deltaTime * sign;
        while (t > 0 && t < time)
        {
            moveThis.localPosition = new Vector3(moveThis.localPosition.x, moveThis.localPosition.y, Mathf.SmoothStep(zIn, zOut, t / time));
            t += Time.deltaTime * sign;
            yield return new WaitForEndOfFrame();
        }

        // Snaps to the end that was reached and pins t there, because the last step can overshoot.
        if (sign > 0)
        {
            float gotoZ = zOut;
            
            Vector3 v_temp = moveThis.localPosition;
            v_temp.z = gotoZ;
            moveThis.localPosition = v_temp;
            
            t = time;
        }
        else
        {
            float gotoZ = zIn;
            
            Vector3 v_temp = moveThis.localPosition;
            v_temp.z = gotoZ;
            moveThis.localPosition = v_temp;
            
            t = 0;
        }

        moving = false;
    }

    virtual public void Main () {}
}
