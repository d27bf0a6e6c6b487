// Stand-in for Unity (not the engine): UnityEngine.Events - UnityAction delegates and UnityEvent with runtime listeners
// and the inspector's persistent calls (a target's method without arguments, with the event's own argument, or with
// an object, int, string or bool set in m_Arguments by its m_Mode), called first as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        private List<Delegate> _calls;
        [SerializeField] private PersistentCallGroup m_PersistentCalls;

        protected void AddCall(Delegate call) => (_calls ??= new List<Delegate>()).Add(call);

        public void RemoveAllListeners() => _calls?.Clear();

        // Listeners added while the event runs are called from the next Invoke, as in Unity.
        protected Delegate[] Calls() => _calls == null ? Array.Empty<Delegate>() : _calls.ToArray();

        protected void InvokePersistent(params object[] eventArgs)
        {
            // Unity skips persistent calls that are switched off or whose target or method is
            // missing; in this stub every entry runs, and a missing target or method throws.
            if (m_PersistentCalls?.m_Calls == null) return;
            foreach (PersistentCall c in m_PersistentCalls.m_Calls)
            {
                (Type type, object value) = c.m_Mode switch
                {
                    PersistentListenerMode.Object => (c.m_Arguments.m_ObjectArgument.GetType(), c.m_Arguments.m_ObjectArgument),
                    PersistentListenerMode.Int => (typeof(int), c.m_Arguments.m_IntArgument),
                    PersistentListenerMode.String => (typeof(string), c.m_Arguments.m_StringArgument),
                    PersistentListenerMode.Bool => (typeof(bool), (object)c.m_Arguments.m_BoolArgument),
                    PersistentListenerMode.EventDefined when eventArgs.Length == 1 => (eventArgs[0].GetType(), eventArgs[0]),
                    _ => (null, null),
                };
                // Float mode also lands here, so a method taking a float fails to bind and
                // CreateDelegate throws, where Unity would pass the stored float.
                if (type == null)
                {
                    ((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), c.m_Target, c.m_MethodName))();
                    continue;
                }
                MethodInfo method = c.m_Target.GetType().GetMethod(c.m_MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { type }, null);
                try
                {
                    method.Invoke(c.m_Target, new[] { value });
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    [Serializable]
    internal class PersistentCallGroup
    {
        public List<PersistentCall> m_Calls;
    }

    [Serializable]
    internal class PersistentCall
    {
        public Object m_Target;
        public string m_MethodName;
        public PersistentListenerMode m_Mode;
        public ArgumentCache m_Arguments = new ArgumentCache();
    }

    [Serializable]
    internal class ArgumentCache
    {
        public Object m_ObjectArgument;
        public int m_IntArgument;
        public string m_StringArgument;
        public bool m_BoolArgument;
    }

    public enum PersistentListenerMode
    {
        EventDefined,
        Void,
        Object,
        Int,
        Float,
        String,
        Bool
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void Invoke()
        {
            InvokePersistent();
            foreach (var c in Calls()) ((UnityAction)c)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (var c in Calls()) ((UnityAction<T0>)c)(arg0);
        }
    }
}
