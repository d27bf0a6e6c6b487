/*
 * Quest node that describes a chest condition with localized text and supplies the chest's sprite.
 * The text comes from a chest-specific localization key inserted into a shared template, both read
 * from the "Collections" category. The sprite comes from UIShopData in the "settings" bundle.
 */
using System;
using Assets.Scripts.Core.Types;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    [NodeGroup("Quest")]
    public class ChestUnlockerNode : EventUnlockerNodeBase
    {
        public ChestType chestType;

        public override string GetInfoText()
        {
            const string templateKey = "ChestCondition.ChestPart";
            const string chestTypeKey = "Collections";

            string textKey;
            // Only Bronze, Silver and Gold have a text key, and any other value throws before
            // localization runs.
            switch (chestType)
            {
                case ChestType.Bronze:
                    textKey = "ChestConditionInfo.Bronze";
                    break;
                case ChestType.Silver:
                    textKey = "ChestConditionInfo.Silver";
                    break;
                case ChestType.Gold:
                    textKey = "ChestConditionInfo.Gold";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            string text = Language.Get(textKey, chestTypeKey);
            string template = Language.Get(templateKey, chestTypeKey);
            // The chest text fills the template's {0} placeholder.
            return string.Format(template, text);
        }

        public override Sprite GetSprite()
        {
            return MonoSingleton<AssetBundlesLoader>.Instance
                .GetBundleAssetByName<UIShopData>("settings","UIShopData")
                .GetSpriteForChest(chestType);
        }
    }
}
