/*
 * On any trigger entry this either enables the eyes and activates otherObject, or destroys the
 * eyes, as isActivator chooses. It then destroys itself so it fires only once.
 */
using UnityEngine;

[System.Serializable]
public class CreepyEyesActivator : MonoBehaviour
{
	public CreepyEyes creepyEyes;
	public bool isActivator = true;
	public GameObject otherObject;
	
	virtual public void OnTriggerEnter (Collider other)
	{
		if (!isActivator)
		{
			creepyEyes.SelfDestruct();
			Destroy(gameObject);
		}
		else
		{
			creepyEyes.enabled = isActivator;
			otherObject.SetActive(true);
			Destroy(gameObject);
		}
	}

    virtual public void Main () {}
}
