// Stand-in for Unity's coroutine types (Unity engine): Coroutine, the yield instructions and the coroutine runner.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeAt;
        internal int frame;
        internal bool finished;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;

        public WaitForSecondsRealtime(float time)
        {
            until = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < until; }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return predicate(); }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;

        public bool isDone
        {
            get { return done; }
        }

        public float progress
        {
            // Progress is only 0 or 1 in this stub, jumping to 1 when Complete runs; Unity reports
            // values in between and holds a scene load at 0.9 while allowSceneActivation is false.
            get { return done ? 1f : 0f; }
        }

        public bool allowSceneActivation { get; set; } = true;

        /// <summary>
        /// A handler added after Complete has run is never called here, whereas Unity calls it at
        /// once when the operation is already done.
        /// </summary>
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            done = true;
            if (completed != null) completed(this);
        }
    }

    /// <summary>Runs coroutines as Unity does: to the first yield at once, then on the frame loop.</summary>
    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutine.stack.Push(routine);
            running.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine coroutine)
        {
            if (coroutine != null && coroutine.owner == owner) Finish(coroutine);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.owner == owner && c.routine == routine) Finish(c);
            }
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.owner == owner && c.methodName == methodName) Finish(c);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (ReferenceEquals(c.owner, owner)) Finish(c);
            }
        }

        internal static void StopAllOn(GameObject gameObject)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (ReferenceEquals(c.owner.gameObject, gameObject)) Finish(c);
            }
        }

        internal static void Clear()
        {
            running.Clear();
        }

        static void Finish(Coroutine coroutine)
        {
            coroutine.finished = true;
            running.Remove(coroutine);
        }

        /// <summary>Resumes the coroutines whose wait is over; endOfFrame picks those waiting for WaitForEndOfFrame.</summary>
        internal static void Tick(bool endOfFrame)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.finished) continue;
                if (!Object.IsAlive(c.owner) || c.owner.gameObject == null || !c.owner.gameObject.activeInHierarchy)
                {
                    Finish(c);
                    continue;
                }
                if (endOfFrame != (c.waitingOn is WaitForEndOfFrame)) continue;
                if (!endOfFrame && c.frame == Time.frameCount) continue;
                if (Ready(c)) Advance(c);
            }
        }

        static bool Ready(Coroutine c)
        {
            object wait = c.waitingOn;
            if (wait is WaitForSeconds) return Time.time >= c.resumeAt;
            if (wait is Coroutine other) return other.finished;
            if (wait is AsyncOperation operation) return operation.isDone;
            if (wait is CustomYieldInstruction custom) return !custom.keepWaiting;
            return true;
        }

        static void Advance(Coroutine c)
        {
            c.waitingOn = null;
            c.frame = Time.frameCount;
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.finished) return;
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitingOn = current;
                if (current is WaitForSeconds wait) c.resumeAt = Time.time + wait.seconds;
                return;
            }
            Finish(c);
        }
    }
}
