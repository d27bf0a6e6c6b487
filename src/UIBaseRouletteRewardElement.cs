using TMPro;
using UnityEngine;

/// <summary>
/// Shows one reward of a rewards list: each kind of element picks its own reward from the list
/// and hides itself when the list has none for it.
/// </summary>
public abstract class UIBaseRouletteRewardElement : MonoBehaviour
{
    [SerializeField] private TMP_Text _amountTextElement;

    public BaseReward Reward { get; private set; }

    public abstract BaseReward GetRewardFromRewardList(RewardsList rl);

    public void SetData(RewardsList rl)
    {
        BaseReward reward = GetRewardFromRewardList(rl);
        gameObject.SetActive(reward != null);
        if (reward != null)
        {
            SetData(reward);
        }
    }

    public virtual void SetData(BaseReward br)
    {
        Reward = br;
        if (_amountTextElement != null)
        {
            _amountTextElement.text = br.GetAmount().ToString();
        }
    }
}
