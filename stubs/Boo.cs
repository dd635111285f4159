// Stand-in for the Boo runtime (Boo.Lang) that Unity's compiled scripts call: string addition.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string a, string b) => a + b;
        public static string op_Addition(string a, object b) => a + b;
    }
}
