using System.Collections.Generic;
using Assets.Scripts.Quests;
using GameDevWare.Serialization;

/// <summary>
/// The save ids of the quests in one state.
/// </summary>
[TypeSerializer(typeof(ExtendedSaveItemSerializer<QuestSubBlock>))]
public class QuestSubBlock
{
    [ExtendedDataMember("s")]
    public Quest.State State { get; set; }

    [ExtendedDataMember("q")]
    public List<int> Quests { get; set; }
}
