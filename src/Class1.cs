/*
 * Subclass of BaseClass tagged with id 1, adding string1 saved under key s1.
 */
using GameDevWare.Serialization;

[ClassIdentificator(1)]
[TypeSerializer(typeof(SubClassSerializer<Class1>))]
public class Class1 : BaseClass
{
    [ExtendedDataMember("s1", null, DataMemberSerializationOptions.WriteRequired)]
    public string string1;
}
