/*
 * Displays a daily challenge's progress map. The map is made of numbered circles placed from the
 * challenge's map data, track pieces between them, reward markers, a countdown and a shtick marker
 * that is moved to circle positions. OpenWindow resolves the challenge, which may come from
 * SetData or from the playing challenge, loads its prefabs, calls GenerateMap and sets the play
 * button. OnWindowStateChanged then either animates the step to the newly unlocked level, when the
 * popup was opened from match-3, or starts the shtick AI; on Closed it destroys everything
 * spawned. LimitScroll holds scrolling inside a window picked at random for each map build, and
 * OpenStartMatch3Window leaves for the next match-3 level sequence.
 */
using GameUtils;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using TMPro;

public class UIChallengesProgressPopup : UIPopupWindow
{
    private const string PATH_TO_CHALLENGES_PREFABS = "ChallengePrefabs";
    /// <summary>
    /// One entry per gap between circles. The leading digit picks the track sprite, "l" flips it
    /// left and "u" flips it up. GenerateMap reads one entry for every circle except the last, so
    /// this 31-entry table covers at most 32 circles.
    /// </summary>
    private const string TRACK_MAP = "1,2,3,1l,4,5,6,7,5,7lu,8,9,9u,5u,7lu,8,8lu,7,5l,9l,9lu,8lu,7,5lu,7lu,6lu,5lu,4lu,1u,3lu,2lu";

    /// <summary>
    /// The shtick stays visible only while the content Y plus its own Y lies in -50..700.
    /// </summary>
    private const int TOP_LIMIT_Y = 700;
    private const int BOTTOM_LIMIT_Y = -50;

    public UIUpdater timerUpdater;
    public TextMeshProUGUI timerText;
    public ShtickControl shtick;
    public RectTransform content;
    public RectTransform scrollRect;
    public ScrollRect scroll;

    public RectTransform titleImageBGRoot;
    public RectTransform tracksRoot;
    public RectTransform circlesRoot;
    public UIChallengesProgressElement levelImagePrefab;

    public Image bg1;
    public RectTransform bg2;
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI overviewText;

    public CustomGradient bgGradient;

    public GameObject playButton;
    public UIM3TournamentPanel m3TournamentPanel;

    private DailyChallenge _challenge;
    private bool _fromMatch3;
    /// <summary>
    /// Offset added to the shtick's position when it stands on a circle that has a pending reward.
    /// </summary>
    private Vector2 _posFixReward = new Vector2(50, 0);
    /// <summary>
    /// Zero unless the popup came from match-3 and the next level holds a reward. In that case it
    /// equals _posFixReward, so the delayed move in OnCenterItemCallback lands beside the reward.
    /// </summary>
    private Vector2 _posFixRewardToAnim;
    private bool _isWindowClosing;
    /// <summary>
    /// Fractions of the scrollable range that LimitScroll allows. GenerateMap sets them afresh for
    /// each map build.
    /// </summary>
    private float _minSlValue, _maxSlValue;

    private GameObject _bgPrefab1;
    private GameObject _bgPrefab2;
    private GameObject _rewardPrefab;
    private UITrackElement _trackPrefab;
    private GameObject _titleBGPrefab;

    private Sprite[] _tracks;

    /// <summary>
    /// fromM3 makes OpenWindow fade out the last unlocked label and makes OnWindowStateChanged play
    /// MoveAnim. CloseWindow resets it.
    /// </summary>
    public void SetData(DailyChallenge dc, bool fromM3 = false)
    {
        _challenge = dc;
        _fromMatch3 = fromM3;
    }

