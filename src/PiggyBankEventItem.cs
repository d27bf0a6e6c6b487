using UnityEngine;

/// <summary>
/// Piggy bank event: coins saved into the bank (the event's saved progress) up to its capacity.
/// </summary>
public class PiggyBankEventItem : SpecialEventItem
{
    [SerializeField] private int _capacity;
    [SerializeField] private string _confirmTextKey;
    [SerializeField] private string _fullConfirmTextKey;

    public int Coins
    {
        get { return Assets.Scripts.Core.StorageController.Instance.SavesData.SpecialEvents.GetOrCreateById(id).progress; }
    }

    public bool IsFull
    {
        get { return Coins >= _capacity; }
    }

    /// <summary>
    /// The confirmation text with the coins saved so far; a full bank has its own text.
    /// </summary>
    public string GetConfirm()
    {
        return string.Format(Language.Get(IsFull ? _fullConfirmTextKey : _confirmTextKey, "SpecialOffers"), Coins, _capacity);
    }
}
