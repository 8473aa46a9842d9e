/// <summary>
/// Wraps a string array so Unity can serialize and edit it.
/// </summary>
[System.Serializable]
public class Words
{
    public string[] word;
}
