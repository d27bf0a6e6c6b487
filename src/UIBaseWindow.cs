/*
 * Base MonoBehaviour for UI windows and popups. It tracks a WindowState and opens or closes either
 * through UIMainController's animation controller or immediately. It owns two sets of children:
 * named child windows found under ContainerForChilds, and a list of popups. On Awake, CreateWindow
 * preloads children, opens or hides the window according to its serialized state and preloads
 * sprites. State changes made here go through SwitchState, which keeps UIMainController's escape
 * queue in step and notifies this window's hook and any opened BaseDialog.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System;

public abstract class UIBaseWindow : MonoBehaviour
{
    public string nameId;
    public bool dontSpawnChildsOnLoad;

    [Serializable]
    public struct SkinObject
    {
        public string name;
        public GameObject gObj;
    }

    public enum UnloadBehaviour
    {
        Remove,
        DontRemove
    }

    /// <summary>
    /// Opened and IdleOpen share Open's value, so they compare equal to it; Open is also the
    /// default value 0, so a window whose state was never set counts as open.
    /// </summary>
    public enum WindowState
    {
        Open,
        Closed,
        CloseAnimation,
        OpenAnimation,
        Opened = Open,
        IdleOpen = Open
    }

    public WindowState CurrentState;

    public event Action<WindowState> OnCurrentWindowState;

    /// <summary>
    /// Setting this raises OnCurrentWindowState only when the value actually changes; assigning
    /// CurrentState directly raises nothing.
    /// </summary>
    public WindowState CurrentWindowState
    {
        get { return this.CurrentState; }
        set
        {
            WindowState _prevState = CurrentState;
            this.CurrentState = value;
            if(value != _prevState)
            {
                EventHelper.SafeCall(OnCurrentWindowState, this.CurrentState);
            }
        }
    }

    public UIBaseWindow ParentWindow;
    public RectTransform ContainerForChilds;
    public RectTransform ContainerForPopups;    

    public List<RectTransform> AdditionalRoots = new List<RectTransform>();

    public UIBaseWindow[] windowsToPreload;
    public UIBaseWindow[] popupsToPreload;
	
    /// <summary>
    /// Keyed by nameId and filled only by PreloadChilds; windows and popups added later all go into
    /// _childPopups.
    /// </summary>
    private Dictionary<string, UIBaseWindow> _childWindows = new Dictionary<string, UIBaseWindow>();
    private List<UIBaseWindow> _childPopups = new List<UIBaseWindow>();

    public UIBaseWindowAnimation windowAnimation;

    [SerializeField]
    private UIBaseWindowStyle[] _styles;

    [SerializeField]
    private bool _preventWindowEscape;

    [SerializeField]
    protected bool _blockWindowEscape;

    [SerializeField]
    private UISpriteLoader[] _spritesToPreload;

    [SerializeField]
    private UIThematicWindowVariants _thematicVariants;

    public UIAssetReferences assetReferences;

    public event Action OnWindowOpen;
    public event Action OnWindowClosed;

    private void Awake()
    {
        this.CreateWindow();
    }

    public UIBaseWindow GetThematicVariantPrefab()
    {
        return _thematicVariants.GetThematicPrefab();
    }

    /// <summary>
    /// Invokes style update according to the selected theme
    /// </summary>	
    public void ApplyStyles()
    {
        for (int i = 0; i < _styles.Length; ++i)
        {
            _styles[i].ApplyStyle();
        }
    }
    public UIBaseWindow SwitchAndGetWindow(string nameId)
    {
        // Switching happens among the parent's children, so calling this on a child switches to
        // one of its siblings; a window with no parent switches its own children.
        return (ParentWindow ?? this).SwitchAndGetChildWindow(nameId);
    }
    public void SwitchWindow(string nameId)
    {
        SwitchAndGetWindow(nameId);
    }

    public UIBaseWindow SwitchAndGetChildWindow(string nameId)
    {
        // Opens the child whose key matches and closes every other active child; returns null when
        // no key matches, after still closing the others.
        UIBaseWindow window = null;

        foreach (var entry in _childWindows)
        {
            UIBaseWindow _window = entry.Value;

            if (nameId.Equals(entry.Key))
            {
                _window.OpenWindow();

                window = _window;
            }
            else if (_window.gameObject.activeSelf)
            {
                _window.CloseWindow();
            }
        }

        return window;
    }

    public void SwitchChildWindow(string nameId)
    {
        SwitchAndGetChildWindow(nameId);
    }

    public virtual void OpenWindow()
    {	
        // Assets are requested before the OpenAnimation check, so this runs even when the rest of
        // the call is ignored.
        if(assetReferences != null)
        {
		    assetReferences.LoadAssets();
        }
	
        // A window already animating open ignores the call, skipping the camera freeze and
        // OnWindowOpen.
        if (CurrentState == WindowState.OpenAnimation)
        {
            return;
        }

        if (UIMainController.Instance.animationController != null)
        {
            UIMainController.Instance.animationController.PlayOpenAnimation(this);
        }
        else
        {
            // Without an animation controller the window opens at once: it is activated, switched
            // to Open (which queues it for escape) and restyled.
            this.gameObject.SetActive(true);
            this.SwitchState(WindowState.Open);
            this.ApplyStyles();
        }

        if (MonoSingleton<GameController>.HasInstance)
        {
            CameraController cameraController = MonoSingleton<GameController>.Instance.GetMainCamera();
            
            if(cameraController != null)
            {
                // The freeze is lifted again in CloseWindow(bool).
                cameraController.IsFreezed = true;
            }
        }

        EventHelper.SafeCall(OnWindowOpen);
    }

    public virtual void OpenWindow(object paramsData)
    {
    }

    public virtual void CloseWindow()
    {
        CloseWindow(false);
    }

    public virtual void CloseWindow(bool showHUD)
    {
        // A close already animating is ignored, so a repeated close during the animation neither
        // unfreezes the camera again nor raises OnWindowClosed.
        if (CurrentState == WindowState.CloseAnimation)
        {
            return;
        }

        if (UIMainController.Instance.animationController != null)
        {
            UIMainController.Instance.animationController.PlayCloseAnimation(this);
        }
        else
        {
            this.HideWindowImmediately();
        }

        CameraController cameraController = !MonoSingleton<GameController>.HasInstance ? null :
            MonoSingleton<GameController>.Instance.GetMainCamera();

        if (cameraController != null)
        {
            cameraController.IsFreezed = false;
        }

        // The HUD is shown only when showHUD is true and the current scene is not the one named
        // "Match3Scene".
        bool isSlotsScene = MonoSingleton<SceneLoader>.Instance.CurrentSceneName != "Match3Scene";

        if (showHUD)
        {
            if (isSlotsScene)
            {
                UIGameWindow gameUIWindow = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
                if(gameUIWindow != null)
                {
		   gameUIWindow.ShowHUD();
                }
            }            
        }

        EventHelper.SafeCall(OnWindowClosed);
    }

    public virtual void TryCloseWindowByEscapeButton()
    {
        // Only _blockWindowEscape is checked here; _preventWindowEscape affects the escape queue
        // instead.
        if (_blockWindowEscape)
            return;

        CloseWindow();
    }

    public virtual void HideWindowImmediately()
    {
        if (UIMainController.Instance.animationController != null)
        {
            UIMainController.Instance.animationController.HideImmediately(this);
        }

        // Switching to Closed also removes the window from the escape queue unless escape is
        // prevented.
        this.gameObject.SetActive(false);
        this.SwitchState(WindowState.Closed);
    }

    public virtual void ShowWindowImmediately()
    {
        if (UIMainController.Instance.animationController != null)
        {
            UIMainController.Instance.animationController.ShowImmediately(this);
        }

        this.gameObject.SetActive(true);
        this.SwitchState(WindowState.Open);

        if (!_preventWindowEscape)
        {
            UIMainController.Instance.AddWindowToQueue(this);
        }
    }

    public virtual RectTransform GetContainerForWindow(UIBaseWindow w)
    {
        // AddChildPopupByPrefab and PreloadChilds ask this where to spawn a popup, so overriding
        // it redirects them.
        return ContainerForPopups;
    }

    public bool IsWindowCompletelyOpen()
    {
        return CurrentState == WindowState.Open;
    }

    public bool IsWindowCompletelyClosed()
    {
        return CurrentState == WindowState.Closed;
    }

    public virtual bool IsWindowVisible()
    {
        return CurrentState == WindowState.OpenAnimation || CurrentState == WindowState.Open;
    }

    /// <summary>
    /// Instantiates popup from prefab to current window.
    /// </summary>
    /// <param name="prefab">Popup prefab</param>
    /// <returns>Instantiated popup window.</returns>
    public UIBaseWindow AddChildPopupByPrefab(UIBaseWindow prefab, bool loadAssetReferences = false)
    {
        // With no container nothing is loaded and null is returned.
        RectTransform root = GetContainerForWindow(prefab);
        if (root != null)
        {
            UIBaseWindow popup = UIMainController.Instance.LoadWindowByPrefab(prefab, root);
            _childPopups.Add(popup);
            
            if (loadAssetReferences) 
            {
                AssetReferenceUtils.LoadAssets(popup.gameObject);
            }
            
            return popup;
        }
        else
        {
            return null;
        }

    }

    public void AddChildPopupDirectly(UIBaseWindow popup)
    {
        _childPopups.Add(popup);
        UIMainController.Instance.AddWindow(popup);
    }

    public void AddChildPopup(UIBaseWindow prefab)
    {
        if (ContainerForPopups != null)
        {
            // Loaded without a parent, then reparented with worldPositionStays false so the popup
            // takes its local layout inside ContainerForPopups; nothing happens when that
            // container is unset.
            UIBaseWindow window = UIMainController.Instance.LoadWindowByPrefab(prefab, null);
            window.transform.SetParent(ContainerForPopups, false);
            _childPopups.Add(window);
        }
    }

    public void AddChildPopup(UIBaseWindow prefab, bool setParent)
    {
        if (setParent)
        {
            AddChildPopup(prefab);
        }
        else
        {
            // Without setParent the given object itself is tracked, not a copy.
            _childPopups.Add(prefab);
        }
    }

    public T AddChildWindow<T>(T window, Sibling sibling = Sibling.SetAsLastSibling, bool active = true) where T : UIBaseWindow
    {
        return AddChildWindow(window, transform as RectTransform, sibling, active);
    }

    public T AddChildWindow<T>(T window, string rootId, Sibling sibling = Sibling.SetAsLastSibling, bool active = true) where T : UIBaseWindow
    {
	// List.Find returns null when no root has that name, and that null is passed on as the root.
	RectTransform root = AdditionalRoots.Find(x => x.name == rootId);
		
        return AddChildWindow(window, root, sibling, active);
    }
	

    public void RemoveChildWindow(UIBaseWindow childWindow)
    {
        if (childWindow)
        {
            _childPopups.Remove(childWindow);
            childWindow.DestroyWindow();
        }
    }

    public T AddChildWindow<T>(T window, RectTransform root, Sibling sibling = Sibling.SetAsLastSibling, bool active = true) where T : UIBaseWindow
    {
        // One window per nameId: if UIMainController already has one, it is returned as is,
        // without being parented to this window or added to its popups.
        T existedWindow = UIMainController.Instance.GetWindow<T>(window.nameId);
        if (existedWindow != null)
        {
            return existedWindow;
        }

        T child = this.InstantiateClone(window, root, sibling, active) as T;
        // The clone is parented to this window, tracked as a popup and registered with
        // UIMainController, so later lookups by nameId find it.
        child.ParentWindow = this;
        _childPopups.Add(child);
        UIMainController.Instance.AddWindow(child);

        return child;
    }

    /// <summary>
    /// Gets the first child window of the specified type T among child popups.
    /// </summary>
    /// <typeparam name="T">Type of the child window.</typeparam>
    /// <returns>The first child window of type T, if found; otherwise, null.</returns>
    public T GetChildWindow<T>() where T : UIBaseWindow
    {
        // Only _childPopups is searched, not the child windows found by PreloadChilds.
        UIBaseWindow child = _childPopups.Find(x => x is T);

        if (child)
        {
            return child as T;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Gets the child window of the specified type T and with the specified id among child popups.
    /// </summary>
    /// <typeparam name="T">Type of the child window.</typeparam>
    /// <param name="id">Id of the child window.</param>
    /// <returns>The child window of type T if found; otherwise, null.</returns>
    public T GetChildWindow<T>(string id) where T : UIBaseWindow
    {
        UIBaseWindow child = _childPopups.Find(x => x is T && x.nameId == id);

        if (child != null)
        {
            return child as T;
        }
        else
        {
            return null;
        }
    }

    public void DestroyWindow()
    {
        try
        {
            // Children are unregistered from UIMainController before the GameObject is destroyed.
            foreach (var child in _childWindows.Values)
            {
                UIMainController.Instance.RemoveWindow(child);
            }

            foreach (var child in _childPopups)
            {
                UIMainController.Instance.RemoveWindow(child);
            }

            if (gameObject == null)
            {
                Debug.LogError("GAMEOBJECT IS NULL " + nameId);
            }
            GameObject.Destroy(gameObject);

            // Prefabs deferred with AddNotSpawnedPrefab in PreloadChilds are withdrawn here.
            if (dontSpawnChildsOnLoad)
            {
                if (popupsToPreload == null)
                {
                    Debug.LogError("POPUPS TO PRELOAD ARE NULL " + nameId);
                }

                for (int i = 0; i < popupsToPreload.Length; ++i)
                {
                    UIMainController.Instance.RemoveNotSpawnedPrefab(popupsToPreload[i]);
                }
            }
        }
        catch (Exception ex)
        {
            // The exception is logged with the window's nameId and then rethrown to the caller.
            Debug.LogError("Destroy Window Exception " + nameId);
            throw ex;
        }
    }

    public void SwitchState(WindowState state)
    {
        WindowState prevState = CurrentState;
        CurrentWindowState = state;

        if (!_preventWindowEscape)
        {
            // Open and OpenAnimation add the window to the escape queue, Closed removes it, and
            // CloseAnimation leaves the queue as it is.
            if (CurrentState == UIBaseWindow.WindowState.OpenAnimation || CurrentState == UIBaseWindow.WindowState.Open)
            {
                UIMainController.Instance.AddWindowToQueue(this);
            }
        }

        if (!_preventWindowEscape)
        {
            if (CurrentState == UIBaseWindow.WindowState.Closed)
            {
                UIMainController.Instance.RemoveWindowFromQueue(this);
            }
        }

        this.OnStateSwitched(prevState, CurrentState);
    }

    /// <summary>
    /// Prevents system or hardware buttons, that cause window to escape.
    /// </summary>
    /// <param name="value">If set to <c>true</c>, window will not escape by system events.</param>
    public void PreventWindowEscape(bool value)
    {
        // Takes effect at the next state switch; a window already in the escape queue is not
        // removed by setting this.
        _preventWindowEscape = value;
    }

    /// <summary>
    /// Prevents back hardware button
    /// </summary>
    public void BlockWindowEscape(bool value)
    {
        _blockWindowEscape = value;
    }

    /// <summary>
    /// Brings the window to forefront
    /// </summary>
    public void BringToTheForeground()
    {
        transform.SetAsLastSibling();
    }

    /// <summary>
    /// Receives UI events.
    /// </summary>
    /// <param name="args">Args.</param>
    public virtual void ReceiveUIEvents(UIEventsArgs args)
    {
    }

    public virtual void OnWindowStateChanged()
    {
    }

    public virtual void OnChildWindowStateChanged(UIBaseWindow w)
    {

    }

    public bool IsAnyChildWindowOpened()
    {
        // Counts windows that are opening or open as visible, across both child collections.
        return _childWindows.Values.Any(x => x.IsWindowVisible()) || _childPopups.Any(x => x.IsWindowVisible());
    }

    public bool CheckAnyWindow(Predicate<UIBaseWindow> predicate)
    {
        return _childWindows.Values.Any(x => predicate.Invoke(x)) || _childPopups.Any(x => predicate.Invoke(x));
    }

    public bool IsAnyChildWindowOpenedWithoutFUE()
    {
        // Checks popups only and ignores the one named "GameFUEDialog".
        return _childPopups.Any(x => x.nameId != "GameFUEDialog" && x.IsWindowVisible());
    }

    protected virtual void CreateWindow()
    {
        PreloadChilds();

        // The serialized CurrentState decides: a window left at Open, the default, opens on Awake,
        // and any other state hides it.
        bool isWindow = (this.CurrentState == WindowState.Open);
        if (isWindow)
        {
            OpenWindow();
        }
        else
        {
            this.HideWindowImmediately();
        }

        this.PreloadSprites();        
    }

    public void PreloadSprites()
    {
        // Null entries are skipped.
        for (int i = 0; i < _spritesToPreload.Length; ++i)
        {
            if (_spritesToPreload[i] != null)
            {
                this._spritesToPreload[i].LoadSprite();
            }
        }
    }

    private void PreloadChilds()
    {
        if (ContainerForChilds != null)
        {
            // Preloaded windows are instantiated into ContainerForChilds first, so the scan below
            // registers them together with children already placed in the prefab.
            for (int i = 0; i < windowsToPreload.Length; ++i)
            {
                var child = UIMainController.Instance.LoadWindowByPrefab(windowsToPreload[i], ContainerForChilds);
            }

            int count = ContainerForChilds.gameObject.transform.childCount;
            for (int i = 0; i < count; ++i)
            {
                Transform t = ContainerForChilds.gameObject.transform.GetChild(i);
                UIBaseWindow window = t.GetComponent<UIBaseWindow>();
                if (window != null)
                {
                    // Dictionary.Add throws on a repeated key, so every child window under the
                    // container needs a distinct nameId.
                    _childWindows.Add(window.nameId, window);
                    window.ParentWindow = this;
                }
            }
        }

        if (ContainerForPopups != null)
        {
            // Popups are either spawned now into the container GetContainerForWindow picks, or,
            // with dontSpawnChildsOnLoad, handed to UIMainController as not-spawned prefabs;
            // either way ContainerForPopups must be set.
            if (!dontSpawnChildsOnLoad)
            {
                for (int i = 0; i < popupsToPreload.Length; ++i)
                {
                    UIBaseWindow w = UIMainController.Instance.LoadWindowByPrefab(popupsToPreload[i], GetContainerForWindow(popupsToPreload[i]));
                    _childPopups.Add(w);
                    w.ParentWindow = this;
                }
            }
            else
            {
                for (int i = 0; i < popupsToPreload.Length; ++i)
                {
                    UIMainController.Instance.AddNotSpawnedPrefab(popupsToPreload[i], this);
                }
            }
        }
    }

    private void OnStateSwitched(WindowState prevState, WindowState currentState)
    {
        // Unchanged states are ignored, so the hooks fire only on real transitions.
        if ( prevState == currentState )
            return;

        OnWindowStateChanged();

        // The opened BaseDialog, if any, gets both its own state hook and the child hook with this
        // window passed in.
        if (ManagerLocator.Get<IDialogManager>().GetOpenedDialog<BaseDialog>() != null)
        {
            ManagerLocator.Get<IDialogManager>().GetOpenedDialog<BaseDialog>().OnWindowStateChanged();
            ManagerLocator.Get<IDialogManager>().GetOpenedDialog<BaseDialog>().OnChildWindowStateChanged(this);
        }
    }
}
