/// <summary>
/// Frame rate levels that AppUtils.SetFPSMode applies.
/// </summary>
public enum FPSMode
{
    Low = 30,
    Medium = 45,
    High = 60
}
