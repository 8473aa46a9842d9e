using UnityEngine;
using System;

// Marks an object that the player's slash moves can strike (ArmMove.DoExtraColliderThingForOthers).
[Serializable]
public class MoveTracing : MonoBehaviour
{
	public int hitsBySlashMoves;
	public bool hitBySlashMove;

	public virtual void HitBySlashMoveUsers()
	{
		hitBySlashMove = true;
		hitsBySlashMoves++;
	}
}
