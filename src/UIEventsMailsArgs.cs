/// <summary>
/// UI event arguments that also carry the id of the mail concerned.
/// </summary>
public class UIEventsMailsArgs : UIEventsArgs
{
    public string MailId { get; set; }
}
