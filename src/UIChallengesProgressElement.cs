using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level circle on the challenge map: its number, whether it is done, and the reward waiting on
/// it.
/// </summary>
public class UIChallengesProgressElement : MonoBehaviour
{
    public TMP_Text textElement;

    [SerializeField] private Image _image;
    [SerializeField] private Sprite _lockedSprite;
    [SerializeField] private Sprite _completedSprite;
    [SerializeField] private GameObject _completedMark;
    [SerializeField] private Transform _rewardRoot;

    private GameObject _reward;
    private int _levelNum;

    public void UpdateElement(bool completed)
    {
        _image.sprite = completed ? _completedSprite : _lockedSprite;
        if (_completedMark != null)
        {
            _completedMark.SetActive(completed);
        }
    }

    public void SetLevelNum(int levelNum)
    {
        _levelNum = levelNum;
        textElement.text = levelNum.ToString();
    }

    /// <summary>
    /// Shows a copy of the reward prefab on the circle, or removes the one shown.
    /// </summary>
    public void SetRewardToggle(bool show, GameObject rewardPrefab = null)
    {
        if (_reward != null)
        {
            Destroy(_reward);
            _reward = null;
        }

        if (show && rewardPrefab != null)
        {
            _reward = Instantiate(rewardPrefab, _rewardRoot != null ? _rewardRoot : transform, false);
            _reward.name = "reward" + _levelNum;
        }
    }
}
