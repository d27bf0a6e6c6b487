// Stand-in for Unity's UnityEngine.AndroidJavaObject (not the engine): there is no Java VM here, so a call does
// nothing and returns the type's default.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }

        public void Call(string methodName, params object[] args) { }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) => default;
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => default;
        public FieldType GetStatic<FieldType>(string fieldName) => default;

        public void Dispose() { }
    }
}
