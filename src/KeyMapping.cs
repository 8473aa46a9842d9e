/*
 * Holds the game's key bindings as static KeyCode fields with default values, readable or
 * reassignable from anywhere without a KeyMapping instance.
 */
using System;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class KeyMapping : MonoBehaviour
{
	public KeyMapping ()
	{
	}
	/// <summary>
	/// Each binding is static, so reassigning one changes it for every reader at once, and Unity
	/// does not save it with the component.
	/// </summary>
	[NonSerialized]
	public static KeyCode keyInteract = KeyCode.E;
	[NonSerialized]
	public static KeyCode keyForward = KeyCode.W;
	[NonSerialized]
	public static KeyCode keyBackward = KeyCode.S;
	[NonSerialized]
	public static KeyCode keyLeft = KeyCode.A;
	[NonSerialized]
	public static KeyCode keyRight = KeyCode.D;
	[NonSerialized]
	public static KeyCode keySprint = KeyCode.RightShift;
	[NonSerialized]
	public static KeyCode keyJump = KeyCode.Space;
	public virtual void LoadKeys ()
	{
	}
	public virtual void RevertToDefaultKeys ()
	{
	}
	public virtual void Main ()
	{
	}
}
