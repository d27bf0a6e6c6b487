/*
 * HUD button for the swap booster. A click first checks the level lock and shows an availability
 * popup if the booster is locked. With boosters in stock, it toggles selection and switches the
 * input handler between swap and default; with none left, it opens a purchase dialog, falling back
 * to the bank popup when buying fails. Refresh syncs the button with the count and selection and
 * blurs or unblurs the slots and the pause button to match.
 */
using Match3Engine;
using UnityEngine;

public class SwapBoosterButton : BoosterButton
{
    private void Start()
    {
        this.Refresh();
    }

    public void OnButtonClickAction()
    {
        if (MonoSingleton<GameController>.Instance.IsBoosterLocked(BoosterType.Swap))
        {
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").availPopUp.SetData(ResourceManager.GetGameSettings().GetBoosterMinMatch3Level(BoosterType.Swap), "AvailableFrom");
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").availPopUp.OpenWindow();
            return;
        }
        // _locked is checked after the level-lock popup, so a locked button still shows that
        // popup.
        if (this._locked)
        {
            return;
        }
        MonoSingleton<AudioManager>.Instance.PlayDefaultUISound(AudioClipType.DefaultClick);
        if (MonoSingleton<GameController>.HasInstance)
        {
            // A count of zero or less opens the buy dialog instead of selecting the booster.
            if (MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.Swap) <= 0)
            {
                this.InitBooster();
                return;
            }
            if (MonoSingleton<GameController>.Instance.IsBoosterSelected(BoosterType.Swap))
            {
                MonoSingleton<GameController>.Instance.DeselectBooster(BoosterType.Swap);
                MonoSingleton<ControlAssistant>.Instance.SetVisitor(Core.InputModule.GameHandlers.DefaultHandlerVisitor.GetInstance());
            }
            else
            {
                MonoSingleton<GameController>.Instance.SelectBooster(BoosterType.Swap);
                MonoSingleton<ControlAssistant>.Instance.SetVisitor(Core.InputModule.GameHandlers.SwapBoosterHandlerVisitor.GetInstance());
                // Selecting swap also deselects the broom booster, so both are never left selected
                // by this click.
                if (MonoSingleton<GameController>.Instance.IsBoosterSelected(BoosterType.Broom))
                {
                    MonoSingleton<GameController>.Instance.DeselectBooster(BoosterType.Broom);
                }
            }
            // Refreshes all booster buttons so that the broom button also shows any deselection.
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").RefreshBoosterButtons();
        }
    }

    private void InitBooster()
    {
        // The dialog receives the booster type and its price; on Accepted, CustomData is cast to
        // int as the amount to buy, and a failed purchase opens the bank popup for that amount.
        // Refresh runs whatever the result.
        ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("BuyBoosterDialog", delegate (PopupCallbackParameters res)
        {
            if (res.CallbackType == PopupCallbackType.Accepted && !MonoSingleton<GameController>.Instance.TryBuyBoosters(BoosterType.Swap, (int)res.CustomData, true))
            {
                this.ShowBankPopup((int)res.CustomData);
            }
            this.Refresh();
        }, new object[]
        {
            BoosterType.Swap,
            ResourceManager.GetGameSettings().GetBoosterPrice(BoosterType.Swap)
        });
    }

    private void ShowBankPopup(int amount)
    {
        UIBankPopup window = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
        // After the bank popup returns, the purchase is retried for the same amount, and the
        // button is refreshed only if it succeeds.
        window.OpenPopup(delegate (PopupCallbackParameters x)
        {
            if (MonoSingleton<GameController>.Instance && MonoSingleton<GameController>.Instance.TryBuyBoosters(BoosterType.Swap, amount, true))
            {
                this.Refresh();
            }
        });
        window.BringToTheForeground();
        window.SetSource(AnalyticsUtils.GetLevelSourceTypeId(), "booster_swap", AnalyticsUtils.GetChallengeId());
        window.HideHUDAndShowOnClose();
    }

    public void Refresh()
    {
        // Does nothing when there is no GameController or the swap booster is locked for this
        // level.
        if (MonoSingleton<GameController>.HasInstance && !MonoSingleton<GameController>.Instance.IsBoosterLocked(BoosterType.Swap))
        {
            int boosterCount = MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.Swap);
            bool isSelected = MonoSingleton<GameController>.Instance.IsBoosterSelected(BoosterType.Swap);
            this.uiButton.SetState(boosterCount, isSelected);
            // While swap is selected the pause button is disabled and the slots are blurred; when
            // neither swap nor broom is selected the slots are unblurred, and the pause button
            // comes back only if FUEController.fueInProgress is null.
            if (isSelected)
            {
                ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").DisablePauseButton();
                ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").BlurSlots();
            }
            else if (!MonoSingleton<GameController>.Instance.IsBoosterSelected(BoosterType.Broom))
            {
                if(FUEController.fueInProgress == null)
                {
                    ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").EnablePauseButton();
                }
                ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").UnblurSlots();
            }
        }
    }
}
