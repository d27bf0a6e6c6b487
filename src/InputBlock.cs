/*
 * Stores user-entered text by key in a list, read and upserted by id match.
 */
using GameDevWare.Serialization;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[TypeSerializer(typeof(ExtendedSaveItemSerializer<InputBlock>))]
public class InputBlock
{
    [ExtendedDataMember("l")]
    public List<InputSaveItem> list;

    public string GetUserInput(string key)
    {
        var input = list.FirstOrDefault(x => key.Equals(x.id));
        // A missing key and a null stored value both read back as an empty string.
        return input?.value ?? string.Empty;
    }

    public void SetUserInput(string key, string value)
    {
        // An empty key is ignored, so nothing is ever stored under it.
        if (key == string.Empty)
            return;
        var input = list.FirstOrDefault(x => key.Equals(x.id));
        if (input == null)
        {
            list.Add(new InputSaveItem { id = key, value = value });
        }
        else
        {
            input.value = value;
        }
    }
}
