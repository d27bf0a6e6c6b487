/// <summary>
/// An event popup that sets itself up for its event when initialised.
/// </summary>
public class UISpecialEventPopup : UIEventWindow
{
    public override void Init(SpecialEventItem item)
    {
        base.Init(item);
        OnInit(item);
    }

    protected virtual void OnInit(SpecialEventItem specialEvent)
    {
    }
}
