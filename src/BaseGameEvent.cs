/*
 * Base for events run by the game events queue, each carrying a priority and a creation-order
 * index.
 */
using System;

public abstract class BaseGameEvent
{
	/// <summary>
	/// Shared by all subclasses, so Index grows with construction order and breaks priority ties.
	/// </summary>
	private static int _counter;

	public GameEventsPriority Priority { get; private set; }

	public long Index { get; private set; }

	public BaseGameEvent(GameEventsPriority priority = GameEventsPriority.Normal)
	{
		Index = _counter;
		Priority = priority;
		_counter++;
	}

	public int GetPriorityValue()
	{
		return (int)Priority;
	}

	public abstract string GetName();

	public abstract void Start();

	public abstract bool IsCompleted();
}
