/*
 * Pairs a StatVonSteam entry with a value and a unique flag.
 */
using UnityEngine;

[System.Serializable]
public class StatPack {
	public StatVonSteam stt;
	public float val;
	public bool unique;
}
