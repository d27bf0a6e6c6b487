/*
 * Shows one plant in the garden list: its sprite scaled to fit, locked or unlocked visuals, a
 * watering timer, and buttons to water the plant or take its reward. Button clicks go to
 * GameController's Plantation with the plantation that shares this element's Id, then the status
 * icons are redrawn from the element's new pour state. Selection is coordinated through the parent
 * UIGardenContainer's selectedPlantElement.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlantElement : UILockedObject, IInformative
{
    public GameObject NeedPourIcon;
    public GameObject GetRewardIcon;
    public GameObject BetweenPourIcon;
    public Button GetRewardButton;
    public Button PourPlantButton;
    public Image TimerLineImage;

    public GameObject CurrentSeedCountT;
    public GameObject[] SeedCircles;

    public void Init()
    {
        // Origin must be set before Init, and the direct cast assumes it is a PlantElement.
        var plantElement = (PlantElement) Origin;
        PhotoImage.sprite = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<Sprite>("uibundle", plantElement.SpriteName);
        PhotoImage.SetNativeSize();
        // Dividing by the larger ratio fits the native size inside 280 by 320 and keeps the aspect
        // ratio. For example, 560 by 320 gives ratios 2 and 1 and becomes 280 by 160; smaller
        // sprites are scaled up.
        PhotoImage.rectTransform.sizeDelta /=
            CalculateScaleCoef(PhotoImage.rectTransform, 280, 320);
    }

    private float CalculateScaleCoef(RectTransform tex, int maxX, int maxY)
    {
        var coefX = tex.sizeDelta.x / maxX;
        var coefY = tex.sizeDelta.y / maxY;

        return coefX < coefY ? coefY : coefX;
    }

    public override void UpdateImage()
    {
        var plantElement = Origin as PlantElement;
        
        // Status icons are refreshed only for unlocked plants; a locked plant keeps whatever icon
        // state it had.
        if (!Origin.Locked)
        {
            ActiveSprite.SetActive(true);
            LockedSprite.SetActive(false);

            ShowProgressIcon(plantElement.currentPourState);
        
            textElement.gameObject.SetActive(true);
            textElementWhenLocked.gameObject.SetActive(false);
        }
        else
        {            
            LockedSprite.SetActive(true);
            ActiveSprite.SetActive(false);
            
            textElement.gameObject.SetActive(false);
            textElementWhenLocked.gameObject.SetActive(true);
        }
        SetBottomTextValue();
    }

    public override void Awake()
    {
        base.Awake();
        GetRewardButton.onClick.AddListener(OnButtonTakeRewardClick);
        PourPlantButton.onClick.AddListener(OnButtonPourPlantClick);
    }

    public void Update()
    {
        var plantElement = Origin as PlantElement;
        // The timer fill is updated every frame, but only while the plant waits between pours.
        // Image.fillAmount is clamped to 0–1.
        if (plantElement != null && plantElement.currentPourState == PlantElement.PlantPourStatus.BetweenPour)
        {
            TimerLineImage.fillAmount = plantElement.remainingTimeForNextPour;
        }
    }
    private void ShowProgressIcon(PlantElement.PlantPourStatus state)
    {
        // Each handled state shows exactly one status icon and at most one button, with
        // BetweenPour showing no button. Unhandled states change nothing.
        switch (state)
        {
            case PlantElement.PlantPourStatus.BetweenPour:
                NeedPourIcon.SetActive(false);
                GetRewardIcon.SetActive(false);
                BetweenPourIcon.SetActive(true);
                
                PourPlantButton.gameObject.SetActive(false);
                GetRewardButton.gameObject.SetActive(false);
                
                break;
            case PlantElement.PlantPourStatus.NeedWater:
                NeedPourIcon.SetActive(true);
                GetRewardIcon.SetActive(false);
                BetweenPourIcon.SetActive(false);

                PourPlantButton.gameObject.SetActive(true);
                GetRewardButton.gameObject.SetActive(false);
                break;
            case PlantElement.PlantPourStatus.GetReward:
                GetRewardIcon.SetActive(true);
                NeedPourIcon.SetActive(false);
                BetweenPourIcon.SetActive(false);

                PourPlantButton.gameObject.SetActive(false);
                GetRewardButton.gameObject.SetActive(true);
                break;
        }
    }

    public void SetBottomTextValue()
    {
        // The key is "MyGarden." plus the Id, read from the Journal category.
        textElement.text = Language.Get("MyGarden." + Origin.Id, "Journal");
    }

    public void OnButtonPourPlantClick()
    {
        var plantElement = Origin as PlantElement;
        if (plantElement != null)
        {
            // The plantation is found by this element's Id, and the icons are redrawn from the
            // state PourPlantation leaves on the element.
            MonoSingleton<GameController>.Instance.Plantation.PourPlantation(plantElement,
                MonoSingleton<GameController>.Instance.Plantation.GetPlantationById(Origin.Id));
            ShowProgressIcon(plantElement.currentPourState);
        }
    }

    private void OnButtonTakeRewardClick()
    {
        var plantElement = Origin as PlantElement;
        if (plantElement != null)
        {
            // Same flow as watering, applied to taking the reward.
            MonoSingleton<GameController>.Instance.Plantation.TakeReward(plantElement,
                MonoSingleton<GameController>.Instance.Plantation.GetPlantationById(Origin.Id));
            ShowProgressIcon(plantElement.currentPourState);
        }
    }
    
    public override void OnIconSkinClick()
    {
        var gardenContainer = ParentContainer as UIGardenContainer;

        if (gardenContainer != null)
        {
            // The previous selection is switched off before this one is recorded. If this element
            // was already selected, it goes off and then back on.
            if (gardenContainer.selectedPlantElement != null)
            {
                gardenContainer.selectedPlantElement.SetState(false);
            }

            gardenContainer.selectedPlantElement = this;
        }
        // Outside a garden container, the element is just switched on without selection tracking.
        SetState(true);
    }

    public string GetInformationID()
    {
        // Reports the plant's Id as its information key.
        return Origin.Id;
    }
}
