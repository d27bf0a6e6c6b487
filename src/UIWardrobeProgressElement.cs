/*
 * Drives a wardrobe progress marker that has bottom, top and centre layouts, one of which is
 * visible after SetElementType. Text and tint go to all three layouts, including hidden ones, so a
 * later layout switch shows the same text and colour. Passing the marker applies the tint, and
 * nothing here undoes it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIWardrobeProgressElement : MonoBehaviour 
{
    public enum PrElementType
    {
        Bottom,
        Top,
        Center
    }

    public GameObject BottomElement;
    public GameObject TopElement;
    public GameObject CenterElement;

    public void SetColor()
    {
        // Passing true to GetComponentsInChildren reaches images under inactive layouts too. The
        // colour has 150 out of 255 alpha, about 59% opaque, and the same value is applied to
        // every image.
        Image[] imgB = BottomElement.GetComponentsInChildren<Image>(true);
        if (imgB.Length > 0)
        {
            for (int i = 0; i < imgB.Length; i++)
            {
                imgB[i].color = new Color32(90, 253, 84, 150); //#5AFD54
            }
        }
        Image[] imgT = TopElement.GetComponentsInChildren<Image>(true);
        if (imgT.Length > 0)
        {
            for (int i = 0; i < imgT.Length; i++)
            {
                imgT[i].color = new Color32(90, 253, 84, 150); //#5AFD54
            }
        }
        Image[] imgC = CenterElement.GetComponentsInChildren<Image>(true);
        if (imgC.Length > 0)
        {
            for (int i = 0; i < imgC.Length; i++)
            {
                imgC[i].color = new Color32(90, 253, 84, 150); //#5AFD54
            }
        }
    }

    public void SetTextValue(string text)
    {
        TMP_Text[] textB = BottomElement.GetComponentsInChildren<TMP_Text>(true);
        if (textB.Length > 0)
        {
            for (int i = 0; i < textB.Length; i++)
            {
                textB[i].text = text;
            }
        }
        TMP_Text[] textT = TopElement.GetComponentsInChildren<TMP_Text>(true);
        if (textT.Length > 0)
        {
            for (int i = 0; i < textT.Length; i++)
            {
                textT[i].text = text;
            }
        }
        TMP_Text[] textC = CenterElement.GetComponentsInChildren<TMP_Text>(true);
        if (textC.Length > 0)
        {
            for (int i = 0; i < textC.Length; i++)
            {
                textC[i].text = text;
            }
        }
    }

    /// <summary>
    /// All three layouts are hidden first, so exactly one is active afterwards for the three known
    /// values, and none for any other enum value.
    /// </summary>
    public void SetElementType(PrElementType type)
    {
        DisableElements();
        switch (type)
        {
            case PrElementType.Bottom:
                BottomElement.SetActive(true);
                break;
            case PrElementType.Top:
                TopElement.SetActive(true);
                break;
            case PrElementType.Center:
                CenterElement.SetActive(true);
                break;
        }

    }

    private void DisableElements()
    {
        BottomElement.SetActive(false);
        CenterElement.SetActive(false);
        TopElement.SetActive(false);
    }

    /// <summary>
    /// Only recolours the marker; the visible layout and the text stay as they were.
    /// </summary>
    public void ChangeStatusToPassed()
    {
        SetColor();
    }
}
