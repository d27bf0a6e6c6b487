/*
 * Removes the mail with id mailId through the mail system and then finishes at once; ForceFinish
 * performs the same removal.
 */
namespace Assets.Scripts.Actions
{
	public class RemoveMailAction : ScActionBase
	{
		public string mailId;

		public override void Start()
		{
			base.Start();

			RemoveMail();
			Finish();
		}

		public override void ForceFinish()
		{
			base.ForceFinish();

			RemoveMail();
		}

		void RemoveMail()
		{
			MonoSingleton<GameController>.Instance.MailSystem.RemoveMail(mailId);
		}
	}
}
