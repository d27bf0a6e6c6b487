/*
 * Keeps pooled story-photo elements in step with the journal. Photos not yet present are added,
 * each listed photo's image is refreshed, and then the base container update runs.
 */
using UnityEngine;
using UnityEngine.UI; 

public class UIStoryPhotosContainer : UIContainerWithPool<UIStoryPhoto, StoryPhoto>
{

    protected override string GetKey(StoryPhoto origin)
    {
        return origin.Id;
    }

    public override void UpdateContainer()
    {
        var photos = MonoSingleton<GameController>.Instance.Journal.GetAllStoryPhotos();
        foreach (StoryPhoto photo in photos)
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
