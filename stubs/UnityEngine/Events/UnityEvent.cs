// Stand-in for UnityEngine.Events.UnityEvent (Unity engine): runtime listener lists invoked in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>Holds the runtime listeners of an event; a listener removed during Invoke is skipped for the rest of it.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        sealed class Call
        {
            public Delegate target;
            public bool removed;
        }

        // Runtime listeners are not serialized: a copied component starts without them, as in Unity.
        [NonSerialized]
        List<Call> calls;

        List<Call> Calls
        {
            get
            {
                if (calls == null) calls = new List<Call>();
                return calls;
            }
        }

        protected void AddCall(Delegate call)
        {
            if (call == null) return;
            Calls.Add(new Call { target = call });
        }

        protected void RemoveCall(Delegate call)
        {
            if (call == null || calls == null) return;
            for (int i = calls.Count - 1; i >= 0; i--)
            {
                if (calls[i].target.Equals(call))
                {
                    calls[i].removed = true;
                    calls.RemoveAt(i);
                }
            }
        }

        public void RemoveAllListeners()
        {
            if (calls == null) return;
            foreach (Call call in calls) call.removed = true;
            calls.Clear();
        }

        /// <summary>The listeners present when the invoke starts, in the order they were added.</summary>
        protected IEnumerable<Delegate> PrepareInvoke()
        {
            if (calls == null || calls.Count == 0) yield break;
            Call[] snapshot = calls.ToArray();
            foreach (Call call in snapshot)
            {
                if (!call.removed) yield return call.target;
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }

        public void Invoke()
        {
            foreach (Delegate call in PrepareInvoke()) ((UnityAction)call)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in PrepareInvoke()) ((UnityAction<T0>)call)(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { RemoveCall(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate call in PrepareInvoke()) ((UnityAction<T0, T1>)call)(arg0, arg1);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { RemoveCall(call); }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (Delegate call in PrepareInvoke()) ((UnityAction<T0, T1, T2>)call)(arg0, arg1, arg2);
        }
    }
}
