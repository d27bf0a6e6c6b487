/// <summary>
/// Invitation contexts; MainScene is zero, so the default value.
/// </summary>
public enum InvitationType
{
    MainScene, ReminderBetweenLevels, Reward, ReminderLivesPopup, Rateus
}
