/// <summary>
/// A popup prefab registered without being spawned, with the window that spawns it on demand.
/// </summary>
public class PopUpPair
{
    public UIBaseWindow windowPrefab;
    public UIBaseWindow parentWindow;
}
