/*
 * Lazy singleton base for components: the first Instance read with no stored instance creates a
 * GameObject named after T, adds a T component to it and stores that component.
 */
using UnityEngine;

public class SimpleMonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance != null)
                return _instance;

            var gameObject = new GameObject(typeof(T).Name);
            var instance = gameObject.AddComponent<T>();
            _instance = instance;
            return instance;
        }
    }
}
