/*
 * Plain data holder with no methods; Unity serializes its public fields.
 */
using System;
using UnityEngine;
[Serializable()]
public class Head
{
    public string name;
    public Texture2D tex;
    public Texture2D texColorAlpha;
}
