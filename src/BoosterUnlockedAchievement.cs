/// <summary>
/// The achievement for unlocking the booster.
/// </summary>
public class BoosterUnlockedAchievement : AchievementNode
{
    public BoosterType boosterType;
}
