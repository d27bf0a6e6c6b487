using UnityEngine;

/// <summary>
/// The bootstrap object of the first scenes: it stays for the whole game and holds the dialogs; it
/// registers the dialog manager and the dialogs kept in Resources, runs the game loader and, once
/// everything is loaded, builds the game.
/// </summary>
public abstract class BaseBootstrapper : MonoBehaviour
{
    [SerializeField]
    private GameLoader _gameLoader;
    [SerializeField]
    private DialogDataBase _dialogsFromResources;

    protected virtual void Awake()
    {
        DontDestroyOnLoad(gameObject);
        ManagerLocator.Register<IDialogManager>(new DialogManager(transform));
        ResourceLocator.RegisterFromResDialogs(_dialogsFromResources);
    }

    protected virtual void Start()
    {
        MonoSingleton<SceneLoader>.Instance.LoadGame(_gameLoader, OnGameLoaded);
    }

    private void OnGameLoaded()
    {
        MonoSingleton<GameController>.Instance.FullReset();
    }
}
