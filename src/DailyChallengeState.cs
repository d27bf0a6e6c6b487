/// <summary>
/// A daily challenge's progress: not started, under way, or every level won.
/// </summary>
public enum DailyChallengeState
{
    None,
    Progress,
    /// <summary>
    /// Set once the won level count reaches the challenge's level list length.
    /// </summary>
    Completed
}
