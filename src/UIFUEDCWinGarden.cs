/*
 * Adds nothing to the stage, timer and update behavior it inherits from UIRichFUEObject.
 */
using UnityEngine;

public class UIFUEDCWinGarden : UIRichFUEObject
{

}
