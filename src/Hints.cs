/*
 * Shows queued hints one at a time. AddHint appends an index to hintList and starts a display only
 * when the controls' hintShowingNow flag is off. ShowHint displays the head of the list and starts
 * StartTimer. The timer ends after the hint's lifetime, on any key for AnyKey hints, or when
 * breakHint is set. HideHint then drops the head and shows the next hint. The hintShowingNow and
 * breakHint flags are shared with GlobalGameControls and are read and written by name.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Hints : MonoBehaviour
{
	public GameObject hintTextAll;
	public GUIText hintText;
	public GameObject backing;
	public GameObject globalFunctions;
	public Transform playerTransform;
	public Hint[] hints;
	[NonSerialized]
	public static Hint activeHint;
	private Component globalGameControls;
	private Component keyboardInterface;
	private global::UnityScript.Lang.Array hintList;
	/// <summary>
	/// Swing hints break after this many counted swings.
	/// </summary>
	private int swingsToBreak;
	private int currentSwings;

	public Hints()
	{
		swingsToBreak = 3;
	}

	public virtual void Awake()
	{
		globalGameControls = (GlobalGameControls)globalFunctions.GetComponent(typeof(GlobalGameControls));
		keyboardInterface = (KeyboardInterface)GetComponent(typeof(KeyboardInterface));
		hintList = new global::UnityScript.Lang.Array();
	}

	public virtual void ShowHint()
	{
		// When hints are off, the whole queue is emptied and no timer starts, so nothing is left
		// waiting.
		if (global::Boo.Lang.Runtime.RuntimeServices.ToBool(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "showHints")))
		{
			// The entry at index 0 is always the one shown, so a queue only advances through the
			// Shift in HideHint.
			activeHint = hints[Convert.ToInt32(hintList[0])];
			currentSwings = 0;
			global::Boo.Lang.Runtime.RuntimeServices.SetProperty(globalGameControls, "hintShowingNow", true);
			hintTextAll.SetActive(true);
			backing.SetActive(true);
			hintText.text = activeHint.textAsset.text;
			global::UnityScript.Lang.UnityRuntimeServices.Invoke(keyboardInterface, "JiggleObject", new object[] { backing }, typeof(MonoBehaviour));
			for (int i = 0; i < activeHint.extraGOs.Length; i++)
			{
				activeHint.extraGOs[i].SetActive(true);
			}
			StartCoroutine(StartTimer());
		}
		else
		{
			hintList.Clear();
		}
	}

	public virtual void HideHint()
	{
		global::Boo.Lang.Runtime.RuntimeServices.SetProperty(globalGameControls, "hintShowingNow", false);
		hintTextAll.SetActive(false);
		backing.SetActive(false);
		for (int i = 0; i < activeHint.extraGOs.Length; i++)
		{
			activeHint.extraGOs[i].SetActive(false);
		}
		// Removing the shown hint before the length check is what moves the next index to the
		// front.
		hintList.Shift();
		if (hintList.length > 0)
		{
			ShowHint();
		}
	}

	public virtual void AddHint(int hintIndex)
	{
		hintList.Push(hintIndex);
		if (!global::Boo.Lang.Runtime.RuntimeServices.ToBool(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "hintShowingNow")))
		{
			ShowHint();
		}
	}

	/// <summary>
	/// For Swing hints only, every third call sets breakHint, and StartTimer sees it on its next
	/// frame; other break types ignore swings.
	/// </summary>
	public virtual void MaybeBreakHintSwing()
	{
		if (activeHint.breakType != HintBreak.Swing)
		{
			return;
		}
		currentSwings++;
		if (currentSwings >= swingsToBreak)
		{
			global::Boo.Lang.Runtime.RuntimeServices.SetProperty(globalGameControls, "breakHint", true);
			currentSwings = 0;
		}
	}

	public virtual IEnumerator StartTimer()
	{
		float timer;
		bool breaker = false;
		// Cleared first so a break request left over from an earlier hint cannot end this one at
		// once.
		global::Boo.Lang.Runtime.RuntimeServices.SetProperty(globalGameControls, "breakHint", false);
		for (timer = 0; !(timer >= activeHint.lifetime) && !breaker; timer += Time.deltaTime)
		{
			HintBreak breakType = activeHint.breakType;
			if (breakType == HintBreak.AnyKey)
			{
				if (Input.anyKey)
				{
					breaker = true;
				}
			}
			if (global::Boo.Lang.Runtime.RuntimeServices.ToBool(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls, "breakHint")))
			{
				breaker = true;
			}
			yield return new WaitForEndOfFrame();
		}
		// Cleared again so the request that ended this hint does not carry over to the next one.
		global::Boo.Lang.Runtime.RuntimeServices.SetProperty(globalGameControls, "breakHint", false);
		HideHint();
	}
}
