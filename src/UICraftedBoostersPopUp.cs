/*
 * SetData destroys the previous items under _itemsRoot and makes one copy of the template per
 * reward, so calling it again replaces the list instead of adding to it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the boosters the garden crafted, one reward item each.
/// </summary>
public class UICraftedBoostersPopUp : UIBaseWindow
{
    [SerializeField]
    private UIRewardItem _itemTemplate;
    [SerializeField]
    private RectTransform _itemsRoot;

    public void SetData(List<BaseReward> rewards)
    {
        foreach (Transform child in _itemsRoot)
        {
            Destroy(child.gameObject);
        }
        foreach (var reward in rewards)
        {
            Instantiate(_itemTemplate, _itemsRoot, false).SetRewardByData(reward, false);
        }
    }

    public void OnAcceptButtonClick()
    {
        CloseWindow();
    }
}
