/// <summary>
/// Enum declared with no named members.
/// </summary>
public enum God
{
}
