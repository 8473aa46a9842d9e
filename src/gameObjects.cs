/*
 * A serializable container that holds a GameObject array as one value.
 */
using System;
using UnityEngine;

[Serializable]
public class gameObjects
{
	public GameObject[] array;
}
