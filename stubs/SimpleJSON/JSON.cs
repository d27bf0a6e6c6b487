// Stand-in for SimpleJSON's JSON (not the real package): the parse entry point.
namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON) => JSONNode.Parse(aJSON);
    }
}
