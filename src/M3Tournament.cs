using System.Linq;
using M3Tournaments;

/// <summary>
/// A match-3 tournament of one type as the game server last reported it: its id, the player's
/// position and score, and its end time in server seconds. The reward tiers come from the
/// M3TournamentsRewards settings asset.
/// </summary>
public class M3Tournament
{
    public M3TournamentsRewards rewards;

    public M3Tournament(M3TournamentType type)
    {
        Type = type;
        rewards = MonoSingleton<AssetBundlesLoader>.Instance.GetSettingsAsset<M3TournamentsRewards>(null, null, "M3TournamentsRewards", "asset");
    }

    public M3TournamentType Type { get; private set; }
    public string Id { get; private set; }
    public int Position { get; private set; }
    public int Score { get; private set; }
    public int EndTournamentTime { get; private set; }
    public bool IsExpired { get; set; }

    /// <summary>
    /// Takes the server's state; true when anything changed. A new id starts a new, unexpired
    /// tournament.
    /// </summary>
    public bool UpdateState(M3TournamentDTO dto)
    {
        bool changed = Id != dto.m3TourId || Position != dto.position || Score != dto.score || EndTournamentTime != dto.endTime;
        if (Id != dto.m3TourId)
        {
            IsExpired = false;
        }
        Id = dto.m3TourId;
        Position = dto.position;
        Score = dto.score;
        EndTournamentTime = dto.endTime;
        return changed;
    }

    /// <summary>
    /// The reward tier whose positions include the player's, or null.
    /// </summary>
    public M3TournamentReward GetM3Reward()
    {
        if (rewards == null || rewards.rewards == null)
        {
            return null;
        }
        return rewards.rewards.FirstOrDefault(x => Position >= x.minPosition && Position <= x.maxPosition);
    }

    public RewardsList GetRewardList()
    {
        var reward = GetM3Reward();
        return reward == null || reward.rewards == null ? null : new RewardsList(reward.rewards);
    }
}
