/*
 * Two data holders for invitations: one carries sender and referral ids, and the other records
 * which invitation UI action happened and who sent the invite. The nested enum lists the tracked
 * actions, from opening the window to sending an invite.
 */
namespace GameUtils
{
    public class InvitationFriendsParams
    {
        public string userIdInvitationSender;

        public string referalId;

        public string invitationSendBy;
    }

    public class InvitationActionParams
    {
        public InvitationActionType actionId;

        public string invitationSendBy;

        public enum InvitationActionType
        {
            OpenedWindow,
            ClickedInviteButton,
            ClickedReferalButton,
            ClickedCloseButton,
            SentInvite
        }
    }
}
