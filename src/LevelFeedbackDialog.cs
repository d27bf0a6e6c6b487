/*
 * Star-rating dialog for a level. Opening resets the rating, disables submit and shrinks every
 * star to zero scale. The first star click stores the rating and animates the stars up to it. Once
 * the animation ends it submits, which closes the dialog and reports level and rating to analytics
 * when that controller exists. _prevValue records how many stars are shown, so each animation
 * plays only the difference.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LevelFeedbackDialog : BaseDialog
{
    [SerializeField]
    private GameObject[] _rateStars = null;

    [SerializeField]
    private float _animDelay = 0;

    [SerializeField]
    private Button _submitButton = null;

    /// <summary>
    /// _level comes from the first open parameter; _value is the chosen rating, with 0 meaning none
    /// yet.
    /// </summary>
    private int _level = 0;
    private int _value = 0;
    /// <summary>
    /// Number of stars currently shown: star i (zero-based) counts as shown while i &lt;
    /// _prevValue.
    /// </summary>
    private int _prevValue = 0;

    protected override void OnOpen(params object[] param)
    {
        // State is reset only for a non-null first parameter, which must be an int; otherwise the
        // previous level and rating stay.
        if (param[0] != null)
        {
            _level = (int)param[0];

            _value = 0;

            _submitButton.interactable = false;

            _prevValue = 0;

            for (int i = 0; i < _rateStars.Length; i++)
            {
                _rateStars[i].transform.localScale = Vector3.zero;
            }
        }
    }

    public void OnSubmitButtonClick()
    {
        // With no rating chosen, nothing is closed or reported.
        if (_value == 0)
        {
            return;
        }

        Close();

        if (MonoSingleton<AnalyticsController>.HasInstance)
        {
            MonoSingleton<AnalyticsController>.Instance.TrackLevelFeedback(_level, _value);
        }
    }

    public void OnStarClick(int value)
    {
        // Only the first click counts; later clicks are ignored until a reopen sets _value back to
        // 0.
        if (_value > 0)
        {
            return;
        }

        _value = value;
        _submitButton.interactable = true;

        // Submission is not immediate: it happens once the star animation has finished.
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
    /// Plays the "show" tween upward from _prevValue to value-1, or the "hide" tween downward from
    /// _prevValue-1 to value, waiting _animDelay between stars. For example, going from 0 to 3
    /// shows stars 0, 1 and 2; going from 3 to 1 then hides stars 2 and 1.
    /// </summary>
    private IEnumerator StarCoroutine(int value)
    {
        if (value > _prevValue)
        {
            for (int i = _prevValue; i < value; i++)
            {
                DOTween.Restart(_rateStars[i], "show");

                yield return new WaitForSeconds(_animDelay);
            }
        }
        else if (value < _prevValue)
        {
            for (int i = _prevValue - 1; i >= value; i--)
            {
                DOTween.Restart(_rateStars[i], "hide");

                yield return new WaitForSeconds(_animDelay);
            }
        }

        _prevValue = value;
    }
}
