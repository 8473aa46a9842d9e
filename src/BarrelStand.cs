/*
 * Collapses a pillar that holds barrels when it is hit from layer 12 or 21, or from layer 17 while
 * armMove reports swinging. Start reads armMove and worldFunctions from the GlobalGameControls on
 * the GlobalFunctions object. The collision callbacks take the player's position through gGC and
 * pass it to Remove. Remove hands the barrels to physics, tags the collision objects superLethal,
 * and replaces the pillar with a broken prefab whose pieces are blown away from that position.
 */
using System;

using UnityEngine;

using UnityScript.Lang;

using Boo.Lang.Runtime;

[Serializable]
public class BarrelStand : MonoBehaviour
{
	private Component armMove;

	private Component worldFunctions;

	private Component gGC;

	public GameObject[] barrelsAndShit;

	public GameObject pillar;

	public GameObject brokenPillarPrefab;

	public GameObject[] collObjActual;

	public BarrelStand()
	{
	}

	public virtual void Start()
	{
		gGC = (GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
		object armMoveValue = UnityRuntimeServices.GetProperty(gGC, "armMove");
		if (!(armMoveValue is Component))
		{
			// A property value that is not already a Component is coerced before the cast.
			armMoveValue = RuntimeServices.Coerce(armMoveValue, typeof(Component));
		}
		armMove = (Component)armMoveValue;
		object worldFunctionsValue = UnityRuntimeServices.GetProperty(gGC, "worldFunctions");
		if (!(worldFunctionsValue is Component))
		{
			worldFunctionsValue = RuntimeServices.Coerce(worldFunctionsValue, typeof(Component));
		}
		worldFunctions = (Component)worldFunctionsValue;
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.layer == 12 || collision.gameObject.layer == 21)
		{
			// The origin of the push is the player's position, not the collision contact point.
			Remove((Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(gGC, "player"), "transform"), "position"));
		}
		else if (collision.gameObject.layer == 17 && RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(armMove, "swinging")))
		{
			Remove((Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(gGC, "player"), "transform"), "position"));
		}
	}

	/// <summary>
	/// Checking again on stay catches a contact that began before armMove started swinging.
	/// </summary>
	public virtual void OnCollisionStay(Collision collision)
	{
		if (collision.gameObject.layer == 12 || collision.gameObject.layer == 21)
		{
			Remove((Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(gGC, "player"), "transform"), "position"));
		}
		else if (collision.gameObject.layer == 17 && RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(armMove, "swinging")))
		{
			Remove((Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(gGC, "player"), "transform"), "position"));
		}
	}

	public virtual void Remove(Vector3 collisionPos)
	{
		for (int i = 0; i < barrelsAndShit.Length; i++)
		{
			// Turning off kinematic lets each barrel fall under physics, and enabling
			// PhysicsObjectSuperLethal starts its behaviour.
			barrelsAndShit[i].rigidbody.isKinematic = false;
			((PhysicsObjectSuperLethal)barrelsAndShit[i].GetComponent(typeof(PhysicsObjectSuperLethal))).enabled = true;
		}
		for (int i = 0; i < collObjActual.Length; i++)
		{
			collObjActual[i].tag = "superLethal";
		}
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(brokenPillarPrefab, pillar.transform.position, pillar.transform.rotation);
		// The broken pillar takes the original's parent, so it sits at the same place in the
		// hierarchy.
		gameObject.transform.parent = pillar.transform.parent;
		Transform transform = gameObject.transform.Find("b");
		Vector3 b = default(Vector3);
		foreach (Transform transform2 in transform)
		{
			// Each piece under child b gets an impulse of size 100, pointing from collisionPos to
			// its nearest bounds point; a piece whose nearest point lies 2 units along +x gets
			// (100,0,0). If collisionPos is inside a piece's bounds, the difference is zero and
			// that piece gets no push.
			b = (transform2.rigidbody.ClosestPointOnBounds(collisionPos) - collisionPos).normalized * 100f;
			transform2.rigidbody.AddForceAtPosition(b, transform2.rigidbody.ClosestPointOnBounds(collisionPos), ForceMode.Impulse);
		}
		UnityEngine.Object.Destroy(pillar);
	}
}
