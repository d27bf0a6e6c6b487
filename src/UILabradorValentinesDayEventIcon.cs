/// <summary>
/// Special event icon subclass that adds nothing and relies entirely on the base icon.
/// </summary>
public class UILabradorValentinesDayEventIcon : UISpecialEventIcon
{
}
