// Stand-in for Unity's UnityEngine.AndroidJavaObject (not the engine): there is no Java VM here, so a call does
// nothing and returns the type's default; OnCall (stand-in only) lets the host play the device's side of a call.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Stand-in only: raised for each call into Java with the class, the method and the arguments.</summary>
        public static event Action<string, string, object[]> OnCall;

        private readonly string _className;

        public AndroidJavaObject(string className, params object[] args) => _className = className;

        public void Call(string methodName, params object[] args) => OnCall?.Invoke(_className, methodName, args);
        public ReturnType Call<ReturnType>(string methodName, params object[] args) => default;
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => default;
        public FieldType GetStatic<FieldType>(string fieldName) => default;

        public void Dispose() { }
    }
}
