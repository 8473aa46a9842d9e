/*
 * A serializable holder for a GameObject array, editable in the Inspector when a component uses it
 * as a field.
 */
using System;
using UnityEngine;

[Serializable]
public class Squares
{
	public GameObject[] y;
}
