/*
 * Hidden button. On Interact it asks WorldFunctions to open the secret entrance and clears its tag
 * and InteractionHandler. It then plays a press-in and return animation and destroys itself.
 */
using System;
using System.Collections;

using UnityEngine;

using UnityScript.Lang;

[Serializable]
public class SecretSwitchButton : MonoBehaviour
{
	private float depressionTime;

	private float depressionAmount;

	public SecretSwitchButton()
	{
		depressionTime = 0.4f;
		// This is the local z offset at full press.
		depressionAmount = 1.314285f;
	}

	public virtual IEnumerator Interact()
	{
		Component worldFunctions = (WorldFunctions)GameObject.Find("GlobalFunctions").GetComponent(typeof(WorldFunctions));
		UnityRuntimeServices.Invoke(worldFunctions, "OpenSecretEntrance", new object[0], typeof(MonoBehaviour));
		gameObject.tag = string.Empty;
		UnityEngine.Object.Destroy((InteractionHandler)gameObject.GetComponent(typeof(InteractionHandler)));
		// The press animation finishes before this component is destroyed, since destroying it
		// earlier would also stop its coroutines.
		yield return StartCoroutine(DepressButton());
		UnityEngine.Object.Destroy(this);
	}

	public virtual IEnumerator DepressButton()
	{
		float time = 0f;
		while (time < depressionTime)
		{
			Vector3 position = transform.localPosition;
			// The press is linear, so 0.2 s into 0.4 s gives half depth, about 0.657.
			position.z = time / depressionTime * depressionAmount;
			transform.localPosition = position;
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
		}
		// This resets to full depth so the return starts from fully pressed, whatever the last
		// step overshot.
		time = depressionTime;
		while (time > 0f)
		{
			Vector3 position = transform.localPosition;
			position.z = time / depressionTime * depressionAmount;
			transform.localPosition = position;
			yield return new WaitForEndOfFrame();
			time -= Time.deltaTime;
		}
		Vector3 restPosition = transform.localPosition;
		restPosition.z = 0f;
		transform.localPosition = restPosition;
	}
}
