// Stand-in for Unity (not the engine): UnityEngine.Events - UnityAction delegates and UnityEvent with runtime listeners
// and the inspector's persistent calls (a target's method without arguments, or taking the event's value), called first as in Unity.
using System;
using System.Collections.Generic;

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

        protected void InvokePersistent()
        {
            if (m_PersistentCalls?.m_Calls == null) return;
            foreach (PersistentCall c in m_PersistentCalls.m_Calls)
            {
                ((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), c.m_Target, c.m_MethodName))();
            }
        }

        // A call on an event with a value gets that value, as the editor's dynamic parameter does.
        protected void InvokePersistent<T0>(T0 arg0)
        {
            if (m_PersistentCalls?.m_Calls == null) return;
            foreach (PersistentCall c in m_PersistentCalls.m_Calls)
            {
                ((UnityAction<T0>)Delegate.CreateDelegate(typeof(UnityAction<T0>), c.m_Target, c.m_MethodName))(arg0);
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
