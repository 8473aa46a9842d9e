public enum HintBreak
{
}
