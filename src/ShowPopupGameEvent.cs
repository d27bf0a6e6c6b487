/*
 * A queued event that shows a UI window. Start fetches the window of type T by name and passes it
 * to the start action. The event counts as completed once that window is missing or no longer
 * visible.
 */
using System;

public class ShowPopupGameEvent<T> : BaseGameEvent where T : UIBaseWindow
{
	private string _popupName;

	private Action<T> _onStartAction;

	private T _window;

	private string _namePostfix;

	public ShowPopupGameEvent(string popupName, Action<T> onStartAction, GameEventsPriority priority = GameEventsPriority.Normal, string namePostfix = "")
		: base(priority)
	{
		_popupName = popupName;
		_onStartAction = onStartAction;
		_namePostfix = namePostfix;
	}

	public override string GetName()
	{
		// The queue deduplicates by this name, so a popup with the same postfix is queued once;
		// the default postfix leaves a trailing dot.
		return $"window.{_popupName}.{_namePostfix}";
	}

	public override void Start()
	{
		_window = UIMainController.Instance.GetWindow<T>(_popupName);
		if (_window != null && _onStartAction != null)
		{
			_onStartAction(_window);
		}
	}

	public override bool IsCompleted()
	{
		if (_window == null)
		{
			return true;
		}
		return !_window.IsWindowVisible();
	}
}
