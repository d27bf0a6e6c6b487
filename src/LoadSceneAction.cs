/*
 * Finishes its action step at once and then asks SceneLoader to load sceneName. The callback
 * passed to Load stops the action manager and unloads all location bundles.
 */
using Assets.Scripts.Cutscene;

public class LoadSceneAction : ScActionBase
{
    public string sceneName;

    public override void Start()
    {
        base.Start();
        Finish();//do not wait animation
        LoadScene();
    }

    public override void ForceFinish()
    {
        base.ForceFinish();
    }

    public void LoadScene()
    {
        MonoSingleton<SceneLoader>.Instance.Load(sceneName, () =>
        {
            MonoSingleton<ActionManager>.Instance.Stop(true);
            MonoSingleton<GameController>.Instance.Locations.UnloadAllLocationBundles();
            
        }, false);
    }
}
