using System;

/// <summary>
/// The picture shown for a chest type in the shop.
/// </summary>
[Serializable]
public class ChestConditionImageReference
{
    public ChestType ChestType;
    public AssetBundleSprite AssetBundleSprite;
}
