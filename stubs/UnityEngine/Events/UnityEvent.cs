// Stand-in for Unity (not the engine): UnityEngine.Events - UnityAction delegates and UnityEvent with runtime listeners
// and, on UnityEvent, the inspector's persistent calls (a target's method, without or with one int, string or bool argument), called first as in Unity.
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
                c.Invoke();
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
        // Unity's PersistentListenerMode: 3 an int, 5 a string, 6 a bool from m_Arguments; otherwise no argument.
        public int m_Mode;
        public ArgumentCache m_Arguments;

        public void Invoke()
        {
            switch (m_Mode)
            {
                case 3: Create<UnityAction<int>>()(m_Arguments.m_IntArgument); break;
                case 5: Create<UnityAction<string>>()(m_Arguments.m_StringArgument); break;
                case 6: Create<UnityAction<bool>>()(m_Arguments.m_BoolArgument); break;
                default: Create<UnityAction>()(); break;
            }
        }

        private T Create<T>() where T : Delegate => (T)Delegate.CreateDelegate(typeof(T), m_Target, m_MethodName);
    }

    [Serializable]
    internal class ArgumentCache
    {
        public int m_IntArgument;
        public string m_StringArgument;
        public bool m_BoolArgument;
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
        public void Invoke(T0 arg0) { foreach (var c in Calls()) ((UnityAction<T0>)c)(arg0); }
    }
}
