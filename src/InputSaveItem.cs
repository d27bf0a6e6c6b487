/*
 * One stored input pair: the key in id and its text in value.
 */
using GameDevWare.Serialization;

[TypeSerializer(typeof(ExtendedSaveItemSerializer<InputSaveItem>))]
public class InputSaveItem
{
    [ExtendedDataMember("i")]
    public string id;

    [ExtendedDataMember("v")]
    public string value;
}
