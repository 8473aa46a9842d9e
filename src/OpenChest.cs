/*
 * Opens a chest once when Interact is called: it removes the glint effect, plays the dungeon's
 * open sound, spawns an item cluster above the chest, marks the chest base used and then animates
 * the lid. Start caches the helper components from the GlobalFunctions object, and Interact relies
 * on them, so Start must run before the first interaction. Which cluster spawns depends on
 * playerStartChest first and isBossRoomChest second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class OpenChest : MonoBehaviour
{	
	public GameObject glintParticles;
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
	
	public Transform chestTransform;
	public bool playerStartChest;
	public GameObject baseGameObject;
	public bool isBossRoomChest;
	public float openSpeed = 1;
	public float openAngle = 115;
	
	public GameObject @base;
	public GameObject shooter;
	public int chestType = 1;

	private float additionalHeight = 20;
	
	public AudioSource audioSource;
	public int dungeonType = 0;
	
	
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

	public	IEnumerator OpenLid()
	{
		// The lid turns openSpeed degrees per physics step, so the defaults give 115 / 1 = 115
		// steps. A larger openSpeed means fewer, bigger steps and a faster swing.
		int steps = Mathf.RoundToInt(openAngle / openSpeed);
		for(int i = 0; i < steps; i++)
		{
			transform.Rotate(new Vector3(-openSpeed, 0, 0));
			yield return new WaitForFixedUpdate();
		}
		// Once the swing ends, the collider becomes solid again and this component is removed, so
		// later Interact calls no longer reach it.
		collider.isTrigger = false;
		Destroy(this);
	}
	public	void Update()
	{
		
	}
	public	void Interact()
	{
		if(!opened)
		{
			if(glintParticles)
			{Destroy(glintParticles);}
			// dungeonType indexes the openChest sound array, so it must be a valid index there.
			audioSource.PlayOneShot(((GlobalGameControls)globalGameControls).sounds.openChest[dungeonType]);
			// Setting opened blocks a second interaction while the lid is still animating. The
			// collider stays a trigger during the swing.
			opened = true;
			collider.isTrigger = true;
			gameObject.tag = "Untagged";
			
			if(!playerStartChest)
			{
				// Items spawn additionalHeight units above chestTransform and are launched along
				// the shooter's local up axis.
				if(!isBossRoomChest)
				{((ItemFunctions)itemFunctions).SpawnRandomCluster(chestTransform.position + Vector3.up * additionalHeight, shooter.transform.TransformDirection(Vector3.up), 2, 2);}
				else
				{((ItemFunctions)itemFunctions).SpawnBossRoomCluster(chestTransform.position + Vector3.up * additionalHeight, shooter.transform.TransformDirection(Vector3.up));}
			}
			else
			{
				((ItemFunctions)itemFunctions).SpawnPStartCluster(chestTransform.position + Vector3.up * additionalHeight, shooter.transform.TransformDirection(Vector3.up));
			}
			
			((ChestBaseScript)baseGameObject.GetComponent(typeof(ChestBaseScript))).SetUsed();
			
			StartCoroutine(OpenLid());
		}
	}
}
