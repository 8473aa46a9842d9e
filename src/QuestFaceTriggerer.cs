/*
 * Forwards trigger events to QuestfaceWorld, handling enter the same way as stay and passing exit
 * straight through.
 */
using UnityEngine;

[System.Serializable]
public class QuestFaceTriggerer : MonoBehaviour
{
	public QuestfaceWorld questfaceWorld;
	public virtual void OnTriggerStay ()
	{
	questfaceWorld.DoTriggerStay();
	}
	
	public virtual void OnTriggerEnter ()
	{
	questfaceWorld.DoTriggerStay();
	}
	
	public virtual void OnTriggerExit ()
	{
	questfaceWorld.DoTriggerExit();
	}
}
