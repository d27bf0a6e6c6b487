/// <summary>
/// Names of the UI windows that UIMainController.GetWindow looks up.
/// </summary>
public static class UINames
{
    public const string GameUI = "GameUI";
    public const string ChallengeProgressPopup = UIConstants.POPUP_CHALLENGE_PROGRESS;
}
