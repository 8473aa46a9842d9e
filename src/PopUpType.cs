public enum PopUpType
{
}
