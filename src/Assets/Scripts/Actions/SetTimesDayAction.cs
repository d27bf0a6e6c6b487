/*
 * Switches the day phase by passing dayState to the DayController on the main camera; the
 * controller is fetched anew on each Start, and the action finishes immediately.
 */
using UnityEngine;

public enum DayState
{
	evening = 0,
	night 	= 1,
	morning = 2,
	forceNight = 3,
	nightToEvening = 4
}


namespace Assets.Scripts.Actions
{
	public class SetTimesDayAction : ScActionBase 
	{
		public DayState dayState;
		public string nameCharacter = "Alice";

		DayController dayController;

		public override void Start()
		{
			base.Start();

			dayController = MonoSingleton<GameController>.Instance.GetMainCamera().GetComponent<DayController>();

			this.SetTimesDay();
			this.Finish();
		}
			
		private void SetTimesDay()
		{	
			// A value outside the five enum members falls through and changes nothing.
			switch( this.dayState )
			{
				case DayState.evening:       
					dayController.SetEvening();       
					break;
				case DayState.night:         
					dayController.SetNight();         
					break;
				case DayState.morning:       
					// Only the morning transition takes a character, passed by name (default
					// "Alice").
					dayController.SetMorning(this.nameCharacter);       
					break;
				case DayState.forceNight:       
					dayController.SetForceNight();       
					break;	
				case DayState.nightToEvening:       
					dayController.SetNightToEvening();       
					break;	
			}
		}

		public override void Finish()
		{
			base.Finish();
		}
	}
}
