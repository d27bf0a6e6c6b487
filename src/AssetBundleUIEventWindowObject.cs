/*
 * Bundle reference that yields the UIEventWindow component of the loaded GameObject.
 */
using System;

[Serializable]
public class AssetBundleUIEventWindowObject : AssetBundleComponent<UIEventWindow>
{
}
