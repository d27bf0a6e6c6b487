/*
 * Handles clicks on a HUD booster button tied to BoosterType.Broom. If the booster is
 * level-locked, a click opens the "available from" popup. If none are owned, it starts a purchase.
 * Otherwise it toggles selection, swaps the ControlAssistant input visitor and deselects Swap. A
 * purchase goes through BuyBoosterDialog; when TryBuyBoosters fails, a bank popup opens and
 * retries the same amount. Refresh copies the GameController count and selection onto the button.
 * While the booster is selected, Refresh also locks swapping, disables pause and blurs the slots.
 */
using Match3Engine;
using Match3Engine.FUE;
using UnityEngine;

public class HammerBoosterButton : BoosterButton
{      
    private void Start()
    {   
        Refresh();
    }

    public void OnButtonClickAction()
    {   
        // The level lock is checked before _locked. A level-locked booster therefore shows the
        // popup with its minimum Match3 level even when the button is also marked locked.
        if (MonoSingleton<GameController>.Instance.IsBoosterLocked(BoosterType.Broom))
        {
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").availPopUp.SetData(ResourceManager.GetGameSettings().GetBoosterMinMatch3Level(BoosterType.Broom),"AvailableFrom");
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").availPopUp.OpenWindow();
            return;
        }
        
        if (_locked)
            return;
        
        MonoSingleton<AudioManager>.Instance.PlayDefaultUISound(AudioClipType.DefaultClick);

        // Without a GameController, a click only plays the sound.
        if (MonoSingleton<GameController>.HasInstance)
        {
            var amount = MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.Broom);
            // A count of zero or below sends the click to the purchase flow instead of toggling
            // selection.
            if (amount <= 0)
            {
                this.BuyBooster();
            }
            else
            {
                if (MonoSingleton<GameController>.Instance.IsBoosterSelected(BoosterType.Broom))
                {
                    MonoSingleton<GameController>.Instance.DeselectBooster(BoosterType.Broom);
                    // Deselecting restores the default input visitor, so board input goes back to
                    // normal handling.
                    MonoSingleton<ControlAssistant>.Instance.SetVisitor(Core.InputModule.GameHandlers.DefaultHandlerVisitor.GetInstance());
                }
                else
                {
                    MonoSingleton<GameController>.Instance.SelectBooster(BoosterType.Broom);
                    // Selecting installs the hammer input visitor, so board input is handled by
                    // the booster until it is deselected.
                    MonoSingleton<ControlAssistant>.Instance.SetVisitor(Core.InputModule.GameHandlers.HammerHandlerVisitor.GetInstance());
                    
                    // Deselects Swap so it does not stay selected at the same time as this
                    // booster.
                    if (MonoSingleton<GameController>.Instance.IsBoosterSelected(BoosterType.Swap))
                    {
                        MonoSingleton<GameController>.Instance.DeselectBooster(BoosterType.Swap);
                    }
                }

                ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").RefreshBoosterButtons();
            }
        }
    }

    private void BuyBooster()
    {
        ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("BuyBoosterDialog", (res) =>
        {
            if (res.CallbackType == PopupCallbackType.Accepted)
            {
                // The dialog's CustomData is cast to int and used as the number of boosters to
                // buy. If the purchase returns false, the bank popup opens with that same amount.
                bool flag = MonoSingleton<GameController>.Instance.TryBuyBoosters(BoosterType.Broom, (int) res.CustomData, true);

                if (!flag)
                {
                    ShowBankPopup((int) res.CustomData);
                }
            }

            // Runs for every dialog result, accepted or not, so the button is redrawn after the
            // dialog closes.
            Refresh();
        }, BoosterType.Broom, ResourceManager.GetGameSettings().GetBoosterPrice(BoosterType.Broom));
    }

    private void ShowBankPopup(int amount)
    {
        UIBankPopup dialog = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");

        dialog.OpenPopup(x =>
        {
            // When the bank popup calls back, the purchase is attempted once more. The button is
            // refreshed only if that attempt succeeds.
            if (MonoSingleton<GameController>.Instance &&
                MonoSingleton<GameController>.Instance.TryBuyBoosters(BoosterType.Broom, amount, true))
            {
                Refresh();
            }
        });
        dialog.BringToTheForeground();
        dialog.SetSource(AnalyticsUtils.GetLevelSourceTypeId(), "booster_hammer", AnalyticsUtils.GetChallengeId());
        dialog.HideHUDAndShowOnClose();
    }

    /// <summary>
    /// Re-reads the count and selection from GameController and applies the matching HUD side
    /// effects. Call it after anything that changes either value.
    /// </summary>
    public void Refresh()
    {
        if (MonoSingleton<GameController>.HasInstance)
        {
            var amount = MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.Broom);
            bool active = MonoSingleton<GameController>.Instance.IsBoosterSelected(BoosterType.Broom);

            this.uiButton.SetState(amount, active);

            // While selected, swapping is locked, the pause button is disabled and the slots are
            // blurred.
            if (active)
            {
                MonoSingleton<ControlAssistant>.Instance.LockSwap();
                ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").DisablePauseButton();
                ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").BlurSlots();
            }
            else
            {
                MonoSingleton<ControlAssistant>.Instance.UnlockSwap();
                // If Swap is still selected, the pause button and slot blur are left as they are.
                // The pause button also stays disabled while a FUE step is in progress.
                if (!MonoSingleton<GameController>.Instance.IsBoosterSelected(BoosterType.Swap))
                {
                    if (FUEController.fueInProgress == null)
                    {
                        ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").EnablePauseButton();
                    }

                    ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").UnblurSlots();
                }
            }
        }
        else
        {
            // With no GameController, the button shows a count of zero and no highlight, which
            // means the plus icon is shown.
            this.uiButton.SetState(0, false);
        }
    }
}
