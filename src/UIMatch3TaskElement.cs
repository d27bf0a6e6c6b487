/*
 * Holds the image and the two text references that make up one match-3 task entry in the UI.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIMatch3TaskElement : MonoBehaviour
{
    #region SerializeField

    public Image TaskImage;
    public TMP_Text TaskTitle;
    public TMP_Text TaskCounter;

    #endregion //SerializeField

    public void SetTask(string imageName, string title)
    {
    }
}
