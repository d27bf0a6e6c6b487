/*
 * Window for an event that rewards completing a set number of levels. On open it fills a
 * pluralized description and a progress label from the event's RewardForNLevelsPart; its button
 * closes the window and then lets that part react.
 */
using TMPro;
using UnityEngine;

public class UINLevelsCompletedWindow : UISpecialEventWindow
{
    [SerializeField] private TMP_Text _descriptionTextElement;
    [SerializeField] private TMP_Text _statusTextElement;
    [SerializeField] private string _descriptionTextKey;

    public override void OpenWindow(SpecialEventItem specialEvent, UISpecialEventParams parameters = null)
    {
        base.OpenWindow(specialEvent, null);

        var rewardForNLevelsPart = specialEvent.GetPart<RewardForNLevelsPart>();

        if (rewardForNLevelsPart != null)
        {
            // The plural form follows levelCount, using the "Common" table.
            _descriptionTextElement.text = LocalizationUtils.GetPluralizedFormat(_descriptionTextKey, "Common", rewardForNLevelsPart.levelCount);
            // Example: progress 3 with levelCount 10 shows "3/10".
            _statusTextElement.text = string.Format("{0}/{1}", rewardForNLevelsPart.Progress, rewardForNLevelsPart.levelCount);
        }
    }

    public void OnButtonClick()
    {
        CloseWindow();

        var rewardForNLevelsPart = _specialEvent.GetPart<RewardForNLevelsPart>();

        // The window closes even when the event has no such part.
        if (rewardForNLevelsPart != null)
        {
            rewardForNLevelsPart.OnPopupAction();
        }
    }
}
