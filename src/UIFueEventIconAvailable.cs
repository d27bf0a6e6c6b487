
/// <summary>
/// Spotlights the special event icon for the event named in its EventFueParams. A hidden icon skips
/// straight to stage 1, and a missing icon leaves stage 0 without tracking.
/// </summary>
public class UIFueEventIconAvailable : UIRichFUEObject
{
    public override void SwitchStage(int stageIndex)
    {
        base.SwitchStage(stageIndex);

        switch (stageIndex)
        {
            case 0:
                OnSwitchStage0();
                break;
        }
    }

    private void OnSwitchStage0()
    {
        EventFueParams gameFUEParams = _fueWindow.FUEParams as EventFueParams;
        UIGameWindow gameWindow = UIMainController.Instance.GetWindow<UIGameWindow>(UINames.GameUI);
        UISpecialEventIcon icon = gameWindow.specialEventPlacements.GetIcon(gameFUEParams.EventItem.id);
        if (icon != null)
        {
            if (!icon.gameObject.activeSelf)
            {
                // Returning right after the switch keeps stage 0 from setting a tracker for an
                // icon that is not shown.
                SwitchStage(1);
                return;
            }

            SetUpdateAction((() => {
                GetcurrentStage().circleMask.position = icon.transform.position;
            }));
        }
    }
}
