/*
 * After loading ProgressData, sets LastUpdateTime to the stored SaveTime so both start out equal.
 */
using GameDevWare.Serialization;

public class ProgressBlockSerializer : ExtendedSaveItemSerializer<ProgressData>
{
    public override object Deserialize(IJsonReader reader)
    {
        ProgressData data = base.Deserialize(reader) as ProgressData;
        if (data != null)
            data.LastUpdateTime = data.SaveTime;

        return data;
    }
}
