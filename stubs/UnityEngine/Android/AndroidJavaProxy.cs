// Stand-in for Unity's UnityEngine.AndroidJavaProxy (not the engine): a C# implementation of a Java interface;
// Invoke calls its method by name, as Java code calling the interface does.
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
            return null;
        }
    }
}