    private void PrepareResources()
    {
        // OpenWindow closes the window if the track or reward prefab is null. The background and
        // title prefabs are optional.
        _bgPrefab1 = ResourceManager.GetResource<GameObject>(PATH_TO_CHALLENGES_PREFABS, _challenge.DCSO.bgPrefabName1);
        _bgPrefab2 = ResourceManager.GetResource<GameObject>(PATH_TO_CHALLENGES_PREFABS, _challenge.DCSO.bgPrefabName2);
        _rewardPrefab = ResourceManager.GetResource<GameObject>(PATH_TO_CHALLENGES_PREFABS, _challenge.DCSO.rewardPrefabName);
        _trackPrefab = ResourceManager.GetResource<UITrackElement>(PATH_TO_CHALLENGES_PREFABS, _challenge.DCSO.trackPrefabName);
        _titleBGPrefab = ResourceManager.GetResource<GameObject>(PATH_TO_CHALLENGES_PREFABS, _challenge.DCSO.titleBGPrefabName);
    }

    private Sprite GetTrackSprite(string name)
    {
        // Track sprites come from the shared "uibundle", not from the challenge's own bundle.
        return MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<Sprite>("uibundle", name);
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").HideHUD();
        // Falls back to the challenge currently being played. If there is none, an error is logged
        // and the window closes at once.
        if (_challenge == null)
        {
            _challenge = MonoSingleton<GameController>.Instance.DailyChallenges.GetCurrentPlayingChallenge();
            if (_challenge == null)
            {
                Debug.LogError("Error, no challenge!!!");
                CloseWindow();
                return;
            }
        }
        // Reset here because CloseWindow sets it through EnableShtick(false), and LimitScroll does
        // nothing while it is true.
        _isWindowClosing = false;
        PrepareResources();

        if (_trackPrefab == null || _rewardPrefab == null)
        {
            CloseWindow();
            return;
        }

        if (_titleBGPrefab != null)
        {
            Instantiate(_titleBGPrefab, titleImageBGRoot, false);
        }
        titleText.text = Language.Get(_challenge.DCSO.titleTextKey, "Common");
        overviewText.text = Language.Get(_challenge.DCSO.descriptionTextKey, "Common");
        // Starts the countdown refresh, which CloseWindow stops.
        timerUpdater.StartUpdater(() => { UpdateChTime(); }, 1);

        // Content height follows the first background image, and scrolling restarts at zero before
        // GenerateMap centres on the current circle.
        content.sizeDelta = new Vector2(0, bg1.rectTransform.sizeDelta.y);
        content.anchoredPosition = Vector3.zero;

        if (_bgPrefab1 != null)
        {
            Instantiate(_bgPrefab1, bgGradient.transform, false);
        }
        if (_bgPrefab2 != null)
        {
            Instantiate(_bgPrefab2, bg2, false);
        }
        GenerateMap();

        int unlockCount = _challenge.GetCurrentMatch3UnlockCount();
        // With every level unlocked there is nothing left to play, so the play button is hidden.
        if (unlockCount >= _challenge.Match3LevelListLength())
        {
            playButton.SetActive(false);
        }
        else
        {
            playButton.SetActive(true);
        }
        if (_fromMatch3)
        {
            // Makes the last unlocked circle's label transparent now; OnCenterItemCallback fades
            // it back in after the scroll. Outside match-3 the tournament panel is hidden through
            // its canvas group alpha instead.
            if (unlockCount > 0)
            {
                var element = circlesRoot.GetChild(unlockCount - 1).GetComponent<UIChallengesProgressElement>();
                element.textElement.alpha = 0;
            }
            m3TournamentPanel.ShowPanel(true, false);
        }
        else
        {
            m3TournamentPanel.tGroup.alpha = 0;
        }
    }

    private void UpdateChTime()
    {
        var secondsLeft = _challenge.GetSecondsLeft();
        // A negative value means the challenge is over. The timer shows dashes, play is disabled
        // and the challenge list is refreshed.
        if (secondsLeft >= 0)
        {
            timerText.text = TextUtils.SecondsToText(secondsLeft);
        }
        else
        {
            timerText.text = "---";
            playButton.SetActive(false);
            MonoSingleton<GameController>.Instance.DailyChallenges.UpdateChallenges();
        }
    }

