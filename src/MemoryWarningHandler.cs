/*
 * Reacts to low-memory warnings by freeing memory, using a lazily created component that survives
 * scene loads.
 */
using UnityEngine.Scripting;
using UnityEngine;

public class MemoryWarningHandler : MonoBehaviour
{
    private static MemoryWarningHandler _instance;

    public static MemoryWarningHandler Instance
    {
        // The first access creates a persistent GameObject that carries the component. Unity's
        // null check also treats a destroyed instance as null, so a new one is made in that case.
        get
        {
            if (_instance == null)
            {
                var handlerObject = new GameObject(@"MemoryWarningHandler");
                DontDestroyOnLoad(handlerObject);

                _instance = handlerObject.AddComponent<MemoryWarningHandler>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Forces a managed garbage collection, then asks Unity to unload assets that nothing
    /// references. The analytics event is sent only when an AnalyticsController instance already
    /// exists.
    /// </summary>
    public void ReceiveMemoryWarning(string msg)
    {
        if (ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("ReceiveMemoryMarning !!!");
        }
        System.GC.Collect();
        Resources.UnloadUnusedAssets();

        if (MonoSingleton<AnalyticsController>.HasInstance)
        {
            MonoSingleton<AnalyticsController>.Instance.TrackMemoryWarningReceived();
        }
    }
}
