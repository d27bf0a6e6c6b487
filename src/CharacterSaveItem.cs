/*
 * Save record for one character: name, position, rotation, prefab, skin, idle flag and an animator
 * bool parameter name. It is written by CharacterSaveItemSerializer under short keys. Position and
 * rotation are kept as three floats each and converted to and from Vector3 by the helper methods.
 */
using UnityEngine;
using GameDevWare.Serialization.Serializers;

[GameDevWare.Serialization.TypeSerializer(typeof(CharacterSaveItemSerializer))]
public class CharacterSaveItem
{
    /// <summary>
    /// SkipIfDefault leaves out members at their type's default. A character at x = 0 writes no "x"
    /// key and reads back as 0.
    /// </summary>
    [ExtendedDataMember("n", null, DataMemberSerializationOptions.SkipIfDefault, null)]
    public string Name { get; set; }

    [ExtendedDataMember("x", null, DataMemberSerializationOptions.SkipIfDefault, null)]
    public float X { get; set; }

    [ExtendedDataMember("y", null, DataMemberSerializationOptions.SkipIfDefault, null)]
    public float Y { get; set; }

    [ExtendedDataMember("z", null, DataMemberSerializationOptions.SkipIfDefault, null)]
    public float Z { get; set; }

    [ExtendedDataMember("rx", null, DataMemberSerializationOptions.SkipIfDefault, null)]
    public float RX { get; set; }

    [ExtendedDataMember("ry", null, DataMemberSerializationOptions.SkipIfDefault, null)]
    public float RY { get; set; }

    [ExtendedDataMember("rz", null, DataMemberSerializationOptions.SkipIfDefault, null)]
    public float RZ { get; set; }

    [ExtendedDataMember("pn", null, DataMemberSerializationOptions.SkipIfDefault, null)]
    public string PrefabName { get; set; }

    [ExtendedDataMember("cs", null, DataMemberSerializationOptions.SkipIfDefault, null)]
    public string CurrentSkin { get; set; }

    [ExtendedDataMember("ie", null, DataMemberSerializationOptions.SkipIfDefault, null)]
    public bool IdleEnabled { get; set; }

    [ExtendedDataMember("ap", null, DataMemberSerializationOptions.SkipIfDefault, null)]
    public string AnimBoolParameter { get; set; }

    /// <summary>
    /// Copies all three components, y included. FixCharactersPositionsAction's distance test uses y
    /// as well.
    /// </summary>
    public void SetPosition(Vector3 v3)
    {
        X = v3.x;
        Y = v3.y;
        Z = v3.z;
    }

    /// <summary>
    /// Stores the three components as given, with no conversion.
    /// </summary>
    public void SetRotation(Vector3 v3)
    {
        RX = v3.x;
        RY = v3.y;
        RZ = v3.z;
    }

    /// <summary>
    /// Builds a new Vector3 value from the stored floats on each call.
    /// </summary>
    public Vector3 GetPosition()
    {
        return new Vector3()
        {
            x = X,
            y = Y,
            z = Z
        };
    }

    public Vector3 GetRotation()
    {
        return new Vector3()
        {
            x = RX,
            y = RY,
            z = RZ
        };
    }
}
