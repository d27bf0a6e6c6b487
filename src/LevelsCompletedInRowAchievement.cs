/// <summary>
/// The achievement for completing this many levels in a row.
/// </summary>
public class LevelsCompletedInRowAchievement : AchievementNode
{
    public int amount;
}
