/*
 * Uses the location loading strings and reads progress from GameController's Locations on each
 * call, so the value is never cached here.
 */
using UnityEngine;

public class LocationsLoadingMode : BaseLoadingMode {
    public override string GetLoadingEndAnimationText() {
        return Language.Get("LoadingScreen.LocationsLoading", "Predefined");
    }

    public override string GetLoadingStartAnimationText() {
        return Language.Get("LoadingScreen.LocationsLoading...", "Predefined");
    }

    public override float GetProgressValue() {
        return MonoSingleton<GameController>.Instance.Locations.GetLoadingProgressValue();
    }
}
