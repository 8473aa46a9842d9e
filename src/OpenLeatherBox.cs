/*
 * Replaces a closed box with its opened version when Interact is called. Start caches the helper
 * components from the GlobalFunctions object. Interact then spawns an item of itemType from the
 * shooter transform, places openPrefab in the box's pose under WorldFunctions.roomArchitecture,
 * and destroys the box.
 */
using UnityEngine;

[System.Serializable]
public class OpenLeatherBox : MonoBehaviour
{	
	private object hitObject;
	private Component interactionRaycast;
	private float range;
	private float length;
	
	private Component itemFunctions;
	private Component globalGameControls;
	private Component worldFunctions;
	
	private GameObject globalFunctions;
	
	private Component messageText;
	
	private bool opened = false;
	
	public GameObject baseGameObject;
	public GameObject openPrefab;
	public int itemType = 0;
	public int chestType = 1;
	public Transform shooter;

	public	void Start()
	{
		globalFunctions = GameObject.Find("GlobalFunctions");
		interactionRaycast = (InteractionRaycast)globalFunctions.GetComponent(typeof(InteractionRaycast));
		itemFunctions = (ItemFunctions)globalFunctions.GetComponent(typeof(ItemFunctions));
		globalGameControls = (GlobalGameControls)globalFunctions.GetComponent(typeof(GlobalGameControls));
		messageText = (MessageText)globalFunctions.GetComponent(typeof(MessageText));
		range = System.Convert.ToSingle(((InteractionRaycast)interactionRaycast).range);
		worldFunctions = (WorldFunctions)globalFunctions.GetComponent(typeof(WorldFunctions));
	}

	public	void Update()
	{
		
	}
	public	void Interact()
	{
		opened = true;
		collider.isTrigger = true;
		((ItemFunctions)itemFunctions).SpawnTypeCluster(itemType, shooter.position, shooter.TransformDirection(Vector3.up), 1);
		
		// The opened prefab copies this box's position and rotation. It is parented to the room
		// architecture, so it stays grouped with that room after the box itself is destroyed.
		GameObject go = (GameObject)Instantiate(openPrefab, transform.position, transform.rotation);
		go.transform.parent = ((Transform)((WorldFunctions)worldFunctions).roomArchitecture);
		
		Destroy(gameObject);
	}
}
