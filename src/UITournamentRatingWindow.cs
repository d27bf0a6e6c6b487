/*
 * Obsolete tournament leaderboard window. Opening it, or closing the name-entry dialog, runs Init,
 * which clears the cache, selects tab 0, shows a spinner and requests data. The callback caches
 * one board per tournament type and draws the Day board. ChangeTab highlights a tab, runs its
 * countdown and redraws from the cache, and tournament update or expiry events redraw the current
 * tab. Row views are pooled and reused across redraws until CloseWindow destroys them.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using Match3Engine;
using M3Tournaments;
using TMPro;
using UnityEngine;

[Obsolete]
public class UITournamentRatingWindow : UIBaseWindow
{
    [SerializeField] private GameObject _goOutdated;

    [SerializeField] private UIBaseLeaderboardElement _elementMy;
    [SerializeField] private UIBaseLeaderboardElement _elementMy2;
    [SerializeField] private UIBaseLeaderboardElement _elementPrefab;
    [SerializeField] private Transform _elementsRoot;
    [SerializeField] private RectTransform _viewportRect;

    private int _currentRating;

    /// <summary>
    /// Pool of row views for other players; it only grows, and redraws hide and reuse its rows
    /// instead of destroying them.
    /// </summary>
    private readonly List<UIBaseLeaderboardElement> _elementsList = new List<UIBaseLeaderboardElement>();

    /// <summary>
    /// Boards from the latest fetch, keyed by tournament type; cleared on Init and CloseWindow so
    /// each open fetches fresh data.
    /// </summary>
    private Dictionary<M3TournamentType, M3TournamentLeaderboard> _leaderboard =
        new Dictionary<M3TournamentType, M3TournamentLeaderboard>();

    private bool _isOutDated = false;

    [SerializeField] private GameObject ShineEffectGO;

    public GameObject elements;
    public GameObject noGroup;
    public GameObject loadingCircle;

    public UIChangeElement[] uiChangeElements;
    public UITournamentElement myElement;

    public UIUpdater timer;
    public TextMeshProUGUI timerT;

    public void OnEditNameClicked()
    {
        IDialogManager instance = ManagerLocator.Get<IDialogManager>();
        // The dialog's result is ignored; the leaderboard reloads either way so a changed name
        // shows.
        instance.OpenInQueue<BaseDialog>("UserInputDialog", (result) => Init());
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        Init();

        if (AnalyticsController.HasInstance)
        {
            AnalyticsController.Instance.TrackTournamentClickOn("tour_leaderb");
        }
    }

    private void Init()
    {
        _leaderboard.Clear();
        ChangeTab(0);

        elements.SetActive(false);
        noGroup.SetActive(false);
        loadingCircle.SetActive(true);
        GameController.Instance.M3Tournaments.GetLeaderboardData(RecieveCallbackAndUpdateLeaderboard);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        foreach (UIBaseLeaderboardElement element in _elementsList)
        {
            Destroy(element.gameObject);
        }

        _elementsList.Clear();
        _leaderboard.Clear();
    }

    public override void ReceiveUIEvents(UIEventsArgs args)
    {
        switch (args.eventType)
        {
            case UIEventType.TournamentExpired:
            case UIEventType.TournamentUpdated:
                ChangeTab(_currentRating);
                break;
        }
    }

    private void RecieveCallbackAndUpdateLeaderboard(bool res, List<M3TournamentLeaderboard> leaderboard)
    {
        // A failed request marks the data outdated, and the empty view is shown even if a list
        // came back.
        _isOutDated = !res;

        elements.SetActive(true);

        if (leaderboard != null && !_isOutDated)
        {
            loadingCircle.SetActive(false);

            for (int i = 0; i < leaderboard.Count; i++)
            {
                // The first board received for a type is kept and later ones of the same type are
                // skipped.
                if (!_leaderboard.ContainsKey(leaderboard[i].type))
                {
                    _leaderboard.Add(leaderboard[i].type, leaderboard[i]);
                }
            }

            // Draws the Day board, whatever tab index is currently selected.
            RefreshUIElements(M3TournamentType.Day);
        }
        else
        {
            ShowEmptyLeaderboard();
            myElement.ClearUIItemData((M3TournamentType) _currentRating);
            loadingCircle.SetActive(false);
        }
    }

    private void RefreshUIElements(M3TournamentType type)
    {
        if (_leaderboard != null && _leaderboard.ContainsKey(type))
        {
            RefreshUIElements(_leaderboard[type]);
        }
        else
        {
            RefreshUIElements(null);
        }
    }

    private void RefreshUIElements(M3TournamentLeaderboard lb)
    {
        if (lb == null)
        {
            ShowEmptyLeaderboardAndInitMyScore(lb, false);
            return;
        }

        M3Tournament t = GameController.Instance.M3Tournaments.GetTournamentByType(lb.type);
        // A board is drawn only while its tournament exists, is not expired and has at least
        // minValueToShowLB entries; otherwise the empty view still shows the player's own score.
        bool showLeaderboard = (t != null && !t.IsExpired) && lb.totalCount >= ResourceManager.GetTournamentSettings().minValueToShowLB;
        
        if (!showLeaderboard)
        {
            ShowEmptyLeaderboardAndInitMyScore(lb, true);
            return;
        }

        ShineEffectGO.SetActive(true);

        // Hides every pooled row first, so rows left over from a longer previous board stay
        // hidden.
        _elementsList.ForEach(x => x.gameObject.SetActive(false));

        int myIndex = 0;
        int elementsCount = 0;

        for (int i = 0; i < lb.list.Count; i++)
        {
            M3TournamentLeaderboardDTO m3Lb = lb.list[i];

            if (m3Lb.mine)
            {
                // The player's entry takes its avatar from local progress and fills both own-row
                // views; _elementMy is also moved to the end, after the rows placed before it.
                m3Lb.aid = StorageController.Instance.Progress.AvatarId;
                _elementMy2.gameObject.SetActive(true);
                _elementMy.SetUIItemData(m3Lb, t);
                _elementMy2.SetUIItemData(m3Lb, t);
                _elementMy.transform.SetAsLastSibling();

                // Index within the full list, other players included; it stays 0 when no entry is
                // marked mine.
                myIndex = i;
            }
            else
            {
                // A new row is created only when the pool runs out; elementsCount counts the rows
                // filled for other players.
                if (_elementsList.Count <= elementsCount)
                {
                    UIBaseLeaderboardElement element =
                        Instantiate(_elementPrefab, _elementsRoot, false);

                    _elementsList.Add(element);
                }

                UIBaseLeaderboardElement newElement = _elementsList[elementsCount];
                newElement.gameObject.SetActive(true);

                newElement.SetUIItemData(m3Lb, t);
                // Moving each filled row to the last sibling keeps the rows in list order.
                newElement.transform.SetAsLastSibling();

                elementsCount++;
            }
        }

        elements.SetActive(true);

        _goOutdated.SetActive(_isOutDated);
        noGroup.SetActive(false);

        float height = _elementMy.GetComponent<RectTransform>().rect.height;

        // Scroll offset that centers the player's row: row height 100, myIndex 10 and viewport 500
        // give pos = 10.5 × 100 − 250 = 800.
        float pos = (myIndex + .5f) * height - _viewportRect.rect.height * .5f;

        float maxPos = lb.list.Count * height - _viewportRect.rect.height;
        // Clamped to the scroll range; with 12 rows, maxPos = 1200 − 500 = 700, so the 800 above
        // becomes 700.
        pos = Mathf.Clamp(pos, 0, maxPos);

        var rt = _elementsRoot.GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, pos);
    }

    private void ShowEmptyLeaderboardAndInitMyScore(M3TournamentLeaderboard lb, bool hasLeaderboard)
    {
        ShowEmptyLeaderboard();

        if (hasLeaderboard)
        {
            // List.Find returns null when no entry is marked mine; the current tab index serves as
            // the type.
            myElement.SetUIItemData(lb.list.Find(x => x.mine), (M3TournamentType) _currentRating);
        }
        else
        {
            myElement.ClearUIItemData((M3TournamentType) _currentRating);
        }
    }

    private void ShowEmptyLeaderboard()
    {
        ShineEffectGO.SetActive(false);
        elements.SetActive(false);
        _elementMy2.gameObject.SetActive(false);
        _goOutdated.SetActive(_isOutDated);
        noGroup.SetActive(true);
    }

    private void UpdateTime(int endTournamentTime)
    {
        // Seconds left by server time; once this drops below 1, the updater stops and the text
        // stays as last set.
        int rest = endTournamentTime - GameServer.Instance.GetServerTime().value;

        timerT.text = TextUtils.SecondsToText(rest);

        if (rest < 1)
        {
            timer.StopUpdater();
        }
    }

    public void ChangeTab(int id)
    {
        _currentRating = id;
        var type = (M3TournamentType) id;

        for (int i = 0; i < uiChangeElements.Length; i++)
        {
            UpdateUIChangeElement(i, i == id);
        }

        // Stops any countdown from the previous tab before a new one can start.
        timer.StopUpdater();

        M3Tournament tour = GameController.Instance.M3Tournaments.GetTournamentByType(type);

        if (tour != null && tour.EndTournamentTime - GameServer.Instance.GetServerTime().value > 0)
        {
            // Repeats the countdown update only while the selected tournament still has time left
            // by server time.
            timer.StartUpdater(() => { UpdateTime(tour.EndTournamentTime); }, 1);
        }
        else
        {
            timerT.text = TextUtils.GetEmptyTimeText();
        }

        RefreshUIElements(type);
    }

    public void OnInfoButtonClick()
    {
        print("TournamentFUEDialog");
        ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("TournamentFUEDialog");

        if (AnalyticsController.HasInstance)
        {
            AnalyticsController.Instance.TrackTournamentClickOn("hint");
        }
    }

    private void UpdateUIChangeElement(int index, bool status)
    {
        var element = uiChangeElements[index];
        element.topButBg.enabled = status;
        if (element.mainBG)
        {
            element.mainBG.enabled = status;
        }

        element.timerBg.enabled = status;
    }

    public void OnButtonPlayClick()
    {
        CloseWindow();
        LevelLoadController.DisableEvent();
        GameController.Instance.CurrentMatch3Getter.ShowStartWindow();
    }
}
