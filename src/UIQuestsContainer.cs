/*
 * Maintains the quest log rows, which _list keys by quest group id or, for placeholder rows, by a
 * localization key. AddAvalailableQuests loads the current day's groups and the event-pack groups,
 * adds a placeholder when the day has none, and adds, moves and refreshes one row per group. It
 * then moves the ads element to the end. Rows are reordered with SetAsLastSibling, so the order of
 * AddQuestElement calls sets the visual order. The removal methods drop entries from _list before
 * destroying them, either at once or through the element's animated destroy.
 */
using System.Linq;
using UnityEngine;

public class UIQuestsContainer : MonoBehaviour
{
    public UIQuestElement elementTemplate;
    public UIQuestElement noquestsTemplate;

    public RectTransform elementsRoot;
    private UIPool<UIQuestElement> _elementsPool;

    public System.Collections.Generic.Dictionary<string, UIQuestElement> _list = new System.Collections.Generic.Dictionary<string, UIQuestElement>();
    private System.Collections.Generic.List<Assets.Scripts.Quests.QuestGroup> _availableQuests = new System.Collections.Generic.List<Assets.Scripts.Quests.QuestGroup>();
    private System.Collections.Generic.List<Assets.Scripts.Quests.QuestGroup> _availableEventsQuests = new System.Collections.Generic.List<Assets.Scripts.Quests.QuestGroup>();
    /// <summary>
    /// Counts event groups per event pack during one AddAvalailableQuests pass. The first group of
    /// each pack has the value 0 and is the one that gets a title.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, int> _eventsQuests = new System.Collections.Generic.Dictionary<string, int>();

    private int _previosQuestsCount;

    [SerializeField]
    private UIAdsElement _adsElement;
    public UIQuestsContainer() { }

    public void Init()
    {
    }

    public void AddAvalailableQuests(bool needAnimation)
    {
        _availableQuests = GetCurrentDay().GetAvailableQuestGroups();
        _availableEventsQuests = GetAvailableEventsQuestGroups();

        var questsCount = _availableQuests.Count;
        var eventsQuestsCount = _availableEventsQuests.Count;
        var fullQuestsCount = questsCount + eventsQuestsCount;

        // With no day quests, one placeholder is added: "NoQuestsAvailable" if there are no event
        // quests either, and "SideQuestsAvailable" otherwise. Placeholders are only removed
        // through DestroySpecialItems.
        if (questsCount == 0)
        {
            if (_availableEventsQuests.Count == 0)
                InstantiateUIQuestElement("NoQuestsAvailable");
            else
                InstantiateUIQuestElement("SideQuestsAvailable");
        }

        if (fullQuestsCount > 0)
        {
            var cnt = 0;
            foreach (var questGroup in _availableQuests)
                AddQuestElement(questGroup, needAnimation, cnt++ <= 0);

            // Cleared on each pass so that titles are worked out again from scratch.
            _eventsQuests.Clear();
            foreach (var questGroup in _availableEventsQuests)
            {
                // Groups with no quests are skipped, since their pack is read from the first
                // quest.
                if (questGroup._quests.Count > 0)
                {
                    var pqId = questGroup._quests[0].ParentEventPack.Id;
                    // For example, three groups from pack A and one from pack B give A the counts
                    // 0, 1, 2 and B the count 0. Titles then go on A's first group and on the B
                    // group.
                    if (!_eventsQuests.ContainsKey(pqId))
                        _eventsQuests.Add(pqId, 0);
                    else
                        _eventsQuests[pqId]++;

                    AddQuestElement(questGroup, needAnimation, _eventsQuests[pqId] <= 0);
                }
            }

        }
        
        // The ads element shows the ads as they stand (offered, counting down or hidden), below every
        // quest row after new rows are appended.
        _adsElement.UpdateElement();
        _adsElement.transform.SetAsLastSibling();


        // Tutorial tracking runs only when an analytics controller exists, once for each day
        // group.
        if (MonoSingleton<AnalyticsController>.HasInstance)
        {
            for (int i = 0; i < _availableQuests.Count; i++)
            {
                AnalyticsController.Instance.TutorialSteps.OnJournalOpened(_availableQuests[i].GetAvalailableQuest().Id);
            }
        }
    }

    private void InstantiateUIQuestElement(string key)
    {
        // Does nothing if a row already has this key, so repeated calls keep a single placeholder.
        if (!_list.ContainsKey(key))
        {
            if (ResourceManager.GetGeneralSettings().DebugMode) Debug.LogWarning("No quests available!");

            var go = Instantiate(noquestsTemplate.gameObject);
            go.transform.SetParent(elementsRoot, false);
            var el = go.GetComponent<UIQuestElement>();
            // The placeholder title is this key localized from the Quests table.
            el.questTitle.text = Language.Get(key, "Quests");
            _list.Add(key, el);
        }
    }

    private void DestroyUIQuestElement(string key)
    {
        if (_list.ContainsKey(key))
        {
            Destroy(_list[key].gameObject);
            _list.Remove(key);
        }
    }

    public void DestroySpecialItems()
    {
        DestroyUIQuestElement("NoQuestsAvailable");
        DestroyUIQuestElement("FrendiesQuestsAvailable");
        DestroyUIQuestElement("SideQuestsAvailable");
    }

    public void AddBuildingQuests(bool needAnimation)
    {

    }

