/*
 * Grants a shrine bonus and replaces the shrine's base object with an empty version. Interact
 * gives the character the bonus for type, spawns particles at the shrine and instantiates
 * emptyPrefab at the base's pose. It records the new object in the active floor's saved room data,
 * found through the base's ChestBaseScript roomIndex and wOIIndex, and then destroys the old base.
 */
using System;
using UnityEngine;

[Serializable]
public class Shrine : MonoBehaviour
{

	/// <summary>
	/// Bonus kind, passed as is to CharacterData.DoShrineBonus.
	/// </summary>
	public int type;
	public GameObject particlePrefab;
	public GameObject emptyPrefab;
	Component characterData;
	Component worldFunctions;
	Component baseScript;
	/// <summary>
	/// Must carry a ChestBaseScript, whose roomIndex and wOIIndex locate this shrine's entry in the
	/// floor data.
	/// </summary>
	public GameObject baseGO;
	
	public virtual void Start()
	{
		this.characterData = (((CharacterData)(GameObject.Find("GlobalFunctions").GetComponent(typeof(CharacterData))))) as Component;
		this.worldFunctions = (((WorldFunctions)(GameObject.Find("GlobalFunctions").GetComponent(typeof(WorldFunctions))))) as Component;
		this.baseScript = (((ChestBaseScript)(baseGO.GetComponent(typeof(ChestBaseScript))))) as Component;
	}

	public virtual void Interact()
	{
		UnityScript.Lang.UnityRuntimeServices.Invoke(((CharacterData)characterData), "DoShrineBonus", new object[]{type}, typeof(MonoBehaviour));
		UnityEngine.Object.Instantiate(particlePrefab, ((Component)this).transform.position, Quaternion.identity);
		GameObject empty = ((GameObject)UnityEngine.Object.Instantiate(emptyPrefab, baseGO.transform.position, baseGO.transform.rotation));
		// Marks the world object instance used and points it at the new empty object, so the
		// floor's stored state matches the scene.
		Boo.Lang.Runtime.RuntimeServices.SetProperty(Boo.Lang.Runtime.RuntimeServices.GetSlice(Boo.Lang.Runtime.RuntimeServices.GetSlice(UnityScript.Lang.UnityRuntimeServices.GetProperty(((WorldFunctions)worldFunctions), "activeFloor"), "rooms", new object[]{UnityScript.Lang.UnityRuntimeServices.GetProperty(((ChestBaseScript)baseScript), "roomIndex")}), "worldObjectInstances", new object[]{UnityScript.Lang.UnityRuntimeServices.GetProperty(((ChestBaseScript)baseScript), "wOIIndex")}), "used", true);
		Boo.Lang.Runtime.RuntimeServices.SetProperty(Boo.Lang.Runtime.RuntimeServices.GetSlice(Boo.Lang.Runtime.RuntimeServices.GetSlice(UnityScript.Lang.UnityRuntimeServices.GetProperty(((WorldFunctions)worldFunctions), "activeFloor"), "rooms", new object[]{UnityScript.Lang.UnityRuntimeServices.GetProperty(((ChestBaseScript)baseScript), "roomIndex")}), "worldObjectInstances", new object[]{UnityScript.Lang.UnityRuntimeServices.GetProperty(((ChestBaseScript)baseScript), "wOIIndex")}), "gameObject", empty);
		// Parents the empty object under the room's base object, not under the old base's parent.
		empty.transform.parent = ((Transform)UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.GetSlice(UnityScript.Lang.UnityRuntimeServices.GetProperty(((WorldFunctions)worldFunctions), "activeFloor"), "rooms", new object[]{UnityScript.Lang.UnityRuntimeServices.GetProperty(((ChestBaseScript)baseScript), "roomIndex")}), "baseGO"), "transform"));
		UnityEngine.Object.Destroy(baseGO);
	}
}
