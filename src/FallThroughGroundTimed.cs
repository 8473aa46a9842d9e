/*
 * After a random 3 to 5 seconds this disables the collider on each direct child, so whatever rests
 * on them falls through. Two seconds later it destroys the whole object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FallThroughGroundTimed : MonoBehaviour
{
    // Use this for initialization
    virtual public void Start()
    {
        StartCoroutine(WaitThen());
    }
    virtual public IEnumerator WaitThen()
    {
        yield return new WaitForSeconds(Random.Range(3f, 5f));
        foreach (Transform child in transform)
        {
            ((Collider)child.gameObject.GetComponent(typeof(Collider))).enabled = false;
        }
        yield return new WaitForSeconds(2);
        Destroy(gameObject);
    }

    virtual public void Main () {}
}
