using Boosters;
using GameServices;
using ModestTree;
using Mono.Xml;
using UnityEngine;
using UnityEngine.Device;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.Purchasing;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.TextCore;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;
using Mkey;
using Assets.Scripts.Utils.CompressAndDecompressUtils;

/// <summary>
/// The constructor fills only the private fields. resourcePath and bundleName keep their default
/// values.
/// </summary>
public struct PathForBundleLoad
{
    public string resourcePath;
    public string bundleName;

    public PathForBundleLoad(string bASE_UI, string nameDialog) : this()
    {
        this.bASE_UI = bASE_UI;
        this.nameDialog = nameDialog;
    }

    private string bASE_UI;
    private string nameDialog;
}
