/*
 * Scripted action that finishes either after a fixed delay or when the player presses the accept
 * button on the character dialog. With WaitForAnyKey set, Update does nothing, and the button
 * callback ends the action and reports one tracked step.
 */
using UnityEngine;

namespace Assets.Scripts.Actions
{
	public class PauseAction : ScActionBase
	{
		public float Duration;

		public bool WaitForAnyKey;

		private float _endTime;

		public override void Start()
		{
			base.Start();
			if (!WaitForAnyKey)
			{
				// Timed mode: finishing waits for the first Update where the time has passed
				// _endTime, compared strictly. For example, Start at 10 with Duration 2 finishes
				// on the first frame after 12.
				_endTime = Time.time + Duration;
				return;
			}
			CharacterDialog staticDialog = ManagerLocator.Get<IDialogManager>().GetStaticDialog<CharacterDialog>("CharacterDialog");
			staticDialog.ShowAcceptButton(OnAcceptButtonClick);
		}

		public override void Finish()
		{
			base.Finish();
			if (WaitForAnyKey)
			{
				TrackStep(0);
			}
		}

		public override void Update()
		{
			if (WaitForAnyKey)
			{
				return;
			}
			if (_endTime < Time.time)
			{
				Finish();
			}
		}

		public override void ForceFinish()
		{
			base.ForceFinish();
			if (WaitForAnyKey)
			{
				TrackStep(0);
			}
		}

		/// <summary>
		/// Reports one step only in button mode, which matches the single TrackStep(0) call made on
		/// finish.
		/// </summary>
		public override int GetStepsCount()
		{
			return (!WaitForAnyKey) ? 0 : 1;
		}

		private void OnAcceptButtonClick()
		{
			Finish();
		}
	}
}
