/*
 * Draws a booster button's state. It shows a count badge or a plus icon depending on the count.
 * While the booster is active, it plays a looping highlight pulse as a DOTween sequence, which is
 * killed and rebuilt on each activation.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIBoosterButton : MonoBehaviour
{
    public Image highlight;
    public GameObject plusIcon;
    public GameObject counterIcon;
    public Button buttonRef;

    private TMP_Text counterText;
    private Sequence _highlightSq;

    private void Awake()
    {
        counterText = counterIcon.GetComponentInChildren<TMP_Text>();
        // buttonRef is taken from this object in Awake, replacing any value assigned in the
        // inspector.
        buttonRef = GetComponent<Button>();
    }

    public void SetState(int count, bool active)
    {
        // Fallback for a SetState call that runs before Awake.
        if (buttonRef == null)
            buttonRef = GetComponent<Button>();

        // The text is looked up on every call, so SetState also works before Awake has run.
        counterText = counterIcon.GetComponentInChildren<TMP_Text>();

        // For example, count 3 shows "3" with the counter icon. A count of 0 or below clears the
        // text and shows the plus icon.
        if (count > 0)
        {
            counterText.text = count.ToString();
            counterIcon.SetActive(true);
            plusIcon.SetActive(false);
        }
        else
        {
            counterText.text = string.Empty;
            if (counterIcon != null)
                counterIcon.SetActive(false);
            if (plusIcon != null)
                plusIcon.SetActive(true);
        }

        if (active)
        {
            if (highlight != null)
            {
                highlight.gameObject.SetActive(true);
                highlight.color = Color.white;
                // After a 0.1 s delay, the highlight fades from white to transparent and back over
                // 0.8 s each way. SetLoops(-1) repeats it until it is killed.
                if (_highlightSq != null)
                    _highlightSq.Kill();
                _highlightSq = DOTween.Sequence();
                _highlightSq.Append(highlight.DOColor(new Color(1, 1, 1, 0), 0.8f).SetEase(Ease.Linear));
                _highlightSq.Append(highlight.DOColor(Color.white, 0.8f).SetEase(Ease.Linear));
                _highlightSq.PrependInterval(0.1f);
                _highlightSq.SetLoops(-1);
            }
        }
        else
        {
            // The sequence loops forever, so deactivating kills it before hiding the highlight
            // image.
            if (_highlightSq != null)
                _highlightSq.Kill();
            if (highlight != null)
                highlight.gameObject.SetActive(false);
        }
    }
}
