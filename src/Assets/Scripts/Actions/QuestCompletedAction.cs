/*
 * Scripted action that closes a quest. It sends analytics, grants and shows the reward, and then
 * tells GameController the quest is complete. Start reaches GameController through Finish, while
 * ForceFinish runs the same three steps directly.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Actions
{
	public class QuestCompletedAction : ScActionBase
	{
		public override void Start()
		{
			base.Start();
			TrackQuestCompleted();
			TakeQuestReward();
			Finish();
		}

		public override void Finish()
		{
			base.Finish();
			MonoSingleton<GameController>.Instance.QuestCompleted(ParentQuest);
		}

		public override void ForceFinish()
		{
			base.ForceFinish();
			TrackQuestCompleted();
			TakeQuestReward();
			MonoSingleton<GameController>.Instance.QuestCompleted(ParentQuest);
		}

		/// <summary>
		/// Tracking needs an AnalyticsController instance and a non-null quest type. Otherwise the
		/// event is dropped without notice.
		/// </summary>
		private void TrackQuestCompleted()
		{
			if (MonoSingleton<AnalyticsController>.HasInstance)
			{
				string questType = AnalyticsUtils.GetQuestType(base.ParentQuest);
				if (questType != null)
				{
					QuestParams questParams = new QuestParams();
					questParams.questId = base.ParentQuest.Id;
					questParams.questType = questType;
					questParams.actionId = "passed";
					questParams.coinsSpent = ((!base.ParentQuest.SkippedByCoins) ? 0 : base.ParentQuest.GetQuestMoneyPrice());
					questParams.friendiesSpent = base.ParentQuest.Frendies;
					questParams.currencysSpent = base.ParentQuest.Currency;
					// Keys count as spent only when the quest has no Frendies price and was not
					// skipped with coins. For example, Frendies 0, not skipped, PriceStars 3 gives
					// keysSpent 3 and coinsSpent 0.
					questParams.keysSpent = ((base.ParentQuest.Frendies == 0 && !base.ParentQuest.SkippedByCoins) ? base.ParentQuest.PriceStars : 0);
					questParams.skinId = GetSkinId();
					questParams.locationUnlocked = IsLocationUnlocked();
					questParams.balance = new BalanceParams();
					questParams.balance.FillParams(MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SavesData);
					MonoSingleton<AnalyticsController>.Instance.TrackQuestAction(questParams);
				}
			}
		}

		/// <summary>
		/// True only for a day quest that lists "NEXTDAY" among its finish quests and whose day Id
		/// equals its chapter's day count, for example day Id 5 in a five-day chapter.
		/// </summary>
		private bool IsLocationUnlocked()
		{
			if (base.ParentQuest.ParentDay == null)
			{
				return false;
			}
			if (base.ParentQuest.QuestsOnFinish.TrueForAll((string x) => !"NEXTDAY".Equals(x)))
			{
				return false;
			}
			return base.ParentQuest.ParentDay.Id == base.ParentQuest.ParentDay.ParentChapter.Days.Count;
		}

		private string GetSkinId()
		{
			return null;
		}

		/// <summary>
		/// The rewards are received before the dialog opens, and the dialog gets that same list as
		/// its argument.
		/// </summary>
		private void TakeQuestReward()
		{
			BaseRewardPack rewardPack = base.ParentQuest.GetRewardPack();
			if ((bool)rewardPack)
			{
				RewardsList rewards = new RewardsList(new List<BaseReward>(rewardPack.GetRewards()));
				rewards.ReceiveAllRewards();
				ManagerLocator.Get<IDialogManager>().Open<BaseDialog>("QuestRewardDialog", null, rewards);
			}
		}
	}
}
