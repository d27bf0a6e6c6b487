/*
 * Opening activates the window first, then sets OpenAnimation and applies its styles before the
 * animation starts, so the styles are in place while it plays. The Open state is set from the
 * animation's callback. A window with no animation, or one inactive in the hierarchy when closing,
 * goes straight to its end state.
 */
using UnityEngine;

/// <summary>
/// Moves windows through their open and close states, playing each window's animation in between
/// when it has one.
/// </summary>
public class UIWindowAnimationController : MonoBehaviour
{
    public void PlayOpenAnimation(UIBaseWindow window)
    {
        window.gameObject.SetActive(true);

        if (window.windowAnimation == null)
        {
            window.SwitchState(UIBaseWindow.WindowState.Open);
            window.ApplyStyles();
            return;
        }

        window.SwitchState(UIBaseWindow.WindowState.OpenAnimation);
        window.ApplyStyles();
        window.windowAnimation.PlayOpen(() => window.SwitchState(UIBaseWindow.WindowState.Open));
    }

    public void PlayCloseAnimation(UIBaseWindow window)
    {
        if (window.windowAnimation == null || !window.gameObject.activeInHierarchy)
        {
            window.HideWindowImmediately();
            return;
        }

        window.SwitchState(UIBaseWindow.WindowState.CloseAnimation);
        // HideWindowImmediately runs only as the close callback; with UITweenWindowAnimation, a
        // Stop before the end means it never runs.
        window.windowAnimation.PlayClose(window.HideWindowImmediately);
    }

    public void HideImmediately(UIBaseWindow window)
    {
        // Both immediate calls only stop a running animation; they change neither the window's
        // state nor its visibility.
        RemoveWindowAnimation(window);
    }

    public void ShowImmediately(UIBaseWindow window)
    {
        RemoveWindowAnimation(window);
    }

    public void RemoveWindowAnimation(UIBaseWindow window)
    {
        if (window.windowAnimation != null)
        {
            window.windowAnimation.Stop();
        }
    }
}
