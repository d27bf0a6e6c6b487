using System.Collections.Generic;

/// <summary>
/// UI event arguments of a received inbox: the lives messages and whether a request failed.
/// </summary>
public class UIEventInboxArgs : UIEventsArgs
{
    public bool error;
    public List<InboxMessage> inbox;
}
