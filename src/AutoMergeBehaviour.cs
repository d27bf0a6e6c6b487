/// <summary>
/// Auto-merge setting: disabled, or keep local saves.
/// </summary>
public enum AutoMergeBehaviour
{
    Disabled,
    KeepLocalSaves
}
