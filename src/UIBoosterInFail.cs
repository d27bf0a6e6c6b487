/*
 * Label and icon slots for one booster in the out-of-moves deal, filled by OutOfMovesDialog.
 */
using Match3Engine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIBoosterInFail : MonoBehaviour
{ 
    public TextMeshProUGUI Label;
    public Image Image;
}
