/*
 * Keeps pooled journal-friend elements in step with the journal. Friends not yet present are
 * added, each listed friend's image is refreshed, and then the base update runs.
 */
using UnityEngine;
using UnityEngine.UI; 

public class UIJournalFriendsContainer : UIContainerWithPool<UIJournalFriend, JournalFriend>
{

    protected override string GetKey(JournalFriend origin)
    {
        return origin.Id;
    }

    public override void UpdateContainer()
    {
        var photos = MonoSingleton<GameController>.Instance.Journal.GetAllJournalFriends();
        foreach (JournalFriend photo in photos)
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
