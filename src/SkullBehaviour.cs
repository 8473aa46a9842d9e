using UnityEngine;
using System;

[Serializable]
public class SkullBehaviour : MonoBehaviour
{
}
