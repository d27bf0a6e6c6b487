using Assets.Scripts.Core;
using Assets.Scripts.MonoBehaviours.Signals;

/// <summary>
/// UI event arguments that also carry the pet's collection element.
/// </summary>
public class UIEventsPetArgs : UIEventsArgs
{
	public AnimalCollectionElement petAnimal;
};
