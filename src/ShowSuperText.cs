/*
 * Shows a character line in the static CharacterDialog and completes only when the player presses
 * the accept button. It first swaps a named dialogue object's sprite and forces its animation. It
 * then opens cut-scene mode and the panel only if needed, turns the speaker and sets their talking
 * animation flag. Finish and ForceFinish clear that flag. The action counts as one tracked step.
 */
using Assets.Scripts.Actions;
using CharacterSystem;
using UnityEngine;

public class ShowSuperText : ScActionBase
{
    public string characterName;

    public string text;

    public DialogueNamePosition namePosition;

    public string dialogueObjectName;

    public string spriteName;

    /// <summary>
    /// Passed to SetDirection both when talking starts and when it stops.
    /// </summary>
    public int directionToLook = -1;

    private CharacterDialog _dialogueWindow;

    public override void Start()
    {
        base.Start();

        _dialogueWindow = ManagerLocator.Get<IDialogManager>().GetStaticDialog<CharacterDialog>("CharacterDialog");
        // The sprite is changed before the object's animation is forced active.
        _dialogueWindow.ChangeDialogueSprite(dialogueObjectName, DialogueGameObjectSpriteType.Default, spriteName);
        _dialogueWindow.PlayDialogueAnimationForceActive(dialogueObjectName);

        if (!IsDialogueWindowOpened())
        {
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").OpenCutScene(ParentQuest != null);
        }

        if (!IsDialoguePanelShown())
        {
            _dialogueWindow.ShowDialoguePanel();
        }

        _dialogueWindow.ShowDialogText(characterName, text, namePosition);

        PlayBoolAnimation();

        TrackStep(0);
    }

    public override void Update()
    {
        if (_dialogueWindow == null || _dialogueWindow.dialogueAnimation == null)
        {
            return;
        }

        // Once the animation stops, the accept button is requested on every frame with the same
        // callback. Only the click finishes the action.
        if (!_dialogueWindow.dialogueAnimation.IsAnimationPlaying())
        {
            _dialogueWindow.ShowAcceptButton(OnAcceptButtonClick);
        }
    }

    public override void Finish()
    {
        base.Finish();
        StopBoolAnimation();
    }

    public override void ForceFinish()
    {
        base.ForceFinish();
        StopBoolAnimation();
        TrackStep(0);
    }

    public override int GetStepsCount()
    {
        return 1;
    }

    private bool IsDialogueWindowOpened()
    {
        return _dialogueWindow.IsOpened;
    }

    private bool IsDialoguePanelShown()
    {
        return _dialogueWindow.IsDialoguePanelShown;
    }

    private void PlayBoolAnimation()
    {
        // A missing character is skipped silently and the dialog still shows.
        var character = MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(characterName);

        if (character != null)
        {
            character.MovementController.SetDirection(directionToLook);
            // The animator flag name is built from the character name, for example "Alice" becomes
            // "AliceTalking".
            character.AnimController.PlayBoolAnimation(characterName + "Talking", true);
        }
    }

    private void StopBoolAnimation()
    {
        var character = MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(characterName);

        if (character != null)
        {
            character.MovementController.SetDirection(directionToLook);
            // The same flag is set to false, and the direction is applied again.
            character.AnimController.PlayBoolAnimation(characterName + "Talking", false);
        }
    }

    private void OnAcceptButtonClick()
    {
        Finish();
    }
}
