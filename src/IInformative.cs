/// <summary>
/// Supplies an information id string.
/// </summary>
public interface IInformative
{
    string GetInformationID();
}
