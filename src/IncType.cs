public enum IncType
{
}
