/*
 * Shows one booster button's state from GameController's count, selected and locked values,
 * graying the images of locked boosters.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIBoosterElement : MonoBehaviour
{
    public BoosterType boosterType;
    public TMP_Text countTextElement;
    public GameObject goLocked;
    public GameObject goPlus;
    public GameObject goCounter;
    public GameObject goMark;
    public Button boosterButton;
    [SerializeField]
    private Image[] _images;
    [SerializeField]
    private Color _grayColor;

    public void UpdateElement()
    {
        var count = MonoSingleton<GameController>.Instance.GetBoosterCount(boosterType);
        var selected = MonoSingleton<GameController>.Instance.IsBoosterSelected(boosterType);
        var locked = MonoSingleton<GameController>.Instance.IsBoosterLocked(boosterType);
        boosterButton.interactable = !locked;
        for (int i = 0; i < _images.Length; i++)
        {
            _images[i].color = locked ? _grayColor : Color.white;
        }
        goLocked.SetActive(locked);
        // Example: unlocked, unselected, count 3 shows the plus and a counter of "3". Selected
        // with count 1 shows only the mark. Locked shows only the lock.
        goPlus.SetActive(!locked && !selected);
        goCounter.SetActive(count > 0 && !selected);
        goMark.SetActive(!locked && count > 0 && selected);

        // The label is written only when the counter is visible; a hidden counter keeps its old
        // text.
        if (count > 0 && !selected)
        {
            countTextElement.text = count.ToString();
        }
    }
}
