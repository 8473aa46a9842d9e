public enum SpecialRoomType
{
}
