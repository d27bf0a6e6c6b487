/*
 * Holds one mail's display keys and its rewards, filled from an XML element by ReadXml. ReadXml
 * must run before any reward method, because it is what creates the Rewards list. Rewards are
 * stored as MailRewardBase items and converted to standard rewards on demand. GetRewardList
 * converts them once and caches the result. ReceiveAllRewards converts them afresh, grants each
 * one and reports them to analytics when that controller exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml;

public class Mail
{
    public string Id { get; private set; }
    public string PrefabName { get; private set; }
    public string IconName { get; private set; }
    public string UISpriteName { get; private set; }
    public string TitleTextKey { get; private set; }
    public string MailTextKey { get; private set; }
    public string ButtonTextKey { get; private set; }
    public List<MailRewardBase> Rewards { get; private set; }

    private RewardsList _rewardsList;

    public Mail(string id)
    {
        Id = id;
    }

    /// <summary>
    /// Returns RewardsList instance.
    /// </summary>
    public RewardsList GetRewardList()
    {
        // Converted lazily on the first call and cached, so rewards added to Rewards afterwards do
        // not appear in the returned list.
        if(_rewardsList == null)
        {
            var rewards = Rewards.Select(x => x.ConvertToStandartReward()).ToList();
            _rewardsList = new RewardsList(rewards);
        }            

        return _rewardsList;
    }

    public void ReceiveAllRewards()
    {
        var rewards = Rewards.Select(x =>
        {
            return x.ConvertToStandartReward();
        }).ToList();

        rewards.ForEach(x => x.ReceiveReward());

        if (!MonoSingleton<AnalyticsController>.HasInstance)
        {
            return;
        }

        // Each reward is tracked with a location built from the mail id, e.g. Id "welcome" gives
        // "mail_reward_welcome".
        for (int i = 0; i < rewards.Count; i++)
        {
            string location = $"mail_reward_{Id}";
            MonoSingleton<AnalyticsController>.Instance.TrackReward(rewards[i], location, "location");
        }
    }

    public T GetRewardByType<T>() where T : MailRewardBase
    {
        // Returns the first reward assignable to T, or null when none matches.
        return Rewards.FirstOrDefault(x => x is T) as T;
    }

    public bool ReadXml(XmlReader reader)
    {
        reader.MoveToContent();
        // Attributes are read from the mail element itself; any attribute that is absent leaves
        // its property null.
        this.PrefabName = reader.GetAttribute("prefabName");
        this.IconName = reader.GetAttribute("iconName");
        this.UISpriteName = reader.GetAttribute("uiSprite");
        this.TitleTextKey = reader.GetAttribute("titleTextKey");
        this.MailTextKey = reader.GetAttribute("mailTextKey");
        this.ButtonTextKey = reader.GetAttribute("buttonTextKey");

        this.Rewards = new List<MailRewardBase>();

        try
        {
            reader.MoveToContent();

            // ReadToFollowing searches forward in document order, so every later element named
            // reward is visited in turn.
            while (reader.ReadToFollowing("reward"))
            {
                reader.MoveToContent();

                if (reader.NodeType == XmlNodeType.Element)
                {
                    var subReader = reader.ReadSubtree();

                    string typeName = reader.GetAttribute("type");

                    MailRewardBase reward = null;

                    // Only "coins" and "booster" produce a reward; any other type is logged and
                    // skipped, and a reward whose own ReadXml returns false is dropped.
                    switch (typeName)
                    {
                        case ("coins"):
                            reward = new CoinsMailReward();
                            break;
                        case ("booster"):
                            reward = new BoosterMailReward();
                            break;
                        default:
                            Debug.LogFormat("Unknown action type: {0}", typeName);
                            break;
                    }

                    if (reward != null && reward.ReadXml(subReader))
                    {
                        Rewards.Add(reward);
                    }
                }
            }

            return true;
        }
        catch (Exception ex)
        {
            // A failure part-way through returns false but keeps the rewards already added to
            // Rewards.
            Debug.LogError(ex.Message);
        }

        return false;
    }
}
