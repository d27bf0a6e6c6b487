/*
 * Sends the tutorial step to analytics if that service exists, then finishes at once.
 */
using Assets.Scripts.Actions;

public class TrackTutorStepAction : ScActionBase
{
	public int stepId;

	public override void Start()
	{
		base.Start();
		if (MonoSingleton<AnalyticsController>.HasInstance)
		{
			MonoSingleton<AnalyticsController>.Instance.SendTutorialSequence(stepId);
		}
		Finish();
	}
}
