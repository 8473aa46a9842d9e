/*
 * Loops transformToAnimate's local X and Y by adding curve values, scaled by their max fields, to
 * the local position captured in Awake.
 */
using UnityEngine;

[System.Serializable]
public class curvePositionAnimation : MonoBehaviour
{
	public AnimationCurve curvePositionY;
	public AnimationCurve curvePositionX;

	public Transform transformToAnimate;
	public float maxPositionY = 10;
	public float maxPositionX = 10;

	private Vector3 originalPosition;

	private float time = 0.25f;
	public float speed = 3;

	void Awake ()
	{
		originalPosition = transformToAnimate.localPosition;
	}

	void Update ()
	{
		// time starts at 0.25 and grows by speed per second. The frame it reaches 1 or more still
		// evaluates the curves there, and the next frame restarts at 0, so with speed 3 a cycle
		// lasts about a third of a second.
		if (time < 1)
			time += Time.deltaTime * speed;
		else
			time = 0;
		
		float y = originalPosition.y + curvePositionY.Evaluate (time) * maxPositionY;

		Vector3 localPositionY = transformToAnimate.localPosition;

		localPositionY.y = y;

		transformToAnimate.localPosition = localPositionY;



		float x = originalPosition.x + curvePositionX.Evaluate (time) * maxPositionX;
		
		Vector3 localPositionX = transformToAnimate.localPosition;
		
		localPositionX.x = x;
		
		transformToAnimate.localPosition = localPositionX;

	}

}
