using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Moves the game between its scenes behind the loading screen and tells the listeners of each
/// change (from, to) once the new scene is ready. It also runs the game's first load.
/// </summary>
public class SceneLoader : MonoSingleton<SceneLoader>
{
    public event Action<string, string> OnSceneChanged;

    public string CurrentSceneName { get; private set; }
    public string LastSceneName { get; private set; }

    private IGameLoader _gameLoader;
    private bool _isLoading;

    protected override void Init()
    {
        base.Init();
        DontDestroyOnLoad(gameObject);
        CurrentSceneName = SceneManager.GetActiveScene().name;
    }

    /// <summary>
    /// The first load: runs the loader behind the loading screen; when it is done, onLoaded builds
    /// the game and the garden becomes the current scene.
    /// </summary>
    public void LoadGame(IGameLoader gameLoader, Action onLoaded)
    {
        _gameLoader = gameLoader;
        var loadingScreen = GetLoadingScreen();
        if (loadingScreen != null)
        {
            loadingScreen.ChangeLoadingMode(UISceneLoadingScreen.LoadingMode.Resources);
            loadingScreen.OpenWindow();
        }
        gameLoader.Load(() =>
        {
            onLoaded();
            ChangeScene(GameConstants.GARDEN_SCENE);
            _gameLoader = null;
            if (loadingScreen != null)
            {
                loadingScreen.CloseWindow();
            }
        });
    }

    /// <summary>
    /// Progress of the first load's bundles; 1 when no load runs.
    /// </summary>
    public float GetBundlesLoadingProgressValue()
    {
        return _gameLoader != null ? _gameLoader.GetProgressValue() : 1f;
    }

    /// <summary>
    /// Starts the current match-3 level once its scene is in, in place of the garden's HUD; without
    /// lives the player is offered more instead.
    /// </summary>
    public void TryStartMatch3()
    {
        var game = MonoSingleton<GameController>.Instance;
        if (game.GetHearts() <= 0 && game.CanSubstractHeart())
        {
            ManagerLocator.Get<IDialogManager>().Open<MoreLivesDialog>(UIConstants.DIALOG_MORE_LIVES);
            return;
        }
        Load(GameConstants.MATCH3_SCENE, () =>
        {
            game.CurrentMatch3Getter.LoadCurrentLevel();
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").HideWindowImmediately();
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").ShowHUD();
        });
    }

    /// <summary>
    /// Back from a level: the garden's HUD comes back and the level's goes.
    /// </summary>
    public void LoadGardenScene()
    {
        Load(GameConstants.GARDEN_SCENE, () =>
        {
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").ShowWindowImmediately();
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").Close();
        });
    }

    /// <summary>
    /// Loads the scene (replacing the loaded ones), then calls onLoaded; a load asked for while
    /// another runs is ignored.
    /// </summary>
    public void Load(string sceneName, Action onLoaded, bool showLoadingScreen = true)
    {
        if (_isLoading)
        {
            return;
        }
        StartCoroutine(LoadScene(sceneName, onLoaded, showLoadingScreen ? GetLoadingScreen() : null));
    }

    private IEnumerator LoadScene(string sceneName, Action onLoaded, UISceneLoadingScreen loadingScreen)
    {
        _isLoading = true;
        if (loadingScreen != null)
        {
            loadingScreen.ChangeLoadingMode(sceneName == GameConstants.MATCH3_SCENE
                ? UISceneLoadingScreen.LoadingMode.ToMatch3
                : CurrentSceneName == GameConstants.MATCH3_SCENE ? UISceneLoadingScreen.LoadingMode.FromMatch3 : UISceneLoadingScreen.LoadingMode.Default);
            loadingScreen.OpenWindow();
        }
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);
        while (!operation.isDone)
        {
            yield return null;
        }
        ChangeScene(sceneName);
        onLoaded?.Invoke();
        _isLoading = false;
        if (loadingScreen != null)
        {
            loadingScreen.CloseWindow();
        }
    }

    private void ChangeScene(string sceneName)
    {
        LastSceneName = CurrentSceneName;
        CurrentSceneName = sceneName;
        if (MonoSingleton<GameController>.HasInstance)
        {
            MonoSingleton<GameController>.Instance.isMatch3Mode = sceneName == GameConstants.MATCH3_SCENE;
        }
        OnSceneChanged?.Invoke(LastSceneName, CurrentSceneName);
    }

    private static UISceneLoadingScreen GetLoadingScreen()
    {
        return UIMainController.HasInstance()
            ? UIMainController.Instance.GetWindow<UISceneLoadingScreen>(UIConstants.WINDOW_SCENE_LOADING_SCREEN)
            : null;
    }
}
