/*
 * Container of photo fragment views keyed by fragment Id. UpdateContainer adds views only for
 * fragments not yet present and removes none, then refreshes the position and sprite of every view
 * it holds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPhotoFragmentsContainer : UIContainer<UIPhotoFragment, PhotoFragment>
{

    protected override string GetKey(PhotoFragment origin)
    {
        return origin.Id.ToString();
    }

    public void UpdateContainer(IEnumerable<PhotoFragment> fragments)
    {
        foreach (var fragment in fragments)
        {
            if (!Contains(fragment))
            {
                Add(fragment, false);
            }
        }

        Foreach(UpdateFragment);
    }

    private void UpdateFragment(UIPhotoFragment fragment)
    {
        fragment.UpdateFragment();
    }
}
