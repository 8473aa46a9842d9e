/*
 * Spawns one key or fixed-tier item at this object's position once the game is running, then marks
 * the linked chest base used and destroys itself. Start looks up the shared helper components on
 * the GlobalFunctions object and starts WaitThenSpawn. That coroutine waits six end-of-frame steps
 * and one second, then polls GlobalGameControls.inGameControls each frame before calling
 * SpawnItem.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ItemSpawner : MonoBehaviour
{
	public void SetUsed()
	{
		chestBaseScript.SetUsed();
		chestBaseScript.SetNewGOToo();
	}
	public int fixedTier = -1;
	public int key = -1;
	public ChestBaseScript chestBaseScript;
	public bool isInRoom = true;
	public int roomOrCorridorIndex = 0;
	public int wOIIndex;
	
	private WorldFunctions worldFunctions;
	private ItemFunctions itemFunctions;
	private GlobalGameControls gGC;
	
	public	void Start()
	{
		GameObject go = GameObject.Find("GlobalFunctions");
		worldFunctions = (WorldFunctions)go.GetComponent(typeof(WorldFunctions));
		itemFunctions = (ItemFunctions)go.GetComponent(typeof(ItemFunctions));
		gGC = (GlobalGameControls)go.GetComponent(typeof(GlobalGameControls));
		
		StartCoroutine(WaitThenSpawn());
	}

	public IEnumerator WaitThenSpawn()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(1);
		while(!GlobalGameControls.inGameControls)
		{yield return new WaitForEndOfFrame();}
		SpawnItem();
	}
	public	void SpawnItem()
	{
		// key takes precedence over fixedTier. If both keep their -1 defaults, or are zero,
		// nothing spawns, but the chest base is still marked used and this object is destroyed.
		if(key > 0)
		{
			itemFunctions.CreateAndSpawnKey(transform.position, key);
		}
		else if(fixedTier > 0)
		{
			itemFunctions.CreateAndSpawnRandomSingle(transform.position, fixedTier);
		}
		
		SetUsed();
		Destroy(gameObject);
	}
}
