/// <summary>
/// Special event popup subclass with no members of its own; all behavior comes from the base popup.
/// </summary>
public class UILabradorEventPopUp : UISpecialEventPopup
{
}
