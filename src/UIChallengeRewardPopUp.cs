/*
 * Shows one daily challenge reward, either as a sprite from the challenge's bundle or as an
 * instantiated reward prefab, in a reward mode or an info mode. SetData stores the challenge, the
 * reward data and the reward object, and OpenWindow builds the visual from them and toggles the
 * mode objects. CloseWindow then runs the follow-up for the reward type and clears the stored
 * references. The Closed state change destroys whatever was spawned under both reward roots.
 * Reward mode hides the game window's bottom elements for as long as the popup is open, while info
 * mode hands control back to the progress popup's shtick on close.
 */
using GameUtils;
using UnityEngine;
using UnityEngine.UI;

public class UIChallengeRewardPopUp : UIBaseWindow {
    /// <summary>
    /// Multiplier used in info mode for the icon size and the text height. For example, a 100x100
    /// icon becomes 150x150.
    /// </summary>
    private const float REWARD_INFO_SCALE_FACTOR = 1.5f;

    public RectTransform rewardsRoot;
    public RectTransform rewardsInfoRoot;
    public GameObject rewardMode;
    public GameObject infoMode;
    public GameObject _simpleRewards;
    public Image _imageReward;
    public GameObject aliceObj;
    public GameObject boxObj;
    public GameObject butPlay;

    private ChallengeRewardData _reward;
    private BaseReward _bReward;
    private RectTransform _rewardItem;
    private DailyChallenge _dc;
    /// <summary>
    /// True when the popup only describes a reward. It sets which objects are active and skips the
    /// granting follow-ups on close.
    /// </summary>
    private bool _infoMode;

    /// <summary>
    /// Only stores references, and nothing is built until OpenWindow. Omitting infoMode gives
    /// reward mode.
    /// </summary>
    public void SetData(DailyChallenge dc, ChallengeRewardData reward, BaseReward bReward, bool infoMode = false) {
        _reward = reward;
        _dc = dc;
        _bReward = bReward;
        _infoMode = infoMode;
    }

    public override void OpenWindow() {
        base.OpenWindow();
        if (!_infoMode) {
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").HideBottomElements();
        }
        // Without both a challenge and a reward object no reward visual is built, but the mode
        // toggles below still run.
        if (_dc != null && _bReward != null)
        {
            var type = _bReward.GetRewardType();
            switch (type)
            {
                // These types show a single sprite. It is loaded by the reward data's icon name
                // from the challenge's asset bundle rather than built from a prefab.
                case RewardType.Dress:
                case RewardType.Animal:
                case RewardType.PetSkin:
                case RewardType.BuildingProgress:
                case RewardType.BuildingCustomization:
                    _simpleRewards.SetActive(false);
                    _imageReward.gameObject.SetActive(true);
                    var sprite = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<Sprite>(_dc.DCSO.bundlesName, _reward.iconName);
                    _imageReward.sprite = sprite;
                    break;
                default:
                    _imageReward.gameObject.SetActive(false);
                    _simpleRewards.SetActive(true);
                    // Other types spawn a UI prefab chosen by the reward object. If the prefab is
                    // missing, the reward area stays empty.
                    string prefabName = _bReward.GetUIPrefabName();
                    GameObject thePrefab = ResourceManager.GetResource<GameObject>("RewardPrefabs", prefabName);
                    if (thePrefab != null) {
                        UIRewardItem rewardItem = Instantiate(thePrefab).GetComponent<UIRewardItem>();
                        rewardItem.SetReward(_bReward);
                        _rewardItem = rewardItem.GetComponent<RectTransform>();
                        // Passing false keeps the prefab's local layout relative to the chosen
                        // root. Info mode uses rewardsInfoRoot and reward mode uses rewardsRoot.
                        _rewardItem.SetParent(_infoMode ? rewardsInfoRoot : rewardsRoot, false);
                        if (_infoMode)
                        {
                            // Only the text height is scaled; its width stays as laid out.
                            rewardItem.iconRect.sizeDelta *= REWARD_INFO_SCALE_FACTOR;
                            var txt = rewardItem.textElement.rectTransform;
                            txt.sizeDelta = new Vector2(txt.sizeDelta.x, txt.sizeDelta.y * REWARD_INFO_SCALE_FACTOR);
                        }
                    }
                    break;
            }
        }
        rewardMode.SetActive(!_infoMode);
        infoMode.SetActive(_infoMode);
        aliceObj.SetActive(!_infoMode);
        boxObj.SetActive(!_infoMode);
        butPlay.SetActive(!_infoMode);
    }

    public override void OnWindowStateChanged() {
        base.OnWindowStateChanged();
        // Spawned items are removed only once the state reaches Closed, so each OpenWindow starts
        // with empty roots.
        if (CurrentState == WindowState.Closed) {
            foreach (RectTransform tr in rewardsRoot) {
                Destroy(tr.gameObject);
            }
            foreach (RectTransform tr in rewardsInfoRoot) {
                Destroy(tr.gameObject);
            }
        }
    }

    public override void CloseWindow() {
        base.CloseWindow();
        if (!_infoMode) {
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").ShowBottomElements();
        }
        // Follow-ups run only in reward mode. They switch on the stored reward data's type, not on
        // the reward object's type used in OpenWindow.
        if (_bReward != null && !_infoMode) {
            switch (_reward.type) {
                // These types hand the reward data's quest to the daily challenges controller
                // instead of animating the reward.
                case RewardType.Animal:
                case RewardType.PetSkin:
                case RewardType.BuildingProgress:
                case RewardType.BuildingCustomization:
                    MonoSingleton<GameController>.Instance.DailyChallenges.TryPlayChallengeAction(_reward.questToPlay);
                    break;
                // Dress rewards run the reward object's own post action.
                case RewardType.Dress:
                    _bReward.DoPostAction();
                    break;
                default:
                    // Without a quest, the spawned reward item is passed to the game window's
                    // reward animation. The final flag is true only for a BoosterReward.
                    if (string.IsNullOrEmpty(_reward.questToPlay)) {
                        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").RewardAnimation.PlayRewardAnimation(_bReward, _rewardItem, null, _bReward is BoosterReward);
                    }                    
                    else {
                        MonoSingleton<GameController>.Instance.DailyChallenges.TryPlayChallengeAction(_reward.questToPlay);
                    }
                    break;
            }                        
        }
        // Re-enables the progress popup's shtick, which OpenRewardInfo disabled before opening
        // this popup.
        if (_infoMode) {
            var progPop = UIMainController.Instance.GetWindow<UIChallengesProgressPopup>("ChallengeProgressPopup");
            progPop.EnableShtick(true);
        }
        
        // Clearing these means a later open without SetData builds no reward visual and uses
        // reward mode.
        _bReward = null;
        _rewardItem = null;
        _dc = null;
        _infoMode = false;
    }
}
