// Stand-in for Unity's UnityEngine.AndroidJavaProxy (not the engine): a C# implementation of a Java interface,
// which no Java code calls here.
namespace UnityEngine
{
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }
    }
}
