/*
 * At start, replaces this placeholder with an instance of prefab at the same position, rotation
 * and parent, then destroys the placeholder object.
 */
using System;
using UnityEngine;

[Serializable]
public class SpawnThisPrefabHere : MonoBehaviour
{

	public GameObject prefab;
	GameObject gO;
	
	public virtual void Start()
	{
		gO = ((GameObject)UnityEngine.Object.Instantiate(prefab, ((Component)this).transform.position, ((Component)this).transform.rotation));
		gO.transform.parent = ((Component)this).transform.parent;
		UnityEngine.Object.Destroy(((Component)this).gameObject);
	}
}
