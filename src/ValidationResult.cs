/// <summary>
/// The game server's answer on a purchase: valid (or a valid test purchase), refused, or not
/// reached.
/// </summary>
public enum ValidationResult
{
    Success,
    SuccessTest,
    Failed,
    Error
}
