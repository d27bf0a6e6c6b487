/*
 * Asset describing one shop element: type, save id, ids and skin, quest to start on purchase,
 * prices, sprite, sale and new flags, and lists of condition and unlock-event nodes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using Assets.Scripts.Cutscene;

[CreateAssetMenu(fileName = "UIShopElementData", menuName = "Scriptable Objects/UIShop/UIShopElementData")]
public class UIShopElementData : ScriptableObject
{

    public ShopElementType shopElementType;
    public int SaveId = -1;
    public string id;
    public string elementName;

    /// <summary>
    /// Keeps values that were saved under buildingSkinId.
    /// </summary>
    [FormerlySerializedAs("buildingSkinId")]
    public string SkinId;
    [Tooltip("Quest Id - quest that will be activated when player buy this element")]
    public string questToStartId;
    
    [HeaderAttribute("Prices")]
    public List<Price> prices = new List<Price>();
    
    public AssetBundleSprite AssetBundleSprite;
    
    public bool IsSale;
    public bool IsNew;

    /// <summary>
    /// The three node lists are hidden from the default inspector but are still serialized.
    /// </summary>
    [HideInInspector]
    public List<ConditionNode> canBuyConditions;
    [HideInInspector]
    public List<ConditionNode> canShowConditions;
    [HideInInspector]
    public List<EventUnlockerNodeBase> unlockingEvents;
}
