/*
 * Holds pending game events keyed by name and runs one at a time, choosing the highest priority
 * and, among equals, the earliest created. While the queue is activated and no ActionManager
 * action is running, each Update retires a completed current event and starts the next. Open
 * windows are notified of each start and completion. Entering the match-3 scene deactivates the
 * queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Cutscene;
using UnityEngine;

public class GameEventsQueue : BaseGameUnit
{
	private readonly Dictionary<string, BaseGameEvent> _dict = new Dictionary<string, BaseGameEvent>();

	private BaseGameEvent _currentEvent;

	private bool _activated;

	private UIEventsArgs _geStarted = new UIEventsArgs
	{
		eventType = UIEventType.GameEventStarted
	};

	private UIEventsArgs _geCompleted = new UIEventsArgs
	{
		eventType = UIEventType.GameEventCompleted
	};

	/// <summary>
	/// True only while the queue is activated and an event is running; the setter changes only the
	/// activation flag.
	/// </summary>
	public bool IsActive
	{
		get
		{
			return _activated && _currentEvent != null;
		}
		set
		{
			_activated = value;
		}
	}

	public void Enqueue(BaseGameEvent ge)
	{
		// A name already queued or currently running is dropped, so a duplicate is never queued
		// twice.
		if (!IsExists(ge.GetName()))
		{
			_dict.Add(ge.GetName(), ge);
		}
	}

	public void Dequeue()
	{
		_currentEvent = GetNext();
		if (_currentEvent != null)
		{
			_currentEvent.Start();
			UIMainController.Instance.NotifyActiveWindows(_geStarted);
		}
	}

	public void Update()
	{
		if (_activated && (!MonoSingleton<ActionManager>.HasInstance || !MonoSingleton<ActionManager>.Instance.IsRunning))
		{
			TryDequeueCurrentWindow();
		}
	}

	public void TryDequeueCurrentWindow()
	{
		if (_currentEvent != null && _currentEvent.IsCompleted())
		{
			_currentEvent = null;
			UIMainController.Instance.NotifyActiveWindows(_geCompleted);
		}
		if (_currentEvent == null)
		{
			Dequeue();
		}
	}

	public override void OnLevelChanged(string levelName)
	{
		if ("Match3Scene".Equals(levelName))
		{
			_activated = false;
		}
	}

	public override void OnGameReset()
	{
	}

	private bool IsExists(string name)
	{
		if (_currentEvent != null && name.Equals(_currentEvent.GetName()))
		{
			return true;
		}
		return _dict.ContainsKey(name);
	}

	private BaseGameEvent GetNext()
	{
		if (_dict.Count == 0)
		{
			return null;
		}
		int maxPriority = _dict.Values.Max((BaseGameEvent x) => x.GetPriorityValue());
		// For example, priorities 1, 2, 2 with Index 5, 7, 3 pick the event with Index 3.
		long minIndex = _dict.Values.Where((BaseGameEvent x) => x.GetPriorityValue() == maxPriority).Min((BaseGameEvent x) => x.Index);
		BaseGameEvent result = _dict.Values.First((BaseGameEvent x) => x.Index == minIndex);
		_dict.Remove(result.GetName());
		return result;
	}
}
