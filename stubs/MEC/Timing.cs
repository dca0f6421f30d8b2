// Stand-in for MovementEffects.Timing (More Effective Coroutines, old free version): float-yielding coroutines on the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
    /// <summary>
    /// A coroutine yields the Timing time at which it wants to go on (WaitForSeconds gives now + seconds);
    /// 0 or a past time means the next frame. The first step runs inside RunCoroutine.
    /// </summary>
    public static class Timing
    {
        sealed class Process
        {
            public IEnumerator<float> routine;
            public List<Process> owner;
            public float resumeAt;
            public int steppedFrame;
            public bool finished;
        }

        static readonly List<Process> updateProcesses = new List<Process>();
        static readonly List<Process> lateUpdateProcesses = new List<Process>();
        static bool hooked;

        public static IEnumerator<float> RunCoroutine(IEnumerator<float> coroutine)
        {
            return RunCoroutine(coroutine, Segment.Update);
        }

        public static IEnumerator<float> RunCoroutine(IEnumerator<float> coroutine, Segment segment)
        {
            if (coroutine == null) return null;
            if (!hooked)
            {
                hooked = true;
                PlayerLoop.onUpdate += () => Tick(updateProcesses);
                PlayerLoop.onLateUpdate += () => Tick(lateUpdateProcesses);
            }
            // Only LateUpdate gets a list of its own; every other segment, FixedUpdate included,
            // is stepped in the Update loop here, whereas MEC steps FixedUpdate coroutines in
            // Unity's fixed-time loop.
            List<Process> owner = segment == Segment.LateUpdate ? lateUpdateProcesses : updateProcesses;
            Process process = new Process { routine = coroutine, owner = owner };
            owner.Add(process);
            Step(process);
            return coroutine;
        }

        public static float WaitForSeconds(float waitTime)
        {
            return Time.time + waitTime;
        }

        public static void CallDelayed(float delay, Action action)
        {
            if (action == null) return;
            RunCoroutine(DelayedCall(delay, action));
        }

        /// <summary>Stops every running instance of this enumerator; answers whether one was running.</summary>
        public static bool KillCoroutine(IEnumerator<float> coroutine)
        {
            if (coroutine == null) return false;
            return KillWhere(p => ReferenceEquals(p.routine, coroutine)) > 0;
        }

        /// <summary>Stops every running coroutine whose enumerator is of exactly this type.</summary>
        public static bool KillCoroutine(Type type)
        {
            if (type == null) return false;
            return KillWhere(p => p.routine.GetType() == type) > 0;
        }

        public static void KillAllCoroutines()
        {
            KillWhere(p => true);
        }

        static int KillWhere(Predicate<Process> match)
        {
            int killed = 0;
            foreach (List<Process> list in new[] { updateProcesses, lateUpdateProcesses })
            {
                foreach (Process process in list.FindAll(match))
                {
                    Finish(process);
                    killed++;
                }
            }
            return killed;
        }

        static void Tick(List<Process> processes)
        {
            float now = Time.time;
            int frame = Time.frameCount;
            foreach (Process process in processes.ToArray())
            {
                if (process.finished || process.steppedFrame == frame || now < process.resumeAt) continue;
                Step(process);
            }
        }

        static void Step(Process process)
        {
            process.steppedFrame = Time.frameCount;
            bool goesOn;
            try
            {
                goesOn = process.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                goesOn = false;
            }
            if (process.finished) return;
            if (goesOn)
            {
                process.resumeAt = process.routine.Current;
            }
            else
            {
                Finish(process);
            }
        }

        static void Finish(Process process)
        {
            process.finished = true;
            process.owner.Remove(process);
        }

        static IEnumerator<float> DelayedCall(float delay, Action action)
        {
            yield return WaitForSeconds(delay);
            action();
        }
    }
}
