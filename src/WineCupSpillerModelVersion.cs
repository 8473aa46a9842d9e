/*
 * Runs the same spill test as WineCupSpiller for a cup model with a separate liquid surface: on
 * spilling it spawns a splash at that surface and destroys the surface instead of adding an empty
 * child. Usable cups lose their InteractionHandler and Edible and have the saved world object
 * marked used, but keep their tag. The script then destroys itself, so the cup spills only once.
 */
using System;
using UnityEngine;

[Serializable]
public class WineCupSpillerModelVersion : MonoBehaviour
{

	public GameObject splashPrefab;
	public GameObject liquidSurface;
	float angularVelocityThreshold = 22500;
	float angleThreshold = 80;
	public virtual new void Update()
	{
		GameObject splash;
		if (((Component)this).rigidbody.angularVelocity.sqrMagnitude > angularVelocityThreshold || !(Vector3.Angle(Vector3.up, ((Component)this).transform.TransformDirection(Vector3.up)) <= angleThreshold))
		{
			splash = ((GameObject)UnityEngine.Object.Instantiate(splashPrefab, liquidSurface.transform.position, Quaternion.identity));
			splash.transform.rotation = Quaternion.FromToRotation(Vector3.up, ((Component)this).transform.TransformDirection(Vector3.up));
			UnityEngine.Object.Destroy(liquidSurface);
			if ((((Component)this).gameObject.CompareTag("use")))
			{
				UnityEngine.Object.Destroy(((InteractionHandler)(((Component)this).gameObject.GetComponent(typeof(InteractionHandler)))));
				UnityEngine.Object.Destroy(((Edible)(((Component)this).gameObject.GetComponent(typeof(Edible)))));
				((WOIHolder)(((Component)this).gameObject.GetComponent(typeof(WOIHolder)))).wOI.used = true;
			}
			UnityEngine.Object.Destroy(this);
		}
	}
}
