// Stand-in for UnityEngine.Events.UnityEvent (Unity engine): the persistent calls a scene or prefab serializes, then runtime listeners, invoked in order.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    /// <summary>
    /// Holds the persistent calls of an event (set in the inspector, serialized with the scene or prefab) and its
    /// runtime listeners; a listener removed during Invoke is skipped for the rest of it.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        sealed class Call
        {
            public Delegate target;
            public bool removed;
        }

        /// <summary>A serialized call: the target object and the name of its method; Instantiate points the target at the copy.</summary>
        [Serializable]
        sealed class PersistentCall
        {
            public Object target;
            public string methodName;

            /// <summary>The target's method taking the event's arguments, else one taking none; none while the target is destroyed or lacks it.</summary>
            public Delegate Resolve(Type action, Type[] arguments)
            {
                if (target == null) return null;
                const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                MethodInfo method = target.GetType().GetMethod(methodName, any, null, arguments, null);
                if (method != null) return Delegate.CreateDelegate(action, target, method);
                method = target.GetType().GetMethod(methodName, any, null, Type.EmptyTypes, null);
                return method == null ? null : Delegate.CreateDelegate(typeof(UnityAction), target, method);
            }
        }

        [SerializeField]
        List<PersistentCall> m_PersistentCalls;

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

        /// <summary>
        /// What the inspector writes into a scene or prefab (the editor's UnityEventTools.AddPersistentListener); here the
        /// host's prefab table.
        /// </summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            if (m_PersistentCalls == null) m_PersistentCalls = new List<PersistentCall>();
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        public int GetPersistentEventCount()
        {
            return m_PersistentCalls == null ? 0 : m_PersistentCalls.Count;
        }

        public Object GetPersistentTarget(int index)
        {
            return m_PersistentCalls[index].target;
        }

        public string GetPersistentMethodName(int index)
        {
            return m_PersistentCalls[index].methodName;
        }

        /// <summary>Runtime listeners only: the persistent calls stay, as in Unity.</summary>
        public void RemoveAllListeners()
        {
            if (calls == null) return;
            foreach (Call call in calls) call.removed = true;
            calls.Clear();
        }

        /// <summary>
        /// The persistent calls (as the action type of the event's arguments, or UnityAction for a method taking none),
        /// then the runtime listeners present when the invoke starts, in the order they were added.
        /// </summary>
        protected IEnumerable<Delegate> PrepareInvoke(Type action, params Type[] arguments)
        {
            if (m_PersistentCalls != null)
            {
                foreach (PersistentCall persistent in m_PersistentCalls.ToArray())
                {
                    Delegate resolved = persistent.Resolve(action, arguments);
                    if (resolved != null) yield return resolved;
                }
            }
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
            foreach (Delegate call in PrepareInvoke(typeof(UnityAction))) ((UnityAction)call)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in PrepareInvoke(typeof(UnityAction<T0>), typeof(T0)))
            {
                if (call is UnityAction<T0> action) action(arg0);
                else ((UnityAction)call)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { RemoveCall(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate call in PrepareInvoke(typeof(UnityAction<T0, T1>), typeof(T0), typeof(T1)))
            {
                if (call is UnityAction<T0, T1> action) action(arg0, arg1);
                else ((UnityAction)call)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { RemoveCall(call); }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (Delegate call in PrepareInvoke(typeof(UnityAction<T0, T1, T2>), typeof(T0), typeof(T1), typeof(T2)))
            {
                if (call is UnityAction<T0, T1, T2> action) action(arg0, arg1, arg2);
                else ((UnityAction)call)();
            }
        }
    }
}
