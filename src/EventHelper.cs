/*
 * Null-guarded invokers for System and Unity delegate and event types. Each overload calls the
 * target with its arguments only when the reference is not null, so callers need no check of their
 * own. For UnityEvent the check is on the event object, not its listeners, so an event with no
 * listeners is still invoked and simply does nothing.
 */
using System;
using UnityEngine.Events;

public static class EventHelper
{
    public static void SafeCall(Action action) { if (action != null) action(); }

    public static void SafeCall<T>(Action<T> action, T param) { if (action != null) action(param); }

    public static void SafeCall<T1, T2>(Action<T1, T2> action, T1 param1, T2 param2) { if (action != null) action(param1, param2); }

    public static void SafeCall<T1, T2, T3, T4>(Action<T1, T2, T3, T4> action, T1 param1, T2 param2, T3 param3, T4 param4) { if (action != null) action(param1, param2, param3, param4); }

    public static void SafeCall(UnityEvent action) { if (action != null) action.Invoke(); }

    public static void SafeCall<T>(UnityEvent<T> action, T param) { if (action != null) action.Invoke(param); }

    public static void SafeCall(UnityAction action) { if (action != null) action(); }

    public static void SafeCall<T>(UnityAction<T> action, T param) { if (action != null) action(param); }
}
