/*
 * Plain data record with no logic; Unity serialization fills its fields.
 */
using UnityEngine;

/// <summary>
/// Needed so Unity saves and shows these fields when a component holds a Hint.
/// </summary>
[System.Serializable]
public class Hint
{
	public string name;
	public TextAsset textAsset;
	public HintBreak breakType;
	public float lifetime;
	public GameObject[] extraGOs;
}
