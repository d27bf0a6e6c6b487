/*
 * Loads the initial asset bundles once Unity's Caching is ready. Each frame while the step is
 * pending, it reports the loader's progress, which GameLoader's Promise.All picks up for its
 * progress value. Only a true load result resolves the step; with false it stays pending and the
 * progress loop keeps running.
 */
using System.Collections;
using RSG;
using UnityEngine;

public class LoadInitialBundlesOperation : GameLoadOperation
{
    /// <summary>
    /// Created per operation; its GetProgressValue feeds ReportProgress each frame.
    /// </summary>
    private InitialBundlesLoader _initialBundlesLoader = new InitialBundlesLoader();

    public override void Do()
    {
        InvokeHelper.Invoke(LoadInitialBundles());
    }

    private IEnumerator LoadInitialBundles()
    {
        while (!Caching.ready)
        {
            yield return null;
        }
        
        if (ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.LogWarning("Start load initial bundles");
        }

        _initialBundlesLoader.LoadInitialBundles(OnInitialAssetsStartLoadCallback, OnInitialAssetsLoadCallback);
        
        // The loop ends on the frame after Resolve moves CurState out of Pending.
        while (CurState == PromiseState.Pending)
        {
            ReportProgress(_initialBundlesLoader.GetProgressValue());
            yield return null;
        }
    }

    private void OnInitialAssetsStartLoadCallback()
    {
        if (ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.LogWarning("Initial bundles - show loading screen");
        }
    }

    private void OnInitialAssetsLoadCallback(bool result)
    {
        if (ResourceManager.GetGeneralSettings().DebugMode)
            Debug.LogWarningFormat("Initial bundles loaded (result: {0})", result);
        
        if (result)
        {
            // Progress is reported before Resolve, so the final value 1 goes out while the promise
            // is still pending.
            ReportProgress(1);
            Resolve();

            // The UI is told about the loaded bundles only after the step has resolved.
            UIMainController.Instance.OnAssetsBundleLoaded();
        }
    }
}
