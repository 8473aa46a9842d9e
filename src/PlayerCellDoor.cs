/*
 * Once this body spins fast enough, the broom's rigidbody is handed to gravity and this script
 * removes itself.
 */
using UnityEngine;

[System.Serializable]
public class PlayerCellDoor : MonoBehaviour
{
	public Rigidbody broomRB;
	public Rigidbody thisRB;
	
	public void Update()
	{
		if (thisRB.angularVelocity.sqrMagnitude > 1)
		{
			broomRB.isKinematic = false;
			broomRB.useGravity = true;
			
			DestroyObject(this);
		}
	}
}
