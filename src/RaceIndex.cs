public enum RaceIndex
{
}
