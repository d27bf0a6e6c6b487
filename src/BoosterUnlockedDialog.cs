/*
 * Announces a newly unlocked booster. Opening instantiates that booster's icon prefab under
 * BoosterContainer and reports a step-0 tutorial analytics event. Closing, whether by the escape
 * key or the continue button, reports step 1 for the same booster.
 */
#region using
using UnityEngine;
#endregion

public class BoosterUnlockedDialog : BaseDialog
{
    public RectTransform BoosterContainer;

    private BoosterType _boosterType;
    private RectTransform _boosterIcon;

    protected override void OnOpen(params object[] param)
    {
        // param must hold at least one entry or the indexing throws. A null first entry keeps the
        // previous icon and type.
        if (param[0] != null)
            SetData((BoosterType)param[0]);
    }

    #region Set Functions
    public void SetData(BoosterType boosterType)
    {
        _boosterType = boosterType;
        // An icon from an earlier open is destroyed so repeated opens do not stack icons.
        if (_boosterIcon)
            Destroy(_boosterIcon.gameObject);
        // The resource path is UI/Match3/Boosters/ followed by the enum value's name.
        _boosterIcon = Instantiate(ResourceManager.GetResource<RectTransform>(string.Format("UI/Match3/Boosters/{0}", boosterType), string.Empty));
        _boosterIcon.SetParent(BoosterContainer, false);
        if (MonoSingleton<AnalyticsController>.HasInstance)
            MonoSingleton<AnalyticsController>.Instance.TutorialSteps.OnCustomEvent(_boosterType.ToString().ToLower(), 0);
    }
    #endregion

    public override void TryCloseWindowByEscapeButton()
    {
        OnContinueButtonClick();
    }

    #region Button Functions
    public void OnContinueButtonClick()
    {
        CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted });
    }
    #endregion

    public override void Close()
    {
        base.Close();
        if (MonoSingleton<AnalyticsController>.HasInstance)
            MonoSingleton<AnalyticsController>.Instance.TutorialSteps.OnCustomEvent(_boosterType.ToString().ToLower(), 1);
    }
}
