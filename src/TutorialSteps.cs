/*
 * Translates gameplay events into analytics tutorial-step reports. Each public event method fans
 * out to a fixed set of sequences from AnalyticsSettings. Level and FUE events go to the Match3
 * and DevToDev sequences, while journal, quest, action and custom events also go to the Quests
 * sequence. Each per-sequence overload finds the node matching the event's level, key or quest and
 * sends a step number under that sequence's Id; a sequence with no matching node is skipped.
 */
using Assets.Scripts.Quests;

public class TutorialSteps
{
	private AnalyticsSettings _analyticsSettings;

    public TutorialSteps() {

    }

	/// <summary>
	/// Loaded on first use and cached; it is fetched again only while the cached value is null.
	/// </summary>
	private AnalyticsSettings AnalyticsSettings
	{
		get
		{
			if (_analyticsSettings == null)
			{
				_analyticsSettings = ResourceManager.GetAnalyticsSettings();
			}
			return _analyticsSettings;
		}
	}

	public void OnLevelStart(int levelId)
	{
		OnLevelStart(AnalyticsSettings.GetMatch3Sequence(), levelId);
		OnLevelStart(AnalyticsSettings.GetDevToDevSequence(), levelId);
	}

	public void OnLevelCompleted(int levelId)
	{
		OnLevelCompleted(AnalyticsSettings.GetMatch3Sequence(), levelId);
		OnLevelCompleted(AnalyticsSettings.GetDevToDevSequence(), levelId);
	}

	public void OnMatch3FUEStep(string fueKey, int index, bool isDone)
	{
		OnMatch3FUEStep(AnalyticsSettings.GetMatch3Sequence(), fueKey, index, isDone);
		OnMatch3FUEStep(AnalyticsSettings.GetDevToDevSequence(), fueKey, index, isDone);
	}

	public void OnJournalOpened(string availableQuestId)
	{
		OnJournalOpened(AnalyticsSettings.GetQuestsSequence(), availableQuestId);
		OnJournalOpened(AnalyticsSettings.GetMatch3Sequence(), availableQuestId);
		OnJournalOpened(AnalyticsSettings.GetDevToDevSequence(), availableQuestId);
	}

	public void OnQuestStarted(string questId)
	{
		OnQuestStarted(AnalyticsSettings.GetQuestsSequence(), questId);
		OnQuestStarted(AnalyticsSettings.GetMatch3Sequence(), questId);
		OnQuestStarted(AnalyticsSettings.GetDevToDevSequence(), questId);
	}

	public void OnQuestActionStep(ScActionBase action, int internalStep)
	{
		OnQuestActionStep(AnalyticsSettings.GetQuestsSequence(), action, internalStep);
		OnQuestActionStep(AnalyticsSettings.GetMatch3Sequence(), action, internalStep);
		OnQuestActionStep(AnalyticsSettings.GetDevToDevSequence(), action, internalStep);
	}

	public void OnCustomEvent(string key, int internalStep)
	{
		OnCustomEvent(AnalyticsSettings.GetQuestsSequence(), key, internalStep);
		OnCustomEvent(AnalyticsSettings.GetMatch3Sequence(), key, internalStep);
		OnCustomEvent(AnalyticsSettings.GetDevToDevSequence(), key, internalStep);
	}

	private void OnLevelStart(TutorialStepsSequence seq, int levelId)
	{
		Match3LevelTutorialStepsNode node = seq.GetNode<Match3LevelTutorialStepsNode>(x => levelId == x.LevelId);
		if (node == null)
		{
			return;
		}

		// Level start and completion steps are sent as returned, without the positive-value filter
		// used by the FUE, journal and action paths.
		MonoSingleton<AnalyticsController>.Instance.SendTutorialSequence(seq.Id, node.GetStepForLevelStart());

	}

	private void OnLevelCompleted(TutorialStepsSequence seq, int levelId)
	{
		Match3LevelTutorialStepsNode node = seq.GetNode<Match3LevelTutorialStepsNode>(x => levelId == x.LevelId);
		if (node == null)
		{
			return;
		}

		MonoSingleton<AnalyticsController>.Instance.SendTutorialSequence(seq.Id, node.GetStepForLevelComplete());

	}

	private void OnMatch3FUEStep(TutorialStepsSequence seq, string fueKey, int index, bool isDone)
	{
		// fueKey must not be null, since Equals is called on it for every node.
		Match3FUETutorialStepsNode node = seq.GetNode<Match3FUETutorialStepsNode>(x => fueKey.Equals(x.Match3FueKey));
		if (node == null)
		{
			return;
		}

		int step = node.TryGetFUEStep(index, isDone);

		if (step > 0)  // >0 mean send result, value less - skip this step
		{
			MonoSingleton<AnalyticsController>.Instance.SendTutorialSequence(seq.Id, step);
		}
	}

	private void OnCustomEvent(TutorialStepsSequence seq, string key, int internalStep)
	{
		CustomTutorialStepNode node = seq.GetNode<CustomTutorialStepNode>(x => key.Equals(x.Key));
		if (node == null)
			return;

		// Steps are offset from the node's MinStep and sent without a positivity check: MinStep
		// 100 with internalStep 3 sends step 103.
		int step = node.MinStep + internalStep;

		MonoSingleton<AnalyticsController>.Instance.SendTutorialSequence(seq.Id, step);
	}

	/// <summary>
	/// Public overloads like this one report to a single sequence chosen by the caller.
	/// </summary>
	public void OnJournalOpened(TutorialStepsSequence seq, string availableQuestId)
	{
		QuestTutorialStepsNode node = seq.GetNode<QuestTutorialStepsNode>(x => availableQuestId.Equals(x.QuestId));
		if (node == null)
		{
			return;
		}

		int step = node.GetStepForJournal();

		if (step > 0)  // >0 mean send result
		{
			MonoSingleton<AnalyticsController>.Instance.SendTutorialSequence(seq.Id, step);
		}
	}

	public void OnQuestStarted(TutorialStepsSequence seq, string questId)
	{
		QuestTutorialStepsNode node = seq.GetNode<QuestTutorialStepsNode>(x => questId.Equals(x.QuestId));
		if (node == null)
		{
			return;
		}

		MonoSingleton<AnalyticsController>.Instance.SendTutorialSequence(seq.Id, node.GetStepForStart());

	}

	public void OnQuestActionStep(TutorialStepsSequence seq, ScActionBase action, int internalStep)
	{
		// Actions are matched by their parent quest's Id, so ParentQuest must be set.
		string questId = action.ParentQuest.Id;
		QuestTutorialStepsNode node = seq.GetNode<QuestTutorialStepsNode>(x => questId.Equals(x.QuestId));

		if (node == null)
		{
			return;
		}

		int step = node.GetStepForAction(action, internalStep);

		if (step > 0)  // >0 mean send result
		{
			// Only this path passes the action itself along with the step.
			MonoSingleton<AnalyticsController>.Instance.SendTutorialSequence(seq.Id, step, action);
		}
	}

}
