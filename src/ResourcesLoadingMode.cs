/*
 * Shows resource bundle loading, reading progress from SceneLoader each time a text or value is
 * requested.
 */
using UnityEngine;


public class ResourcesLoadingMode : BaseLoadingMode {
    public override string GetLoadingEndAnimationText() {
        return Language.Get("LoadingScreen.ResourcesLoading", "Predefined");
    }
    
    public override string GetLoadingStartAnimationText() {
        var progress = GetProgressValue();

        // The percentage appears only for values strictly between 0 and 1 and is truncated, so
        // 0.456 gives "(45%)". Values of 0, 1 or out of range fall back to the generic loading
        // text.
        if (progress > 0f && progress < 1f) {
            return string.Format("{0} {1}", Language.Get("LoadingScreen.ResourcesLoading...", "Predefined"), string.Format("({0}%)", (int)(progress * 100)));
        } else {
            return Language.Get("LoadingScreen.Loading...", "Predefined");
        }
    }

    public override float GetProgressValue() {
        return MonoSingleton<SceneLoader>.Instance.GetBundlesLoadingProgressValue();
    }
}
