/*
 * Serializable record of one moss piece's placement, sub rotation, texture rectangle and
 * appearance settings.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class MossData
{
	public Vector3 position;
	public Quaternion rotation;
	public float subRotation;
	public Vector4 uV;
	public int superalphaIndex;
	public bool isSmall;
	public float structTexCutoff;
}
