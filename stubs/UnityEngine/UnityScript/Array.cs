// Stand-in for UnityScript's runtime (owner: runtime).
namespace UnityScript.Lang
{
    public class Array : System.Collections.CollectionBase { }
    public static class UnityRuntimeServices { }
}
