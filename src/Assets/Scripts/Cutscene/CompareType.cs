namespace Assets.Scripts.Cutscene
{
    /// <summary>How a match-3 level condition compares the player's level with its own.</summary>
    public enum CompareType
    {
        Equal,
        GreaterOrEqual,
        Less
    }
}