    /// <summary>
    /// Builds one circle per level up to min(map entries, level count), together with its reward
    /// toggle and the track to the next circle, and places the view and the shtick on the current
    /// level.
    /// </summary>
    private void GenerateMap()
    {
        var maxLevelsCount = _challenge.Match3LevelListLength();
        var unlockCount = _challenge.GetCurrentMatch3UnlockCount();
        string[] tracks = TRACK_MAP.Split(',');

        int maxCount = Mathf.Min(_challenge.DCSO.map.Length, maxLevelsCount);
        var rLevels = _challenge.GetRewardLevels();
        var flipLeft = new Vector3(-1, 1, 1);
        var flipUp = new Vector3(0, -1, 1);
        _posFixRewardToAnim = Vector2.zero;

        // Fraction of the map in use. For example, 20 levels on a 30-entry map give 0.667, so the
        // allowed window starts at a random value in 0..0.333 and spans 0.667.
        float fillAmount = (float)maxCount / _challenge.DCSO.map.Length;
        _minSlValue = Random.Range(0f, 1f - fillAmount);
        _maxSlValue = _minSlValue + fillAmount;

        for (int i = 0; i < maxCount; i++)
        {
            var circle = Instantiate(levelImagePrefab, circlesRoot, false);
            circle.name = "circle" + i;
            circle.textElement.text = (i + 1).ToString();
            // Makes the label fully opaque before any later fade is applied.
            if (circle.textElement.alpha < 1f)
            {
                circle.textElement.alpha = 1;
            }
            var rect = circle.GetComponent<RectTransform>();
            rect.anchoredPosition = _challenge.DCSO.map[i].circlePos;
            // Circles below unlockCount are completed. With unlockCount 3, circles 0-2 are
            // completed and circle 3 is next.
            var completed = i < unlockCount;
            circle.UpdateElement(completed);
            // fakeUnlockCount is the last completed index. Outside match-3 the shtick ends on the
            // next circle, or on the last circle once all are done. From match-3 it stays on the
            // last completed circle, so MoveAnim can animate the step; with unlockCount 0 neither
            // branch matches.
            if (unlockCount >= 0)
            {
                var fakeUnlockCount = unlockCount - 1;
                if (i == unlockCount && !_fromMatch3)
                {
                    CenterToItem(_challenge.DCSO.map[fakeUnlockCount + 1].circlePos, 1);
                    shtick.MoveShtickImmediately(_challenge.DCSO.map[fakeUnlockCount + 1].circlePos);
                    circle.textElement.gameObject.SetActive(false);
                }
                else if (i == fakeUnlockCount)
                {
                    CenterToItem(_challenge.DCSO.map[fakeUnlockCount].circlePos, 1);
                    shtick.MoveShtickImmediately(_challenge.DCSO.map[fakeUnlockCount].circlePos);

                    // When every level is unlocked, the last completed circle's label is hidden as
                    // well.
                    if (_challenge.Match3LevelListLength() == unlockCount)
                    {
                        circle.textElement.gameObject.SetActive(false);
                    }
                }
            }

            // rLevels holds 1-based level numbers, hence i + 1.
            if (rLevels != null && rLevels.Contains(i + 1))
            {
                circle.SetLevelNum(i + 1);
                // A completed reward level shows no reward, while a pending one gets the reward
                // prefab.
                if (completed)
                {
                    circle.SetRewardToggle(false);
                }
                else
                {
                    circle.SetRewardToggle(true, _rewardPrefab);
                    // On the next level, if it has a reward, the shtick sits offset beside the
                    // reward. Outside match-3 it moves there at once; from match-3 the offset is
                    // kept for the later animated move.
                    if (unlockCount == i)
                    {
                        if (!_fromMatch3)
                        {
                            shtick.MoveShtickImmediately(_challenge.DCSO.map[unlockCount].circlePos + _posFixReward);
                        }
                        else
                        {
                            _posFixRewardToAnim = _posFixReward;
                        }
                    }
                }
            }
            else
            {
                circle.SetRewardToggle(false);
            }

            // Tracks join consecutive circles, so the last circle gets none.
            if (i < maxCount - 1)
            {
                var trackNumStr = tracks[i];
                int trackNum;
                // Only the first character is parsed. For example, "7lu" gives index 6 and the
                // sprite name "track_7".
                trackNum = int.Parse(trackNumStr[0].ToString()) - 1;

                var trackPart = Instantiate(_trackPrefab, tracksRoot, false);
                trackPart.name = "track_" + (trackNum + 1);
                var partRect = trackPart.GetComponent<RectTransform>();
                partRect.anchoredPosition = _challenge.DCSO.map[i].trackPos;
                var trackSprite = GetTrackSprite(trackPart.name);
                trackPart.SetTrack(trackSprite, trackSprite);

                if (trackNumStr.Contains("l"))
                {
                    trackPart.FlipTrack(flipLeft);
                }
                if (trackNumStr.Contains("u"))
                {
                    // The zero X in flipUp becomes the track's current X scale, so an up flip
                    // keeps a left flip applied just before it.
                    trackPart.FlipTrack(flipUp + new Vector3(trackPart.TrackTr().localScale.x, 0, 0));
                }
            }
        }
    }

