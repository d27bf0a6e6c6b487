/// <summary>
/// Empty subclass that applies the shared save-item serializer, unchanged, to ABSavesData.
/// </summary>
public class ABSavesDataSerializer : ExtendedSaveItemSerializer<ABSavesData>
{
}
