/*
 * Drives the match-3 HUD. It fills counters from GameController, toggles panels through their
 * tween animations, gates the booster and pause buttons, and keeps one goal slot per collect id.
 * Counter refreshes for coins and stars can be frozen with LockUpdateProgress, while hearts always
 * refresh. Goal slots are built per level: ClearCollectPanel first, then AddSlotToCollectPanel for
 * each goal. After that, SetCollectPanelSlotData and GetCollectPanelSlotPos look slots up by the
 * same id. The tournament-points display is updated from SessionAssistant.logic after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using Match3Engine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The match-3 HUD: coins, stars and hearts, the goal panel, moves and points, the energy bar,
/// the booster buttons and their panel, the pause button and Alice the guide.
/// </summary>
public class HUDController : BaseDialogAdvanced
{
    public TMP_Text coinsCountTextElement;
    public TMP_Text starsCounterTextElement;
    public TMP_Text heartsCountTextElement;
    public UISimpleInfoPopUp availPopUp;
    public HammerBoosterButton HammerBoosterButton;
    public SwapBoosterButton SwapBoosterButton;
    public UIMatch3ProgressPanel ProgressPanel;
    public EnergyBar EnergyBarSlider;
    public UITweenMoveAnimation BoosterPanelTrans;
    public UITweenMoveAnimation UserPanelTrans;
    public UITweenMoveAnimation ProgressPanelTrans;
    public Button PauseButton;
    public GameObject AnimController;
    public Transform CoinsDestPoint;
    public GameObject BackGround;
    public bool cancelDisabled;

    /// <summary>
    /// Root of the visible HUD. HideHUD deactivates it while the dialog itself stays open.
    /// </summary>
    [SerializeField] private GameObject _hudRoot;
    [SerializeField] private GameObject _inventory;
    [SerializeField] private GameObject _selectedBoosterPanel;
    [SerializeField] private GameObject _slotsBlur;
    [SerializeField] private GameObject _alice;
    [SerializeField] private RectTransform _collectPanel;
    [SerializeField] private UICollectTaskInfo _collectSlotTemplate;
    [SerializeField] private ParticleSystem _tPointsEffect;

    /// <summary>
    /// Goal slots keyed by collect id. Entries can hold destroyed objects, which is why lookups
    /// test the slot as well as the key.
    /// </summary>
    private readonly Dictionary<int, UICollectTaskInfo> _collectSlots = new Dictionary<int, UICollectTaskInfo>();
    private bool _lockProgress;

    /// <summary>
    /// False when the panel reference is missing as well as when it is hidden.
    /// </summary>
    public bool IsBoosterButtonsShown => BoosterPanelTrans && BoosterPanelTrans.isElementShown;

    /// <summary>The level's window (Match3Window) is one of UIMain's windows, told of the UI events.</summary>
    private void Start()
    {
        // Includes inactive children, so the window is registered even if it starts disabled.
        UIMainController.Instance.AddWindow(GetComponentInChildren<UIMatch3Window>(true));
    }

    public EnergyBar GetEnergyBar()
    {
        return EnergyBarSlider;
    }

    public void ShowHUD()
    {
        // Opening only when closed keeps repeated ShowHUD calls from reopening the dialog. The
        // counters and booster buttons are then refreshed on every call.
        if (!IsOpened)
            Open();
        _hudRoot.SetActive(true);
        UpdateCoinsCount();
        UpdateStarsCount();
        UpdateHeartsCount();
        RefreshBoosterButtons();
    }

    public void HideHUD()
    {
        _hudRoot.SetActive(false);
    }

    public void ShowInventory()
    {
        _inventory.SetActive(true);
        UserPanelTrans.ShowElement();
    }

    public void HideInventory()
    {
        UserPanelTrans.HideElement();
    }

    /// <summary>Shows the inventory alone, over a hidden HUD.</summary>
    public void ShowOnlyInventory()
    {
        HideHUD();
        ShowInventory();
    }

    public void HideOnlyInventory()
    {
        _inventory.SetActive(false);
    }

    public void LockUpdateProgress(bool locked)
    {
        _lockProgress = locked;
    }

    public void UpdateCoinsCount()
    {
        // While progress is locked the text keeps its last value, so a later UpdateCoinsCount is
        // needed after unlocking.
        if (!_lockProgress)
            coinsCountTextElement.text = GameController.Instance.CurrencyGetter.GetCurrency(CrossCurrency.Coins).ToString();
    }

    public void UpdateStarsCount()
    {
        if (!_lockProgress)
            starsCounterTextElement.text = GameController.Instance.GetStars().ToString();
    }

    public void UpdateHeartsCount()
    {
        // The hearts text is optional, and it ignores the progress lock.
        if (heartsCountTextElement)
            heartsCountTextElement.text = GameController.Instance.GetHearts().ToString();
    }

    public void EnableButtons()
    {
        SetButtonsInteractable(true);
    }

    public void DisableButtons()
    {
        SetButtonsInteractable(false);
    }

    /// <summary>
    /// The hammer and swap buttons go through their own Interactable property, while the pause
    /// button is a plain Unity Button.
    /// </summary>
    private void SetButtonsInteractable(bool status)
    {
        HammerBoosterButton.Interactable = status;
        SwapBoosterButton.Interactable = status;
        PauseButton.interactable = status;
    }

    public void EnablePauseButton()
    {
        PauseButton.interactable = true;
    }

    public void DisablePauseButton()
    {
        PauseButton.interactable = false;
    }

    public void RefreshBoosterButtons()
    {
        HammerBoosterButton.Refresh();
        SwapBoosterButton.Refresh();
    }

    public void EnableBoosterPanel()
    {
        BoosterPanelTrans.ShowElement();
    }

    /// <summary>Opens or closes the booster buttons' panel.</summary>
    public void OnSettingsPressed(bool show)
    {
        if (show)
            BoosterPanelTrans.ShowElement();
        else
            BoosterPanelTrans.HideElement();
    }

    public void UpdateSelectedBoosterPanel(bool show)
    {
        _selectedBoosterPanel.SetActive(show);
    }

    public void BlurSlots()
    {
        _slotsBlur.SetActive(true);
    }

    public void UnblurSlots()
    {
        _slotsBlur.SetActive(false);
    }

    public void ShowAlice(bool animate, bool foreground = false)
    {
        _alice.SetActive(true);
        // The Show clip only plays when an Animation component exists.
        if (animate)
            _alice.GetComponent<Animation>()?.Play("Show");
        if (foreground)
            BringAliceToTheForeground();
    }

    public void HideAlice(bool animate = false)
    {
        // With animation, the object stays active here and only the Hide clip is played. Without
        // an Animation component, or with animate false, it is deactivated at once.
        if (animate && _alice.GetComponent<Animation>())
            _alice.GetComponent<Animation>().Play("Hide");
        else
            _alice.SetActive(false);
    }

    public void BringAliceToTheForeground()
    {
        // Moving Alice to the last sibling draws her above the other children of the same parent.
        _alice.transform.SetAsLastSibling();
    }

    public void PlayTPointsPartEffect()
    {
        _tPointsEffect.Play();
    }

    /// <summary>Shows the tripled points once the award has flown.</summary>
    public void ProcessX3TPoints(int points, float delay)
    {
        StartCoroutine(ShowTPointsRoutine(delay));
    }

    private IEnumerator ShowTPointsRoutine(float delay)
    {
        // Waits the given delay before playing the effect and updating the counter.
        yield return new WaitForSeconds(delay);
        PlayTPointsPartEffect();
        // The counter is only updated when a session logic exists. The particle effect plays
        // either way.
        if (SessionAssistant.logic)
            ProgressPanel.SetTPointsCount(SessionAssistant.logic.TournamentPoints);
    }

    /// <summary>Empties the goal panel for a new level.</summary>
    public void ClearCollectPanel()
    {
        foreach (var slot in _collectSlots.Values)
        {
            if (slot)
                Destroy(slot.gameObject);
        }

        // Clearing after destroying means AddSlotToCollectPanel always builds fresh slots for the
        // next level.
        _collectSlots.Clear();
    }

    public void AddSlotToCollectPanel(int id, int need)
    {
        // A new slot is made when the id is unknown or its object was destroyed. An existing live
        // slot is reused.
        if (!_collectSlots.TryGetValue(id, out var slot) || !slot)
        {
            slot = Instantiate(_collectSlotTemplate, _collectPanel, false);
            slot.gameObject.SetActive(true);
            slot.SetIcon(id);
            _collectSlots[id] = slot;
        }

        // Every add resets the collected count to 0, even for a reused slot.
        slot.SetData(0, need);
    }

    public void SetCollectPanelSlotData(int id, int collected, int need, bool animate)
    {
        var slot = GetCollectPanelSlot(id);
        // Updates for ids without a slot are ignored.
        if (!slot)
            return;
        slot.SetData(collected, need);
        if (animate)
            slot.PlayPulseAnimation();
    }

    public UICollectTaskInfo GetCollectPanelSlot(int id)
    {
        return _collectSlots.TryGetValue(id, out var slot) ? slot : null;
    }

    /// <summary>Where a piece of this goal flies to, in world space; null when the panel has no such goal.</summary>
    public Vector3? GetCollectPanelSlotPos(int id)
    {
        var slot = GetCollectPanelSlot(id);
        if (!slot)
            return null;
        // The slot's world position is converted to a screen point with no camera, then into world
        // space through FieldCamera, giving the point where pieces fly.
        return FieldCamera.ScreenToWorldPoint(RectTransformUtility.WorldToScreenPoint(null, slot.transform.position));
    }
}
