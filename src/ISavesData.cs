/// <summary>
/// Save data hooks UpdateData and ApplyData.
/// </summary>
public interface ISavesData
{
    void UpdateData();
    void ApplyData();
}
