/*
 * Serializable clip arrays, one per enemy sound event, each able to hold several variants.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class EnemySounds
{
	public AudioClip[] attack;
	public AudioClip[] attackSpecial;
	public AudioClip[] die;
	public AudioClip[] step;
	public AudioClip[] takeDmgVocals;
	public AudioClip[] takeParry;
}
