/// <summary>
/// Kinds of reward the UI can show: coins, lives or Facebook.
/// </summary>
public enum UIRewardType
{
    Coins,
    Lifes,
    Facebook
}
