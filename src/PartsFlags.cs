/// <summary>
/// Bit flags: values 1 and 2 can be combined, for example 3 for both.
/// </summary>
[System.Flags]
public enum PartsFlags
{
    EverWon = 1,
    ServerSettingsHasBeenLoadedOnce = 2
}
