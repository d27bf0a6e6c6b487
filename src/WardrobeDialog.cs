using UnityEngine;

/// <summary>
/// Dialog holding the wardrobe window: the character skins on their shelf.
/// </summary>
public class WardrobeDialog : BaseDialog
{
    [SerializeField]
    private UIWardrobeWindow _window;

    protected override void OnOpen(params object[] param)
    {
        base.OnOpen(param);
        _window.OpenWindow();
    }

    public override void Close()
    {
        _window.CloseWindow();
        base.Close();
    }
}
