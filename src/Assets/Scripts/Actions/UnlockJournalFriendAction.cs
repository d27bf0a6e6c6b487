/*
 * A scripted action that unlocks the journal friend named by friendId on start, then finishes;
 * force-finishing also unlocks it before the base finish runs.
 */
namespace Assets.Scripts.Actions
{
	public class UnlockJournalFriendAction : ScActionBase
	{
		public string friendId;

		public override void Start()
		{
			base.Start();
			UnlockJournalFriend();
			Finish();
		}

		public override void Finish()
		{
			base.Finish();
		}

		public override void ForceFinish()
		{
			UnlockJournalFriend();
			base.ForceFinish();
		}

		private void UnlockJournalFriend()
		{
			MonoSingleton<GameController>.Instance.Journal.UnlockJournalFriend(friendId);
		}
	}
}
