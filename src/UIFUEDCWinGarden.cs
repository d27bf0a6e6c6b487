using UnityEngine;
using com.valneto.DiscoCandy.BgLibrary;
using com.valneto.UI;

/// <summary>
/// This adds nothing; all stage behaviour comes from the base class.
/// </summary>
public class UIFUEDCWinGarden : UIRichFUEObject
{

}
