/// <summary>
/// Special event window subclass that adds no members, so it behaves exactly like its base window.
/// </summary>
public class UILabradorEventBackground : UISpecialEventWindow
{
}
