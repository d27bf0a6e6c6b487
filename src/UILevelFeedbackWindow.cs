/*
 * Asks for a star rating of a level. SetData resets the rating and hides every star. The first
 * star click records the rating and animates the stars up to that count. The click then submits by
 * itself, which closes the window and reports the level and the rating to analytics when an
 * analytics instance exists.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[Obsolete]
public class UILevelFeedbackWindow : UIBaseWindow
{
    [SerializeField] private GameObject[] _rateStars;
    [SerializeField] private float _animDelay;
    [SerializeField] private Button _submitButton;

    private int _level;
    private int _value;
    /// <summary>
    /// The number of stars currently shown, which StarCoroutine animates from.
    /// </summary>
    private int _prevValue;

    public void SetData(int level)
    {
        _level = level;
        _value = 0;
        _submitButton.interactable = false;
        _prevValue = 0;
        for (var i = 0; i < _rateStars.Length; i++)
        {
            _rateStars[i].transform.localScale = Vector3.zero;
        }
    }

    public void OnSubmitButtonClick()
    {
        // Submitting is ignored until a star has been chosen.
        if (_value == 0)
            return;
        CloseWindow();

        if (MonoSingleton<AnalyticsController>.HasInstance)
        {
            MonoSingleton<AnalyticsController>.Instance.TrackLevelFeedback(_level, _value);
        }
    }

    public void OnStarClick(int value)
    {
        // Only the first click counts; later clicks return until SetData resets the value to 0.
        if (_value > 0)
            return;
        _value = value;
        _submitButton.interactable = true;
        StartCoroutine(CloseStarAnimationCoroutine(value));
    }

    private IEnumerator OpenStarAnimationCoroutine()
    {
        yield return StartCoroutine(StarCoroutine(5));
        StartCoroutine(StarCoroutine(0));
    }

    private IEnumerator CloseStarAnimationCoroutine(int value)
    {
        yield return StartCoroutine(StarCoroutine(value));
        OnSubmitButtonClick();
    }

    /// <summary>
    /// Example: going from _prevValue 0 to 3 restarts "show" on stars 0, 1 and 2, one per
    /// _animDelay. Going from 3 to 1 restarts "hide" on stars 2 and then 1.
    /// </summary>
    private IEnumerator StarCoroutine(int value)
    {
        if (value > _prevValue)
        {
            for (var i = _prevValue; i < value; i++)
            {
                DOTween.Restart(_rateStars[i], "show");
                yield return new WaitForSeconds(_animDelay);
            }
        }
        else if (value < _prevValue)
        {
            for (var i = _prevValue - 1; i >= value; i--)
            {
                DOTween.Restart(_rateStars[i], "hide");
                yield return new WaitForSeconds(_animDelay);
            }
        }

        _prevValue = value;
    }
}
