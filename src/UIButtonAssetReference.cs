/*
 * Fills a Button's highlighted, pressed and disabled sprites from three RefInfo entries, changing
 * only the states whose sprite resolves. MainInfo is not used here. Clear replaces the whole
 * sprite state with an empty one.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButtonAssetReference : BaseAssetReference
{
    public RefInfo HighLightedSpriteInfo;
    public RefInfo PressedSpriteInfo;
    public RefInfo DisabledSpriteInfo;


    public override AssetType GetAssetType()
    {
        return AssetType.Button;
    }

    public override void LoadObject()
    {
        Button button = GetComponent<Button>();
        if (button == null)
        {
            Debug.LogError("button component is null");
            return;
        }



        // SpriteState is a value type, so edits reach the button only through the assignment at
        // the end.
        SpriteState state = button.spriteState;
        Sprite sprite = this.GetAssetObject<Sprite>(HighLightedSpriteInfo);
        if (sprite != null)
        {
            state.highlightedSprite = sprite;
        }

        sprite = this.GetAssetObject<Sprite>(PressedSpriteInfo);
        if (sprite != null)
        {
            state.pressedSprite = sprite;
        }
        
        
        sprite= this.GetAssetObject<Sprite>(DisabledSpriteInfo);

        if (sprite != null)
        {
            
            state.disabledSprite = sprite;
        }

        button.spriteState = state;
    }

    public override void Clear()
    {
        Button button = GetComponent<Button>();
        if (button != null)
        {
            // A new SpriteState holds no sprites, so every state sprite is dropped together.
            button.spriteState = new SpriteState();
        }
    }

    /// <summary>
    /// Always true, so FillData and AssetReferenceUtils always include buttons.
    /// </summary>
    public override bool NeedLoad()
    {
        return true;
    }
}
