/*
 * Coroutine that waits for Unity's Caching to become ready, then asks the server to check the
 * version and fetch the bundle list. The step resolves in the innermost callback.
 */
using System.Collections;
using Assets.Scripts.Core;
using Assets.Scripts.Server;
using UnityEngine;

public class GetBundlesListOperation : GameLoadOperation
{
    public override void Do()
    {
        MonoSingleton<InvokeHelper>.Instance.StartCoroutine(GetBundleList());
    }

    private IEnumerator GetBundleList()
    {

        // Polls once per frame until the cache system can be used.
        while (!Caching.ready)
        {
            yield return null;
        }
        
        // The bundle list is requested only after the version check callback fires.
        MonoSingleton<Server>.Instance.CheckVersion(() =>
        {
            MonoSingleton<Server>.Instance.GetBundleList(() =>
            {
                Resolve();
            });
        });
    }
}
