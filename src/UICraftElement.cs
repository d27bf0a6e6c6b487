/*
 * Shows craft counts as availableCount/craftCount; for example, 3 and 5 give "3/5".
 */
using TMPro;
using UnityEngine;

public class UICraftElement : MonoBehaviour
{
    public TextMeshProUGUI craftText;
    public void RefreshText(int availableCount, int craftCount)
    {
        craftText.text = availableCount + "/" + craftCount;
    }
}
