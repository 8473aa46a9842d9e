using UnityEngine;
using UnityScript.Lang;
using System;

// On each moss: turns it about its own facing by its sub rotation and gives its renderer the moss's property block.
[Serializable]
public class MagicMossMaker : MonoBehaviour
{
	public float subRotation;
	public MaterialPropertyBlock mpb;

	public virtual void Set(float subRotation, MaterialPropertyBlock mpb)
	{
		this.subRotation = subRotation;
		this.mpb = mpb;
		transform.Rotate(0f, 0f, subRotation);
		Renderer mRenderer = (Renderer)GetComponent(typeof(Renderer));
		if (mRenderer != null)
			mRenderer.SetPropertyBlock(mpb);
	}
}
