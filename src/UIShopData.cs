/*
 * Shop catalogue asset holding four element lists, chest sprites by chest type, and a save-id
 * table read from a settings XML in an asset bundle. AllElements merges the lists, and
 * GetSpriteForChest resolves a chest image. GetSaveIdMappings loads the XML and hands it to
 * ReadSaveIdMappings, which builds a map from integer save id to lot id.
 */
using System;
using Assets.Scripts.Core.Types;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine.Serialization;

[CreateAssetMenu(fileName = "UIShopData", menuName = "Scriptable Objects/UIShop/UIShopData")]
public class UIShopData : ScriptableObject
{
    private readonly string _assetName = "magicbox";
    
    /// <summary>
    /// FormerlySerializedAs makes data saved under the old field name load into this field.
    /// </summary>
    [FormerlySerializedAs("elements")]
    public List<UIShopElementData> Decorations;
    
    public List<UIShopElementData> Transport;
    
    public List<UIShopElementData> Animals;
    
    public List<UIShopElementData> Wardrobe;
    
    [FormerlySerializedAs("ChestConditionImageReferences")]
    public List<ChestConditionImageReference> ChestConditionImages;
    
    /// <summary>
    /// Returns a new list in the order decorations, transport, animals, wardrobe; Concat needs
    /// every one of these lists to be non-null.
    /// </summary>
    public List<UIShopElementData> AllElements()
    {
        return Decorations.Concat(Transport).Concat(Animals).Concat(Wardrobe).ToList();
    }
    
    /// <summary>
    /// Expects an entry for the requested chest type, since Find returns null when none matches.
    /// </summary>
    public Sprite GetSpriteForChest(ChestType chestType)
    {
        return ChestConditionImages
            .Find(x => x.ChestType == chestType)
            .AssetBundleSprite.GetSource();
    }

    /// <summary>
    /// Returns null when the XML asset cannot be loaded.
    /// </summary>
    public Dictionary<int, string> GetSaveIdMappings()
    {
        var assets = MonoSingleton<AssetBundlesLoader>.Instance.GetSettingsXMLAsset(null, _assetName);
        if (!assets)
        {
            Debug.Log("Problem loading collections XML");
            return null;
        }

        return ReadSaveIdMappings(assets);
    }

    /// <summary>
    /// Reads each lot element inside a lots element as a saveId-to-lotId pair, so a lot with saveId
    /// 5 and lotId "a" maps 5 to "a". A non-integer or repeated saveId throws; the exception is
    /// logged and the entries read so far are returned.
    /// </summary>
    private static Dictionary<int, string> ReadSaveIdMappings(TextAsset asset)
    {
        var stream = new MemoryStream(asset.bytes);
        var xmlReader = XmlReader.Create(stream);
        var file = new Dictionary<int, string>();

        try
        {
            xmlReader.MoveToContent();
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (xmlReader.Name)
                    {
                        case "lots":
                            var lotsReader = xmlReader.ReadSubtree();
                            lotsReader.MoveToContent();
                            while (lotsReader.ReadToFollowing("lot"))
                            {
                                var saveId = int.Parse(lotsReader.GetAttribute("saveId"));
                                var lotId = lotsReader.GetAttribute("lotId");
                                file.Add(saveId, lotId);
                            }
                            break;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }
        finally
        {
            xmlReader.Close();
            stream.Close();
        }
        
        return file;
    }
}
