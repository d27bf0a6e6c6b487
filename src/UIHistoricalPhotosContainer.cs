/*
 * Keeps pooled historical-photo elements in step with the journal. Photos not yet present are
 * added, every listed photo has its image refreshed, and then the base container update runs.
 */
using UnityEngine;
using UnityEngine.UI; 

public class UIHistoricalPhotosContainer : UIContainerWithPool<UIHistoricalPhoto, HistoricalPhoto>
{

    protected override string GetKey(HistoricalPhoto origin)
    {
        return origin.Id;
    }

    public override void UpdateContainer()
    {
        var photos = MonoSingleton<GameController>.Instance.Journal.GetAllHistoricalPhotos();
        foreach (HistoricalPhoto photo in photos)
        {
            if (!Contains(photo))
            {
                Add(photo,false);
            }
            GetByOrigin(photo).UpdateImage();
        }
        base.UpdateContainer();
    }

}
