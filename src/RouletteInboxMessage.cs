
/// <summary>
/// An inbox entry for roulette chests. Its name text is the chest count, its button uses a
/// localized accept label and its operation text is a chest phrase pluralized for that count.
/// Clicking it closes the lives inbox dialog and opens the roulette window for the stored roulette
/// id.
/// </summary>
public class RouletteInboxMessage : InboxMessage 
{
    private string _rouletteId;
    private int _count;

    public RouletteInboxMessage(string rouletteId,int count)
    {
        _rouletteId = rouletteId;
        _count = count;
    }

    public string RouletteId => _rouletteId;

    public override string GetButtonText()
    {
        return Language.Get("LivesInbox.ItemAcceptLabel", "Facebook");
    }

    public override string GetNameText()
    {
        return _count.ToString();
    }

    public override string GetOperationText()
    {
        return LocalizationUtils.GetPluralizedFormat("InboxMessage.Chest", "Tournaments", _count);
    }

    /// <summary>
    /// Accepting the chest closes the inbox and opens its roulette.
    /// </summary>
    public override void OnItemClick()
    {
        ManagerLocator.Get<IDialogManager>().Close<LivesInboxDialog>();
        MonoSingleton<GameController>.Instance.Roulette.ShowRouletteWindow(_rouletteId);
    }
}
