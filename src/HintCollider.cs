/*
 * While a layer-9 collider stays in this trigger, it reports hintIndex to GlobalGameControls and
 * then destroys its own object so the report stops.
 */
using System;
using UnityEngine;

[Serializable]
public class HintCollider : MonoBehaviour
{
	public int hintIndex;

	public virtual void OnTriggerStay(Collider other)
	{
		if (other.gameObject.layer == 9)
		{
			((GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls))).AddHint(hintIndex);
			UnityEngine.Object.Destroy(gameObject);
		}
	}
}
