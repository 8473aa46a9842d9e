public enum RoomType
{
}
