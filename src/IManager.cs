/// <summary>
/// A manager that ManagerLocator hands out, as the dialog manager.
/// </summary>
public interface IManager
{
}
