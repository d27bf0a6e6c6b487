/*
 * Fades a full-screen image and gradient in and out with DOTween and shows a localized caption.
 * Show activates the object, hides the text and tweens alpha to 1 over animDuration, then reveals
 * the text and plays its open tween. HideBack fades to 0 and deactivates the object when done.
 * Hide only plays the text's close tween.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIBlackoutScreen : MonoBehaviour
{
    public TMP_Text textElement;
    [SerializeField]
    private Image _imageComponent;
    [SerializeField]
    private CustomGradient _gradientComponent;
    [SerializeField]
    private GameObject[] _goTweens;
    [SerializeField]
    private GameObject _goText;

    private Tweener _topTweener;

    /// <summary>
    /// Fade length in seconds for both directions. BlackoutScreenAction also adds it to its wait
    /// time.
    /// </summary>
    public float animDuration=1f;

    public void Show(string textKey)
    {
        gameObject.SetActive(true);
        textElement.gameObject.SetActive(false);
        textElement.text = Language.Get(textKey, "Dialogues");
        // Resetting to zero makes every Show fade in from transparent, whatever alpha was left
        // before.
        _gradientComponent.bottomColor.a = 0;
        DOTween.To(GetAlpha, UpdateAlpha, 1, animDuration).OnComplete(ShowTextElement);
        PlayTweeners("open");
    }

    public void Hide()
    {
        DOTween.Restart(_goText, "close");
    }

    public void HideBack()
    {
        DOTween.To(GetAlpha, UpdateAlpha, 0, animDuration).OnComplete(SetGameObjectNotActive);
        PlayTweeners("close");
    }

    private void PlayTweeners(string animationName)
    {
        // Restarts the tweens with the given id on each object, so the open and close sets play
        // together with the fade.
        foreach(var go in _goTweens)
        {
            DOTween.Restart(go, animationName);
        }
    }

    private float GetAlpha()
    {
        // The gradient stores alpha as a 0-255 byte while the tween works in 0-1, so 255 reads
        // back as 1 and 128 as about 0.5.
        return _gradientComponent.bottomColor.a / 255f;
    }

    private void UpdateAlpha(float a)
    {
        // For example a tween value of 0.5 rounds to 128 and goes to both gradient ends, while the
        // image takes 0.5 directly.
        var alpha = (byte)Mathf.RoundToInt(a * 255);
        _gradientComponent.bottomColor.a = alpha;
        _gradientComponent.topColor.a = alpha;
        var color = _imageComponent.color;
        color.a = a;
        _imageComponent.color = color;
    }

    private void ShowTextElement()
    {
        textElement.gameObject.SetActive(true);
        DOTween.Restart(_goText, "open");
    }

    private void SetGameObjectNotActive()
    {
        gameObject.SetActive(false);
    }
}
