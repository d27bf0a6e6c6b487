/*
 * Slides a quest notification, showing the quest's icon and localized title, in from a hidden
 * position at the top-right or top-left corner. It holds the notification for the requested
 * duration, slides it back out and deactivates the object. Each step starts the next one: the show
 * tween's completion starts a wait coroutine, the coroutine starts the hide tween, and the hide
 * tween's completion deactivates the GameObject. The right-side variant also tells the GameUI
 * window's notification panel to animate, passing false on show and true on hide. _tweener always
 * holds the most recent tween, which IsTweenerPlaying reports on.
 */
using Assets.Scripts.Quests;
using DG.Tweening;
using DG.Tweening.Core;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIQuestNotification : MonoBehaviour
{
    public Image questIconImage;
    public TMP_Text textElement;

    /// <summary>
    /// These are anchoredPosition offsets relative to the corner anchor that the show methods set,
    /// top-right for the right pair and top-left for the left pair.
    /// </summary>
    public Vector2 rightActivePosition;
    public Vector2 rightHiddenPosition;
    public Vector2 leftActivePosition;
    public Vector2 leftHiddenPosition;

    public RectTransform elementRectTransform;

    /// <summary>
    /// Used for each slide in or out; the hold time comes separately from ShowNotification.
    /// </summary>
    public float animDuration;

    private Tweener _tweener;
    private float _duration;

    public void ShowNotification(Quest quest, float duration, bool right)
    {
        gameObject.SetActive(true);

        Sprite spr = ResourceManager.GetLocationAsset<Sprite>("UI/QuestIcons", quest.GetQuestIconName(), "png");
        questIconImage.sprite = spr;
        // The title key is built as "<quest Id>.Title" in the Quests table, so an Id of q1 looks
        // up "q1.Title".
        textElement.text = Language.Get(string.Format("{0}.Title", quest.Id), "Quests");
        _duration = duration;

        if (right)
            ShowNotificationRight();
        else
            ShowNotificationLeft();
    }

    public bool IsTweenerPlaying()
    {
        return _tweener != null && _tweener.IsPlaying();
    }

    private void ShowNotificationRight()
    {
        // Vector2.one pins both anchors to the parent's top-right corner, so the hidden and active
        // positions are measured from there.
        elementRectTransform.anchorMin = Vector2.one;
        elementRectTransform.anchorMax = Vector2.one;
        elementRectTransform.anchoredPosition = rightHiddenPosition;

        _tweener = DOTween.To(() => elementRectTransform.anchoredPosition, 
            v2 => elementRectTransform.anchoredPosition = v2, 
            rightActivePosition,
            animDuration);

        // The hold timer starts only after the slide-in finishes, so the notification stays fully
        // visible for the whole _duration.
        _tweener.OnComplete(() => StartCoroutine(HideNotificationRightCoroutine()));

        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").notificationsPanel.PlayElementAnimation(false);
    }

    private void ShowNotificationLeft()
    {
        // Vector2.up, which is (0,1), anchors the element to the parent's top-left corner.
        elementRectTransform.anchorMin = Vector2.up;
        elementRectTransform.anchorMax = Vector2.up;
        elementRectTransform.anchoredPosition = leftHiddenPosition;

        _tweener = DOTween.To(() => elementRectTransform.anchoredPosition,
            v2 => elementRectTransform.anchoredPosition = v2,
            leftActivePosition,
            animDuration);

        _tweener.OnComplete(() => StartCoroutine(HideNotificationLeftCoroutine()));
    }

    private IEnumerator HideNotificationRightCoroutine()
    {
        yield return new WaitForSeconds(_duration);

        HideNotificationRight();
    }

    private IEnumerator HideNotificationLeftCoroutine()
    {
        yield return new WaitForSeconds(_duration);
        HideNotificationLeft();
    }

    private void HideNotificationRight()
    {
        _tweener = DOTween.To(() => elementRectTransform.anchoredPosition,
            v2 => elementRectTransform.anchoredPosition = v2,
            rightHiddenPosition,
            animDuration);

        _tweener.OnComplete(SetGameObjectNotActive);

        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").notificationsPanel.PlayElementAnimation(true);
    }

    private void HideNotificationLeft()
    {
        _tweener = DOTween.To(() => elementRectTransform.anchoredPosition,
            v2 => elementRectTransform.anchoredPosition = v2,
            leftHiddenPosition,
            animDuration);

        _tweener.OnComplete(SetGameObjectNotActive);
    }

    private void SetGameObjectNotActive()
    {
        gameObject.SetActive(false);
    }
}
