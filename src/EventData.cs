/*
 * Save data for special events: a list of SEvent records looked up by id, with subclasses that add
 * tournament parts or a piggy bank balance. The serialization callbacks and the overrides are
 * empty, and the events list is marked NonSerialized, so Unity's own serializer skips it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventData : BaseData, ISerializationCallbackReceiver
{
    [NonSerialized] public List<SEvent> events = new List<SEvent>();

    public EventData() { }

    [SerializeField]
    public override void Apply()
    {
    }

    public override void Update()
    {
    }

    /// <summary>
    /// Returns the first event whose id matches, or null when none does.
    /// </summary>
    public SEvent GetEventSave(string id)
    {
        return events.Find(x => x.id == id);
    }

    public void OnBeforeSerialize()
    {
    }

    public void OnAfterDeserialize()
    {
    }

    [Serializable]
    public class SEvent
    {
        public string id;
        public SoftCurrencyType currencyType;
        public bool started;
        public int progress;
        public int startDate;
        public int endDate;
        public bool viewedStartCutscene;
        public bool viewedFinishCutscene;
        public List<int> rewards = new List<int>();
        public List<int> cutscenes = new List<int>();
    }

    [Serializable]
    public class STournamentEvent : SEvent
    {
        /// <summary>
        /// One entry per tournament part, each with its own id; its status and kind fields use
        /// TournamentEventItem's enums.
        /// </summary>
        public List<STournamentPart> ps = new List<STournamentPart>();

        [Serializable]
        public struct STournamentPart
        {
            public string id;

            public TournamentEventItem.TournamentType t;
            public TournamentEventItem.TournamentStatus st;
            public int et;
            public int pos;
            public int s;
            public int prevScores;
        }
    }

    [Serializable]
    public class SInfinityEvent : SEvent
    {
    }

    [Serializable]
    public class SPiggyBankEvent : SEvent
    {
        public int balance;
    }
}
