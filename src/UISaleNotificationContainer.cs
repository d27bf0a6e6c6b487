/*
 * Keeps a single sale notification on screen. Showing a different offer clears the held element
 * and creates a new one, keyed by offer Id, from that offer's SpecialOfferSO, while hiding only
 * deactivates elements.
 */
using UnityEngine;
using UI;

public class UISaleNotificationContainer : UIContainer<UISaleNotificationElement, SpecialOffer> 
{
    public void ShowNotification(SpecialOffer origin)
    {
        if (!Contains(origin))
        {
            Clear();
            Add(origin);
        }
        GetByOrigin(origin).gameObject.SetActive(true);
    }

    public void HideNotification()
    {
        Foreach(x => x.gameObject.SetActive(false));
    }

    protected override string GetKey(SpecialOffer origin)
    {
        return origin.Id;
    }

    protected override UISaleNotificationElement GetInstance(SpecialOffer origin)
    {
        var so = MonoSingleton<GameController>.Instance.SpecialOffers.GetSpecialOfferSO(origin);
        var prefab =  so.GetNotificationElementPrefab();
        var instance = GameObject.Instantiate(prefab.gameObject).GetComponent<UISaleNotificationElement>();
        // Loads the new element's referenced assets before it is returned for display.
        AssetReferenceUtils.LoadAssets(instance.gameObject);
        return instance;
    }
}
