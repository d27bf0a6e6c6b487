using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base class for all dialog windows.
/// </summary>
[RequireComponent(typeof(Animation))]
public abstract class BaseDialog : MonoBehaviour, IDialog
{
    public event Action OnWindowOpen;

    public event Action OnWindowClosed;

    public string nameId;
    public Action<PopupCallbackParameters> OnClose;

    /// <summary>
    /// Stores the window animation player.
    /// </summary>
    protected Animation _dialogAnimation;

    /// <summary>
    /// the name of an animation to play when showing this window.
    /// </summary>
    [SerializeField]
    protected string _openAnimationName;

    /// <summary>
    /// the name of an animation to play when closing this window.
    /// </summary>
    [SerializeField]
    protected string _closeAnimationName;

    [SerializeField]
    protected bool _blockWindowEscape;

    protected IEnumerator deleteCoroutine;

    public bool IsOpened
    { get; set; }

    #region Unity Lifecycle

    /// <summary>
    /// Awake fills in default animation names when none are set, then deactivates the object, so a
    /// dialog stays hidden until Open activates it.
    /// </summary>
    private void Awake()
    {
        if (string.IsNullOrEmpty(_openAnimationName))
        {
            _openAnimationName = "ShowPopup";
        }

        if (string.IsNullOrEmpty(_closeAnimationName))
        {
            _closeAnimationName = "HidePopup";
        }

        _dialogAnimation = GetComponent<Animation>();

        // Hiding here means every dialog starts inactive, whatever its prefab state.
        gameObject.SetActive(false);
    }

    #endregion Unity Lifecycle

    /// <summary>
    /// Plays the close animation, then destroys the dialog half a second later. OnClose gets a None
    /// result here, before any animation.
    /// </summary>
    public virtual void Close()
    {
        if (OnClose != null)
        {
            OnClose(new PopupCallbackParameters { CallbackType = PopupCallbackType.None });
        }

        if ((_dialogAnimation != null))
        {
            _dialogAnimation.Play(_closeAnimationName);
        }

        IsOpened = false;

        // The 0.5 second delay is a fixed length that gives the close animation time to play.
        deleteCoroutine = DestroyUI(0.5f);

        StartCoroutine(deleteCoroutine);
    }

    public virtual void ActionOpenDialog()
    {
        EventHelper.SafeCall(OnWindowOpen);
    }

    public virtual void ActionCloseDialog()
    {
        EventHelper.SafeCall(OnWindowClosed);
    }

    /// <summary>
    /// Order matters: the object is activated before the open animation plays, and OnOpen runs
    /// last, so subclasses see an active, opened window.
    /// </summary>
    public virtual void Open(Action<PopupCallbackParameters> onClose = null, params object[] param)
    {
        ActionOpenDialog();

        gameObject.SetActive(true);
        OnClose = onClose;
        IsOpened = true;
        // Unlike Close, this does not check for a missing Animation; it relies on RequireComponent
        // and Awake having run.
        _dialogAnimation.Play(this._openAnimationName);

        AssetReferenceUtils.LoadAssets(gameObject);

        OnOpen(param);
    }

    /// <summary>
    /// Closes the window immideatly without animation.
    /// </summary>
    public virtual void CloseImmideatly()
    {
        if (OnClose != null)
        {
            OnClose(new PopupCallbackParameters { CallbackType = PopupCallbackType.None });
        }

        IsOpened = false;
        // Destroys right away, with no close animation and no delay.
        DestroyDialog();
    }

    /// <summary>
    /// Closes the window and returns popup callback parameters.
    /// </summary>
    /// <param name="popupCallbackParameters">The structure that describes popup callback parameters such as button which closes the window.</param>
    public virtual void CloseWindow(PopupCallbackParameters popupCallbackParameters)
    {
        if (OnClose != null)
        {
            OnClose(popupCallbackParameters);
            // Close does not call it again.
            OnClose = null;
        }

        Close();
    }

    public virtual void OnCreateDialog()
    {
        // do nothing
    }

    /// <summary>
    /// This method is called when the window opens after play "open" animation. Makes window-specific actions.
    /// </summary>
    /// <param name="param">Parameters that we want to send when we open the dialog</param>
    protected virtual void OnOpen(params object[] param)
    {
        // do nothing
    }

    public virtual void ReceiveUIEvents(UIEventsArgs args)
    {
        // do nothing
    }

    public virtual void OnWindowStateChanged()
    {
        // do nothing
    }

    public virtual void OnChildWindowStateChanged(UIBaseWindow uIBaseWindow)
    {
        // do nothing
    }

    /// <summary>
    /// A blocked window ignores the escape key; SetPreventWindowEscape can change this at run time.
    /// </summary>
    public virtual void TryCloseWindowByEscapeButton()
    {
        if (_blockWindowEscape)
        {
            return;
        }

        Close();
    }

    public virtual void OnAcceptButtonClick()
    {
        CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted });
    }

    public virtual void OnDeclineButtonClick()
    {
        CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Denied });
    }

    /// <summary>
    /// Waits the given time, then removes the dialog from the manager and destroys it.
    /// </summary>
    protected IEnumerator DestroyUI(float time)
    {
        if (deleteCoroutine == null)
        {
            yield return null;
        }

        yield return new WaitForSeconds(time);

        DestroyDialog();
    }

    /// <summary>
    /// Unregisters the dialog from the manager before destroying its object.
    /// </summary>
    private void DestroyDialog()
    {
        ManagerLocator.Get<IDialogManager>().RemoveDialog(this);
        DestroyObject(gameObject);
        deleteCoroutine = null;
    }

    public void SetPreventWindowEscape(bool status)
    {
        _blockWindowEscape = status;
    }
}
