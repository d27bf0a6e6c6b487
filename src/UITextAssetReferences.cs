/*
 * UIAssetReferences subclass with no added behaviour.
 */
using UnityEngine;

public class UITextAssetReferences : UIAssetReferences
{
}
