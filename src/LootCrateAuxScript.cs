/*
 * Trigger turns five fixed offsets around this object into world positions and passes them to the
 * shared item functions to spawn a cluster of loot crates. The last offset is this object's own
 * position.
 */
using UnityEngine;

[System.Serializable]
public class LootCrateAuxScript : MonoBehaviour
{
    private GlobalGameControls gGC;

    Vector3[] relPos = {
                       new Vector3(6.6f, 0.0f, 6.34f),
                       new Vector3(-6.6f, 0, 6.0f),
                       new Vector3(-6.6f, 0, -6.3f),
                       new Vector3(6.6f, 0, -6.4f),
                       Vector3.zero
                       };

    // Use this for initialization
    virtual public void Start()
    {
        gGC = (GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
    }

    virtual public void Trigger()
    {
        Vector3[] globalPos = new Vector3[relPos.Length];

        for (int i = 0; i < globalPos.Length; i++)
        {
            // TransformPoint applies this object's rotation and scale, so the cluster turns and
            // scales with it.
            globalPos[i] = transform.TransformPoint(relPos[i]);
        }

        GlobalGameControls.itemFunctions.SpawnLootCrateCluster(globalPos);
    }

    virtual public void Main () {}
}
