using DG.Tweening;
using Match3Engine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>One goal on a panel: the goal's icon and how many are collected of how many are needed.</summary>
public class UICollectTaskInfo : MonoBehaviour
{
    public TMP_Text SpecialText;
    [SerializeField] private Image _icon;
    [SerializeField] private TMP_Text _countText;
    [SerializeField] private GameObject _doneMark;
    [SerializeField] private TaskSprite[] _sprites = new TaskSprite[0];

    public void SetIcon(int id)
    {
        var entry = System.Array.Find(_sprites, s => s.chipId == id);
        if (entry != null && _icon)
            _icon.sprite = entry.sprite;
    }

    /// <summary>Shows what is still needed; a reached goal shows its mark instead.</summary>
    public void SetData(int collected, int need)
    {
        var left = Mathf.Max(0, need - collected);
        _countText.text = left.ToString();
        if (_doneMark)
            _doneMark.SetActive(left == 0);
    }

    public void SetData(string collected, int need)
    {
        _countText.text = string.IsNullOrEmpty(collected) ? need.ToString() : collected + "/" + need;
    }

    public void PlayPulseAnimation()
    {
        transform.DOScale(Vector3.one * 1.2f, 0.15f).OnComplete(() => transform.DOScale(Vector3.one, 0.15f));
    }
}