    public void UpdateAllTexts()
    {
        foreach (var pair in _list)
        {
            pair.Value.UpdateTexts();
        }
    }

    public void RemoveAllQuests()
    {
        // Groups are copied to a list first because RemoveQuestElement changes _list during the
        // loop. Rows whose GetQuestGroup is null are left alone.
        var ss = _list.Where(o => o.Value.GetQuestGroup() != null).Select(x => x.Value.GetQuestGroup()).ToList();
        foreach (var item in ss)
        {
            RemoveQuestElement(item);
        }
    }

    public void RemoveCompletedQuests()
    {
        var totalQuestGroups = MonoSingleton<Assets.Scripts.Quests.QuestSystem>.Instance.AllQuestGroups;
        foreach (var item in totalQuestGroups)
        {
            var avQuest = item.Value.GetAvalailableQuest();
            // A group is removed, with animation, when it has no available quest or when its quest
            // belongs to an event pack that is still locked.
            if (avQuest == null || (avQuest.ParentEventPack != null && !avQuest.ParentEventPack.IsEventPackUnlocked()))
            {
                RemoveQuestElement(item.Value, true);
            }

        }
    }

    public int GetCompletedQuestsCount()
    {
        return GetCurrentDay().GetCompletedQuestGroups().Count;
    }

    public int GetAllCompletedQuestCount()
    {
        var qs = MonoSingleton<Assets.Scripts.Quests.QuestSystem>.Instance;
        // Counts completed quests across the whole quest system, not just the current day.
        return qs.AllQuests.Count(x => x.Value.Status == Assets.Scripts.Quests.Quest.State.Complete);
    }

    public UIQuestElement GetFirstQuestElement()
    {
        // First follows the dictionary's enumeration order, which .NET does not define as
        // insertion order.
        return _list.Count > 0 ? _list.First().Value : null;
    }

    public void RemoveElement(UIQuestElement questElement)
    {
        RemoveQuestElement(questElement.GetQuestGroup());
    }

    private Assets.Scripts.Quests.Day GetCurrentDay()
    {
        var qs = MonoSingleton<Assets.Scripts.Quests.QuestSystem>.Instance;
        var chapter = qs.GetCurrentChapter();
        return chapter.GetCurrentDay();
    }

    private System.Collections.Generic.List<Assets.Scripts.Quests.QuestGroup> GetAvailableEventsQuestGroups()
    {
        var system = MonoSingleton<Assets.Scripts.Quests.QuestSystem>.Instance;
        var packs = system.GetCurrentEventPacks();

        var eventsQuestGroups = new System.Collections.Generic.List<Assets.Scripts.Quests.QuestGroup>();

        // Keeps only groups that have an available event quest, in pack order and then in each
        // pack's group order.
        for (var epId = 0; epId < packs.Count; epId++)
            foreach (var questGroup in packs[epId].GetAvailableQuestGroups())
                if (questGroup.GetAvalailableEventsQuest() != null)
                    eventsQuestGroups.Add(questGroup);

        return eventsQuestGroups;
    }

    private void AddQuestElement(Assets.Scripts.Quests.QuestGroup questGroup, bool needAnimation = false, bool addTitle = false)
    {
        // если квеста нет в квестлоге - добавляем
        if (!_list.ContainsKey(questGroup.GroupId))
        {
            // The new row is created under elementsRoot and set up before it is registered in
            // _list.
            var questElement = Instantiate(elementTemplate, elementsRoot, false);
            questElement.SetQuestGroup(questGroup, addTitle);
            _list.Add(questGroup.GroupId, questElement);
            // Moving each row to the last sibling makes the rows line up in call order.
            _list[questGroup.GroupId].transform.SetAsLastSibling();

            if (needAnimation)
                questElement.PlaySpawnAnimation();
        }
        // если квест уже есть в квестлоге - обновляем его
        else
        {
            // Existing rows are also moved to the end, which keeps the order of the current call,
            // and are then refreshed.
            _list[questGroup.GroupId].transform.SetAsLastSibling();
            _list[questGroup.GroupId].UpdateCurrentQuest(addTitle);
        }
    }

    private void RemoveQuestElement(Assets.Scripts.Quests.QuestGroup questGroup, bool needAnimation = false)
    {
        if (_list.ContainsKey(questGroup.GroupId))
        {
            UnityEngine.Debug.LogError("RemoveQuestElement " + questGroup.GroupId);
            var questEl = _list[questGroup.GroupId];
            // The entry is removed before destruction, so a later add with the same id makes a new
            // row even while the animated destroy is still running.
            _list.Remove(questGroup.GroupId);

            if (needAnimation)
                questEl.DestroyItem();
            else
                Destroy(questEl.gameObject);
        }
    }

    /// <summary>
    /// Same removal, keyed by the quest's own GroupId and without logging.
    /// </summary>
    private void RemoveQuestElement(Assets.Scripts.Quests.Quest quest, bool needAnimation = false)
    {
        if (_list.ContainsKey(quest.GroupId))
        {
            var questEl = _list[quest.GroupId];
            _list.Remove(quest.GroupId);

            if (needAnimation)
                questEl.DestroyItem();
            else
                Destroy(questEl.gameObject);
        }
    }
    public System.Collections.Generic.IEnumerable<UIQuestElement> GetAllAvailableQuests()
    {
        // Returns a live view of _list values, including placeholder rows; changing _list while
        // enumerating it throws.
        return _list.Values;
    }
}
