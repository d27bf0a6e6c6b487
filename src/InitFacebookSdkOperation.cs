/*
 * Waits until the end of the current frame, then initializes the Facebook SDK and resolves in its
 * completion callback.
 */
using System.Collections;
using Assets.Scripts.Core;
using UnityEngine;

public class InitFacebookSdkOperation : GameLoadOperation
{
    public override void Do()
    {
        InvokeHelper.Invoke(DoCoroutine());
    }

    private IEnumerator DoCoroutine()
    {
        yield return new WaitForEndOfFrame();
        
        MonoSingleton<SocialController>.Instance.FriendsPlatform.InitFbSdk(() =>
        {
            Resolve();
        });
    }
}
