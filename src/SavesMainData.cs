/// <summary>
/// The level and coins of a save, as save synchronization compares them.
/// </summary>
public class SavesMainData
{
    public int level;
    public int coins;
}
