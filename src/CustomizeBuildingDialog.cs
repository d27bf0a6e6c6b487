/*
 * Wraps the customize window. Opening, skin selection and the accept and decline buttons are
 * passed straight on to it. OpenDialog opens this dialog and listens for the window's close, so
 * closing the window also closes the dialog. The close handler unsubscribes itself, so it runs
 * once for each opening.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dialog holding the customize window: opens it for a building's or a pet's skins and closes
/// itself when the window closes.
/// </summary>
public class CustomizeBuildingDialog : BaseDialogAdvanced
{
    [SerializeField]
    protected UICustomizeBuildingWindow _window;

    public void OpenForBuildingsChoose(Building building, Action<PopupCallbackParameters> callback, bool freeCustomization = false, string questId = null, BuildingSkinOption selectedSkin = null, IEnumerable<BuildingSkinOption> values = null, SourceParameters? sourceParams = null)
    {
        OpenDialog();
        _window.OpenForBuildingsChoose(building, callback, freeCustomization, questId, selectedSkin, values, sourceParams);
    }

    public void OpenAnimalChoose(AnimalSkinCollectionElement petElement, Action<PopupCallbackParameters> callback, bool freeCustomization = false, string questId = null, AnimalSkinCollectionElement selectedSkin = null)
    {
        OpenDialog();
        _window.OpenAnimalChoose(petElement, callback, freeCustomization, questId, selectedSkin);
    }

    public void SelectBuildingSkin(int index)
    {
        _window.SelectBuildingSkin(index);
    }

    public override void OnAcceptButtonClick()
    {
        _window.OnAcceptButtonClick();
    }

    public override void OnDeclineButtonClick()
    {
        _window.OnDeclineButtonClick();
    }

    protected void OpenDialog()
    {
        Open(null);
        // Removing the handler before adding it means that reopening an already open dialog never
        // subscribes twice.
        _window.OnWindowClosed -= OnWindowClosed;
        _window.OnWindowClosed += OnWindowClosed;
    }

    private void OnWindowClosed()
    {
        _window.OnWindowClosed -= OnWindowClosed;
        // The guard stops the dialog from being closed a second time if it is already closed.
        if (IsOpened)
        {
            Close();
        }
    }
}
