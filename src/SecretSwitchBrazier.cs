using UnityEngine;

[System.Serializable]
public class SecretSwitchBrazier : MonoBehaviour
{
	public GameObject replacementPrefab; //what we spawn to replace this one.
	public GameObject baseObject; //the whole thing.
	public WorldObjectInstance worldObjectInstance; //to reset "used" to true, so it won't render (only listed as "brazier" so it isn't like clickable).
	public ParticleSystem sparkleParticles;
	
	public virtual void Interact ()
	{
		(GameObject.Find("GlobalFunctions").GetComponent(typeof (WorldFunctions)) as WorldFunctions).LightBrazier();
		worldObjectInstance.used = true; sparkleParticles.Stop();
		GameObject newBrazier = Instantiate(replacementPrefab, baseObject.transform.position, baseObject.transform.rotation) as GameObject;
		newBrazier.transform.parent = baseObject.transform.parent; //probably needed in the event it ever gets re-rendered.
		Destroy(baseObject);
	}
}
