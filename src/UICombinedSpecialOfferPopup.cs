/*
 * Shows a combined special offer as one popup that holds a child popup for each mini pack, laid
 * out in a controlled grid, plus an optional countdown. Init builds the children from the offer
 * and its settings asset, matching them by index. UpdateElements later prunes sold-out one-time
 * packs, recalculates the layouts and starts or stops the timer. Opening and closing are passed on
 * to every child, and a purchase event closes the whole popup.
 */
using ControlledLayout;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class UICombinedSpecialOfferPopup : UIBaseSpecialOfferPopup
{
    public GameObject _timerElement;
    public UIUpdater _timerUpdater;
    public TMPro.TMP_Text _timerTextElement;
    /// <summary>
    /// Children currently shown; AddPack and RemovePack keep this list in step with packsLayout's
    /// children.
    /// </summary>
    private List<UIBaseSpecialOfferPopup> allPacks = new List<UIBaseSpecialOfferPopup>();
    public UIControlledGrid packsLayout;
    /// <summary>
    /// Hours, minutes and seconds, each padded to two digits.
    /// </summary>
    [SerializeField] private string _timerTemplate = "{0:00}:{1:00}:{2:00}";

    public override void Init(ISpecialOffer specialOffer, SpecialOfferSO specialOfferSO)
    {
        base.Init(specialOffer, specialOfferSO);

        // Without a layout no children are created, so the combined popup shows only its own
        // content.
        if (packsLayout != null)
        {
            var packs = _specialOffer as CombinedSpecialOffer;
            var packsSO = _specialOfferSO as CombinedSpecialOfferSO;
            for (int i = 0; i < packs.miniPacks.Length; i++)
            {
                var pack = packs.miniPacks[i];
                // One-time packs that are already sold out are skipped; packs that can be bought
                // again stay even when sold out.
                if (pack.IsSoldOut() && pack.OneTimePurchase)
                    continue;

                // Pack i uses the settings entry at the same index i, so the offer's packs and the
                // settings' packs must line up.
                var newPack = packsSO.GetPackSO(i).GetSpecialOfferPopup(pack);

                AddPack(newPack);              
                if (!newPack.gameObject.activeSelf)
                    newPack.OpenPopup();
            }
        }

        UpdatePacks();
    }

    public override void OpenWindow(ISpecialOffer specialOffer, SpecialOfferSO specialOfferSO)
    {
        base.OpenWindow(specialOffer, specialOfferSO);

        for (int i = 0; i < allPacks.Count(); i++)
        {
            allPacks[i].OpenWindow();
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        for (int i = 0; i < allPacks.Count(); i++)
        {
            allPacks[i].CloseWindow();
        }
    }

    public override void UpdateElements()
    {
        base.UpdateElements();
        UpdatePacks();
        UpdateTimerElemets();
    }

    /// <summary>
    /// Only ProductPurchased is handled: it closes this popup and, through CloseWindow, every
    /// child. Other events are ignored and base is not called.
    /// </summary>
    public override void ReceiveUIEvents(UIEventsArgs args)
    {
        switch (args.eventType)
        {
            case UIEventType.ProductPurchased:
                CloseWindow();
                break;
            default:
                break;
        }
    }

    public void UpdatePacks()
    {
        // Walks backwards because RemovePack deletes from allPacks during the loop.
        for (int i = allPacks.Count() - 1; i >= 0; i--)
        {
            var pack = allPacks[i]._specialOffer as SpecialOfferMiniPack;
            if (pack != null && pack.OneTimePurchase && pack.IsSoldOut())
                RemovePack(allPacks[i]);
        }

        if (packsLayout)
        {
            // The grid is laid out first, then each child that implements IWithLayout lays out its
            // own content.
            packsLayout.CalculateLayout();
            for (int i = 0; i < allPacks.Count(); i++)
            {
                if (allPacks[i] is IWithLayout)
                    (allPacks[i] as IWithLayout).CalculateLayout();
            }
        }
    }                                 

    public void AddPack(UIBaseSpecialOfferPopup pack)
    {
        AddChildPopup(pack, false);
        allPacks.Add(pack);
        // Registers the child with the grid, then reparents it; SetParent keeps the world
        // transform, so the local scale is reset to one afterwards.
        packsLayout.AddChild(pack.transform as RectTransform);
        pack.transform.SetParent(packsLayout.transform);
        pack.transform.localScale = Vector3.one;
    }

    public void RemovePack(UIBaseSpecialOfferPopup pack)
    {
        allPacks.Remove(pack);
        // Takes it out of the grid's child list directly and closes it; the GameObject is not
        // destroyed here.
        packsLayout.rectChildren.Remove(pack.transform as RectTransform);
        pack.CloseWindow();
    }

    private void UpdateTimerElemets()
    {
        if (_timerElement != null)
        {
            if (_specialOffer.IsTimedOffer())
            {
                // Called on every UpdateElements while the offer is timed, with UpdateTimerText as
                // the tick and 1 as the interval argument.
                _timerUpdater.StartUpdater(UpdateTimerText, 1);
                _timerElement.SetActive(true);
            }
            else
            {
                _timerUpdater.StopUpdater();
                _timerElement.SetActive(false);
            }
        }
    }                             
                                 
    private void UpdateTimerText()
    {
        // An expired offer closes the popup instead of showing a zero timer.
        if (_specialOffer.Expired)
        {
            CloseWindow();
        }
        else
        {
            var secondsLeft = _specialOffer.GetSecondsLeft();
            if (secondsLeft >= 0)
            {
                var deltaSpan = new TimeSpan(0, 0, secondsLeft);
                // Hours come from TotalHours, so they can exceed 23: 90061 seconds shows as
                // "25:01:01" with the default template. A negative count leaves the text
                // unchanged.
                int hours = (int)Math.Floor(deltaSpan.TotalHours);
                _timerTextElement.text = string.Format(_timerTemplate, hours, deltaSpan.Minutes, deltaSpan.Seconds);
            }
        }
    }
}
