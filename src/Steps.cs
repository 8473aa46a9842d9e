/*
 * An empty serializable component that declares no fields or methods.
 */
using UnityEngine;
using System;

[Serializable]
public class Steps : MonoBehaviour
{
}
