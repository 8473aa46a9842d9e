/*
 * Turns this object itself toward the main camera, only while its own renderer is visible.
 */
using UnityEngine;

[System.Serializable]
public class BillboardStaticest : MonoBehaviour
{
	public
 	virtual void Update()
	{
		if (renderer.isVisible)
		{
			transform.LookAt(Camera.main.transform);
		}
	}
}
