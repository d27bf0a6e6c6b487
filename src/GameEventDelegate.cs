/// <summary>
/// Game event handler; contravariant TArgs, so base-args handlers fit derived-args delegates.
/// </summary>
public delegate void GameEventDelegate<in TArgs>(TArgs args) where TArgs : GameEventArgs;
