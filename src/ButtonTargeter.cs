/*
 * Holds inspector-set references to two target objects, two text objects and a tree integer; it
 * has no behaviour of its own.
 */
using UnityEngine;
public class ButtonTargeter : MonoBehaviour {

	public GameObject target1;
	public GameObject target2;
	public GameObject targetText1;
	public GameObject targetText2;

	public int tree;
}
