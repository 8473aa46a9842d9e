public enum BillboardSide
{
}
