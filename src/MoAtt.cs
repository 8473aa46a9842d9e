public enum MoAtt
{
}
