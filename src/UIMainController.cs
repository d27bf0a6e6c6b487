/*
 * Keeps one scene-wide registry of UI windows keyed by nameId and exposes it through a static
 * singleton set up in Init. Windows get into the registry in three ways: preloaded prefabs
 * instantiated at startup, prefabs loaded later through LoadWindowByPrefab, and prefab/parent
 * pairs that GetWindow spawns as child popups only when first asked for. Every registration and
 * removal raises the static OnWindowAdded/OnWindowRemoved events. A separate ordered list of
 * active windows gates Escape handling each frame, which closes the dialog manager's last dialog
 * or offers the quit dialog. UI events are broadcast to every open dialog and every visible
 * window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMainController : MonoBehaviour
{
    public enum HudElements
    {
        GameUI
    }

    public UIBaseWindow[] preloadedWindows;
    public RectTransform windowsRoot;
    public UIWindowAnimationController animationController;
    public Transform poolContainer;

    public bool BlockEscapeButton { get; set; }

    private Dictionary<string, UIBaseWindow> _dict = new Dictionary<string, UIBaseWindow>();
    private Dictionary<string, PopUpPair> _dictNotSpawnedOnLoad = new Dictionary<string, PopUpPair>();
    private List<UIBaseWindow> _activeWindowsQueue = new List<UIBaseWindow>();

    private bool _delayedEscape = false;

    /// <summary>
    /// Static, so subscribers survive scene changes until Awake clears them.
    /// </summary>
    public static event Action<string> OnWindowAdded;
    public static event Action<string> OnWindowRemoved;

    private UIEventsArgs _selectFriend = new UIEventsArgs() { eventType = UIEventType.SelectFriend };

    private static UIMainController _instance;

    /// <summary>
    /// When no instance is registered, clearing the static events drops subscribers left over from a
    /// previous scene instance before this one registers windows.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            OnWindowAdded = null;
            OnWindowRemoved = null;
        }
        Init();
    }

    /// <summary>
    /// Throws instead of returning null, so callers that may run without a controller should check
    /// HasInstance first.
    /// </summary>
    public static UIMainController Instance
    {
        get
        {
            if (_instance == null)
                throw new Exception("UIMainController is missing on the scene");

            return _instance;
        }
    }

    public static bool HasInstance()
    {
        return _instance != null;
    }

    private Canvas _cachedCanvas;
    public Camera GetUICamera()
    {
        return GetUICanvas().worldCamera;
    }

    /// <summary>
    /// The Canvas is looked up on this GameObject once and reused by GetUICamera.
    /// </summary>
    public Canvas GetUICanvas()
    {
        if (_cachedCanvas == null)
            _cachedCanvas = GetComponent<Canvas>();
        return _cachedCanvas;
    }

    public bool HasWindow(string nameId)
    {
        return _dict.ContainsKey(nameId);
    }

    public void BlockRaycast()
    {
    }
    public void UnBlockRaycast()
    {
    }

    /// <summary>
    /// The first registration for a nameId wins, and later ones are ignored; the error is logged
    /// only when the general settings have DebugMode on.
    /// </summary>
    public void AddNotSpawnedPrefab(UIBaseWindow prefab, UIBaseWindow parent)
    {
        if (!_dictNotSpawnedOnLoad.ContainsKey(prefab.nameId))
        {
            _dictNotSpawnedOnLoad.Add(prefab.nameId, new PopUpPair()
            {
                windowPrefab = prefab,
                parentWindow = parent
            });
        }
        else
        {
            if (ResourceManager.GetGeneralSettings().DebugMode)
            {
                Debug.LogError("Error, can't add same window! - " + prefab.nameId);
            }
        }
    }

    public void OnAssetsBundleLoaded()
    {
        foreach (var window in _dict.Values)
        {
            window.PreloadSprites();
        }
    }

    public void RemoveNotSpawnedPrefab(UIBaseWindow prefab)
    {
        _dictNotSpawnedOnLoad.Remove(prefab.nameId);
    }

    /// <summary>
    /// A registered window is returned directly. Otherwise a pending prefab/parent pair is
    /// instantiated as a child popup of its parent, and the parent is recorded on it. Unknown names
    /// give null.
    /// </summary>
    public UIBaseWindow GetWindow(string nameId)
    {
        if (_dict.ContainsKey(nameId))
        {
            return _dict[nameId];
        }
        else if (_dictNotSpawnedOnLoad.ContainsKey(nameId))
        {
            var windowPair = _dictNotSpawnedOnLoad[nameId];
            var window = (windowPair.parentWindow).AddChildPopupByPrefab(windowPair.windowPrefab, false);
            window.ParentWindow = windowPair.parentWindow;
            return window;
        }

        return null;
    }

    /// <summary>
    /// A registered window of the wrong type yields null through the as cast, but a spawned popup
    /// of the wrong type throws InvalidCastException from the direct cast.
    /// </summary>
    public T GetWindow<T>(string nameId) where T : UIBaseWindow
    {
        if (_dict.ContainsKey(nameId))
        {
            return _dict[nameId] as T;
        }
        else if (_dictNotSpawnedOnLoad.ContainsKey(nameId))
        {
            var windowPair = _dictNotSpawnedOnLoad[nameId];
            var window = (T)(windowPair.parentWindow).AddChildPopupByPrefab(windowPair.windowPrefab, false);
            window.ParentWindow = windowPair.parentWindow;
            return window;
        }

        return null;
    }

    public UIBaseWindow LoadWindowByPrefab(UIBaseWindow prefabComponent, RectTransform parentRoot = null)
    {
        // The lookup uses the requested prefab's nameId, before any thematic substitution, so a
        // name that is already registered returns the existing window without instantiating again.
        if (_dict.ContainsKey(prefabComponent.nameId))
        {
            return _dict[prefabComponent.nameId];
        }

        UIBaseWindow thematicPrefab = prefabComponent.GetThematicVariantPrefab();
        
        if (thematicPrefab != null)
        {
            prefabComponent = thematicPrefab;
        }

        // A null or destroyed parentRoot converts to false through Unity's Object bool operator,
        // which falls back to windowsRoot.
        var window = (parentRoot
            ? Instantiate(prefabComponent, parentRoot, false)
            : Instantiate(prefabComponent, windowsRoot, false)) as UIBaseWindow;

        AddWindow(window);
        // Setting the name to the prefab's name replaces the "(Clone)" suffix that Instantiate
        // adds.
        window.name = prefabComponent.name;

        return window;
    }

    /// <summary>
    /// Returns the nameId even when a window with that name was already registered, and in that
    /// case parentWindow is not touched. Returns null only when the prefab or its UIBaseWindow
    /// component is missing.
    /// </summary>
    public string LoadWindowByPrefab(GameObject prefab, bool fromBundles, UIBaseWindow parentWindow)
    {
        if (prefab == null)
        {
            Debug.LogErrorFormat("Window from bundles hasn't been found");
            return null;
        }

        UIBaseWindow windowComponent = prefab.GetComponent<UIBaseWindow>();
        if (windowComponent == null)
        {
            Debug.LogErrorFormat("Window component from bundles hasn't been found");
            return null;
        }

        if (!HasWindow(windowComponent.nameId))
        {
            parentWindow.AddChildPopupByPrefab(windowComponent, fromBundles);
        }

        return windowComponent.nameId;
    }

    public void AddWindow(UIBaseWindow window)
    {
        // Dictionary.Add throws ArgumentException on a duplicate nameId. LoadWindowByPrefab checks
        // for duplicates first, so direct callers must do the same.
        _dict.Add(window.nameId, window);

        EventHelper.SafeCall(OnWindowAdded, window.nameId);
    }

    public void RemoveWindow(UIBaseWindow window)
    {
        // The event is raised before the window is unregistered, so subscribers can still find it
        // through HasWindow/GetWindow.
        EventHelper.SafeCall(OnWindowRemoved, window.nameId);

        _dict.Remove(window.nameId);
        if (animationController != null)
        {
            animationController.RemoveWindowAnimation(window);
        }
        RemoveWindowFromQueue(window);
        window.DestroyWindow();
    }

    /// <summary>
    /// Removing before adding moves an existing entry to the end, so each window appears once and
    /// the last entry is the most recently activated.
    /// </summary>
    public void AddWindowToQueue(UIBaseWindow window)
    {
        _activeWindowsQueue.Remove(window);
        _activeWindowsQueue.Add(window);
    }

    public void RemoveWindowFromQueue(UIBaseWindow window)
    {
        _activeWindowsQueue.Remove(window);
    }

    public bool ShowQuitGameWindow()
    {
        string activeScene = SceneLoader.Instance.CurrentSceneName;

        // The quit dialog is offered only in GardenScene; in any other scene the call returns
        // false and does nothing.
        if (activeScene == "GardenScene")
        {
            ManagerLocator.Get<IDialogManager>().OpenFromRes<BaseDialog>("QuitGameDialog");
            return true;
        }
        return false;
    }

    private List<UIBaseWindow> _windowsToNotify = new List<UIBaseWindow>();
    /// <summary>
    /// Visible windows are collected into a reused list before any handler runs. This lets handlers
    /// add or remove windows without invalidating an enumeration of _dict, and visibility is judged
    /// before the dialogs react. Dialogs receive the event first, then the collected windows.
    /// </summary>
    public void NotifyActiveWindows(UIEventsArgs args)
    {
        foreach (var window in _dict.Values)
        {
            if (window.IsWindowVisible())
            {
                _windowsToNotify.Add(window);
            }
        }

        var dialogs = ManagerLocator.Get<IDialogManager>().GetDialogs();
        foreach (var dialog in dialogs)
        {
            dialog.ReceiveUIEvents(args);
        }

        for (int i = 0; i < _windowsToNotify.Count; i++)
        {
            _windowsToNotify[i].ReceiveUIEvents(args);
        }

        _windowsToNotify.Clear();
    }

    public void NotifySelectFriend()
    {
        NotifyActiveWindows(_selectFriend);
    }

    public void CloseActiveWindows(string excludeWindow)
    {
        foreach (var window in _dict.Values)
        {
            bool toExclude = window.nameId.Equals(excludeWindow);

            if (!toExclude && window.IsWindowVisible())
            {
                // This dialog is logged when it is found still open, and it is closed inside a
                // try, so an exception there is logged with the match-3 level and whether the HUD
                // dialog exists. The loop then goes on to the other windows.
                if (window.nameId.Equals("TryLevelAgainDialog"))
                {
                    string log = $"TryLevelAgain window hasn't been closed yet on level {GameController.Instance.CurrentMatch3Getter.GetMatch3Level()}";
                    AppUtils.LogToUnityServer(log);
                    Debug.LogError(log);

                    try
                    {
                        window.CloseWindow();
                    }
                    catch (Exception e)
                    {
                        log = $"UIMainController Exception {GameController.Instance.CurrentMatch3Getter.GetMatch3Level()} {e} {ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController") != null}";
                        AppUtils.LogToUnityServer(log);
                        Debug.LogError(log);
                    }

                    continue;
                }

                window.CloseWindow();
            }
        }
    }

    private void Update()
    {
        ProcessEscapeButton();
    }

    private void ProcessEscapeButton()
    {
        if (BlockEscapeButton)
        {
            return;
        }

        // Escape does nothing while no window is queued. With no dialog open it shows the quit
        // window. A dialog that exists but is not opened leaves _delayedEscape unchanged.
        if (_delayedEscape || Input.GetKeyDown(KeyCode.Escape))
        {
            var windows = _activeWindowsQueue.Count;
            if (windows == 0)
            {
                _delayedEscape = false;
                return;
            }

            var lastDialog = ManagerLocator.Get<IDialogManager>().GetLastDialog();
            if (lastDialog == null)
            {
                ShowQuitGameWindow();
            }
            else
            {
                if (lastDialog.IsOpened)
                {
                    _delayedEscape = false;
                    lastDialog.TryCloseWindowByEscapeButton();
                }
            }
        }
    }

    /// <summary>
    /// Only the first instance registers itself and instantiates the preloaded windows under its
    /// own transform. DontDestroyOnLoad is applied to the registered instance, which keeps it alive
    /// across scene loads.
    /// </summary>
    private void Init()
    {
        if (_instance == null)
        {
            _instance = this;

            foreach (var prefab in preloadedWindows)
            {
                LoadWindowByPrefab(prefab, transform as RectTransform);
            }
        }

        DontDestroyOnLoad(_instance);
    }
}
