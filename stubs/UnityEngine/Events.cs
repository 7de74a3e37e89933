// Stands in for Unity's engine: UnityEngine.Events (UnityAction delegates, UnityEvent with a real invocation list).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    // Listeners added at run time are not serialized: a cloned event starts empty.
    [Serializable]
    public abstract class UnityEventBase<TAction> where TAction : class
    {
        [NonSerialized] internal List<TAction> mCalls = new List<TAction>();

        internal List<TAction> Calls { get { return mCalls ?? (mCalls = new List<TAction>()); } }

        public void AddListener(TAction call) { Calls.Add(call); }

        public void RemoveListener(TAction call) { Calls.Remove(call); }

        public void RemoveAllListeners() { Calls.Clear(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() { foreach (UnityAction a in Calls.ToArray()) a(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Calls.ToArray()) a(arg0); }
    }
}
