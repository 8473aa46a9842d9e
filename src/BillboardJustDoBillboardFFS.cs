/*
 * Turns this object's own transform toward the main camera every frame, with no axis locks.
 */
using UnityEngine;

[System.Serializable]
public class BillboardJustDoBillboardFFS : MonoBehaviour
{
	public
 	virtual void Update()
	{
		transform.LookAt(Camera.main.transform);
	}
}
