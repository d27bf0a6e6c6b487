/// <summary>
/// Tells of a spin to use on a roulette (opened with that Roulette); Spin opens the roulette's window.
/// </summary>
public class RouletteRewardDialog : BaseDialog
{
    private Roulette _roulette;

    protected override void OnOpen(params object[] param)
    {
        _roulette = (Roulette)param[0];
    }

    public void OnSpinButtonClick()
    {
        UIMainController.Instance.GetWindow<UIRouletteWindow>("RouletteWindow").OpenRoulette(_roulette);
        OnAcceptButtonClick();
    }
}
