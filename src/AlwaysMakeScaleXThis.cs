/*
 * After each frame's updates, sets local X scale to what, keeping Y and Z.
 */
using UnityEngine;

[System.Serializable]
public class AlwaysMakeScaleXThis : MonoBehaviour
{

	public int what = -1;
	
	void LateUpdate()
	{
		transform.localScale = new Vector3(what, transform.localScale.y, transform.localScale.z);
		
	}
}
