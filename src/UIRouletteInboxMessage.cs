/*
 * Shows only the image whose object name equals the message's RouletteId; a different kind of
 * origin leaves the images unchanged.
 */
using UnityEngine;

public class UIRouletteInboxMessage : UIInboxMessage
{
    [SerializeField]
    private GameObject[] _goImages;
    protected override void OnOriginSet()
    {
        base.OnOriginSet();
        var msg = Origin as RouletteInboxMessage;
        if (msg != null)
        {
            for (int i = 0; i < _goImages.Length; i++)
            {
                // If no name matches, every image is hidden.
                _goImages[i].SetActive(_goImages[i].name == msg.RouletteId);
            }
        }   
    }
}
