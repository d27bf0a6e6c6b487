using CharacterSystem;
using UnityEngine;

/// <summary>
/// A shop element for a pet or a skin: its character is the scene character named ElementName.
/// </summary>
public abstract class AnimalCollectionElementBase : CollectionElementBase
{
    protected AnimalCollectionElementBase(UIShopElementData shopElementData)
        : base(shopElementData)
    {
    }

    public BaseCharacter Character
    {
        get { return MonoSingleton<GameController>.Instance.Characters.GetCharacterByName(ElementName); }
    }

    protected void CloseContainerWindow()
    {
        CloseContainerWindow(true);
    }

    protected override Vector3 GetTargetPosition()
    {
        return Character != null ? Character.GetPosition() : Vector3.zero;
    }
}
