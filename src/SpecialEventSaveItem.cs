/*
 * Saved state of one special event: id, end time, progress, part flags and integer values keyed by
 * SpecialEventSaveKey, serialized under short member names.
 */
using GameDevWare.Serialization;
using System.Collections.Generic;
using System.Linq;

[TypeSerializer(typeof(ExtendedSaveItemSerializer<SpecialEventSaveItem>))]
public class SpecialEventSaveItem
{
    [ExtendedDataMember("i")]
    public string Id { get; set; }

    [ExtendedDataMember("e")]
    public int EndTime { get; set; }

    [ExtendedDataMember("c")]
    public int progress;

    [ExtendedDataMember("f")]
    public PartsFlags partsFlags;

    [ExtendedDataMember("v")]
    private List<SpecialEventSavePair> _pairs;
    
    public void SetValue(SpecialEventSaveKey keyCode, int value)
    {
        if (_pairs == null)
        {
            _pairs = new List<SpecialEventSavePair>();
        }

        // Linear search; each key keeps one pair, so setting an existing key overwrites its value.
        var savePair = _pairs.FirstOrDefault(x => x.KeyCode == keyCode);

        if (savePair == null)
        {
            savePair = new SpecialEventSavePair() {KeyCode = keyCode, Value = value};
            _pairs.Add(savePair);
        }
        else
        {
            savePair.Value = value;
        }
    }

    public int GetValue(SpecialEventSaveKey keyCode)
    {
        if(_pairs == null)
        {
            _pairs = new List<SpecialEventSavePair>();
        }

        var savePair = _pairs.FirstOrDefault(x => x.KeyCode == keyCode);
        // Keys never set read as 0.
        return savePair == null ? 0 : savePair.Value;
    }

    public void SetPartFlags(PartsFlags flags, bool value)
    {
        if (value)
        {
            partsFlags |= flags;
        }
        else
        {
            // Clears only the given bits; e.g. 0101 cleared with 0100 leaves 0001.
            partsFlags &= ~flags;
        }
    }

    public bool CheckPartFlags(PartsFlags flags)
    {
        // True only when every requested bit is set; an empty flags value always passes.
        return (partsFlags & flags) == flags;
    }
}
