using Assets.Scripts.Core.Types;
using CharacterSystem;

/// <summary>
/// An icon kept over a character at its dialogue offset.
/// </summary>
public abstract class UICharactersIconBase : UIMapAttachedElement
{
    protected BaseCharacter _character;

    public abstract EatState GetIconType();

    public void AttachToBuilding(BaseCharacter character)
    {
        _character = character;
        SetTarget(character.transform, character.dialogueOffset);
    }
}
