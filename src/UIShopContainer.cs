/*
 * Keeps shop elements in step with MagicBox's collection lots. UpdateContainer adds missing
 * elements, refreshes each one and hides every skin of a locked lot from my shop. It then reorders
 * the elements and shows a no-items text when MyShop shows nothing, before the base update runs.
 * Elements are keyed by origin Id and get this container as their parent.
 */
using System.Linq;
using UnityEngine;

public class UIShopContainer : UICollectionContainerBase
{
    [HideInInspector]
    public UICollectionElement selectedShopElement;

    protected override string GetKey(BaseLockedObject origin)
    {
        return origin.Id;
    }

    protected override UILockedObject Add(BaseLockedObject origin, bool spamToSpecialRoot = false)
    {
        var element =  base.Add(origin, spamToSpecialRoot);
        element.ParentContainer = this;
        return element;
    }

    public override void UpdateContainer()
    {
        var shop = MonoSingleton<GameController>.Instance.MagicBox.GetCollectionLots();
        foreach (var element in shop)
        {
            UICollectionElement uiC;
            // Existing elements are reused, so repeated updates never duplicate them.
            if (!Contains(element))
            {
                uiC = (UICollectionElement) Add(element);
            }
            else
            {
                uiC = (UICollectionElement)GetByOrigin(element);
            }

            uiC.ShowInMyShop(element.visibleInMyShop);
            uiC.Init(element.shopElementType);
            uiC.UpdateImage();           
        }

        //HideSkins
        foreach (var skinName in MonoSingleton<GameController>.Instance.MagicBox.GetAllSkinsDictionary().Keys)
        {
            var repSkin = MonoSingleton<GameController>.Instance.MagicBox.GetObjectLotByName(skinName);
            if(repSkin == null)
            {
                continue;
            }

            // Only locked lots matter here: all their skins are hidden, overriding the
            // visibleInMyShop value applied above.
            if(!repSkin.Locked)
            {
                continue;
            }

            var allSkinsDic = MonoSingleton<GameController>.Instance.MagicBox.GetAllSkinsDictionary();
            foreach (var skin in allSkinsDic[repSkin.ElementName].Values)
            {
                var s = (UICollectionElement) GetByOrigin(skin);
                s.ShowInMyShop(false);
            }
        }
   
        var items = GetAllItems();
        // Order: ElementName, then locked before unlocked, then hidden before visible (false sorts
        // first), then buyable first. Moving each element to last sibling in this order makes the
        // on-screen order match.
        var sorted = items.OrderBy(x => ((ShopElement)x.Value.Origin).ElementName)
            .ThenByDescending(x => ((ShopElement)x.Value.Origin).Locked)
            .ThenBy(x => ((ShopElement)x.Value.Origin).visibleInMyShop)
            .ThenBy(x => !((ShopElement)x.Value.Origin).CanBuy)
            .Select(x => x.Value)
            .ToList();

        foreach (var element in sorted)
        {
            element.transform.SetAsLastSibling();
        }

        // The no-items text follows MyShop's shown count, not this container's elements.
        ShowNoItemsText(MonoSingleton<GameController>.Instance.MyShop.GetShowedItemsCount == 0);
        base.UpdateContainer();
    }
}
