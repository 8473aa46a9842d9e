public enum ArchitectureType
{
}
