/*
 * Subclass of BaseClass tagged with id 2, adding string2 saved under key s2.
 */
using GameDevWare.Serialization;

[ClassIdentificator(2)]
[TypeSerializer(typeof(SubClassSerializer<Class2>))]
public class Class2 : BaseClass
{
    [ExtendedDataMember("s2", null, DataMemberSerializationOptions.WriteRequired)]
    public string string2;
}
