/*
 * Spills a cup once it spins faster than 150 radians per second (a squared speed above 22500) or
 * tilts more than 80 degrees from upright. On spilling it spawns a splash at the top, adds an
 * empty-cup child and removes the billboard. For usable cups it also clears the tag, strips the
 * drink components and marks the saved world object used. It then removes this script, so the
 * spill happens only once.
 */
using System;
using UnityEngine;

[Serializable]
public class WineCupSpiller : MonoBehaviour
{

	public GameObject emptyPrefab;
	public Transform topTransform;
	public GameObject splashPrefab;
	public GameObject billboardStructure;
	float angularVelocityThreshold = 22500;
	float angleThreshold = 80;
	public virtual new void Update()
	{
		GameObject splash;
		GameObject empty;
		// The angle is measured between world up and the cup's own up, so a cup lying on its side
		// reads 90 and spills.
		if (((Component)this).rigidbody.angularVelocity.sqrMagnitude > angularVelocityThreshold || !(Vector3.Angle(Vector3.up, ((Component)this).transform.TransformDirection(Vector3.up)) <= angleThreshold))
		{
			splash = ((GameObject)UnityEngine.Object.Instantiate(splashPrefab, topTransform.position, Quaternion.identity));
			splash.transform.up = ((Component)this).transform.TransformDirection(Vector3.up);
			empty = ((GameObject)UnityEngine.Object.Instantiate(emptyPrefab, ((Component)this).transform.position, ((Component)this).transform.rotation));
			empty.transform.parent = ((Transform)((Component)this).transform);
			UnityEngine.Object.Destroy(billboardStructure);
			if ((((Component)this).gameObject.CompareTag("use")))
			{
				((Component)this).gameObject.tag = string.Empty;
				UnityEngine.Object.Destroy(((InteractionHandler)(((Component)this).gameObject.GetComponent(typeof(InteractionHandler)))));
				UnityEngine.Object.Destroy(((Edible)(((Component)this).gameObject.GetComponent(typeof(Edible)))));
				((WOIHolder)(((Component)this).gameObject.GetComponent(typeof(WOIHolder)))).wOI.used = true;
			}
			UnityEngine.Object.Destroy(this);
		}
	}
}
