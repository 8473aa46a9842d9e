/*
 * Trigger asks the shared item functions to spawn a pot drop at this object's current world
 * position.
 */
using UnityEngine;

[System.Serializable]
public class PotAuxScript : MonoBehaviour
{
    private GlobalGameControls gGC;

    // Use this for initialization
    virtual public void Start()
    {
        gGC = (GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
    }

    virtual public void Trigger()
    {
        GlobalGameControls.itemFunctions.SpawnPotDrop(transform.position);
    }

    virtual public void Main () {}
}
