/*
 * Shows one special event icon. Its visibility, text and new-state come from an IconPart, and
 * timed events get a countdown text. The event's update notification re-runs the timer logic, and
 * turning the timer off refreshes the element, which can hide the icon.
 */
using System;
using Assets.Scripts.CandyStore;
using Assets.Scripts.Core;
using Match3Engine;
using TMPro;
using TypedUnityEvents;
using UnityEngine;

public class UISpecialEventIcon : MonoBehaviour {
  [SerializeField] private TMP_Text _textElement;
  public UIUpdater timerUpdater;
  public TMP_Text timerTextElement;
  protected IconPart _iconPart;
  [SerializeField] private BoolUnityEvent _onIconNew;

  /// <summary>
  /// The element is refreshed before subscribing, and OnUpdateEvent then runs once by hand so the
  /// timer state is right at once. Init runs again on each placement update and replaces the
  /// earlier handler.
  /// </summary>
  public virtual void Init(IconPart iconPart) {
    if (_iconPart != null) {
      _iconPart.EventItem.OnUpdateEvent -= OnUpdateEvent;
    }
    _iconPart = iconPart;
    UpdateElement();
    _iconPart.EventItem.OnUpdateEvent += OnUpdateEvent;
    OnUpdateEvent();
  }

  public virtual void UpdateElement() {
    gameObject.SetActive(_iconPart.IsIconVisible());
    if (_textElement != null) {
      _textElement.text = _iconPart.GetIconLocalizedText();
    }
    if (_onIconNew != null) { 
      _onIconNew.Invoke(_iconPart.IsIconNew());
    }
  }

  protected virtual void OnUpdateEvent() {
    if (_iconPart.EventItem.IsTimedEvent()) {
      UpdateTimerElemets();
    } else {
      OffTimer();
    }
  }

  protected virtual void UpdateTimerElemets() {
    // Without both timer references nothing changes here, not even an element refresh.
    if (timerTextElement == null || timerUpdater == null) {
      return;
    }
    if (!_iconPart.EventItem.IsEventEnd()) {
      StartTimer();
    } else {
      OffTimer();
    }
  }

  protected void StartTimer() {
    timerTextElement.gameObject.SetActive(true);
    timerUpdater.StartUpdater(UpdateTimerText, 1);
  }

  protected virtual void OffTimer() {
    if (timerTextElement != null && timerUpdater != null) {
      timerUpdater.StopUpdater();
      timerTextElement.gameObject.SetActive(false);
    }
    UpdateElement();
  }

  /// <summary>
  /// Uses the largest nonzero unit: 90061 seconds is 1 day and 1 hour, shown with the days format
  /// as (1, 1); 3725 uses the hours format with (1, 2); 125 uses the minutes format with (2, 5).
  /// </summary>
  protected virtual void UpdateTimerText() {
    int seconds = GetSecondsLeft();
    // Zero still shows the minutes format as (0, 0); only a negative count turns the timer off.
    if (seconds >= 0) {
      var tms = new TimeSpan(0, 0, seconds);
      int days = tms.Days;
      int hours = tms.Hours;
      if (days != 0) {
        string str = Language.Get("TimerFormat.Days", "Common");
        timerTextElement.text = string.Format(str, days, hours);
      }
      else if (hours != 0) {
        string str = Language.Get("TimerFormat.Hours", "Common");
        timerTextElement.text = string.Format(str, hours, tms.Minutes);
      }
      else {
        string str = Language.Get("TimerFormat.Minutes", "Common");
        timerTextElement.text = string.Format(str, tms.Minutes, tms.Seconds);
      }
    } else {
      OffTimer();
    }
  }

  /// <summary>
  /// Overridable source of the remaining seconds, read on each timer text update.
  /// </summary>
  protected virtual int GetSecondsLeft() {
    return _iconPart.EventItem.GetSecondsLeft();
  }

  public void OnButtonClick() {
    _iconPart.OnIconClick();
    // Refreshes after the click so the icon shows any state change the part makes.
    UpdateElement();
  }
}
