using System.Text.RegularExpressions;

/// <summary>
/// Timer texts and the player's own words ({name} and other user inputs) put into dialogue texts.
/// </summary>
public static class TextUtils
{
    private static readonly Regex UserInputRegex = new Regex(@"\{([A-Za-z_]\w*)\}");

    /// <summary>
    /// "1d 02:03:04" with days, else "02:03:04"; negative counts as zero.
    /// </summary>
    public static string SecondsToText(int seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        int days = seconds / 86400;
        string time = string.Format("{0:00}:{1:00}:{2:00}", seconds / Constants.SEC_IN_HOUR % 24, seconds / Constants.SEC_IN_MINUTE % 60, seconds % 60);
        return days > 0 ? string.Format("{0}d {1}", days, time) : time;
    }

    public static string GetEmptyTimeText()
    {
        return SecondsToText(0);
    }

    public static string ReplaceDialogueTextByUserInput(string text)
    {
        return UserInputRegex.Replace(text, match =>
        {
            string input = GameController.Instance.GetUserInput(match.Groups[1].Value);
            // A player who never gave a name is called by the default one.
            return string.IsNullOrEmpty(input) ? Language.Get("PlayerNameDefault", "Common") : input;
        });
    }
}