    /// <summary>
    /// Runs only when the popup was opened from match-3. It scrolls to the circle just unlocked and
    /// then animates the shtick there; when the count equals the map length, it snaps to the last
    /// circle instead.
    /// </summary>
    private void MoveAnim()
    {
        var index = _challenge.GetCurrentMatch3UnlockCount();
        var count = index;
        if (count > 0)
        {
            if (count < _challenge.DCSO.map.Length)
            {
                CenterToItem(_challenge.DCSO.map[count].circlePos, 1, () =>
                {
                    OnCenterItemCallback(index);
                });
            }
            else if (count == _challenge.DCSO.map.Length)
            {
                CenterToItem(_challenge.DCSO.map[count - 1].circlePos, 1);
                shtick.MoveShtickImmediately(_challenge.DCSO.map[count - 1].circlePos);
            }
        }
    }

    /// <summary>
    /// pos is the unlock count from MoveAnim. The null check covers the scroll tween finishing
    /// after the Closed state has cleared _challenge.
    /// </summary>
    private void OnCenterItemCallback(int pos)
    {
        if (_challenge == null)
        {
            return;
        }
        shtick.MoveShtick(_challenge.DCSO.map[pos].circlePos + _posFixRewardToAnim, 1);
        // pos is at least 1 here, because MoveAnim calls this only for a positive count. The
        // reached circle's label fades out while the previous one fades in, both over one second,
        // like the shtick move.
        if (pos < circlesRoot.childCount)
        {
            var element = circlesRoot.GetChild(pos).GetComponent<UIChallengesProgressElement>();
            element.textElement.DOFade(0f, 1);
            var element2 = circlesRoot.GetChild(pos - 1).GetComponent<UIChallengesProgressElement>();
            element2.textElement.DOFade(1f, 1);
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").ShowHUD();
        timerUpdater.StopUpdater();
        // Also sets _isWindowClosing, so LimitScroll stops clamping.
        EnableShtick(false);
        _fromMatch3 = false;
    }

    public override void OnWindowStateChanged()
    {
        base.OnWindowStateChanged();
        if (CurrentState == WindowState.Opened)
        {
            if (_fromMatch3)
            {
                MoveAnim();
            }
            else
            {
                shtick.PlayShtickAI();
            }
        }
        else if (CurrentState == WindowState.Closed)
        {
            // Removes everything that OpenWindow and GenerateMap spawned, so the next open
            // rebuilds from scratch.
            foreach (RectTransform tr in bg1.rectTransform)
            {
                Destroy(tr.gameObject);
            }
            foreach (RectTransform tr in bg2)
            {
                Destroy(tr.gameObject);
            }
            foreach (RectTransform tr in tracksRoot)
            {
                Destroy(tr.gameObject);
            }
            foreach (RectTransform tr in circlesRoot)
            {
                Destroy(tr.gameObject);
            }
            foreach (RectTransform tr in titleImageBGRoot)
            {
                Destroy(tr.gameObject);
            }
            // The next open falls back to the playing challenge unless SetData runs again first.
            _challenge = null;
        }
    }

    public void OpenStartMatch3Window()
    {
        if (_challenge == null)
        {
            return;
        }
        // The level list is fetched first. The challenge is then marked in progress and its end
        // time saved before leaving for match-3.
        int[] levels = _challenge.GetMatch3Levels(true);
        _challenge.CurrentState = DailyChallengeState.Progress;
        _challenge.SaveEndTime();
        CloseWindow();
        // The popup closes and leaves the garden event queue before the level sequence and the
        // match-3 scene start.
        MonoSingleton<GameController>.Instance.GardenSceneGameEventsQueue.TryDequeueCurrentWindow();
        MonoSingleton<Match3Engine.LevelLoadController>.Instance.StartLevelSequence(levels);
        MonoSingleton<SceneLoader>.Instance.TryStartMatch3();
    }

    public void LimitScroll(Vector2 value)
    {
        if (_isWindowClosing)
        {
            return;
        }
        // Example: content 2000 high in an 800 viewport gives minY -1200. With a window of
        // 0.2..0.8, Y is clamped to -960..-240.
        float minY = -(content.sizeDelta.y - scrollRect.sizeDelta.y);
        float newSlValue = Mathf.Clamp(content.anchoredPosition.y, minY * _maxSlValue, minY * _minSlValue);
        content.anchoredPosition = new Vector2(content.anchoredPosition.x, newSlValue);
        // Hides the shtick once this combined Y leaves BOTTOM_LIMIT_Y..TOP_LIMIT_Y.
        var scrollY = content.anchoredPosition.y + shtick.GetRectTr().anchoredPosition.y;
        shtick.gameObject.SetActive(!(scrollY < BOTTOM_LIMIT_Y || scrollY > TOP_LIMIT_Y));
    }

    public void CenterToItem(Vector2 obj, float duration, TweenCallback onComplete = null)
    {
        // Puts obj in the middle of the viewport. For example, a circle at Y 1000 in an 800-high
        // viewport gives content Y -600.
        float yPos = -(obj.y - scrollRect.sizeDelta.y / 2f);
        content.DOAnchorPosY(yPos, duration).OnComplete(() => {
            if(onComplete != null)
            {
                onComplete();
            }
        });
    }

    /// <summary>
    /// levelNum is 1-based. The reward object is built from the challenge's reward data for that
    /// level, and the reward popup opens in info mode with the shtick disabled until that popup
    /// closes.
    /// </summary>
    public void OpenRewardInfo(int levelNum)
    {
        if (_challenge == null)
        {
            return;
        }
        UIChallengeRewardPopUp rewardPop = UIMainController.Instance.GetWindow<UIChallengeRewardPopUp>("ChallengeRewardPopup");
        var cRewardData = _challenge.GetRewardByLevelNumber(levelNum);
        var rew = BaseReward.CreateRewardByType(cRewardData.type, cRewardData.amount, cRewardData.reqName, cRewardData.additionalName);
        rewardPop.SetData(_challenge, cRewardData, rew, true);
        EnableShtick(false);
        rewardPop.OpenWindow();
    }

    public void EnableShtick(bool status)
    {
        // Disabling the shtick also freezes LimitScroll, and enabling it resumes clamping.
        _isWindowClosing = !status;
        shtick.gameObject.SetActive(status);
        if (status)
        {
            shtick.PlayShtickAI();
        }
        else
        {
            shtick.StopShtickAI();
        }
    }
}
