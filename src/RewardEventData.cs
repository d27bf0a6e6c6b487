using System;

/// <summary>
/// A special event's reward for reaching a level: the pack it gives and whether it was received.
/// </summary>
[Serializable]
public class RewardEventData
{
    public int level;
    public BaseRewardPack pack;
    public bool Received;
}
