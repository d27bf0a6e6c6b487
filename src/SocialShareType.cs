/// <summary>
/// Occasions for a social share, from inviting friends to unlocks.
/// </summary>
public enum SocialShareType
{
    InviteFriends,
    LevelCompleted,
    LocationCompleted,
    PetUnlocked,
    PlantUnlocked
}
