using System;
using UnityEngine.UI;

/// <summary>
/// The backgrounds of one tournament tab that light up while the tab is selected.
/// </summary>
[Serializable]
public class UIChangeElement
{
    public Image topButBg;
    public Image mainBG;
    public Image timerBg;
}
