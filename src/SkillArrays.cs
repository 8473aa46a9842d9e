/*
 * Holds the skill tree array assigned in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class SkillArrays : MonoBehaviour
{
	public SkillTree[] trees;
}
