// Stand-in for Unity's UnityEngine.Shader (not the engine): a named shader; nothing is compiled.
namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }
}
