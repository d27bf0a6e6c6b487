/*
 * Drives the cutscene window for quest actions. OpenCutScene opens the window with the panel
 * hidden. ShowDialoguePanel, ShowDialogText and ShowAcceptButton then fill in and reveal the panel
 * step by step, while IsDialoguePanelShown tracks its state for callers. Object actions reach
 * children of _objectsRoot through GetObject, and chosen sprites are kept per object name in
 * _sprites.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Actions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The cutscene window: the dialogue panel with the speaker's name and line, the accept button,
/// and the dialogue objects (portraits under _objectsRoot, found by name) whose sprites and
/// animations the quest actions change.
/// </summary>
public class CharacterDialog : BaseDialogAdvanced
{
    public UIDialogueBubble DialogueBubble;
    public UIElementBaseAnimation dialogueAnimation;

    [SerializeField]
    private TMP_Text _textElement;
    [SerializeField]
    private TMP_Text[] _nameElements = new TMP_Text[0];
    [SerializeField]
    private Button _acceptButton;
    [SerializeField]
    private Transform _objectsRoot;

    private readonly Dictionary<string, Sprite[]> _sprites = new Dictionary<string, Sprite[]>();
    private Action _onAccept;

    public bool IsDialoguePanelShown { get; private set; }

    public void OpenCutScene(bool isParentQuest)
    {
        // The window is not opened twice, but the panel flag and accept button are reset on every
        // call.
        if (!IsOpened)
            Open();
        IsDialoguePanelShown = false;
        _acceptButton.gameObject.SetActive(false);
    }

    public void HideCutScene()
    {
        HideDialoguePanel(true);
        Close();
    }

    public void ShowDialoguePanel()
    {
        dialogueAnimation.ShowElement();
        IsDialoguePanelShown = true;
    }

    public void HideDialoguePanel(bool immediately)
    {
        // Immediate mode skips the hide animation, as HideCutScene does before closing.
        dialogueAnimation.HideElement(immediately ? UIAnimationMode.Immediate : UIAnimationMode.Default);
        IsDialoguePanelShown = false;
        _acceptButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// The name goes to the name label of the given position; the others are hidden.
    /// </summary>
    public void ShowDialogText(string characterName, string textKey, DialogueNamePosition namePosition)
    {
        for (int i = 0; i < _nameElements.Length; i++)
        {
            // Only the label whose index equals the position's enum value stays active; for
            // example, a position with value 1 shows _nameElements[1]. Every label still gets the
            // localized name from the Characters table.
            _nameElements[i].gameObject.SetActive(i == (int)namePosition);
            _nameElements[i].text = Language.Get(characterName, "Characters");
        }
        // The line is localized from the Dialogues table and then passed through the user-input
        // replacement. The accept button stays hidden until ShowAcceptButton is called.
        _textElement.text = TextUtils.ReplaceDialogueTextByUserInput(Language.Get(textKey, "Dialogues"));
        _acceptButton.gameObject.SetActive(false);
    }

    public void ShowAcceptButton(Action onAccept)
    {
        _onAccept = onAccept;
        _acceptButton.gameObject.SetActive(true);
        // Clearing listeners first keeps repeated calls from stacking handlers, so a click runs
        // OnAccept once.
        _acceptButton.onClick.RemoveAllListeners();
        _acceptButton.onClick.AddListener(OnAccept);
    }

    private void OnAccept()
    {
        _acceptButton.gameObject.SetActive(false);
        var onAccept = _onAccept;
        // The action is cleared before it runs. One click therefore fires it at most once, and an
        // action that shows the button again keeps its new action.
        _onAccept = null;
        if (onAccept != null)
            onAccept();
    }

    /// <summary>
    /// Sets the sprite the object shows for the given type; the default one is shown at once.
    /// </summary>
    public void ChangeDialogueSprite(string objectName, DialogueGameObjectSpriteType spriteType, string spriteName)
    {
        var image = GetObject<Image>(objectName);
        if (image == null || string.IsNullOrEmpty(spriteName))
            return;
        Sprite[] sprites;
        if (!_sprites.TryGetValue(objectName, out sprites))
            _sprites[objectName] = sprites = new Sprite[Enum.GetValues(typeof(DialogueGameObjectSpriteType)).Length];
        sprites[(int)spriteType] = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<Sprite>("dialogues", spriteName);
        // Sprites of other types are only stored here.
        if (spriteType == DialogueGameObjectSpriteType.Default)
            image.sprite = sprites[(int)spriteType];
    }

    public void PlayDialogueAnimation(string objectName, DialogueObjectActionType type, string value)
    {
        var target = GetObject<Transform>(objectName);
        if (target == null)
            return;
        switch (type)
        {
            case DialogueObjectActionType.Show:
                target.gameObject.SetActive(true);
                break;
            case DialogueObjectActionType.Hide:
                target.gameObject.SetActive(false);
                break;
            default:
                var animation = target.GetComponent<Animation>();
                if (animation != null)
                    animation.Play(value);
                break;
        }
    }

    public void PlayDialogueAnimationForceActive(string objectName)
    {
        var target = GetObject<Transform>(objectName);
        if (target == null)
            return;
        target.gameObject.SetActive(true);
        var animation = target.GetComponent<Animation>();
        if (animation != null)
            animation.Play();
    }

    public bool IsAnimationPlaying(string objectName)
    {
        var animation = GetObject<Animation>(objectName);
        return animation != null && animation.isPlaying;
    }

    private T GetObject<T>(string objectName) where T : Component
    {
        // Find takes a name or a path under _objectsRoot. An empty name or no match gives null,
        // which every caller treats as nothing to do.
        var child = string.IsNullOrEmpty(objectName) ? null : _objectsRoot.Find(objectName);
        return child != null ? child.GetComponent<T>() : null;
    }
}
