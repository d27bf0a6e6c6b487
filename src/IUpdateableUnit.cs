/// <summary>
/// Unit exposing a parameterless Update call.
/// </summary>
public interface IUpdateableUnit
{
    void Update();
}
