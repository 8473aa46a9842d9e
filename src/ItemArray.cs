/// <summary>
/// Wraps an Item array so Unity can serialize and edit it.
/// </summary>
[System.Serializable]
public class ItemArray
{
    public Item[] items;
}
