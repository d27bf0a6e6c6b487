/*
 * Fills the inbox dialog on open. Roulette messages are added right away and the loading indicator
 * is shown. Then the messages manager is asked for the inbox, and a MessagesReceived UI event adds
 * the lives messages and decides whether the empty state is shown.
 */
using UnityEngine;

/// <summary>
/// The inbox: free roulette spins at once, then the lives friends sent or asked for once the
/// messages manager has received them.
/// </summary>
public class LivesInboxDialog : BaseDialog
{
    [SerializeField]
    private RectTransform _root;
    [SerializeField]
    private UILivesInboxMessage _livesTemplate;
    [SerializeField]
    private UIRouletteInboxMessage _rouletteTemplate;
    [SerializeField]
    private GameObject _loading;
    [SerializeField]
    private GameObject _empty;

    protected override void OnOpen(params object[] param)
    {
        foreach (InboxMessage message in SimpleMonoSingleton<MessagesManager>.Instance.GetRouletteInbox())
        {
            Add(_rouletteTemplate, message);
        }
        _loading.SetActive(true);
        _empty.SetActive(false);
        // Ends with a MessagesReceived event handled in ReceiveUIEvents.
        SimpleMonoSingleton<MessagesManager>.Instance.ReceiveInbox();
    }

    public override void ReceiveUIEvents(UIEventsArgs args)
    {
        if (args.eventType == UIEventType.MessagesReceived)
        {
            _loading.SetActive(false);
            // This event type is expected to carry UIEventInboxArgs; the cast relies on that.
            foreach (InboxMessage message in ((UIEventInboxArgs)args).inbox)
            {
                Add(_livesTemplate, message);
            }
            // Counts every child of the root, so roulette entries alone keep the empty state
            // hidden.
            _empty.SetActive(_root.childCount == 0);
        }
    }

    private void Add(UIInboxMessage template, InboxMessage message)
    {
        UIInboxMessage item = Instantiate(template, _root, false);
        // Templates may be inactive, so each copy is activated explicitly.
        item.gameObject.SetActive(true);
        item.Origin = message;
    }
}
