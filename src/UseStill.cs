/*
 * Still that runs only once two flasks are loaded. Each Interact loads at most one missing flask
 * from the inventory, blue (1) before green (2). With both loaded it locks, triggers Operate, and
 * after 6.5 s spawns flask type 3 at itemSpawnPos. RemoveFlask gives a loaded flask back to the
 * inventory. flaskObjs 0 and 1 show the loaded flasks, and flaskObjs 2 is hidden when the result
 * spawns.
 */
using System;
using System.Collections;

using UnityEngine;

using UnityScript.Lang;

using Boo.Lang.Runtime;

[Serializable]
public class UseStill : MonoBehaviour
{
	private bool blueOneIn;

	private bool greenOneIn;

	private bool used;

	public WOIHolder wOIHolder;

	private GlobalGameControls gGC;

	public Animator animat;

	public Transform itemSpawnPos;

	public GameObject[] flaskObjs;

	public UseStill()
	{
	}

	public virtual void Start()
	{
		gGC = (GlobalGameControls)GameObject.Find("GlobalFunctions").GetComponent(typeof(GlobalGameControls));
	}

	public virtual void Interact()
	{
		if (used)
		{
			return;
		}
		int invIndex = 0;
		if (!blueOneIn)
		{
			invIndex = RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(GlobalGameControls.inventory, "HasJellymanFlask", new object[] { 1 }, typeof(MonoBehaviour)));
			// The result is used as an inventory index, and -1000 or below means the flask was not
			// found.
			if (invIndex > -1000)
			{
				AddFlask(1, invIndex);
				return;
			}
		}
		if (!greenOneIn)
		{
			invIndex = RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(GlobalGameControls.inventory, "HasJellymanFlask", new object[] { 2 }, typeof(MonoBehaviour)));
			if (invIndex > -1000)
			{
				AddFlask(2, invIndex);
				return;
			}
		}
		// This point is reached only when no missing flask could be loaded on this call.
		if (!blueOneIn || !greenOneIn)
		{
			UnityRuntimeServices.Invoke(GlobalGameControls.messageText, "SpawnNoticeText", new object[] { "REAGENT MISSING.", 40 }, typeof(MonoBehaviour));
		}
		else
		{
			used = true;
			flaskObjs[0].tag = string.Empty;
			flaskObjs[1].tag = string.Empty;
			animat.SetTrigger("Operate");
			StartCoroutine(WaitThenSpawnFlask());
		}
	}

	public virtual IEnumerator WaitThenSpawnFlask()
	{
		yield return new WaitForSeconds(6.5f);
		flaskObjs[2].SetActive(false);
		UnityRuntimeServices.Invoke(GlobalGameControls.itemFunctions, "SpawnJellymanFlask", new object[] { itemSpawnPos.position, 3 }, typeof(MonoBehaviour));
	}

	public virtual void RemoveFlask(int blueOrGreen)
	{
		if (blueOrGreen == 1)
		{
			blueOneIn = false;
		}
		else
		{
			greenOneIn = false;
		}
		// blueOrGreen 1 or 2 maps to flaskObjs index 0 or 1.
		flaskObjs[blueOrGreen - 1].SetActive(false);
		UnityRuntimeServices.Invoke(GlobalGameControls.itemFunctions, "AddJellymanFlaskToInv", new object[] { blueOrGreen }, typeof(MonoBehaviour));
	}

	public virtual void AddFlask(int blueOrGreen, int itemID)
	{
		// itemID is the inventory index found by Interact, and it is removed before the flask is
		// shown as loaded.
		UnityRuntimeServices.Invoke(GlobalGameControls.inventory, "RemoveItem", new object[] { itemID }, typeof(MonoBehaviour));
		flaskObjs[blueOrGreen - 1].SetActive(true);
		if (blueOrGreen == 1)
		{
			blueOneIn = true;
		}
		else
		{
			greenOneIn = true;
		}
	}
}
