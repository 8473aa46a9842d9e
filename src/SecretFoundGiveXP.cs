using UnityEngine;

[System.Serializable]
public class SecretFoundGiveXP : MonoBehaviour
{
	private GlobalGameControls globalGameControls; public int secretTier; public bool hasWOI;
	public ChestBaseScript cBS; //to acknowledge WOI.
	private bool doingIt;
	
	public virtual void Start ()
	{
		globalGameControls = GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls)) as GlobalGameControls;
	}
	
	
	public virtual void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.layer == 9) 
		{ 
			if(doingIt) { return; } doingIt = true; //if multiple triggers overlap, this result will be the same for all of em.
			(globalGameControls.characterData as CharacterData).AwardSecretFoundXP(secretTier); //queues.
			if(hasWOI) { cBS.SetUsed(); } //must do before destroy.
			Destroy(this.gameObject);
		}
	}
}
