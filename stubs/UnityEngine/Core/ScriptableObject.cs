// Stand-in for Unity (not the engine): UnityEngine.ScriptableObject - CreateInstance sends Awake and OnEnable.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var so = (T)SerializedFields.New(typeof(T));
            so.name = "";
            SerializedFields.FillNulls(so);
            EngineLoop.Send(so, "Awake");
            EngineLoop.Send(so, "OnEnable");
            return so;
        }
    }
}
