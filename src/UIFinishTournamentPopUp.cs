/*
 * Shows a finished tournament's placement, score and reward icon, and claims the reward from the
 * server. SetData must run before OpenWindow, which reads the tournament. GetReward sends one
 * finish request, and its reply grants the rewards, saves progress and closes the popup. The game
 * HUD stays hidden while the popup is open.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using M3Tournaments;
using DG.Tweening;

public class UIFinishTournamentPopUp : UIBaseWindow
{
    [SerializeField] private TextMeshProUGUI _overviewText;
    [SerializeField] private TextMeshProUGUI _scoreText;
    [SerializeField] private TextMeshProUGUI _placeText;
    [SerializeField] private TMP_Text _titleText;
    [SerializeField] private GameObject[] sets;
    [SerializeField] private Image _rewardIcon;

    private M3Tournament _m3Tour;
    private bool _isCheckRewards;
    /// <summary>
    /// Lets another component swap in a different title label before the window opens.
    /// </summary>
    public TMP_Text TitleText
    {
        set
        {
            _titleText = value;
        }
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").HideHUD();
        // The position is wrapped in an orange color tag; for Arabic the whole tagged string is
        // reversed.
        string colorPlace = string.Format("<color=#DF6204FF>{0}</color>", _m3Tour.Position);
        if (LocalizationUtils.IsCurrentLanguageArabic())
            colorPlace = LocalizationUtils.ReverseArabicString(colorPlace);
        _overviewText.text = string.Format(Language.Get("Tournament.GetRewardOverview", "Tournaments"), colorPlace);
        _placeText.text = _m3Tour.Position.ToString();
        _titleText.text = Language.Get(GetTitleKey(), "Tournaments");
        // The type's enum value picks which decoration set is shown.
        RefreshUI((int)_m3Tour.Type);
        AudioClip clip = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<AudioClip>("audioresources", "win_jingle_v3");
        if (clip)
        {
            MonoSingleton<AudioManager>.Instance.gameMusic.Pause();
            MonoSingleton<AudioManager>.Instance.PlayUISound(clip, 1f, false);
            InvokeHelper.Invoke(() => 
            {
                MonoSingleton<AudioManager>.Instance.gameMusic.Play();
            }, clip.length);
        }
        if (MonoSingleton<AnalyticsController>.HasInstance)
            MonoSingleton<AnalyticsController>.Instance.TrackTournamentScreen("tour_fin");
    }

    /// <summary>
    /// Day, week and month tournaments each get their own result title; any other type uses the
    /// generic key.
    /// </summary>
    string GetTitleKey()
    {
        switch(_m3Tour.Type)
        {
            case M3TournamentType.Day:
                return "Tournament.ResultDay";
            case M3TournamentType.Week:
                return "Tournament.ResultWeek";
            case M3TournamentType.Month:
                return "Tournament.ResultMonth";
            default:
                return "Tournament.Over";
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").ShowHUD();
    }

    public void SetData(M3Tournament m3Tour)
    {
        _m3Tour = m3Tour;
        _isCheckRewards = false;
        UpdateIcon();
    }

    void UpdateIcon()
    {
        var icoinRew = _m3Tour.GetM3Reward();
        if(icoinRew != null)
            _rewardIcon.sprite = icoinRew.GetIcon();
    }

    private void RefreshUI(int type)
    {
        // Only the set whose index equals the type stays active: with a type value of 1, sets[1]
        // shows and all the others hide.
        for (int i = 0; i < sets.Length; i++)
        {
            sets[i].SetActive(i == type);
        }

        _scoreText.text = _m3Tour.Score.ToString();
    }

    public void GetReward()
    {
        // Only SetData resets this guard, so repeated clicks send a single request.
        if (_isCheckRewards)
            return;

        _isCheckRewards = true;
        GameController.Instance.M3Tournaments.FinishTournament(_m3Tour.Id, OnGetRewardCheckFinish, false);
    }

    public void OnGetRewardCheckFinish(GameServerResponseStatus status, M3TournamentDTO m3t)
    {
        if (status == GameServerResponseStatus.Ok)
        {
            // Rewards are granted, progress is saved and the game window is refreshed; analytics
            // gets "tournament_" plus the id as its source.
            if (_m3Tour.rewards != null) 
            {
                RewardsList rl = _m3Tour.GetRewardList();
                if (rl != null) 
                {
                    rl.ReceiveAllRewards(RewardSourceType.Tournament);
                    MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SaveAll(false);
                    UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").UpdateElements();
                
                    if (MonoSingleton<AnalyticsController>.HasInstance)
                    {
                        string sourceId = string.Format("tournament_{0}",_m3Tour.Id);
                        MonoSingleton<AnalyticsController>.Instance.TrackReward(rl, sourceId, "location");
                    }
                }
            }

            print("TournamentReward");

            // Cleared after a successful claim, so OnRewardIconClick no longer opens the details
            // dialog.
            _m3Tour = null;
        } else if (status == GameServerResponseStatus.WWWError)
        {
            // Only WWWError opens the connection dialog; any other non-Ok status just closes.
            ManagerLocator.Get<IDialogManager>().OpenFromRes<BaseDialog>("LostConnectionDialog", null, TypeMessage.ActionRequireNetwork);
        }

        // Every reply closes the popup, whatever its status.
        CloseWindow();
    }

    public void OnInfoButtonClick()
    {

    }

    public void OnRewardIconClick(RectTransform butRect)
    {
        if (_m3Tour != null)
        {
            ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("DetailRewardDialog", null, _m3Tour.GetM3Reward(), butRect);
        }
    }

    private void OnRequestTimeOut()
    {
        CloseWindow();
    }

}
