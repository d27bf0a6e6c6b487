/// <summary>
/// The achievement for completing the location at this index.
/// </summary>
public class LocationCompletedAchievement : AchievementNode
{
    public int locationIndex;
}
