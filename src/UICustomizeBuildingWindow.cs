/*
 * Lets the player pick a skin for a building or a pet, previews it on the live object, and then
 * commits it or reverts it when the player accepts or declines. Each open method sets the shared
 * state: the customization type, the target building or character, the selected skin, the free and
 * preview-purchase flags and the callback. It then clears the pooled elements and refills them.
 * Element clicks, accept and decline all branch on the customization type. Accept and decline
 * finish in CloseCustomizeBuildingWindow, which invokes the callback with Accepted and closes the
 * window. An open method must run first, because the later handlers read the fields it sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CharacterSystem;
using UnityEngine;

public class UICustomizeBuildingWindow : UIBaseWindow
{
    private enum CustomizationType
    {
        Building,
        Pet
    }

    public UICustomizeElement customizeBuildingTemplate;
    public Transform customizeBuildingsRoot;
    public UIAdvancedLayoutGroup advancedLayoutGroup;
    public UICustomizeBuildingHint hintElement;
    public GameObject elementsPoolContainer;

    /// <summary>
    /// Holds the elements in the order they were created, so an index passed to SelectBuildingSkin
    /// matches the position in the sequence given to the fill method. It is cleared together with
    /// the pool.
    /// </summary>
    private readonly List<UICustomizeElement> _list = new List<UICustomizeElement>();

    private Action<PopupCallbackParameters> _callback;
    private Building _targetBuilding;

    private CharacterSystem.BaseCharacter _targetCharacter;
    private BuildingSkinOption _buildingSkinAfter;
    private string _characterSkinAfter;

    /// <summary>
    /// The skin that is framed and previewed on the building, and that OnAcceptBuilding commits.
    /// </summary>
    private BuildingSkinOption _buildingSelectedSkin;
    private string _petSelectedSkin;

    private bool _freeCustomization;
    private string _questId;
    private UIPool<UICustomizeElement> _elementsPool;
    /// <summary>
    /// Only OpenForBuildingsChoose can set this to a value; the other open methods set it to null.
    /// It is passed on to GetFreeCustomization and UnlockCustomiazation.
    /// </summary>
    private SourceParameters? _sourceParams;

    private CustomizationType _customizationType;
    /// <summary>
    /// Set to true by OpenForBuildingPurchase and to false by OpenForBuildingsChoose. It selects
    /// the building accept path and whether the building's glow is switched off on close.
    /// </summary>
    private bool _isPreviewPurchase;
    private BuildingCollectionElementBase purchasingBuildingSkin;
    /// <summary>
    /// True when OpenAnimalPurchase had to create the pet character for the preview, so that
    /// declining takes the character back off the scene.
    /// </summary>
    private bool shouldRemoveCharacterOnDecline;
    private AnimalSkinCollectionElement purchasingAnimalSkin;
    /// <summary>
    /// The pet's skin before the purchase preview, which OnDeclinePet restores.
    /// </summary>
    private string _characterSkinBefore;


    protected override void CreateWindow()
    {
        base.CreateWindow();
        // Every element is drawn from this pool, so ClearElements must run before each refill or
        // old elements stay in the container.
        _elementsPool = new UIPool<UICustomizeElement>(customizeBuildingTemplate, customizeBuildingsRoot, 3,
            elementsPoolContainer);
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        HideUI();
        if (hintElement)
        {
            hintElement.HideHint();
        }
    }

    public override void CloseWindow()
    {
        // Because the callback is cleared here, a second close in a row invokes it only once. This
        // happens when OnAcceptBuilding closes and OnAcceptButtonClick then closes again.
        _callback = null;
        base.CloseWindow();
    }

    public override void TryCloseWindowByEscapeButton()
    {
        // Escape acts like the decline button: it reverts the preview and closes through the same
        // path.
        OnDeclineButtonClick();
    }

    /// <summary>
    /// When values is given, it replaces the building's whole SkinOptions list in the UI. When
    /// selectedSkinOverride is given, that skin is previewed at once; otherwise the current skin is
    /// framed.
    /// </summary>
    public void OpenForBuildingsChoose(Building building, Action<PopupCallbackParameters> callback, bool freeCustomization = false, string questId = null, BuildingSkinOption selectedSkinOverride = null, IEnumerable<BuildingSkinOption> values = null, SourceParameters? sourceParams = null)
    {
        OpenWindow();
        _isPreviewPurchase = false;
        _customizationType = CustomizationType.Building;

        _callback = callback;

        _targetBuilding = building;
        // Read before any override preview is applied, so it holds the skin that was committed
        // when the window opened.
        _buildingSkinAfter = _targetBuilding.GetCurrentBuildingSkin();
        _sourceParams = sourceParams;

        if (selectedSkinOverride != null)
        {
            _buildingSelectedSkin = selectedSkinOverride;
            // Only the visual object changes here. Decline restores it through
            // UpdateGameObjectCurrentSkin.
            _targetBuilding.UpdateGameObjectSkin(selectedSkinOverride.Name,
                BuildingTransitionType.PreviewCustomization);
        }
        else
        {
            _buildingSelectedSkin = _targetBuilding.GetCurrentBuildingSkin();
        }

        _freeCustomization = freeCustomization;
        _questId = questId;
        var skinOptions = _targetBuilding.SkinOptions;
        // Clearing before filling keeps the _list indices aligned with the new skin sequence.
        ClearElements();
        var skinOptionsForUi = values ?? skinOptions.Values;
        FillContainerBuilding(skinOptionsForUi, freeCustomization);
        // The layout is rebuilt once all elements are added, so the group places the full set.
        advancedLayoutGroup.RebuildLayout();
    }
    
    private static void HideUI()
    {
        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").HideHUD();
    }

    /// <summary>
    /// Preview-purchase mode shows a single element for a shop lot. The building glows until
    /// CloseCustomizeBuildingWindow switches the glow off.
    /// </summary>
    public void OpenForBuildingPurchase(Action<PopupCallbackParameters> callback, BuildingCollectionElementBase lot)
    {
        OpenWindow();
        _isPreviewPurchase = true;
        _freeCustomization = false;
        _questId = null;

        _customizationType = CustomizationType.Building;
        _callback = callback;
        _sourceParams = null;
        _targetBuilding = lot.Building;
        _targetBuilding.SetGlowingEnabled(true);
        _buildingSkinAfter = _targetBuilding.GetCurrentBuildingSkin();
        _buildingSelectedSkin = lot.GetBuildingSkinOption();
        purchasingBuildingSkin = lot;
        _targetBuilding.UpdateGameObjectSkin(_buildingSelectedSkin.Name,
            BuildingTransitionType.PreviewCustomization);
        ClearElements();
        var element = CreateNewElement();
        element.SetBuildingSkinPreviewPurchase(_buildingSelectedSkin, lot);
        advancedLayoutGroup.RebuildLayout();
    }

    public void OpenAnimalChoose(AnimalSkinCollectionElement petElement, Action<PopupCallbackParameters> callback,
        bool freeCustomization = false, string questId = null, AnimalSkinCollectionElement selectedSkinOverride = null,
        List<AnimalSkinCollectionElement> values = null)
    {
        OpenWindow();
        _customizationType = CustomizationType.Pet;
        _callback = callback;

        _targetCharacter = petElement.Character;
        _sourceParams = null;
        _characterSkinAfter = _targetCharacter.GetCurrentCharacterSkin();

        if (selectedSkinOverride != null)
        {
            _petSelectedSkin = selectedSkinOverride.Id;
            _targetCharacter.SetCharacterSkin(selectedSkinOverride.Id);
        }
        else
        {
            _petSelectedSkin = _targetCharacter.GetCurrentCharacterSkin();
        }

        _freeCustomization = freeCustomization;
        _questId = questId;
        // Materialized into a list because FillContainerPet takes a List.
        var unlockedSkins = MonoSingleton<GameController>.Instance.MagicBox.GetUnlockedSkins(petElement.ElementName);
        var skinOptions = unlockedSkins.ToList();
        ClearElements();
        var skinOptionsForUi = values ?? skinOptions;
        FillContainerPet(skinOptionsForUi, freeCustomization);
        advancedLayoutGroup.RebuildLayout();
    }


    public void OpenAnimalPurchase(Action<PopupCallbackParameters> callback, AnimalSkinCollectionElement skinToPurchase,
        bool freeCustomization = false, string questId = null)    
    {
        OpenWindow();

        _customizationType = CustomizationType.Pet;
        _callback = callback;
        purchasingAnimalSkin = skinToPurchase;
        // A lot whose shop type is CharacterSkin already has its character. Otherwise a pet
        // character is created from the lot, and the lot is flagged for removal on decline.
        bool isCharacterVersionOfThisAnimailPreviewed = skinToPurchase.shopElementType == ShopElementType.CharacterSkin;
        shouldRemoveCharacterOnDecline = !isCharacterVersionOfThisAnimailPreviewed;
        if (!isCharacterVersionOfThisAnimailPreviewed)
        {
            MonoSingleton<GameController>.Instance.MyPets
                .CreatePetCharacter((AnimalCollectionElement)skinToPurchase);
            _targetCharacter = skinToPurchase.Character;
        }
        else
        {
            _targetCharacter = skinToPurchase.Character;
        }
        // The AI is stopped and the direction fixed so the pet holds still while it is previewed;
        // EnableCharacterAI turns the AI back on when the player declines.
        _targetCharacter.CharacterAI.Enable(false, true);
        _targetCharacter.MovementController.SetDirection(0);
        skinToPurchase.EnableObject();
        _targetCharacter = skinToPurchase.Character;
        // Captured before the purchased skin is applied, so decline can put the previous skin
        // back.
        _characterSkinBefore = _targetCharacter.GetCurrentCharacterSkin();
        // Paired with OnAcceptPet, which sets Locked to false, and OnDeclinePet, which sets it
        // back to true.
        skinToPurchase.UnlockElementSilent();
        _targetCharacter.SetCharacterSkin(skinToPurchase.SkinId);
        _sourceParams = null;
        _characterSkinAfter = skinToPurchase.SkinId;
        _freeCustomization = freeCustomization;
        _questId = questId;
        ClearElements();
        var skinOptions = new List<AnimalSkinCollectionElement>();
        skinOptions.Add(skinToPurchase);
        FillContainerPet(skinOptions, freeCustomization);
        advancedLayoutGroup.RebuildLayout();
    }

    /// <summary>
    /// Choosing a building skin commits through OnAcceptBuilding. A building preview purchase and
    /// every pet path first need ApprovePurchase. A false result returns without closing, so the
    /// window and the preview stay as they are.
    /// </summary>
    public void OnAcceptButtonClick()
    {
        switch (_customizationType)
        {
            case CustomizationType.Building:
                if (!_isPreviewPurchase)
                {
                    OnAcceptBuilding();
                }
                else
                {
                    if (!ApprovePurchase(purchasingBuildingSkin))
                        return;
                }

                break;
            case CustomizationType.Pet:
                if(!ApprovePurchase(purchasingAnimalSkin))
                    return;

                OnAcceptPet();
                break;
            default: throw new ArgumentOutOfRangeException();
        }

        CloseCustomizeBuildingWindow();
    }

    /// <summary>
    /// The shop's answer decides the purchase; true means the element was unlocked from
    /// customization.
    /// </summary>
    private bool ApprovePurchase(ShopElement collectionElement)
    {
        return MonoSingleton<GameController>.Instance.MyShop.TryUnlockElementFromCustomization(collectionElement);
    }

    private void OnAcceptPet()
    {
        purchasingAnimalSkin.Locked = false;
    }

    /// <summary>
    /// Free mode applies the selected skin and closes. In paid mode, a skin that is not purchased
    /// but purchasable is unlocked first. If the unlock fails, the building is redrawn with its
    /// committed skin and the bank popup opens on its offers tab.
    /// </summary>
    private void OnAcceptBuilding()
    {
        if (_freeCustomization)
        {
            _targetBuilding.GetFreeCustomization(_buildingSelectedSkin, _sourceParams);
            CloseCustomizeBuildingWindow();
            return;
        }

        // Example: Purchased false and NotPurchasable false tries the unlock. Purchased true, or
        // NotPurchasable true, goes straight to TryUpdateCustomization.
        if (!_buildingSelectedSkin.Purchased && !_buildingSelectedSkin.NotPurchasable)
        {
            if (!_targetBuilding.UnlockCustomiazation(_buildingSelectedSkin, _sourceParams))
            {
                _targetBuilding.UpdateGameObjectCurrentSkin(BuildingTransitionType.None);
                var bankPopup = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
                bankPopup.OpenPopup(x => { });
                bankPopup.OnOffersTabClick();
                // The source tag joins the building name and the skin name with an underscore, for
                // example "Barn" and "Red" give "Barn_Red".
                bankPopup.SetSource("default", "customization",
                    _targetBuilding.buildingName + "_" + _buildingSelectedSkin.Name);
            }
        }

        // Reached after a successful unlock, after a failed one, and when no unlock was needed.
        _targetBuilding.TryUpdateCustomization(_buildingSelectedSkin);

        CloseCustomizeBuildingWindow();
    }

    /// <summary>
    /// Reverts according to the customization type, then closes through the same path as accept.
    /// </summary>
    public void OnDeclineButtonClick()
    {
        switch (_customizationType)
        {
            case CustomizationType.Building:
                OnDeclineBuilding();
                break;
            case CustomizationType.Pet:
                OnDeclinePet();
                break;
            default: throw new ArgumentOutOfRangeException();
        }

        CloseCustomizeBuildingWindow();
    }

    private void OnDeclinePet()
    {
        Debug.LogError("todo");
        _targetCharacter.SetCharacterSkin(_characterSkinBefore);
        EnableCharacterAI();
        purchasingAnimalSkin.Locked = true;
        // When the preview created the pet, the pet found by the element name is disabled and
        // taken off the scene.
        if (shouldRemoveCharacterOnDecline)
        {
            var animalCollectionElement =
                MonoSingleton<GameController>.Instance.MagicBox.GetPetAnimalByName(purchasingAnimalSkin.ElementName);
            animalCollectionElement.DisableObject();
            MonoSingleton<GameController>.Instance.Characters.RemoveCharacterFromScene(
                animalCollectionElement.ElementName);
        }
        else
        {
            _targetCharacter.SetCharacterSkin(_characterSkinBefore);
        }
    }

    private void EnableCharacterAI()
    {
        _targetCharacter.CharacterAI.Enable(true, true);
    }

    /// <summary>
    /// Free mode applies the building's default skin through GetFreeCustomization. Paid mode only
    /// redraws the committed skin, which drops the preview.
    /// </summary>
    private void OnDeclineBuilding()
    {
        if (_freeCustomization)
        {
            _targetBuilding.GetFreeCustomization(_targetBuilding.GetDefaultCustomizeSkin(), _sourceParams);
        }
        else
        {
            _targetBuilding.UpdateGameObjectCurrentSkin(BuildingTransitionType.None);
        }
    }

    /// <summary>
    /// Indexes _list directly, so 0 is the first skin in fill order; an index outside the list
    /// throws from the List indexer.
    /// </summary>
    public void SelectBuildingSkin(int index)
    {
        OnElementClick(_list[index]);
    }
    
    private void ClearElements()
    {
        _elementsPool.DestroyAll();
        _list.Clear();
    }

    /// <summary>
    /// Adds one element per skin, frames the one whose Id equals _petSelectedSkin, and leaves every
    /// pet element unlocked.
    /// </summary>
    private void FillContainerPet(List<AnimalSkinCollectionElement> skinOptions, bool freeCustomization)
    {
        foreach (var skinOption in skinOptions)
        {
            var element = CreateNewElement();
            
            var shopElement = MonoSingleton<GameController>.Instance.MagicBox.GetShopElementById(skinOption.Id);
            
            element.SetPetSkin(skinOption, shopElement);
            if (skinOption.Id == _petSelectedSkin)
            {
                element.SetFrameEnabled(true);
            }
            
            element.SetLocked(false);
        }
    }

    /// <summary>
    /// A skin is locked only when it is NotPurchasable and not Purchased. For example,
    /// NotPurchasable true with Purchased false gives a locked element whose clicks are ignored,
    /// and NotPurchasable false never locks. A shop element is looked up only for purchasable
    /// skins.
    /// </summary>
    private void FillContainerBuilding(IEnumerable<BuildingSkinOption> skinOptions, bool freeCustomization)
    {
        foreach (BuildingSkinOption skinOption in skinOptions)
        {
            var element = CreateNewElement();
            ShopElement shopElement = null;
            if(!skinOption.NotPurchasable)
            {
                shopElement =
                    MonoSingleton<GameController>.Instance.MagicBox.GetShopElementForBuildingSkin(
                        _targetBuilding.buildingName, skinOption.Name);
            }
            var locked = skinOption.NotPurchasable && !skinOption.Purchased;
            element.SetBuildingSkin(skinOption, freeCustomization, locked);
            // The frame goes to the option that compares equal with == to the selected skin, so an
            // override has to match an entry in the shown sequence to be framed.
            if (skinOption == _buildingSelectedSkin)
            {
                element.SetFrameEnabled(true);
            }
            element.SetLocked(locked);
        }

    }

    private UICustomizeElement CreateNewElement()
    {
        var newElement = _elementsPool.Get();
        newElement.transform.SetParent(customizeBuildingsRoot, false);
        // A pooled element may still carry listeners from an earlier use; removing them stops one
        // click from also running handlers bound to a stale element.
        newElement.button.onClick.RemoveAllListeners();
        // The lambda captures this element, so each button reports its own element.
        newElement.button.onClick.AddListener(() => { OnElementClick(newElement); });
        _list.Add(newElement);
        return newElement;
    }

    private void OnElementClick(UICustomizeElement element)
    {
        switch (_customizationType)
        {
            case CustomizationType.Building:
                OnElementClickBuilding(element);
                break;
            case CustomizationType.Pet:
                OnElementClickPet(element);
                break;
            default: throw new ArgumentOutOfRangeException();
        }
    }

    private void OnElementClickPet(UICustomizeElement element)
    {
        Debug.LogError("todo");
    }
    /// <summary>
    /// Clicks on locked elements are ignored. Otherwise the hint is shown if one is assigned, the
    /// frame moves to this element alone, and its skin becomes the selection and is previewed.
    /// </summary>
    private void OnElementClickBuilding(UICustomizeElement element)
    {
        if (element.IsLocked())
            return;

        if (hintElement)
        {
            hintElement.ShowHint(element, _freeCustomization);
        }

        foreach (var customizeElement in _list)
        {
            customizeElement.SetFrameEnabled(false);
            
        }
        element.SetFrameEnabled(true);

        _buildingSelectedSkin = element.buildingSkinOption;
        _targetBuilding.UpdateGameObjectSkin(element.buildingSkinOption.Name,
            BuildingTransitionType.PreviewCustomization);
    }

    /// <summary>
    /// The glow is switched off only after a preview purchase, and the pet path also runs
    /// TrackPetCustomized. The callback then receives Accepted whether the player accepted or
    /// declined, and CloseWindow clears it.
    /// </summary>
    private void CloseCustomizeBuildingWindow()
    {
        if (_isPreviewPurchase)
        {
            _targetBuilding.SetGlowingEnabled(false);
        }

        switch (_customizationType)
        {
            case CustomizationType.Building:
                break;
            case CustomizationType.Pet:
                TrackPetCustomized();
                break;
            default: throw new ArgumentOutOfRangeException();
        }

        _callback?.Invoke(new PopupCallbackParameters {CallbackType = PopupCallbackType.Accepted});
        CloseWindow();
    }

    private void TrackPetCustomized()
    {
        Debug.LogError("todo");
    }
}
