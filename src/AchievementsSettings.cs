using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Settings asset of the achievements and the levels leaderboard on Google Play and Game Center.
/// </summary>
public class AchievementsSettings : ScriptableObject
{
    public string googlePlayLeaderboardId;
    public string gameCenterLeaderboardId;
    public List<AchievementNode> nodes = new List<AchievementNode>();

    /// <summary>
    /// The first achievement of type T that matches, or null.
    /// </summary>
    public T GetNode<T>(Predicate<T> match) where T : AchievementNode
    {
        return nodes.OfType<T>().FirstOrDefault(x => match(x));
    }
}
