/*
 * Shows the line event as a row of progress lines, each spanning the levels between two
 * consecutive checkpoints, with a reward chest per checkpoint and a character on the current line.
 * OpenWindow reads the level and checkpoints from the event part and steps the level back by one
 * when the parameters are marked changed. It then redraws everything at that earlier level. Once
 * the window is active, Animate moves the current line's marker up one level, raises the level and
 * refreshes the labels. If the part holds a pending reward, Animate flies its chest to the reward
 * panel and takes the reward; closing that panel makes the character jump from the current line.
 */
using System.Collections.Generic;
using CustomTween;
using UnityEngine;

public class UILineEventWindow : UISpecialEventWindow
{
    [SerializeField] private UILineProgress[] _progressLines;
    [SerializeField] private UILineReward[] _lineRewards;
    [SerializeField] private UILineEventReward _lineEventReward;
    [SerializeField] private float _animationDelay;
    [SerializeField] private float _moveDuration;
    [SerializeField] private UILineEventCharacter _character;
    [SerializeField] DOTweenHelper _doTweenHelper;
    [SerializeField] private GameObject _finalParticles;

    private LineEventPart _lineEventPart;
    private UISpecialEventParams _parameters;
    /// <summary>
    /// Level on display; one below the part's value while the change animation is still pending.
    /// </summary>
    private int _currentLevel;
    /// <summary>
    /// Index of the line whose span, from previous checkpoint inclusive to its checkpoint
    /// exclusive, contains _currentLevel.
    /// </summary>
    private int _currentLineIndex;
    /// <summary>
    /// Checkpoint levels, one per line; entry i is where line i ends and line i+1 begins, and it is
    /// also the data for reward i.
    /// </summary>
    private List<int> _values = new List<int>();

    public override void OpenWindow(SpecialEventItem specialEvent, UISpecialEventParams parameters = null)
    {
        // The base gets null; the parameters are kept here instead and drive the animation.
        base.OpenWindow(specialEvent, null);

        _lineEventReward.gameObject.SetActive(false);

        _parameters = parameters;
        _lineEventPart = _specialEvent.GetPart<LineEventPart>();
        _currentLevel = _lineEventPart.ProgressLevels;
        
        if (_parameters != null && _parameters.changed)
        {
            // Rewinds one level so Animate can show the step up to the part's actual value.
            _currentLevel--;
        }

        _values.Clear();
        _values.AddRange(_lineEventPart.GetProgressCheckPoints());

        UpdateAll();

        // With no opening animation there is no state change to wait for, so the animation is
        // scheduled now; otherwise OnWindowStateChanged starts it when the window becomes Active.
        if (windowAnimation == null)
        {
            AnimateWithDelay();
        }
    }

    public override void OnWindowStateChanged()
    {
        if (windowAnimation != null && CurrentState == UIWindowState.Active)
        {
            AnimateWithDelay();
        }
    }

    public void CloseReward()
    {
        _lineEventReward.gameObject.SetActive(false);
        // The character leaves the line whose reward was just shown.
        _character.Jump(_progressLines[_currentLineIndex]);
    }

    public void OnRewardClick(int index)
    {
        var dialog = ManagerLocator.Get<IDialogManager>();
        // The index selects both the part's reward data and the tooltip anchor of the matching
        // reward element.
        dialog.Open<BaseDialog>("DetailRewardDialog", null, _lineEventPart.GetRewardData(index), _lineRewards[index].GetTooltipPoint());
    }

    public void PlayFinalParticles()
    {
        if (_finalParticles)
        {
            _finalParticles.SetActive(true);
        }
    }

    public void StopFinalParticles()
    {
        if (_finalParticles)
        {
            _finalParticles.SetActive(false);
        }
    }

    private void UpdateAll()
    {
        UpdateProgressLines();
        UpdateProgressLabels();
        UpdateLineRewards();
        UpdateCharacter();
        StopFinalParticles();
    }

