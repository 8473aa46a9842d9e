/*
 * Carries two inspector-set integers, a tree number and a skill number, on a game object; it has
 * no behaviour of its own.
 */
using UnityEngine;

public class ButtonSkill : MonoBehaviour {

	 public int treeNumber;
	 public int skillNumber;

}
