/// <summary>
/// Mode a UI change plays in; the bank hides the HUD with Default.
/// </summary>
public enum UIAnimationMode
{
    Default,
    Immediate
}