    private void UpdateProgressLines()
    {
        for (int i = 0; i < _progressLines.Length; i++)
        {
            var line = _progressLines[i];
            var previousValue = i <= 0 ? 0 : _values[i - 1];
            var currentValue = _values[i];

            line.SetPosition(Mathf.InverseLerp(previousValue, currentValue, _currentLevel));

            // At or beyond the last checkpoint no span matches, and _currentLineIndex keeps its
            // earlier value.
            if (_currentLevel >= previousValue && _currentLevel < currentValue)
            {
                _currentLineIndex = i;
            }
        }
    }

    private void UpdateProgressLabels()
    {
        for (int i = 0; i < _progressLines.Length; i++)
        {
            var line = _progressLines[i];
            var previousValue = i <= 0 ? 0 : _values[i - 1];
            var currentValue = _values[i];

            // Only the line containing the level shows its number; every other line hides its
            // label.
            if (_currentLevel >= previousValue && _currentLevel < currentValue)
            {
                line.UpdateCurrentLevelLabel(_currentLevel);
            }
            else
            {
                line.HideCurrentLevelLabel();
            }
        }
    }

    private void UpdateLineRewards()
    {
        for (int i = 0; i < _lineRewards.Length; i++)
        {
            _lineRewards[i].ResetTransform();
            // A chest is visible only until its checkpoint is reached: checkpoint 5 shows at level
            // 4 and hides at level 5.
            _lineRewards[i].gameObject.SetActive(_currentLevel < _values[i]);
            _lineRewards[i].SetData(_values[i]);
        }
    }

    private void UpdateCharacter()
    {
        _character.AttachToPlatform(_progressLines[_currentLineIndex]);
    }

    private void AnimateWithDelay()
    {
        // Animates only when the window was opened with parameters marked changed.
        if (_parameters == null || !_parameters.changed)
        {
            return;
        }

        InvokeHelper.Invoke(Animate, _animationDelay);
    }

    private void Animate()
    {
        // Checked again when the delayed call runs, because OpenWindow may have replaced the
        // parameters during the delay.
        if (_parameters == null || !_parameters.changed)
        {
            return;
        }

        var from = _currentLineIndex <= 0 ? 0 : _values[_currentLineIndex - 1];
        var to = _values[_currentLineIndex];

        var line = _progressLines[_currentLineIndex];

        // Example: in span 5 to 10 at level 7 the marker moves from 0.4 to 0.6 over _moveDuration.
        line.AnimatePosition(
            Mathf.InverseLerp(from, to, _currentLevel),
            Mathf.InverseLerp(from, to, _currentLevel + 1),
            _moveDuration
            );

        // Delayed by _moveDuration so it runs once the marker has finished moving.
        InvokeHelper.Invoke(() => {
            // The level now matches the part's value again.
            _currentLevel++;
            UpdateProgressLabels();

            var pendingReward = _lineEventPart.GetPendingReward();

            if (pendingReward != null)
            {
                // _currentLineIndex is not recomputed here, so this is still the chest of the line
                // just animated.
                var lineReward = _lineRewards[_currentLineIndex];
                var rewardTransform =  lineReward.transform;
                // Reparented under the panel's chest root, then tweened from its current spot to
                // that root.
                rewardTransform.parent = _lineEventReward.ChestRoot;
                _doTweenHelper.Play(rewardTransform, rewardTransform.position, _lineEventReward.ChestRoot.position, "MoveChest");
                lineReward.PlayParticles();
                _lineEventReward.gameObject.SetActive(true);
                _lineEventReward.Reward.SetData(pendingReward.rewardsList);
                // CloseReward is the callback; it hides the panel and makes the character jump.
                _lineEventReward.PlayRewardAnimationWithDelay(CloseReward);
                // Taken only after its rewards list has been handed to the panel.
                _lineEventPart.TakePendingReward();
                UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").UpdateElements();
                BringToTheForeground();
            }
        }, _moveDuration);
    }
}
