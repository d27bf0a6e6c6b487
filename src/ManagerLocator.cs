/// <summary>
/// Game-wide managers by the type they are registered as (the bootstrapper registers IDialogManager).
/// </summary>
public static class ManagerLocator
{
    private static readonly Locator _locator = new Locator();

    public static void Register<T>(T manager)
    {
        _locator.Register(manager);
    }

    public static T Get<T>()
    {
        return _locator.Resolve<T>();
    }
}
