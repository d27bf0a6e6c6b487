/// <summary>
/// Achievement with separate Google Play and Game Center ids.
/// </summary>
public interface IAchievement
{
    string GooglePlayId { get; }
    string GameCenterId { get; }
}
