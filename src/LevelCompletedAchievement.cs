/// <summary>
/// The achievement for completing the main level.
/// </summary>
public class LevelCompletedAchievement : AchievementNode
{
    public int level;
}
