/*
 * Queues the popup dialog of a named special event and passes this action as its parameter. It
 * runs on start, which then finishes immediately, and on forced finish. An empty name does
 * nothing. A missing or unavailable event logs an error instead.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Actions;

public class ShowEventPopupAction : ScActionBase
{
    [SerializeField]
    private string _specialEventName;

    private UIGameFUEWindow _fueWindow;

    public override void Start()
    {
        base.Start();
        ShowEventWindow();
        Finish();
    }

    public override void ForceFinish()
    {
        base.ForceFinish();

        ShowEventWindow();
    }

    public void ShowEventWindow()
    {
        if (!string.IsNullOrEmpty(_specialEventName))
        {
            SpecialEventItem specialItemById = MonoSingleton<GameController>.Instance.SpecialEvents.GetSpecialItemById(_specialEventName);
            if (specialItemById == null || !specialItemById.IsAvailable())
            {
                Debug.LogErrorFormat("special event with name {0} is absent or not available", _specialEventName);

                return;
            }
            // The dialog name is the event's popupName.
            string dialogName = specialItemById.GetDialogName();
            // Queued, so the popup waits behind other open or queued dialogs.
            ManagerLocator.Get<IDialogManager>().OpenInQueue<BaseDialog>(dialogName, null, this);
        }
    }
}
