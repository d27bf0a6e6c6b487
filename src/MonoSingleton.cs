/*
 * Gives each subclass a single live instance. Instance first uses the stored one, then searches
 * the scene, then creates a persistent object. Awake destroys any later duplicate and runs Init
 * only on the instance that is kept. OnDestroy clears the static only when the instance being
 * destroyed is the current one.
 */
using UnityEngine;

/// <summary>
/// One component per type: found in the scene or created on first use (a created one outlives
/// scene loads); Init runs once, from Awake.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T _instance;

    public static bool HasInstance
    {
        // Unlike Instance, this never searches or creates, so it can be used during shutdown.
        get { return _instance != null; }
    }

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    // Created instances are marked DontDestroyOnLoad; instances found in the scene
                    // are not.
                    CreateInstance(false);
                }
            }
            return _instance;
        }
    }

    public static T CreateInstance(bool createAnew = false)
    {
        if (_instance != null)
        {
            if (!createAnew)
            {
                return _instance;
            }
            // Destroy is deferred, so the old instance's OnDestroy runs later, sees that _instance
            // is no longer itself, and leaves the new instance in place.
            Destroy(_instance.gameObject);
            _instance = null;
        }
        var gameObject = new GameObject(typeof(T).Name);
        DontDestroyOnLoad(gameObject);
        // AddComponent runs Awake at once; with _instance null, that Awake stores the new instance
        // and runs Init before this method returns.
        var instance = gameObject.AddComponent<T>();
        _instance = instance;
        return instance;
    }

    private bool _initialized;

    protected virtual void Awake()
    {
        if (_instance != null && _instance != this)
        {
            // The whole duplicate GameObject is destroyed, not just the component.
            Destroy(gameObject);
            return;
        }
        _instance = this as T;
        if (!_initialized)
        {
            _initialized = true;
            Init();
        }
    }

    protected virtual void Init()
    {
    }

    protected virtual void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
