/*
 * UI event arguments carrying a pet's animal collection entry.
 */
using Assets.Scripts.Core;

public class UIEventsPetArgs : UIEventsArgs
{
	public AnimalCollectionElement petAnimal;
};
