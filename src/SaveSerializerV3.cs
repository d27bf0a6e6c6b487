/*
 * Writes boosters twice: first a compact BoostsV3 array with the int type and the count, then the
 * V1 Boosters array through the base call. Reading uses only BoostsV3.
 */
using System.Collections.Generic;
using SimpleJSON;

public class SaveSerializerV3 : SaveSerializerV2
{
    public override void SaveBoosters(JSONObject savesJson, Dictionary<BoosterType, int> boosters)
    {
        JSONObject arr = new JSONObject(JSONObject.Type.ARRAY);
        foreach (KeyValuePair<BoosterType, int> b in boosters)
        {
            JSONObject boosterObj = new JSONObject();
            // Zero counts are skipped here, though the base call still writes them for the known
            // types.
            if (b.Value != 0)
            {
                boosterObj.AddField("Type", (int)b.Key);
                boosterObj.AddField("Count", b.Value);
                arr.Add(boosterObj);
            }
        }

        savesJson.AddField("BoostsV3", arr);
        base.SaveBoosters(savesJson, boosters);
    }

    public override IEnumerable<KeyValuePair<BoosterType, int>> ReadBoosters(JSONClass cls)
    {
        if (cls["BoostsV3"] != null)
        {
            for (int i = 0; i < cls["BoostsV3"].Count; i++)
            {
                // The type is cast from its int, so no name lookup is done.
                BoosterType type = (BoosterType)cls["BoostsV3"][i]["Type"].AsInt;
                int count = cls["BoostsV3"][i]["Count"].AsInt;
                yield return new KeyValuePair<BoosterType, int>(type, count);
            }
        }
    }
}
