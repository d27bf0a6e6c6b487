/*
 * Value pairing two strings. The constructor zero-initializes through this() and then stores its
 * arguments in the private fields. resourcePath and bundleName are set only by direct assignment.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;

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
