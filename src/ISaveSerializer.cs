/*
 * Writes booster counts into a JSONObject save and reads count pairs from a JSONClass.
 */
using System.Collections.Generic;

public interface ISaveSerializer
{
    void SaveBoosters(JSONObject save, Dictionary<BoosterType, int> boosters);
    IEnumerable<KeyValuePair<BoosterType, int>> ReadBoosters(SimpleJSON.JSONClass cls);
}
