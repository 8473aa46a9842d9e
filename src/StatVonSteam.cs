public enum StatVonSteam
{
}
