/*
 * Streak popup that fills its reward elements from the streak reward list and activates only the
 * pack object matching the streak's pack index.
 */
using UnityEngine;

public class UIStreakPointPopup : UIStreakPopup
{
    [SerializeField] private UIBaseRouletteRewardElement[] _elements;
    [SerializeField] private GameObject[] _packs;

    public override void Init(SpecialEventItem specialEvent)
    {
        base.Init(specialEvent);

        // An unset or empty element array skips the reward-list lookup entirely.
        if (_elements != null && _elements.Length > 0)
        {
            var rewardList = _streakEventPart.GetRewardList();
            if (rewardList != null)
            {
                foreach (var element in _elements)
                {
                    element.SetData(rewardList);
                }
            }
        }

        var packIndex = _streakEventPart.GetPackIndex();

        for (int i = 0, iMax = _packs.Length; i < iMax; i++)
        {
            // An out-of-range pack index leaves every pack hidden.
            _packs[i].SetActive(i == packIndex);
        }
    }
}
