/// <summary>
/// Subclasses of this abstract mode supply the loading-screen texts and a progress value. The
/// default mode uses the generic loading strings and always reports a progress of 1.
/// </summary>
public abstract class BaseLoadingMode {
    public abstract string GetLoadingStartAnimationText();
    public abstract string GetLoadingEndAnimationText();
    public abstract float GetProgressValue();
}
public class DefaultLoadingMode : BaseLoadingMode {
    public override string GetLoadingEndAnimationText() {
        return Language.Get("LoadingScreen.Loading", "Predefined");
    }

    public override string GetLoadingStartAnimationText() {
        return Language.Get("LoadingScreen.Loading...", "Predefined");
    }

    public override float GetProgressValue() {
        return 1f;
    }
}
