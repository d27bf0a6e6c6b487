/*
 * Generic JSON serializer for a class hierarchy. It writes a value as a two-element array of its
 * class id and its object, and reads it back by using the id to find the subclass and that type's
 * serializer. The constructor reads the type's own ClassIdentificator and builds an id-to-type map
 * from its SubClass attributes.
 */
using System;
using System.Collections.Generic;
using GameDevWare.Serialization;
using UnityEngine;

public class SubClassSerializer<__ClassType> : ExtendedSaveItemSerializer<__ClassType> where __ClassType: new()
{
    int _classIdentificator = 0;
    /// <summary>
    /// Maps each listed subclass id to its type; a subclass without an id is left out.
    /// </summary>
    Dictionary<int, Type> _subClasses = new Dictionary<int, Type>();

    public SubClassSerializer() : base()
    {
        object[] identificatorAttributes = typeof(__ClassType).GetCustomAttributes(typeof(ClassIdentificatorAttribute), false);
        if(identificatorAttributes.Length > 0)
        {
            _classIdentificator = (identificatorAttributes[0] as ClassIdentificatorAttribute).id;
        }

        FillSubClassesList();
    }

    public override Type SerializedType { get { return typeof(__ClassType); } }

    public override object Deserialize(IJsonReader reader)
    {
        if (reader.Token == JsonToken.Null)
            return null;

        // A bare object is read as this type. The pair's inner object is read this way too when
        // the subclass serializer is another SubClassSerializer.
        if (reader.Token == JsonToken.StartObject)
            return base.Deserialize(reader);

        if (reader.Token != JsonToken.StartArray)
            throw JsonSerializationException.UnexpectedToken(reader, JsonToken.StartArray);

        var pareExists = reader.NextToken();
        if (pareExists && reader.Token != JsonToken.Number)
            throw JsonSerializationException.UnexpectedToken(reader, JsonToken.Number);

        var identificator = reader.ReadInt32(false);

        pareExists = reader.NextToken();
        if (pareExists && reader.Token != JsonToken.StartObject)
            throw JsonSerializationException.UnexpectedToken(reader, JsonToken.StartObject);

        object readedValue = null;
        Type subClassType;
        // Example: [2, {...}] finds Class2 under id 2 and hands the object to Class2's serializer.
        if(_subClasses.TryGetValue(identificator, out subClassType))
        {
            var serializer = reader.Context.GetSerializerForType(subClassType);
            readedValue = serializer.Deserialize(reader);
        }
        else
        {
            Debug.LogError("Cann't find subclass by id");
            // The object is still consumed with this type's serializer so the reader moves past
            // it, but readedValue stays null.
            base.Deserialize(reader);
        }

        // Steps past the object's end so the closing bracket of the pair can be checked.
        reader.ReadObjectEnd();

        if (reader.Token != JsonToken.EndArray)
            throw JsonSerializationException.UnexpectedToken(reader, JsonToken.EndArray);


        return readedValue;
    }

    public override void Serialize(IJsonWriter writer, object value)
    {
        if (writer == null)
            throw new ArgumentNullException("writer");
        if (value == null)
            throw new ArgumentNullException("value");

        // A type with no ClassIdentificator keeps id 0, logs, and is written as a bare object.
        if(_classIdentificator == 0)
        {
            Debug.LogError("Cann't find id by subclass");
            base.Serialize(writer, value);
            return;
        }

        // Example: a Class1 value becomes [1, {...}], with the fields written by the base
        // serializer.
        writer.WriteArrayBegin(2);
        writer.WriteNumber(_classIdentificator);
        base.Serialize(writer, value);
        writer.WriteArrayEnd();
    }

    void FillSubClassesList()
    {
        // With inherit set, a subclass such as Class1 also picks up BaseClass's SubClass entries.
        object[] subClassesAttributes = typeof(__ClassType).GetCustomAttributes(typeof(SubClassAttribute), true);

        foreach(object attr in subClassesAttributes)
        {
            Type subClassType = (attr as SubClassAttribute).subClassType;
            object[] identificatorAttributes = subClassType.GetCustomAttributes(typeof(ClassIdentificatorAttribute), false);
            if (identificatorAttributes.Length > 0)
            {
                // Dictionary.Add throws if two subclasses share an id.
                _subClasses.Add((identificatorAttributes[0] as ClassIdentificatorAttribute).id, subClassType);
            }
        }
    }

    /// <summary>
    /// Member lookup takes non-public instance members as well as public ones.
    /// </summary>
    protected override System.Reflection.BindingFlags GetPropertySearchOptions()
    {
        return System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public |
               System.Reflection.BindingFlags.Instance;
    }
}
