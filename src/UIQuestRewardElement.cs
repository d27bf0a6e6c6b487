/*
 * Shows the first reward of a quest reward pack by turning on the icon whose configured name
 * matches the reward's UI prefab name, and shows its amount as "+text". A null pack hides the
 * whole element.
 */
using System.Linq;
using TMPro;
using UnityEngine;

public class UIQuestRewardElement : MonoBehaviour
{
    [SerializeField]
    private RewardIcons[] _rewardIcons;
    [SerializeField]
    private TMP_Text _amountTextElement;

    public void SetData(BaseRewardPack rewardPack)
    {
        gameObject.SetActive(rewardPack != null);

        if(rewardPack != null)
        {
            // First() throws for a pack that has no rewards.
            BaseReward reward = rewardPack.GetRewards().First();
            
            string uiName = reward.GetUIPrefabName();

            for (int z = 0; z < _rewardIcons.Length; z++)
            {
                // The match is exact and case-sensitive; if no entry matches, every icon is turned
                // off and the amount text keeps its previous state.
                if (uiName.Equals(_rewardIcons[z].uiName))
                {
                    _rewardIcons[z].go.SetActive(true);

                    string text = reward.GetUIText();
                    if (!string.IsNullOrEmpty(text))
                    {
                        _amountTextElement.gameObject.SetActive(true);
                        _amountTextElement.text = "+" + text;
                    }
                    else
                    {
                        _amountTextElement.gameObject.SetActive(false);
                    }
                }
                else
                {
                    _rewardIcons[z].go.SetActive(false);
                }
            }
        }
    }

    [System.Serializable]
    public class RewardIcons
    {
        public string uiName;
        public GameObject go;
    }
}
