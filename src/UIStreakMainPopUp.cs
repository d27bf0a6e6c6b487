/*
 * Streak popup that spawns a particle effect under the pack transform matching the streak part's
 * pack index on init, then destroys that effect on close.
 */
using UnityEngine;

public class UIStreakMainPopUp : UISpecialEventPopup
{
    [SerializeField] private Transform[] packsTr;
    [SerializeField] private float animDuration;
    [SerializeField] private GameObject particleEffectPrefab;

    GameObject _particleEffect;

    protected override void OnInit(SpecialEventItem specialEvent)
    {
        base.OnInit(specialEvent);
        var packIndex = specialEvent.GetPart<StreakEventPart>().GetPackIndex();
        ShowPack(packIndex);
    }

    private void ShowPack(int index)
    {
        // An index outside the pack array spawns nothing, so the close path has nothing to
        // destroy.
        if (index < 0 || index >= packsTr.Length)
        {
            return;
        }

        _particleEffect = Instantiate(particleEffectPrefab, packsTr[index]);

    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        if (_particleEffect != null)
        {
            Destroy(_particleEffect);
        }
    }
}
