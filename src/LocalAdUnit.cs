/*
 * Inspector-editable description of one local ad unit. It holds an id, min/max ranges for days
 * without purchase, wasted money, lives requests and registration days, and four placements
 * (always, lives, lost one live, journal), each with an enable flag and location settings.
 */
using System;
using UnityEngine;

[Serializable]
public class LocalAdUnit
{
    [Header("Common:")]
    public string id;
    public int daysWithoutPurchaseMin;
    public int daysWithoutPurchaseMax;
    public int wastedMoneyMin;
    public int wastedMoneyMax;
    public int livesRequestsMin;
    public int livesRequestsMax;
    public int minRegistrationDays;
    public int maxRegistrationDays;

    [Header("Always:")]
    public bool isAlwaysEnabled;
    public LocalAdUnitLocation always;

    [Header("Lives:")]
    public bool isLivesEnabled;
    public LocalAdUnitLocation lives;

    [Header("Lost One Live:")]
    public bool isLostOneLiveEnabled;
    public LocalAdUnitLocation lostOneLive;

    [Header("Journal:")]
    public bool isJournalEnabled;
    public LocalAdUnitLocation journal;
}

[Serializable]
public class LocalAdUnitLocation
{
    /// <summary>
    /// Each placement holds the reward to grant, a cap and a time value.
    /// </summary>
    public RewardData reward;
    public int cap;
    public int time;
}
