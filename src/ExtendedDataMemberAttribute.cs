/*
 * Attribute that tags a member with a short serialized name. Optionally it also holds a type to
 * write the member as, serialization options and a separate type to use on deserialization.
 */
using System;

public class ExtendedDataMemberAttribute : Attribute
{
	public readonly string name;
	public readonly Type type;
	public readonly Type overrideDeserializeType;
	public readonly DataMemberSerializationOptions options;

	public ExtendedDataMemberAttribute(
		string pName,
		Type pType = null,
		DataMemberSerializationOptions pOptions = DataMemberSerializationOptions.Default,
		Type pOverrideDeserializeType = null)
	{
		name = pName;
		type = pType;
		options = pOptions;
		overrideDeserializeType = pOverrideDeserializeType;
	}
}
