/*
 * Drives a pet progress marker with three alternative layouts (bottom, top and centre), one of
 * which is shown at a time. SetElementType hides all three and shows the requested one, while
 * SetTextValue and SetColor write to every layout, so text and tint carry over when the layout
 * changes. Passing the marker tints it, and no method here restores the original colours.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIPetProgressElement : MonoBehaviour 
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
    public Image PetSprite;

    public void SetColor()
    {
        // Passing true includes inactive children, which matters because after SetElementType two
        // of the three layouts are hidden. An alpha of 150 out of 255 leaves the tint about 59%
        // opaque.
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

    public void SetPetSprite(Sprite img)
    {
        PetSprite.sprite = img; 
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
    /// An enum value outside the three cases leaves all layouts hidden, because the switch has no
    /// default branch.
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
    /// Passing only tints the marker; it changes neither the shown layout nor the text nor the pet
    /// sprite.
    /// </summary>
    public void ChangeStatusToPassed()
    {
        SetColor();
    }
}
