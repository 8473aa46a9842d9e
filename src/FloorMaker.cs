using UnityEngine;
using System;

[Serializable]
public class FloorMaker : MonoBehaviour
{
}
