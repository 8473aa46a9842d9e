// Stand-in for UnityScript's runtime: Extensions, the "length" of .NET arrays as
// the converted code calls it. Written from its callers in src/.
namespace UnityScript.Lang
{
    public static class Extensions
    {
        public static int get_length(System.Array array)
        {
            return array.Length;
        }
    }
}
