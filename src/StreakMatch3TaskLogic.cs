/*
 * Match-3 level logic for a streak event part. ProgressLevels goes up by one each time level
 * rewards are sent, and when it is above zero the streak reward is granted as extra boosters are
 * set. When the player tries to leave a level with a streak, a dialog offers to reset it. Each
 * hook acts only while the StreakEventPart cached in OnInit is active, and serialized fields name
 * the three dialogs.
 */
using System;
using System.Collections;
using Assets.Scripts.Core;
using Assets.Scripts.Cutscene;
using Match3Engine;
using UnityEngine;

[NodeGroup("Streak")]
public class StreakMatch3TaskLogic : Match3TaskLogicEventPart
{
    [SerializeField]
    private string _match3StreakWindowName;
    [SerializeField]
    private string _match3CongratulationsWindowName;
    [SerializeField]
    private string _match3StreakPointWindowName;

    protected StreakEventPart _streakEventPart;
    [SerializeField]
    private float _delayBeforeClose = 1f;
    public override void OnInit()
    {
        _streakEventPart = EventItem.GetPart<StreakEventPart>();
    }

    public override void StartLevel()
    {
        base.StartLevel();

        if (_streakEventPart == null)
            return;

        if (!_streakEventPart.IsActive())
            return;

        SessionAssistant.logic.AnalyticsCollector.SetStreakStep(_streakEventPart.GetStreakStep());

    }

    public override IEnumerator SetExtraBoosters()
    {
        if (!_streakEventPart.IsActive())
            yield break;

        base.SetExtraBoosters();

        if (_streakEventPart.ProgressLevels > 0)
        {
            ManagerLocator.Get<IDialogManager>().Open<BaseDialogEventDialog>(
                dialogName:_match3StreakWindowName,
                prms:new object[]{EventItem});
            var dialog = ManagerLocator.Get<IDialogManager>().GetDialogByName<BaseDialogEventDialog>(_match3StreakWindowName);
            // The coroutine waits until the streak dialog reports it is open, then grants the
            // rewards.
            yield return new WaitWhile(()=>dialog.IsOpened == false);
            var rl = _streakEventPart.GetRewardList();
            rl.ReceiveAllRewards(RewardSourceType.Default);

            if (MonoSingleton<AnalyticsController>.HasInstance)
            {
                // GetSourceId serves as a format string that takes a 1-based pack number, so pack
                // index 0 fills {0} with 1.
                var source = string.Format(_streakEventPart.GetSourceId(), _streakEventPart.GetPackIndex() + 1);
                MonoSingleton<AnalyticsController>.Instance.TrackReward(rl, source, "events");
            }

            // The dialog closes after _delayBeforeClose, which is 1 by default, and the coroutine
            // does not wait for that.
            InvokeHelper.Invoke(dialog.Close, _delayBeforeClose);
        }
    }

    public override void OnSendRewardsBeforeConvert()
    {
        if (!_streakEventPart.IsActive())
            return;

        base.OnSendRewardsBeforeConvert();

        // Each time level rewards are sent, the streak grows by one. The congratulations dialog is
        // queued rather than opened at once, and the saved event data is flagged as ever won.
        _streakEventPart.ProgressLevels++;

        ManagerLocator.Get<IDialogManager>().OpenInQueue<BaseDialogEventDialog>(
            dialogName:_match3CongratulationsWindowName,
            prms:new object[]{EventItem});

        var storage = MonoSingleton<StorageController>.Instance.SavesData;
        var questData = storage.SpecialEvents.GetOrCreateById(EventItem.id);
        questData.SetPartFlags(PartsFlags.EverWon, true);
    }

    public override void TryExitFromLevel(Action tryAgainCallback, Action exitToMainScene)
    {
        // With no streak to lose, exiting retries at once and shows no dialog.
        if (!_streakEventPart.IsActive() || _streakEventPart.ProgressLevels == 0)
        {
            EventHelper.SafeCall(tryAgainCallback);
            return;
        }

        ManagerLocator.Get<IDialogManager>().Open<BaseDialogEventDialog>(
            dialogName:_match3StreakPointWindowName,
            callback: x =>
            {
                // Only an Accepted result with a callback drops the streak to 0 and retries; any
                // other result leaves ProgressLevels unchanged.
                if (x.CallbackType == PopupCallbackType.Accepted && tryAgainCallback != null)
                {
                    _streakEventPart.ProgressLevels = 0;
                    EventHelper.SafeCall(tryAgainCallback);
                }
            },
            prms: new object[]{EventItem});
    }
}
