/*
 * Reward tier for a range of tournament positions; its icon is loaded by name from the
 * commonresources asset bundle.
 */
using System;
using UnityEngine;

[Serializable]
public class M3TournamentReward
{
    public int minPosition;
    public int maxPosition;
    public string iconName;
    public RewardData[] rewards;
    public bool consolationAward;

    public Sprite GetIcon()
    {
        return MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<Sprite>("commonresources", iconName);
    }
}
