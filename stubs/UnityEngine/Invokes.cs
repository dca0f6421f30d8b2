// Stand-in for MonoBehaviour.Invoke's scheduler (Unity engine): delayed and repeating calls on the frame loop.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Invokes
    {
        sealed class Entry
        {
            internal MonoBehaviour target;
            internal string method;
            internal float dueAt;
            internal float repeat;
        }

        static readonly List<Entry> entries = new List<Entry>();

        internal static void Add(MonoBehaviour target, string method, float delay, float repeat)
        {
            entries.Add(new Entry { target = target, method = method, dueAt = Time.time + delay, repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour target, string method)
        {
            if (target == null) return;
            entries.RemoveAll(e => ReferenceEquals(e.target, target) && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return entries.Any(e => ReferenceEquals(e.target, target) && (method == null || e.method == method));
        }

        internal static void Clear()
        {
            entries.Clear();
        }

        internal static void Tick()
        {
            foreach (Entry entry in entries.ToArray())
            {
                if (!entries.Contains(entry) || entry.dueAt > Time.time) continue;
                if (!Object.IsAlive(entry.target))
                {
                    entries.Remove(entry);
                    continue;
                }
                if (entry.repeat > 0f) entry.dueAt += entry.repeat;
                else entries.Remove(entry);
                // A method name that matches nothing is skipped without a message by CallMessage;
                // Unity logs an error that the method couldn't be called.
                if (entry.target.gameObject.activeInHierarchy || entry.repeat <= 0f) Lifetime.CallMessage(entry.target, entry.method);
            }
        }
    }
}
