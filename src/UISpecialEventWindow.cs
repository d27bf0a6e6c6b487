/// <summary>
/// A window showing one special event. Its state reads Active once fully open.
/// </summary>
public class UISpecialEventWindow : UIPopupWindow
{
    protected SpecialEventItem _specialEvent;

    public new UIWindowState CurrentState
    {
        get { return base.CurrentState == WindowState.Open ? UIWindowState.Active : UIWindowState.Showed; }
    }

    public virtual void OpenWindow(SpecialEventItem specialEvent, UISpecialEventParams parameters = null)
    {
        _specialEvent = specialEvent;
        OpenWindow();
    }
}
