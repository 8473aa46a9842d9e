/*
 * Simulates a liquid level in a barrel that drains through holes. Content runs from 100 when full
 * down to 0, and AddHole turns a world point into a level on that scale using the vertical
 * distance between the top and bottom transforms. In each Update, every hole below the level
 * lowers it at drainPerSecond. When the level reaches a hole's height, that hole is dropped and
 * its squirt particles are told to count down.
 */
using System;
using UnityEngine;

[Serializable]
public class WineHole
{

	public float height;
	public GameObject particles;
}
[Serializable]
public class WineBarrelDrainer : MonoBehaviour
{

	public Transform top;
	public Transform bottom;
	float content = 100;
	float fullContent;
	UnityScript.Lang.Array holes;
	float drainPerSecond = 1;
	public GameObject squirtPrefab;
	float height;
	public virtual new void Start()
	{
		this.fullContent = content;
		this.holes = new UnityScript.Lang.Array();
		this.height = Mathf.Abs(top.position.y - bottom.position.y);
	}

	public virtual void AddHole(Vector3 pos, Vector3 direction)
	{
		WineHole newHole;
		// E.g. a barrel 2 units tall with a hole 0.5 above the bottom gives 0.5 / 2 * 100 = 25.
		float tempHoleHeight = Mathf.Abs(pos.y - ((Transform)bottom).position.y) / height * fullContent;
		
		// Holes at or above the current level are ignored.
		if (!(tempHoleHeight >= content))
		{
			newHole = new WineHole();
			newHole.height = tempHoleHeight;
			MonoBehaviour.print(newHole.height);
			newHole.particles = ((GameObject)UnityEngine.Object.Instantiate(squirtPrefab, pos, Quaternion.FromToRotation(Vector3.forward, direction)));
			newHole.particles.transform.parent = ((Transform)((Component)this).transform);
			holes.Push(newHole);
		}
	}

	public virtual new void Update()
	{
		if (((int)holes.length) > 0)
		{
			int numHole = ((int)0);
			for (; numHole < holes.length; numHole++)
			{
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityScript.Lang.UnityRuntimeServices.GetProperty(((WineHole)holes[numHole]), "height"), content)))
			{
				// Drain adds up per hole: a full barrel with holes at 60 and 25 drains 2 per
				// second down to 60 (20 s), then 1 per second down to 25 (35 s).
				content -= drainPerSecond * Time.deltaTime;
			}
			else
			{
				((SelfDestructRemote)UnityScript.Lang.UnityRuntimeServices.Invoke(UnityScript.Lang.UnityRuntimeServices.GetProperty(((WineHole)holes[numHole]), "particles"), "GetComponent", new object[]{typeof(SelfDestructRemote)}, typeof(MonoBehaviour))).StartCountdown();
				((System.Collections.CollectionBase)holes).RemoveAt(numHole);
				numHole--;
			}
			}
		}
	}
}
