/// <summary>
/// Wraps a Texture2D array so Unity can serialize and edit it.
/// </summary>
[System.Serializable]
public class Textures
{
    public UnityEngine.Texture2D[] y;
}
