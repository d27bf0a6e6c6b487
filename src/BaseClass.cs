/*
 * Polymorphic save root: SubClassSerializer writes Class1 or Class2 values as an id-tagged pair.
 */
using GameDevWare.Serialization;

[SubClass(typeof(Class1))]
[SubClass(typeof(Class2))]
[TypeSerializer(typeof(SubClassSerializer<BaseClass>))]
public class BaseClass
{
    [ExtendedDataMember("p1", null, DataMemberSerializationOptions.WriteRequired)] public int param1;
}
