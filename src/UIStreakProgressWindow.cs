/*
 * Special event window that, after the base opening, shows only the skin whose index equals the
 * streak part's pack index and hides all the others.
 */
using UnityEngine;

public class UIStreakProgressWindow : UISpecialEventWindow
{
    [SerializeField] private GameObject[] _skins;

    public override void OpenWindow(SpecialEventItem specialEvent, UISpecialEventParams parameters = null)
    {
        base.OpenWindow(specialEvent, parameters);

        var streakEvent = specialEvent.GetPart<StreakEventPart>();
        var currentSkin = streakEvent.GetPackIndex();

        for (int i = 0, iMax = _skins.Length; i < iMax; i++)
        {
            _skins[i].SetActive(currentSkin == i);
        }
    }
}
