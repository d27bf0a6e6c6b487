using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using UnityEngine;

/// <summary>
/// The journal: tabs for the quests of the day and the events, the shop, the historical photos,
/// the story photos and the friends. Each tab fills its container when it opens.
/// </summary>
public class JournalDialog : BaseDialogAdvanced
{
    private enum Tab
    {
        Quests,
        Shop,
        HistoryPhotos,
        StoryPhotos,
        Friends
    }

    public UIQuestsContainer questsContainer;
    public UIShopContainer shopContainer;

    [SerializeField]
    private UIHistoricalPhotosContainer _historicalPhotosContainer;
    [SerializeField]
    private UIStoryPhotosContainer _storyPhotosContainer;
    [SerializeField]
    private UIJournalFriendsContainer _friendsContainer;
    [Tooltip("Tab roots in the order quests, shop, historical photos, story photos, friends")]
    [SerializeField]
    private GameObject[] _tabs = new GameObject[0];
    [SerializeField]
    private GameObject[] _fueElements = new GameObject[0];
    [SerializeField]
    private GameObject _inputBlocker;

    private readonly HashSet<string> _blockingGroups = new HashSet<string>();
    private Tab _currentTab;

    public bool IsMyShopTabOpened
    {
        get { return IsOpened && _currentTab == Tab.Shop; }
    }

    public override void OnCreateDialog()
    {
        base.OnCreateDialog();
        questsContainer.Init();
        shopContainer.Init();
        _historicalPhotosContainer.Init();
        _storyPhotosContainer.Init();
        _friendsContainer.Init();
    }

    /// <summary>Closing brings back the garden's HUD that opening hid, unless a cutscene holds the screen.</summary>
    public override void Close()
    {
        base.Close();
        if (ActionManager.HasInstance && !ActionManager.Instance.IsCutSceneOpen)
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").ShowHUD();
    }

    public void OpenDialog()
    {
        Open();
        OpenQuestsTab(true);
    }

    /// <summary>
    /// withAnimation plays the spawn animation of the quests that appear.
    /// </summary>
    public void OpenQuestsTab(bool withAnimation)
    {
        ShowTab(Tab.Quests);
        questsContainer.RemoveCompletedQuests();
        questsContainer.DestroySpecialItems();
        questsContainer.AddAvalailableQuests(withAnimation);
    }

    public void OpenShopTab(bool update)
    {
        ShowTab(Tab.Shop);
        if (update)
            shopContainer.UpdateContainer();
    }

    public void OpenHistoryPhotosTab(bool update)
    {
        ShowTab(Tab.HistoryPhotos);
        if (update)
            _historicalPhotosContainer.UpdateContainer();
    }

    public void OpenStoryPhotoTab(bool update)
    {
        ShowTab(Tab.StoryPhotos);
        if (update)
            _storyPhotosContainer.UpdateContainer();
    }

    public void OpenJournalFriendsTab(bool update)
    {
        ShowTab(Tab.Friends);
        if (update)
            _friendsContainer.UpdateContainer();
    }

    private void ShowTab(Tab tab)
    {
        _currentTab = tab;
        for (int i = 0; i < _tabs.Length; i++)
        {
            _tabs[i].SetActive(i == (int)tab);
        }
    }

    public void HideFUEElements()
    {
        foreach (var element in _fueElements)
        {
            element.SetActive(false);
        }
    }

    /// <summary>
    /// Input stays blocked while any quest group's row is being removed.
    /// </summary>
    public void BlockInputByQuest(QuestGroup group)
    {
        _blockingGroups.Add(group.GroupId);
        _inputBlocker.SetActive(true);
    }

    public void UnlockInputByQuest(QuestGroup group)
    {
        _blockingGroups.Remove(group.GroupId);
        _inputBlocker.SetActive(_blockingGroups.Count > 0);
    }

    public Day GetCurrentDay()
    {
        return MonoSingleton<QuestSystem>.Instance.GetCurrentChapter().GetCurrentDay();
    }
}
