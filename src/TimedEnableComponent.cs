/*
 * Keeps a component disabled for time seconds after start, then enables it and removes only this
 * script, leaving the component and its object in place.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class TimedEnableComponent : MonoBehaviour
{

	public Component component;
	public float time;
	
	public virtual new void Start()
	{
		StartCoroutine(this.TimedEnable());
	}

	public virtual IEnumerator TimedEnable()
	{
		Boo.Lang.Runtime.RuntimeServices.SetProperty(component, "enabled", false);
		yield return new WaitForSeconds(time);
		Boo.Lang.Runtime.RuntimeServices.SetProperty(component, "enabled", true);
		UnityEngine.Object.Destroy(((TimedEnableComponent)this));
	}
}
