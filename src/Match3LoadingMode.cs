/*
 * Reuses the location loading strings, but reports a fixed progress of 1 instead of asking any
 * loader.
 */
using UnityEngine;

public class Match3LoadingMode : BaseLoadingMode {
    public override string GetLoadingEndAnimationText() {
        return Language.Get("LoadingScreen.LocationsLoading", "Predefined");
    }

    public override string GetLoadingStartAnimationText() {
        return Language.Get("LoadingScreen.LocationsLoading...", "Predefined");
    }

    public override float GetProgressValue() {
        return 1;
    }
}
