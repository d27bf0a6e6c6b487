/// <summary>
/// Names of the UI windows that UIMainController.GetWindow looks up.
/// </summary>
public static class UIWindowsNames
{
    public const string GameUI = "GameUI";
    public const string BankPopup = "BankPopup";
}
