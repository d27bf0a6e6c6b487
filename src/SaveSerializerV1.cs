/*
 * Writes and reads booster counts in a JSON save under the Boosters key, as an array of objects
 * holding the type name and the count, both as strings. Later serializer versions derive from this
 * class.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

public class SaveSerializerV1 : ISaveSerializer
{
    public virtual void SaveBoosters(JSONObject savesJson, Dictionary<BoosterType, int> boosters)
    {
        JSONObject arr = new JSONObject(JSONObject.Type.ARRAY);
        foreach (KeyValuePair<BoosterType, int> b in boosters)
        {
            // Only the eight booster types listed in IsBoosterExists are written; any other type
            // is dropped.
            if (!IsBoosterExists(b.Key))
                continue;

            JSONObject boosterObj = new JSONObject();
            // Example: a Bomb count of 3 becomes {"Type":"Bomb","Count":"3"}.
            boosterObj.AddField("Type", b.Key.ToString());
            boosterObj.AddField("Count", b.Value.ToString());
            arr.Add(boosterObj);
        }

        savesJson.AddField("Boosters", arr);
    }

    public virtual IEnumerable<KeyValuePair<BoosterType, int>> ReadBoosters(JSONClass cls)
    {
        if (cls["Boosters"] != null)
        {
            for (int i = 0; i < cls["Boosters"].Count; i++)
            {
                // Enum.Parse needs the exact name that SaveBoosters wrote and throws on an unknown
                // name; the string count is read back with AsInt.
                BoosterType type = (BoosterType)Enum.Parse(typeof(BoosterType), cls["Boosters"][i]["Type"]);
                int count = cls["Boosters"][i]["Count"].AsInt;
                yield return new KeyValuePair<BoosterType, int>(type, count);
            }
        }
    }

    private bool IsBoosterExists(BoosterType boosterType)
    {
        switch (boosterType)
        {
            case BoosterType.MixAndDouble:
            case BoosterType.Broom:
            case BoosterType.Bomb:
            case BoosterType.Dynamite:
            case BoosterType.Warhead:
            case BoosterType.DoubleIcecream:
            case BoosterType.TripleAndDouble:
            case BoosterType.Swap:
                return true;
            default:
                return false;
        }
    }
}
