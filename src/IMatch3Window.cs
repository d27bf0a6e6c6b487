/// <summary>
/// Initializes a match-3 window's UI for a WindowType.
/// </summary>
public interface IMatch3Window
{
	void InitUI(WindowType type);
}
