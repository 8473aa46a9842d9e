public enum Variant
{
}
