/*
 * Animates hotbar number sprites for slots 1 up to numbers.Length-1, and index 0 is never touched.
 * A slot counts as occupied when its item id is nonzero or its name is not "NIL". Occupied slots
 * show their hot-key text and sit at local y 0. Empty slots slide between y = posDown and 0 over
 * popUpTime seconds: up in PopUpNumbers, down in PopDownNumbers. Both item arrays need at least
 * numbers.Length entries.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class HotbarGraphics : MonoBehaviour
{
	public GameObject[] numbers;
	public GameObject[] hotKeyTexts;
	public GameObject hotKeyText;
	public Camera hUDCam;
	private Vector3 numberSpriteSize;
	public float posDown;
	private float originalY;
	public float popUpTime;

	public HotbarGraphics()
	{
		popUpTime = 0.5f;
	}

	public virtual void Initiate()
	{
		numberSpriteSize = ((Component)hUDCam).camera.ScreenToWorldPoint(numbers[1].collider.bounds.size);
		Vector3 copyPos = hUDCam.ViewportToWorldPoint(hotKeyText.transform.position);
		Vector3 relDis = copyPos - numbers[1].transform.parent.position;
		// A screen point at mid-width, two sprite-heights up, is converted into the grandparent's
		// local space.
		Vector3 convertedToLocal = numbers[1].transform.parent.parent.InverseTransformPoint(((Component)hUDCam).camera.ScreenToWorldPoint(new Vector3(Screen.width / 2, numbers[1].collider.bounds.size.y * 2, 0f)));
		float newLocalX = convertedToLocal.x;
		Vector3 oldParentPos = numbers[1].transform.parent.localPosition;
		// Only the x is kept, so the parent moves horizontally while its y and z stay.
		oldParentPos.x = newLocalX;
		numbers[1].transform.parent.localPosition = oldParentPos;
		originalY = numbers[1].transform.localPosition.y;
	}

	public virtual IEnumerator PopUpNumbers(int[] hotkeyItems, string[] hotkeyItemNames)
	{
		for (int i = 1; i < numbers.Length; i++)
		{
			if (hotkeyItems[i] != 0 || hotkeyItemNames[i] != "NIL")
			{
				hotKeyTexts[i].SetActive(true);
			}
			else
			{
				hotKeyTexts[i].SetActive(false);
			}
		}
		float timeLeft;
		for (timeLeft = popUpTime; timeLeft > 0; timeLeft -= Time.deltaTime)
		{
			for (int j = 1; j < numbers.Length; j++)
			{
				if (hotkeyItems[j] == 0 && hotkeyItemNames[j] == "NIL")
				{
					Vector3 localPos = numbers[j].transform.localPosition;
					// The fraction falls from 1 toward 0, so with popUpTime 0.5 and 0.2 s left, y
					// = posDown * 0.4.
					localPos.y = posDown * (timeLeft / popUpTime);
					numbers[j].transform.localPosition = localPos;
				}
			}
			yield return new WaitForEndOfFrame();
		}
		// The last frame can stop short of 0, so empty slots are snapped to exactly 0.
		for (int i = 1; i < numbers.Length; i++)
		{
			if (hotkeyItems[i] == 0 && hotkeyItemNames[i] == "NIL")
			{
				Vector3 localPos = numbers[i].transform.localPosition;
				localPos.y = 0f;
				numbers[i].transform.localPosition = localPos;
			}
		}
	}

	/// <summary>
	/// This instant variant places occupied slots at 0 and leaves empty slots where they are.
	/// </summary>
	public virtual void SetOccupiedNumbersUp(int[] hotkeyItems, string[] hotkeyItemNames)
	{
		for (int i = 1; i < numbers.Length; i++)
		{
			if (hotkeyItems[i] != 0 || hotkeyItemNames[i] != "NIL")
			{
				hotKeyTexts[i].SetActive(true);
				Vector3 localPos = numbers[i].transform.localPosition;
				localPos.y = 0f;
				numbers[i].transform.localPosition = localPos;
			}
			else
			{
				hotKeyTexts[i].SetActive(false);
			}
		}
	}

	public virtual IEnumerator PopDownNumbers(int[] hotkeyItems, string[] hotkeyItemNames)
	{
		for (int i = 1; i < numbers.Length; i++)
		{
			if (hotkeyItems[i] != 0 || hotkeyItemNames[i] != "NIL")
			{
				hotKeyTexts[i].SetActive(true);
			}
			else
			{
				hotKeyTexts[i].SetActive(false);
			}
		}
		float timeLeft2;
		for (timeLeft2 = 0; timeLeft2 < popUpTime; timeLeft2 += Time.deltaTime)
		{
			for (int j = 1; j < numbers.Length; j++)
			{
				if (hotkeyItems[j] == 0 && hotkeyItemNames[j] == "NIL")
				{
					Vector3 localPos = numbers[j].transform.localPosition;
					// The fraction grows from 0, so 0.1 s into a 0.5 s pop-down gives posDown *
					// 0.2.
					localPos.y = posDown * (timeLeft2 / popUpTime);
					numbers[j].transform.localPosition = localPos;
				}
			}
			yield return new WaitForEndOfFrame();
		}
		// Empty slots are snapped to exactly posDown, since the loop can exit just before reaching
		// it.
		for (int i = 1; i < numbers.Length; i++)
		{
			if (hotkeyItems[i] == 0 && hotkeyItemNames[i] == "NIL")
			{
				Vector3 localPos = numbers[i].transform.localPosition;
				localPos.y = posDown;
				numbers[i].transform.localPosition = localPos;
			}
		}
	}
}
