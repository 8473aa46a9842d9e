using UnityEngine;
using UnityScript.Lang;
using System;

// Rows of int arrays: pattern.x[row].y[column].
[Serializable]
public class Int2D
{
	public Ints[] x;
}
