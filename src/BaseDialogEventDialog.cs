/*
 * Shows a special event. OnOpen unpacks an event item and optional UISpecialEventParams from the
 * open arguments. OpenWindow stores the event, initializes a UIEventWindow on the same object, and
 * starts a once-per-second countdown when the event is timed. The countdown stops itself at zero
 * or when the dialog closes. The play button closes the dialog and then hands control to an event
 * part that implements IPopupActionHanlder.
 */
using UnityEngine;
using TMPro;

public class UISpecialEventParams
{
    public string invokerKey;
    public bool changed = false;
}

public class BaseDialogEventDialog : BaseDialog
{
    protected SpecialEventItem _specialEvent;

    [SerializeField]
    private UIUpdater _timerUpdater;

    [SerializeField]
    private TMP_Text _timerText;

    public UIAssetReferences assetReferences;

    protected override void OnOpen(params object[] param)
    {
        SpecialEventItem specialEvent = null;
        UISpecialEventParams parameters = null;
        // Arguments are positional: index 0 is the event and index 1 the params. Missing or null
        // entries leave the locals null, and an entry of the wrong type makes the cast throw.
        if (param.Length >= 1 && param[0] != null)
        {
            specialEvent = (SpecialEventItem)param[0];
        }
        if (param.Length >= 2 && param[1] != null)
        {
            parameters = (UISpecialEventParams)param[1];
        }

        // With no event nothing is initialized, but asset loading below still runs.
        if (specialEvent != null && parameters != null)
        {
            OpenWindow(specialEvent, parameters);
        }
        else if (specialEvent != null)
        {
            OpenWindow(specialEvent);
        }

        if (assetReferences != null) assetReferences.LoadAssets(); 
    }

    public virtual void OpenWindow(SpecialEventItem specialEvent, UISpecialEventParams parameters = null)
    {
        _specialEvent = specialEvent;

        // The event popup the dialog holds shows the same event.
        var popup = GetComponent<UIEventWindow>();
        if (popup != null)
            popup.Init(specialEvent);

        if (_timerUpdater != null)
            UpdateTimer();
    }

    public override void Close()
    {
        base.Close();
        if (_timerUpdater != null)
            _timerUpdater.StopUpdater();
    }

    public void OnPlayButtonClick()
    {
        Close();
        // Close runs before the handler acts. When no part matches, the as cast yields null and
        // nothing more happens.
        var handler = _specialEvent.GetPart<EventPart>(x => x is IPopupActionHanlder) as IPopupActionHanlder;
        if (handler != null) handler.OnPopupAction();
    }

    private void UpdateTimer()
    {
        var isTimedEvent = _specialEvent.IsTimedEvent();
        _timerUpdater.gameObject.SetActive(isTimedEvent);
        if (isTimedEvent)
        {
            // The end time is captured once, so each tick compares against the same value.
            int endTime = _specialEvent.EndDate;
            _timerUpdater.StartUpdater(() => UpdateTime(endTime));
        }
    }

    private void UpdateTime(int endTournamentTime)
    {
        // Seconds left. For example, an end time of 1000 and a server time of 940 gives 60. At 0
        // or below, the text is written one last time and the updater stops.
        var currentTime = endTournamentTime - GameServer.Instance.GetServerTime().value;
        _timerText.text = TextUtils.SecondsToText(currentTime);

        if (currentTime < 1)
            _timerUpdater.StopUpdater();
    }
}
