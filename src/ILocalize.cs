/// <summary>
/// Notified when the language switches.
/// </summary>
public interface ILocalize
{
    void OnLanguageSwitch();
}
