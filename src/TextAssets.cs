/*
 * Serializable holder for an array of text assets in field y.
 */
using System;
using UnityEngine;

[Serializable]
public class TextAssets
{
    public TextAsset[] y;

    public TextAssets()
    {
    }
}
