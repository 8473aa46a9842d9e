/*
 * Watches a candle's rigidbody. When the candle spins fast or tips over, it spawns a splash at the
 * top, aligned with the candle's up direction. It then swaps in swapPrefab under the same parent,
 * marks wOIHolder's wOI as not used and destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class candleExtinguisher : MonoBehaviour
{
    public GameObject swapPrefab;
    public Transform topTransform;
    public GameObject splashPrefab;

    /// <summary>
    /// Compared against the squared angular velocity, so the spin limit is 150 radians per second.
    /// </summary>
    private float angularVelocityThreshold = 22500;
    /// <summary>
    /// Degrees the candle's up axis may tilt from world up.
    /// </summary>
    private float angleThreshold = 80;
    public WOIHolder wOIHolder;

    /// <summary>
    /// Unity's Update function.
    /// </summary>
    virtual public void Update()
    {
        if (rigidbody.angularVelocity.sqrMagnitude > angularVelocityThreshold ||
            Vector3.Angle(Vector3.up, transform.TransformDirection(Vector3.up)) > angleThreshold)
        {
            GameObject splashInst = (GameObject)Instantiate(splashPrefab, topTransform.position, Quaternion.identity);
            splashInst.transform.rotation = Quaternion.FromToRotation(Vector3.up, transform.TransformDirection(Vector3.up));
            GameObject swapInstance = (GameObject)Instantiate(swapPrefab, transform.position, transform.rotation);
            swapInstance.transform.parent = transform.parent;
            if (wOIHolder)
                wOIHolder.wOI.used = false;
            Destroy(gameObject);
        }
    }

    virtual public void Main () {}
}
