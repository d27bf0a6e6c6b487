/*
 * Runs game startup as a graph of promise-based operations linked with NextOp, each started when
 * its predecessor resolves. After the privacy policy, three branches run side by side: Facebook
 * SDK, then Facebook login, then server login; bundle list, then initial bundles, then dialog
 * registration; and scene loading. Location bundles wait for both the server login and the bundle
 * list. A relogin follows whichever bundle branch finishes first. The callback fires once bundles,
 * scene, location bundles and relogin are all resolved, while progress is polled through
 * GetProgressValue.
 */
using System;
using UnityEngine;
using Assets.Scripts.Core;
using Assets.Scripts.Server;
using DG.Tweening;
using RSG;

[CreateAssetMenu(fileName="GameLoader", menuName="Scriptable Objects/Game Loader")]
public class GameLoader : ScriptableObject, IGameLoader
{
    [SerializeField] private DialogDataBase MainDialog;
    
    private float _progressValue;

    #region IGameLoader
    
    public void Load(Action callback)
    {
        // Subscribed for the load and removed in the final Done handler, so unhandled promise
        // exceptions are logged only during startup.
        Promise.UnhandledException += OnUnhandledException;
        
        var privacyPolicyPromise = new ShowPrivacyPolicyOperation();
        // The root step is started directly; every other step is started by NextOp when the
        // promise it hangs on resolves.
        privacyPolicyPromise.Do();
        
        var initFbSdk = privacyPolicyPromise.NextOp(new InitFacebookSdkOperation());
        var startLoginFb = initFbSdk.NextOp(new FacebookLoginOperation());
        var loginInGameServer = startLoginFb.NextOp(new GameServerLoginOperation());
        
        // Branches off the privacy policy step, so it runs in parallel with the Facebook and
        // server login chain.
        var promise_get_bundle_list = privacyPolicyPromise.NextOp(new GetBundlesListOperation());
        var promise_load_initial_bundles = promise_get_bundle_list.NextOp(new LoadInitialBundlesOperation());
        promise_load_initial_bundles.Done(() =>
        {
            ResourceLocator.RegisterDialogs(MainDialog, () =>
            {
                ManagerLocator.Get<IDialogManager>().ProccessDialogs();
            });
        });
        
        // Both the server login and the bundle list must resolve before location bundles are
        // downloaded.
        var promise_get_location_bundle_list = Promise.All(loginInGameServer, promise_get_bundle_list)
            .NextOp(new DownloadLocationBundlesOperation());
        
        // Race resolves on the first of its inputs, so the relogin can start while the other
        // bundle branch is still running.
        var promise_check_login = Promise.Race(promise_load_initial_bundles, promise_get_location_bundle_list).NextOp(new GameServerReloginOperation());
        
        var promise_load_scene = privacyPolicyPromise.NextOp(new LoadSceneOperation());
        
        // The load counts as finished only when all four promises have resolved; a step that never
        // resolves blocks the callback.
        Promise.All(promise_load_initial_bundles, promise_load_scene, promise_get_location_bundle_list, promise_check_login)
            .Done(() =>
            {
                callback();
                Promise.UnhandledException -= OnUnhandledException;
            });
        
        // Stores the progress that Promise.All reports for the two bundle branches; this field is
        // what GetProgressValue returns.
        Promise.All(promise_load_initial_bundles,  promise_get_location_bundle_list).Progress(x => _progressValue = x);
    }

    private void OnUnhandledException(object sender, ExceptionEventArgs e)
    {
        // Combines the sender, the exception and its stack trace into one message, which is sent
        // both to the Unity console and to the server log.
        var message = sender + "\n" + e.Exception + "\n" + e.Exception.StackTrace;
        Debug.LogError(message);
        
        AppUtils.LogToUnityServer(message);
    }

    public float GetProgressValue()
    {
        return _progressValue;
    }
    
    #endregion
}
