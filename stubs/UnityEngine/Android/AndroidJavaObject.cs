// Stand-in for Unity's UnityEngine.AndroidJavaObject (not the engine): there is no Java VM here; OnCall (stand-in only)
// lets the host play the device's side of a call, and Answer (stand-in only) what a call returns: the host's answer, else
// an object standing for a returned Java object, else the type's default.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Stand-in only: raised for each call into Java with the class, the method and the arguments.</summary>
        public static event Action<string, string, object[]> OnCall;

        /// <summary>Stand-in only: what the device returns to a call (class, method or field, arguments), set by the host; null for none.</summary>
        public static Func<string, string, object[], object> Answer;

        private readonly string _className;

        public AndroidJavaObject(string className, params object[] args) => _className = className;

        public void Call(string methodName, params object[] args) => OnCall?.Invoke(_className, methodName, args);
        public ReturnType Call<ReturnType>(string methodName, params object[] args) => Returned<ReturnType>(methodName, args);
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => Returned<ReturnType>(methodName, args);
        public FieldType GetStatic<FieldType>(string fieldName) => Returned<FieldType>(fieldName, new object[0]);

        private T Returned<T>(string name, object[] args)
        {
            OnCall?.Invoke(_className, name, args);
            object answer = Answer?.Invoke(_className, name, args);
            if (answer == null && typeof(T) == typeof(AndroidJavaObject))
            {
                answer = new AndroidJavaObject(_className + "." + name);
            }
            return answer is T value ? value : default;
        }

        public void Dispose() { }
    }
}
