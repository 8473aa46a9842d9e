/*
 * Serializable wrapper for an int array; Clone returns a new Ints holding a fresh
 * element-by-element copy, so y must not be null.
 */
using UnityEngine;

[System.Serializable]
public class Ints
{
	public int[] y  ;

	public virtual Ints Clone ()
	{
		var copy = new Ints()  ;
		copy.y = new int[((System.Array)y).Length];
		for (int index = 0;index < ((System.Array)y).Length;index++)
			copy.y[index] = (int)y[index];
		return (Ints)copy;
	}
}
